using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	///<summary>Class that handles the database interaction related to TaskRecurrences.</summary>
	public class TaskRecurrenceDAO : BaseDAO<TaskRecurrence>
	{
        /// <summary>Creates an object with the properties defined in a data row.</summary>
        /// <param name="row">Source data row.</param>
		/// <param name="state">State of the object to be created.</param>
        /// <returns>The created object, or null if row is null.</returns>
        protected override TaskRecurrence GetObject(System.Data.DataRow row, ResultState state)
        {
            // A null row is handed to the base mapper so the empty-row result matches the other
            // DAOs.
            if (row == null) { return base.GetObject(null, state); }
            
            TaskRecurrence databaseObject = new TaskRecurrence();

            // Fields are loaded inside the binding window; an assignment outside it counts as an
            // ordinary property change.
            databaseObject.BeginBinding(state);

					databaseObject.Id = DbConverter.ToGuid(row[TaskRecurrence.Names.Id]);
					databaseObject.Version = DbConverter.ToInt32(row[TaskRecurrence.Names.Version]);
					databaseObject.Modified = DbConverter.ToDateTimeNullable(row[TaskRecurrence.Names.Modified]);
					databaseObject.ModifiedBy = DbConverter.ToGuid(row[TaskRecurrence.Names.ModifiedBy]);
					databaseObject.Created = DbConverter.ToDateTimeNullable(row[TaskRecurrence.Names.Created]);
					databaseObject.CreatedBy = DbConverter.ToGuid(row[TaskRecurrence.Names.CreatedBy]);
					databaseObject.Task_Id = DbConverter.ToGuid(row[TaskRecurrence.Names.Task_Id]);
					// Repeat and RepeatEvery are non-nullable integers here, unlike the nullable
					// RepeatEvery on Reminder.
					databaseObject.Repeat = DbConverter.ToInt32(row[TaskRecurrence.Names.Repeat]);
					databaseObject.RepeatEvery = DbConverter.ToInt32(row[TaskRecurrence.Names.RepeatEvery]);
					// PlanAt and EndDate are nullable, so a recurrence may have no planned time
					// and no end.
					databaseObject.PlanAt = DbConverter.ToDateTimeNullable(row[TaskRecurrence.Names.PlanAt]);
					databaseObject.EndDate = DbConverter.ToDateTimeNullable(row[TaskRecurrence.Names.EndDate]);
            databaseObject.EndBinding();
            return databaseObject;
        }
    }
}
