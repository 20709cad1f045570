namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A simple count model
    /// </summary>
    public class Count
    {
        /// <summary>
        /// Wraps a single count returned by the service.
        /// </summary>
        public int count;

        public Count() : base()
        { }
    }
}
