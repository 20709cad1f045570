namespace Obdalin.CYTELIO.DAL.Global {
    using CustomAssembly = Obdalin.CYTELIO.OM.Global.CustomAssembly;
    using Obdalin.CYTELIO;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the CustomAssembly class.
    /// </summary>
    public class CustomAssemblyDAO : BaseGlobalDAO<CustomAssembly> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.CustomAssemblys = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override CustomAssembly GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            CustomAssembly newObj = new CustomAssembly();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[CustomAssembly.Names.Id]);
            newObj.Name = DbConverter.ToString(row[CustomAssembly.Names.Name]);
            // Name and PartialName are read as separate columns; neither is derived from the
            // other.
            newObj.PartialName = DbConverter.ToString(row[CustomAssembly.Names.PartialName]);
            // XmlMappings is loaded as raw text and is not parsed here.
            newObj.XmlMappings = DbConverter.ToString(row[CustomAssembly.Names.XmlMappings]);
            newObj.Licence_Id = DbConverter.ToGuid(row[CustomAssembly.Names.Licence_Id]);
            // EndBinding closes the binding; any new field must be set before it.
            newObj.EndBinding();
            return newObj;
        }
    }
}
