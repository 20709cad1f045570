using Newtonsoft.Json.Linq;
using System;

namespace PrineRex.OM
{
    /// <summary>
    /// Module enabled on a license or folder. The kind of module is given by type_id.
    /// </summary>
    public class Module
    {
        /// <summary>
        /// Id hexa
        /// </summary>
        public string id;
        /// <summary>
        /// Id hexa obligatoire
        /// </summary>
        public string license_id;
        /// <summary>
        /// Id hexa obligatoire
        /// </summary>
        public string folder_id;

        /// <summary>
        /// Id hexa id module
        /// </summary>
        public string type_id;

        /// <summary>
        /// Code unique alphanum
        /// </summary>
        public string code;
        /// <summary>
        /// Nom dans sa langue
        /// </summary>
        public string name;

        public DateTime creationtime;

        public DateTime? activationtime;

        public DateTime? expirationtime;

        public DateTime? disabletime;
        /// <summary>
        /// Compteur true, droit false
        /// </summary>
        public bool is_counter;

        /// <summary>
        /// true module actif, false inactif
        /// </summary>
        public bool is_enabled;

        /// <summary>
        /// Object json venant des droits, IsChild, ParamX
        /// </summary>
        public JObject settings;

        /// <summary>
        /// Nombre d'utilisateurs liés
        /// </summary>
        public int users_count;

        /// <summary>
        ///  Nombre de childs liés
        /// </summary>
        public int children_count;

        /// <summary>
        /// Nombre de childs liés permis dans le controller
        /// </summary>
        public int? children_count_allowed;
    }
}
