using System;

namespace PrineRex.OM
{
    /// <summary>
    /// Reseller record. The ids are hexadecimal strings.
    /// </summary>
    public class Dealer
    {
        /// <summary>
        /// Id hexa
        /// </summary>
        public string id;

        /// <summary>
        /// Id hexa
        /// </summary>
        public string partner_id;

        /// <summary>
        /// Id hexa
        /// </summary>
        public string contact_id;

        /// <summary>
        /// nom du revendeur
        /// </summary>
        public string name;

        /// <summary>
        /// Set by the server.
        /// </summary>
        public DateTime creationtime;
    }
}
