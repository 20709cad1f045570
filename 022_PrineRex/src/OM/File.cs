using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace PrineRex.OM
{
    /// <summary>
    /// class de reponse apres depot fichier ou lecture information fichier
    /// </summary>
    public class File
    {
        /// <summary>
        /// ID unique de 32 octets
        /// </summary>
        public string id;
        /// <summary>
        ///Optionnel
        /// </summary>
        public string batch_id;
        /// <summary>
        /// obligatoire nom du fichier déposé en String(96) (pas de / et de \)
        /// </summary>
        public string name;
        /// <summary>
        ///Obligatoire extension du fichier en String (sans .)
        /// </summary>
        public string extension;
        /// <summary>
        /// optionnel
        /// </summary>        
        public string checksum;

        /// <summary>
        /// optionnel litste des sommes de controle (MD5, SHA1, SHA256)
        /// </summary>
        public Dictionary<string,string> checksums;

        /// <summary>
        /// obligatoire taille du fichier en octets
        /// </summary>
        public long length;

        /// <summary>
        /// Version checkée ?
        /// </summary>
        public bool is_checked;

        /// <summary>
        /// [en lecture seule] Uri de l'image pour l'IHM, 
        /// pour mettre à jour ce lien avec des paramètres qui servent à réduire la taille 
        /// ou appliquer un masque d'images, veuillez lire le paragraphe Paramètres de thumbnail_uri ci-dessous.
        /// </summary>
        public string thumbnail_uri;

        /// <summary>
        /// Métadonnées reconnues. Les lots doivent être activés.
        /// </summary>
        public JObject metadata;

        /// <summary>
        /// Set by the server on upload.
        /// </summary>
        public DateTime creationtime;
    }
}
