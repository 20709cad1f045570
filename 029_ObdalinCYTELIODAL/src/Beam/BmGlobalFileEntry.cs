/*
 * Removes a folder's entry trees and reads single file entries. For each top-level entry, Delete
 * collects ids depth-first: direct files, then each subdirectory's subtree by recursion, then the
 * entry itself. It then deletes those ids with one In condition. The two licence queries join each
 * file to its parent directory and pick files with no folder and no licence whose parent has a
 * licence; one counts them and the other lists them.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalFileEntry
    {
        internal static void Delete(System.Guid folderId)
        {
            string lastVersionNumber = new FolderDAO().CreateCriteria()
                   .Add(Condition.Eq(Folder.Names.Id, folderId))
                   .SetProjection(Projections.Property(Folder.Names.LastVersionNumber))
                   .UniqueResult<string>();

            IWriterDAO dao = new BaseEntryDAO();
            IList<BaseEntry> lsBaseEntry = dao.CreateCriteria(false)
                          .Add(Condition.Eq(BaseEntry.Names.Folder_Id, folderId))
                          .Add(Condition.IsNull(BaseEntry.Names.Parent_Id))
                          .List<BaseEntry>();

            // If the folder has no top-level entries, nothing is deleted.
            if (lsBaseEntry.IsNULLOrEmpty())
                return;

            List<System.Guid> childIdsOfDir;
            IWriterDAO fileEntryDAO = new FileEntryDAO();
            IWriterDAO directoryEntryDAO = new DirectoryEntryDAO();
            foreach (BaseEntry entry in lsBaseEntry) //remove all directory entry
            {
                childIdsOfDir = new List<System.Guid>();
                // A top-level file gets its own id added too, so entries at the root are removed
                // as well as whole trees.
                AppendChildrenEntryId(childIdsOfDir, fileEntryDAO, directoryEntryDAO, entry.Id);
                if (!childIdsOfDir.IsNULLOrEmpty())
                {
                    // A new DAO is built for each top-level entry, so each delete uses only that
                    // entry's collected ids.
                    DirectoryEntryDAO temp = new DirectoryEntryDAO();
                    ((IWriterDAO)temp).CreateCriteria(false)
                        .Add(Condition.In(BaseEntry.Names.Id, childIdsOfDir));
                    temp.Delete();
                }
            }
        }

        /// <summary>
        /// Appends ids in post-order. For directory A holding file f and directory B holding file
        /// g, the list becomes f, g, B, A.
        /// </summary>
        private static void AppendChildrenEntryId(List<System.Guid> childIdsOfDir, IWriterDAO fileEntryDAO, IWriterDAO directoryEntryDAO, System.Guid directoryId)
        {
            //query for file entry
            IList<Guid> listResult = fileEntryDAO.CreateCriteria(false)
                      .Add(Condition.Eq(BaseEntry.Names.Parent_Id, directoryId))
                      .SetProjection(Projections.Property(BaseEntry.Names.Id))
                      .List<System.Guid>();

            if (!listResult.IsNULLOrEmpty())
                childIdsOfDir.AddRange(listResult);

            //query for directory entry
            IList<DirectoryEntry> lsDirectories = directoryEntryDAO.CreateCriteria(false)
                          .Add(Condition.Eq(DirectoryEntry.Names.Parent_Id, directoryId))
                          .List<DirectoryEntry>();

            if (!lsDirectories.IsNULLOrEmpty())
                foreach (DirectoryEntry entry in lsDirectories)
                    AppendChildrenEntryId(childIdsOfDir, fileEntryDAO, directoryEntryDAO, entry.Id);

            childIdsOfDir.Add(directoryId);
        }

        internal static FileEntry Load(System.Guid id)
        {
            FileEntryDAO dao = new FileEntryDAO();
            FileEntry temp = dao.CreateCriteria(false).Add(Condition.Eq(FileEntry.Names.Id, id)).UniqueResult<FileEntry>();

            return temp;
        }

        internal static int CountFilesMissingLicence()
        {
            // The alias joins the parent directory by matching its Id to the file's Parent_Id;
            // GetFilesMissingLicenceId uses the same conditions, so the count and the list agree.
            return new FileEntryDAO().CreateCriteria()
                .CreateAlias("Directory", typeof(DirectoryEntry), DirectoryEntry.Names.Id, DirectoryEntry.Names.Parent_Id)
                .Add(Condition.IsNull(BaseEntry.Names.Folder_Id))
                .Add(Condition.Eq(BaseEntry.Names.Deleted, false))
                .Add(Condition.IsNull(BaseEntry.Names.Licence_Id))
                .Add(Condition.IsNotNull("Directory" + "." + DirectoryEntry.Names.Licence_Id))
                .SetProjection(Projections.RowCount())
                .UniqueResult<int>();
        }

        internal static IList<FileEntry> GetFilesMissingLicenceId()
        {
            return new FileEntryDAO().CreateCriteria()
                .CreateAlias("Directory", typeof(DirectoryEntry), DirectoryEntry.Names.Id, DirectoryEntry.Names.Parent_Id)
                .Add(Condition.IsNull(BaseEntry.Names.Folder_Id))
                .Add(Condition.Eq(BaseEntry.Names.Deleted, false))
                .Add(Condition.IsNull(BaseEntry.Names.Licence_Id))
                .Add(Condition.IsNotNull("Directory" + "." + DirectoryEntry.Names.Licence_Id))
                .List<FileEntry>();
        }
    }
}
