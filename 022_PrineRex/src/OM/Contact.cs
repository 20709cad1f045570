using System;

namespace PrineRex.OM
{
    /// <summary>
    /// Contact data. The professional fields are only filled for company contacts.
    /// </summary>
    public class Contact
    {
        /// <summary>
        /// Identifiant
        /// </summary>
        public string id;

        /// <summary>
        /// optionnel, applique si contact professionnel
        /// </summary>
        public string address;

        /// <summary>
        /// optionnel, applique si contact professionnel
        /// </summary>
        public string city;

        /// <summary>
        /// These fields are serialized as is, and a null is sent as JSON null.
        /// </summary>
        public string country;

        public string email;

        public string firstname;

        public string lastname;

        public string logo_uri;

        public string language;

        public string phone;

        public string vatnumber;

        public string zip;

        /// <summary>
        /// optionnel, applique si contact professionnel
        /// </summary>
        public string companyname;

        /// <summary>
        /// Set by the server.
        /// </summary>
        public DateTime creationtime;
    }
}
