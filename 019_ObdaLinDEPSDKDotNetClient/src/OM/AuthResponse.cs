namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// Used to recover the token and the user informations
    /// </summary>
    public class AuthResponse
    {
        /// <summary>
        /// Defaults keep an empty response from leaving strings null.
        /// </summary>
        public int expires_in = 0;
        public string access_token = "";
        public string token_type = "";
        public string refresh_token = "";

        public AuthResponse() : base()
        { }
    }
}
