using ObdaLin.Connect.SDK.Client;

namespace ObdaLin.Tools.Connect.Uploader.Engine.OM
{
    /// <summary>
    /// The uploader's session with the Connect server: the SDK connection.
    /// </summary>
    public class Connection : ObdaLin.Connect.SDK.Client.Connection
    {
        public Connection(Authentication auth) : base(auth) { }
    }
}
