namespace ObdaLin.DEP.SDK.DotNet.Client.WebSocket.OM
{ 
    public class Connection : Message
    {
        public string access_token;

        /// <summary>
        /// The action is fixed here, so every handshake carries the same action together with the
        /// bearer token.
        /// </summary>
        public Connection(string access_token) : base()
        {
            // Sent as the first message after connecting.
            this.action = "socket.connection.rest"; //Like defined on the sample code in the documentation, in order to receive all services.
            this.access_token = access_token;
        }
    }
}
