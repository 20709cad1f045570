/*
 * Maps one DataRow into an ItemUnit for BaseDAO<ItemUnit>. A null row goes to the base GetObject.
 * Any other row produces a new object whose audit fields, folder, Code, Name and RoundDecimal are
 * copied by their ItemUnit.Names constants between BeginBinding and EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class ItemUnitDAO : BaseDAO<ItemUnit>
    {
        protected override ItemUnit GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(row, state);

            ItemUnit obj = new ItemUnit();
            obj.BeginBinding(state);
            
            obj.Id = DbConverter.ToGuid(row[ItemUnit.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[ItemUnit.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[ItemUnit.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[ItemUnit.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[ItemUnit.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[ItemUnit.Names.CreatedBy]);
            obj.Folder_Id = DbConverter.ToGuid(row[ItemUnit.Names.Folder_Id]);
            obj.Code = DbConverter.ToString(row[ItemUnit.Names.Code]);
            obj.Name = DbConverter.ToString(row[ItemUnit.Names.Name]);
            // RoundDecimal is the only integer here and goes through ToInt32Nullable, so the
            // property must accept a nullable int; Code and Name come through the string
            // converter.
            obj.RoundDecimal = DbConverter.ToInt32Nullable(row[ItemUnit.Names.RoundDecimal]);

            obj.EndBinding();
            return obj;
        }
    }
}
