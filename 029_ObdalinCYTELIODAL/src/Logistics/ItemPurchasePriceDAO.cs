/*
 * Turns one DataRow of a purchase-price query into an ItemPurchasePrice object for the generic
 * BaseDAO<ItemPurchasePrice>. GetObject is the only override. It hands a null row back to the base
 * implementation. Otherwise it builds a new object, opens binding with the caller's ResultState,
 * copies each column through a DbConverter call that fits the property's type, and closes binding
 * before returning. Columns are found by the name constants on ItemPurchasePrice.Names, and the
 * DAO keeps no state of its own between calls.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class ItemPurchasePriceDAO : BaseDAO<ItemPurchasePrice>
    {
        /// <summary>
        /// Each column is read through DataRow's string indexer, which throws when the row's table
        /// has no such column, so any query feeding this method must return every name used below.
        /// </summary>
        protected override ItemPurchasePrice GetObject(DataRow row, ResultState state)
        {
            // A null row is not mapped here; whatever the base class returns for it is passed
            // through unchanged.
            if (row == null) return base.GetObject(row, state);

            ItemPurchasePrice obj = new ItemPurchasePrice();
            // All property assignments sit between BeginBinding and EndBinding, using the same
            // state the caller passed in; any new column assignment belongs inside this bracket.
            obj.BeginBinding(state);
            
            obj.Id = DbConverter.ToGuid(row[ItemPurchasePrice.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[ItemPurchasePrice.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[ItemPurchasePrice.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[ItemPurchasePrice.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[ItemPurchasePrice.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[ItemPurchasePrice.Names.CreatedBy]);
            obj.Folder_Id = DbConverter.ToGuid(row[ItemPurchasePrice.Names.Folder_Id]);
            obj.Item_Id = DbConverter.ToGuid(row[ItemPurchasePrice.Names.Item_Id]);
            obj.Supplier_Id = DbConverter.ToGuid(row[ItemPurchasePrice.Names.Supplier_Id]);
            obj.ItemUnit_Id = DbConverter.ToGuid(row[ItemPurchasePrice.Names.ItemUnit_Id]);
            // QuantityFrom, QuantityTo, Price and the two order quantities use nullable decimal
            // converters, while DiscountRate, Cost, the coefficient, TaxRate and ShippingCost use
            // the plain one. A property can only switch converter together with its declared type.
            obj.QuantityFrom = DbConverter.ToDecimalNullable(row[ItemPurchasePrice.Names.QuantityFrom]);
            obj.QuantityTo = DbConverter.ToDecimalNullable(row[ItemPurchasePrice.Names.QuantityTo]);
            obj.SupplierReference = DbConverter.ToString(row[ItemPurchasePrice.Names.SupplierReference]);
            obj.SupplierName = DbConverter.ToString(row[ItemPurchasePrice.Names.SupplierName]);
            obj.SupplierDescription = DbConverter.ToString(row[ItemPurchasePrice.Names.SupplierDescription]);
            obj.DeliveryDelay = DbConverter.ToInt32(row[ItemPurchasePrice.Names.DeliveryDelay]);
            obj.Price = DbConverter.ToDecimalNullable(row[ItemPurchasePrice.Names.Price]);
            obj.DiscountRate = DbConverter.ToDecimal(row[ItemPurchasePrice.Names.DiscountRate]);
            obj.Cost = DbConverter.ToDecimal(row[ItemPurchasePrice.Names.Cost]);
            // CostCompute is first turned into text with Convert.ToString and then parsed into the
            // CostCompute enum by DbConverter.ToEnum.
            obj.CostCompute = DbConverter.ToEnum<CostCompute>(Convert.ToString(row[ItemPurchasePrice.Names.CostCompute]));
            obj.CoefPurchase2StockQuantity = DbConverter.ToDecimal(row[ItemPurchasePrice.Names.CoefPurchase2StockQuantity]);
            obj.IsDefault = DbConverter.ToBool(row[ItemPurchasePrice.Names.IsDefault]);
            obj.Index = DbConverter.ToInt32(row[ItemPurchasePrice.Names.Index]);
            obj.OrderMinimumQuantity = DbConverter.ToDecimalNullable(row[ItemPurchasePrice.Names.OrderMinimumQuantity]);
            obj.OrderQuantityMultipleOf = DbConverter.ToDecimalNullable(row[ItemPurchasePrice.Names.OrderQuantityMultipleOf]);
            obj.TaxRate = DbConverter.ToDecimal(row[ItemPurchasePrice.Names.TaxRate]);
            obj.ShippingCost = DbConverter.ToDecimal(row[ItemPurchasePrice.Names.ShippingCost]);

            obj.EndBinding();
            return obj;
        }
    }
}
