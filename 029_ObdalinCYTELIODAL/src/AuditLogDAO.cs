/*
 * Maps one data row of the audit log result onto a new AuditLog object, reading each column by the
 * name held in AuditLog.Names and converting it through DbConverter. A null row is not mapped here
 * and goes to the base class GetObject with the same state.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class AuditLogDAO : BaseDAO<AuditLog>
    {
        protected override AuditLog GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }
            AuditLog result = new AuditLog();

            // All property assignments sit between BeginBinding and EndBinding with the caller's
            // result state, so any new column must be assigned before EndBinding.
            result.BeginBinding(state);

            result.Id = DbConverter.ToGuid(row[AuditLog.Names.Id]);
            result.Version = DbConverter.ToInt32(row[AuditLog.Names.Version]);
            result.Folder_Id = DbConverter.ToGuid(row[AuditLog.Names.Folder_Id]);
            result.ObjectType = DbConverter.ToString(row[AuditLog.Names.ObjectType]);
            result.ObjectId = DbConverter.ToGuid(row[AuditLog.Names.ObjectId]);
            result.ObjectVersion = DbConverter.ToInt32(row[AuditLog.Names.ObjectVersion]);
            result.User = DbConverter.ToGuid(row[AuditLog.Names.User]);
            result.UserLogin = DbConverter.ToString(row[AuditLog.Names.UserLogin]);
            result.OSLogin = DbConverter.ToString(row[AuditLog.Names.OSLogin]);
            result.UserIp = DbConverter.ToString(row[AuditLog.Names.UserIp]);
            result.TimeStamp = DbConverter.ToDateTime(row[AuditLog.Names.TimeStamp]);
            // LogType is read as text with Convert.ToString, then turned into an AuditLogType by
            // ToEnum.
            result.LogType = DbConverter.ToEnum<AuditLogType>(Convert.ToString(row[AuditLog.Names.LogType]));
            result.Data = DbConverter.ToString(row[AuditLog.Names.Data]);


            result.EndBinding();

            return result;
        }
    }
}
