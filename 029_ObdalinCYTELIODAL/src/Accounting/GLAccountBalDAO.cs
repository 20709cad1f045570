/*
 * Loads GL accounts together with their balance totals. Queries are limited by default to the book
 * year of the current DAL context. GetObject builds each GLAccountBal from one row, taking the
 * common account columns through GetBaseGLAccount and the balance columns through GetTotalBalance,
 * all within one BeginBinding/EndBinding pair.
 */
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class GLAccountBalDAO : BaseGLAccountDAO<OM.Accounting.GLAccountBal>
    {
        protected override IList<Condition> GetDefaultFilter()
        {
            IList<Condition> filter = new List<Condition>();
            // Without a current context no book year filter is added, so rows from every book year
            // are returned.
            if(DALEngine.CurrentContext != null)
                filter.Add(Condition.Eq(OM.Accounting.GLAccountBal.Names.BookYear_Id, DALEngine.CurrentContext.BookYearId));

            return filter;
        }

        /// <summary>
        /// Reads the totals columns from the same row the account came from. Each amount may be
        /// null, and a null row gives a null TotalBalance.
        /// </summary>
        protected OM.Accounting.TotalBalance GetTotalBalance(DataRow row)
        {
            if (row == null) return null;

            return new OM.Accounting.TotalBalance()
                           {
                               BookYear_Id = DbConverter.ToGuid(row[OM.Accounting.TotalBalance.Names.BookYear_Id]),
                               Final = DbConverter.ToDecimalNullable(row[OM.Accounting.TotalBalance.Names.Final]),
                               FinalCredit = DbConverter.ToDecimalNullable(row[OM.Accounting.TotalBalance.Names.FinalCredit]),
                               FinalDebit = DbConverter.ToDecimalNullable(row[OM.Accounting.TotalBalance.Names.FinalDebit]),
                               Initial = DbConverter.ToDecimalNullable(row[OM.Accounting.TotalBalance.Names.Initial]),
                               Total = DbConverter.ToDecimalNullable(row[OM.Accounting.TotalBalance.Names.Total]),
                               TotalCredit = DbConverter.ToDecimalNullable(row[OM.Accounting.TotalBalance.Names.TotalCredit]),
                               TotalDebit = DbConverter.ToDecimalNullable(row[OM.Accounting.TotalBalance.Names.TotalDebit])
                           };
        }

        internal override OM.Accounting.GLAccountBal GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override OM.Accounting.GLAccountBal GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);

            OM.Accounting.GLAccountBal glAccount = new OM.Accounting.GLAccountBal();

            // Binding starts with the caller's state before any property is set. It ends with
            // EndBinding only after all fields, including the totals, are filled.
            glAccount.BeginBinding(state);

            GetBaseGLAccount(row, glAccount);
            
            //TotalBalance
            glAccount.TotalBalanceCurrent = GetTotalBalance(row);
            
            glAccount.EndBinding();
            return glAccount;

        }

        internal OM.Accounting.GLAccountBal GetGLAccountBal(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }
    }
}
