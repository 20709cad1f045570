/*
 * Maps a Group row to a Group object for the base DAO. It copies the audit columns, the licence
 * link, the name and the description inside one BeginBinding/EndBinding pair.
 */
using System;
using System.Data;
using System.ComponentModel;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    /// <summary>
    /// The DAO Class for Mapping Table 'Group'
    /// </summary>
    public class GroupDAO : BaseGlobalDAO<Obdalin.CYTELIO.OM.Global.Group>
    {
        protected override Obdalin.CYTELIO.OM.Global.Group GetObject(DataRow row, ResultState state)
        {
            // Without a row, the base GetObject is called instead, with null and the same state.
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Global.Group newObj = new Obdalin.CYTELIO.OM.Global.Group();
            newObj.BeginBinding(state);

            newObj.Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group.Names.Id]);
            newObj.Version = DbConverter.ToInt32(row[Obdalin.CYTELIO.OM.Global.Group.Names.Version]);
            newObj.Modified = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.Group.Names.Modified]);
            newObj.ModifiedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group.Names.ModifiedBy]);
            newObj.Created = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.Group.Names.Created]);
            newObj.CreatedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group.Names.CreatedBy]);
            // Licence_Id is read with the non-nullable Guid conversion, like Id, ModifiedBy and
            // CreatedBy. Only the Modified and Created dates are converted to nullable values.
            newObj.Licence_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group.Names.Licence_Id]);
            newObj.Name = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.Group.Names.Name]);
            newObj.Description = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.Group.Names.Description]);

            newObj.EndBinding();
            return newObj;
        }
    }
}
