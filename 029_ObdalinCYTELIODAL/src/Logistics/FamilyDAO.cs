/*
 * Holds two BaseDAO<T> row mappers. One fills a Family entity with a code, a name and a Parent_Id
 * that points at another family. The other fills Family_Family, a bare link row with only an Id, a
 * parent Guid and a child Guid. Both hand a null row to the base GetObject and otherwise set
 * properties on a new entity between BeginBinding and EndBinding.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class FamilyDAO: BaseDAO<Obdalin.CYTELIO.OM.Logistics.Family>
    {
        #region GetObject

        protected override Obdalin.CYTELIO.OM.Logistics.Family  GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Logistics.Family item = new Obdalin.CYTELIO.OM.Logistics.Family();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[Family.Names.Id]);
            item.Version = DbConverter.ToInt32(row[Family.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[Family.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[Family.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[Family.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[Family.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[Family.Names.Folder_Id]);
            // Parent_Id is read with ToGuid, the same as Folder_Id above it; how an absent parent
            // shows up is decided inside DbConverter.ToGuid.
            item.Parent_Id = DbConverter.ToGuid(row[Family.Names.Parent_Id]);
            item.Code = DbConverter.ToString(row[Family.Names.Code]);
            item.Name = DbConverter.ToString(row[Family.Names.Name]);
            item.EndBinding();
            return item;
        }
        #endregion
    }
    /// <summary>
    /// This link entity reads no Version or audit columns, so its query needs only the three
    /// columns named in Family_Family.Names.
    /// </summary>
    public class Family_FamilyDAO: BaseDAO<Obdalin.CYTELIO.OM.Logistics.Family_Family>
    {
        #region GetObject

        protected override Obdalin.CYTELIO.OM.Logistics.Family_Family  GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Logistics.Family_Family item = new Obdalin.CYTELIO.OM.Logistics.Family_Family();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[Family_Family.Names.Id]);
            item.Parent_Id = DbConverter.ToGuid(row[Family_Family.Names.Parent_Id]);
            item.Child_Id = DbConverter.ToGuid(row[Family_Family.Names.Child_Id]);
            item.EndBinding();
            return item;
        }
        #endregion
    }
}
