namespace Obdalin.CYTELIO.DAL.Global {
    using AuditLog = Obdalin.CYTELIO.OM.Global.AuditLog;
    using Obdalin.CYTELIO;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the AuditLog class.
    /// </summary>
    public class AuditLogDAO : BaseGlobalDAO<AuditLog> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.AuditLogs = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override AuditLog GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            AuditLog newObj = new AuditLog();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[AuditLog.Names.Id]);
            newObj.Version = DbConverter.ToInt32(row[AuditLog.Names.Version]);
            newObj.Folder_Id = DbConverter.ToGuid(row[AuditLog.Names.Folder_Id]);
            newObj.ObjectType = DbConverter.ToString(row[AuditLog.Names.ObjectType]);
            newObj.ObjectId = DbConverter.ToGuid(row[AuditLog.Names.ObjectId]);
            // ObjectVersion is read beside ObjectId, so a log entry points at one version of the
            // logged object, not only at the object.
            newObj.ObjectVersion = DbConverter.ToInt32(row[AuditLog.Names.ObjectVersion]);
            newObj.User = DbConverter.ToGuid(row[AuditLog.Names.User]);
            newObj.UserLogin = DbConverter.ToString(row[AuditLog.Names.UserLogin]);
            newObj.OSLogin = DbConverter.ToString(row[AuditLog.Names.OSLogin]);
            newObj.UserIp = DbConverter.ToString(row[AuditLog.Names.UserIp]);
            // TimeStamp uses the non-nullable converter, unlike the nullable dates elsewhere, so
            // the column is expected to hold a value on every row.
            newObj.TimeStamp = DbConverter.ToDateTime(row[AuditLog.Names.TimeStamp]);
            newObj.LogType = DbConverter.ToInt32(row[AuditLog.Names.LogType]);
            newObj.Data = DbConverter.ToString(row[AuditLog.Names.Data]);
            // EndBinding closes the binding opened above; every field must be set before it.
            newObj.EndBinding();
            return newObj;
        }
    }
}
