using System;
using System.Net;

using PrineRex;
using PrineRex.Tools;
using PrineRex.OM;
using PrineRex.DAO;
using EvteRioRestApproval.OM;

namespace EvteRioRestApproval.DAO
{
    /// <summary>
    /// Data Acces Object for Approbator
    /// </summary>
    public class ApprobatorDAO : IDAO
    {
        /// <summary>
        /// Base constructor
        /// </summary>
        /// <param name="connection">An authenticated connection</param>
        public ApprobatorDAO(Connection connection) : base(connection) {}

        /// <summary>
        /// Get an approbator by their id
        /// </summary>
        /// <param name="user_id">User id</param>
        /// <returns>Approbator or null</returns>
        public AApprobator Get(string user_id)
        {
            // Returns null before resetError, so Error is left as the previous call set it.
            if(String.IsNullOrEmpty(user_id)) return null;
            Url url = new Url(connection.Auth.host + "plugins/approvals/users/settings/" + user_id);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            // Only 200 is accepted here, while Update expects 204.
            if(res.status == HttpStatusCode.OK) return res.Value<AApprobator>();
            
            Error = res.Error();
            return null;
        }

        /// <summary>
        /// Send an approbator by their id
        /// </summary>
        /// <param name="user_id">User id</param>
        /// <param name="approbator">Approbator settings to send</param>
        /// <returns>True on success or false</returns>
        public bool Update(string user_id, AApprobator approbator)
        {
            // user_id is not checked here, unlike Get, so an empty id sends the PUT to the bare
            // settings path.
            Url url = new Url(connection.Auth.host + "plugins/approvals/users/settings/" + user_id);
            resetError();
            // The whole approbator is sent, so null fields are sent too.
            Result res = connection.Query("PUT", url.ToUri(), approbator);
            // Only 204 counts as success. Any other status, including 200, returns false with
            // Error set.
            if(res.status == HttpStatusCode.NoContent) return true;
            
            Error = res.Error();
            return false;
        }
    }
}
