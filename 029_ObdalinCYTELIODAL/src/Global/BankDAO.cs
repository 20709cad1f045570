namespace Obdalin.CYTELIO.DAL.Global {
    using Obdalin.CYTELIO;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the Bank class.
    /// </summary>
    public class BankDAO : BaseGlobalDAO<Bank> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.Banks = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override Bank GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            Bank newObj = new Bank();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[Bank.Names.Id]);
            // Country_Id is read as a Guid, so each bank is tied to one country row.
            newObj.Country_Id = DbConverter.ToGuid(row[Bank.Names.Country_Id]);
            newObj.Bic = DbConverter.ToString(row[Bank.Names.Bic]);
            newObj.Name = DbConverter.ToString(row[Bank.Names.Name]);
            // EndBinding closes the binding opened above; any new field must be set before it.
            newObj.EndBinding();
            return newObj;
        }
    }
}
