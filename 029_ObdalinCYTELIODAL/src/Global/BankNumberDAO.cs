namespace Obdalin.CYTELIO.DAL.Global {
    using Obdalin.CYTELIO;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the BankNumber class.
    /// </summary>
    public class BankNumberDAO : BaseGlobalDAO<BankNumber> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.BankNumbers = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override BankNumber GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            BankNumber newObj = new BankNumber();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[BankNumber.Names.Id]);
            // Both Country_Id and Bank_Id are kept, so a number carries its country directly as
            // well as through its bank.
            newObj.Country_Id = DbConverter.ToGuid(row[BankNumber.Names.Country_Id]);
            newObj.Bank_Id = DbConverter.ToGuid(row[BankNumber.Names.Bank_Id]);
            // Number is kept as a string, so leading zeros and letters survive.
            newObj.Number = DbConverter.ToString(row[BankNumber.Names.Number]);
            newObj.EndBinding();
            return newObj;
        }
    }
}
