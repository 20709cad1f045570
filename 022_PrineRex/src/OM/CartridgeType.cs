using System;

namespace PrineRex.OM
{
    /// <summary>
    /// Catalogue entry used to create cartridges. type_id on a cartridge refers to the id here.
    /// </summary>
    public class CartridgeType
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

        /// <summary>
        /// Durée de la cartouche en jours
        /// </summary>
        public int validity_period;

        /// <summary>
        /// Version de la cartouche
        /// </summary>
        public int version;
        /// <summary>
        /// Capacité : nombre de documents ou de pages
        /// </summary>
        public int capacity;

        /// <summary>
        /// Type de cartouche suivant cartridge_type. Ci-dessous les types utilisables:
        /// 0   Not apped, token for apping
        /// 1   Documents and pages
        /// 2   Documents only
        /// 3   Pages only
        /// </summary>
        public int type;

        /// <summary>
        /// Cartouche optimum ?
        /// </summary>
        public bool is_optimum;

        /// <summary>
        /// Cartouche non appairable (bouton Ajouter une cartouche non visible)
        /// </summary>
        public bool is_unique;

        /// <summary>
        /// Cartouche activée par défaut
        /// </summary>
        public bool is_default_enabled;

        /// <summary>
        /// Date de creation
        /// </summary>
        public DateTime creationtime;
    }
}
