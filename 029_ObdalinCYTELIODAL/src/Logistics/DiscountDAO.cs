/*
 * Maps a row to a Discount for BaseDAO. A Discount pairs a customer discount category with an item
 * discount category and holds a base rate plus an optional promotional rate with its validity
 * dates. A null row goes to the base class; otherwise fields are set between BeginBinding and
 * EndBinding.
 */
namespace Obdalin.CYTELIO.DAL.Logistics
{
	using System;
	using Obdalin.CYTELIO.OM;

	using Obdalin.CYTELIO.OM.Logistics;

	
	
	public class DiscountDAO : BaseDAO<Discount>
	{
		protected override Discount GetObject(System.Data.DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			Discount t = new Discount();
			t.BeginBinding(state);

			t.Id = DbConverter.ToGuid(row[Discount.Names.Id]);
			t.Version = DbConverter.ToInt32(row[Discount.Names.Version]);
			t.Modified = DbConverter.ToDateTimeNullable(row[Discount.Names.Modified]);
			t.ModifiedBy = DbConverter.ToGuid(row[Discount.Names.ModifiedBy]);
			t.Created = DbConverter.ToDateTimeNullable(row[Discount.Names.Created]);
			t.CreatedBy = DbConverter.ToGuid(row[Discount.Names.CreatedBy]);
			t.Folder_Id = DbConverter.ToGuid(row[Discount.Names.Folder_Id]);
			t.CustomerDiscountCategory_Id = DbConverter.ToGuid(row[Discount.Names.CustomerDiscountCategory_Id]);
			t.ItemDiscountCategory_Id = DbConverter.ToGuid(row[Discount.Names.ItemDiscountCategory_Id]);
			// Rate uses the non-nullable ToDecimal, so every Discount carries a base rate.
			// PromoRate below is nullable and, like the promo dates, can be absent.
			t.Rate = DbConverter.ToDecimal(row[Discount.Names.Rate]);
			t.PromoValidFrom = DbConverter.ToDateTimeNullable(row[Discount.Names.PromoValidFrom]);
			t.PromoValidTo = DbConverter.ToDateTimeNullable(row[Discount.Names.PromoValidTo]);
			t.PromoRate = DbConverter.ToDecimalNullable(row[Discount.Names.PromoRate]);
			t.EndBinding();
			return t;
		}
	}
}
