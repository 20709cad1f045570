/*
 * Fills a new ALSubAccount from one DataRow, or returns the base DAO result when the row is null.
 * The column values are converted with DbConverter and set while the object is in binding, which
 * is opened with the given state and closed by EndBinding.
 */
using System;
using System.Data;
using System.Linq;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class ALSubAccountDAO : BaseDAO<ALSubAccount>
	{
		protected override ALSubAccount GetObject(DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			// Create a new instance
			ALSubAccount data = new ALSubAccount();

			// Start binding
			data.BeginBinding(state);

			// Read from DB
			data.Id = DbConverter.ToGuid(row[ALSubAccount.Names.Id]);
			data.Version = DbConverter.ToInt32(row[ALSubAccount.Names.Version]);
			data.Modified = DbConverter.ToDateTimeNullable(row[ALSubAccount.Names.Modified]);
			data.ModifiedBy = DbConverter.ToGuid(row[ALSubAccount.Names.ModifiedBy]);
			data.Created = DbConverter.ToDateTimeNullable(row[ALSubAccount.Names.Created]);
			data.CreatedBy = DbConverter.ToGuid(row[ALSubAccount.Names.CreatedBy]);
			data.Folder_Id = DbConverter.ToGuid(row[ALSubAccount.Names.Folder_Id]);
			data.ParentALAccount_Id = DbConverter.ToGuid(row[ALSubAccount.Names.ParentALAccount_Id]);
			data.ALAccount_Id = DbConverter.ToGuid(row[ALSubAccount.Names.ALAccount_Id]);
			// Percentage uses the non-nullable ToDecimal, unlike Unit on the next line and the
			// percentage columns of the other accounting DAOs, which use ToDecimalNullable.
			data.Percentage = DbConverter.ToDecimal(row[ALSubAccount.Names.Percentage]);
			data.Unit = DbConverter.ToDecimalNullable(row[ALSubAccount.Names.Unit]);

			// End Binding
			data.EndBinding();

			return data;
		}
	}
}
