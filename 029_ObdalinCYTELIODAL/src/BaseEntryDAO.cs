using System.Data;
using Obdalin.CYTELIO.OM;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL
{
    #region BaseEntryDAO

    /// <summary>
    /// Entry DAO where Delete only sets a flag; Terminate removes the row for good.
    /// </summary>
    public class BaseEntryDAO : EntryGenericDAO<BaseEntry>
    {
        /// <summary>
        /// Put delete flag to true.
        /// </summary>
        /// <param name="deletedObject">The object to delete.</param>
        public override void Delete(BaseEntry deletedObject)
        {
            // The row stays in the table with its flag set, so reads must filter on Deleted to
            // hide it.
            deletedObject.Deleted = true;

            this.SaveOrUpdate(deletedObject);
        }

        /// <summary>
        /// Put delete flag to true.
        /// </summary>
        /// <param name="deletedObject">The object to delete.</param>
        public override bool DeleteCommit(BaseEntry deletedObject)
        {
            // Any exception while saving is swallowed and reported as false, so the caller gets no
            // error detail.
            try
            {
                deletedObject.Deleted = true;

                this.SaveOrUpdateCommit(deletedObject);

                return true;
            }
            catch
            {
                return false;
            }
        }



        /// <summary>
        /// Delete an object in database.
        /// </summary>
        /// <param name="deletedObject">The object to delete.</param>
        public void Terminate(BaseEntry deletedObject)
        {
            // Calls the base Delete, skipping the soft-delete override, so the row itself is
            // removed.
            base.Delete(deletedObject);
        }

        /// <summary>
        /// Delete an object in database.
        /// </summary>
        /// <param name="deletedObject">The object to delete.</param>
        public bool TerminateCommit(BaseEntry deletedObject)
        {
            return base.DeleteCommit(deletedObject);
        }



        internal override BaseEntry GetInstance(System.Data.DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }

        protected override BaseEntry GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
			// IType decides which concrete entry type the row becomes.
			string iType = DbConverter.ToString(row[BaseEntry.Names.IType]);

       

            // "F" rows map through the file DAO and "D" rows through the directory DAO; any other
            // value falls to the base mapping.
            if(iType == "F") return new FileEntryDAO().GetFileEntry(row,state);
            if(iType == "D") return new DirectoryEntryDAO().GetDirectoryEntry(row,state);
			return base.GetObject(row,state);
        }
		


    }

    #endregion
}
