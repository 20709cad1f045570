/*
 * Converts one DataRow into an ItemUnitConvertion for BaseDAO<ItemUnitConvertion>. It defers to
 * the base GetObject when the row is null and otherwise fills a new object between BeginBinding
 * and EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class ItemUnitConvertionDAO : BaseDAO<ItemUnitConvertion>
    {
        protected override ItemUnitConvertion GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(row, state);

            ItemUnitConvertion obj = new ItemUnitConvertion();
            obj.BeginBinding(state);
            
            obj.Id = DbConverter.ToGuid(row[ItemUnitConvertion.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[ItemUnitConvertion.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[ItemUnitConvertion.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[ItemUnitConvertion.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[ItemUnitConvertion.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[ItemUnitConvertion.Names.CreatedBy]);
            // Unlike ItemUnitDAO and ItemStockLimitDAO, no Folder_Id column is read here; the row
            // gives only the audit fields, the two unit ids and Rate.
            obj.ItemUnitFrom_Id = DbConverter.ToGuid(row[ItemUnitConvertion.Names.ItemUnitFrom_Id]);
            obj.ItemUnitTo_Id = DbConverter.ToGuid(row[ItemUnitConvertion.Names.ItemUnitTo_Id]);
            // Rate uses the non-nullable decimal converter; nothing here rejects a zero rate or
            // checks that the from and to units differ.
            obj.Rate = DbConverter.ToDecimal(row[ItemUnitConvertion.Names.Rate]);

            obj.EndBinding();
            return obj;
        }
    }
}
