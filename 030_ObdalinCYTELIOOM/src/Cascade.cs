namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Cascade behaviour of an association
    /// </summary>
    public enum Cascade : short
    {
        /// <summary>
        /// Cascade behaviour applied to an association.
        /// </summary>
        None = 0,
        Save = 1,
        Update = 2,
        Delete = 3,
        DeleteOrphan = 4,
        SaveUpdate = 5,
        All = 6,
        AllDeleteOrphan = 7
    }
}
