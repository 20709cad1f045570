/*
 * Serves as the shared base for entry DAOs such as DirectoryEntryDAO. GetBaseEntry copies every
 * BaseEntry column from a DataRow onto an object the subclass has already created. Subclasses
 * override GetInstance and GetObject to create, fill and finish that object. The generic type
 * builds nothing from a row itself; its GetObject always passes null to BaseDAO.
 */
using System;
using Obdalin.CYTELIO.OM;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
    public class EntryGenericDAO<T> : BaseDAO<T>
    { 

        /// <summary>
        /// Create a criteria for this DAO, without the default filter.
        /// </summary>
        /// <param name="withDefaultFilter">Not used.</param>
        /// <returns>A new criteria</returns>
        public ICriteria CreateCriteria(bool withDefaultFilter)
        {
            // The cast picks IWriterDAO's CreateCriteria instead of this overload, and false is
            // passed whatever the caller supplied.
            return ((IWriterDAO)this).CreateCriteria(false);
        }
        internal void GetBaseEntry<T1>(DataRow row, T1 baseEntry) where T1 : BaseEntry
        {
            // A null row leaves the target untouched rather than throwing.
            if (row == null)
                return;

            baseEntry.Id = DbConverter.ToGuid(row[BaseEntry.Names.Id]);
            baseEntry.Version = DbConverter.ToInt32(row[BaseEntry.Names.Version]);
            baseEntry.IType = DbConverter.ToString(row[BaseEntry.Names.IType]);
            baseEntry.Parent_Id = DbConverter.ToGuid(row[BaseEntry.Names.Parent_Id]);
            baseEntry.Name = DbConverter.ToString(row[BaseEntry.Names.Name]);
            baseEntry.Extension = DbConverter.ToString(row[BaseEntry.Names.Extension]);
            // Size and OrderNumber, like Created and Modified, go through nullable converters,
            // while Version, Visibility and Share use plain ones.
            baseEntry.Size = DbConverter.ToInt64Nullable(row[BaseEntry.Names.Size]);
            baseEntry.Storage = DbConverter.ToEnum<FileEntryStorage>(Convert.ToString(row[BaseEntry.Names.Storage]));
            baseEntry.Visibility = DbConverter.ToInt32(row[BaseEntry.Names.Visibility]);
            baseEntry.Thumbnail = DbConverter.ToByteArray(row[BaseEntry.Names.Thumbnail]);
            baseEntry.Comment = DbConverter.ToString(row[BaseEntry.Names.Comment]);
            baseEntry.IsMain = DbConverter.ToBool(row[BaseEntry.Names.IsMain]);
            baseEntry.IsMetaData = DbConverter.ToBool(row[BaseEntry.Names.IsMetaData]);
            baseEntry.Created = DbConverter.ToDateTimeNullable(row[BaseEntry.Names.Created]);
            baseEntry.CreatedBy = DbConverter.ToGuid(row[BaseEntry.Names.CreatedBy]);
            baseEntry.Modified = DbConverter.ToDateTimeNullable(row[BaseEntry.Names.Modified]);
            baseEntry.ModifiedBy = DbConverter.ToGuid(row[BaseEntry.Names.ModifiedBy]);
            baseEntry.OrderNumber = DbConverter.ToInt32Nullable(row[BaseEntry.Names.OrderNumber]);
            // Deleted is read back as stored; DirectoryEntryDAO.Delete sets this flag and saves
            // the entry instead of removing the row.
            baseEntry.Deleted = DbConverter.ToBool(row[BaseEntry.Names.Deleted]);
            baseEntry.User_Id = DbConverter.ToGuid(row[BaseEntry.Names.User_Id]);
            baseEntry.Share = DbConverter.ToInt32(row[BaseEntry.Names.Share]);
        }

        internal virtual T GetInstance(DataRow row, ResultState state)
        {
            // Subclasses that do not override this get default(T) back.
            return default(T);
        }

        protected override T GetObject(DataRow row, ResultState state)
        {
            // The row is ignored here; concrete entry DAOs override this to do the mapping.
            return base.GetObject(null, state);
        }
    }
}
