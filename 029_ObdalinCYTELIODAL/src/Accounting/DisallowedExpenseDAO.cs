/*
 * Builds a DisallowedExpense from one DataRow for BaseDAO<DisallowedExpense>. A null row is given
 * back to the base GetObject with the ResultState. A present row yields a new object whose code,
 * name, validity dates, official code, lock and hidden flags and memo are assigned between
 * BeginBinding(state) and EndBinding().
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class DisallowedExpenseDAO : BaseDAO<DisallowedExpense>
    {
        protected override DisallowedExpense GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state); //for the error state
            DisallowedExpense value = new DisallowedExpense();
            value.BeginBinding(state);
            value.Id = DbConverter.ToGuid(row[DisallowedExpense.Names.Id]);
            value.Version = DbConverter.ToInt32(row[DisallowedExpense.Names.Version]);
            value.Modified = DbConverter.ToDateTimeNullable(row[DisallowedExpense.Names.Modified]);
            value.ModifiedBy = DbConverter.ToGuid(row[DisallowedExpense.Names.ModifiedBy]);
            value.Created = DbConverter.ToDateTimeNullable(row[DisallowedExpense.Names.Created]);
            value.CreatedBy = DbConverter.ToGuid(row[DisallowedExpense.Names.CreatedBy]);
            value.Folder_Id = DbConverter.ToGuid(row[DisallowedExpense.Names.Folder_Id]);
            value.Code = DbConverter.ToString(row[DisallowedExpense.Names.Code]);
            value.Name = DbConverter.ToString(row[DisallowedExpense.Names.Name]);
            // ValidFrom is read with the plain date converter and ValidTo with the nullable one,
            // so only the end of the validity range is read as possibly empty.
            value.ValidFrom = DbConverter.ToDateTime(row[DisallowedExpense.Names.ValidFrom]);
            value.ValidTo = DbConverter.ToDateTimeNullable(row[DisallowedExpense.Names.ValidTo]);
            value.OfficialCode = DbConverter.ToString(row[DisallowedExpense.Names.OfficialCode]);
            value.IsLocked = DbConverter.ToBool(row[DisallowedExpense.Names.IsLocked]);
            value.IsHidden = DbConverter.ToBool(row[DisallowedExpense.Names.IsHidden]);
            // MemoType goes through Convert.ToString before ToEnum parses it.
            value.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[DisallowedExpense.Names.MemoType]));
            value.Memo = DbConverter.ToString(row[DisallowedExpense.Names.Memo]);
            value.EndBinding();
            return value;
        }
    }
}
