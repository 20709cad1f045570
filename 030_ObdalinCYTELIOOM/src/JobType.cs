using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    ///<summary>
    /// The list of possible job (taken from USGlobal.default.xml in version 5
    ///</summary>
    [EnumProperty(Name = "OM.Job.Type")]
    public enum JobType:short
    {
        /// <summary>
        /// For Job not included into other type
        /// </summary>
        Other=0,

        /// <summary>
        /// Manage the reminder of payment 
        /// </summary>
        ReminderOfPayment = 1,
        /// <summary>
        /// Manage the bank trasnfer of suppliers
        /// </summary>
        PropositionBankTransferToSuppliers = 2
    }
}
