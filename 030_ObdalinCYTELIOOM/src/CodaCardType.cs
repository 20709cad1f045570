using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
   
    /// <summary>
    /// Type of the CODA card
    /// </summary>
    public enum CodaCardType
    {
        /// <summary>
        /// When it's a credit card
        /// </summary>
        CreditCard = 0,
        /// <summary>
        /// When it's a terminal
        /// </summary>
        Terminal = 1,
        /// <summary>
        /// When it's Éco voucher
        /// </summary>
        EcoVoucher = 8,
        /// <summary>
        /// When it's a meal voucher
        /// </summary>
        MealVoucher = 9
    }
}
