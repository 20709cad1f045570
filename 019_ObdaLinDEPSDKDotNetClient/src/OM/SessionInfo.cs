/*
 * Session details: expiration time, the user, application id and the refresh token's own nullable
 * expiration in a nested object.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A session model
    /// </summary>
    public class SessionInfo
    {
        public DateTime expiration_time;
        public User user;
        public string application_id;
        public RefreshTokenInfos refresh_token;

        public class RefreshTokenInfos
        {
            public DateTime? expiration_time;
        }

        public SessionInfo() : base()
        { }
    }
}
