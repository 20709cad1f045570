/*
 * Builds one GLAccountBalance_TotCurrency from a result row through the base DAO's GetObject hook,
 * reading the same columns as the customer and supplier total DAOs by the names in
 * GLAccountBalance_TotCurrency.Names, each converted through DbConverter between BeginBinding and
 * EndBinding.
 */
using System;
using System.Data;
using System.Data.Common;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class GLAccountBalance_TotCurrencyDAO : BaseDAO<GLAccountBalance_TotCurrency>
	{
		protected override GLAccountBalance_TotCurrency GetObject(DataRow row, ResultState state)
		{
			// A null row goes to the base GetObject with the same state and that result is
			// returned, so nothing of this type is built for it.
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			GLAccountBalance_TotCurrency t	= new GLAccountBalance_TotCurrency();

			// Binding begins with the caller's state before any property is set, and every column
			// assignment, including any new one, belongs before EndBinding.
			t.BeginBinding(state);

			// Generated code:

			// Based on GLAccountBalance_TotCurrency.Names
			t.Id                                                                              = DbConverter.ToGuid(row[GLAccountBalance_TotCurrency.Names.Id]);
			// DataRow's string indexer throws when the named column is missing, so every name
			// below must be present in the query's result.
			t.Version                                                                         = DbConverter.ToInt32(row[GLAccountBalance_TotCurrency.Names.Version]);
			t.Modified                                                                        = DbConverter.ToDateTimeNullable(row[GLAccountBalance_TotCurrency.Names.Modified]);
			t.ModifiedBy                                                                      = DbConverter.ToGuid(row[GLAccountBalance_TotCurrency.Names.ModifiedBy]);
			t.Created                                                                         = DbConverter.ToDateTimeNullable(row[GLAccountBalance_TotCurrency.Names.Created]);
			t.CreatedBy                                                                       = DbConverter.ToGuid(row[GLAccountBalance_TotCurrency.Names.CreatedBy]);
			t.Folder_Id                                                                       = DbConverter.ToGuid(row[GLAccountBalance_TotCurrency.Names.Folder_Id]);
			// Unlike GLAccountBalanceCurrencyDAO, there is no book period id here; only parent and
			// book year ids are read.
			t.Parent_Id                                                                       = DbConverter.ToGuid(row[GLAccountBalance_TotCurrency.Names.Parent_Id]);
			t.BookYear_Id                                                                     = DbConverter.ToGuid(row[GLAccountBalance_TotCurrency.Names.BookYear_Id]);
			// All seven amounts use the nullable decimal conversion, while IsAmount2 uses the
			// plain ToBool.
			t.Initial                                                                         = DbConverter.ToDecimalNullable(row[GLAccountBalance_TotCurrency.Names.Initial]);
			t.Total                                                                           = DbConverter.ToDecimalNullable(row[GLAccountBalance_TotCurrency.Names.Total]);
			t.Final                                                                           = DbConverter.ToDecimalNullable(row[GLAccountBalance_TotCurrency.Names.Final]);
			t.TotalDebit                                                                      = DbConverter.ToDecimalNullable(row[GLAccountBalance_TotCurrency.Names.TotalDebit]);
			t.TotalCredit                                                                     = DbConverter.ToDecimalNullable(row[GLAccountBalance_TotCurrency.Names.TotalCredit]);
			t.FinalDebit                                                                      = DbConverter.ToDecimalNullable(row[GLAccountBalance_TotCurrency.Names.FinalDebit]);
			t.FinalCredit                                                                     = DbConverter.ToDecimalNullable(row[GLAccountBalance_TotCurrency.Names.FinalCredit]);
			t.IsAmount2                                                                       = DbConverter.ToBool(row[GLAccountBalance_TotCurrency.Names.IsAmount2]);

			// EndBinding closes the bracket opened above and is the last step before the object is
			// returned.
			t.EndBinding();

			return t;
		}
	}
}
