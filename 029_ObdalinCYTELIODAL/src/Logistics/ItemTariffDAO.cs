/*
 * Builds an ItemTariff from one DataRow for the generic BaseDAO<ItemTariff>. GetObject returns the
 * base result for a null row. Otherwise it creates a new object, opens binding with the given
 * ResultState, copies every tariff column by its ItemTariff.Names constant through a DbConverter
 * call fitting the property's type, and closes binding before returning it. The method holds no
 * state, so each call yields an independent object.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class ItemTariffDAO : BaseDAO<ItemTariff>
    {
        protected override ItemTariff GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(row, state);

            ItemTariff obj = new ItemTariff();
            obj.BeginBinding(state);
            
            obj.Id = DbConverter.ToGuid(row[ItemTariff.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[ItemTariff.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[ItemTariff.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[ItemTariff.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[ItemTariff.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[ItemTariff.Names.CreatedBy]);
            obj.Folder_Id = DbConverter.ToGuid(row[ItemTariff.Names.Folder_Id]);
            obj.Tariff_Id = DbConverter.ToGuid(row[ItemTariff.Names.Tariff_Id]);
            obj.Item_Id = DbConverter.ToGuid(row[ItemTariff.Names.Item_Id]);
            // Item_Id and Item2_Id are two separate columns read the same way; they are neither
            // merged nor compared here.
            obj.Item2_Id = DbConverter.ToGuid(row[ItemTariff.Names.Item2_Id]);
            // ComputedPriceMethod is read as a 16-bit integer rather than an enum, so the stored
            // number reaches the object as it is; NumberOfSaleQtyFromTo is read the same way.
            obj.ComputedPriceMethod = DbConverter.ToInt16(row[ItemTariff.Names.ComputedPriceMethod]);
            obj.QuantityFrom = DbConverter.ToDecimalNullable(row[ItemTariff.Names.QuantityFrom]);
            obj.QuantityTo = DbConverter.ToDecimalNullable(row[ItemTariff.Names.QuantityTo]);
            obj.PriceCoef = DbConverter.ToDecimal(row[ItemTariff.Names.PriceCoef]);
            obj.MarginRate = DbConverter.ToDecimal(row[ItemTariff.Names.MarginRate]);
            obj.Price = DbConverter.ToDecimalNullable(row[ItemTariff.Names.Price]);
            obj.RetailPriceCoef = DbConverter.ToDecimalNullable(row[ItemTariff.Names.RetailPriceCoef]);
            obj.RetailPrice = DbConverter.ToDecimalNullable(row[ItemTariff.Names.RetailPrice]);
            // The Next and Promo date and price columns all use nullable converters and are read
            // one by one; nothing here ties PromoValidFrom to PromoValidTo or NextDate to
            // NextPrice.
            obj.NextDate = DbConverter.ToDateTimeNullable(row[ItemTariff.Names.NextDate]);
            obj.NextPrice = DbConverter.ToDecimalNullable(row[ItemTariff.Names.NextPrice]);
            obj.NextRetailPrice = DbConverter.ToDecimalNullable(row[ItemTariff.Names.NextRetailPrice]);
            obj.PromoValidFrom = DbConverter.ToDateTimeNullable(row[ItemTariff.Names.PromoValidFrom]);
            obj.PromoValidTo = DbConverter.ToDateTimeNullable(row[ItemTariff.Names.PromoValidTo]);
            obj.PromoPrice = DbConverter.ToDecimalNullable(row[ItemTariff.Names.PromoPrice]);
            obj.PromoRetailPrice = DbConverter.ToDecimalNullable(row[ItemTariff.Names.PromoRetailPrice]);
            // PromoType is the only enum in this row: its value is converted to text first and
            // then parsed by DbConverter.ToEnum<PromoType>.
            obj.PromoType = DbConverter.ToEnum<PromoType>(Convert.ToString(row[ItemTariff.Names.PromoType]));
            obj.PromoFreeItemQuantity = DbConverter.ToDecimalNullable(row[ItemTariff.Names.PromoFreeItemQuantity]);
            obj.NumberOfSaleQtyFromTo = DbConverter.ToInt16(row[ItemTariff.Names.NumberOfSaleQtyFromTo]);

            obj.EndBinding();
            return obj;
        }
    }
}
