namespace PrineRex.OM
{
    /// <summary>
    /// Recognition or workflow resource.
    /// </summary>
    public class Resource
    {
        /// <summary>
        /// ID unique de 32 octets
        /// </summary>
        public string id;

        /// <summary>
        /// Nom du dossier (unique pour une licence) en reconnaissance ou workflows/
        /// </summary>
        public string keyword;

        /// <summary>
        /// Nom BPMN en reconnaissance ou Nom du workflow pour workflows
        /// </summary>
        public string name;

        /// <summary>
        /// Liste des extensions sinon videe
        /// </summary>
        public string restriction;

        public string content_type;
    }
}
