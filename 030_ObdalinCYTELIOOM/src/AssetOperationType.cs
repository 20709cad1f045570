/*
 * Kinds of asset transaction stored as a short, numbered 0 to 10, with six aliases that share the
 * value of an earlier member.
 */
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Used in the assettransaction
    /// </summary>
    [EnumProperty(Name = "OM.Accounting.AssetTransaction.OperationType")]
    public enum AssetOperationType : short
    {
        Acquisition = 0,
        Cession = 1,
        Depreciation = 2,
        DepreciationRecovering = 3,
        Transfer = 4,
        RevaluationSurplus = 5,
        RevaluationSurplusDepreciation = 6,
        ExceptionalDepreciation = 7,
        ExceptionalRevaluationSurplusDepreciation = 8,
        AppreciationOnAssetSale = 9,
        DepreciationOnAssetSale = 10,
        // the names the DAL (029) uses
        Creation = Acquisition,
        /// <summary>
        /// Aliases reuse values, so Revaluation equals 5; converting 5 back to a name can give
        /// either spelling.
        /// </summary>
        Revaluation = RevaluationSurplus,
        DepExceptional = ExceptionalDepreciation,
        CAmorLin = DepreciationRecovering,
        CVaramor = RevaluationSurplusDepreciation,
        CAssetC = Transfer,
        
    }
}
