using System;

namespace PrineRex.OM
{
    /// <summary>
    /// Client folder of a license. name must be unique within the license.
    /// </summary>
    public class Folder
    {
        /// <summary>
        /// ID unique de 32 octets
        /// </summary>
        public string id;

        /// <summary>
        /// optionnel, si l'utilisateur courant est administrateur du groupe.
        /// </summary>
        public string contact_id;

        /// <summary>
        /// optionnel, si l'utilisateur courant est administrateur du groupe. Vous pouvez spécifier l'ID ou le numéro de série de la licence.
        /// </summary>
        public string license_id;

        /// <summary>
        /// These are filled by the server for reading.
        /// </summary>
        public string license_serial;

        public string license_name;

        /// <summary>
        /// Nom du dossier (unique pour une licence)
        /// </summary>
        public string name;

        /// <summary>
        /// Optionnel, nom long
        /// </summary>
        public string long_name;

        /// <summary>
        /// Optionnel, si l'utilisateur courant est administrateur du groupe.
        /// </summary>
        public string vatnumber;

        /// <summary>
        /// Set by the server.
        /// </summary>
        public DateTime creationtime;

        /// <summary>
        /// Temps du dernier traitement
        /// </summary>
        public DateTime? last_send_time;

        /// <summary>
        /// Mode par defaut MD_NORMAL = 1, MD_EXPERT = 2
        /// </summary>
        public int default_processing_mode;

        /// <summary>
		/// Nombre d'utilisateurs liés au folder
		/// </summary>
		public int users_count;

        /// <summary>
        /// Used by JSON deserialization.
        /// </summary>
        public Folder()
        {

        }

        /// <summary>
        /// Minimum fields for creating a folder. The id and dates are set by the server.
        /// </summary>
        public Folder(string license_id, string name, string vatnumber)
        {
            this.license_id = license_id;
            this.name = name;
            this.vatnumber = vatnumber;
        }
    }
}
