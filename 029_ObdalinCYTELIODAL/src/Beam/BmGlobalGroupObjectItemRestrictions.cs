/*
 * Deletes every group object item restriction row of one folder, using criteria set on the DAO
 * before its Delete call.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalGroupObjectItemRestrictions
    {
        internal static void Delete(System.Guid folderId)
        {
            Group_ObjectItem_RestrictionsDAO dao = new Group_ObjectItem_RestrictionsDAO();
            dao.CreateCriteria()
               .Add(Condition.Eq(Group_ObjectItem_Restrictions.Names.Folder_Id, folderId));
            dao.Delete();
        }
    }
}
