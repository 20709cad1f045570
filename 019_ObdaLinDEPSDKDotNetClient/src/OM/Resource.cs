namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// Not used for now, just defined.
    /// </summary>
    public class Resource
    {
        /// <summary>
        /// Resource descriptor.
        /// </summary>
        public string id;
        public string keyword;
        public string name;
        public string restriction;
        public string content_type;

        public Resource() : base()
        { }
    }
}
