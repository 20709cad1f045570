/*
 * Maps one DataRow to an OM.Tracking for BaseDAO, reading each column by the name in
 * OM.Tracking.Names and converting it with the matching DbConverter method.
 */
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
	public class TrackingDAO : BaseDAO<OM.Tracking>
	{
		protected override OM.Tracking GetObject(DataRow row, OM.ResultState state)
		{
			// A null row goes to the base GetObject with the same state.
			if (row == null) return base.GetObject(null, state);

			OM.Tracking result = new OM.Tracking();
			// Assignments stay between BeginBinding and EndBinding; every named column must exist
			// in the row, as a DataRow throws on an unknown column.
			result.BeginBinding(state);
			result.Id = DbConverter.ToGuid(row[OM.Tracking.Names.Id]);
			result.Version = DbConverter.ToInt32(row[OM.Tracking.Names.Version]);
			result.Modified = DbConverter.ToDateTimeNullable(row[OM.Tracking.Names.Modified]);
			result.ModifiedBy = DbConverter.ToGuid(row[OM.Tracking.Names.ModifiedBy]);
			result.Created = DbConverter.ToDateTimeNullable(row[OM.Tracking.Names.Created]);
			result.CreatedBy = DbConverter.ToGuid(row[OM.Tracking.Names.CreatedBy]);
			result.Task_Id = DbConverter.ToGuid(row[OM.Tracking.Names.Task_Id]);
			result.TaskStatus_Id = DbConverter.ToGuid(row[OM.Tracking.Names.TaskStatus_Id]);
			result.Description = DbConverter.ToString(row[OM.Tracking.Names.Description]);
			result.StartDate = DbConverter.ToDateTimeNullable(row[OM.Tracking.Names.StartDate]);
			result.EndDate = DbConverter.ToDateTimeNullable(row[OM.Tracking.Names.EndDate]);
			// Times of day are read as nullable TimeSpan values, while StartDate and EndDate use
			// nullable DateTime.
			result.StartTime = DbConverter.ToTimeSpanNullable(row[OM.Tracking.Names.StartTime]);
			result.EndTime = DbConverter.ToTimeSpanNullable(row[OM.Tracking.Names.EndTime]);
			result.Reason_Id = DbConverter.ToGuid(row[OM.Tracking.Names.Reason_Id]);
			result.EstimateType = DbConverter.ToInt32(row[OM.Tracking.Names.EstimateType]);
			// EstimateValue is read as a 64-bit value and QuantityToBill below as a decimal; each
			// converter must match its property's type.
			result.EstimateValue = DbConverter.ToInt64(row[OM.Tracking.Names.EstimateValue]);
			result.Assignee_Id = DbConverter.ToGuid(row[OM.Tracking.Names.Assignee_Id]);
			result.Index = DbConverter.ToInt32(row[OM.Tracking.Names.Index]);
			result.ToBill = DbConverter.ToBool(row[OM.Tracking.Names.ToBill]);
			result.QuantityToBill = DbConverter.ToDecimal(row[OM.Tracking.Names.QuantityToBill]);
			result.EndBinding();
			return result;
		}
	}
}
