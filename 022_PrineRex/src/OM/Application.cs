using System;

namespace PrineRex.OM
{
    /// <summary>
    /// Application record as returned by the applications endpoint.
    /// </summary>
    public class Application
    {
        /// <summary>
        /// Id hexa unique
        /// </summary>
        public string id;

        /// <summary>
        /// ClientId unique globale
        /// </summary>
        public string client_id;

        /// <summary>
        /// Nom de l'application élément du scope
        /// </summary>
        public string name;

        /// <summary>
        /// Application validé par le IdP 
        /// </summary>
        public bool is_enabled;

        /// <summary>
        /// Création
        /// </summary>
        public DateTime creationtime;
    }
}
