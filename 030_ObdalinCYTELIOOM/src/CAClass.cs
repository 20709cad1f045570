using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// List of class or type for act50 or act90, could bedefined on act or act50 nly
    /// </summary>
    [EnumProperty(Name = "OM.Accounting.CentralAccountType.Class")]
    [EnumProperty(Name = "OM.Accounting.CentralAccountType.Type")]
    public enum CAClass : short
    {
        /// <summary>
        /// When the not exist or not used
        /// </summary>
        None = 0,
        /// <summary>
        /// Customer
        /// </summary>
        Customer = 1,
        /// <summary>
        /// Supplier
        /// </summary>
        Supplier = 2,
        /// <summary>
        /// Tax account
        /// </summary>
        Vat = 3,
        /// <summary>
        /// Cashbook account
        /// </summary>
        Cashbook = 4,
        /// <summary>
        /// direct bank transfers journal
        /// </summary>
        BankTransfer = 5,
        /// <summary>
        /// Miscellaneous operations journal
        /// </summary>
        MiscellaneousOperation = 6,
        /// <summary>
        /// Automatic result journal
        /// </summary>
        AutomaticResult = 7,
        /// <summary>
        /// Difference of payment
        /// </summary>
        DifferenceOfPayment = 8,
        /// <summary>
        /// Asset class
        /// </summary>
        Asset = 9,
        /// <summary>
        /// Periodical form of the automatic result journal.
        /// </summary>
        AutomaticResultPeriodical = 10,
        /// <summary>
        /// Class used for VAT only.
        /// </summary>
        OnlyVat = 11,
        /// <summary>
        /// The journal of othe vat (sales or purch) waiting to be confrimed
        /// </summary>
        WaitingVat = 12,
        // the names the DAL (029) uses
        Liability = 13,
        Result_9 = 14,
    }
}
