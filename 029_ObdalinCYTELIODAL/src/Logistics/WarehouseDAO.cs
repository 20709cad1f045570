/*
 * Turns one data row into a new Warehouse entity for BaseDAO<Warehouse>. A null row goes to the
 * base implementation. Otherwise the entity is opened with BeginBinding(state) and given the audit
 * fields, Address_Id, Code, Name and three availability flags. EndBinding then closes the entity
 * before it is returned.
 */
using System;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class WarehouseDAO : BaseDAO<Warehouse>
    {
        protected override Warehouse GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // A null row is passed to the base implementation.
            if(row == null) return base.GetObject(null, state);
            Warehouse _warehouse = new Warehouse();

            _warehouse.BeginBinding(state);
            _warehouse.Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Warehouse.Names.Id]);
            _warehouse.Version = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.Warehouse.Names.Version]);
            _warehouse.Modified = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.Warehouse.Names.Modified]);
            _warehouse.ModifiedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Warehouse.Names.ModifiedBy]);
            _warehouse.Created = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.Warehouse.Names.Created]);
            _warehouse.CreatedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Warehouse.Names.CreatedBy]);
            _warehouse.Folder_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Warehouse.Names.Folder_Id]);
            // Address_Id is copied as a Guid only; no address object is loaded by this mapping.
            _warehouse.Address_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Warehouse.Names.Address_Id]);
            _warehouse.Code = DbConverter.ToString(row[CYTELIO.OM.Logistics.Warehouse.Names.Code]);
            _warehouse.Name = DbConverter.ToString(row[CYTELIO.OM.Logistics.Warehouse.Names.Name]);
            // The three availability flags are each read with DbConverter.ToBool; none is mapped
            // as nullable.
            _warehouse.IsAvailableForSale = DbConverter.ToBool(row[CYTELIO.OM.Logistics.Warehouse.Names.IsAvailableForSale]);
            _warehouse.IsAvailableForFutureStock = DbConverter.ToBool(row[CYTELIO.OM.Logistics.Warehouse.Names.IsAvailableForFutureStock]);
            _warehouse.IsAvailableForAccountingInventory = DbConverter.ToBool(row[CYTELIO.OM.Logistics.Warehouse.Names.IsAvailableForAccountingInventory]);

            // Binding is closed after the last flag is set.
            _warehouse.EndBinding();
            return _warehouse;
        }

    }
}
