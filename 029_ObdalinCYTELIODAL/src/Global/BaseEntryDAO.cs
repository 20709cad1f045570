/*
 * Reads and deletes file-system entries of every type through one DAO. The default filter keeps
 * only rows whose Deleted flag is false. Delete and DeleteCommit just set that flag and save,
 * while Terminate and TerminateCommit hand the entry to the inherited delete. GetObject reads each
 * row's IType column and passes the row to a new FileEntryDAO or DirectoryEntryDAO, so callers
 * receive the concrete subtype.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    using BaseEntry = Obdalin.CYTELIO.OM.Global.BaseEntry;
    public class BaseEntryDAO : EntryGenericDAO<BaseEntry>
    {
        #region IInternalReadDAO

        /// <summary>
        /// Rows flagged by Delete below fail this condition.
        /// </summary>
        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition>() { Condition.Eq(BaseEntry.Names.Deleted, false) };

        }

        public override void Delete(BaseEntry deletedObject)
        {
            deletedObject.Deleted = true;
            SaveOrUpdate(deletedObject);
        }

        /// <summary>
        /// Any exception from the save is caught and returned as false. Deleted stays true on the
        /// passed object either way.
        /// </summary>
        public override Boolean DeleteCommit(BaseEntry deletedObject)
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
        /// Calls the inherited Delete directly, skipping the flag-setting override above.
        /// </summary>
        public void Terminate(BaseEntry deletedObject)
        {
            base.Delete(deletedObject);
        }

        public Boolean TerminateCommit(BaseEntry deletedObject)
        {
            return base.DeleteCommit(deletedObject);
        }

        internal override BaseEntry GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override BaseEntry GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            string type = DbConverter.ToString(row[BaseEntry.Names.IType]);

            // For an IType of "F" or "D", a fresh specialised DAO builds the object. Any other
            // code falls through to the base reader at the end.
            if (type == "F")
            {
                FileEntryDAO fileDAO = new FileEntryDAO();
                return fileDAO.GetFileEntry(row, state);
            }

            if (type == "D")
            {
                DirectoryEntryDAO directoryDAO = new DirectoryEntryDAO();
                return directoryDAO.GetDirectoryEntry(row, state);
            }

            return base.GetObject(row, state);
        }

        #endregion

    }
}
