using System;
using System.Net;

using Newtonsoft.Json.Linq;

using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;


/// <summary>
/// Namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
/// </summary>
namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// AuthDAO class
    /// </summary>
    /// <seealso cref="IDAO" />
    public class AuthDAO : IDAO
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuthDAO"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public AuthDAO(Connection connection) : base(connection)
        { }


        /// <summary>
        /// Gets the session information.
        /// </summary>
        /// <returns></returns>
        public SessionInfo GetInfo()
        {
            // No resetError happens here, so on success Error may still hold an earlier failure.
            Result result = connection.Query("GET", new Uri(connection.Auth.host + "auth"));
            if (result.status == HttpStatusCode.OK) return result.Value<SessionInfo>();
            Error = result.Error();
            return null;
        }


        /// <summary>
        /// Create new refresh token
        /// </summary>
        /// <returns></returns>
        public string CreateRefreshToken(string client_id)
        {
            // An empty string is returned on failure, never null.
            string token = "";

            JObject data = new JObject();
            data.Add("client_id", client_id);

            resetError();
            Result result = connection.Query("POST", new Uri(connection.Auth.host + "authorizations"), data);
            if (result.status == HttpStatusCode.Created)
            {
                JObject j = result.Value<JObject>();
                // The authorization code from the 201 response is exchanged for credentials; a
                // response without "code" throws here.
                var auth = Connection.Get(connection.Auth.host, client_id, j["code"].ToString());

                token = auth.refresh_token;

                // A second session is opened with the new refresh token and then closed
                // immediately.
                Factory factory = new Factory(new Authentication(connection.Auth.host, client_id, token));
                factory.Close();
            }
            else
                Error = result.Error();
            // The returned token is "" whenever the POST did not return 201.
            return token;
        }

    }
}
