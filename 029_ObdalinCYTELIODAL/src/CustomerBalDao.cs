/*
 * Reads customer balance rows for the current book year and offers two mappings. GetObject builds
 * a bound CustomerBal from the shared customer columns, while GetTotalBalance builds an unbound
 * TotalBalance of nullable totals. The default filter uses the book year that
 * DALEngine.CurrentContext holds at the moment GetDefaultFilter is called.
 */
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Implémentation de DataAccessObject pour la classe métier CUSTOMERBAL.
    /// </summary>
    public class CustomerBalDAO : BaseCustomerDAO<CustomerBal>
    {
        /// <summary>
        /// Returns null for a null row, unlike GetObject, and calls neither BeginBinding nor
        /// EndBinding on the TotalBalance.
        /// </summary>
        internal TotalBalance GetTotalBalance(DataRow row)
        {
            if (row == null)
                return null;

            TotalBalance totalBalance = new TotalBalance();
            totalBalance.BookYear_Id = DbConverter.ToGuid(row[TotalBalance.Names.BookYear_Id]);
            // Every amount is read as a nullable decimal.
            totalBalance.Final = DbConverter.ToDecimalNullable(row[TotalBalance.Names.Final]);
            totalBalance.FinalCredit = DbConverter.ToDecimalNullable(row[TotalBalance.Names.FinalCredit]);
            totalBalance.FinalDebit = DbConverter.ToDecimalNullable(row[TotalBalance.Names.FinalDebit]);
            totalBalance.Initial = DbConverter.ToDecimalNullable(row[TotalBalance.Names.Initial]);
            totalBalance.Total = DbConverter.ToDecimalNullable(row[TotalBalance.Names.Total]);
            totalBalance.TotalCredit = DbConverter.ToDecimalNullable(row[TotalBalance.Names.TotalCredit]);
            totalBalance.TotalDebit = DbConverter.ToDecimalNullable(row[TotalBalance.Names.TotalDebit]);

            return totalBalance;
        }

        /// <summary>
        /// Keeps rows whose BookYear_Id equals the context's current book year or is null. For
        /// example, if the current year is X, rows of year X and rows with no year pass, and rows
        /// of any other year are excluded.
        /// </summary>
        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition>()
            {
				Condition.Or(Condition.Eq(TotalBalance.Names.BookYear_Id, DALEngine.CurrentContext.BookYearId), Condition.IsNull(TotalBalance.Names.BookYear_Id))
            };
        }

        internal override CustomerBal GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override CustomerBal GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            CustomerBal customerBal = new CustomerBal();
            customerBal.BeginBinding(state);
            GetBaseCustomer(row, customerBal);
            customerBal.EndBinding();

            return customerBal;
        }

        internal CustomerBal GetCustomerBal(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }
    }
}
