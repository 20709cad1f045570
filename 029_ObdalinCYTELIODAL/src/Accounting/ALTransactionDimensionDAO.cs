/*
 * Builds an ALTransactionDimension from one DataRow, or returns what the base DAO gives for a null
 * row. The new instance is put into binding with the caller's state. It then receives the audit
 * fields, the folder id, the ids of its dimension, account, transaction and parent account, and
 * its typed values. EndBinding is called before it is returned.
 */
using System;
using System.Data;
using System.Linq;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class ALTransactionDimensionDAO : BaseDAO<ALTransactionDimension>
	{
		protected override ALTransactionDimension GetObject(DataRow row, ResultState state)
		{
			// The null-row branch skips all conversion and uses the base GetObject with the same
			// state.
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			// Create a new instance
			ALTransactionDimension data = new ALTransactionDimension();

			// Start binding
			data.BeginBinding(state);

			// Read from DB
			data.Id = DbConverter.ToGuid(row[ALTransactionDimension.Names.Id]);
			data.Version = DbConverter.ToInt32(row[ALTransactionDimension.Names.Version]);
			data.Modified = DbConverter.ToDateTimeNullable(row[ALTransactionDimension.Names.Modified]);
			data.ModifiedBy = DbConverter.ToGuid(row[ALTransactionDimension.Names.ModifiedBy]);
			data.Created = DbConverter.ToDateTimeNullable(row[ALTransactionDimension.Names.Created]);
			data.CreatedBy = DbConverter.ToGuid(row[ALTransactionDimension.Names.CreatedBy]);
			data.Folder_Id = DbConverter.ToGuid(row[ALTransactionDimension.Names.Folder_Id]);
			data.ALDimension_Id = DbConverter.ToGuid(row[ALTransactionDimension.Names.ALDimension_Id]);
			data.ALAccount_Id = DbConverter.ToGuid(row[ALTransactionDimension.Names.ALAccount_Id]);
			data.ALTrans_Id = DbConverter.ToGuid(row[ALTransactionDimension.Names.ALTrans_Id]);
			data.ParentALAccount_Id = DbConverter.ToGuid(row[ALTransactionDimension.Names.ParentALAccount_Id]);
			// Quantity, Percentage, Date, Unit and the three amount columns all use nullable
			// converters; String uses ToString.
			data.Quantity = DbConverter.ToDecimalNullable(row[ALTransactionDimension.Names.Quantity]);
			data.Percentage = DbConverter.ToDecimalNullable(row[ALTransactionDimension.Names.Percentage]);
			data.Date = DbConverter.ToDateTimeNullable(row[ALTransactionDimension.Names.Date]);
			data.Unit = DbConverter.ToDecimalNullable(row[ALTransactionDimension.Names.Unit]);
			data.String = DbConverter.ToString(row[ALTransactionDimension.Names.String]);
			data.Amount = DbConverter.ToDecimalNullable(row[ALTransactionDimension.Names.Amount]);
			data.CurrencyAmount = DbConverter.ToDecimalNullable(row[ALTransactionDimension.Names.CurrencyAmount]);
			// Amount2 is read the same way as Amount and CurrencyAmount, as a nullable decimal.
			data.Amount2 = DbConverter.ToDecimalNullable(row[ALTransactionDimension.Names.Amount2]);

			// End Binding
			data.EndBinding();

			return data;
		}
	}
}
