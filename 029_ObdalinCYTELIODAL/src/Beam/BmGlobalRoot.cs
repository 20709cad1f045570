/*
 * Soft-deletes a persisted root: it sets the root's Deleted flag and saves the root, then saves a
 * DeletedRoot record that copies the root's code, name and id and stamps the local time.
 */
using System;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
    using RootDAO = Obdalin.CYTELIO.DAL.Global.RootDAO;
    internal class BmGlobalRoot
    {

        #region Public

        internal static void DeleteRoot(Obdalin.CYTELIO.OM.Global.Root root)
        {
            // An empty id means the root was never saved, so there is nothing to mark, and this
            // case throws.
            if (root.Id == Guid.Empty)
            {
                throw new Exception("Cannot delete Transient Root");
            }
            else
            {
                root.Deleted = true;
                Obdalin.CYTELIO.OM.Global.DeletedRoot deleted = new Obdalin.CYTELIO.OM.Global.DeletedRoot()
                {
                    Code = root.Code,
                    Name = root.Name,
                    Root_Id = root.Id,
                    Deleted = DateTime.Now
                };

                RootDAO dao = new RootDAO();
                dao.SaveOrUpdate(root);

                DeletedRootDAO dDao = new DeletedRootDAO();
                dDao.SaveOrUpdate(deleted);
            }
        }

        #endregion

    }
}
