namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object having a version number
    /// </summary>
    public interface IVersionOM
    {
        /// <summary>
        /// Version number used for concurrency.
        /// </summary>
        int Version { get; set; }
    }
}
