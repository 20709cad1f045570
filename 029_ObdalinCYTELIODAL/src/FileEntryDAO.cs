/*
 * Reads and removes file entries. The default filter admits only records that have a parent, have
 * type "F" and are not flagged as deleted. Delete and DeleteCommit only mark an entry as deleted
 * and save it, while Terminate and TerminateCommit call the base delete. A data row becomes an
 * object through CreateInternalInstance, GetBaseEntry and then EndBinding.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;

using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Provides methods to manage <see cref="FileEntry"/> objects
    /// </summary>
    public class FileEntryDAO : EntryGenericDAO<FileEntry>
    {
        public IList<FileEntry> GetAllFilesOfDirectory(Guid[] ids)
        {
            ICriteria crit = this.CreateCriteria();
            // Matches entries whose Parent_Id equals any of the given ids.
            crit.Add(Condition.In(BaseEntry.Names.Parent_Id, ids));

            return crit.List<FileEntry>();
        }

        public override void Delete(FileEntry deletedObject)
        {
            // This is a soft delete: the record is kept with Deleted set, and the default filter's
            // Deleted = false condition hides it from later queries.
            deletedObject.Deleted = true;
            base.SaveOrUpdate(deletedObject);
        }

        public override bool DeleteCommit(FileEntry deletedObject)
        {
            try
            {
                deletedObject.Deleted = true;
                base.SaveOrUpdateCommit(deletedObject);
                return true;
            }
            catch
            {
                // Any exception during the save is caught and reported as false, and the Deleted
                // flag stays set on the object in memory.
                return false;
            }
        }

        public void Terminate(FileEntry deletedObject)
        {
            // Calls the base Delete directly, so it skips the flag-setting override above.
            base.Delete(deletedObject);
        }

        public bool TerminateCommit(FileEntry deletedObject)
        {
            return base.DeleteCommit(deletedObject);
        }

        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition>() { Condition.IsNotNull(BaseEntry.Names.Parent_Id), Condition.Eq(BaseEntry.Names.IType, "F"), Condition.Eq(BaseEntry.Names.Deleted, false) };
        }

        internal override FileEntry GetInstance(DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }

        protected override FileEntry GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                // A null row is passed on to the base implementation unchanged.
                return base.GetObject(null, state);
            }
            FileEntry returnedObject = this.CreateInternalInstance (state);

            // Copies the shared entry columns from the row into the new instance before binding
            // ends.
            this.GetBaseEntry<FileEntry>(row, returnedObject);


            // ----------------------------------
            // tells the object that the binding has ended
            returnedObject.EndBinding();
            return returnedObject;
        }

        internal FileEntry GetFileEntry(DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }
    }
}
