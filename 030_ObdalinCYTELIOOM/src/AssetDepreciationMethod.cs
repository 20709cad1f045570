using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Used in the asset setting classe
    /// </summary>
    [EnumProperty(Name = "OM.Accounting.AssetSetting.DepreciationMethod")]
    public enum AssetDepreciationMethod : short
    {
        /// <summary>
        /// Zero is the default, so an unset value means no depreciation.
        /// </summary>
        None = 0,
        Accelerate = 1,
        Degressive = 2,
        Linear = 3,
        // the names the DAL (029) uses
        ReducingBalance = Degressive,
        RemainingBalanceToDepreciate = 4,
        Subject = 5,
    }
}
