/*
 * Deletes every audit log row whose folder id matches the given folder, by putting the condition
 * on the DAO's criteria and then calling Delete.
 */
using System;

namespace Obdalin.CYTELIO.DAL.Beam
{
	internal class BmGlobalAuditLog
    {
        #region Internals

        internal static void Delete(Guid folderId)
        {
            AuditLogDAO AuditLogDao = new AuditLogDAO();
            AuditLogDao.CreateCriteria().Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.AuditLog.Names.Folder_Id, folderId));
            AuditLogDao.Delete();
        }
        #endregion
    }
}
