/*
 * Cascade modes of a mapping as plain sequential ints from 0 to 11. Unlike Cascade, this is not a
 * flags enum, so values are not combined.
 */
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Cascade type of a mapping
    /// </summary>
    public enum CascadeType : int
    {
        None = 0,
        All = 1,
        AllDeleteOrphan = 2,
        Update = 3,
        Persist = 4,
        Merge = 5,
        Lock = 6,
        Refresh = 7,
        Replicate = 8,
        Evict = 9,
        Delete = 10,
        DeleteOrphan = 11
    }
}
