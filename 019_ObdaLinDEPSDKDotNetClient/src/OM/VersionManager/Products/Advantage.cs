using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.Products
{
    /// <summary>
    /// An Advantage model.
    /// </summary>
    public class Advantage
    {
        /// <summary>
        /// The Advantage can be run just in client server or in terminal server.
        /// Is this case than accounting product can be run just in client server or in terminal server
        /// </summary>
        public enum Environment
        {
            /// <summary>
            /// Lowercase names keep the text that is read and written.
            /// </summary>
            terminal_server,
            client_server
        }

        /// <summary>
        /// Set when Advantage is not installed; not_installed_code goes with it.
        /// </summary>
        public bool not_installed;
        public string validation_code;
        public string not_installed_code;

        public Advantage.Environment environment;
        
    }
}
