/*
 * Maps a Job row to a Job object for BaseDAO<Job>. A null row is passed to the base
 * implementation; otherwise the Id, version, audit columns, folder and owner Ids and comment are
 * copied between BeginBinding and EndBinding.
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
	public class JobDAO : BaseDAO<Job>
	{
		protected override Job GetObject(DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			Job result = new Job();
			result.BeginBinding(state);       
			result.Id = row[Job.Names.Id].ToGuid();
			result.Version = row[Job.Names.Version].ToInt32();
			result.Modified = row[Job.Names.Modified].ToDateTimeNullable();
			result.ModifiedBy = row[Job.Names.ModifiedBy].ToGuid();
			result.Created = row[Job.Names.Created].ToDateTimeNullable();
			result.CreatedBy = row[Job.Names.CreatedBy].ToGuid();
			result.Folder_Id = row[Job.Names.Folder_Id].ToGuid();
			result.Owner_Id = row[Job.Names.Owner_Id].ToGuid();
			// Type is read as the column's text and converted to JobType with ToEnum.
			result.Type = row[Job.Names.Type].ToString().ToEnum<JobType>();
			result.Comment = DbConverter.ToString(row[Job.Names.Comment]);
			result.EndBinding();
			return result;
		}
	}
}
