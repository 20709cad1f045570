namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object having localized properties
    /// </summary>
    public interface ILocalized
    {
        /// <summary>
        /// Localized property names paired with their columns.
        /// </summary>
        string[] LocalizedProperties { get; }

        string[] LocalizedColumns { get; }
    }
}
