/*
 * Deletes all statement rows that belong to a folder; the folder condition goes on the DAO's
 * criteria, which the argument-free Delete then applies.
 */
using System;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
	internal class BmGlobalStatement
    {
        #region Internals

        internal static void Delete(Guid folderId)
        {
            StatementDAO statementDao = new StatementDAO();
            statementDao.CreateCriteria().Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Statement.Names.Folder_Id, folderId));
            statementDao.Delete();
        }
        #endregion
    }
}
