/*
 * Deletes the login rows of a folder, and fetches an open login by id.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalLogin
    {
        internal static void Delete(System.Guid folderId)
        {
            LoginDAO dao = new LoginDAO();
            dao.CreateCriteria()
               .Add(Condition.Eq(Login.Names.Folder_Id, folderId));
            dao.Delete();
        }

        /// <summary>
        /// A null or empty id returns null without a query. Otherwise it matches an entry with no
        /// LogoutDateTime whose LoginDateTime is at or after local midnight today.
        /// </summary>
        internal static Login Get(string Id)
        {
            if (string.IsNullOrEmpty(Id))
                return null;

            return new LoginDAO().CreateCriteria()
                .Add(Condition.Eq(Login.Names.Id, Id))
                .Add(Condition.IsNull("LogoutDateTime"))
                .Add(Condition.Ge("LoginDateTime", new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day)))
                .Order(Login.Names.Id, false)
                .UniqueResult<Login>();
        }
    }
}
