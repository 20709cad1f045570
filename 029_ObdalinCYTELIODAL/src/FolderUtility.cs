/*
 * Manages the lifecycle of folders recorded in the global database and in their own per-folder
 * databases. Delete is a soft removal: it records a DeletedFolder entry, frees the folder and root
 * codes, renames the physical database and logs off the folder if it is open. Terminate and
 * DeleteWithoutPhysicalDb remove the folder's global rows through DeleteConcrete, and Terminate
 * also drops the database and directories; ChangeLicence renames the database and then saves
 * folder and root. GetIsNPO and GetAltLanguage read from the folder's own database by switching
 * the current context to a shared connection, which their finally blocks switch off again.
 */
using log4net;
using System;
using System.IO;
using System.Linq;
using System.Transactions;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL.Beam;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL
{
    public class FolderUtility
    {
        private static ILog log = log4net.LogManager.GetLogger(typeof(FolderUtility));
        /// <summary>
        /// Marks a folder as deleted, renames its local database
        /// and sets informations about deleted folder in global
        /// </summary>
        /// <param name="folder">Folder to delete</param>
        public static void Delete(Folder folder)
        {
            // Only folders that already have an Id can be deleted; a transient one throws before
            // any state is changed.
            if (folder.Id.IsNotSet())
            {
                throw new Exception("Cannot delete Transient Folder");
            }
            //Modifier le code du Root et le folder pour respecter la contrainte d'unicité
            string databaseName = folder.Root.DBName;
            // The new name is the old one, an underscore, then a suffix that itself starts with an
            // underscore and ends with the time as yyyyMMddhhmmss, so "Main" becomes
            // "Main__Deleted" followed by 14 digits.
            string deletedDBName = CreateDeletedDBName(databaseName);

            // Snapshot of the original code and name, taken before the code is overwritten below.
            DeletedFolder deleteFolder = new DeletedFolder()
            {
                Code = folder.Code,
                Name = folder.Name,
                Folder_Id = folder.Id,
                Deleted = System.DateTime.Now
            };

            // The code becomes the Id's 32 hex digits without hyphens; these changes exist only in
            // memory until the saves inside the transaction.
            folder.Code = folder.Id.ToString().Replace("-", string.Empty);
            folder.Deleted = true;
            folder.Root.DBName = deletedDBName;
            folder.Root.Code = folder.Root.Id.ToString().Replace("-", string.Empty);


            //Démarrer le service MSDTC
            SystemUtility.StartMSDTCService();

            // Built from the original database name before the rename, and reused both for the
            // local code update and for the rename itself.
            var oLocalConnetionString = DatabaseUtility.GetLocalConnectionString(databaseName);
            using (TransactionScope scope = new TransactionScope())
            {
                using (DALGlobalTransaction tx = new DALGlobalTransaction())
                {
                    int nNbre = 0;
                    // The reference count runs with the ambient transaction suppressed; a count of
                    // 1 means this folder is the only one on its root, so the root is passed to
                    // DeleteRoot.
                    using (var gr2 = new TransactionScope(TransactionScopeOption.Suppress))
                    {
                        nNbre = Obdalin.CYTELIO.DAL.Beam.BmGlobalFolder.CountFolderRefToRoot(folder.Root_Id);
                        gr2.Complete();
                    }
                    if (nNbre == 1)
                    {
                        BmGlobalRoot.DeleteRoot(folder.Root);
                    }

                    new Obdalin.CYTELIO.DAL.Global.FolderDAO().SaveOrUpdate(folder);
                    new Obdalin.CYTELIO.DAL.Global.DeletedFolderDAO().SaveOrUpdate(deleteFolder);
                    tx.Commit();
                }
                // The local folder code is updated only after the global commit, and the outer
                // scope is completed only if both succeed; an exception before Complete disposes
                // the scope without completing it, which aborts the ambient transaction.
                Obdalin.CYTELIO.DAL.Beam.BmFolder.UpdateFolderCodeByScript(folder.Id, folder.Code, oLocalConnetionString);
                scope.Complete();
            }
            // The rename runs after the scope has been completed and disposed, using the
            // connection string built for the old name.
            DatabaseUtility.RenameDatabase(databaseName, deletedDBName, oLocalConnetionString);
            // If the deleted folder is the one currently open locally, the session is logged off.
            if (DALEngine.CurrentContext.LocalFolder != null && DALEngine.CurrentContext.LocalFolder.Id == folder.Id)
            {
                DALEngine.LogOffFolder();
            }

        }

        private static string CreateDeletedDBName(string currentName)
        {
            string suffixe = string.Format("_Deleted{0}", System.DateTime.Now.ToString("yyyyMMddhhmmss"));
            return string.Format("{0}_{1}", currentName, suffixe);
        }
        /// <summary>
        /// Permanently deletes a folder from global, drops its database
        /// and removes its directories
        /// </summary>
        /// <param name="folder">Folder to terminate</param>
        /// <param name="pdfPath">Pdf directory of the folder</param>
        /// <param name="licenceCode">Licence code</param>
        public static void Terminate(Folder folder, string pdfPath, string licenceCode = "")
        {

            // Allowed only when the folder has no users or its sole user is the current global
            // user; otherwise it throws before anything is deleted.
            if (folder.Users.Count > 1 || (folder.Users.Count == 1 && folder.Users[0].Login != DALEngine.CurrentContext.GlobalUser.Login))
            {
                //Le dossier contient des utilisateurs
                throw new Exception("Cannot delete this folder because it contained some users");
            }

            if (String.IsNullOrEmpty(licenceCode))
            {
                licenceCode = folder.Licence.Code;
            }

            ConnectionOM oConnection = ConnectionSettings.FromString(DALEngine.Connection);
            string databaseName = string.Empty;
            // The database name is read before DeleteConcrete removes the folder and possibly its
            // root; it stays empty when the folder has no root.
            if (folder.Root != null)
            {
                databaseName = folder.Root.DBName;
            }

            log.Info("Delete folder concrete");
            //Delete folder row in global
            using (DALGlobalTransaction tx = new DALGlobalTransaction())
            {
                try
                {
                    // tx.Commit is reached only when DeleteConcrete returns without throwing; any
                    // exception propagates out of Terminate before the database is touched.
                    DeleteConcrete(folder);
                    tx.Commit();
                }
                catch
                {
                    throw;
                }
            }

            log.Info("Delete database local folder");
            //Delete Physical database
            DatabaseUtility.DropDatabase(oConnection.DatabaseNeutralConnectionString, databaseName);

            // Clears the context's cached global folder when it is the one just removed.
            if (DALEngine.CurrentContext != null && DALEngine.CurrentContext.GlobalFolderId == folder.Id)
            {
                DALEngine.CurrentContext.GlobalFolder = null;
            }

            //Remove pdf folder
            if (!String.IsNullOrEmpty(pdfPath))
            {
                try
                {
                    // The flat and metadata directories named after the folder Id are removed
                    // together with the pdf directory, and only when pdfPath is given; any error
                    // here is ignored.
                    var oDALEventFolderDir = Path.Combine(ConfigUtility.FlatDirectoryFolder, folder.Id.ToString());
                    var oDALEventBackupFolderDir = Path.Combine(ConfigUtility.FlatDirectoryMetaDataFolder, folder.Id.ToString());
                    DALUtility.DeleteDirectory(oDALEventFolderDir);
                    DALUtility.DeleteDirectory(oDALEventBackupFolderDir);
                    DALUtility.DeleteDirectory(pdfPath);
                }
                catch
                {
                }

            }

        }

        /// <summary>
        /// Delete all table related to folder in a transaction when folder is on the same global than his licence
        /// If a root contain only one folder delete the root
        /// </summary>
        /// <param name="folder">Folder to delete</param>
        private static void DeleteConcrete(Folder folder)
        {
            try
            {
                // Rows in every folder-keyed global table are deleted first, and the folder row
                // only afterwards.
                BmGlobalAuditLog.Delete(folder.Id);
                BmGlobalCustomAssembly_Folder.Delete(folder.Id);
                BmGlobalCustomClassEntry.Delete(folder.Id);
                BmGlobalDALEventEntry_Folder.Delete(folder.Id);

                BmGlobalDeletedFolder.Delete(folder.Id);
                BmGlobalFileEntry.Delete(folder.Id);
                BmGlobalFolder_Backup.Delete(folder.Id);
                BmGlobalInstalledAssembly.Delete(folder.Id);

                BmGlobalLinkedAccountEntry.Delete(folder.Id);
                BmGlobalLogin.Delete(folder.Id);
                BmGlobalPreference.Delete(folder.Id);
                BmGlobalProcess.Delete(folder.Id);

                BmGlobalStatement.Delete(folder.Id);

                BmGlobalUser_Folder.Delete(folder.Id);
                BmGlobalUser.Delete(folder.Id);
                BmGlobalGroupComponentRestrictions.Delete(folder.Id);
                BmGlobalGroupObjectItemRestrictions.Delete(folder.Id);


                // The count is taken before the folder row is deleted, so it includes this folder:
                // 1 means the root will be left unused and is removed with its deleted-root rows,
                // while 2 or more keeps the root for the other folders.
                int nNbreFolderRefToRoot = BmGlobalFolder.CountFolderRefToRoot(folder.Root_Id);
                // The root reference is kept here because the folder object is deleted on the next
                // line.
                Root oldRoot = folder.Root;
                new Obdalin.CYTELIO.DAL.Global.FolderDAO().Delete(folder);
                if (nNbreFolderRefToRoot < 2)
                {
                    BmGlobalDeletedRoot.Delete(oldRoot.Id);
                    new Obdalin.CYTELIO.DAL.Global.RootDAO().Delete(oldRoot);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Delete a folder from the global database when folder is on a 
        /// DIFFERENT global database than the licence, without dropping
        /// a physical database
        /// </summary>
        /// <param name="folder">Folder to terminate</param>
        /// <param name="pdfPath">Pdf directory of the folder</param>
        public static void DeleteWithoutPhysicalDb(Folder folder, string pdfPath)
        {
            try
            {
                using (DALGlobalTransaction tx = new DALGlobalTransaction())
                {
                    //Removing users from folder
                    BmGlobalUser_Folder.Delete(folder.Id);
                    string oldDBName = string.Format("{0}_{1}", folder.Licence.Code, folder.Code);
                    var oConnectionstring = DALEngine.Connection;
                    var oConnection = ConnectionSettings.FromString(oConnectionstring);
                    // The commit runs only after DeleteConcrete returns, including its root
                    // cleanup when this was the root's last folder.
                    DeleteConcrete(folder);
                    tx.Commit();
                }
                // Only the pdf directory is removed here, not the flat directories that Terminate
                // removes, and errors are ignored.
                if (!String.IsNullOrEmpty(pdfPath))
                {
                    try
                    {
                        DALUtility.DeleteDirectory(pdfPath);
                    }
                    catch
                    {
                    }
                }
                // Clears the context's cached global folder when it is the one just removed.
                if (DALEngine.CurrentContext != null && DALEngine.CurrentContext.GlobalFolderId == folder.Id)
                {
                    DALEngine.CurrentContext.GlobalFolder = null;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Move a dossier to a licence
        /// </summary>
        /// <param name="targetLicence">Targetted licence</param>
        /// <param name="folder">Folder to move</param>
        public static void ChangeLicence(Licence targetLicence, Folder folder)
        {
            if (targetLicence == null || folder == null)
            {
                throw new Exception("Both license and folder must not be empty");
            }

            // The target name is the licence code, an underscore and the folder code: licence "L1"
            // and folder "F2" give "L1_F2".
            string newDBName = string.Format("{0}_{1}", targetLicence.Code, folder.Code);

            //Changer le nom du folder en local
            DatabaseUtility.RenameDatabaseLogical(folder.Root.DBName, newDBName, DALEngine.ConnectionOM.ConnectionStringMaster);
            //La manipulation de deux global databases différentes doit se faire sans transaction...
            folder.Licence = targetLicence;
            // The database rename, the folder save and the root save are three separate steps,
            // each committed on its own; a failure after the rename leaves the earlier steps in
            // place and the root still holding the old name.
            new Obdalin.CYTELIO.DAL.Global.FolderDAO().SaveOrUpdateCommit(folder);

            folder.Root.DBName = newDBName;
            new Obdalin.CYTELIO.DAL.Global.RootDAO().SaveOrUpdateCommit(folder.Root);
        }

        /// <summary>
        /// List the standard original signatures from installed folders
        /// </summary>
        /// <returns>List standard original signatures from installed folders </returns>
        public static System.Collections.Generic.List<Guid> GetSignatureOriginalStd()
        {
            return BmGlobalFolder.GetSignatureOriginalStd();
        }

        public static bool GetIsNPO(Folder folder)
        {
            try
            {
                string dbName = folder.Root.DBName;
                // Points the context's shared connection at the folder's own database and turns it
                // on; the finally block turns it off again even when the query throws.
                DALEngine.CurrentContext.SetSharedConnection(dbName);
                DALEngine.CurrentContext.ActiveSharedConnection(true);
                // Reads the IsNPO column of the row whose Id equals the global folder's Id.
                return new FolderDAO().CreateCriteria().Add(Condition.Eq(Obdalin.CYTELIO.OM.Folder.Names.Id, folder.Id)).SetProjection(Projections.Property(Obdalin.CYTELIO.OM.Folder.Names.IsNPO)).UniqueResult<bool>();
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        public static string GetAltLanguage(Obdalin.CYTELIO.OM.Global.Folder folder)
        {
            try
            {
                string dbName = folder.Root.DBName;
                DALEngine.CurrentContext.SetSharedConnection(dbName);
                DALEngine.CurrentContext.ActiveSharedConnection(true);
                var lst = new Folder_LanguageReportingDAO().GetAll();
                // Reporting languages are ordered by Order and the second is taken as the
                // alternative language: orders 1, 2, 3 give the language with order 2, and zero or
                // one entry gives an empty string.
                if (lst.IsNULLOrEmpty() || lst.Count == 1) return string.Empty;
                var oLg = new LanguageDAO().Load(lst.OrderBy(r => r.Order).ElementAt(1).Language_Id);
                return oLg.Code;
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }
    }
}
