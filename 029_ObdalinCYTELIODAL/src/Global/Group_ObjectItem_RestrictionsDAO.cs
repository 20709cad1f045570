/*
 * Converts Group_ObjectItem_Restrictions rows into objects that give a group read, write and
 * delete flags on one object item within a folder. The item is identified by its Guid and an
 * EntityType string. GetObject is the override the base DAO calls for each row, and it copies
 * every column between BeginBinding and EndBinding.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    /// <summary>
    /// The DAO Class for Mapping Table 'Group_ObjectItem_Restrictions'
    /// </summary>
    public class Group_ObjectItem_RestrictionsDAO : BaseGlobalDAO<Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions>
    {
        protected override Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions GetObject(DataRow row, ResultState state)
        {
            // When there is no row, the base GetObject is called with null and the state, and its
            // result is returned as is.
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions newObj = new Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions();
            newObj.BeginBinding(state);

            newObj.Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions.Names.Id]);
            newObj.Modified = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions.Names.Modified]);
            newObj.ModifiedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions.Names.ModifiedBy]);
            newObj.Created = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions.Names.Created]);
            newObj.CreatedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions.Names.CreatedBy]);
            newObj.Group_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions.Names.Group_Id]);
            // The target item is carried as two values, ObjectItem_Guid and the EntityType text;
            // this mapping reads no typed link to a single table for it.
            newObj.ObjectItem_Guid = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions.Names.ObjectItem_Guid]);
            newObj.EntityType = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions.Names.EntityType]);
            // The three levels are booleans, as in the component restriction mapping, and this
            // mapping reads no Version column.
            newObj.ReadLevel = DbConverter.ToBool(row[Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions.Names.ReadLevel]);
            newObj.WriteLevel = DbConverter.ToBool(row[Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions.Names.WriteLevel]);
            newObj.DeleteLevel = DbConverter.ToBool(row[Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions.Names.DeleteLevel]);
            newObj.Folder_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions.Names.Folder_Id]);

            newObj.EndBinding();
            return newObj;
        }
    }
}
