/*
 * Turns a database row into a PayCode entity, and inherits everything else from BaseDAO<PayCode>.
 * A null row goes back to the base implementation.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class PayCodeDAO : BaseDAO<PayCode>
	{
		 /// <summary>
		 /// Days1 and Days2 are read as nullable ints, so either one can be absent independently.
		 /// EndOfMonth is a plain bool. All assignments sit between BeginBinding(state) and
		 /// EndBinding.
		 /// </summary>
		 protected override PayCode GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);
        	PayCode obj = new PayCode();
        	obj.BeginBinding(state);
        	obj.Id = DbConverter.ToGuid(row[PayCode.Names.Id]);
			obj.Version = DbConverter.ToInt32(row[PayCode.Names.Version]);
			obj.Modified = DbConverter.ToDateTimeNullable(row[PayCode.Names.Modified]);
			obj.ModifiedBy = DbConverter.ToGuid(row[PayCode.Names.ModifiedBy]);
			obj.Created = DbConverter.ToDateTimeNullable(row[PayCode.Names.Created]);
			obj.CreatedBy = DbConverter.ToGuid(row[PayCode.Names.CreatedBy]);
			obj.Folder_Id = DbConverter.ToGuid(row[PayCode.Names.Folder_Id]);
			obj.Code = DbConverter.ToString(row[PayCode.Names.Code]);
			obj.Name = DbConverter.ToString(row[PayCode.Names.Name]);
			obj.Days1 = DbConverter.ToInt32Nullable(row[PayCode.Names.Days1]);
			obj.EndOfMonth = DbConverter.ToBool(row[PayCode.Names.EndOfMonth]);
			obj.Days2 = DbConverter.ToInt32Nullable(row[PayCode.Names.Days2]);
            obj.EndBinding();
            return obj;
		}
		
		#region FillListMethods
		
		#endregion
	}
}
