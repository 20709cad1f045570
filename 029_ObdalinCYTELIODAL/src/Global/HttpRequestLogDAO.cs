/*
 * Maps HttpRequestLog rows into HttpRequestLog objects for the base DAO. Each row is a logged HTTP
 * request with its session, login, folder code, timing and request text.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
	/// <summary>
	/// The DAO Class for Mapping Table 'HttpRequestLog'
	/// </summary>
	public class HttpRequestLogDAO:BaseGlobalDAO<Obdalin.CYTELIO.OM.Global.HttpRequestLog>
    {
        protected override Obdalin.CYTELIO.OM.Global.HttpRequestLog GetObject(DataRow row, ResultState state)
        {
            // Null rows are delegated to the base GetObject.
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Global.HttpRequestLog newObj = new Obdalin.CYTELIO.OM.Global.HttpRequestLog();
            newObj.BeginBinding(state);

            newObj.Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.HttpRequestLog.Names.Id]);
            newObj.SessionId = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.HttpRequestLog.Names.SessionId]);
            newObj.Login = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.HttpRequestLog.Names.Login]);
            newObj.FolderCode = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.HttpRequestLog.Names.FolderCode]);
            // TimeBegin is read with the non-nullable DateTime conversion. TimeEnd and
            // DurationServer go through the nullable conversions and are typed as nullable values.
            newObj.TimeBegin = DbConverter.ToDateTime(row[Obdalin.CYTELIO.OM.Global.HttpRequestLog.Names.TimeBegin]);
            newObj.TimeEnd = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.HttpRequestLog.Names.TimeEnd]);
            newObj.DurationServer = DbConverter.ToInt32Nullable(row[Obdalin.CYTELIO.OM.Global.HttpRequestLog.Names.DurationServer]);
            // Request is copied as a plain string, with no length or content handling in this
            // mapping.
            newObj.Request = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.HttpRequestLog.Names.Request]);

            newObj.EndBinding();
            return newObj;
        }
    }
}
