namespace ObdaLin.DEP.SDK.DotNet.Client.WebSocket.OM
{
    /// <summary>
    /// A post treatment message when a batch has modification on a service part
    /// </summary>
    public class Batch
    {
        /// <summary>
        /// Ids of the items touched by a batch change sent over the socket.
        /// </summary>
        public string batch_id;
        public string result_id;
        public string folder_id;
        public string license_id;

        public Batch() : base() { }
    }
}
