/*
 * Holds the host string that WebSocketDAO.Get reads from the socket endpoint.
 */
namespace PrineRex.OM
{
    public class WebSocket
    {
        public string host;
    }
}
