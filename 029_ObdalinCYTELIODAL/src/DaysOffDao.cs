/*
 * Turns one days-off row into a DaysOff object. The object is bound with the given state, each
 * column is copied through DbConverter, and binding ends before the object is returned. A null row
 * is passed to the base GetObject.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Implémentation de DataAccessObject pour la classe métier DAYSOFF.
    /// </summary>
    public class DaysOffDAO : BaseDAO<DaysOff>
    {
        protected override DaysOff GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            DaysOff obj = new DaysOff();
            obj.BeginBinding(state);

            // Id and the user columns use ToGuid, while Modified and Created use the nullable date
            // converter.
            obj.Id = DbConverter.ToGuid(row[DaysOff.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[DaysOff.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[DaysOff.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[DaysOff.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[DaysOff.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[DaysOff.Names.CreatedBy]);
            obj.Code = DbConverter.ToString(row[DaysOff.Names.Code]);
            obj.Name = DbConverter.ToString(row[DaysOff.Names.Name]);
            // There is one bool column per weekday, Monday through Sunday, each read with ToBool
            // into the property of the same name. All seven columns must be present in the row.
            obj.Monday = DbConverter.ToBool(row[DaysOff.Names.Monday]);
            obj.Tuesday = DbConverter.ToBool(row[DaysOff.Names.Tuesday]);
            obj.Wednesday = DbConverter.ToBool(row[DaysOff.Names.Wednesday]);
            obj.Thursday = DbConverter.ToBool(row[DaysOff.Names.Thursday]);
            obj.Friday = DbConverter.ToBool(row[DaysOff.Names.Friday]);
            obj.Saturday = DbConverter.ToBool(row[DaysOff.Names.Saturday]);
            obj.Sunday = DbConverter.ToBool(row[DaysOff.Names.Sunday]);
            obj.Memo = DbConverter.ToString(row[DaysOff.Names.Memo]);
            // MemoType is read as a 16-bit integer, the same as in DaysOffAllowanceDAO.
            obj.MemoType = DbConverter.ToInt16(row[DaysOff.Names.MemoType]);
            obj.IsOpen = DbConverter.ToBool(row[DaysOff.Names.IsOpen]);
            obj.EndBinding();

            return obj;
        }
    }
}
