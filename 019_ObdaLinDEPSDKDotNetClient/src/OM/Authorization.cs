/*
 * Record of one authorization linking a user to an application, with enabled and refresh-token
 * flags, a creation time and a nullable token expiration that can be absent.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// The authorizations list from the connect
    /// </summary>
    public class Authorization
    {
        public string id;
        public string user_id;
        public string application_id;
        public bool is_enabled;
        public bool is_refresh_token;
        public DateTime creationtime;
        public DateTime? token_expiration_time;
        public string application_name;

        public Authorization() : base()
        { }
    }
}
