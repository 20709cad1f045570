/*
 * Builds a Client from one result row for BaseGlobalDAO, converting each column named in
 * Client.Names to its property type. A null row is passed back to the base GetObject.
 */
#region

using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

#endregion

namespace Obdalin.CYTELIO.DAL.Global
{
    public class ClientDAO : BaseGlobalDAO<Client>
    {
        #region Object creation

        protected override Client GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            var obj = new Client();
            // All assignments happen between BeginBinding(state) and EndBinding(), so keep any
            // added mapping inside.
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[Client.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[Client.Names.Version]);
            obj.ClientIdentifier = DbConverter.ToString(row[Client.Names.ClientIdentifier]);
            obj.ClientSecret = DbConverter.ToString(row[Client.Names.ClientSecret]);
            obj.Callback = DbConverter.ToString(row[Client.Names.Callback]);
            obj.Name = DbConverter.ToString(row[Client.Names.Name]);
            // The column value is first turned into text with Convert.ToString, and that string is
            // what DbConverter.ToEnum parses into ClientType.
            obj.ClientType = DbConverter.ToEnum<ClientType>(Convert.ToString(row[Client.Names.ClientType]));
            obj.IsTrusted = DbConverter.ToBool(row[Client.Names.IsTrusted]);
            
            obj.EndBinding();
            return obj;
        }

        #endregion
    }
}
