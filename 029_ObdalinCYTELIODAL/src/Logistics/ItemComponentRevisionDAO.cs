/*
 * Turns a DataRow into an ItemComponentRevision entity for BaseDAO<T>: a revision record with an
 * optional number, a required date and a comment. A null row is passed to the base GetObject
 * without reading any column.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class ItemComponentRevisionDAO: BaseDAO<Obdalin.CYTELIO.OM.Logistics.ItemComponentRevision>
    {
        #region GetObject

        protected override Obdalin.CYTELIO.OM.Logistics.ItemComponentRevision  GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Logistics.ItemComponentRevision item = new Obdalin.CYTELIO.OM.Logistics.ItemComponentRevision();
            // The entity is bound with the caller's state, and the column names come from
            // ItemComponentRevision.Names.
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[ItemComponentRevision.Names.Id]);
            item.Version = DbConverter.ToInt32(row[ItemComponentRevision.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[ItemComponentRevision.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[ItemComponentRevision.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[ItemComponentRevision.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[ItemComponentRevision.Names.CreatedBy]);
            // Number uses the nullable Int32 converter, so a revision can exist without a number,
            // while Date below always holds a value.
            item.Number = DbConverter.ToInt32Nullable(row[ItemComponentRevision.Names.Number]);
            item.Date = DbConverter.ToDateTime(row[ItemComponentRevision.Names.Date]);
            item.Comment = DbConverter.ToString(row[ItemComponentRevision.Names.Comment]);
            item.EndBinding();
            return item;
        }
        #endregion
    }
}
