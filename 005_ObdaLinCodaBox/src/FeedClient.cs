/*
 * Data object for one client in a feed; client_id and fiduciary are typed as Guid, so they read
 * Guid.Empty until set.
 */
using System;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("47C117D2-DD38-4DEA-AAC8-4FEBE26D8540")]
    [ComVisible(true)]
    public class FeedClient
    {
        public int id;
        public Guid client_id;
        public string client_name;
        public string client_code;
        public Guid fiduciary;
        public string target_root_state;
        public string feed_url;
        public LegalEntity legal_entity;
    }
}
