using System;

namespace PrineRex.OM
{
    /// <summary>
    /// License type catalogue entry.
    /// </summary>
    public class LicenseType
    {
        /// <summary>
        /// Identifiant
        /// </summary>
        public string id;

        /// <summary>
        /// Code unique alphanum
        /// </summary>
        public string code;

        /// <summary>
        /// Nom dans sa langue
        /// </summary>
        public string name;

        public DateTime creationtime;
    }
}
