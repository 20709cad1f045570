/*
 * Builds a SupplierBalance_Tot from one DataRow, deferring to the base DAO for a null row. Unlike
 * SupplierBalanceDAO it reads no book period id. It also reads seven amount columns instead of
 * three: Initial, Total, Final, TotalDebit, TotalCredit, FinalDebit and FinalCredit. Every
 * assignment runs between BeginBinding(state) and EndBinding.
 */
using System;
using System.Data;
using System.Linq;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class SupplierBalance_TotDAO : BaseDAO<SupplierBalance_Tot>
    {
        protected override SupplierBalance_Tot GetObject(DataRow row, ResultState state)
        {
            // For a null row the base GetObject is returned with the caller's state, and no
            // conversion happens.
            if (row == null)
            {
                return base.GetObject(null, state);
            }

            // Create a new instance
            SupplierBalance_Tot data = new SupplierBalance_Tot();

            // Start binding
            data.BeginBinding(state);

            // Read from DB
            data.Id = DbConverter.ToGuid(row[SupplierBalance_Tot.Names.Id]);
            data.Version = DbConverter.ToInt32(row[SupplierBalance_Tot.Names.Version]);
            data.Modified = DbConverter.ToDateTimeNullable(row[SupplierBalance_Tot.Names.Modified]);
            data.ModifiedBy = DbConverter.ToGuid(row[SupplierBalance_Tot.Names.ModifiedBy]);
            data.Created = DbConverter.ToDateTimeNullable(row[SupplierBalance_Tot.Names.Created]);
            data.CreatedBy = DbConverter.ToGuid(row[SupplierBalance_Tot.Names.CreatedBy]);
            data.Folder_Id = DbConverter.ToGuid(row[SupplierBalance_Tot.Names.Folder_Id]);
            data.Parent_Id = DbConverter.ToGuid(row[SupplierBalance_Tot.Names.Parent_Id]);
            data.BookYear_Id = DbConverter.ToGuid(row[SupplierBalance_Tot.Names.BookYear_Id]);
            // All seven amounts are read with ToDecimalNullable, so each keeps its own empty
            // state. Nothing here computes one amount from the others; Final, for example, is read
            // from its own column and not derived from Initial and Total.
            data.Initial = DbConverter.ToDecimalNullable(row[SupplierBalance_Tot.Names.Initial]);
            data.Total = DbConverter.ToDecimalNullable(row[SupplierBalance_Tot.Names.Total]);
            data.Final = DbConverter.ToDecimalNullable(row[SupplierBalance_Tot.Names.Final]);
            data.TotalDebit = DbConverter.ToDecimalNullable(row[SupplierBalance_Tot.Names.TotalDebit]);
            data.TotalCredit = DbConverter.ToDecimalNullable(row[SupplierBalance_Tot.Names.TotalCredit]);
            data.FinalDebit = DbConverter.ToDecimalNullable(row[SupplierBalance_Tot.Names.FinalDebit]);
            data.FinalCredit = DbConverter.ToDecimalNullable(row[SupplierBalance_Tot.Names.FinalCredit]);

            // End Binding
            data.EndBinding();

            return data;
        }
    }
}
