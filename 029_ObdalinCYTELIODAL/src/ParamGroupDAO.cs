/*
 * Maps a ParamGroup row to an object for BaseDAO<ParamGroup>. A null row is passed to the base
 * implementation; otherwise the Id, version, audit columns, folder Id and code are copied between
 * BeginBinding and EndBinding.
 */
using System;
using System.Data;
using System.Data.Common;
using Obdalin.CYTELIO.OM;


namespace Obdalin.CYTELIO.DAL
{
	public class ParamGroupDAO : BaseDAO<ParamGroup>
	{
		protected override ParamGroup GetObject(DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			ParamGroup result = new ParamGroup();
			result.BeginBinding(state);       
			result.Id = row[ParamGroup.Names.Id].ToGuid();
			result.Version = row[ParamGroup.Names.Version].ToInt32();
			result.Modified = row[ParamGroup.Names.Modified].ToDateTimeNullable();
			result.ModifiedBy = row[ParamGroup.Names.ModifiedBy].ToGuid();
			result.Created = row[ParamGroup.Names.Created].ToDateTimeNullable();
			result.CreatedBy = row[ParamGroup.Names.CreatedBy].ToGuid();
			result.Folder_Id = row[ParamGroup.Names.Folder_Id].ToGuid();
			result.Code = DbConverter.ToString(row[ParamGroup.Names.Code]);
			result.EndBinding();
			return result;
		}
	}
}
