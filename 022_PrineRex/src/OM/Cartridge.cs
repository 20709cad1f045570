using System;

namespace PrineRex.OM
{
    /// <summary>
    /// Usage credit record of a license. capacity and used are counted in the unit given by type.
    /// </summary>
    public class Cartridge
    {
        public string id;
        public string license_id;
        /// <summary>
        /// optionnel si l'utilisateur est de niveau Admin et +.
        /// </summary>
        public string type_id;

        /// <summary>
        /// [optionnel si vous spécifiez type_id] 
        /// Nombre maximum de contenu (documents ou pages, suivant le type de la licence ou de la cartouche).
        /// </summary>
        public int capacity;
        /// <summary>
        /// Consommation
        /// </summary>
        public int used;

        /// <summary>
        /// [optionnel si vous spécifiez type_id] 
        /// Identifiant de la version, suivant type_id
        /// </summary>
        public int version;

        /// <summary>
        /// [optionnel si vous spécifiez type_id] 
        /// Type de cartouche suivant cartridge_type. Ci-dessous les types utilisables:
        /// 0   Not apped, token for apping
        /// 1   Documents and pages
        /// 2   Documents only
        /// 3   Pages only
        /// </summary>
        public int type;

        /// <summary>
        /// Date de création de la cartouche
        /// </summary>
        public DateTime creationtime;

        /// <summary>
        /// Si activé, date d'expiration. "0000-00-00 00:00:00" si ce paramètre n'est pas utilisé.
        /// </summary>
        public DateTime? expirationtime;

        /// <summary>
        /// Date d'activation. "0000-00-00 00:00:00" si ce paramètre n'est pas utilisé.
        /// </summary>
        public DateTime? activationtime;

        /// <summary>
        /// Date jusqu'à laquelle la consommation a été actualisée. "0000-00-00 00:00:00" si ce paramètre n'est pas utilisé.
        /// </summary>
        public DateTime? readytime;

        /// <summary>
        /// Date d'épuisement de la cartouche (les documents ou pages ne seront plus traités). "0000-00-00 00:00:00" si ce paramètre n'est pas utilisé.
        /// </summary>
        public DateTime? usagetime;
        /// <summary>
        /// Actualisation effectuée ?
        /// </summary>
        public bool is_ready;

        /// <summary>
        /// Optmimum activé sur la cartouche ?
        /// </summary>
        public bool is_optimum;

        /// <summary>
        /// Expirée ?
        /// </summary>
        public bool is_expired;

        /// <summary>
        /// [optionnel si vous spécifiez type_id] 
        /// Optmimum fonctionne en local ?
        /// </summary>
        public bool is_local;

        /// <summary>
        /// Not documented by the service comments here.
        /// </summary>
        public string invoice_number;

        /// <summary>
        /// [optionnel] 
        /// avertissement sur capacité : nombre de documents ou pages du document à partir duquel on avertit que la cartouche est presque plein et qu'il faut la renouveler. Mettre à 0 si non utilisé.
        /// </summary>
        public int warning;
    }
}
