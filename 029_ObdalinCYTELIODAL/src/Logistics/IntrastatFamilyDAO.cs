/*
 * Maps a DataRow to an IntrastatFamily entity for BaseDAO<T>. It reads the usual Id, Version,
 * audit and folder columns, plus a code, a name and a commodity code as text. A null row is passed
 * to the base GetObject unread.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class IntrastatFamilyDAO: BaseDAO<Obdalin.CYTELIO.OM.Logistics.IntrastatFamily>
    {
        #region GetObject

        protected override Obdalin.CYTELIO.OM.Logistics.IntrastatFamily  GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Logistics.IntrastatFamily item = new Obdalin.CYTELIO.OM.Logistics.IntrastatFamily();
            // Every property below is set between BeginBinding(state) and EndBinding(). Column
            // names come from IntrastatFamily.Names, so a renamed column has to be changed there.
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[IntrastatFamily.Names.Id]);
            item.Version = DbConverter.ToInt32(row[IntrastatFamily.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[IntrastatFamily.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[IntrastatFamily.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[IntrastatFamily.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[IntrastatFamily.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[IntrastatFamily.Names.Folder_Id]);
            item.Code = DbConverter.ToString(row[IntrastatFamily.Names.Code]);
            item.Name = DbConverter.ToString(row[IntrastatFamily.Names.Name]);
            // CommodityCode is kept as a string, not a number.
            item.CommodityCode = DbConverter.ToString(row[IntrastatFamily.Names.CommodityCode]);
            item.EndBinding();
            return item;
        }
        #endregion
    }
}
