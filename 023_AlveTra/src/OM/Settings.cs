namespace AlveTra.OM
{
    /// <summary>
    /// Class Settings.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Instantiates a new instance of the Settings class.
        /// </summary>
        public Settings()
        {
            // Default batch size of 99 sits inside the documented range [1,100], so a new Settings
            // starts with a value the service accepts.
            this.invoice_quantity = 99;
            // Credentials is created up front so callers can set eusername and epassword without a
            // null check; both strings still start null.
            this.credentials = new Credentials();
        }
        /// <summary>
        ///  Credentials of the module.
        /// </summary>
        public Credentials credentials;

        /// <summary>
        ///  Class Credentials.
        /// </summary>
        public class Credentials
        {
            /// <summary>
            /// Username (Customer ID)
            /// </summary>
            public string eusername;
            /// <summary>
            /// Password
            /// </summary>
            public string epassword;
        }

        /// <summary>
        ///  Is credentials request?
        /// </summary>
        public bool is_credential_request;

        /// <summary>
        /// E-mails (max 2, semicolon separated)
        /// </summary>
        public string email;

        /// <summary>
        /// The peppol ID of the customer.
        /// </summary>
        public string peppol_id;

        /// <summary>
        ///  Invoice block quantity (number of invoices sent in a batch) - range : [1,100]
        /// </summary>
        public int invoice_quantity;
    }
}
