namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object that can be locked
    /// </summary>
    public interface IHasLock
    {
        /// <summary>
        /// Whether the object is locked.
        /// </summary>
        bool IsLocked { get; set; }
    }
}
