namespace Obdalin.CYTELIO.DAL.Global {
    using Obdalin.CYTELIO;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the CustomAssembly_Folder class.
    /// </summary>
    public class CustomAssembly_FolderDAO : BaseGlobalDAO<CustomAssembly_Folder> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.CustomAssembly_Folders = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override CustomAssembly_Folder GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            CustomAssembly_Folder newObj = new CustomAssembly_Folder();
            // Setting the value of fields
            newObj.BeginBinding(state);
            // The row links one custom assembly to one folder by their Guids and has its own Id.
            newObj.Id = DbConverter.ToGuid(row[CustomAssembly_Folder.Names.Id]);
            newObj.CustomAssembly_Id = DbConverter.ToGuid(row[CustomAssembly_Folder.Names.CustomAssembly_Id]);
            newObj.Folder_Id = DbConverter.ToGuid(row[CustomAssembly_Folder.Names.Folder_Id]);
            // EndBinding closes the binding opened above.
            newObj.EndBinding();
            return newObj;
        }
    }
}
