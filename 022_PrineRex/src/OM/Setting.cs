using PrineRex.Tools;
using System;

namespace PrineRex.OM
{
    /// <summary>
    /// Named setting at the license, folder, journal or user level. value may hold serialized JSON.
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// Identifiant
        /// </summary>
        public string id;

        /// <summary>
        /// Optionnel, filtre sur la licence
        /// </summary>
        public string license_id;

        /// <summary>
        /// Optionnel, filtre sur le dossier
        /// </summary>
        public string folder_id;

        /// <summary>
        /// Optionnel, filtre sur le journal
        /// </summary>        
        public string journal_id;

        /// <summary>
        /// Optionnel, filtre sur l'utilisateur
        /// </summary>
        public string user_id;

        /// <summary>
        /// Nom du paramètre
        /// </summary>
        public string name;

        /// <summary>
        /// Code du paramètre : ex IM Workflow
        /// </summary>
        public string code;

        /// <summary>
        /// Valeur pouvant être un objet JSON.
        /// </summary>
        public string value;

        public DateTime creationtime;

        /// <summary>
        /// Returns default(T) when value is empty or does not parse as T.
        /// </summary>
        public T Get<T>()
        {
            if (!string.IsNullOrEmpty(value))
                return Tools.JTools.Deserialize<T>(value);
            return default(T);
        }

        /// <summary>
        /// When serialization fails, value becomes "", and Get then returns default(T).
        /// </summary>
        public void Set<T>(T obj)
        {
            this.value = Tools.JTools.Serialize(obj);
        }
    }
}
