/*
 * Reads and soft-deletes file entries in the global store. Queries use a default filter that keeps
 * only entries with a parent, IType "F" and no Deleted flag. Every row becomes a FileEntry through
 * one shared mapping path. Delete only marks an entry Deleted and saves it, while Terminate hands
 * it to the base class delete instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;
using System.Linq;

namespace Obdalin.CYTELIO.DAL.Global
{
    using FileEntry = Obdalin.CYTELIO.OM.Global.FileEntry;
    public class FileEntryDAO : EntryGenericDAO<FileEntry>
    {
        public List<FileEntry> GetAllFilesOfDirectory(Guid[] ids)
        {
            // Up to the query limit, all parent ids go into one IN condition. Beyond it, the ids
            // are queried in batches of at most that size and the results are joined in order;
            // with a limit of 100 and 250 ids, the batches hold 100, 100 and 50 ids.
            if (ids.Length <= Constants.MAXIMUM_ENTITY_QUERY)
                return new FileEntryDAO().CreateCriteria().Add(Condition.In(FileEntry.Names.Parent_Id, ids)).List<FileEntry>().ToList();
            else
            {
                List<FileEntry> result = new List<FileEntry>();
                int i = 0;
                int limit = 0;
                for (; i <= ids.Length; i += Constants.MAXIMUM_ENTITY_QUERY)
                {
                    if (ids.Length - i > Constants.MAXIMUM_ENTITY_QUERY)
                        limit = Constants.MAXIMUM_ENTITY_QUERY;
                    else
                        limit = ids.Length - i;

                    result.AddRange(new FileEntryDAO().CreateCriteria().Add(Condition.In(FileEntry.Names.Parent_Id, ids.Skip(i).Take(limit).ToArray())).List<FileEntry>().ToList());
                }

                return result;
            }
        }

        internal IList<FileEntry> GetFiles(Guid parentId)
        {
            return this.CreateCriteria().Add(Condition.Eq(FileEntry.Names.Parent_Id, parentId)).List<FileEntry>();
        }

        public override void Delete(FileEntry deletedObject)
        {
            // This is a soft delete: the row stays and only its Deleted flag is saved, so the
            // default filter hides it from later queries.
            deletedObject.Deleted = true;
            this.SaveOrUpdate(deletedObject);
        }

        public override bool DeleteCommit(FileEntry deletedObject)
        {
            try
            {
                deletedObject.Deleted = true;
                this.SaveOrUpdateCommit(deletedObject);
                return true;
            }
            catch
            {
                // Any failure during the save is reported as false rather than rethrown.
                return false;
            }
        }

        public void Terminate(FileEntry deletedObject)
        {
            // This skips this class's soft-delete override and uses the base class delete.
            base.Delete(deletedObject);
        }

        public bool TerminateCommit(FileEntry deletedObject)
        {
            return base.DeleteCommit(deletedObject);
        }

        /// <summary>
        /// Entries soft-deleted by Delete drop out here through the Deleted = false condition.
        /// </summary>
        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition> 
            { 
                Condition.IsNotNull(FileEntry.Names.Parent_Id), 
                Condition.Eq(FileEntry.Names.IType, "F"), 
                Condition.Eq(FileEntry.Names.Deleted, false)
            };
        }

        internal override FileEntry GetInstance(DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }

        /// <summary>
        /// A null row falls through to the base class. Otherwise the common entry columns are
        /// copied by GetBaseEntry between instance creation and EndBinding.
        /// </summary>
        protected override FileEntry GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);

            FileEntry result = CreateInternalInstance(state);

            GetBaseEntry(row, result);

            result.EndBinding();
            return result;
        }

        internal FileEntry GetFileEntry(DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }
    }
}
