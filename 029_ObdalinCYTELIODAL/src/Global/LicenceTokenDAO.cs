namespace Obdalin.CYTELIO.DAL.Global {
    using Obdalin.CYTELIO;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the LicenceToken class.
    /// </summary>
    public class LicenceTokenDAO : BaseGlobalDAO<LicenceToken> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.LicenceTokens = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override LicenceToken GetObject(DataRow row, ResultState state) {
            // A null row is handed to the base class, so what a missing row yields is decided
            // there and stays the same for every DAO.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            // Fields are set between BeginBinding and EndBinding so that the loaded values are
            // bound under the given state and are not taken as user edits.
            LicenceToken newObj = new LicenceToken();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[LicenceToken.Names.Id]);
            newObj.Version = DbConverter.ToInt32(row[LicenceToken.Names.Version]);
            // Modified, Created, Registered and LastCheck go through the nullable converter, so an
            // empty column stays null rather than becoming a default date.
            newObj.Modified = DbConverter.ToDateTimeNullable(row[LicenceToken.Names.Modified]);
            newObj.ModifiedBy = DbConverter.ToGuid(row[LicenceToken.Names.ModifiedBy]);
            newObj.Created = DbConverter.ToDateTimeNullable(row[LicenceToken.Names.Created]);
            newObj.CreatedBy = DbConverter.ToGuid(row[LicenceToken.Names.CreatedBy]);
            newObj.Licence_Id = DbConverter.ToGuid(row[LicenceToken.Names.Licence_Id]);
            newObj.User_Id = DbConverter.ToGuid(row[LicenceToken.Names.User_Id]);
            newObj.ComputerName = DbConverter.ToString(row[LicenceToken.Names.ComputerName]);
            newObj.ComputerDescription = DbConverter.ToString(row[LicenceToken.Names.ComputerDescription]);
            newObj.ComputerCode = DbConverter.ToString(row[LicenceToken.Names.ComputerCode]);
            newObj.Registered = DbConverter.ToDateTimeNullable(row[LicenceToken.Names.Registered]);
            // SynchronisationRequired and IsPrivateHosting are read as booleans, so the columns
            // must hold values DbConverter.ToBool can read.
            newObj.SynchronisationRequired = DbConverter.ToBool(row[LicenceToken.Names.SynchronisationRequired]);
            newObj.LastCheck = DbConverter.ToDateTimeNullable(row[LicenceToken.Names.LastCheck]);
            newObj.Checksum = DbConverter.ToString(row[LicenceToken.Names.Checksum]);
            newObj.IsPrivateHosting = DbConverter.ToBool(row[LicenceToken.Names.IsPrivateHosting]);
            // EndBinding must run after the last field; a field set after it would be handled
            // outside the binding.
            newObj.EndBinding();
            return newObj;
        }
    }
}
