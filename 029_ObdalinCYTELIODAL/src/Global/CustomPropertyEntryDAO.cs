namespace Obdalin.CYTELIO.DAL.Global {
    using CustomPropertyEntry = Obdalin.CYTELIO.OM.Global.CustomPropertyEntry;
    using Obdalin.CYTELIO;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the CustomPropertyEntry class.
    /// </summary>
    public class CustomPropertyEntryDAO : BaseGlobalDAO<CustomPropertyEntry> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.CustomPropertyEntrys = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override CustomPropertyEntry GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            CustomPropertyEntry newObj = new CustomPropertyEntry();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[CustomPropertyEntry.Names.Id]);
            newObj.CustomClassEntry_Id = DbConverter.ToGuid(row[CustomPropertyEntry.Names.CustomClassEntry_Id]);
            newObj.ColumnName = DbConverter.ToString(row[CustomPropertyEntry.Names.ColumnName]);
            // ColumnIndex is read as a non-nullable Int32, so the column is expected on every row.
            newObj.ColumnIndex = DbConverter.ToInt32(row[CustomPropertyEntry.Names.ColumnIndex]);
            newObj.PropertyName = DbConverter.ToString(row[CustomPropertyEntry.Names.PropertyName]);
            // Type is read as text and parsed by name into CustomPropertyType, so stored values
            // must match the enum member names exactly.
            newObj.Type = DbConverter.ToEnum<CustomPropertyType>(Convert.ToString(row[CustomPropertyEntry.Names.Type]));
            // ReferencedTypeName is plain text, read whatever Type holds.
            newObj.ReferencedTypeName = DbConverter.ToString(row[CustomPropertyEntry.Names.ReferencedTypeName]);
            // EndBinding closes the binding; any new field must be set before it.
            newObj.EndBinding();
            return newObj;
        }
    }
}
