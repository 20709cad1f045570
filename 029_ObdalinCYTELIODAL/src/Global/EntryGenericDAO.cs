/*
 * Generic base for entry DAOs, holding the column-to-property copy shared by every BaseEntry
 * subtype. A subclass reader creates the object, calls GetBaseEntry to fill it from a row through
 * DbConverter, then ends binding. GetInstance and GetObject are fallbacks meant to be overridden.
 * GetInstance returns default(T), and GetObject ignores the row it is given.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    using BaseEntry = Obdalin.CYTELIO.OM.Global.BaseEntry;
    public class EntryGenericDAO<T> : BaseGlobalDAO<T>  where T : BaseOM
    {
        public ICriteria CreateCriteria(bool withDefaultFilter)
        {
            return ((IWriterDAO)this).CreateCriteria(false);
        }

        #region Private Methods

        /// <summary>
        /// A null row returns at once and leaves the instance unchanged. Size, Created, Modified
        /// and OrderNumber use nullable conversions. A column added to BaseEntry needs its own line
        /// here before it is ever read.
        /// </summary>
        internal void GetBaseEntry<Y>(DataRow row, Y baseEntry) where Y : BaseEntry
        {
            if (row == null)
                return;

            baseEntry.Id = DbConverter.ToGuid(row[BaseEntry.Names.Id]);
            baseEntry.IType = DbConverter.ToString(row[BaseEntry.Names.IType]);
            baseEntry.User_Id = DbConverter.ToGuid(row[BaseEntry.Names.User_Id]);
            baseEntry.Parent_Id = DbConverter.ToGuid(row[BaseEntry.Names.Parent_Id]);
            baseEntry.Licence_Id = DbConverter.ToGuid(row[BaseEntry.Names.Licence_Id]);
            baseEntry.Folder_Id = DbConverter.ToGuid(row[BaseEntry.Names.Folder_Id]);
            baseEntry.Name = DbConverter.ToString(row[BaseEntry.Names.Name]);
            baseEntry.Extension = DbConverter.ToString(row[BaseEntry.Names.Extension]);
            baseEntry.Size = DbConverter.ToInt64Nullable(row[BaseEntry.Names.Size]);
            // Storage is first turned into a string with Convert.ToString. DbConverter.ToEnum then
            // parses that string into a FileEntryStorage value.
            baseEntry.Storage = DbConverter.ToEnum<FileEntryStorage>(Convert.ToString(row[BaseEntry.Names.Storage]));
            baseEntry.Visibility = DbConverter.ToInt32(row[BaseEntry.Names.Visibility]);
            baseEntry.Created = DbConverter.ToDateTimeNullable(row[BaseEntry.Names.Created]);
            baseEntry.Modified = DbConverter.ToDateTimeNullable(row[BaseEntry.Names.Modified]);
            baseEntry.Thumbnail = DbConverter.ToByteArray(row[BaseEntry.Names.Thumbnail]);
            baseEntry.Comment = DbConverter.ToString(row[BaseEntry.Names.Comment]);
            baseEntry.IsMain = DbConverter.ToBool(row[BaseEntry.Names.IsMain]);
            baseEntry.IsMetaData = DbConverter.ToBool(row[BaseEntry.Names.IsMetaData]);
            baseEntry.OrderNumber = DbConverter.ToInt32Nullable(row[BaseEntry.Names.OrderNumber]);
            baseEntry.Deleted = DbConverter.ToBool(row[BaseEntry.Names.Deleted]);
        }

        /// <summary>
        /// Returns default(T) unless overridden. BaseEntryDAO and DirectoryEntryDAO override it to
        /// call their own GetObject.
        /// </summary>
        internal virtual T GetInstance(DataRow row, ResultState state)
        {
            return default(T);
        }

        #endregion

        #region IInternalReadDAO

        /// <summary>
        /// Passes null instead of the row, so only subclasses that override this method read any
        /// columns.
        /// </summary>
        protected override T GetObject(DataRow row, ResultState state)
        {
            return base.GetObject(null, state);
        }

        #endregion Public
    }
}
