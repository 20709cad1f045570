/*
 * Holds the websocket host; Listener.bind reads it to get its connection address.
 */
namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    public class WebSocket
    {
        public string host;

        public WebSocket() : base()
        {

        }
    }
}
