namespace Obdalin.CYTELIO.DAL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obdalin.CYTELIO.DAL.Accounting;
    using Obdalin.CYTELIO.OM;
    using Obdalin.CYTELIO.OM.Accounting;

    /// <summary>
    /// Updates the period balances and yearly totals for ledger,
    /// customer and supplier accounts, based on the balance changes held in this collection.
    /// </summary>
    internal class BalanceDataSnapshot : BalanceChangedCollection
    {
        /// <summary>
        /// Processes the balance changed snapshot.
        /// </summary>
        internal void ProcessBalanceChangedSnapshot()
        {
            // Sums the changes per account and period, so each period balance row is read and
            // written once, however many postings touched it.
            var changes = from change in this
                          group change by new
                          {
                              change.AccountType,
                              change.AccountId,
                              change.PeriodId 
                          } into grp
                          select new
                          {
                              grp.Key.AccountType,
                              grp.Key.AccountId,
                              grp.Key.PeriodId,
                              DebitChange = grp.Sum(p => p.DebitChange),
                              CreditChange = grp.Sum(p => p.CreditChange)
                          };
            Balance balance = null;
            ICriteria criteria = null;
            IList<TotalBalanceChange> totalChanges = new List<TotalBalanceChange>();
            IList<BookYear> years = DALEngine.CurrentContext.LocalFolder.BookYears;

            bool shouldProcessNextPeriods = false;
            bool shouldProcessNextPeriodsForResultGL = false;
            GLAccount resultGL = null;
            // This is expected to be the one ledger account whose central account type has class
            // Result_9. UniqueResult is used, so more than one match is not handled here. If there
            // is none, result-account changes stay in their own year only.
            GLAccount ca7GL = new GLAccountDAO().CreateCriteria().CreateAlias("c", typeof(CentralAccountType), CentralAccountType.Names.Id, BaseGLAccount.Names.CentralAccountType_Id).Add(Condition.Eq("c." + CentralAccountType.Names.Class, global::Obdalin.CYTELIO.OM.CAClass.Result_9)).UniqueResult<GLAccount>();

            foreach (var dataChange in changes)
            {
                balance = null;
                criteria = null;
                resultGL = null;
                shouldProcessNextPeriods = false;
                shouldProcessNextPeriodsForResultGL = false;
                var period = new BookPeriodDAO().Load(dataChange.PeriodId);

                switch (dataChange.AccountType)
                {
                    case BalanceAccountType.GLAccount:
                        {
                            criteria = new GLAccountBalanceDAO().CreateCriteria();

                            resultGL = new GLAccountDAO().Load(dataChange.AccountId);
                            //year before the last
                            if (period.BookYear.Number.Value < years.Count)
                            {
                                // A result account that has no Result_9 counterpart gets no
                                // carry-forward at all.
                                if (!resultGL.IsResultAccount)
                                {
                                    shouldProcessNextPeriods = true;
                                }
                                else if (ca7GL != null)
                                {
                                    shouldProcessNextPeriodsForResultGL = true;
                                }
                            }
                            break;
                        }
                    case BalanceAccountType.Customer:
                        {
                            criteria = new CustomerBalanceDAO().CreateCriteria();
                            //year before the last
                            if (period.BookYear.Number.Value < years.Count)
                            {
                                shouldProcessNextPeriods = true;
                            }
                            break;
                        }
                    case BalanceAccountType.Supplier:
                        {
                            criteria = new SupplierBalanceDAO().CreateCriteria();
                            if (period.BookYear.Number.Value < years.Count)
                            {
                                shouldProcessNextPeriods = true;
                            }
                            break;
                        }
                }

                // Criteria stays null for an account type not listed above. In that case this line
                // throws.
                criteria.Add(Condition.Eq("Parent_Id", dataChange.AccountId));
                criteria.Add(Condition.Eq("BookPeriod_Id", dataChange.PeriodId));
                switch (dataChange.AccountType)
                {
                    case BalanceAccountType.GLAccount:
                        {
                            balance = criteria.UniqueResult<GLAccountBalance>();
                            break;
                        }
                    case BalanceAccountType.Customer:
                        {
                            balance = criteria.UniqueResult<CustomerBalance>();
                            break;
                        }
                    case BalanceAccountType.Supplier:
                        {
                            balance = criteria.UniqueResult<SupplierBalance>();
                            break;
                        }
                }
                if (balance == null)
                {
                    switch (dataChange.AccountType)
                    {
                        case BalanceAccountType.GLAccount:
                            {
                                balance = new GLAccountBalance(dataChange.AccountId, dataChange.PeriodId, period.BookYear_Id, period.Folder_Id);
                                break;
                            }
                        case BalanceAccountType.Customer:
                            {
                                balance = new CustomerBalance(dataChange.AccountId, dataChange.PeriodId, period.BookYear_Id, period.Folder_Id);
                                break;
                            }
                        case BalanceAccountType.Supplier:
                            {
                                balance = new SupplierBalance(dataChange.AccountId, dataChange.PeriodId, period.BookYear_Id, period.Folder_Id);
                                break;
                            }
                    }
                }
                // A closed period or year may receive a group whose net change is zero, but
                // nothing else. An exception here stops the remaining groups, and the rows saved
                // so far are not reverted in this method.
                if (dataChange.CreditChange != 0m || dataChange.DebitChange != 0m)
                {
                    if (period.IsClosed || period.BookYear.IsClosed)
                    {
                        throw new Exception("You are trying to make an update which would lead to Balance update in closed Period");
                    }
                }
                balance.Credit = (balance.Credit == null ? 0 : balance.Credit.Value) + dataChange.CreditChange;
                balance.Debit = (balance.Debit == null ? 0 : balance.Debit.Value) + dataChange.DebitChange;
                balance.Total = balance.Debit - balance.Credit;
                // Zero amounts are stored as null, and Total becomes null when both sides are
                // empty. This keeps untouched and fully reversed rows in the same state.
                if (balance.Credit == 0)
                {
                    balance.Credit = null;
                }
                if (balance.Debit == 0)
                {
                    balance.Debit = null;
                }
                if (balance.Credit == null && balance.Debit == null)
                {
                    balance.Total = null;
                }
                new BaseDAO<Balance>().SaveOrUpdate(balance);
                decimal change = dataChange.DebitChange - dataChange.CreditChange;
                // The change for the period's own year goes to its movements and Final but not to
                // Initial. Only later years receive the change as an opening balance.
                TotalBalanceChange totalChange = new TotalBalanceChange(dataChange.AccountType, dataChange.AccountId, period.BookYear_Id);

                if (shouldProcessNextPeriods || shouldProcessNextPeriodsForResultGL)
                {
                    TotalBalanceChange tc = null;
                    // Years are indexed by Number, so this assumes BookYears is ordered with
                    // years[n].Number equal to n. Example: a change in year 1 with three years
                    // reaches only years[2].
                    for (int i = period.BookYear.Number.Value + 1; i < years.Count; i++)
                    {
                        if (shouldProcessNextPeriods)
                        {
                            tc = new TotalBalanceChange(dataChange.AccountType, dataChange.AccountId, years[i].Id);
                        }
                        else
                        {
                            // For a result account, later years receive the change on the single
                            // account whose central type class is Result_9, not on the account
                            // itself. The change carries into the opening balance of each later
                            // year through that account.
                            tc = new TotalBalanceChange(dataChange.AccountType, ca7GL.Id, years[i].Id);
                        }
                        tc.InitialChange += change;
                        tc.FinalChange += change;
                        totalChanges.Add(tc);
                    }
                }
                totalChange.TotalCreditChange += dataChange.CreditChange;
                totalChange.TotalDebitChange += dataChange.DebitChange;
                totalChange.FinalChange += change;
                totalChanges.Add(totalChange);
            }
            // Changes for the same account and year, from several periods and from roll-forwards,
            // are merged, so each total row is updated once.
            var changesGrouped = from change in totalChanges
                                 group change by new
                                 {
                                     change.AccountType,
                                     change.AccountId,
                                     change.YearId
                                 } into grp
                                 select new
                                 {
                                     grp.Key.AccountType,
                                     grp.Key.AccountId,
                                     grp.Key.YearId,
                                     InitialChange = grp.Sum(p => p.InitialChange),
                                     TotalCreditChange = grp.Sum(p => p.TotalCreditChange),
                                     TotalDebitChange = grp.Sum(p => p.TotalDebitChange),
                                     FinalChange = grp.Sum(p => p.FinalChange)
                                 };
            TotalBalance totalBalance = null;
            BookYear bookyear = null;
            foreach (var groupedChage in changesGrouped)
            {
                criteria = null;
                totalBalance = null;
                bookyear = new BookYearDAO().Load(groupedChage.YearId);
                switch (groupedChage.AccountType)
                {
                    case BalanceAccountType.GLAccount:
                        {
                            criteria = new GLAccountBalance_TotDAO().CreateCriteria();
                            break;
                        }
                    case BalanceAccountType.Customer:
                        {
                            criteria = new CustomerBalance_TotDAO().CreateCriteria();
                            break;
                        }
                    case BalanceAccountType.Supplier:
                        {
                            criteria = new SupplierBalance_TotDAO().CreateCriteria();
                            break;
                        }
                }
                criteria.Add(Condition.Eq("Parent_Id", groupedChage.AccountId));
                criteria.Add(Condition.Eq("BookYear_Id", groupedChage.YearId));
                switch (groupedChage.AccountType)
                {
                    case BalanceAccountType.GLAccount:
                        {
                            totalBalance = criteria.UniqueResult<GLAccountBalance_Tot>();
                            break;
                        }
                    case BalanceAccountType.Customer:
                        {
                            totalBalance = criteria.UniqueResult<CustomerBalance_Tot>();
                            break;
                        }
                    case BalanceAccountType.Supplier:
                        {
                            totalBalance = criteria.UniqueResult<SupplierBalance_Tot>();
                            break;
                        }
                }
                if (totalBalance == null)
                {
                    switch (groupedChage.AccountType)
                    {
                        case BalanceAccountType.GLAccount:
                            {
                                totalBalance = new GLAccountBalance_Tot(groupedChage.AccountId, groupedChage.YearId, bookyear.Folder_Id);
                                break;
                            }
                        case BalanceAccountType.Customer:
                            {
                                totalBalance = new CustomerBalance_Tot(groupedChage.AccountId, groupedChage.YearId, bookyear.Folder_Id);
                                break;
                            }
                        case BalanceAccountType.Supplier:
                            {
                                totalBalance = new SupplierBalance_Tot(groupedChage.AccountId, groupedChage.YearId, bookyear.Folder_Id);
                                break;
                            }
                    }
                }
                // The opening balance is taken out only when Initial is non-null. A value stored
                // as null counts as no opening balance.
                if (totalBalance.Initial != null)
                {
                    if (totalBalance.Initial >= 0m)
                    {
                        totalBalance.TotalDebit = totalBalance.TotalDebit - totalBalance.Initial;
                    }
                    else
                    {
                        // Initial counts as a debit when it is zero or positive and as a credit
                        // when negative. Before the year change is added, the old Initial is taken
                        // back out of the side it was folded into, so the opening balance is never
                        // counted twice. Example: Initial -50 with TotalCredit 80 gives
                        // TotalCredit 30 here, and 80 again below once Initial is added back.
                        totalBalance.TotalCredit = totalBalance.TotalCredit - (totalBalance.Initial * (-1));
                    }
                }
                totalBalance.Initial = (totalBalance.Initial == null ? 0 : totalBalance.Initial.Value) + groupedChage.InitialChange;
                totalBalance.TotalCredit = (totalBalance.TotalCredit == null ? 0 : totalBalance.TotalCredit.Value) + groupedChage.TotalCreditChange;
                totalBalance.TotalDebit = (totalBalance.TotalDebit == null ? 0 : totalBalance.TotalDebit.Value) + groupedChage.TotalDebitChange;
                totalBalance.Total = totalBalance.TotalDebit - totalBalance.TotalCredit;
                if (totalBalance.Initial != null)
                {
                    if (totalBalance.Initial >= 0m)
                    {
                        // The updated Initial is folded back into the debit side, or into the
                        // credit side when negative. This keeps TotalDebit and TotalCredit
                        // including the opening balance, while Total above only reflects the
                        // year's movements.
                        totalBalance.TotalDebit = totalBalance.TotalDebit + totalBalance.Initial;
                    }
                    else
                    {
                        totalBalance.TotalCredit = totalBalance.TotalCredit + (totalBalance.Initial * (-1));
                    }
                }
                totalBalance.Final = (totalBalance.Final == null ? 0 : totalBalance.Final.Value) + groupedChage.FinalChange;
                totalBalance.FinalCredit = null;
                totalBalance.FinalDebit = null;
                // With Final equal to zero, both FinalDebit and FinalCredit become 0 rather than
                // null. Final never passes through the zero-to-null step below, so it stays 0
                // unless the whole row is emptied further down.
                if (totalBalance.Final >= 0)
                {
                    totalBalance.FinalDebit = totalBalance.Final;
                }
                if (totalBalance.Final <= 0)
                {
                    totalBalance.FinalCredit = Math.Abs(totalBalance.Final.Value);
                }
                // Zeros are stored as null here too, but only after Final has been derived from
                // them.
                if (totalBalance.Initial == 0)
                {
                    totalBalance.Initial = null;
                }
                if (totalBalance.TotalCredit == 0)
                {
                    totalBalance.TotalCredit = null;
                }
                if (totalBalance.TotalDebit == 0)
                {
                    totalBalance.TotalDebit = null;
                }
                // A row with no movements and no opening balance is stored with all amounts null,
                // the same state as a freshly created row.
                if (totalBalance.TotalDebit == null && totalBalance.TotalCredit == null)
                {
                    totalBalance.Total = null;
                    if (totalBalance.Initial == null)
                    {
                        totalBalance.Final = null;
                        totalBalance.FinalCredit = null;
                        totalBalance.FinalDebit = null;
                    }
                }
                new BaseDAO<TotalBalance>().SaveOrUpdate(totalBalance);
            }
        }

        /// <summary>
        /// Processes the added suppliers balances.
        /// </summary>
        internal void ProcessAddedSuppliers(IList<Supplier> suppliers)
        {
            // Creates an empty total row for each new supplier in every year that is not
            // archived. The rows are saved as they are, without checking for existing ones.
            var years = DALEngine.CurrentContext.LocalFolder.BookYears;
            foreach (var supp in suppliers)
            {
                foreach (var year in years)
                {
                    if (!year.Archived)
                    {
                        var sup = new SupplierBalance_Tot(supp.Id, year.Id, year.Folder_Id);
                        new SupplierBalance_TotDAO().SaveOrUpdate(sup);
                    }
                }
            }
        }

        /// <summary>
        /// Processes the added customers balances.
        /// </summary>
        internal void ProcessAddedCustomers(IList<Customer> customers)
        {
            // Does the same as the supplier version, for customers.
            var years = DALEngine.CurrentContext.LocalFolder.BookYears;
            foreach (var cust in customers)
            {
                foreach (var year in years)
                {
                    if (!year.Archived)
                    {
                        var sup = new CustomerBalance_Tot(cust.Id, year.Id, year.Folder_Id);
                        new CustomerBalance_TotDAO().SaveOrUpdate(sup);
                    }
                }
            }
        }

        /// <summary>
        /// Processes the added GL accounts balances.
        /// </summary>
        /// <param name="gLAccounts">The g L accounts.</param>
        internal void ProcessAddedGLAccounts(IList<GLAccount> gLAccounts)
        {
            // Does the same as the supplier version, for ledger accounts.
            var years = DALEngine.CurrentContext.LocalFolder.BookYears;
            foreach (var gl in gLAccounts)
            {
                foreach (var year in years)
                {
                    if (!year.Archived)
                    {
                        var gla = new GLAccountBalance_Tot(gl.Id, year.Id, year.Folder_Id);
                        new GLAccountBalance_TotDAO().SaveOrUpdate(gla);
                    }
                }
            }
        }

        /// <summary>
        /// Processes the added book years balances.
        /// </summary>
        /// <param name="bookYears">The book years.</param>
        internal void ProcessAddedBookYears(IList<BookYear> bookYears)
        {
            // Opens a new year's total rows. Customer, supplier and balance-sheet ledger accounts
            // start from the previous year's Final, the Result_9 accounts start from the sum of
            // all result accounts, and a first year starts empty.
            var localFolder = DALEngine.CurrentContext.LocalFolder;
            if (localFolder == null)
            {
                return;
            }
            BookYear previousBookYear = null;
            foreach (BookYear year in bookYears)
            {
                if (year.Number > 0)
                {
                    // The previous year is found by position. This assumes localFolder.BookYears
                    // is indexed by Number and already holds year Number - 1.
                    previousBookYear = localFolder.BookYears[(int)year.Number - 1];
                }
                else
                {
                    previousBookYear = null;
                }
                if (previousBookYear != null)//we copy the final balances in initial balances
                {
                    //customer balances
                    var projections = new List<Projections>();
                    projections.Add(Projections.Property("Folder_Id", "Folder_Id"));
                    projections.Add(Projections.Property("Parent_Id", "Parent_Id"));
                    // Final is read twice, once as the new Initial and once as Final, so the new
                    // year opens and ends at last year's closing balance until movements arrive.
                    // BookYear_Id is replaced by the new year's id.
                    projections.Add(Projections.Property("Final", "Initial"));
                    projections.Add(Projections.Property("Final", "Final"));
                    projections.Add(Projections.Constant(year.Id, DataType.Guid).As("BookYear_Id"));
                    var customerBalances = new CustomerBalance_TotDAO().CreateCriteria()
                        .Add(Condition.Eq(CustomerBalance_Tot.Names.BookYear_Id, previousBookYear.Id))
                        .SetProjection(projections)
                        .SetResultTransformer(typeof(CustomerBalance_Tot)).SetResultState(ResultState.LoadSomeProperties).List<CustomerBalance_Tot>();
                    if (customerBalances != null && customerBalances.Count > 0)
                    {
                        foreach (var balance in customerBalances)
                        {
                            if (balance.Initial != null)
                            {
                                // A zero carried balance is stored as null rather than 0. The row
                                // is still saved so the account has an entry in the new year.
                                if (balance.Initial.Value == 0)
                                {
                                    //if there is no change we dont't insert any balance as 0
                                    balance.Final = balance.Initial = null;
                                }
                            }
                            new CustomerBalance_TotDAO().SaveOrUpdate(balance);
                        }
                    }
                    //supplier balances
                    var supplierBalances = new SupplierBalance_TotDAO().CreateCriteria()
                        .Add(Condition.Eq(SupplierBalance_Tot.Names.BookYear_Id, previousBookYear.Id))
                        .SetProjection(projections)
                        .SetResultTransformer(typeof(SupplierBalance_Tot)).SetResultState(ResultState.LoadSomeProperties).List<SupplierBalance_Tot>();
                    if (supplierBalances != null && supplierBalances.Count > 0)
                    {
                        foreach (var balance in supplierBalances)
                        {
                            if (balance.Initial != null)
                            {
                                if (balance.Initial.Value == 0)
                                {
                                    //if there is no change we dont't insert any balance as 0
                                    balance.Final = balance.Initial = null;
                                }
                            }
                            new SupplierBalance_TotDAO().SaveOrUpdate(balance);
                        }
                    }
                    // Sums Total across every result account in all years up to the previous one.
                    // This gives the accumulated result that the Result_9 accounts open with.
                    var balance2 = new GLAccountBalance_TotDAO().CreateCriteria()
                                .CreateAlias("BookYear", typeof(BookYear), BookYear.Names.Id, GLAccountBalance_Tot.Names.BookYear_Id)
                            .Add(Condition.Le("BookYear.Number", previousBookYear.Number))
                            .CreateAlias("GLAccount", typeof(GLAccount), BaseGLAccount.Names.Id, GLAccountBalance_Tot.Names.Parent_Id)
                            .Add(Condition.Eq("GLAccount.IsResultAccount", true))
                            .SetProjection(Projections.Sum("Total").As("Total"))
                            .SetResultTransformer(typeof(GLAccountBalance_Tot)).List<GLAccountBalance_Tot>().SingleOrDefault();
                    //gl account balances
                    var listCa7Automatic = new GLAccountDAO().CreateCriteria()
                        .CreateAlias("CentralAccountType", typeof(CentralAccountType), CentralAccountType.Names.Id, BaseGLAccount.Names.CentralAccountType_Id)
                        .Add(Condition.Eq("CentralAccountType.Type", global::Obdalin.CYTELIO.OM.CAClass.Result_9))
                        .List<GLAccount>();
                    if (listCa7Automatic != null)
                    {
                        foreach (GLAccount account in listCa7Automatic)
                        {
                            var balance = new GLAccountBalance_Tot(account.Id, year.Id, account.Folder_Id);
                            if (balance2 != null)
                            {
                                balance.Final = balance.Initial = balance2.Total;
                                // A positive sum opens on the debit side, a negative sum on the
                                // credit side as a positive amount, and zero on neither. Example:
                                // a sum of -1200 gives Initial -1200 and TotalCredit 1200.
                                if (balance2.Total != null && balance2.Total.Value > 0)
                                {
                                    balance.FinalDebit = balance.TotalDebit = balance2.Total;
                                }
                                if (balance2.Total != null && balance2.Total.Value < 0)
                                {
                                    balance.FinalCredit = balance.TotalCredit = balance2.Total.Value * (-1);
                                }
                            }
                            new GLAccountBalance_TotDAO().SaveOrUpdate(balance);
                        }
                        projections = new List<Projections>();
                        projections.Add(Projections.Property("Folder_Id", "Folder_Id"));
                        projections.Add(Projections.Property("Parent_Id", "Parent_Id"));
                        // Last year's closing sides become this year's opening sides in TotalDebit
                        // and TotalCredit. This matches the rule above that Initial is folded into
                        // those totals.
                        projections.Add(Projections.Property("Final", "Initial"));
                        projections.Add(Projections.Property("FinalDebit", "TotalDebit"));
                        projections.Add(Projections.Property("FinalCredit", "TotalCredit"));
                        projections.Add(Projections.Property("FinalDebit", "FinalDebit"));
                        projections.Add(Projections.Property("FinalCredit", "FinalCredit"));
                        projections.Add(Projections.Property("Final", "Final"));
                        projections.Add(Projections.Constant(year.Id, DataType.Guid).As("BookYear_Id"));

                        // Only balance-sheet accounts carry their balance forward. Result accounts
                        // restart at zero, and the Result_9 accounts were already written above.
                        var listAcc = new GLAccountBalance_TotDAO().CreateCriteria()
                        .Add(Condition.Eq("BookYear_Id", previousBookYear.Id))
                        .CreateAlias("GLAccount", typeof(GLAccount), BaseGLAccount.Names.Id, GLAccountBalance_Tot.Names.Parent_Id)
                        .Add(Condition.Eq("GLAccount.IsResultAccount", false))
                        .Add(Condition.Not(Condition.In("GLAccount.Id", listCa7Automatic.Select(p => p.Id).ToArray())))
                        .SetProjection(projections)
                        .SetResultTransformer(typeof(GLAccountBalance_Tot))
                        .SetResultState(ResultState.LoadSomeProperties).List<GLAccountBalance_Tot>();
                        if (listAcc != null && listAcc.Count > 0)
                        {
                            foreach (var balance in listAcc)
                            {
                                if (balance.Initial != null)
                                {
                                    if (balance.Initial.Value == 0)
                                    {
                                        //if there is no change we dont't insert any balance as 0
                                        balance.Initial = null;
                                        balance.Final = null;
                                        balance.FinalDebit = null;
                                        balance.FinalCredit = null;
                                        balance.TotalDebit = null;
                                        balance.TotalCredit = null;
                                    }
                                }
                                new GLAccountBalance_TotDAO().SaveOrUpdate(balance);
                            }
                        }

                        // Every other previous-year account gets an empty row in the new year.
                        // This step is reached only when at least one balance was carried forward.
                        if (listAcc != null && listAcc.Count > 0)
                        {
                            var listAll = new GLAccountBalance_TotDAO().CreateCriteria()
                            .Add(Condition.Eq("BookYear_Id", previousBookYear.Id))
                            .SetProjection(new Projections[] {
                                    Projections.Property("Folder_Id", "Folder_Id"),
                                    Projections.Property("Parent_Id", "Parent_Id"),
                                    Projections.Constant(year.Id, DataType.Guid).As("BookYear_Id") })
                            .SetResultTransformer(typeof(GLAccountBalance_Tot))
                            .SetResultState(ResultState.LoadSomeProperties).List<GLAccountBalance_Tot>();
                            if (!listAcc.IsNULLOrEmpty<GLAccountBalance_Tot>())
                            {
                                // Accounts already written above, whether carried forward or
                                // Result_9, are removed so each account gets only one row in the
                                // new year.
                                listAll = listAll.Except(listAll.Where(r => listAcc.Select(p => p.Parent_Id).Contains(r.Parent_Id))).ToList();
                                listAll = listAll.Except(listAll.Where(r => listCa7Automatic.Select(p => p.Id).Contains(r.Parent_Id))).ToList();
                                foreach (var balance in listAll)
                                {
                                    new GLAccountBalance_TotDAO().SaveOrUpdate(balance);
                                }
                            }
                        }
                    }
                }
                else //we insert initial balances to 0
                {
                    // A year without a predecessor gets empty rows for every customer, supplier
                    // and ledger account.
                    foreach (Customer cust in localFolder.Customers)
                    {
                        var c = new CustomerBalance_Tot(cust.Id, year.Id, year.Folder_Id);
                        new CustomerBalance_TotDAO().SaveOrUpdate(c);
                    }
                    foreach (Supplier supp in localFolder.Suppliers)
                    {
                        var s = new SupplierBalance_Tot(supp.Id, year.Id, year.Folder_Id);
                        new SupplierBalance_TotDAO().SaveOrUpdate(s);
                    }
                    foreach (GLAccount gl in localFolder.GLAccounts)
                    {
                        var g = new GLAccountBalance_Tot(gl.Id, year.Id, year.Folder_Id);
                        new GLAccountBalance_TotDAO().SaveOrUpdate(g);
                    }
                }
            }
        }
    }
}
