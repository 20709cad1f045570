using System;
using System.Collections.Generic;

namespace PrineRex.OM
{
    /// <summary>
    /// License record. cartridges is only filled when the response includes them.
    /// </summary>
    public class License
    {
        /// <summary>
        /// Identifiant
        /// </summary>
        public string id;

        /// <summary>
        /// Optionnel, filtre sur le partenaire
        /// </summary>
        public string partner_id;

        /// <summary>
        /// Optionnel, si l'utilisateur courant est administrateur du groupe.
        /// </summary>
        public string dealer_id;

        /// <summary>
        /// Optionnel, si l'utilisateur courant est administrateur du groupe.
        /// </summary>
        public string contact_id;

        /// <summary>
        /// Optionnel, filtre sur le type de licence
        /// </summary>
        public string type_id;

        /// <summary>
        /// Le numéro de série
        /// </summary>
        public string serial;

        /// <summary>
        /// Nom de l'entreprise
        /// </summary>
        public string name;

        /// <summary>
        /// Check credentail is_enabled
        /// </summary>
        public bool is_enabled;

        public DateTime creationtime;

        public List<Cartridge> cartridges;

        /// <summary>
        /// Returns the first cartridge of the given type in list order, or null when there is none
        /// or the list is missing. If several match, for example a standard one and an optimum one,
        /// only the first is returned.
        /// </summary>
        public Cartridge Get(int type)
        {
            if (this.cartridges == null)
                return null;
            for (int i = 0; i < this.cartridges.Count; i++)
            {
                if (this.cartridges[i].type == type)
                    return this.cartridges[i];
            }
            return null;
        }
    }
}
