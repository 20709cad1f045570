/*
 * Builds a User_Component from a DataRow with three Guid columns: Id, User_Id and Component_Id. A
 * null row is passed to the base GetObject.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class User_ComponentDAO : BaseGlobalDAO<User_Component>
    {
        protected override User_Component GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            User_Component o = new User_Component();
            // The assignments are bound between BeginBinding(state) and EndBinding, like the other
            // DAOs.
            o.BeginBinding(state);
            o.Id = DbConverter.ToGuid(row[User_Component.Names.Id]);
            o.User_Id =  DbConverter.ToGuid(row[User_Component.Names.User_Id]);
            o.Component_Id =  DbConverter.ToGuid(row[User_Component.Names.Component_Id]);
            o.EndBinding();
            return o;
        }
    }
}
