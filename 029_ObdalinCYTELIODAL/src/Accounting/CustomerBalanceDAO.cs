/*
 * Converts one DataRow into a CustomerBalance for BaseDAO<CustomerBalance>. A missing row is
 * routed to the base GetObject with the ResultState. A present row gives a new object with its
 * audit fields, its parent, book year and book period links, and its debit, credit and total
 * amounts, all set between BeginBinding(state) and EndBinding().
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class CustomerBalanceDAO : BaseDAO<CustomerBalance>
    {
        protected override CustomerBalance GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state); //for the error state
            CustomerBalance value = new CustomerBalance();
            value.BeginBinding(state);
            value.Id = DbConverter.ToGuid(row[CustomerBalance.Names.Id]);
            value.Version = DbConverter.ToInt32(row[CustomerBalance.Names.Version]);
            value.Modified = DbConverter.ToDateTimeNullable(row[CustomerBalance.Names.Modified]);
            value.ModifiedBy = DbConverter.ToGuid(row[CustomerBalance.Names.ModifiedBy]);
            value.Created = DbConverter.ToDateTimeNullable(row[CustomerBalance.Names.Created]);
            value.CreatedBy = DbConverter.ToGuid(row[CustomerBalance.Names.CreatedBy]);
            value.Folder_Id = DbConverter.ToGuid(row[CustomerBalance.Names.Folder_Id]);
            value.Parent_Id = DbConverter.ToGuid(row[CustomerBalance.Names.Parent_Id]);
            value.BookYear_Id = DbConverter.ToGuid(row[CustomerBalance.Names.BookYear_Id]);
            value.BookPeriod_Id = DbConverter.ToGuid(row[CustomerBalance.Names.BookPeriod_Id]);
            // The three amounts are copied as stored through the nullable decimal converter; Total
            // comes from its own column and is not computed here from Debit and Credit.
            value.Debit = DbConverter.ToDecimalNullable(row[CustomerBalance.Names.Debit]);
            value.Credit = DbConverter.ToDecimalNullable(row[CustomerBalance.Names.Credit]);
            value.Total = DbConverter.ToDecimalNullable(row[CustomerBalance.Names.Total]);
            value.EndBinding();
            return value;
        }
    }
}
