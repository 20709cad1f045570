/*
 * Deletes every linked account entry row of one folder, using criteria set on the DAO before its
 * Delete call.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalLinkedAccountEntry
    {
        internal static void Delete(System.Guid folderId)
        {
            LinkedAccountEntryDAO dao = new LinkedAccountEntryDAO();
            dao.CreateCriteria()
               .Add(Condition.Eq(LinkedAccountEntry.Names.Folder_Id, folderId));
            dao.Delete();
        }
    }
}
