/*
 * Maps one DataRow into an Item_Family object for BaseDAO<Item_Family>. It delegates a null row to
 * the base GetObject and otherwise reads three Guid columns between BeginBinding and EndBinding.
 */
using System.Data;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class Item_FamilyDAO : BaseDAO<Item_Family>
    {
        protected override Item_Family GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(row, state);

            Item_Family obj = new Item_Family();
            obj.BeginBinding(state);
            
            obj.Id = DbConverter.ToGuid(row[Item_Family.Names.Id]);
            // This mapping reads only Id, Item_Id and Family_Id, with no Version or audit columns.
            obj.Item_Id = DbConverter.ToGuid(row[Item_Family.Names.Item_Id]);
            obj.Family_Id = DbConverter.ToGuid(row[Item_Family.Names.Family_Id]);

            obj.EndBinding();
            return obj;
        }
    }
}
