using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Allowable side for an account
    /// </summary>
    [EnumProperty(Name = "OM.Accounting.GLAccount.AccountSide")]
    [EnumProperty(Name = "OM.Accounting.BaseGLAccount.AccountSide")]
    public enum GLAccountSide : short
    {
        /// <summary>
        /// No restriction
        /// </summary>
        DebitCredit = 0,

        /// <summary>
        /// Debit only
        /// </summary>
        Debit = 1,

        /// <summary>
        /// Credit only
        /// </summary>
        Credit = 2
    }
}
