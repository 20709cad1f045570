/*
 * Builds one BalanceRe from a result row by overriding the base DAO's GetObject hook, reading each
 * column by its name in BalanceRe.Names and converting it through DbConverter between BeginBinding
 * and EndBinding.
 */
using System;
using System.Data;
using System.Data.Common;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class BalanceReDAO : BaseDAO<BalanceRe>
	{
		protected override BalanceRe GetObject(DataRow row, ResultState state)
		{
			// A null row is passed to the base implementation with the same state, and that result
			// is returned instead of a new BalanceRe.
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			BalanceRe t	= new BalanceRe();

			// Every column assignment has to sit between this call and EndBinding.
			t.BeginBinding(state);

			// Generated code:

			// Based on BalanceRe.Names
			t.Id                                                              = DbConverter.ToGuid(row[BalanceRe.Names.Id]);
			t.Version                                                         = DbConverter.ToInt32(row[BalanceRe.Names.Version]);
			t.Modified                                                        = DbConverter.ToDateTimeNullable(row[BalanceRe.Names.Modified]);
			t.ModifiedBy                                                      = DbConverter.ToGuid(row[BalanceRe.Names.ModifiedBy]);
			t.Created                                                         = DbConverter.ToDateTimeNullable(row[BalanceRe.Names.Created]);
			t.CreatedBy                                                       = DbConverter.ToGuid(row[BalanceRe.Names.CreatedBy]);
			t.Folder_Id                                                       = DbConverter.ToGuid(row[BalanceRe.Names.Folder_Id]);
			// Started and Ended use the non-nullable ToDateTime, unlike Created and Modified
			// above.
			t.Started                                                         = DbConverter.ToDateTime(row[BalanceRe.Names.Started]);
			t.Ended                                                           = DbConverter.ToDateTime(row[BalanceRe.Names.Ended]);

			t.EndBinding();

			return t;
		}
	}
}
