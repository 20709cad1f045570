/*
 * Builds OM.Ticket objects from DataRows for BaseDAO and registers Number as the ticket column
 * handled by auto-increment.
 */
using System.Collections.Generic;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
	public class TicketDAO : BaseDAO<OM.Ticket>
	{
		public TicketDAO()
		{
			// AutoIncrementDb is replaced with a one-entry list that pairs the OM.Ticket type with
			// its Number column name.
			this.AutoIncrementDb = new List<AutoIncrement>
			{
				new AutoIncrement(typeof(OM.Ticket), OM.Ticket.Names.Number)
			};
		}

		protected override OM.Ticket GetObject(DataRow row, OM.ResultState state)
		{
			// A null row is handed to the base GetObject with the same state.
			if (row == null) return base.GetObject(null, state);

			OM.Ticket result = new OM.Ticket();
			result.BeginBinding(state);
			// Column names come from OM.Ticket.Names, and every one must be present in the row,
			// since a DataRow throws on an unknown column.
			result.Id = DbConverter.ToGuid(row[OM.Ticket.Names.Id]);
			result.Version = DbConverter.ToInt32(row[OM.Ticket.Names.Version]);
			result.Modified = DbConverter.ToDateTimeNullable(row[OM.Ticket.Names.Modified]);
			result.ModifiedBy = DbConverter.ToGuid(row[OM.Ticket.Names.ModifiedBy]);
			result.Created = DbConverter.ToDateTimeNullable(row[OM.Ticket.Names.Created]);
			result.CreatedBy = DbConverter.ToGuid(row[OM.Ticket.Names.CreatedBy]);
			result.Type_Id = DbConverter.ToGuid(row[OM.Ticket.Names.Type_Id]);
			result.Name = DbConverter.ToString(row[OM.Ticket.Names.Name]);
			result.Description = DbConverter.ToString(row[OM.Ticket.Names.Description]);
			result.Date = DbConverter.ToDateTimeNullable(row[OM.Ticket.Names.Date]);
			result.Priority_Id = DbConverter.ToGuid(row[OM.Ticket.Names.Priority_Id]);
			result.Status_Id = DbConverter.ToGuid(row[OM.Ticket.Names.Status_Id]);
			result.IsOpen = DbConverter.ToBool(row[OM.Ticket.Names.IsOpen]);
			result.Opportunity_Id = DbConverter.ToGuid(row[OM.Ticket.Names.Opportunity_Id]);
			// Number is read with ToInt64, wider than the ToInt32 used for Version.
			result.Number = DbConverter.ToInt64(row[OM.Ticket.Names.Number]);
			result.EndBinding();
			return result;
		}
	}
}
