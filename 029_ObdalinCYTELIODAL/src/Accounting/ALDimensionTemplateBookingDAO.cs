/*
 * Turns one DataRow into an ALDimensionTemplateBooking, deferring to the base DAO when the row is
 * null. Otherwise it creates the object and opens binding with the supplied state. It copies the
 * audit columns, the folder id and the link ids to account, dimension, template booking and parent
 * account, then the typed values, and closes binding.
 */
using System;
using System.Data;
using System.Linq;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class ALDimensionTemplateBookingDAO : BaseDAO<ALDimensionTemplateBooking>
	{
		protected override ALDimensionTemplateBooking GetObject(DataRow row, ResultState state)
		{
			// A null row is not an error here; it is forwarded to BaseDAO.GetObject with the same
			// state.
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			// Create a new instance
			ALDimensionTemplateBooking data = new ALDimensionTemplateBooking();

			// Start binding
			data.BeginBinding(state);

			// Read from DB
			data.Id = DbConverter.ToGuid(row[ALDimensionTemplateBooking.Names.Id]);
			data.Version = DbConverter.ToInt32(row[ALDimensionTemplateBooking.Names.Version]);
			data.Modified = DbConverter.ToDateTimeNullable(row[ALDimensionTemplateBooking.Names.Modified]);
			data.ModifiedBy = DbConverter.ToGuid(row[ALDimensionTemplateBooking.Names.ModifiedBy]);
			data.Created = DbConverter.ToDateTimeNullable(row[ALDimensionTemplateBooking.Names.Created]);
			data.CreatedBy = DbConverter.ToGuid(row[ALDimensionTemplateBooking.Names.CreatedBy]);
			data.Folder_Id = DbConverter.ToGuid(row[ALDimensionTemplateBooking.Names.Folder_Id]);
			data.ALAccount_Id = DbConverter.ToGuid(row[ALDimensionTemplateBooking.Names.ALAccount_Id]);
			data.ALDimension_Id = DbConverter.ToGuid(row[ALDimensionTemplateBooking.Names.ALDimension_Id]);
			data.ALTemplateBooking_Id = DbConverter.ToGuid(row[ALDimensionTemplateBooking.Names.ALTemplateBooking_Id]);
			data.ParentALAccount_Id = DbConverter.ToGuid(row[ALDimensionTemplateBooking.Names.ParentALAccount_Id]);
			// The typed value columns (date, quantity, percentage, amounts, unit) are read with
			// ToDateTimeNullable or ToDecimalNullable, and ALString with ToString, so the object
			// can carry an absent value for each of them.
			data.ALDate = DbConverter.ToDateTimeNullable(row[ALDimensionTemplateBooking.Names.ALDate]);
			data.ALQuantity = DbConverter.ToDecimalNullable(row[ALDimensionTemplateBooking.Names.ALQuantity]);
			data.Percentage = DbConverter.ToDecimalNullable(row[ALDimensionTemplateBooking.Names.Percentage]);
			data.ALString = DbConverter.ToString(row[ALDimensionTemplateBooking.Names.ALString]);
			data.Amount = DbConverter.ToDecimalNullable(row[ALDimensionTemplateBooking.Names.Amount]);
			data.CurrencyAmount = DbConverter.ToDecimalNullable(row[ALDimensionTemplateBooking.Names.CurrencyAmount]);
			data.Unit = DbConverter.ToDecimalNullable(row[ALDimensionTemplateBooking.Names.Unit]);

			// End Binding
			data.EndBinding();

			return data;
		}
	}
}
