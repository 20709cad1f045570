/*
 * Turns one result row from the BaseGlobalDAO query machinery into a ClientAuthorization. Each
 * column is read by the name held in ClientAuthorization.Names and converted with DbConverter. A
 * null row goes to the base implementation, which decides the result, instead of producing an
 * empty object.
 */
#region

using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

#endregion

namespace Obdalin.CYTELIO.DAL.Global
{
    public class ClientAuthorizationDAO : BaseGlobalDAO<ClientAuthorization>
    {
        #region Object creation

        /// <summary>
        /// Overrides the base row mapper so loads through this DAO return typed ClientAuthorization
        /// objects, and every column named here must be present in the row.
        /// </summary>
        protected override ClientAuthorization GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            var obj = new ClientAuthorization();
            // Property writes sit between BeginBinding(state) and EndBinding(), so any new column
            // mapping belongs inside that bracket.
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[ClientAuthorization.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[ClientAuthorization.Names.Version]);
            obj.Client_Id = DbConverter.ToGuid(row[ClientAuthorization.Names.Client_Id]);
            obj.User_Id = DbConverter.ToGuid(row[ClientAuthorization.Names.User_Id]);
            obj.Authorization_Id = DbConverter.ToGuid(row[ClientAuthorization.Names.Authorization_Id]);
            obj.CreatedUtc = DbConverter.ToDateTime(row[ClientAuthorization.Names.CreatedUtc]);
            // ExpiredUtc goes through the nullable converter, while CreatedUtc above is read as a
            // plain DateTime.
            obj.ExpiredUtc = DbConverter.ToDateTimeNullable(row[ClientAuthorization.Names.ExpiredUtc]);
            obj.Scope = DbConverter.ToString(row[ClientAuthorization.Names.Scope]);
            obj.UsernameAndPassword = DbConverter.ToString(row[ClientAuthorization.Names.UsernameAndPassword]);
            obj.Email = DbConverter.ToString(row[ClientAuthorization.Names.Email]);
            obj.Language = DbConverter.ToString(row[ClientAuthorization.Names.Language]);
            
            obj.EndBinding();
            return obj;
        }

        #endregion
    }
}
