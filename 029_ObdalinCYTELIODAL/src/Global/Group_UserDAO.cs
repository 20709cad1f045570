/*
 * Maps a Group_User row, which links one group and one user, to a Group_User object with its audit
 * columns, for the reads done by the base DAO.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
	/// <summary>
	/// The DAO Class for Mapping Table 'Group_User'
	/// </summary>
	public class Group_UserDAO:BaseGlobalDAO<Obdalin.CYTELIO.OM.Global.Group_User>
    {
        protected override Obdalin.CYTELIO.OM.Global.Group_User GetObject(DataRow row, ResultState state)
        {
            // A null row is forwarded to the base GetObject, which decides the result.
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Global.Group_User newObj = new Obdalin.CYTELIO.OM.Global.Group_User();
            // BeginBinding receives the caller's state before any property is set, and EndBinding
            // closes it once all seven properties are assigned.
            newObj.BeginBinding(state);

            newObj.Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_User.Names.Id]);
            newObj.Modified = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.Group_User.Names.Modified]);
            newObj.ModifiedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_User.Names.ModifiedBy]);
            newObj.Created = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.Group_User.Names.Created]);
            newObj.CreatedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_User.Names.CreatedBy]);
            // Both link columns use the non-nullable Guid conversion, and no Version column is
            // read for this table.
            newObj.Group_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_User.Names.Group_Id]);
            newObj.User_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_User.Names.User_Id]);

            newObj.EndBinding();
            return newObj;
        }
    }
}
