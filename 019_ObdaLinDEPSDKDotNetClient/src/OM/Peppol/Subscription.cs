namespace ObdaLin.DEP.SDK.DotNet.Client.OM.Peppol
{
    /// <summary>
    /// A peppol subscription model
    /// </summary>
    class Subscription
    {
        /// <summary>
        /// Internal to the assembly.
        /// </summary>
        public string email;

        //Only for contact creation
        public int invoice_quantity;

        public Subscription() : base()
        { }
    }
}
