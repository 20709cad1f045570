using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Fixe when the account is secured for direct booking
    /// </summary>
    [EnumProperty(Name = "OM.Accounting.CentralAccountType.DirectBooking")]
    public enum CADirectBooking : short
    {
        /// <summary>
        /// Never possible, default value
        /// </summary>
        Never = 0,

        /// <summary>
        /// Always secured
        /// </summary>
        Always = 1,

        /// <summary>
        /// Only in easy booking mode
        /// </summary>
        InOpeningClosing = 2
    }
}
