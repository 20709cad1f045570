namespace Obdalin.CYTELIO.DAL.Global {
    using CustomClassEntry = Obdalin.CYTELIO.OM.Global.CustomClassEntry;
    using Obdalin.CYTELIO;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the CustomClassEntry class.
    /// </summary>
    public class CustomClassEntryDAO : BaseGlobalDAO<CustomClassEntry> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.CustomClassEntrys = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override CustomClassEntry GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            CustomClassEntry newObj = new CustomClassEntry();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[CustomClassEntry.Names.Id]);
            // Each entry belongs to one folder through Folder_Id.
            newObj.Folder_Id = DbConverter.ToGuid(row[CustomClassEntry.Names.Folder_Id]);
            newObj.ClassName = DbConverter.ToString(row[CustomClassEntry.Names.ClassName]);
            // SqlTableName is loaded as plain text and is not checked here.
            newObj.SqlTableName = DbConverter.ToString(row[CustomClassEntry.Names.SqlTableName]);
            // EndBinding closes the binding opened above.
            newObj.EndBinding();
            return newObj;
        }
    }
}
