namespace Obdalin.CYTELIO.DAL.Global {
    using Currency = Obdalin.CYTELIO.OM.Global.Currency;
    using Obdalin.CYTELIO;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the Currency class.
    /// </summary>
    public class CurrencyDAO : BaseGlobalDAO<Currency> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.Currencies = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override Currency GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            Currency newObj = new Currency();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[Currency.Names.Id]);
            newObj.Code = DbConverter.ToString(row[Currency.Names.Code]);
            newObj.Name = DbConverter.ToString(row[Currency.Names.Name]);
            // NumberOfDecimals is read as a nullable Int16, so a currency with no value set keeps
            // null instead of 0; callers have to handle null.
            newObj.NumberOfDecimals = DbConverter.ToInt16Nullable(row[Currency.Names.NumberOfDecimals]);
            // EndBinding closes the binding opened above.
            newObj.EndBinding();
            return newObj;
        }
    }
}
