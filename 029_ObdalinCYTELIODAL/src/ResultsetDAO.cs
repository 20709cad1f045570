/*
 * Maps a Resultset row to an object for BaseDAO<Resultset>. A null row is passed to the base
 * implementation; otherwise the Id, version, audit columns, folder and job Ids and the expiry date
 * are copied between BeginBinding and EndBinding.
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
	public class ResultsetDAO : BaseDAO<Resultset>
	{
		protected override Resultset GetObject(DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			Resultset result = new Resultset();
			result.BeginBinding(state);       
			result.Id = row[Resultset.Names.Id].ToGuid();
			result.Version = row[Resultset.Names.Version].ToInt32();
			result.Modified = row[Resultset.Names.Modified].ToDateTimeNullable();
			result.ModifiedBy = row[Resultset.Names.ModifiedBy].ToGuid();
			result.Created = row[Resultset.Names.Created].ToDateTimeNullable();
			result.CreatedBy = row[Resultset.Names.CreatedBy].ToGuid();
			result.Folder_Id = row[Resultset.Names.Folder_Id].ToGuid();
			result.Job_Id = row[Resultset.Names.Job_Id].ToGuid();
			// Expires uses the nullable conversion, so a row without an expiry date loads with
			// none.
			result.Expires = row[Resultset.Names.Expires].ToDateTimeNullable();
			result.EndBinding();
			return result;
		}
	}
}
