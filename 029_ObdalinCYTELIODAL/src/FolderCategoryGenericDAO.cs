/*
 * Serves as the shared base for category DAOs such as CustomerCategoryDAO and GenderDAO.
 * GetFolderCategory copies every FolderCategory column from a DataRow onto an instance the
 * subclass created. Each subclass supplies its IType filter and overrides GetInstance and
 * GetObject. The generic class maps nothing itself; its GetObject always passes null to BaseDAO.
 */
using System;
using Obdalin.CYTELIO.OM;
using System.Data;
using Newtonsoft.Json;

namespace Obdalin.CYTELIO.DAL
{
    public class FolderCategoryGenericDAO
    {
    }

    public class FolderCategoryGenericDAO<T> : BaseDAO<T>
    {

        internal void GetFolderCategory<T1>(DataRow row, T1 folderCategory) where T1 : FolderCategory
        {
            // With no row, the target keeps whatever values it already had.
            if (row == null)
                return;

            folderCategory.Id = DbConverter.ToGuid(row[FolderCategory.Names.Id]);
            folderCategory.Version = DbConverter.ToInt32(row[FolderCategory.Names.Version]);
            folderCategory.Modified = DbConverter.ToDateTimeNullable(row[FolderCategory.Names.Modified]);
            folderCategory.ModifiedBy = DbConverter.ToGuid(row[FolderCategory.Names.ModifiedBy]);
            folderCategory.Created = DbConverter.ToDateTimeNullable(row[FolderCategory.Names.Created]);
            folderCategory.CreatedBy = DbConverter.ToGuid(row[FolderCategory.Names.CreatedBy]);
            folderCategory.Folder_Id = DbConverter.ToGuid(row[FolderCategory.Names.Folder_Id]);
            // IType is copied from the row, so it matches the value the subclass's default filter
            // selected on.
            folderCategory.IType = DbConverter.ToString(row[FolderCategory.Names.IType]);
            folderCategory.Code = DbConverter.ToString(row[FolderCategory.Names.Code]);
            folderCategory.Name = DbConverter.ToString(row[FolderCategory.Names.Name]);
            folderCategory.IsHidden = DbConverter.ToBool(row[FolderCategory.Names.IsHidden]);
            // MemoType is read as text and parsed into the MemoType enum.
            folderCategory.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[FolderCategory.Names.MemoType]));
            folderCategory.Memo = DbConverter.ToString(row[FolderCategory.Names.Memo]);
            folderCategory.Order = DbConverter.ToInt32Nullable(row[FolderCategory.Names.Order]);
            folderCategory.BackColor = DbConverter.ToInt32Nullable(row[FolderCategory.Names.BackColor]);
            folderCategory.ForeColor = DbConverter.ToInt32Nullable(row[FolderCategory.Names.ForeColor]);
            folderCategory.SubType = DbConverter.ToInt32Nullable(row[FolderCategory.Names.SubType]);
        }

        internal virtual T GetInstance(DataRow row, ResultState state)
        {
            // Subclasses that do not override this return default(T).
            return default(T);
        }

        protected override T GetObject(System.Data.DataRow row, ResultState state)
        {
            // The row is ignored here; the concrete category DAOs override this.
            return base.GetObject(null, state);
        }
    }
}
