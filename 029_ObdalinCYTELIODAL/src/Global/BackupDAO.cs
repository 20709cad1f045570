namespace Obdalin.CYTELIO.DAL.Global {
    using Obdalin.CYTELIO;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the Backup class.
    /// </summary>
    public class BackupDAO : BaseGlobalDAO<Backup> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.Backups = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override Backup GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            Backup newObj = new Backup();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[Backup.Names.Id]);
            newObj.Licence_Id = DbConverter.ToGuid(row[Backup.Names.Licence_Id]);
            newObj.Created = DbConverter.ToDateTimeNullable(row[Backup.Names.Created]);
            // Type is read as text and parsed by name into BackupType, so the stored text must
            // match an enum member; renaming a member breaks rows already stored.
            newObj.Type = DbConverter.ToEnum<BackupType>(Convert.ToString(row[Backup.Names.Type]));
            newObj.Path = DbConverter.ToString(row[Backup.Names.Path]);
            newObj.Comment = DbConverter.ToString(row[Backup.Names.Comment]);
            // EndBinding closes the binding; set every field before it.
            newObj.EndBinding();
            return newObj;
        }
    }
}
