using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// allowed signs
    /// </summary>
    [EnumProperty(Name = "OM.Accounting.Journal.AllowedSigns")]
    public enum JournalAllowedSigns
    {
        /// <summary>
        /// All signs allowed
        /// </summary>
        All = 0,

        /// <summary>
        /// Positive value
        /// </summary>
        Positive = 1,

        /// <summary>
        /// Egative value
        /// </summary>
        Negative = -1
    }
}
