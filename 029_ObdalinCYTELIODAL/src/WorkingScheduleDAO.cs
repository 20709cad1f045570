/*
 * Turns one DataRow into an OM.WorkingSchedule for BaseDAO, reading each column by the name in
 * OM.WorkingSchedule.Names and converting it through DbConverter to the property's type.
 */
using System;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
	public class WorkingScheduleDAO : BaseDAO<OM.WorkingSchedule>
	{
		protected override OM.WorkingSchedule GetObject(DataRow row, OM.ResultState state)
		{
			// A null row goes to the base GetObject with the same state rather than producing a
			// blank object.
			if (row == null) return base.GetObject(null, state);

			OM.WorkingSchedule result = new OM.WorkingSchedule();
			// Every assignment sits between BeginBinding and EndBinding; new columns belong inside
			// that bracket.
			result.BeginBinding(state);
			// Each named column must exist in the row, since indexing a DataRow by an unknown
			// column name throws.
			result.Id = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.Id]);
			result.Version = DbConverter.ToInt32(row[OM.WorkingSchedule.Names.Version]);
			result.Modified = DbConverter.ToDateTimeNullable(row[OM.WorkingSchedule.Names.Modified]);
			result.ModifiedBy = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.ModifiedBy]);
			result.Created = DbConverter.ToDateTimeNullable(row[OM.WorkingSchedule.Names.Created]);
			result.CreatedBy = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.CreatedBy]);
			// The six For*_Id references are read the same way, each converted with ToGuid.
			result.ForUser_Id = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.ForUser_Id]);
			result.ForContact_Id = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.ForContact_Id]);
			result.ForCustomer_Id = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.ForCustomer_Id]);
			result.ForSupplier_Id = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.ForSupplier_Id]);
			result.ForPerson_Id = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.ForPerson_Id]);
			result.ForProspect_Id = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.ForProspect_Id]);
			result.Order = DbConverter.ToInt32(row[OM.WorkingSchedule.Names.Order]);
			result.Department_Id = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.Department_Id]);
			result.Position_Id = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.Position_Id]);
			result.MaritalStatus_Id = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.MaritalStatus_Id]);
			result.SocialNumber = DbConverter.ToString(row[OM.WorkingSchedule.Names.SocialNumber]);
			// Dates here are read as nullable DateTime, and TimeStart and TimeEnd below as
			// nullable TimeSpan.
			result.SocialIssuedDate = DbConverter.ToDateTimeNullable(row[OM.WorkingSchedule.Names.SocialIssuedDate]);
			result.HealthInsuranceNumber = DbConverter.ToString(row[OM.WorkingSchedule.Names.HealthInsuranceNumber]);
			result.HealthIssuedDate = DbConverter.ToDateTimeNullable(row[OM.WorkingSchedule.Names.HealthIssuedDate]);
			result.DateStart = DbConverter.ToDateTimeNullable(row[OM.WorkingSchedule.Names.DateStart]);
			result.DateEnd = DbConverter.ToDateTimeNullable(row[OM.WorkingSchedule.Names.DateEnd]);
			result.TimeStart = DbConverter.ToTimeSpanNullable(row[OM.WorkingSchedule.Names.TimeStart]);
			result.TimeEnd = DbConverter.ToTimeSpanNullable(row[OM.WorkingSchedule.Names.TimeEnd]);
			// HealhthStatus_Id is spelled this way in both the property and the Names member it
			// reads, so renaming one means renaming the other.
			result.HealhthStatus_Id = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.HealhthStatus_Id]);
			result.HealthIssuedPlace_Id = DbConverter.ToGuid(row[OM.WorkingSchedule.Names.HealthIssuedPlace_Id]);
			result.EndBinding();
			return result;
		}
	}
}
