namespace AlveTra.OM
{
    /// <summary>
    /// Class Subscription.
    /// </summary>
    class Subscription
    {
        /// <summary>
        /// E-mail list.
        /// </summary>
        public string email;

        /// <summary>
        /// Invoice block quantity (number of invoices sent in a batch) - range : [1,100]
        /// </summary>
        public int invoice_quantity;
    }
}
