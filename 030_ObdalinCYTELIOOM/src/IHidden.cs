namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object that can be hidden
    /// </summary>
    public interface IHidden
    {
        /// <summary>
        /// Whether the object is hidden.
        /// </summary>
        bool IsHidden { get; set; }
    }
}
