/*
 * Maps one DataRow into an ItemStockLimit for BaseDAO<ItemStockLimit>. A null row goes to the base
 * GetObject, and any other row yields a new object filled between BeginBinding and EndBinding.
 * Each column is found by its constant on ItemStockLimit.Names and converted with DbConverter.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class ItemStockLimitDAO : BaseDAO<ItemStockLimit>
    {
        protected override ItemStockLimit GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(row, state);

            ItemStockLimit obj = new ItemStockLimit();
            obj.BeginBinding(state);
            
            obj.Id = DbConverter.ToGuid(row[ItemStockLimit.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[ItemStockLimit.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[ItemStockLimit.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[ItemStockLimit.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[ItemStockLimit.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[ItemStockLimit.Names.CreatedBy]);
            obj.Folder_Id = DbConverter.ToGuid(row[ItemStockLimit.Names.Folder_Id]);
            obj.Item_Id = DbConverter.ToGuid(row[ItemStockLimit.Names.Item_Id]);
            obj.Warehouse_Id = DbConverter.ToGuid(row[ItemStockLimit.Names.Warehouse_Id]);
            // Both limits use the nullable decimal converter and are read independently of each
            // other; nothing here checks that MinQuantity is below MaxQuantity.
            obj.MinQuantity = DbConverter.ToDecimalNullable(row[ItemStockLimit.Names.MinQuantity]);
            obj.MaxQuantity = DbConverter.ToDecimalNullable(row[ItemStockLimit.Names.MaxQuantity]);

            obj.EndBinding();
            return obj;
        }
    }
}
