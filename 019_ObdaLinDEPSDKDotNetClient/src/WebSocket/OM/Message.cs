namespace ObdaLin.DEP.SDK.DotNet.Client.WebSocket.OM
{
    /// <summary>
    /// A Message objected used to send a message to the listener
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Name of the server event; the listener raises events under this value.
        /// </summary>
        public string action;

        public Message() : base()
        {

        }
    }
}
