namespace Obdalin.CYTELIO.DAL.Global {
    using Obdalin.CYTELIO;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the Component class.
    /// </summary>
    public class ComponentDAO : BaseGlobalDAO<Component> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.Components = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override Component GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            Component newObj = new Component();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[Component.Names.Id]);
            newObj.Version = DbConverter.ToInt32(row[Component.Names.Version]);
            // Modified and Created use the nullable converter, so an empty date stays null;
            // ModifiedBy and CreatedBy are read as plain Guids.
            newObj.Modified = DbConverter.ToDateTimeNullable(row[Component.Names.Modified]);
            newObj.ModifiedBy = DbConverter.ToGuid(row[Component.Names.ModifiedBy]);
            newObj.Created = DbConverter.ToDateTimeNullable(row[Component.Names.Created]);
            newObj.CreatedBy = DbConverter.ToGuid(row[Component.Names.CreatedBy]);
            newObj.Code = DbConverter.ToString(row[Component.Names.Code]);
            newObj.Name = DbConverter.ToString(row[Component.Names.Name]);
            // EntityType is kept as free text, not as an enum, so no enum parse can fail on it.
            newObj.EntityType = DbConverter.ToString(row[Component.Names.EntityType]);
            // EndBinding closes the binding; any new field must be set before it.
            newObj.EndBinding();
            return newObj;
        }
    }
}
