/*
 * Deletes every DeletedFolder row whose Folder_Id matches the given folder, using criteria set on
 * the DAO before its Delete call.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalDeletedFolder
    {
         internal static void Delete(System.Guid folderId)
        {
            DeletedFolderDAO dao = new DeletedFolderDAO();
            dao.CreateCriteria()
               .Add(Condition.Eq(DeletedFolder.Names.Folder_Id, folderId));
            dao.Delete();
        }
    }
}
