/*
 * Turns one database row into a GLTemplateBooking entity, while BaseDAO<GLTemplateBooking>
 * supplies the rest of the data-access work. GetObject reads each column through the names in
 * GLTemplateBooking.Names and assigns it between BeginBinding(state) and EndBinding. A null row
 * goes back to the base implementation.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class GLTemplateBookingDAO : BaseDAO<GLTemplateBooking>
	{
		 /// <summary>
		 /// The mapping reads the references to template, VAT, currency, account, supplier,
		 /// customer, deductibility rate and another GLTemplateBooking_Id column as Guids. Amount,
		 /// VatBaseAmount and VatTaxAmount use the non-nullable decimal converter. Their currency
		 /// counterparts are nullable, so a booking without currency figures keeps null in those
		 /// three properties.
		 /// </summary>
		 protected override GLTemplateBooking GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);
        	GLTemplateBooking obj = new GLTemplateBooking();
        	obj.BeginBinding(state);
        	obj.Id = DbConverter.ToGuid(row[GLTemplateBooking.Names.Id]);
			obj.Version = DbConverter.ToInt32(row[GLTemplateBooking.Names.Version]);
			obj.Modified = DbConverter.ToDateTimeNullable(row[GLTemplateBooking.Names.Modified]);
			obj.ModifiedBy = DbConverter.ToGuid(row[GLTemplateBooking.Names.ModifiedBy]);
			obj.Created = DbConverter.ToDateTimeNullable(row[GLTemplateBooking.Names.Created]);
			obj.CreatedBy = DbConverter.ToGuid(row[GLTemplateBooking.Names.CreatedBy]);
			obj.Folder_Id = DbConverter.ToGuid(row[GLTemplateBooking.Names.Folder_Id]);
			obj.GLTemplate_Id = DbConverter.ToGuid(row[GLTemplateBooking.Names.GLTemplate_Id]);
			obj.Vat_Id = DbConverter.ToGuid(row[GLTemplateBooking.Names.Vat_Id]);
			obj.Currency_Id = DbConverter.ToGuid(row[GLTemplateBooking.Names.Currency_Id]);
			obj.GLAccount_Id = DbConverter.ToGuid(row[GLTemplateBooking.Names.GLAccount_Id]);
			obj.Supplier_Id = DbConverter.ToGuid(row[GLTemplateBooking.Names.Supplier_Id]);
			obj.Customer_Id = DbConverter.ToGuid(row[GLTemplateBooking.Names.Customer_Id]);
			obj.GLTemplateBooking_Id = DbConverter.ToGuid(row[GLTemplateBooking.Names.GLTemplateBooking_Id]);
			obj.Amount = DbConverter.ToDecimal(row[GLTemplateBooking.Names.Amount]);
			obj.VatBaseAmount = DbConverter.ToDecimal(row[GLTemplateBooking.Names.VatBaseAmount]);
			obj.VatTaxAmount = DbConverter.ToDecimal(row[GLTemplateBooking.Names.VatTaxAmount]);
			obj.CurrencyAmount = DbConverter.ToDecimalNullable(row[GLTemplateBooking.Names.CurrencyAmount]);
			obj.CurrencyVatBaseAmount = DbConverter.ToDecimalNullable(row[GLTemplateBooking.Names.CurrencyVatBaseAmount]);
			obj.CurrencyVatTaxAmount = DbConverter.ToDecimalNullable(row[GLTemplateBooking.Names.CurrencyVatTaxAmount]);
			// IsNegativeBooking, LineOrder and the VAT flags are plain values with no null state.
			// Whatever ToBool and ToInt32 do with an empty column is what these properties get.
			obj.IsNegativeBooking = DbConverter.ToBool(row[GLTemplateBooking.Names.IsNegativeBooking]);
			obj.CommentBooking = DbConverter.ToString(row[GLTemplateBooking.Names.CommentBooking]);
			obj.CommentBooking2 = DbConverter.ToString(row[GLTemplateBooking.Names.CommentBooking2]);
			obj.CommentExternal = DbConverter.ToString(row[GLTemplateBooking.Names.CommentExternal]);
			obj.LineOrder = DbConverter.ToInt32(row[GLTemplateBooking.Names.LineOrder]);
			obj.IsVatInputByUser = DbConverter.ToBool(row[GLTemplateBooking.Names.IsVatInputByUser]);
			obj.IsVatAllocation = DbConverter.ToBool(row[GLTemplateBooking.Names.IsVatAllocation]);
			obj.DeductibilityRate_Id = DbConverter.ToGuid(row[GLTemplateBooking.Names.DeductibilityRate_Id]);
			obj.Reference = DbConverter.ToString(row[GLTemplateBooking.Names.Reference]);
            obj.EndBinding();
            return obj;
		}
		
		#region FillListMethods
		
		#endregion
	}
}
