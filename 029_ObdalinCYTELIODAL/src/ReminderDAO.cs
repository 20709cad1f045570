/*
 * Builds a Reminder from one DataRow for BaseDAO<Reminder>. A null row goes to the base
 * implementation. Otherwise a new Reminder is created, binding is opened with the caller's state,
 * and each column is copied through a DbConverter method that matches its property type. Binding
 * is then closed and the object returned.
 */
using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	///<summary>Class that handles the database interaction related to Reminders.</summary>
	public class ReminderDAO : BaseDAO<Reminder>
	{
        /// <summary>Creates an object with the properties defined in a data row.</summary>
        /// <param name="row">Source data row.</param>
		/// <param name="state">State of the object to be created.</param>
        /// <returns>The created object, or null if row is null.</returns>
        protected override Reminder GetObject(System.Data.DataRow row, ResultState state)
        {
            // A null row is never read here; the base class decides the result for it, using the
            // same state.
            if (row == null) { return base.GetObject(null, state); }
            
            Reminder databaseObject = new Reminder();

            // This call is the only place the state reaches the object, and every assignment below
            // falls between it and EndBinding.
            databaseObject.BeginBinding(state);

					// Columns are found by the names in Reminder.Names. DataRow throws
					// ArgumentException when its table lacks a named column, so the query must
					// select all of them.
					databaseObject.Id = DbConverter.ToGuid(row[Reminder.Names.Id]);
					databaseObject.Version = DbConverter.ToInt32(row[Reminder.Names.Version]);
					// Columns read with the nullable converters can leave their property empty;
					// Version, Frequency, End and the two flags use plain converters instead.
					databaseObject.Modified = DbConverter.ToDateTimeNullable(row[Reminder.Names.Modified]);
					databaseObject.ModifiedBy = DbConverter.ToGuid(row[Reminder.Names.ModifiedBy]);
					databaseObject.Created = DbConverter.ToDateTimeNullable(row[Reminder.Names.Created]);
					databaseObject.CreatedBy = DbConverter.ToGuid(row[Reminder.Names.CreatedBy]);
					databaseObject.Description = DbConverter.ToString(row[Reminder.Names.Description]);
					databaseObject.ReminderDate = DbConverter.ToDateTimeNullable(row[Reminder.Names.ReminderDate]);
					databaseObject.Address_Id = DbConverter.ToGuid(row[Reminder.Names.Address_Id]);
					databaseObject.Frequency = DbConverter.ToInt32(row[Reminder.Names.Frequency]);
					databaseObject.RepeatEvery = DbConverter.ToInt32Nullable(row[Reminder.Names.RepeatEvery]);
					databaseObject.RepeatDay = DbConverter.ToString(row[Reminder.Names.RepeatDay]);
					databaseObject.RepeatOrder = DbConverter.ToInt32Nullable(row[Reminder.Names.RepeatOrder]);
					databaseObject.RepeatMonth = DbConverter.ToString(row[Reminder.Names.RepeatMonth]);
					databaseObject.RepeatDate = DbConverter.ToString(row[Reminder.Names.RepeatDate]);
					databaseObject.Priority_Id = DbConverter.ToGuid(row[Reminder.Names.Priority_Id]);
					databaseObject.Note = DbConverter.ToString(row[Reminder.Names.Note]);
					databaseObject.Delay = DbConverter.ToDecimal(row[Reminder.Names.Delay]);
					databaseObject.ReminderTime = DbConverter.ToTimeSpanNullable(row[Reminder.Names.ReminderTime]);
					databaseObject.RepeatEndDate = DbConverter.ToDateTimeNullable(row[Reminder.Names.RepeatEndDate]);
					databaseObject.End = DbConverter.ToInt32(row[Reminder.Names.End]);
					databaseObject.IsClosed = DbConverter.ToBool(row[Reminder.Names.IsClosed]);
					databaseObject.IsIgnored = DbConverter.ToBool(row[Reminder.Names.IsIgnored]);
            // A new column needs its assignment placed above this call.
            databaseObject.EndBinding();
            return databaseObject;
        }
    }
}
