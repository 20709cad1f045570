/*
 * Deletes the DeletedRoot rows of one root, using criteria set on the DAO before Delete; an empty
 * root id does nothing.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalDeletedRoot
    {
        internal static void Delete(System.Guid rootId)
        {
            // An empty Guid returns before any query is built.
            if (rootId == Guid.Empty)
                return;

            DeletedRootDAO dao = new DeletedRootDAO();
            dao.CreateCriteria()
               .Add(Condition.Eq(DeletedRoot.Names.Root_Id, rootId));
            dao.Delete();
        }
    }
}
