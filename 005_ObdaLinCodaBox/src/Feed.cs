/*
 * Data object for a feed: its numeric id and the list of FeedEntry items it contains.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("D172FC6A-EB9F-48B8-8503-70D04147F74E")]
    [ComVisible(true)]
    public class Feed
    {
        public int id;
        public List<FeedEntry> feed_entries;
    }
}
