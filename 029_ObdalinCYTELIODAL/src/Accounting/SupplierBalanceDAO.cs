/*
 * Creates a SupplierBalance from one DataRow, returning the base DAO result when the row is null.
 * Otherwise the instance is opened for binding with the given state. It is filled with the audit
 * fields, the folder, parent, book year and book period ids, and the Debit, Credit and Total
 * amounts, then closed by EndBinding.
 */
using System;
using System.Data;
using System.Linq;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class SupplierBalanceDAO : BaseDAO<SupplierBalance>
    {
        protected override SupplierBalance GetObject(DataRow row, ResultState state)
        {
            // The null check comes before any instance is created, so no SupplierBalance is
            // allocated or bound for a missing row.
            if (row == null)
            {
                return base.GetObject(null, state);
            }

            // Create a new instance
            SupplierBalance data = new SupplierBalance();

            // Start binding
            data.BeginBinding(state);

            // Read from DB
            data.Id = DbConverter.ToGuid(row[SupplierBalance.Names.Id]);
            data.Version = DbConverter.ToInt32(row[SupplierBalance.Names.Version]);
            data.Modified = DbConverter.ToDateTimeNullable(row[SupplierBalance.Names.Modified]);
            data.ModifiedBy = DbConverter.ToGuid(row[SupplierBalance.Names.ModifiedBy]);
            data.Created = DbConverter.ToDateTimeNullable(row[SupplierBalance.Names.Created]);
            data.CreatedBy = DbConverter.ToGuid(row[SupplierBalance.Names.CreatedBy]);
            data.Folder_Id = DbConverter.ToGuid(row[SupplierBalance.Names.Folder_Id]);
            data.Parent_Id = DbConverter.ToGuid(row[SupplierBalance.Names.Parent_Id]);
            data.BookYear_Id = DbConverter.ToGuid(row[SupplierBalance.Names.BookYear_Id]);
            data.BookPeriod_Id = DbConverter.ToGuid(row[SupplierBalance.Names.BookPeriod_Id]);
            // Debit, Credit and Total are nullable decimals, so each can be empty independently of
            // the others.
            data.Debit = DbConverter.ToDecimalNullable(row[SupplierBalance.Names.Debit]);
            data.Credit = DbConverter.ToDecimalNullable(row[SupplierBalance.Names.Credit]);
            data.Total = DbConverter.ToDecimalNullable(row[SupplierBalance.Names.Total]);

            // End Binding
            data.EndBinding();

            return data;
        }
    }
}
