using System.Net;

using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;


/// <summary>
/// Namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
/// </summary>
namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// WebSocketDAO class
    /// </summary>
    /// <seealso cref="IDAO" />
    public class WebSocketDAO : IDAO
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebSocketDAO"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public WebSocketDAO(Connection connection) : base(connection)
        { }

        /// <summary>
        /// Get the specified web socket URI and token.
        /// </summary>
        /// <returns></returns>
        public OM.WebSocket Get()
        {
            // The socket details are requested with no parameters and depend only on the
            // connection's session.
            Url url = new Url(connection.Auth.host + "socket");
            resetError();
            Result result = connection.Query("GET", url.ToUri());
            // Any status other than 200 gives null with Error set.
            if (result.status == HttpStatusCode.OK) return result.Value<OM.WebSocket>();
            Error = result.Error();
            return null;
        }


    }
}
