using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Defines the various status of document matching
    /// </summary>
    [EnumProperty(Name = "OM.Logistics.DocumentHeader.IsMatched")]
    public enum IsMatched : short
    {
        /// <summary>
        /// No matching
        /// </summary>
        None = 0,
        /// <summary>
        /// Matched in part
        /// </summary>
        PartlyMatched = 1,
        /// <summary>
        /// Totally matched
        /// </summary>
        TotallyMatched = 2
    }
}
