/*
 * Loads and maps Server rows. LoadByName finds a server by its Name column, and LoadByDbName finds
 * the server whose Root row names a given database. GetObject turns each returned row into a
 * Server. Both lookups build criteria on a fresh DAO and end in UniqueResult<Server>().
 */
#region

using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

#endregion

namespace Obdalin.CYTELIO.DAL.Global
{
    using Root = Obdalin.CYTELIO.OM.Global.Root;
    public class ServerDAO : BaseGlobalDAO<Server>
    {
        #region Functions

        /// <summary>
        /// Criteria are built on a new ServerDAO rather than on this instance, so nothing already
        /// set on this object affects the query.
        /// </summary>
        public Server LoadByName(string name)
        {
            return new ServerDAO().CreateCriteria().Add(Condition.Eq(Server.Names.Name,
                name)).UniqueResult<Server>();
        }

        /// <summary>
        /// Static, so callers need no DAO instance, and it queries through a plain
        /// BaseGlobalDAO&lt;Server&gt; instead of ServerDAO.
        /// </summary>
        public static Server LoadByDbName(string dbName)
        {
            // Inner-joins Root under the alias "root" on Root.Server_Id = Server.Id, so servers
            // with no Root row never match. The filter prefixes the column with "root.", so that
            // prefix and the alias text must stay in step.
            return new BaseGlobalDAO<Server>().CreateCriteria().CreateAlias(JoinType.InnerJoin,
                "root",
                typeof (Root),
                Root.Names.Server_Id,
                Server.Names.Id)
                .Add(Condition.Eq("root." + Root.Names.DBName, dbName))
                .UniqueResult<Server>();
        }

        #endregion

        #region Object creation

        protected override Server GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            var obj = new Server();
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[Server.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[Server.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[Server.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[Server.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[Server.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[Server.Names.CreatedBy]);
            obj.Name = DbConverter.ToString(row[Server.Names.Name]);
            obj.Dialect = DbConverter.ToString(row[Server.Names.Dialect]);
            // IntegratedSec is read as a bool, next to the UserId and Pwd strings.
            obj.IntegratedSec = DbConverter.ToBool(row[Server.Names.IntegratedSec]);
            obj.UserId = DbConverter.ToString(row[Server.Names.UserId]);
            obj.Pwd = DbConverter.ToString(row[Server.Names.Pwd]);
            obj.Description = DbConverter.ToString(row[Server.Names.Description]);
            
            obj.EndBinding();
            return obj;
        }

        #endregion
    }
}
