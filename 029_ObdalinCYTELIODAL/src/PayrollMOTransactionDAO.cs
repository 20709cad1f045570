/*
 * Converts one DataRow into a PayrollMOTransaction for BaseDAO. Null rows go to the base class;
 * other rows are copied column by column through DbConverter between BeginBinding and EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class PayrollMOTransactionDAO : BaseDAO<PayrollMOTransaction>
	{
		protected override PayrollMOTransaction GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);

			PayrollMOTransaction item = new PayrollMOTransaction();
			item.BeginBinding(state);
			item.Id = DbConverter.ToGuid(row[PayrollMOTransaction.Names.Id]);
			item.Version = DbConverter.ToInt32(row[PayrollMOTransaction.Names.Version]);
			item.Modified = DbConverter.ToDateTimeNullable(row[PayrollMOTransaction.Names.Modified]);
			item.ModifiedBy = DbConverter.ToGuid(row[PayrollMOTransaction.Names.ModifiedBy]);
			item.Created = DbConverter.ToDateTimeNullable(row[PayrollMOTransaction.Names.Created]);
			item.CreatedBy = DbConverter.ToGuid(row[PayrollMOTransaction.Names.CreatedBy]);
			// GLTrans_Id is kept as a bare Guid; no linked transaction is loaded here.
			item.GLTrans_Id = DbConverter.ToGuid(row[PayrollMOTransaction.Names.GLTrans_Id]);
			item.Detail = DbConverter.ToString(row[PayrollMOTransaction.Names.Detail]);
			item.LongDetail = DbConverter.ToString(row[PayrollMOTransaction.Names.LongDetail]);
			// Type is read as a 32-bit integer; any meaning of its values is decided outside this
			// method.
			item.Type = DbConverter.ToInt32(row[PayrollMOTransaction.Names.Type]);
			item.Filename = DbConverter.ToString(row[PayrollMOTransaction.Names.Filename]);
			item.EndBinding();
			return item;
		}


	}
}
