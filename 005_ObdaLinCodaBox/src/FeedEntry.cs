/*
 * One feed entry: its index and document model as strings, plus a Metadata object.
 */
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("758072DC-F5EB-4FA2-A984-7C0339B1C674")]
    [ComVisible(true)]
    public class FeedEntry
    {
        public string feed_index;
        public string document_model;
        public Metadata metadata;
    }
}
