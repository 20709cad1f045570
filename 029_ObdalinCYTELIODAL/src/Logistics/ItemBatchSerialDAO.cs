/*
 * Fills an ItemBatchSerial entity from one DataRow for BaseDAO<T>. It reads a batch or serial
 * number tied by Guid to an item and a supplier, with an optional date window. A null row returns
 * the base GetObject result without building an entity.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class ItemBatchSerialDAO: BaseDAO<Obdalin.CYTELIO.OM.Logistics.ItemBatchSerial>
    {
        #region GetObject

        protected override Obdalin.CYTELIO.OM.Logistics.ItemBatchSerial  GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Logistics.ItemBatchSerial item = new Obdalin.CYTELIO.OM.Logistics.ItemBatchSerial();
            // The entity is bound with the caller's state before the first column is read.
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[ItemBatchSerial.Names.Id]);
            item.Version = DbConverter.ToInt32(row[ItemBatchSerial.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[ItemBatchSerial.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[ItemBatchSerial.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[ItemBatchSerial.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[ItemBatchSerial.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[ItemBatchSerial.Names.Folder_Id]);
            item.Item_Id = DbConverter.ToGuid(row[ItemBatchSerial.Names.Item_Id]);
            item.BatchSerialNumber = DbConverter.ToString(row[ItemBatchSerial.Names.BatchSerialNumber]);
            // StartDate and EndDate both use the nullable converter, so either end of the window
            // can be left open, and this mapper does not check their order.
            item.StartDate = DbConverter.ToDateTimeNullable(row[ItemBatchSerial.Names.StartDate]);
            item.EndDate = DbConverter.ToDateTimeNullable(row[ItemBatchSerial.Names.EndDate]);
            item.Supplier_Id = DbConverter.ToGuid(row[ItemBatchSerial.Names.Supplier_Id]);
            item.EndBinding();
            return item;
        }
        #endregion
    }
}
