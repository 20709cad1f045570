/*
 * Turns one DataRow into a RemindersCustomer object. GetObject overrides the BaseDAO hook and
 * defers to the base when the row is null. For any other row it creates a fresh instance, opens
 * binding with the caller's ResultState, copies each mapped column through DbConverter, and ends
 * binding before returning the object. The fields cover the customer, contact and process
 * references, the amounts and reminder levels, and a set of nullable aging buckets.
 */
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class RemindersCustomerDAO : BaseDAO<CYTELIO.OM.Accounting.RemindersCustomer>
    {
        /// <summary>
        /// A null row is not mapped here; the base implementation decides the result for that case.
        /// </summary>
        protected override CYTELIO.OM.Accounting.RemindersCustomer GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(row, state);

            // A new object is built on every call, so no instance is shared between rows.
            var remindersCustomer = new CYTELIO.OM.Accounting.RemindersCustomer();
            // All property assignments sit between BeginBinding(state) and EndBinding(). A new
            // column must be added inside that bracket, and the object is returned only after
            // EndBinding.
            remindersCustomer.BeginBinding(state);
            // Each lookup uses a column name from RemindersCustomer.Names, so the source table
            // must contain every one of these columns or the DataRow indexer throws
            // ArgumentException.
            remindersCustomer.Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Id]);
            remindersCustomer.Version = DbConverter.ToInt32(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Version]);
            remindersCustomer.Modified = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Modified]);
            remindersCustomer.ModifiedBy = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.ModifiedBy]);
            remindersCustomer.Created = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Created]);
            remindersCustomer.CreatedBy = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.CreatedBy]);
            remindersCustomer.Select = DbConverter.ToBool(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Select]);
            remindersCustomer.Customer_Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Customer_Id]);
            remindersCustomer.Contact_Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Contact_Id]);
            remindersCustomer.AccountingContact_Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.AccountingContact_Id]);
            remindersCustomer.Email = DbConverter.ToString(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Email]);
            // Balance, Falling, Due and Other are read with the non-nullable decimal converter.
            // The Trans... aging amounts below use the nullable one and can end up null.
            remindersCustomer.Balance = DbConverter.ToDecimal(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Balance]);
            remindersCustomer.Falling = DbConverter.ToDecimal(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Falling]);
            remindersCustomer.Due = DbConverter.ToDecimal(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Due]);
            remindersCustomer.Other = DbConverter.ToDecimal(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Other]);
            // ReceivedLevel and SentLevel are plain ints taken straight from their columns; no
            // relation between them is checked here.
            remindersCustomer.ReceivedLevel = DbConverter.ToInt32(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.ReceivedLevel]);
            remindersCustomer.SentLevel = DbConverter.ToInt32(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.SentLevel]);
            remindersCustomer.TransAmount = DbConverter.ToDecimal(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.TransAmount]);
            remindersCustomer.TransDueMore90 = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.TransDueMore90]);
            remindersCustomer.TransDueMore60 = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.TransDueMore60]);
            remindersCustomer.TransDueMore30 = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.TransDueMore30]);
            remindersCustomer.TransDueLess30 = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.TransDueLess30]);
            remindersCustomer.TransFallingLess30 = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.TransFallingLess30]);
            remindersCustomer.TransFallingMore30 = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.TransFallingMore30]);
            remindersCustomer.Status = DbConverter.ToInt32(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Status]);
            remindersCustomer.Interest = DbConverter.ToDecimal(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Interest]);
            remindersCustomer.Cost = DbConverter.ToDecimal(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Cost]);
            // Interest, Cost and RealCost are stored as read; nothing here derives one from
            // another.
            remindersCustomer.RealCost = DbConverter.ToDecimal(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.RealCost]);
            remindersCustomer.Process_Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.RemindersCustomer.Names.Process_Id]);
            remindersCustomer.EndBinding();
            return remindersCustomer;
        }
    }
}
