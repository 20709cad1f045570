/*
 * Handles the link rows between users and folders: Delete removes every link to a folder, and
 * Count gives how many links join one user to one folder.
 */
using System;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
	internal class BmGlobalUser_Folder
    {
        #region Internals

        internal static void Delete(Guid folderId)
        {
            User_FolderDAO userFolderDao = new User_FolderDAO();
            userFolderDao.CreateCriteria().Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.User_Folder.Names.Folder_Id, folderId));
            userFolderDao.Delete();
        }

        /// <summary>
        /// This is a count query over Id; 0 means the user has no link to that folder.
        /// </summary>
        internal static int Count(Guid userId, Guid folderId)
        {
            return new User_FolderDAO().CreateCriteria().
                Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.User_Folder.Names.User_Id, userId)).
                Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.User_Folder.Names.Folder_Id, folderId)).
                SetProjection(Projections.Count(Obdalin.CYTELIO.OM.Global.User_Folder.Names.Id)).
                UniqueResult<int>();
        }
        #endregion
    }
}
