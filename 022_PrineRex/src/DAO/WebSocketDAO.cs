using PrineRex.OM;
using PrineRex.Tools;
using System.Net;


namespace PrineRex.DAO
{
    /// <summary>
    /// WebSocket APIs
    /// </summary>
    public class WebSocketDAO : IDAO
    {
        /// <summary>
        /// Access to the real-time socket host.
        /// </summary>
        public WebSocketDAO(Connection connection) : base(connection)
        {

        }

        /// <summary>
        /// Get a new WebSocket bridge host
        /// </summary>
        /// <returns>a new or existing host to be the OMBridge</returns>
        public OM.WebSocket Get()
        {            
            var url = new Url(this.connection.Auth.host + "socket");

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);
            // Only 200 is success. host then gives the socket server to connect to.
            if (result.status == HttpStatusCode.OK)
                return result.Value<OM.WebSocket>();
            this.Error = result.Error();
            return null;
        }
    }
}
