/*
 * Maps a DataRow into an ItemComponent, one line of a compound item's component list. It ties a
 * revision, the compound item and the component item together by Guid, and carries an order,
 * quantities, a scrap percentage, a comment and a cost price. A null row goes to the base
 * GetObject; otherwise properties are set between BeginBinding and EndBinding.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class ItemComponentDAO: BaseDAO<Obdalin.CYTELIO.OM.Logistics.ItemComponent>
    {
        #region GetObject

        protected override Obdalin.CYTELIO.OM.Logistics.ItemComponent  GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Logistics.ItemComponent item = new Obdalin.CYTELIO.OM.Logistics.ItemComponent();
            // The caller's state is handed to BeginBinding before any column is read.
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[ItemComponent.Names.Id]);
            item.Version = DbConverter.ToInt32(row[ItemComponent.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[ItemComponent.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[ItemComponent.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[ItemComponent.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[ItemComponent.Names.CreatedBy]);
            item.ItemComponentRevision_Id = DbConverter.ToGuid(row[ItemComponent.Names.ItemComponentRevision_Id]);
            // CompoundItem_Id and ComponentItem_Id are two separate item references read from two
            // distinct columns.
            item.CompoundItem_Id = DbConverter.ToGuid(row[ItemComponent.Names.CompoundItem_Id]);
            item.ComponentItem_Id = DbConverter.ToGuid(row[ItemComponent.Names.ComponentItem_Id]);
            // Order and Quantity use non-nullable converters, while QuantityNet, ScrapPercentage
            // and CostPrice may be empty.
            item.Order = DbConverter.ToInt32(row[ItemComponent.Names.Order]);
            item.Quantity = DbConverter.ToDecimal(row[ItemComponent.Names.Quantity]);
            item.QuantityNet = DbConverter.ToDecimalNullable(row[ItemComponent.Names.QuantityNet]);
            item.ScrapPercentage = DbConverter.ToDecimalNullable(row[ItemComponent.Names.ScrapPercentage]);
            item.Comment = DbConverter.ToString(row[ItemComponent.Names.Comment]);
            item.CostPrice = DbConverter.ToDecimalNullable(row[ItemComponent.Names.CostPrice]);
			item.IsLocked = DbConverter.ToBool(row[Item.Names.IsLocked]);
            item.EndBinding();
            return item;
        }
        #endregion
    }
}
