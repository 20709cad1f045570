/*
 * Builds Group_Component_Restrictions objects from DataRows for the base DAO. Each object links a
 * group and a component with read, write and delete flags and a folder. The override copies every
 * column between BeginBinding and EndBinding and leaves querying and saving to BaseGlobalDAO.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    /// <summary>
    /// The DAO Class for Mapping Table 'Group_Component_Restrictions'
    /// </summary>
    public class Group_Component_RestrictionsDAO : BaseGlobalDAO<Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions>
    {
        protected override Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions GetObject(DataRow row, ResultState state)
        {
            // A null row is handed to the base GetObject unchanged, along with the state.
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions newObj = new Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions();
            newObj.BeginBinding(state);

            // Unlike GroupDAO, this mapping reads no Version column, but it still copies the audit
            // columns Modified, ModifiedBy, Created and CreatedBy.
            newObj.Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions.Names.Id]);
            newObj.Modified = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions.Names.Modified]);
            newObj.ModifiedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions.Names.ModifiedBy]);
            newObj.Created = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions.Names.Created]);
            newObj.CreatedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions.Names.CreatedBy]);
            newObj.Group_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions.Names.Group_Id]);
            newObj.Component_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions.Names.Component_Id]);
            // ReadLevel, WriteLevel and DeleteLevel are converted to bool here. The domain-type
            // restriction mapping reads columns of the same names as Int32, so code that compares
            // levels across the two must treat them differently.
            newObj.ReadLevel = DbConverter.ToBool(row[Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions.Names.ReadLevel]);
            newObj.WriteLevel = DbConverter.ToBool(row[Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions.Names.WriteLevel]);
            newObj.DeleteLevel = DbConverter.ToBool(row[Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions.Names.DeleteLevel]);
            newObj.Folder_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions.Names.Folder_Id]);

            newObj.EndBinding();
            return newObj;
        }
    }
}
