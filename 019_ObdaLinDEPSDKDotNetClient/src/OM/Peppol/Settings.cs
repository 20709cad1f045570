namespace ObdaLin.DEP.SDK.DotNet.Client.OM.Peppol
{
    /// <summary>
    /// A peppol setting response
    /// </summary>
    public class Settings
    {

        public class Credentials
        {
            /// <summary>
            /// Credentials are created in the constructor, so they are never null after
            /// construction.
            /// </summary>
            public string eusername;
            public string epassword;
        }

        public Credentials credentials;
        public bool is_credential_request;
        public string email;
        public string peppol_id;

        //The quantity of free IN peppol file. USED only when there is no OUT peppol file.
        public int invoice_quantity = 99;

        public Settings() : base()
        {
            this.credentials = new Credentials();
        }
    }
}
