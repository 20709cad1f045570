/*
 * Maps one DataRow into the wide Item entity for BaseDAO<T>. Null rows are handed to the base
 * GetObject. Otherwise it creates an Item, opens binding with the caller's state, and reads its
 * columns by the names in Item.Names, each through the DbConverter method that matches the
 * property. The values include Guid references (folder, VAT, accounts, units, brand, families,
 * warehouse), text fields, decimal quantities and prices, flags, and three enums parsed from text.
 * EndBinding closes the binding before the item is returned.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class ItemDAO: BaseDAO<Obdalin.CYTELIO.OM.Logistics.Item>
    {
        #region GetObject

        protected override Obdalin.CYTELIO.OM.Logistics.Item  GetObject(DataRow row, ResultState state)
        {
            // The DataRow string indexer throws ArgumentException for an unknown column, so any
            // query feeding this mapper must select all of the many columns below, not just a
            // subset.
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Logistics.Item item = new Obdalin.CYTELIO.OM.Logistics.Item();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[Item.Names.Id]);
            item.Version = DbConverter.ToInt32(row[Item.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[Item.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[Item.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[Item.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[Item.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[Item.Names.Folder_Id]);
            item.ItemDiscountCategory_Id = DbConverter.ToGuid(row[Item.Names.ItemDiscountCategory_Id]);
            item.IntrastatFamily_Id = DbConverter.ToGuid(row[Item.Names.IntrastatFamily_Id]);
            item.Brand_Id = DbConverter.ToGuid(row[Item.Names.Brand_Id]);
            item.VatSale_Id = DbConverter.ToGuid(row[Item.Names.VatSale_Id]);
            item.VatPurchase_Id = DbConverter.ToGuid(row[Item.Names.VatPurchase_Id]);
            item.GLAccountSale_Id = DbConverter.ToGuid(row[Item.Names.GLAccountSale_Id]);
            item.GLAccountPurchase_Id = DbConverter.ToGuid(row[Item.Names.GLAccountPurchase_Id]);
            item.ItemAccountGroup_Id = DbConverter.ToGuid(row[Item.Names.ItemAccountGroup_Id]);
            item.StockUnit_Id = DbConverter.ToGuid(row[Item.Names.StockUnit_Id]);
            item.SaleUnit_Id = DbConverter.ToGuid(row[Item.Names.SaleUnit_Id]);
            item.Code = DbConverter.ToString(row[Item.Names.Code]);
            item.Name = DbConverter.ToString(row[Item.Names.Name]);
            item.Description = DbConverter.ToString(row[Item.Names.Description]);
            // Each enum column is first turned into a string with System.Convert.ToString, so
            // DbConverter.ToEnum receives text whatever the stored column type is. The same
            // pattern repeats for StockValuationMethod and CompositionType.
            item.StockManagementType = DbConverter.ToEnum<StockManagementType>(System.Convert.ToString( row[Item.Names.StockManagementType]));
            item.StockValuationMethod = DbConverter.ToEnum<StockValuationMethod>(System.Convert.ToString( row[Item.Names.StockValuationMethod]));
            item.NetWeightKg = DbConverter.ToDecimalNullable(row[Item.Names.NetWeightKg]);
            // CoefSale2StockQuantity uses the non-nullable decimal converter, unlike the weights
            // and tax rates around it, so the item always carries a sale-to-stock coefficient.
            item.CoefSale2StockQuantity = DbConverter.ToDecimal(row[Item.Names.CoefSale2StockQuantity]);
            item.TaxImportRate = DbConverter.ToDecimalNullable(row[Item.Names.TaxImportRate]);
            item.TaxExportRate = DbConverter.ToDecimalNullable(row[Item.Names.TaxExportRate]);
            item.GlobalStockQuantity = DbConverter.ToDecimalNullable(row[Item.Names.GlobalStockQuantity]);
            item.LastPurchasePrice = DbConverter.ToDecimalNullable(row[Item.Names.LastPurchasePrice]);
            // The Is... flags, and StockMinMaxPerWarehouse further down, go through ToBool into
            // plain bool properties.
            item.IsOutDiscount = DbConverter.ToBool(row[Item.Names.IsOutDiscount]);
            item.IsOutGlobalDiscount = DbConverter.ToBool(row[Item.Names.IsOutGlobalDiscount]);
            item.IsOutPayDiscount = DbConverter.ToBool(row[Item.Names.IsOutPayDiscount]);
            item.IsTemplate = DbConverter.ToBool(row[Item.Names.IsTemplate]);
            item.IsHidden = DbConverter.ToBool(row[Item.Names.IsHidden]);
            item.IsLocked = DbConverter.ToBool(row[Item.Names.IsLocked]);
            // Item_Id is a Guid reference from this item to another item row, read like the other
            // reference columns.
            item.Item_Id = DbConverter.ToGuid(row[Item.Names.Item_Id]);
            item.GLAccountCost_Id = DbConverter.ToGuid(row[Item.Names.GLAccountCost_Id]);
            item.LineOrder = DbConverter.ToInt32Nullable(row[Item.Names.LineOrder]);
            item.CompositionType = DbConverter.ToEnum<CompositionType>(System.Convert.ToString( row[Item.Names.CompositionType]));
            item.GrossWeightKg = DbConverter.ToDecimalNullable(row[Item.Names.GrossWeightKg]);
            item.ItemComponentCategory_Id = DbConverter.ToGuid(row[Item.Names.ItemComponentCategory_Id]);
            item.IsHiddenForComponents = DbConverter.ToBool(row[Item.Names.IsHiddenForComponents]);
            item.IsHiddenForSales = DbConverter.ToBool(row[Item.Names.IsHiddenForSales]);
            // QuantityProduction and the two purchase-order quantities are non-nullable, whereas
            // StockMin and StockMax below may be empty.
            item.QuantityProduction = DbConverter.ToDecimal(row[Item.Names.QuantityProduction]);
            item.QuantityPurchaseOrderMin = DbConverter.ToDecimal(row[Item.Names.QuantityPurchaseOrderMin]);
            item.QuantityPurchaseOrderBy = DbConverter.ToDecimal(row[Item.Names.QuantityPurchaseOrderBy]);
            item.StockMin = DbConverter.ToDecimalNullable(row[Item.Names.StockMin]);
            item.StockMax = DbConverter.ToDecimalNullable(row[Item.Names.StockMax]);
            item.StockMinMaxPerWarehouse = DbConverter.ToBool(row[Item.Names.StockMinMaxPerWarehouse]);
            // LevelMax is the only column read with ToInt16, so its property holds a 16-bit
            // integer.
            item.LevelMax = DbConverter.ToInt16(row[Item.Names.LevelMax]);
            item.DefaultWarehouse_Id = DbConverter.ToGuid(row[Item.Names.DefaultWarehouse_Id]);
            // EndBinding runs only after the last column, DefaultWarehouse_Id, has been set.
            item.EndBinding();
            return item;
        }
        #endregion
    }
}
