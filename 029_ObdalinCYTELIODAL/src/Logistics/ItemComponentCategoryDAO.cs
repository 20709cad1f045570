/*
 * Builds an ItemComponentCategory entity from a DataRow for BaseDAO<T>, reading the Id, Version
 * and audit columns, a code, a name and an order number. A null row is handed to the base
 * GetObject.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class ItemComponentCategoryDAO: BaseDAO<Obdalin.CYTELIO.OM.Logistics.ItemComponentCategory>
    {
        #region GetObject

        protected override Obdalin.CYTELIO.OM.Logistics.ItemComponentCategory  GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Logistics.ItemComponentCategory item = new Obdalin.CYTELIO.OM.Logistics.ItemComponentCategory();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[ItemComponentCategory.Names.Id]);
            item.Version = DbConverter.ToInt32(row[ItemComponentCategory.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[ItemComponentCategory.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[ItemComponentCategory.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[ItemComponentCategory.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[ItemComponentCategory.Names.CreatedBy]);
            // No Folder_Id is read for this entity, so the query for this table need not return
            // one.
            item.Code = DbConverter.ToString(row[ItemComponentCategory.Names.Code]);
            item.Name = DbConverter.ToString(row[ItemComponentCategory.Names.Name]);
            // Order uses the non-nullable Int32 converter, so each category holds a sort position.
            item.Order = DbConverter.ToInt32(row[ItemComponentCategory.Names.Order]);
            item.EndBinding();
            return item;
        }
        #endregion
    }
}
