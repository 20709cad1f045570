/*
 * Builds one CustomerBalanceCurrency from a result row by overriding the base DAO's GetObject
 * hook, reading each column by its name in CustomerBalanceCurrency.Names and converting it through
 * DbConverter between BeginBinding and EndBinding.
 */
using System;
using System.Data;
using System.Data.Common;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class CustomerBalanceCurrencyDAO : BaseDAO<CustomerBalanceCurrency>
	{
		protected override CustomerBalanceCurrency GetObject(DataRow row, ResultState state)
		{
			// A null row goes to the base implementation with the same state, and that result is
			// returned without change.
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			CustomerBalanceCurrency t	= new CustomerBalanceCurrency();

			// The caller's binding state is applied before any property is set, and any column
			// assignment added later belongs before EndBinding.
			t.BeginBinding(state);

			// Generated code:

			// Based on CustomerBalanceCurrency.Names
			t.Id                                                                                           = DbConverter.ToGuid(row[CustomerBalanceCurrency.Names.Id]);
			// DataRow's string indexer throws if the result set lacks the named column, so the
			// query feeding this DAO has to select every name used here.
			t.Version                                                                                      = DbConverter.ToInt32(row[CustomerBalanceCurrency.Names.Version]);
			t.Modified                                                                                     = DbConverter.ToDateTimeNullable(row[CustomerBalanceCurrency.Names.Modified]);
			t.ModifiedBy                                                                                   = DbConverter.ToGuid(row[CustomerBalanceCurrency.Names.ModifiedBy]);
			t.Created                                                                                      = DbConverter.ToDateTimeNullable(row[CustomerBalanceCurrency.Names.Created]);
			t.CreatedBy                                                                                    = DbConverter.ToGuid(row[CustomerBalanceCurrency.Names.CreatedBy]);
			t.Folder_Id                                                                                    = DbConverter.ToGuid(row[CustomerBalanceCurrency.Names.Folder_Id]);
			// Parent, book year and book period are read only as Guid ids, and no related objects
			// are loaded here.
			t.Parent_Id                                                                                    = DbConverter.ToGuid(row[CustomerBalanceCurrency.Names.Parent_Id]);
			t.BookYear_Id                                                                                  = DbConverter.ToGuid(row[CustomerBalanceCurrency.Names.BookYear_Id]);
			t.BookPeriod_Id                                                                                = DbConverter.ToGuid(row[CustomerBalanceCurrency.Names.BookPeriod_Id]);
			// Debit, Credit and Total go through the nullable decimal conversion, while IsAmount2
			// below uses the plain ToBool.
			t.Debit                                                                                        = DbConverter.ToDecimalNullable(row[CustomerBalanceCurrency.Names.Debit]);
			t.Credit                                                                                       = DbConverter.ToDecimalNullable(row[CustomerBalanceCurrency.Names.Credit]);
			t.Total                                                                                        = DbConverter.ToDecimalNullable(row[CustomerBalanceCurrency.Names.Total]);
			t.IsAmount2                                                                                    = DbConverter.ToBool(row[CustomerBalanceCurrency.Names.IsAmount2]);

			t.EndBinding();

			return t;
		}
	}
}
