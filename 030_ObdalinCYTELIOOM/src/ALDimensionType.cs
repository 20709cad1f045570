using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Describes the various types of dimension of accounting
    /// </summary>
    [EnumProperty(Name="OM.Accounting.ALDimension.Type")]
    public enum ALDimensionType : short
    {
        /// <summary>
        /// Nothing
        /// </summary>
        None = 0,

        /// <summary>
        /// for imputation accounts
        /// </summary>
        CostAccount = 1,

        /// <summary>
        /// numerical categories values
        /// </summary>
        Numeric = 2,

        /// <summary>
        /// for dates
        /// </summary>
        Date = 4,

        /// <summary>
        /// For character-string values
        /// </summary>
        String = 5,
        // the names the DAL (029) uses
        Account = CostAccount,
        Quantity = 3,
    }
}
