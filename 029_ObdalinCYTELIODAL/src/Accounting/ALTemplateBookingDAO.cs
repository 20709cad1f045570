/*
 * Reads one ALTemplateBooking from a DataRow, passing a null row to the base DAO. Otherwise a new
 * instance is created and BeginBinding(state) is called. Every column keyed by
 * ALTemplateBooking.Names is then converted by DbConverter and assigned, and EndBinding closes the
 * binding before the object is returned.
 */
using System;
using System.Data;
using System.Linq;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class ALTemplateBookingDAO : BaseDAO<ALTemplateBooking>
	{
		protected override ALTemplateBooking GetObject(DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			// Create a new instance
			ALTemplateBooking data = new ALTemplateBooking();

			// Start binding
			data.BeginBinding(state);

			// Read from DB
			data.Id = DbConverter.ToGuid(row[ALTemplateBooking.Names.Id]);
			data.Version = DbConverter.ToInt32(row[ALTemplateBooking.Names.Version]);
			data.Modified = DbConverter.ToDateTimeNullable(row[ALTemplateBooking.Names.Modified]);
			data.ModifiedBy = DbConverter.ToGuid(row[ALTemplateBooking.Names.ModifiedBy]);
			data.Created = DbConverter.ToDateTimeNullable(row[ALTemplateBooking.Names.Created]);
			data.CreatedBy = DbConverter.ToGuid(row[ALTemplateBooking.Names.CreatedBy]);
			data.Folder_Id = DbConverter.ToGuid(row[ALTemplateBooking.Names.Folder_Id]);
			// The link ids to template, GL template booking and currency are read with ToGuid, the
			// same non-nullable converter used for Id.
			data.ALTemplate_Id = DbConverter.ToGuid(row[ALTemplateBooking.Names.ALTemplate_Id]);
			data.GLTemplateBooking_Id = DbConverter.ToGuid(row[ALTemplateBooking.Names.GLTemplateBooking_Id]);
			data.Currency_Id = DbConverter.ToGuid(row[ALTemplateBooking.Names.Currency_Id]);
			data.Amount = DbConverter.ToDecimalNullable(row[ALTemplateBooking.Names.Amount]);
			data.CommentBooking = DbConverter.ToString(row[ALTemplateBooking.Names.CommentBooking]);
			data.CommentBooking2 = DbConverter.ToString(row[ALTemplateBooking.Names.CommentBooking2]);
			data.CommentExternal = DbConverter.ToString(row[ALTemplateBooking.Names.CommentExternal]);
			data.CurrencyAmount = DbConverter.ToDecimalNullable(row[ALTemplateBooking.Names.CurrencyAmount]);
			// IsNegativeBooking is a plain bool, whereas LineOrder below is a nullable int, so an
			// absent line order can be told apart from any number.
			data.IsNegativeBooking = DbConverter.ToBool(row[ALTemplateBooking.Names.IsNegativeBooking]);
			data.LineOrder = DbConverter.ToInt32Nullable(row[ALTemplateBooking.Names.LineOrder]);

			// End Binding
			data.EndBinding();

			return data;
		}
	}
}
