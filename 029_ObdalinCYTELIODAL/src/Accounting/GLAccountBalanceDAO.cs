/*
 * Builds a GLAccountBalance from one result row for BaseDAO. A null row is passed to the base
 * class; otherwise a new item is filled between BeginBinding and EndBinding with the identifier
 * and audit fields, the Parent_Id, BookYear_Id and BookPeriod_Id keys, and three nullable amounts.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class GLAccountBalanceDAO : BaseDAO<GLAccountBalance>
    {
        protected override GLAccountBalance GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            GLAccountBalance item = new GLAccountBalance();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[GLAccountBalance.Names.Id]);
            item.Version = DbConverter.ToInt32(row[GLAccountBalance.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[GLAccountBalance.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[GLAccountBalance.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[GLAccountBalance.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[GLAccountBalance.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[GLAccountBalance.Names.Folder_Id]);
            item.Parent_Id = DbConverter.ToGuid(row[GLAccountBalance.Names.Parent_Id]);
            item.BookYear_Id = DbConverter.ToGuid(row[GLAccountBalance.Names.BookYear_Id]);
            // Unlike the _Tot balances, this row is keyed down to a book period as well as a book
            // year.
            item.BookPeriod_Id = DbConverter.ToGuid(row[GLAccountBalance.Names.BookPeriod_Id]);
            // Debit, Credit and Total are each read on their own; nothing here derives Total from
            // the other two.
            item.Debit = DbConverter.ToDecimalNullable(row[GLAccountBalance.Names.Debit]);
            item.Credit = DbConverter.ToDecimalNullable(row[GLAccountBalance.Names.Credit]);
            item.Total = DbConverter.ToDecimalNullable(row[GLAccountBalance.Names.Total]);
            item.EndBinding();
            return item;
        }      
    }
}
