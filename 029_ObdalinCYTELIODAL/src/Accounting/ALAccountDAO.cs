/*
 * Builds an ALAccount object from one database row. A null row is handed to the base DAO.
 * Otherwise a new instance is created and put into binding with the given result state. It is then
 * filled column by column through DbConverter, using the ALAccount.Names column keys, and closed
 * with EndBinding before it is returned.
 */
using System;
using System.Data;
using System.Linq;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class ALAccountDAO : BaseDAO<ALAccount>
	{
		protected override ALAccount GetObject(DataRow row, ResultState state)
		{
			// A null row goes straight to the base implementation, so for a missing row the caller
			// gets whatever BaseDAO returns rather than a half-filled account.
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			// Create a new instance
			ALAccount data = new ALAccount();

			// Start binding
			data.BeginBinding(state);

			// Read from DB
			data.Id = DbConverter.ToGuid(row[ALAccount.Names.Id]);
			data.Version = DbConverter.ToInt32(row[ALAccount.Names.Version]);
			data.Modified = DbConverter.ToDateTimeNullable(row[ALAccount.Names.Modified]);
			data.ModifiedBy = DbConverter.ToGuid(row[ALAccount.Names.ModifiedBy]);
			data.Created = DbConverter.ToDateTimeNullable(row[ALAccount.Names.Created]);
			data.CreatedBy = DbConverter.ToGuid(row[ALAccount.Names.CreatedBy]);
			data.Folder_Id = DbConverter.ToGuid(row[ALAccount.Names.Folder_Id]);
			data.ALCategory_Id = DbConverter.ToGuid(row[ALAccount.Names.ALCategory_Id]);
			data.ALDimension_Id = DbConverter.ToGuid(row[ALAccount.Names.ALDimension_Id]);
			data.ALAccount_Id = DbConverter.ToGuid(row[ALAccount.Names.ALAccount_Id]);
			data.Name = DbConverter.ToString(row[ALAccount.Names.Name]);
			data.Code = DbConverter.ToString(row[ALAccount.Names.Code]);
			data.IsLocked = DbConverter.ToBool(row[ALAccount.Names.IsLocked]);
			data.IsMultipleAccount = DbConverter.ToBool(row[ALAccount.Names.IsMultipleAccount]);
			data.IsHidden = DbConverter.ToBool(row[ALAccount.Names.IsHidden]);
			// MemoType is first read as text through Convert.ToString, then parsed into the
			// MemoType enum by DbConverter.ToEnum.
			data.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[ALAccount.Names.MemoType]));
			data.Memo = DbConverter.ToString(row[ALAccount.Names.Memo]);

			// End Binding
			data.EndBinding();

			return data;
		}
	}
}
