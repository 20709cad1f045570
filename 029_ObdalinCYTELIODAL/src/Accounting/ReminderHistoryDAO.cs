/*
 * Converts a result row into a ReminderHistory object. A null row is passed to the base class.
 * Otherwise a new item is filled between BeginBinding and EndBinding with the audit columns, the
 * Customer_Id and Contact_Id keys, the reminder level, email address, sent flag, title, file
 * details, amount and date.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class ReminderHistoryDAO : BaseDAO<ReminderHistory>
    {
        protected override ReminderHistory GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            ReminderHistory item = new ReminderHistory();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[ReminderHistory.Names.Id]);
            item.Version = DbConverter.ToInt32(row[ReminderHistory.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[ReminderHistory.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[ReminderHistory.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[ReminderHistory.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[ReminderHistory.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[ReminderHistory.Names.Folder_Id]);
            item.Customer_Id = DbConverter.ToGuid(row[ReminderHistory.Names.Customer_Id]);
            item.Contact_Id = DbConverter.ToGuid(row[ReminderHistory.Names.Contact_Id]);
            // ReminderLevel is read as a non-nullable Int16, while FileType below uses the
            // nullable Int16 converter, so only FileType can be empty.
            item.ReminderLevel = DbConverter.ToInt16(row[ReminderHistory.Names.ReminderLevel]);
            // EmailAddress, Title and FileName go through the string converter; DbConverter
            // decides how a null column becomes a string.
            item.EmailAddress = DbConverter.ToString(row[ReminderHistory.Names.EmailAddress]);
            item.SentSuccesfully = DbConverter.ToBool(row[ReminderHistory.Names.SentSuccesfully]);
            item.Title = DbConverter.ToString(row[ReminderHistory.Names.Title]);
            item.FileName = DbConverter.ToString(row[ReminderHistory.Names.FileName]);
            item.FileType = DbConverter.ToInt16Nullable(row[ReminderHistory.Names.FileType]);
            item.Amount = DbConverter.ToDecimalNullable(row[ReminderHistory.Names.Amount]);
            // Date is nullable and is kept separate from the Created audit timestamp read above.
            item.Date = DbConverter.ToDateTimeNullable(row[ReminderHistory.Names.Date]);
            item.EndBinding();
            return item;
        }
    }
}
