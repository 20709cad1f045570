/*
 * Single-field object holding one feed_offset value as a string.
 */
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("CF534E85-DD9F-41AF-AAE6-14D4AFD6EE15")]
    [ComVisible(true)]
    public class FeedOffset
    {
        public string feed_offset;
    }
}
