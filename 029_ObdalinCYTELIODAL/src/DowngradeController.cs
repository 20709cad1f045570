/*
 * Downgrades the database from one version to an earlier one. It first copies the local file and
 * directory entries and the local preferences into the global store, removing the local rows after
 * each copy is saved. It then runs the downgrade SQL and records both versions on the global root.
 * Downgrade fixes this order, so an exception in either copy stops everything before any script
 * runs. The shared state is the connection string given at construction and
 * DALEngine.CurrentContext, whose local folder, global folder, root and user ids are read and
 * written along the way.
 */
using System;
using Obdalin.CYTELIO.DAL.Global;
using Obdalin.CYTELIO.DAL.Beam;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using OM = Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.DAL;

namespace Obdalin.CYTELIO.DAL
{
    internal class DowngradeController
    {
        /// <summary>
        /// Connection string used only by the batch run of the downgrade script; the copies to
        /// global go through DAOs.
        /// </summary>
        string _connection;
       
        internal DowngradeController(string connnection)
        {
            _connection = connnection;
        }

        internal void Downgrade(DALVersion fromVersion, DALVersion toVersion)
        {
            MoveFileEntriesToGlobal();
            MovePreferencesToGlobal();
            RunDowngradeScript(fromVersion, toVersion);
        }

        private void RunDowngradeScript(DALVersion fromVersion, DALVersion toVersion)
        {
            // Collects the downgrade scripts for the span from fromVersion to toVersion; the root
            // section is appended after them, so it runs last in the batch.
            string finalScript = ResourceUtility.GetDowngradeResources(fromVersion, toVersion);

            #region Root Downgrade section
            // The root script has named placeholders. Each SetValueToScript call fills one of
            // them: the original version, the current version, and the root's code and name from
            // the current context.
            string rootAppendScript = ResourceUtility.GetResourceFromPartialName(string.Format(@"{0}.{1}", "DBDowngrade", "rootDowngradeAppend.sql"));
            rootAppendScript = ResourceUtility.SetValueToScript(rootAppendScript, "DBOrigVersion", fromVersion.ToString());
            rootAppendScript = ResourceUtility.SetValueToScript(rootAppendScript, "RootCode", DALEngine.CurrentContext.GlobalFolder.Root.Code);
            rootAppendScript = ResourceUtility.SetValueToScript(rootAppendScript, "RootName", DALEngine.CurrentContext.GlobalFolder.Root.Name);
            rootAppendScript = ResourceUtility.SetValueToScript(rootAppendScript, "DBCurrVersion", toVersion.ToString());
            finalScript += rootAppendScript;
            #endregion

            DatabaseUtility.ExecuteBatchQuery(_connection, finalScript, true, string.Empty, string.Empty);

            // The in-memory root is updated only after the batch has returned. It is then saved
            // with its current version set to the downgrade target.
            DALEngine.CurrentContext.GlobalFolder.Root.DBCurrVersion = toVersion.ToString();
            new Global.RootDAO().SaveOrUpdateCommit(DALEngine.CurrentContext.GlobalFolder.Root);

            // DBOrigVersion is set on the root after the RootDAO save and is persisted through the
            // global folder's save.
            DALEngine.CurrentContext.GlobalFolder.Root.DBOrigVersion = fromVersion.ToString();
            new Global.FolderDAO().SaveOrUpdateCommit(DALEngine.CurrentContext.GlobalFolder);
        }

        private void MoveFileEntriesToGlobal()
        {
            // A null or empty result returns early, so nothing is copied and no local entries are
            // terminated.
            IList<OM.BaseEntry> all = BmBaseEntry.GetAll();
            if (all == null || all.Count == 0)
                return;

            // Get all files entries
            List<OM.Global.FileEntry> files = new List<OM.Global.FileEntry>();
            List<OM.Global.DirectoryEntry> dirs = new List<OM.Global.DirectoryEntry>();
            foreach (OM.BaseEntry entry in all)
            {
                // IType "F" marks a file; every other type becomes a directory entry.
                if (entry.IType == "F")
                {
                    // Id and Parent_Id are copied unchanged, which keeps the tree links in the
                    // global store. The folder becomes the current local folder's id, the owner
                    // becomes the global user, and both timestamps are reset to now.
                    files.Add(new OM.Global.FileEntry()
                    {
                        Id = entry.Id,
                        IType = entry.IType,
                        Parent_Id = entry.Parent_Id,

                        Folder_Id = DALEngine.CurrentContext.LocalFolder.Id,
                        User_Id = DALEngine.CurrentContext.GlobalUserId,

                        Name = entry.Name,
                        Extension = entry.Extension,
                        Size = entry.Size,
                        Storage = entry.Storage,
                        Visibility = entry.Visibility,
                        Comment = entry.Comment,
                        Thumbnail = entry.Thumbnail,
                        IsMain = entry.IsMain,
                        IsMetaData = entry.IsMetaData,
                        OrderNumber = entry.OrderNumber,
                        Created = DateTime.Now,
                        Modified = DateTime.Now
                    });
                }
                else
                {
                    dirs.Add(new OM.Global.DirectoryEntry()
                    {
                        Id = entry.Id,
                        IType = entry.IType,
                        Parent_Id = entry.Parent_Id,

                        Folder_Id = DALEngine.CurrentContext.LocalFolder.Id,
                        User_Id = DALEngine.CurrentContext.GlobalUserId,

                        Name = entry.Name,
                        Extension = entry.Extension,
                        Size = entry.Size,
                        Storage = entry.Storage,
                        Visibility = entry.Visibility,
                        Comment = entry.Comment,
                        Thumbnail = entry.Thumbnail,
                        IsMain = entry.IsMain,
                        IsMetaData = entry.IsMetaData,
                        OrderNumber = entry.OrderNumber,
                        Created = DateTime.Now,
                        Modified = DateTime.Now
                    });
                }
            }

            // Local entries are terminated only after the global save returns, so an exception
            // during the save leaves them in place.
            SaveFilesToGlobal(dirs, files);
            BmBaseEntry.TerminateAll();
        }

        private static void SaveFilesToGlobal(List<OM.Global.DirectoryEntry> dirs, List<OM.Global.FileEntry> files)
        {
            Global.DirectoryEntryDAO dirDAO = new Global.DirectoryEntryDAO();
            Global.FileEntryDAO fileDAO = new Global.FileEntryDAO();
            // Deleting the existing global file entries and inserting the new ones share one
            // transaction, committed only after every insert has returned.
            using (DALGlobalTransaction trans = new DALGlobalTransaction())
            {
                // Directories are ordered parents first and inserted before the files, so each
                // directory goes in after its parent whenever that parent is in the list.
                List<OM.Global.DirectoryEntry> dirsSorted = SortDirectories(dirs);

                // delete all current fileentry
                BmGlobalDirectoryEntry.TerminateFileEntry();

                foreach (OM.Global.DirectoryEntry entry in dirsSorted)
                {
                    dirDAO.Insert(entry);
                }

                foreach (OM.Global.FileEntry file in files)
                {
                    fileDAO.Insert(file);
                }

                trans.Commit();
            }
        }

        /// <summary>
        /// Orders directories level by level from the roots down; roots have an empty Parent_Id,
        /// and with none, even when the list holds no directories at all, it throws. Example: A
        /// (root), B under A, C under B and D under an id not in the list give A, B, C, D. The loop
        /// adds B, then C, then finds no further children and appends the leftover D.
        /// </summary>
        private static List<OM.Global.DirectoryEntry> SortDirectories(List<OM.Global.DirectoryEntry> dirs)
        {
            List<OM.Global.DirectoryEntry> sortedDirs = new List<OM.Global.DirectoryEntry>();

            // First add the top directories
            List<OM.Global.DirectoryEntry> firstDirs = dirs.Where(r => r.Parent_Id == Guid.Empty).ToList();
            if (firstDirs.Count() == 0)
                throw new Exception("Cannot find top directories");
            sortedDirs.AddRange(firstDirs);
            dirs = dirs.Except(firstDirs).ToList();

            while (firstDirs.Count > 0)
            {
                // add all nodes refering to our list
                firstDirs = dirs.Where(r => firstDirs.Select(x => x.Id).Contains(r.Parent_Id)).ToList();
                if (firstDirs.Count == 0)
                {
                    // Directories whose parent never appeared among the sorted ones are appended
                    // at the end in their remaining order.
                    sortedDirs.AddRange(dirs);
                    break;
                }

                sortedDirs.AddRange(firstDirs);
                dirs = dirs.Except(firstDirs).ToList();
            }

            return sortedDirs;
        }

        private void MovePreferencesToGlobal()
        {
            List<OM.Global.Preference> prefs = new List<OM.Global.Preference>();
            // Each local preference is copied with a fresh id under the global folder. User, key,
            // type, value slots and index are kept; created and modified fields are not carried
            // over.
            List<OM.Preference> allPrefs = BmPreference.GetAll();
            foreach (OM.Preference entry in allPrefs)
            {
                prefs.Add(new OM.Global.Preference()
                {
                    Id = IdentifierGenerator.NewGuids(),
                    Folder_Id = DALEngine.CurrentContext.GlobalFolderId,
                    User_Id = entry.User_Id,
                    Key = entry.Key,
                    Type = entry.Type,
                    ValueInt = entry.ValueInt,
                    ValueDateTime = entry.ValueDateTime,
                    ValueDecimal = entry.ValueDecimal,
                    ValueString = entry.ValueString,
                    ValueBinary = entry.ValueBinary,
                    ValueGuid = entry.ValueGuid,
                    Index = entry.Index
                });
            }

            Global.PreferenceDAO dao = new Global.PreferenceDAO();
            using (DALGlobalTransaction trans = new DALGlobalTransaction())
            {
                foreach (OM.Global.Preference entry in prefs)
                {
                    // Global preferences with the same folder, user and key are deleted before the
                    // insert, so the copied value replaces them.
                    var exist = BmGlobalPreference.Load(entry.Folder_Id, entry.User_Id, entry.Key);
                    if (exist != null)
                    {
                        foreach (OM.Global.Preference exists in exist)
                        {
                            dao.Delete(exists);
                        }
                    }

                    dao.Insert(entry);
                }

                // All deletes and inserts commit together; the local preferences are terminated
                // only after that commit.
                trans.Commit();
            }

            BmPreference.TerminateAll();
        }
    }
}
