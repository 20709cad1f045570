using PrineRex.OM;
using Newtonsoft.Json.Linq;
using System;
using System.Net;

namespace PrineRex.DAO
{
    public class AuthDAO : IDAO
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection"></param>
        public AuthDAO(Connection connection) : base(connection) { }

        /// <summary>
        /// Retrieve the refresh token
        /// use to disconnect and change the refresh token
        /// </summary>
        /// <param name="client_id"></param>
        /// <returns></returns>
        public string CreateRefreshToken(string client_id)
        {
            string refresh_token = "";
            JObject data = new JObject();
            data.Add(new JProperty("client_id", client_id));
            
            // resetError
            resetError();

            // Execute the Query
            Result result = connection.Query("POST", new Uri(connection.Auth.host + "authorizations"), data);

            // Define if getting the Token is successfuly retrieved
            if (result.status == HttpStatusCode.Created)
            {
                // Retrieve the refresh Token
                JObject refresh = result.Value<JObject>();
                // Exchange the authorization code from the first call for a refresh token.
                refresh_token = Connection.Get( connection.Auth.host, client_id, refresh["code"].ToString()).refresh_token;

                // A Factory is built on the new refresh token and closed at once; the token is
                // returned either way.
                Factory factory = new Factory(new Authentication(connection.Auth.host, client_id, refresh_token));
                factory.Close();
            }
            else
            {
                // Save the error
                Error = result.Error();
            }
            // Empty string when the call did not answer 201 Created; Error then holds the reason.
            return refresh_token;
        }
    }
}
