/*
 * Looks up active users and detaches users from a folder. Delete does not remove user rows: it
 * loads the folder's users and saves each one with Folder_Id cleared to Guid.Empty, so the users
 * outlive the folder. Both Get overloads return only users that are not flagged Deleted and whose
 * login matches exactly.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
	internal class BmGlobalUser
    {
        #region Internals

        internal static void Delete(Guid folderId)
        {
            UserDAO userDao = new UserDAO();

            IList<OM.Global.User> users = userDao.CreateCriteria().Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.User.Names.Folder_Id, folderId)).List<OM.Global.User>();

            // A folder with no users leaves nothing to save.
            if (users.IsNULLOrEmpty()) return;

            foreach (Obdalin.CYTELIO.OM.Global.User item in users)
            {
                item.Folder_Id = Guid.Empty;
                userDao.SaveOrUpdate(item);
            }
        }

        internal static IList<OM.Global.User> Get(string login)
        {
            return new UserDAO().CreateCriteria().
                Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.User.Names.Deleted, false)).
                Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.User.Names.Login, login)).
                List<Obdalin.CYTELIO.OM.Global.User>();
        }

        /// <summary>
        /// Login and email must both match, so a user with the right login but a different email is
        /// not returned.
        /// </summary>
        internal static IList<OM.Global.User> Get(string login, string email)
        {
            return new UserDAO().CreateCriteria().
                Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.User.Names.Deleted, false)).
                Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.User.Names.Login, login)).
                Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.User.Names.EmailAddress, email)).
                List<Obdalin.CYTELIO.OM.Global.User>();
        }
        #endregion
    }
}
