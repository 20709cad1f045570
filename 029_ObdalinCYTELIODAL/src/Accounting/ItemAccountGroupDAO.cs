/*
 * Turns a database row into an ItemAccountGroup entity, and inherits everything else from
 * BaseDAO<ItemAccountGroup>. A null row goes back to the base implementation.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class ItemAccountGroupDAO : BaseDAO<ItemAccountGroup>
	{
		 /// <summary>
		 /// Each column is read by the name in ItemAccountGroup.Names, between BeginBinding(state)
		 /// and EndBinding. Code and Name are plain strings; the rest are the columns shared with
		 /// the other entities.
		 /// </summary>
		 protected override ItemAccountGroup GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);
        	ItemAccountGroup obj = new ItemAccountGroup();
        	obj.BeginBinding(state);
        	obj.Id = DbConverter.ToGuid(row[ItemAccountGroup.Names.Id]);
			obj.Version = DbConverter.ToInt32(row[ItemAccountGroup.Names.Version]);
			obj.Modified = DbConverter.ToDateTimeNullable(row[ItemAccountGroup.Names.Modified]);
			obj.ModifiedBy = DbConverter.ToGuid(row[ItemAccountGroup.Names.ModifiedBy]);
			obj.Created = DbConverter.ToDateTimeNullable(row[ItemAccountGroup.Names.Created]);
			obj.CreatedBy = DbConverter.ToGuid(row[ItemAccountGroup.Names.CreatedBy]);
			obj.Folder_Id = DbConverter.ToGuid(row[ItemAccountGroup.Names.Folder_Id]);
			obj.Code = DbConverter.ToString(row[ItemAccountGroup.Names.Code]);
			obj.Name = DbConverter.ToString(row[ItemAccountGroup.Names.Name]);
            obj.EndBinding();
            return obj;
		}
		
		#region FillListMethods
		
		#endregion
	}
}
