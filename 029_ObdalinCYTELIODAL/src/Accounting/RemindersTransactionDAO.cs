/*
 * Maps one DataRow to a RemindersTransaction object. A null row goes to the base GetObject, and
 * any other row yields a new instance filled between BeginBinding and EndBinding. The record
 * points to another record through GLTrans_Id and carries falling, due and other amounts along
 * with nullable aging buckets.
 */
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class RemindersTransactionDAO : BaseDAO<CYTELIO.OM.Accounting.RemindersTransaction>
    {
        /// <summary>
        /// Null rows are left to the base implementation; only a non-null row is read.
        /// </summary>
        protected override CYTELIO.OM.Accounting.RemindersTransaction GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(row, state);

            var remindersTransaction = new CYTELIO.OM.Accounting.RemindersTransaction();
            // Binding opens with the caller's ResultState before any setter runs and closes with
            // EndBinding after the last one, so new columns belong between the two.
            remindersTransaction.BeginBinding(state);
            // Columns are looked up by the names in RemindersTransaction.Names, so a missing
            // column makes the DataRow indexer throw ArgumentException.
            remindersTransaction.Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.Id]);
            remindersTransaction.Version = DbConverter.ToInt32(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.Version]);
            remindersTransaction.Modified = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.Modified]);
            remindersTransaction.ModifiedBy = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.ModifiedBy]);
            remindersTransaction.Created = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.Created]);
            remindersTransaction.CreatedBy = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.CreatedBy]);
            remindersTransaction.Select = DbConverter.ToBool(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.Select]);
            remindersTransaction.GLTrans_Id = DbConverter.ToGuid(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.GLTrans_Id]);
            remindersTransaction.Falling = DbConverter.ToDecimal(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.Falling]);
            remindersTransaction.Due = DbConverter.ToDecimal(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.Due]);
            remindersTransaction.Other = DbConverter.ToDecimal(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.Other]);
            // The six aging amounts use the nullable decimal converter, so each can be null,
            // unlike Falling, Due, Other, Interest and Cost.
            remindersTransaction.DueMore90 = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.DueMore90]);
            remindersTransaction.DueMore60 = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.DueMore60]);
            remindersTransaction.DueMore30 = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.DueMore30]);
            remindersTransaction.DueLess30 = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.DueLess30]);
            remindersTransaction.FallingLess30 = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.FallingLess30]);
            remindersTransaction.FallingMore30 = DbConverter.ToDecimalNullable(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.FallingMore30]);
            remindersTransaction.Interest = DbConverter.ToDecimal(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.Interest]);
            remindersTransaction.Cost = DbConverter.ToDecimal(row[CYTELIO.OM.Accounting.RemindersTransaction.Names.Cost]);
            remindersTransaction.EndBinding();
            return remindersTransaction;
        }
    }
}
