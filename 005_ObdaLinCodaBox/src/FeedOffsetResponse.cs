/*
 * Data object with a numeric id, the feed offset, a redownload offset and a target_root_state
 * string.
 */
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("626FC5A2-9697-4D0C-90F6-BBF1E210F3D4")]
    [ComVisible(true)]
    public class FeedOffsetResponse
    {
        public int id;
        public string feed_offset;
        public string feed_offset_redownload;
        public string target_root_state;
    }
}
