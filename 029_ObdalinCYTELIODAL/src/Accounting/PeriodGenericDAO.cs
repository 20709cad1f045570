/*
 * Provides a generic data-access base for period objects. GetPeriod copies one DataRow's columns,
 * found by the names in Period.Names, onto a Period or subtype instance that the caller created. A
 * null row leaves that instance untouched. GetInstance and GetObject are virtual defaults:
 * GetInstance returns default(T), and GetObject returns whatever the base gives for a null row.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class PeriodGenericDAO<T> : BaseDAO<T>
    {
        /// <summary>
        /// Every lookup uses a column name, so the row's table must contain each Period.Names
        /// column or the DataRow indexer throws ArgumentException. The instance is filled in place
        /// and nothing is returned.
        /// </summary>
        internal void GetPeriod<W>(DataRow row, W period) where W : Period
        {
            if (row == null)
                return;
            period.Id = DbConverter.ToGuid(row[Period.Names.Id]);
            period.Version = DbConverter.ToInt32(row[Period.Names.Version]);
            period.Modified = DbConverter.ToDateTimeNullable(row[Period.Names.Modified]);
            period.ModifiedBy = DbConverter.ToGuid(row[Period.Names.ModifiedBy]);
            period.Created = DbConverter.ToDateTimeNullable(row[Period.Names.Created]);
            period.CreatedBy = DbConverter.ToGuid(row[Period.Names.CreatedBy]);
            period.Folder_Id = DbConverter.ToGuid(row[Period.Names.Folder_Id]);
            period.BookYear_Id = DbConverter.ToGuid(row[Period.Names.BookYear_Id]);
            period.IType = DbConverter.ToString(row[Period.Names.IType]);
            // Number, RelatedMonth and RelatedYear go through the nullable converter, so these
            // properties can hold null, unlike Version or the Is... flags.
            period.Number = DbConverter.ToInt32Nullable(row[Period.Names.Number]);
            period.Name = DbConverter.ToString(row[Period.Names.Name]);
            period.Begin = DbConverter.ToDateTime(row[Period.Names.Begin]);
            period.End = DbConverter.ToDateTime(row[Period.Names.End]);
            period.IsClosed = DbConverter.ToBool(row[Period.Names.IsClosed]);
            period.IsSalesClosed = DbConverter.ToBool(row[Period.Names.IsSalesClosed]);
            period.IsPurchaseClosed = DbConverter.ToBool(row[Period.Names.IsPurchaseClosed]);
            period.IsCashbookClosed = DbConverter.ToBool(row[Period.Names.IsCashbookClosed]);
            period.IsMiscellaneousOperationClosed = DbConverter.ToBool(row[Period.Names.IsMiscellaneousOperationClosed]);
            period.IsCashbookCostAccountingClosed = DbConverter.ToBool(row[Period.Names.IsCashbookCostAccountingClosed]);
            period.IsMiscellaneousOperationCostAccountingClosed = DbConverter.ToBool(row[Period.Names.IsMiscellaneousOperationCostAccountingClosed]);
            period.IsPurchaseCostAccountingClosed = DbConverter.ToBool(row[Period.Names.IsPurchaseCostAccountingClosed]);
            period.IsSalesCostAccountingClosed = DbConverter.ToBool(row[Period.Names.IsSalesCostAccountingClosed]);
            period.IsCostAccountingClosed = DbConverter.ToBool(row[Period.Names.IsCostAccountingClosed]);
            period.Archived = DbConverter.ToBool(row[Period.Names.Archived]);
            period.RelatedMonth = DbConverter.ToInt32Nullable(row[Period.Names.RelatedMonth]);
            period.RelatedYear = DbConverter.ToInt32Nullable(row[Period.Names.RelatedYear]);
            period.IsVatDone = DbConverter.ToBool(row[Period.Names.IsVatDone]);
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
        /// Passes null to the base instead of the row, so no column of the row is read at this
        /// level.
        /// </summary>
        protected override T GetObject(DataRow row, ResultState state)
        {
            return base.GetObject(null, state);
        }
    }
}
