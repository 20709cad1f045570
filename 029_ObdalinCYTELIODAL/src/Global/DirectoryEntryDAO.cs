/*
 * Queries and deletes directory entries. The default filter limits results to rows with IType "D".
 * Three lookups add conditions on folder, licence or parent. Deletion follows BaseEntryDAO: a soft
 * delete through the Deleted flag, plus Terminate methods that reach the inherited delete. Rows
 * become DirectoryEntry objects by copying the shared entry columns with GetBaseEntry between
 * CreateInternalInstance and EndBinding. GetDirectoryEntry exposes that reader to BaseEntryDAO for
 * the rows it dispatches.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.DAL.Global
{
    using BaseEntry = Obdalin.CYTELIO.OM.Global.BaseEntry;
    using DirectoryEntry = Obdalin.CYTELIO.OM.Global.DirectoryEntry;
    public class DirectoryEntryDAO : EntryGenericDAO<DirectoryEntry>
    {
        internal IList<DirectoryEntry> GetDirectories(Guid folder_id)
        {
            DirectoryEntryDAO directoryDAO = new DirectoryEntryDAO();
            return directoryDAO.CreateCriteria().
                  Add(Condition.Eq(BaseEntry.Names.Folder_Id, folder_id))
                  .List<DirectoryEntry>();
        }

        /// <summary>
        /// Only directories of the licence whose Folder_Id and Parent_Id are both null qualify. A
        /// directory with either one set is left out.
        /// </summary>
        public IList<DirectoryEntry> GetTopDirectoriesInLicence(Guid licenceId)
        {
            ICriteria criteria = CreateCriteria();
            criteria.Add(Condition.Eq(BaseEntry.Names.Licence_Id, licenceId));
            criteria.Add(Condition.IsNull(BaseEntry.Names.Folder_Id));
            criteria.Add(Condition.IsNull(BaseEntry.Names.Parent_Id));
            return criteria.List<DirectoryEntry>();
        }


        /// <summary>
        /// Returns only direct children whose Parent_Id equals id. Deeper levels need one call per
        /// level.
        /// </summary>
        public IList<DirectoryEntry> GetSubDirectories(Guid id)
        {
            ICriteria criteria = CreateCriteria();
            criteria.Add(Condition.Eq(BaseEntry.Names.Parent_Id, id));
            return criteria.List<DirectoryEntry>();
        }

        public override void Delete(DirectoryEntry deletedObject)
        {
            deletedObject.Deleted = true;
            SaveOrUpdate(deletedObject);
        }

        /// <summary>
        /// Any exception is caught and returned as false. Deleted remains true on the in-memory
        /// object even then.
        /// </summary>
        public override Boolean DeleteCommit(DirectoryEntry deletedObject)
        {
            try
            {
                deletedObject.Deleted = true;

                SaveOrUpdateCommit(deletedObject);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Bypasses the soft-delete override by calling the inherited Delete.
        /// </summary>
        public void Terminate(DirectoryEntry deletedObject)
        {
            base.Delete(deletedObject);
        }

        public Boolean TerminateCommit(DirectoryEntry deletedObject)
        {
            return base.DeleteCommit(deletedObject);
        }

        #region Private Methods

        /// <summary>
        /// Restricts by type code only. Unlike the BaseEntryDAO filter, it has no condition on
        /// Deleted.
        /// </summary>
        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition>() { Condition.Eq(BaseEntry.Names.IType,"D") };
        }

        internal override DirectoryEntry GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        #endregion

        #region IInternalReadDAO

        protected override DirectoryEntry GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            // Order matters here. The instance comes from CreateInternalInstance with the result
            // state, GetBaseEntry copies the columns into it, and EndBinding runs only after all
            // assignments.
            DirectoryEntry directory = CreateInternalInstance(state);
            GetBaseEntry<DirectoryEntry>(row, directory);
            directory.EndBinding();
            return directory;
        }

        internal DirectoryEntry GetDirectoryEntry(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        #endregion

    }
}
