/*
 * Gives template DAOs a shared way to fill a Template or subtype from a DataRow. GetTemplate
 * copies the columns named in Template.Names onto an instance the caller created, and does nothing
 * for a null row. An empty non-generic TemplateGenericDAO sits beside the generic class. The
 * virtual GetInstance and GetObject return default results that derived classes can override.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class TemplateGenericDAO { }
    public class TemplateGenericDAO<T> : BaseDAO<T>
    {
        /// <summary>
        /// Every lookup uses a column name, so the row must come from a table holding all
        /// Template.Names columns or the indexer throws ArgumentException.
        /// </summary>
        internal void GetTemplate<W>(DataRow row, W template) where W : Template
        {
            if (row == null)
                return;
            template.Id = DbConverter.ToGuid(row[Template.Names.Id]);
            template.Version = DbConverter.ToInt32(row[Template.Names.Version]);
            template.Modified = DbConverter.ToDateTimeNullable(row[Template.Names.Modified]);
            template.ModifiedBy = DbConverter.ToGuid(row[Template.Names.ModifiedBy]);
            template.Created = DbConverter.ToDateTimeNullable(row[Template.Names.Created]);
            template.CreatedBy = DbConverter.ToGuid(row[Template.Names.CreatedBy]);
            template.Folder_Id = DbConverter.ToGuid(row[Template.Names.Folder_Id]);
            template.Customer_Id = DbConverter.ToGuid(row[Template.Names.Customer_Id]);
            template.Supplier_Id = DbConverter.ToGuid(row[Template.Names.Supplier_Id]);
            template.GLTemplate_Id = DbConverter.ToGuid(row[Template.Names.GLTemplate_Id]);
            template.Currency_Id = DbConverter.ToGuid(row[Template.Names.Currency_Id]);
            template.IType = DbConverter.ToString(row[Template.Names.IType]);
            template.Code = DbConverter.ToString(row[Template.Names.Code]);
            template.Name = DbConverter.ToString(row[Template.Names.Name]);
            template.JournalType = DbConverter.ToInt32Nullable(row[Template.Names.JournalType]);
            template.Order = DbConverter.ToInt32(row[Template.Names.Order]);
            template.Counter = DbConverter.ToInt32(row[Template.Names.Counter]);
            // The raw column value passes through Convert.ToString first, so ToEnum receives text
            // rather than the column object.
            template.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[Template.Names.MemoType]));
            template.Memo = DbConverter.ToString(row[Template.Names.Memo]);
            template.IsHidden = DbConverter.ToBool(row[Template.Names.IsHidden]);
        }

        /// <summary>
        /// Returns default(T), which is null for a reference T, unless a derived class overrides
        /// it.
        /// </summary>
        internal virtual T GetInstance(DataRow row, ResultState state)
        {
            return default(T);
        }

        /// <summary>
        /// Passes null rather than the row to the base, so the row is not read at this level.
        /// </summary>
        protected override T GetObject(DataRow row, ResultState state)
        {
            return base.GetObject(null, state);
        }
    }
}
