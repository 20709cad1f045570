/*
 * Envelope for list responses; Result.Array copies meta.cursor onto the returned data.
 */
using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
    public class IArray<T>
    {
        public Array<T> data;
        public Meta meta;

        public class Meta
        {
            public Cursor cursor;
        }
    }
}
