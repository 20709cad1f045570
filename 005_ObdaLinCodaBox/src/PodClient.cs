/*
 * Data object with an id, a fetch delay, the allowed formats and the list of FeedClient entries.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("DAD62055-7668-43C1-A008-36FFA4135A17")]
    [ComVisible(true)]
    public class PodClient
    {
        public int id;
        public int fetch_delay;
        public AllowedFormats allowed_formats;
        public List<FeedClient> feed_clients;
    }
}
