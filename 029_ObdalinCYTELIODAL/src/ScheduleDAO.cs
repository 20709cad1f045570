using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	///<summary>Class that handles the database interaction related to Schedules.</summary>
	public class ScheduleDAO : BaseDAO<Schedule>
	{
        /// <summary>Creates an object with the properties defined in a data row.</summary>
        /// <param name="row">Source data row.</param>
		/// <param name="state">State of the object to be created.</param>
        /// <returns>The created object, or null if row is null.</returns>
        protected override Schedule GetObject(System.Data.DataRow row, ResultState state)
        {
            // A null row is handed to the base mapper so the empty-row result matches the other
            // DAOs.
            if (row == null) { return base.GetObject(null, state); }
            
            Schedule databaseObject = new Schedule();

            // Fields are loaded inside the binding window; an assignment outside it counts as an
            // ordinary property change.
            databaseObject.BeginBinding(state);

					databaseObject.Id = DbConverter.ToGuid(row[Schedule.Names.Id]);
					databaseObject.Version = DbConverter.ToInt32(row[Schedule.Names.Version]);
					databaseObject.Modified = DbConverter.ToDateTimeNullable(row[Schedule.Names.Modified]);
					databaseObject.ModifiedBy = DbConverter.ToGuid(row[Schedule.Names.ModifiedBy]);
					databaseObject.Created = DbConverter.ToDateTimeNullable(row[Schedule.Names.Created]);
					databaseObject.CreatedBy = DbConverter.ToGuid(row[Schedule.Names.CreatedBy]);
					databaseObject.Code = DbConverter.ToString(row[Schedule.Names.Code]);
					databaseObject.Name = DbConverter.ToString(row[Schedule.Names.Name]);
					// All four schedule times are nullable, so a schedule may have no hours or no
					// break at all.
					databaseObject.StartTime = DbConverter.ToTimeSpanNullable(row[Schedule.Names.StartTime]);
					databaseObject.EndTime = DbConverter.ToTimeSpanNullable(row[Schedule.Names.EndTime]);
					databaseObject.StartBreakTime = DbConverter.ToTimeSpanNullable(row[Schedule.Names.StartBreakTime]);
					databaseObject.EndBreakTime = DbConverter.ToTimeSpanNullable(row[Schedule.Names.EndBreakTime]);
					databaseObject.Coefficient = DbConverter.ToDecimal(row[Schedule.Names.Coefficient]);
					databaseObject.Memo = DbConverter.ToString(row[Schedule.Names.Memo]);
					// MemoType is read as a 16-bit value; a property of a different width needs a
					// different converter here.
					databaseObject.MemoType = DbConverter.ToInt16(row[Schedule.Names.MemoType]);
					databaseObject.IsOpen = DbConverter.ToBool(row[Schedule.Names.IsOpen]);
            databaseObject.EndBinding();
            return databaseObject;
        }
    }
}
