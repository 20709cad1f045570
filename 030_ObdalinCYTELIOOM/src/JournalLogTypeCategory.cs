/*
 * Journal log category as a short: Stock is 0, Purchases 1 and Sales 2, declared in reverse order.
 */
using System.ComponentModel;
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    [EnumProperty(Name = "OM.Logistics.JournalLogType.Category")]
    public enum JournalLogTypeCategory : short
    {
        Sales = 2,
        Purchases = 1,
        Stock = 0
    }
}
