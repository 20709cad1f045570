/*
 * Maps a Monitoring row to an object for BaseDAO<Monitoring>. A null row goes to the base
 * implementation; otherwise the Id, version, folder, user Guid, login, form and clicked-button
 * details, comment and time stamp are copied between BeginBinding and EndBinding. It reads no
 * Modified or Created columns.
 */
using System;
using System.Data;
using System.Data.Common;
using Obdalin.CYTELIO.OM;


namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// Data Access Object is used to access persistent datas. 
	/// </summary>
	public class MonitoringDAO : BaseDAO<Monitoring>
	{
		protected override Monitoring GetObject(DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			Monitoring result = new Monitoring();
			result.BeginBinding(state);       
			result.Id = row[Monitoring.Names.Id].ToGuid();
			result.Version = row[Monitoring.Names.Version].ToInt32();
			result.Folder_Id = row[Monitoring.Names.Folder_Id].ToGuid();
			result.User = row[Monitoring.Names.User].ToGuid();
			result.UserLogin = DbConverter.ToString(row[Monitoring.Names.UserLogin]);
			result.FormClass = DbConverter.ToString(row[Monitoring.Names.FormClass]);
			result.FormTitle = DbConverter.ToString(row[Monitoring.Names.FormTitle]);
			result.ButtonClassClicked = DbConverter.ToString(row[Monitoring.Names.ButtonClassClicked]);
			result.ButtonTextClicked = DbConverter.ToString(row[Monitoring.Names.ButtonTextClicked]);
			result.Comment = DbConverter.ToString(row[Monitoring.Names.Comment]);
			// TimeStamp is read with ToDateTime rather than the nullable conversion the other date
			// columns in these mappers use.
			result.TimeStamp = row[Monitoring.Names.TimeStamp].ToDateTime();
			result.EndBinding();
			return result;
		}
	}
}
