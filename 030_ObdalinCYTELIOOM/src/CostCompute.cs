/*
 * Whether a purchase cost is given as a value (0) or a percentage (1).
 */
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    [EnumProperty(Name = "OM.Logistics.ItemPurchasePrice.CostCompute")]
    public enum CostCompute : short
    {
        CostInValue = 0,
        CostInPercentage = 1,
    }
}
