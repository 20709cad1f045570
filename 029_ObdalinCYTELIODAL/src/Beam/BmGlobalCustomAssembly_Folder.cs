/*
 * Deletes every custom-assembly-to-folder link row of one folder: the DAO's criteria are set up
 * first, then Delete is called on that same DAO instance.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalCustomAssembly_Folder
    {
        internal static void Delete(System.Guid folderId)
        {
            CustomAssembly_FolderDAO dao = new CustomAssembly_FolderDAO();
            dao.CreateCriteria()
               .Add(Condition.Eq(CustomAssembly_Folder.Names.Folder_Id, folderId));
            dao.Delete();
        }
    }
}
