/*
 * Builds a DaysOffAllowance from one row. The new object enters binding with the given state,
 * DbConverter fills it from its columns, and EndBinding releases it. A null row is passed to the
 * base GetObject.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Implémentation de DataAccessObject pour la classe métier DAYSOFFALLOWANCE.
    /// </summary>
    public class DaysOffAllowanceDAO : BaseDAO<DaysOffAllowance>
    {
        protected override DaysOffAllowance GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            DaysOffAllowance obj = new DaysOffAllowance();
            obj.BeginBinding(state);

            // The audit columns come first. Created and Modified go through the nullable date
            // converter, and Id and the user columns go through ToGuid.
            obj.Id = DbConverter.ToGuid(row[DaysOffAllowance.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[DaysOffAllowance.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[DaysOffAllowance.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[DaysOffAllowance.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[DaysOffAllowance.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[DaysOffAllowance.Names.CreatedBy]);
            obj.Code = DbConverter.ToString(row[DaysOffAllowance.Names.Code]);
            obj.Name = DbConverter.ToString(row[DaysOffAllowance.Names.Name]);
            obj.DaysOff_Id = DbConverter.ToGuid(row[DaysOffAllowance.Names.DaysOff_Id]);
            // DaysOffInYear and DaysExtra use the non-nullable decimal converter, so a value such
            // as 2.5 stays a decimal.
            obj.DaysOffInYear = DbConverter.ToDecimal(row[DaysOffAllowance.Names.DaysOffInYear]);
            obj.DaysExtra = DbConverter.ToDecimal(row[DaysOffAllowance.Names.DaysExtra]);
            obj.Memo = DbConverter.ToString(row[DaysOffAllowance.Names.Memo]);
            // MemoType is read as a 16-bit integer and IsOpen as a bool, both before EndBinding.
            obj.MemoType = DbConverter.ToInt16(row[DaysOffAllowance.Names.MemoType]);
            obj.IsOpen = DbConverter.ToBool(row[DaysOffAllowance.Names.IsOpen]);
            obj.EndBinding();

            return obj;
        }
    }
}
