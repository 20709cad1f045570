namespace Obdalin.CYTELIO.DAL.Global {
    using Country = Obdalin.CYTELIO.OM.Global.Country;
    using Obdalin.CYTELIO;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the Country class.
    /// </summary>
    public class CountryDAO : BaseGlobalDAO<Country> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.Countries = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override Country GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            Country newObj = new Country();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[Country.Names.Id]);
            newObj.Currency_Id = DbConverter.ToGuid(row[Country.Names.Currency_Id]);
            newObj.Code = DbConverter.ToString(row[Country.Names.Code]);
            newObj.Name = DbConverter.ToString(row[Country.Names.Name]);
            // Each localised name has its own column, so adding a language needs a new column and
            // a new line here.
            newObj.NameDutch = DbConverter.ToString(row[Country.Names.NameDutch]);
            newObj.NameFrench = DbConverter.ToString(row[Country.Names.NameFrench]);
            newObj.NameSpanish = DbConverter.ToString(row[Country.Names.NameSpanish]);
            newObj.NameKorean = DbConverter.ToString(row[Country.Names.NameKorean]);
            newObj.NameVietnamese = DbConverter.ToString(row[Country.Names.NameVietnamese]);
            newObj.PhoneCode = DbConverter.ToString(row[Country.Names.PhoneCode]);
            // IsCountry is a flag, so a row in this table need not stand for a country.
            newObj.IsCountry = DbConverter.ToBool(row[Country.Names.IsCountry]);
            // EUEntryDate is nullable; null is kept as null rather than turned into a default
            // date.
            newObj.EUEntryDate = DbConverter.ToDateTimeNullable(row[Country.Names.EUEntryDate]);
            newObj.VatNumberMask = DbConverter.ToString(row[Country.Names.VatNumberMask]);
            newObj.Country281 = DbConverter.ToString(row[Country.Names.Country281]);
            // EndBinding closes the binding; set every field before it.
            newObj.EndBinding();
            return newObj;
        }
    }
}
