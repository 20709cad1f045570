/*
 * Builds one CustomerBalance_TotCurrency from a result row by overriding the base DAO's GetObject
 * hook; each column is read by its name in CustomerBalance_TotCurrency.Names and converted through
 * DbConverter, and all assignments are made between BeginBinding and EndBinding.
 */
using System;
using System.Data;
using System.Data.Common;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class CustomerBalance_TotCurrencyDAO : BaseDAO<CustomerBalance_TotCurrency>
	{
		protected override CustomerBalance_TotCurrency GetObject(DataRow row, ResultState state)
		{
			// A null row is handed to the base GetObject with the same state and that result is
			// returned, so no object of this type is built.
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			CustomerBalance_TotCurrency t	= new CustomerBalance_TotCurrency();

			// Binding starts with the caller's state before the first property is set and ends
			// with EndBinding just before the return, so any new column must be assigned between
			// the two calls.
			t.BeginBinding(state);

			// Generated code:

			// Based on CustomerBalance_TotCurrency.Names
			t.Id                                                                          = DbConverter.ToGuid(row[CustomerBalance_TotCurrency.Names.Id]);
			// Each lookup uses DataRow's string indexer, which throws when the column is absent,
			// so the query must return every name used below.
			t.Version                                                                     = DbConverter.ToInt32(row[CustomerBalance_TotCurrency.Names.Version]);
			t.Modified                                                                    = DbConverter.ToDateTimeNullable(row[CustomerBalance_TotCurrency.Names.Modified]);
			t.ModifiedBy                                                                  = DbConverter.ToGuid(row[CustomerBalance_TotCurrency.Names.ModifiedBy]);
			t.Created                                                                     = DbConverter.ToDateTimeNullable(row[CustomerBalance_TotCurrency.Names.Created]);
			t.CreatedBy                                                                   = DbConverter.ToGuid(row[CustomerBalance_TotCurrency.Names.CreatedBy]);
			t.Folder_Id                                                                   = DbConverter.ToGuid(row[CustomerBalance_TotCurrency.Names.Folder_Id]);
			// Unlike CustomerBalanceCurrencyDAO, this row has no book period id; only parent and
			// book year ids are read.
			t.Parent_Id                                                                   = DbConverter.ToGuid(row[CustomerBalance_TotCurrency.Names.Parent_Id]);
			t.BookYear_Id                                                                 = DbConverter.ToGuid(row[CustomerBalance_TotCurrency.Names.BookYear_Id]);
			// All seven amounts use the nullable decimal conversion: Initial, Total, Final and the
			// total and final debit and credit splits.
			t.Initial                                                                     = DbConverter.ToDecimalNullable(row[CustomerBalance_TotCurrency.Names.Initial]);
			t.Total                                                                       = DbConverter.ToDecimalNullable(row[CustomerBalance_TotCurrency.Names.Total]);
			t.Final                                                                       = DbConverter.ToDecimalNullable(row[CustomerBalance_TotCurrency.Names.Final]);
			t.TotalDebit                                                                  = DbConverter.ToDecimalNullable(row[CustomerBalance_TotCurrency.Names.TotalDebit]);
			t.TotalCredit                                                                 = DbConverter.ToDecimalNullable(row[CustomerBalance_TotCurrency.Names.TotalCredit]);
			t.FinalDebit                                                                  = DbConverter.ToDecimalNullable(row[CustomerBalance_TotCurrency.Names.FinalDebit]);
			t.FinalCredit                                                                 = DbConverter.ToDecimalNullable(row[CustomerBalance_TotCurrency.Names.FinalCredit]);
			t.IsAmount2                                                                   = DbConverter.ToBool(row[CustomerBalance_TotCurrency.Names.IsAmount2]);

			t.EndBinding();

			return t;
		}
	}
}
