/*
 * Turns a data row into a Barcode object for BaseDAO, with the same null-row fallback to the base
 * class and the same BeginBinding/EndBinding bracketing as the other DAO classes here.
 */
namespace Obdalin.CYTELIO.DAL.Logistics
{
	using System;
	using Obdalin.CYTELIO.OM;
	using Obdalin.CYTELIO.OM.Logistics;

	public class BarcodeDAO : BaseDAO<Barcode>
	{
		protected override Barcode GetObject(System.Data.DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			Barcode t = new Barcode();
			t.BeginBinding(state);

			t.Id = DbConverter.ToGuid(row[Barcode.Names.Id]);
			t.Version = DbConverter.ToInt32(row[Barcode.Names.Version]);
			t.Modified = DbConverter.ToDateTimeNullable(row[Barcode.Names.Modified]);
			t.ModifiedBy = DbConverter.ToGuid(row[Barcode.Names.ModifiedBy]);
			t.Created = DbConverter.ToDateTimeNullable(row[Barcode.Names.Created]);
			t.CreatedBy = DbConverter.ToGuid(row[Barcode.Names.CreatedBy]);
			t.Folder_Id = DbConverter.ToGuid(row[Barcode.Names.Folder_Id]);
			// Item_Id ties the barcode to an item by Guid. Quantity uses the non-nullable
			// ToDecimal, unlike the nullable quantity bounds in CustomerPriceDiscountDAO.
			t.Item_Id = DbConverter.ToGuid(row[Barcode.Names.Item_Id]);
			t.Code = DbConverter.ToString(row[Barcode.Names.Code]);
			t.Quantity = DbConverter.ToDecimal(row[Barcode.Names.Quantity]);
			t.IsDefault = DbConverter.ToBool(row[Barcode.Names.IsDefault]);
			t.EndBinding();
			return t;
		}
	}
}
