/*
 * Removes a folder's DALEventEntry_Folder records. It adds a Folder_Id condition to the DAO's
 * criteria, then calls Delete on that same DAO instance.
 */
using System;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmGlobalDALEventEntry_Folder
    {
        internal static void Delete(Guid folderId)
        {
            var eventDAO = new DALEventEntry_FolderDAO();
            
            eventDAO.CreateCriteria()
            .Add(Condition.Eq(OM.Global.DALEventEntry_Folder.Names.Folder_Id, folderId));

            eventDAO.Delete();
        }
    }
}
