/*
 * Fetches the profile resource from the connection's host with a single GET that takes no id,
 * returning the deserialized Profile on 200 OK, or null with the server's error stored in Error
 * otherwise.
 */
using System.Net;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// 
    /// </summary>
    public class ProfileDAO : IDAO
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="connection"></param>
        public ProfileDAO(Connection connection) : base(connection)
        {
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public Profile Get()
        {
            Url url = new Url($"{this.connection.Auth.host}profile");
            
            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<Profile>();
            else
                Error = r.Error();
            return null;
        }
    }
}
