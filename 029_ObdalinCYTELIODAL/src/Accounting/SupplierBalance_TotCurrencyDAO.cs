/*
 * Builds one SupplierBalance_TotCurrency from a result row through the base DAO's GetObject hook.
 * It uses the same column set as the customer and GL account total DAOs, each read by its name in
 * SupplierBalance_TotCurrency.Names and converted through DbConverter between BeginBinding and
 * EndBinding.
 */
using System;
using System.Data;
using System.Data.Common;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class SupplierBalance_TotCurrencyDAO : BaseDAO<SupplierBalance_TotCurrency>
	{
		protected override SupplierBalance_TotCurrency GetObject(DataRow row, ResultState state)
		{
			// A null row is passed to the base GetObject with the caller's state, and that result
			// is returned instead of a new object.
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			SupplierBalance_TotCurrency t	= new SupplierBalance_TotCurrency();

			// Every property is assigned after this call and before EndBinding, and a column added
			// later must go inside the same bracket.
			t.BeginBinding(state);

			// Generated code:

			// Based on SupplierBalance_TotCurrency.Names
			t.Id                                                                              = DbConverter.ToGuid(row[SupplierBalance_TotCurrency.Names.Id]);
			// Each lookup uses DataRow's string indexer, which throws if the column is absent, so
			// the query must return every name used here.
			t.Version                                                                         = DbConverter.ToInt32(row[SupplierBalance_TotCurrency.Names.Version]);
			t.Modified                                                                        = DbConverter.ToDateTimeNullable(row[SupplierBalance_TotCurrency.Names.Modified]);
			t.ModifiedBy                                                                      = DbConverter.ToGuid(row[SupplierBalance_TotCurrency.Names.ModifiedBy]);
			t.Created                                                                         = DbConverter.ToDateTimeNullable(row[SupplierBalance_TotCurrency.Names.Created]);
			t.CreatedBy                                                                       = DbConverter.ToGuid(row[SupplierBalance_TotCurrency.Names.CreatedBy]);
			t.Folder_Id                                                                       = DbConverter.ToGuid(row[SupplierBalance_TotCurrency.Names.Folder_Id]);
			// Only parent and book year ids are read; unlike the per-period balance DAOs, there is
			// no book period id.
			t.Parent_Id                                                                       = DbConverter.ToGuid(row[SupplierBalance_TotCurrency.Names.Parent_Id]);
			t.BookYear_Id                                                                     = DbConverter.ToGuid(row[SupplierBalance_TotCurrency.Names.BookYear_Id]);
			// Initial, Total, Final and the four debit and credit amounts all use the nullable
			// decimal conversion.
			t.Initial                                                                         = DbConverter.ToDecimalNullable(row[SupplierBalance_TotCurrency.Names.Initial]);
			t.Total                                                                           = DbConverter.ToDecimalNullable(row[SupplierBalance_TotCurrency.Names.Total]);
			t.Final                                                                           = DbConverter.ToDecimalNullable(row[SupplierBalance_TotCurrency.Names.Final]);
			t.TotalDebit                                                                      = DbConverter.ToDecimalNullable(row[SupplierBalance_TotCurrency.Names.TotalDebit]);
			t.TotalCredit                                                                     = DbConverter.ToDecimalNullable(row[SupplierBalance_TotCurrency.Names.TotalCredit]);
			t.FinalDebit                                                                      = DbConverter.ToDecimalNullable(row[SupplierBalance_TotCurrency.Names.FinalDebit]);
			t.FinalCredit                                                                     = DbConverter.ToDecimalNullable(row[SupplierBalance_TotCurrency.Names.FinalCredit]);
			t.IsAmount2                                                                       = DbConverter.ToBool(row[SupplierBalance_TotCurrency.Names.IsAmount2]);

			// EndBinding is the last step before the built object is returned.
			t.EndBinding();

			return t;
		}
	}
}
