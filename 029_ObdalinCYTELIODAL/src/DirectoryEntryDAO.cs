using System;
using System.Collections;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Reads directories from the shared entry table and deletes them by flag only.
    /// </summary>
    public class DirectoryEntryDAO : EntryGenericDAO<DirectoryEntry>
    {
        /// <summary>
        /// Get a list with the Ids of all rows in the DirectoryEntry List
        /// </summary>
        /// <returns></returns>
        public IList<Guid> GetAllDirectoryId()
        {
            // Only the Id column is projected, so no full entries are loaded.
            ICriteria criteria = this.CreateCriteria()
                                    .SetProjection(Projections.Property(BaseEntry.Names.Id));

            return criteria.List<Guid>();
        }

        /// <summary>
        /// Delete an instance of the POM with the database.
        /// </summary>
        /// <param name="deletedObject">The reference of the instance to delete.</param>
        public override void Delete(DirectoryEntry deletedObject)
        {
            // The row is kept; setting Deleted and saving stands for deletion. Terminate removes
            // the row.
            deletedObject.Deleted = true;

            base.SaveOrUpdate(deletedObject);
        }

        public override bool DeleteCommit(DirectoryEntry deletedObject)
        {
            try
            {
                // Same flag delete, but saved and committed in one step.
                deletedObject.Deleted = true;

                base.SaveOrUpdateCommit(deletedObject);

                return true;
            }
            catch
            {
                // Any failure, including a failed commit, becomes false, and the exception is
                // lost.
                return false;
            }
        }

        /// <summary>
        /// Terminate an instance of the POM with the database.
        /// </summary>
        /// <param name="deletedObject">The reference of the instance to delete.</param>
        public void Terminate(DirectoryEntry deletedObject)
        {
            base.Delete(deletedObject);
        }
        /// <summary>
        /// Removes the row through the base and commits, returning its result.
        /// </summary>
        public bool TerminateCommit(DirectoryEntry deletedObject)
        {
            return base.DeleteCommit(deletedObject);
        }
        protected override IList<Condition> GetDefaultFilter()
        {
            // Only rows with IType "D" are directories; the other entry types share the table.
            return new List<Condition>() { Condition.Eq(BaseEntry.Names.IType, "D") };
        }

        internal override DirectoryEntry GetInstance(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        /// <summary>
        /// Get the new instance of DirectoryEntry
        /// </summary>
        /// <param name="row"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        protected override DirectoryEntry GetObject(System.Data.DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            // Created through the base so the state is bound; the shared entry columns are filled
            // next.
            DirectoryEntry directoryEntry = CreateInternalInstance(state);
            base.GetBaseEntry(row, directoryEntry);

            directoryEntry.EndBinding();
            return directoryEntry;
        }

        internal DirectoryEntry GetDirectoryEntry(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }
    }
}
