/*
 * Turns a result row into a CustomerBalance_Tot object. A null row goes to the base class;
 * otherwise a fresh item is filled column by column between BeginBinding(state) and EndBinding()
 * and returned. Each column named in CustomerBalance_Tot.Names must exist in the row, because the
 * DataRow string indexer throws ArgumentException for an unknown column.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class CustomerBalance_TotDAO : BaseDAO<CustomerBalance_Tot>
    {
        protected override CustomerBalance_Tot GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            CustomerBalance_Tot item = new CustomerBalance_Tot();
            // Binding starts before any property is set, and EndBinding is called only after the
            // last one, so every assignment below happens inside that bracket.
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[CustomerBalance_Tot.Names.Id]);
            item.Version = DbConverter.ToInt32(row[CustomerBalance_Tot.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[CustomerBalance_Tot.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[CustomerBalance_Tot.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[CustomerBalance_Tot.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[CustomerBalance_Tot.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[CustomerBalance_Tot.Names.Folder_Id]);
            item.Parent_Id = DbConverter.ToGuid(row[CustomerBalance_Tot.Names.Parent_Id]);
            item.BookYear_Id = DbConverter.ToGuid(row[CustomerBalance_Tot.Names.BookYear_Id]);
            // All seven amount columns use the nullable decimal converter, so any of them may come
            // back without a value.
            item.Initial = DbConverter.ToDecimalNullable(row[CustomerBalance_Tot.Names.Initial]);
            item.Total = DbConverter.ToDecimalNullable(row[CustomerBalance_Tot.Names.Total]);
            item.Final = DbConverter.ToDecimalNullable(row[CustomerBalance_Tot.Names.Final]);
            item.TotalDebit = DbConverter.ToDecimalNullable(row[CustomerBalance_Tot.Names.TotalDebit]);
            item.TotalCredit = DbConverter.ToDecimalNullable(row[CustomerBalance_Tot.Names.TotalCredit]);
            item.FinalDebit = DbConverter.ToDecimalNullable(row[CustomerBalance_Tot.Names.FinalDebit]);
            item.FinalCredit = DbConverter.ToDecimalNullable(row[CustomerBalance_Tot.Names.FinalCredit]);
            item.EndBinding();
            return item;
        }      
    }
}
