/*
 * Converts a result row into a Session holding its user, active flag, creation and termination
 * times, termination reason and the LastContext bytes. Unlike most mappers here it reads no
 * Version column, and a null row goes to the base GetObject.
 */
#region

using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

#endregion

namespace Obdalin.CYTELIO.DAL.Global
{
    public class SessionDAO : BaseGlobalDAO<Session>
    {
        #region Object creation

        protected override Session GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            var obj = new Session();
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[Session.Names.Id]);
            obj.User_Id = DbConverter.ToGuid(row[Session.Names.User_Id]);
            obj.Active = DbConverter.ToBool(row[Session.Names.Active]);
            obj.Created = DbConverter.ToDateTime(row[Session.Names.Created]);
            // LastContext comes back as a byte array through DbConverter.ToByteArray.
            obj.LastContext = DbConverter.ToByteArray(row[Session.Names.LastContext]);
            // Terminated is nullable, while Created is read as a required DateTime.
            obj.Terminated = DbConverter.ToDateTimeNullable(row[Session.Names.Terminated]);
            obj.TerminatedReason = DbConverter.ToString(row[Session.Names.TerminatedReason]);
            
            obj.EndBinding();
            return obj;
        }

        #endregion
    }
}
