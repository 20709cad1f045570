/*
 * Depreciation frequency stored as a short. The values do not follow period length, and Annual and
 * Trimester reuse the values of Yearly and Quarterly.
 */
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    [EnumProperty(Name = "OM.Accounting.Asset.DepreciationFrequency")]
    public enum AssetDepreciationFrequency:short
    {
        Yearly = 0,
        Monthly = 1,
        Quarterly = 2,
        // the names the DAL (029) uses
        Annual = Yearly,
        Trimester = Quarterly,
        BiAnnual = 3,
    }
}
