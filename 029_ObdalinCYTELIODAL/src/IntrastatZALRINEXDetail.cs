/*
 * Internal line of decimal figures for one commodity code: weight, quantity, amount and amount in
 * currency.
 */
namespace Obdalin.CYTELIO.DAL
{
    internal class IntrastatZALRINEXDetail
    {
        internal string CommodityCode { get; set; }

        internal decimal Weight { get; set; }

        internal decimal Quantity { get; set; }

        internal decimal Amount { get; set; }

        internal decimal AmountCurrency { get; set; }
    }
}
