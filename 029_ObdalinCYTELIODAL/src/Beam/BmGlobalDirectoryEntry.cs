/*
 * Reads and purges directory entries. Load fetches one entry by id, and CountSizeNull and GetAll
 * work on directories that are not flagged as deleted. TerminateFileEntry takes the current local
 * folder's deleted top-level entries, gathers all their descendants, and terminates them deepest
 * first.
 */
using Ionic.Zip;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System.Collections.Generic;
using System.Linq;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.DAL.DatabaseCreation;
using ServiceStack.Text;
using System;

namespace Obdalin.CYTELIO.DAL.Beam
{
    using BaseEntryDAO = Obdalin.CYTELIO.DAL.Global.BaseEntryDAO;
    using DirectoryEntryDAO = Obdalin.CYTELIO.DAL.Global.DirectoryEntryDAO;
    using FileEntryDAO = Obdalin.CYTELIO.DAL.Global.FileEntryDAO;
    using BaseEntry = Obdalin.CYTELIO.OM.Global.BaseEntry;
    using DirectoryEntry = Obdalin.CYTELIO.OM.Global.DirectoryEntry;
    public class BmGlobalDirectoryEntry
    {
        internal static DirectoryEntry Load(System.Guid id)
        {
            FileEntryDAO dao = new FileEntryDAO();
            DirectoryEntry temp = dao.CreateCriteria(false).Add(Condition.Eq(BaseEntry.Names.Id, id)).UniqueResult<DirectoryEntry>();

            return temp;
        }

        /// <summary>
        /// Builds the list breadth-first: the loop re-reads Count on every pass, so children
        /// appended for one directory are themselves expanded later. For a deleted directory D
        /// holding directory E, which holds file f, the list grows [D], then [D,E], then [D,E,f].
        /// </summary>
        internal static void TerminateFileEntry()
        {
            var temp = new BaseEntryDAO().CreateCriteria(false)
                .Add(Condition.Eq(BaseEntry.Names.Deleted, true))
                .Add(Condition.Eq(BaseEntry.Names.Folder_Id, DALEngine.CurrentContext.LocalFolder.Id))
                .Add(Condition.IsNull(BaseEntry.Names.Parent_Id))
                .List<BaseEntry>()
                .ToList();

            if (temp == null) return;

            List<BaseEntry> listBaseEntry = new List<BaseEntry>();

            BaseEntryDAO baseEntryDAO = new BaseEntryDAO();
            listBaseEntry.AddRange(temp);

            for (int i = 0; i < listBaseEntry.Count; i++)
            {
                if (listBaseEntry[i] is DirectoryEntry)
                {
                    // Children are fetched without a Deleted filter, so every descendant is
                    // included whatever its own flag.
                    var items = baseEntryDAO.CreateCriteria(false)
                                     .Add(Condition.Eq(BaseEntry.Names.Parent_Id, listBaseEntry[i].Id))
                                     .List<BaseEntry>();

                    if (items != null)
                        listBaseEntry.AddRange(items);
                }                
            }

            // Terminating in reverse order removes f, then E, then D, so each entry goes before
            // the directory that holds it.
            for (int i = listBaseEntry.Count - 1; i >= 0; i--)
            {
                baseEntryDAO.Terminate(listBaseEntry[i]);
            }            
        }

        /// <summary>
        /// Counts directories that are not flagged as deleted and have a null Size, returned as a
        /// long.
        /// </summary>
        internal static long CountSizeNull()
        {
            return new DirectoryEntryDAO().CreateCriteria()
                        .Add(Condition.IsNull(BaseEntry.Names.Size))
                        .Add(Condition.Eq(BaseEntry.Names.Deleted, false))
                        .SetProjection(Projections.RowCount())
                        .UniqueResult<long>();
        }

        internal static IList<DirectoryEntry> GetAll()
        {
            DirectoryEntryDAO dao = new DirectoryEntryDAO();
            return dao.CreateCriteria().
                        Add(Condition.Eq(BaseEntry.Names.Deleted, false))
                        .List<DirectoryEntry>();
        }        
    }
}
