namespace Obdalin.CYTELIO.DAL.Global {
    using Obdalin.CYTELIO;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the Country_Language class.
    /// </summary>
    public class Country_LanguageDAO : BaseGlobalDAO<Country_Language> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.Country_Languages = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override Country_Language GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            Country_Language newObj = new Country_Language();
            // Setting the value of fields
            newObj.BeginBinding(state);
            // The row links one country to one language by their Guids and has its own Id.
            newObj.Id = DbConverter.ToGuid(row[Country_Language.Names.Id]);
            newObj.Country_Id = DbConverter.ToGuid(row[Country_Language.Names.Country_Id]);
            newObj.Language_Id = DbConverter.ToGuid(row[Country_Language.Names.Language_Id]);
            // EndBinding closes the binding opened above.
            newObj.EndBinding();
            return newObj;
        }
    }
}
