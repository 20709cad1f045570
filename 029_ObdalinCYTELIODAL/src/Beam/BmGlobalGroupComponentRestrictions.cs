/*
 * Deletes every group component restriction row of one folder, using criteria set on the DAO
 * before its Delete call.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalGroupComponentRestrictions
    {
        internal static void Delete(System.Guid folderId)
        {
            Group_Component_RestrictionsDAO dao = new Group_Component_RestrictionsDAO();
            dao.CreateCriteria()
               .Add(Condition.Eq(Group_Component_Restrictions.Names.Folder_Id, folderId));
            dao.Delete();
        }
    }
}
