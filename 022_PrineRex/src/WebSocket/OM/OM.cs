/*
 * Message types for the WebSocket link. Message carries an action string, and Connection, a
 * Message, presets it to socket.connection.rest alongside an access token.
 */
namespace PrineRex.WebSocket.OM
{
    public class Batch
    {
        public string batch_id;
        public string result_id;
        public string folder_id;
        public string license_id;
    }
    
    public class Connection : Message
    {
        public string access_token;

        public Connection(string access_token)
        {
            this.action = "socket.connection.rest";
            this.access_token = access_token;
        }

    }

    public class Message
    {
        public string action;
    }
}
