/*
 * Adds a Folder_Id condition for the given folder to a Folder_BackupDAO's criteria, then calls
 * Delete on that same DAO.
 */
using System;
using Obdalin.CYTELIO.DAL.Global;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Beam {
	class BmGlobalFolder_Backup {

		internal static void Delete(Guid folderId) {
			var folderDAO = new Folder_BackupDAO();
			folderDAO.CreateCriteria().Add(Condition.Eq(Folder_Backup.Names.Folder_Id, folderId));
			folderDAO.Delete();
		}
	}
}
