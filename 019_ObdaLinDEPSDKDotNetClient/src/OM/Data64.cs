/*
 * Single-string wrapper; the data field holds the whole payload.
 */
namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    public class Data64
    {
        public string data;

        public Data64() : base()
        { }
    }
}
