/*
 * Builds one GLAccountBalanceCurrency from a result row through the base DAO's GetObject hook,
 * reading the same column set as CustomerBalanceCurrencyDAO by the names in
 * GLAccountBalanceCurrency.Names and converting each through DbConverter between BeginBinding and
 * EndBinding.
 */
using System;
using System.Data;
using System.Data.Common;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class GLAccountBalanceCurrencyDAO : BaseDAO<GLAccountBalanceCurrency>
	{
		protected override GLAccountBalanceCurrency GetObject(DataRow row, ResultState state)
		{
			// A null row is handed to the base implementation with the caller's state, and that
			// result is returned instead of a new object.
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			GLAccountBalanceCurrency t	= new GLAccountBalanceCurrency();

			// All assignments sit between this call and EndBinding, and a column added later
			// belongs inside that bracket.
			t.BeginBinding(state);

			// Generated code:

			// Based on GLAccountBalanceCurrency.Names
			t.Id                                                                                   = DbConverter.ToGuid(row[GLAccountBalanceCurrency.Names.Id]);
			// The string indexer on DataRow throws for any column name the result set lacks, so
			// the query must select every name used here.
			t.Version                                                                              = DbConverter.ToInt32(row[GLAccountBalanceCurrency.Names.Version]);
			t.Modified                                                                             = DbConverter.ToDateTimeNullable(row[GLAccountBalanceCurrency.Names.Modified]);
			t.ModifiedBy                                                                           = DbConverter.ToGuid(row[GLAccountBalanceCurrency.Names.ModifiedBy]);
			t.Created                                                                              = DbConverter.ToDateTimeNullable(row[GLAccountBalanceCurrency.Names.Created]);
			t.CreatedBy                                                                            = DbConverter.ToGuid(row[GLAccountBalanceCurrency.Names.CreatedBy]);
			t.Folder_Id                                                                            = DbConverter.ToGuid(row[GLAccountBalanceCurrency.Names.Folder_Id]);
			// Parent, book year and book period are kept as Guid ids only, and no related objects
			// are read.
			t.Parent_Id                                                                            = DbConverter.ToGuid(row[GLAccountBalanceCurrency.Names.Parent_Id]);
			t.BookYear_Id                                                                          = DbConverter.ToGuid(row[GLAccountBalanceCurrency.Names.BookYear_Id]);
			t.BookPeriod_Id                                                                        = DbConverter.ToGuid(row[GLAccountBalanceCurrency.Names.BookPeriod_Id]);
			// Debit, Credit and Total use the nullable decimal conversion, while IsAmount2 uses
			// the plain ToBool.
			t.Debit                                                                                = DbConverter.ToDecimalNullable(row[GLAccountBalanceCurrency.Names.Debit]);
			t.Credit                                                                               = DbConverter.ToDecimalNullable(row[GLAccountBalanceCurrency.Names.Credit]);
			t.Total                                                                                = DbConverter.ToDecimalNullable(row[GLAccountBalanceCurrency.Names.Total]);
			t.IsAmount2                                                                            = DbConverter.ToBool(row[GLAccountBalanceCurrency.Names.IsAmount2]);

			// EndBinding is the last step before the object is returned.
			t.EndBinding();

			return t;
		}
	}
}
