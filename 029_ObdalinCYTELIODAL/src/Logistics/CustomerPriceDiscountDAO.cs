/*
 * Builds a CustomerPriceDiscount from a data row for BaseDAO, linking a customer and an item by
 * Guid. It reads a quantity range, regular and promotional prices and rates, and a promotion date
 * window. A null row goes to the base class; otherwise every column is copied into a new object
 * between BeginBinding and EndBinding. Most values after the two links use nullable converters, so
 * each of them can be left without a value on its own.
 */
namespace Obdalin.CYTELIO.DAL.Logistics
{
	using System;
	using Obdalin.CYTELIO.OM;

	using Obdalin.CYTELIO.OM.Logistics;

	
	
	public class CustomerPriceDiscountDAO : BaseDAO<CustomerPriceDiscount>
	{
		protected override CustomerPriceDiscount GetObject(System.Data.DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			CustomerPriceDiscount t = new CustomerPriceDiscount();
			t.BeginBinding(state);

			t.Id = DbConverter.ToGuid(row[CustomerPriceDiscount.Names.Id]);
			t.Version = DbConverter.ToInt32(row[CustomerPriceDiscount.Names.Version]);
			t.Modified = DbConverter.ToDateTimeNullable(row[CustomerPriceDiscount.Names.Modified]);
			t.ModifiedBy = DbConverter.ToGuid(row[CustomerPriceDiscount.Names.ModifiedBy]);
			t.Created = DbConverter.ToDateTimeNullable(row[CustomerPriceDiscount.Names.Created]);
			t.CreatedBy = DbConverter.ToGuid(row[CustomerPriceDiscount.Names.CreatedBy]);
			t.Folder_Id = DbConverter.ToGuid(row[CustomerPriceDiscount.Names.Folder_Id]);
			t.Customer_Id = DbConverter.ToGuid(row[CustomerPriceDiscount.Names.Customer_Id]);
			t.Item_Id = DbConverter.ToGuid(row[CustomerPriceDiscount.Names.Item_Id]);
			// QuantityFrom and QuantityTo are both decimal?, so a range can have only a lower
			// bound, only an upper bound, or neither.
			t.QuantityFrom = DbConverter.ToDecimalNullable(row[CustomerPriceDiscount.Names.QuantityFrom]);
			t.QuantityTo = DbConverter.ToDecimalNullable(row[CustomerPriceDiscount.Names.QuantityTo]);
			t.UnitPrice = DbConverter.ToDecimalNullable(row[CustomerPriceDiscount.Names.UnitPrice]);
			t.RetailPrice = DbConverter.ToDecimalNullable(row[CustomerPriceDiscount.Names.RetailPrice]);
			t.DiscountRate = DbConverter.ToDecimalNullable(row[CustomerPriceDiscount.Names.DiscountRate]);
			// PromoValidFrom and PromoValidTo frame the promotion that the Promo* prices and rate
			// below belong to. Both are nullable, so either end of the window can be absent.
			t.PromoValidFrom = DbConverter.ToDateTimeNullable(row[CustomerPriceDiscount.Names.PromoValidFrom]);
			t.PromoValidTo = DbConverter.ToDateTimeNullable(row[CustomerPriceDiscount.Names.PromoValidTo]);
			t.PromoDiscountRate = DbConverter.ToDecimalNullable(row[CustomerPriceDiscount.Names.PromoDiscountRate]);
			t.PromoRetailPrice = DbConverter.ToDecimalNullable(row[CustomerPriceDiscount.Names.PromoRetailPrice]);
			t.PromoUnitPrice = DbConverter.ToDecimalNullable(row[CustomerPriceDiscount.Names.PromoUnitPrice]);
			// IsStandardDiscount is the only non-nullable value read after Item_Id, converted with
			// ToBool rather than a nullable variant.
			t.IsStandardDiscount = DbConverter.ToBool(row[CustomerPriceDiscount.Names.IsStandardDiscount]);
			t.EndBinding();
			return t;
		}
	}
}
