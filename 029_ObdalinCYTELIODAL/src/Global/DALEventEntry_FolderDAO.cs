namespace Obdalin.CYTELIO.DAL.Global {
    using Obdalin.CYTELIO;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the DALEventEntry_Folder class.
    /// </summary>
    public class DALEventEntry_FolderDAO : BaseGlobalDAO<DALEventEntry_Folder> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.DALEventEntry_Folders = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override DALEventEntry_Folder GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            DALEventEntry_Folder newObj = new DALEventEntry_Folder();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[DALEventEntry_Folder.Names.Id]);
            newObj.DALEventEntry_Id = DbConverter.ToGuid(row[DALEventEntry_Folder.Names.DALEventEntry_Id]);
            newObj.Folder_Id = DbConverter.ToGuid(row[DALEventEntry_Folder.Names.Folder_Id]);
            // OrderIndex is read as a non-nullable Int16, so it is expected on every link row; the
            // column must fit the Int16 range.
            newObj.OrderIndex = DbConverter.ToInt16(row[DALEventEntry_Folder.Names.OrderIndex]);
            // EndBinding closes the binding opened above.
            newObj.EndBinding();
            return newObj;
        }
    }
}
