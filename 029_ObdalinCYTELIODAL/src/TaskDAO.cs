/*
 * Builds a Task from one DataRow for BaseDAO<Task>. A null row is passed to the base GetObject.
 * Any other row gives a fresh Task, and binding is opened with the given state. Every column named
 * in Task.Names is then copied through the DbConverter method fitting its property type: Guid for
 * the links, nullable DateTime and TimeSpan for dates and times, and bool, int, string or decimal
 * for the rest. Binding is closed before the object is returned.
 */
using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	///<summary>Class that handles the database interaction related to Tasks.</summary>
	public class TaskDAO : BaseDAO<Task>
	{
        /// <summary>Creates an object with the properties defined in a data row.</summary>
        /// <param name="row">Source data row.</param>
		/// <param name="state">State of the object to be created.</param>
        /// <returns>The created object, or null if row is null.</returns>
        protected override Task GetObject(System.Data.DataRow row, ResultState state)
        {
            // Passing null on keeps the null-row result in one place in the base class, with the
            // state unchanged.
            if (row == null) { return base.GetObject(null, state); }
            
            Task databaseObject = new Task();

            // The object is created with new and bound here, so the state given by the caller is
            // the one the Task carries through the assignments.
            databaseObject.BeginBinding(state);

					// DataRow throws ArgumentException for any name its table does not contain, so
					// the query must return every column listed below.
					databaseObject.Id = DbConverter.ToGuid(row[Task.Names.Id]);
					databaseObject.Version = DbConverter.ToInt32(row[Task.Names.Version]);
					databaseObject.Modified = DbConverter.ToDateTimeNullable(row[Task.Names.Modified]);
					databaseObject.ModifiedBy = DbConverter.ToGuid(row[Task.Names.ModifiedBy]);
					databaseObject.Created = DbConverter.ToDateTimeNullable(row[Task.Names.Created]);
					databaseObject.CreatedBy = DbConverter.ToGuid(row[Task.Names.CreatedBy]);
					// The six For*_Id links are each read with ToGuid.
					databaseObject.ForUser_Id = DbConverter.ToGuid(row[Task.Names.ForUser_Id]);
					databaseObject.ForContact_Id = DbConverter.ToGuid(row[Task.Names.ForContact_Id]);
					databaseObject.ForCustomer_Id = DbConverter.ToGuid(row[Task.Names.ForCustomer_Id]);
					databaseObject.ForSupplier_Id = DbConverter.ToGuid(row[Task.Names.ForSupplier_Id]);
					databaseObject.ForPerson_Id = DbConverter.ToGuid(row[Task.Names.ForPerson_Id]);
					databaseObject.ForProspect_Id = DbConverter.ToGuid(row[Task.Names.ForProspect_Id]);
					databaseObject.Type_Id = DbConverter.ToGuid(row[Task.Names.Type_Id]);
					databaseObject.Category_Id = DbConverter.ToGuid(row[Task.Names.Category_Id]);
					databaseObject.Description = DbConverter.ToString(row[Task.Names.Description]);
					// StartDate, StartTime and DueDate use nullable converters so they can stay
					// empty; EndDate and EndTime further down do the same.
					databaseObject.StartDate = DbConverter.ToDateTimeNullable(row[Task.Names.StartDate]);
					databaseObject.StartTime = DbConverter.ToTimeSpanNullable(row[Task.Names.StartTime]);
					databaseObject.DueDate = DbConverter.ToDateTimeNullable(row[Task.Names.DueDate]);
					databaseObject.Priority_Id = DbConverter.ToGuid(row[Task.Names.Priority_Id]);
					databaseObject.Address_Id = DbConverter.ToGuid(row[Task.Names.Address_Id]);
					// Repeat, IsOpen, IsFirstTask, ToBill and IsTimeTracking are read with ToBool.
					databaseObject.Repeat = DbConverter.ToBool(row[Task.Names.Repeat]);
					databaseObject.Status_Id = DbConverter.ToGuid(row[Task.Names.Status_Id]);
					databaseObject.ForAgent_Id = DbConverter.ToGuid(row[Task.Names.ForAgent_Id]);
					databaseObject.IsOpen = DbConverter.ToBool(row[Task.Names.IsOpen]);
					databaseObject.Ticket_Id = DbConverter.ToGuid(row[Task.Names.Ticket_Id]);
					databaseObject.Opportunity_Id = DbConverter.ToGuid(row[Task.Names.Opportunity_Id]);
					databaseObject.EndDate = DbConverter.ToDateTimeNullable(row[Task.Names.EndDate]);
					databaseObject.EndTime = DbConverter.ToTimeSpanNullable(row[Task.Names.EndTime]);
					databaseObject.AddressType = DbConverter.ToInt32(row[Task.Names.AddressType]);
					databaseObject.ExternalCode = DbConverter.ToString(row[Task.Names.ExternalCode]);
					databaseObject.IsFirstTask = DbConverter.ToBool(row[Task.Names.IsFirstTask]);
					databaseObject.ToBill = DbConverter.ToBool(row[Task.Names.ToBill]);
					databaseObject.DocumentDetail_Id = DbConverter.ToGuid(row[Task.Names.DocumentDetail_Id]);
					// QtyToBill and Duration use the non-nullable decimal converter.
					databaseObject.QtyToBill = DbConverter.ToDecimal(row[Task.Names.QtyToBill]);
					databaseObject.Duration = DbConverter.ToDecimal(row[Task.Names.Duration]);
					databaseObject.IsTimeTracking = DbConverter.ToBool(row[Task.Names.IsTimeTracking]);
            // The assignment list ends here; a new Task column needs its line added before
            // EndBinding.
            databaseObject.EndBinding();
            return databaseObject;
        }
    }
}
