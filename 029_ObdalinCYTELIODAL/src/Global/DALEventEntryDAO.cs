namespace Obdalin.CYTELIO.DAL.Global {
    using Obdalin.CYTELIO;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the DALEventEntry class.
    /// </summary>
    public class DALEventEntryDAO : BaseGlobalDAO<DALEventEntry> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.DALEventEntrys = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override DALEventEntry GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            DALEventEntry newObj = new DALEventEntry();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[DALEventEntry.Names.Id]);
            newObj.ClassName = DbConverter.ToString(row[DALEventEntry.Names.ClassName]);
            // IsCoreEvent and IsEnabled are separate flags, so a core event can still be disabled.
            newObj.IsCoreEvent = DbConverter.ToBool(row[DALEventEntry.Names.IsCoreEvent]);
            newObj.IsEnabled = DbConverter.ToBool(row[DALEventEntry.Names.IsEnabled]);
            // EndBinding closes the binding opened above.
            newObj.EndBinding();
            return newObj;
        }
    }
}
