using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Describes the type of a General Ledger account
    /// </summary>
    [EnumProperty(Name = "OM.Accounting.GLAccount.AccountType")]
    [EnumProperty(Name = "OM.Accounting.BaseGLAccount.AccountType")]
    public enum GLAccountType : short
    {
        /// <summary>
        /// Undefined
        /// </summary>
        NA = 0,
        
        /// <summary>
        /// Any type of values corresponding to a permanent item (goods and services, real estate, securities, etc)
        /// </summary>
		Assets = 1,

        /// <summary>
        /// Different types of debt
        /// </summary>
		Liabilities = 2,

        /// <summary>
        /// The legal profit of any kind  (incomes)
        /// </summary>
		Profit,
        /// <summary>
        /// All costs of the company and expenditures of all kinds (notably the purchases and expenses)
        /// </summary>
		Cost
    }
}
