/*
 * Rebuilds the stored currency balance rows for period and book-year totals from the accumulated
 * debit and credit changes, and creates empty or carried-forward year totals when accounts or book
 * years are added. ProcessBalanceChangedSnapshot works in two passes: first it writes each period
 * balance and collects TotalBalanceChange records, then it groups those records and applies them
 * to the per-year total rows. Changes booked in a year that has later book years are carried into
 * those years' Initial and Final values, and result accounts are carried to the liability account
 * instead. Every row read or created here has IsAmount2 false, and rows with IsAmount2 true are
 * left alone. All methods read the book years and account lists from
 * DALEngine.CurrentContext.LocalFolder.
 */
using Newtonsoft.Json;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Enumerates its own items as balance changes, each with AccountType, AccountId, PeriodId,
    /// DebitChange and CreditChange, and persists their effect through the GL account, customer and
    /// supplier currency balance DAOs.
    /// </summary>
    internal class BalanceDataSnapshotCurrency : BalanceChangedCollection
    {
        /// <summary>
        /// Applies all collected changes in two stages: period balances first, then year totals
        /// built from the TotalBalanceChange list that the first stage fills. The first stage
        /// throws when a non-zero change targets a closed period or year; groups handled before
        /// that point have already been passed to SaveOrUpdate.
        /// </summary>
        internal void ProcessBalanceChangedSnapshot()
        {
            // Merges every change for the same account type, account and period into one net debit
            // and credit pair, so each period balance row is loaded and saved once per call; for
            // example, two debits of 50 and 30 on one period become a single DebitChange of 80.
            var grouping =
                (from changes in this
                 group changes by new { AccountType = changes.AccountType, AccountId = changes.AccountId, PeriodId = changes.PeriodId } into grp
                 select new { grp.Key.AccountType, grp.Key.AccountId, grp.Key.PeriodId, DebitChange = grp.Sum(p => p.DebitChange), CreditChange = grp.Sum(p => p.CreditChange) });
            Balance balance = null;
            ICriteria criteria = null;
            // Collects per-year deltas during the first loop; several entries may target the same
            // account and year and are summed later by grouping2.
            IList<TotalBalanceChange> totalChanges = new List<TotalBalanceChange>();
            // Indexed by position below; a year's Number is compared with this list's Count to
            // decide whether later years exist.
            IList<BookYear> bookyears = DALEngine.CurrentContext.LocalFolder.BookYears;
            bool treatNextYear = false, treatAllNextYears = false;
            GLAccount glAccount = null;
            GLAccount glResult = null;
            // Loads the GL account whose central account type has class Liability; changes to
            // result accounts are carried into this account's totals in later years. It stays null
            // when no such account exists, and then result-account changes are not carried forward
            // at all.
            glResult = new GLAccountDAO().CreateCriteria().CreateAlias("c", typeof(CentralAccountType), CentralAccountType.Names.Id, Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.CentralAccountType_Id)
            .Add(Condition.Eq("c." + CentralAccountType.Names.Class, CAClass.Liability)).UniqueResult<GLAccount>();
            foreach (var balanceChanged in grouping)
            {
                //Recalcul du GLAccountBalance
                balance = null;
                // Resets per-group state so that flags and objects from the previous group cannot
                // leak into this one.
                criteria = null;
                treatAllNextYears = false;
                treatNextYear = false;
                glAccount = null;
                BookPeriod period = new BookPeriodDAO().Load(balanceChanged.PeriodId);
                switch (balanceChanged.AccountType)
                {
                    case BalanceAccountType.GLAccount:
                        criteria = new GLAccountBalanceCurrencyDAO().CreateCriteria();
                        glAccount = new GLAccountDAO().Load(balanceChanged.AccountId);
                        // Carrying forward is only needed when the period's book year Number is
                        // less than the number of book years, which means the list still holds
                        // positions after it.
                        if (period.BookYear.Number.Value < bookyears.Count)
                        {
                            // Balance-sheet GL accounts carry their own figures into later years,
                            // while result accounts carry theirs into glResult, and only when that
                            // account was found.
                            if (!glAccount.IsResultAccount) treatNextYear = true;
                            else if (glResult != null)
                                treatAllNextYears = true;
                        }
                        break;
                    case BalanceAccountType.Customer:
                        criteria = new CustomerBalanceCurrencyDAO().CreateCriteria();
                        // Customer and supplier balances always carry their net change into later
                        // years of the same account.
                        if (period.BookYear.Number.Value < bookyears.Count)
                            treatNextYear = true;
                        break;
                    case BalanceAccountType.Supplier:
                        criteria = new SupplierBalanceCurrencyDAO().CreateCriteria();
                        if (period.BookYear.Number.Value < bookyears.Count)
                            treatNextYear = true;
                        break;
                }
                // Finds the existing period balance row for this account and period; the column
                // names are shared by all three balance tables.
                criteria.Add(Condition.Eq("Parent_Id", balanceChanged.AccountId));
                criteria.Add(Condition.Eq("BookPeriod_Id", balanceChanged.PeriodId));
                criteria.Add(Condition.Eq("IsAmount2", false));
                switch (balanceChanged.AccountType)
                {
                    case BalanceAccountType.GLAccount:
                        balance = criteria.UniqueResult<GLAccountBalanceCurrency>();
                        break;
                    case BalanceAccountType.Customer:
                        balance = criteria.UniqueResult<CustomerBalanceCurrency>();
                        break;
                    case BalanceAccountType.Supplier:
                        balance = criteria.UniqueResult<SupplierBalanceCurrency>();
                        break;
                }
                // With no stored row yet, a new one is built for the account, period, the period's
                // book year and folder, so the update below always has a target.
                if (balance==null)
                {
                    switch (balanceChanged.AccountType)
                    {
                        case BalanceAccountType.GLAccount:
                            balance = new GLAccountBalanceCurrency(balanceChanged.AccountId, balanceChanged.PeriodId, period.BookYear_Id, period.Folder_Id);
                            ((GLAccountBalanceCurrency)balance).IsAmount2=false;
                            break;
                        case BalanceAccountType.Customer:
                            balance = new CustomerBalanceCurrency(balanceChanged.AccountId, balanceChanged.PeriodId, period.BookYear_Id, period.Folder_Id);
                            ((CustomerBalanceCurrency)balance).IsAmount2=false;
                            break;
                        case BalanceAccountType.Supplier:
                            balance = new SupplierBalanceCurrency(balanceChanged.AccountId, balanceChanged.PeriodId, period.BookYear_Id, period.Folder_Id);
                            ((SupplierBalanceCurrency)balance).IsAmount2=false;
                            break;
                    }
                }

                // A group whose debit and credit both net to zero may touch a closed period
                // without error; any other change there is refused before anything is written for
                // this group.
                if (balanceChanged.CreditChange!=0m || balanceChanged.DebitChange!=0m)
                    if (period.IsClosed || period.BookYear.IsClosed)
                        throw new Exception("You are trying to make an update which would lead to Balance update in closed Period");
                // Stored null amounts count as zero. Example: stored Debit 200 and Credit null,
                // with DebitChange 0 and CreditChange 200, give Debit 200, Credit 200 and Total 0.
                balance.Credit = (balance.Credit ?? 0) + balanceChanged.CreditChange;
                balance.Debit = (balance.Debit ?? 0) + balanceChanged.DebitChange;
                balance.Total = (balance.Debit) - (balance.Credit);
                // Zero amounts are stored as null, and when both sides end up null the total is
                // cleared as well, so a balance cancelled out to nothing has no figures rather
                // than zeros.
                if (balance.Credit == 0)
                    balance.Credit = null;
                if (balance.Debit == 0)
                    balance.Debit = null;
                if (balance.Credit == null && balance.Debit == null)
                    balance.Total = null;
                // Saved through the base Balance DAO, which covers the GL account, customer and
                // supplier variants alike.
                new BaseDAO<Balance>().SaveOrUpdate(balance);
                //Gestion du TotalBalanceChange
                var netChange = balanceChanged.DebitChange - balanceChanged.CreditChange;
                // Holds this group's effect on its own book year; the movement totals and Final
                // are added below, while Initial stays untouched because the movement belongs to
                // this year.
                TotalBalanceChange TotBalanceChanged = new TotalBalanceChange(balanceChanged.AccountType, balanceChanged.AccountId, period.BookYear_Id);

                if (treatNextYear || treatAllNextYears)
                {
                    // Each later year gets its own change record, created inside the loop, so the
                    // entries added to totalChanges are separate objects.
                    TotalBalanceChange totYearBalanceChanged = null;
                    //Next Bookyear
                    for (int i = period.BookYear.Number.Value + 1; i < bookyears.Count; i++)
                    {
                        // Walks list positions Number + 1 to Count - 1. With Number 1 and three
                        // book years, only position 2 receives an entry; with Number 0, positions
                        // 1 and 2 do.
                        if (treatNextYear)
                        {
                            totYearBalanceChanged = new TotalBalanceChange(balanceChanged.AccountType, balanceChanged.AccountId, bookyears[i].Id);
                        }
                        else if (treatAllNextYears)
                        {
                            // The AccountType is still GLAccount here, but the target is
                            // glResult's Id, so the result account's own totals in later years
                            // stay unchanged.
                            totYearBalanceChanged = new TotalBalanceChange(balanceChanged.AccountType, glResult.Id, bookyears[i].Id);
                        }
                        // A later year sees the net change only as an opening balance, so both
                        // Initial and Final move by debit minus credit, and its debit and credit
                        // movement stays untouched.
                        totYearBalanceChanged.InitialChange += netChange;
                        totYearBalanceChanged.FinalChange += netChange;
                        totalChanges.Add(totYearBalanceChanged);
                    }
                }
                // The current year records the movement itself, plus the same net amount on Final;
                // Initial is not changed for the year the change was booked in.
                TotBalanceChanged.TotalCreditChange += balanceChanged.CreditChange;
                TotBalanceChanged.TotalDebitChange += balanceChanged.DebitChange;
                TotBalanceChanged.FinalChange += netChange;
                totalChanges.Add(TotBalanceChanged);
            }


            // Adds up every delta for the same account type, account and year, so each year total
            // row is loaded and saved once, even when several periods or earlier years feed it.
            var grouping2 =
            (from changes in totalChanges
             group changes by new { changes.AccountType, changes.AccountId, changes.YearId } into grp
             select new
             {
                 grp.Key.AccountType,
                 grp.Key.AccountId,
                 grp.Key.YearId,
                 InitialChange = grp.Sum(p => p.InitialChange),
                 TotalCreditChange = grp.Sum(p => p.TotalCreditChange),
                 TotalDebitChange = grp.Sum(p => p.TotalDebitChange),
                 FinalChange = grp.Sum(p => p.FinalChange)
             });

            TotalBalance total = null;
            BookYear bookyear = null;
            foreach (var balanceChanged in grouping2)
            {
                criteria = null;
                total = null;
                // The book year is loaded for its Folder_Id, which a newly created total row
                // needs.
                bookyear = new BookYearDAO().Load(balanceChanged.YearId);
                switch (balanceChanged.AccountType)
                {
                    case BalanceAccountType.GLAccount:
                        criteria = new GLAccountBalance_TotCurrencyDAO().CreateCriteria();
                        break;
                    case BalanceAccountType.Customer:
                        criteria = new CustomerBalance_TotCurrencyDAO().CreateCriteria();
                        break;
                    case BalanceAccountType.Supplier:
                        criteria = new SupplierBalance_TotCurrencyDAO().CreateCriteria();
                        break;
                }

                // Finds the stored year total row for this account and book year.
                criteria.Add(Condition.Eq("Parent_Id", balanceChanged.AccountId));
                criteria.Add(Condition.Eq("BookYear_Id", balanceChanged.YearId));
                criteria.Add(Condition.Eq("IsAmount2", false));
                switch (balanceChanged.AccountType)
                {
                    case BalanceAccountType.GLAccount:
                        total = criteria.UniqueResult<GLAccountBalance_TotCurrency>();
                        break;
                    case BalanceAccountType.Customer:
                        total = criteria.UniqueResult<CustomerBalance_TotCurrency>();
                        break;
                    case BalanceAccountType.Supplier:
                        total = criteria.UniqueResult<SupplierBalance_TotCurrency>();
                        break;
                }
                // A missing total row is created empty for the account, year and folder before the
                // deltas are applied.
                if (total==null)
                {
                    switch (balanceChanged.AccountType)
                    {
                        case BalanceAccountType.GLAccount:
                            total = new GLAccountBalance_TotCurrency(balanceChanged.AccountId, balanceChanged.YearId, bookyear.Folder_Id);
                            ((GLAccountBalance_TotCurrency)total).IsAmount2=false;
                            break;
                        case BalanceAccountType.Customer:
                            total = new CustomerBalance_TotCurrency(balanceChanged.AccountId, balanceChanged.YearId, bookyear.Folder_Id);
                            ((CustomerBalance_TotCurrency)total).IsAmount2=false;
                            break;
                        case BalanceAccountType.Supplier:
                            total = new SupplierBalance_TotCurrency(balanceChanged.AccountId, balanceChanged.YearId, bookyear.Folder_Id);
                            ((SupplierBalance_TotCurrency)total).IsAmount2=false;
                            break;
                    }
                }
                //Traitement de Total.Initial, procédure 10.2.2.1 du cahier de spécification
                if (total.Initial != null)
                {
                    // Stored TotalDebit or TotalCredit already contain the opening balance, on the
                    // debit side when Initial is zero or more and on the credit side otherwise, so
                    // it is subtracted first to leave only the year's movement.
                    if (total.Initial >= 0)
                        total.TotalDebit = total.TotalDebit - total.Initial;
                    else
                        total.TotalCredit = total.TotalCredit - (total.Initial * -1);
                }
                // Example: stored Initial 100, TotalDebit 150 and TotalCredit 30; stripping gives
                // TotalDebit 50; with InitialChange 20 and TotalDebitChange 10 the values become
                // Initial 120, TotalDebit 60 and TotalCredit 30.
                total.Initial = (total.Initial ?? 0) + balanceChanged.InitialChange;
                total.TotalCredit = (total.TotalCredit ?? 0) + balanceChanged.TotalCreditChange;
                total.TotalDebit = (total.TotalDebit ?? 0) + balanceChanged.TotalDebitChange;
                // Total is computed before the opening balance is added back, so it measures the
                // movement only; in the example it is 60 - 30 = 30.
                total.Total = (total.TotalDebit) - (total.TotalCredit);
                // Initial cannot be null at this point, so the new opening balance is always
                // folded back in; in the example TotalDebit becomes 60 + 120 = 180.
                if (total.Initial != null)
                {
                    if (total.Initial >= 0)
                        total.TotalDebit = total.TotalDebit + total.Initial;
                    else
                        total.TotalCredit = total.TotalCredit + (total.Initial * -1);
                }
                // Final is kept as a running signed amount; the debit and credit columns are
                // rebuilt from it each time.
                total.Final = (total.Final ?? 0) + balanceChanged.FinalChange;
                total.FinalCredit = null;
                total.FinalDebit = null;
                // Both tests include zero, so a Final of exactly 0 sets FinalDebit and FinalCredit
                // both to 0, and a negative Final such as -40 gives FinalCredit 40.
                if (total.Final >= 0)
                    total.FinalDebit = total.Final;
                if (total.Final <= 0)
                    total.FinalCredit = Math.Abs(total.Final.Value);
                //conversion des valeurs 0 en null lorsqu'il n'y a pas de mouvements pour des questions d'affichage
                if (total.Initial == 0)
                    total.Initial = null;
                // Zero movement totals are turned into nulls as well, matching the handling of the
                // period balances.
                if (total.TotalCredit == 0)
                    total.TotalCredit = null;
                if (total.TotalDebit == 0)
                    total.TotalDebit = null;
                // With no movement, Total is cleared; Final and its two sides are only cleared
                // when there is also no opening balance, so an account with only a carried-in
                // balance keeps its Final.
                if (total.TotalDebit == null && total.TotalCredit == null)
                {
                    total.Total = null;
                    if (total.Initial == null)
                    {
                        total.Final = null;
                        total.FinalCredit = null;
                        total.FinalDebit = null;
                    }
                }

                // Saved through the base TotalBalance DAO for all three variants.
                new BaseDAO<TotalBalance>().SaveOrUpdate(total);
            }
        }

        /// <summary>
        /// Creates an empty currency year total for each new supplier in each book year of the
        /// local folder that is not archived; archived years are skipped, and it does not check for
        /// existing rows.
        /// </summary>
        internal void ProcessAddedSuppliers(IList<Supplier> suppliers)
        {
            IList<BookYear> bkys = DALEngine.CurrentContext.LocalFolder.BookYears;
            foreach (Supplier supp in suppliers)
            {
                foreach (BookYear bky in bkys)
                {
                    if (!bky.Archived)
                    {
                        SupplierBalance_TotCurrency total = new SupplierBalance_TotCurrency(supp.Id, bky.Id, bky.Folder_Id);
                        total.IsAmount2=false;
                        new SupplierBalance_TotCurrencyDAO().SaveOrUpdate(total);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the supplier version, for new customers.
        /// </summary>
        internal void ProcessAddedCustomers(IList<Customer> customers)
        {
            IList<BookYear> bkys = DALEngine.CurrentContext.LocalFolder.BookYears;
            foreach (Customer cust in customers)
            {
                foreach (BookYear bky in bkys)
                {
                    if (!bky.Archived)
                    {
                        CustomerBalance_TotCurrency total = new CustomerBalance_TotCurrency(cust.Id, bky.Id, bky.Folder_Id);
                        total.IsAmount2=false;
                        new CustomerBalance_TotCurrencyDAO().SaveOrUpdate(total);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the supplier version, for new GL accounts.
        /// </summary>
        internal void ProcessAddedGLAccounts(IList<GLAccount> gLAccounts)
        {
            IList<BookYear> bkys = DALEngine.CurrentContext.LocalFolder.BookYears;
            foreach (GLAccount gla in gLAccounts)
            {
                foreach (BookYear bky in bkys)
                {
                    if (!bky.Archived)
                    {
                        GLAccountBalance_TotCurrency total = new GLAccountBalance_TotCurrency(gla.Id, bky.Id, bky.Folder_Id);
                        total.IsAmount2=false;
                        new GLAccountBalance_TotCurrencyDAO().SaveOrUpdate(total);
                    }
                }
            }
        }

        /// <summary>
        /// Seeds the year totals of newly added book years. When an earlier year is found,
        /// customer, supplier and balance-sheet GL totals are copied from its closing figures, and
        /// the liability accounts receive the accumulated result; otherwise every account of the
        /// folder gets an empty row.
        /// </summary>
        internal void ProcessAddedBookYears(IList<BookYear> bookYears)
        {
            Folder folder = DALEngine.CurrentContext.LocalFolder;
            // Without a local folder there is no list of book years or accounts to work from, so
            // nothing is done.
            if (folder == null)
                return;
            BookYear bYear = null;
            foreach (BookYear bky in bookYears)
            {
                // The source year is taken from the folder list at position Number - 1; a null or
                // non-positive Number selects the empty-row branch below.
                if ((bky.Number ?? 0) > 0)
                    bYear = folder.BookYears[(bky.Number ?? 0) - 1];
                else bYear = null;
                if (bYear != null)
                {
                    // This projection turns each source-year row into a row for the new year: its
                    // Final becomes both Initial and Final, BookYear_Id is set to the new year's
                    // Id, and movement columns are left empty.
                    IList<Projections> resultFields = new List<Projections>();
                    resultFields.Add(Projections.Property("Folder_Id", "Folder_Id"));
                    resultFields.Add(Projections.Property("Parent_Id", "Parent_Id"));
                    resultFields.Add(Projections.Property("Final", "Initial"));
                    resultFields.Add(Projections.Property("Final", "Final"));
                    resultFields.Add(Projections.Constant(bky.Id, DataType.Guid).As("BookYear_Id"));
                    resultFields.Add(Projections.Property("IsAmount2", "IsAmount2"));

                    //Treating Customer balances
                    IList<CustomerBalance_TotCurrency> customerBalances = new CustomerBalance_TotCurrencyDAO().CreateCriteria()
                        .Add(Condition.Eq(CustomerBalance_Tot.Names.BookYear_Id, bYear.Id))
                        .Add(Condition.Eq("IsAmount2", false))
                        .SetProjection(resultFields)
                        .SetResultTransformer(typeof(CustomerBalance_TotCurrency))
                        .SetResultState(ResultState.ReadOnly)
                        .List<CustomerBalance_TotCurrency>();
                    if (customerBalances != null && customerBalances.Count > 0)
                    {
                        // The projected rows are new objects for the new year, not the source-year
                        // rows, so saving them does not change the earlier year.
                        foreach (CustomerBalance_TotCurrency balance in customerBalances)
                        {
                            // A carried balance of exactly zero is stored as null, as the update
                            // logic above does for empty totals.
                            if (balance.Initial != null)
                            {
                                if (balance.Initial == 0)
                                {
                                    balance.Final = balance.Initial = null;
                                }
                            }
                            new CustomerBalance_TotCurrencyDAO().SaveOrUpdate(balance);
                        }
                    }

                    //Treating Supplier balances
                    IList<SupplierBalance_TotCurrency> supplierBalances = new SupplierBalance_TotCurrencyDAO().CreateCriteria()
                        .Add(Condition.Eq(SupplierBalance_Tot.Names.BookYear_Id, bYear.Id))
                        .Add(Condition.Eq("IsAmount2", false))
                        .SetProjection(resultFields)
                        .SetResultTransformer(typeof(SupplierBalance_TotCurrency))
                        .SetResultState(ResultState.ReadOnly)
                        .List<SupplierBalance_TotCurrency>();
                    if (supplierBalances != null && supplierBalances.Count > 0)
                    {
                        // Suppliers get the same carry-forward as customers, with zero balances
                        // cleared the same way.
                        foreach (SupplierBalance_TotCurrency balance in supplierBalances)
                        {
                            if (balance.Initial != null)
                            {
                                if (balance.Initial == 0)
                                {
                                    balance.Final = balance.Initial = null;
                                }
                            }
                            new SupplierBalance_TotCurrencyDAO().SaveOrUpdate(balance);
                        }
                    }

                    //Treating Result Total Balance
                    GLAccountBalance_TotCurrency glAccountBalanceResult = new GLAccountBalance_TotCurrencyDAO()
                    .CreateCriteria()
                    .CreateAlias("BookYear", typeof(BookYear), Period.Names.Id, GLAccountBalance_Tot.Names.BookYear_Id)
                    .Add(Condition.Le("BookYear.Number", bYear.Number))
                    .CreateAlias("GLAccount", typeof(GLAccount), BaseGLAccount.Names.Id, GLAccountBalance_Tot.Names.Parent_Id)
                    .Add(Condition.Eq("GLAccount.IsResultAccount", true))
                    .Add(Condition.Eq("IsAmount2", false))
                    .SetProjection(Projections.Sum("Total").As("Total"))
                    .SetResultTransformer(typeof(GLAccountBalance_TotCurrency))
                    .List<GLAccountBalance_TotCurrency>().SingleOrDefault();

                    // The result sum added up over result-account totals in every year up to the
                    // source year's Number, filtered to IsAmount2 false. The accounts loaded here
                    // have the Liability central account type, and each one receives that sum as
                    // its opening balance in the new year.
                    IList<GLAccount> listCa7Automatic = new GLAccountDAO()
                        .CreateCriteria()
                        .CreateAlias("CentralAccountType", typeof(CentralAccountType), CentralAccountType.Names.Id, BaseGLAccount.Names.CentralAccountType_Id)
                        .Add(Condition.Eq("CentralAccountType.Type", CAClass.Liability))
                        .List<GLAccount>();
                    // Every liability account gets the same full sum, not a share of it.
                    if (listCa7Automatic != null)
                    {
                        foreach (GLAccount account in listCa7Automatic)
                        {
                            // Created fresh for the new year using the account's own Folder_Id.
                            GLAccountBalance_TotCurrency classAccount = new GLAccountBalance_TotCurrency(account.Id, bky.Id, account.Folder_Id);
                            classAccount.IsAmount2 = false;
                            if (glAccountBalanceResult != null)
                            {
                                // A positive sum goes to the debit columns and a negative one to
                                // the credit columns as a positive amount; a null or zero sum
                                // leaves both sides empty.
                                classAccount.Initial = classAccount.Final = glAccountBalanceResult.Total;
                                if (glAccountBalanceResult.Total != null)
                                {
                                    if (glAccountBalanceResult.Total > 0)
                                        classAccount.TotalDebit = classAccount.FinalDebit = glAccountBalanceResult.Total;
                                    if (glAccountBalanceResult.Total < 0)
                                        classAccount.TotalCredit = classAccount.FinalCredit = (glAccountBalanceResult.Total * -1);
                                }
                            }
                            new GLAccountBalance_TotCurrencyDAO().SaveOrUpdate(classAccount);
                        }

                        // Balance-sheet GL accounts carry over more columns than customers and
                        // suppliers: the closing debit and credit become both the new year's
                        // totals and its finals, and Final becomes Initial.
                        IList<Projections> resultFieldsGLAccountTotal = new List<Projections>();
                        resultFieldsGLAccountTotal.Add(Projections.Property("Folder_Id", "Folder_Id"));
                        resultFieldsGLAccountTotal.Add(Projections.Property("Parent_Id", "Parent_Id"));
                        resultFieldsGLAccountTotal.Add(Projections.Property("Final", "Initial"));
                        resultFieldsGLAccountTotal.Add(Projections.Property("FinalDebit", "TotalDebit"));
                        resultFieldsGLAccountTotal.Add(Projections.Property("FinalCredit", "TotalCredit"));
                        resultFieldsGLAccountTotal.Add(Projections.Property("FinalDebit", "FinalDebit"));
                        resultFieldsGLAccountTotal.Add(Projections.Property("FinalCredit", "FinalCredit"));
                        resultFieldsGLAccountTotal.Add(Projections.Property("Final", "Final"));
                        resultFieldsGLAccountTotal.Add(Projections.Constant(bky.Id, DataType.Guid).As("BookYear_Id"));
                        resultFieldsGLAccountTotal.Add(Projections.Property("IsAmount2", "IsAmount2"));
                        // Selects the source year's totals for non-result GL accounts, excluding
                        // the liability accounts seeded above, so those accounts do not get a
                        // second row.
                        IList<GLAccountBalance_TotCurrency> listAcc = new GLAccountBalance_TotCurrencyDAO().CreateCriteria()
                            .Add(Condition.Eq("BookYear_Id", bYear.Id))
                            .Add(Condition.Eq("IsAmount2", false))
                            .CreateAlias("GLAccount", typeof(GLAccount), BaseGLAccount.Names.Id, GLAccountBalance_Tot.Names.Parent_Id)
                            .Add(Condition.Eq("GLAccount.IsResultAccount", false))
                            .Add(Condition.Not(Condition.In("GLAccount.Id", listCa7Automatic.Select(p => p.Id).ToArray())))
                            .SetProjection(resultFieldsGLAccountTotal)
                            .SetResultTransformer(typeof(GLAccountBalance_TotCurrency))
                            .SetResultState(ResultState.ReadOnly)
                            .List<GLAccountBalance_TotCurrency>();
                        if (listAcc != null && listAcc.Count > 0)
                        {
                            foreach (GLAccountBalance_TotCurrency balance in listAcc)
                            {
                                // A zero carried balance clears all six copied amounts, leaving
                                // the row empty.
                                if (balance.Initial != null)
                                {
                                    if (balance.Initial == 0)
                                    {
                                        balance.Final = balance.Initial = balance.FinalDebit = balance.FinalCredit = balance.TotalDebit = balance.TotalCredit = null;
                                    }
                                }
                                new GLAccountBalance_TotCurrencyDAO().SaveOrUpdate(balance);
                            }
                        }
                        if (listAcc != null && listAcc.Count > 0)
                        {
                            // Reads every GL total of the source year again, keeping only its keys
                            // and the new year's Id, to build empty rows for the new year.
                            IList<GLAccountBalance_TotCurrency> totalsClasses = new GLAccountBalance_TotCurrencyDAO().CreateCriteria()
                                            .Add(Condition.Eq("BookYear_Id", bYear.Id))
                                            .Add(Condition.Eq("IsAmount2", false))
                                            .SetProjection(new Projections[] { Projections.Property("Folder_Id", "Folder_Id"),
                                                Projections.Property("Parent_Id", "Parent_Id"),
                                                Projections.Constant(bky.Id, DataType.Guid).As("BookYear_Id"),
                                                Projections.Property("IsAmount2", "IsAmount2")})
                                            .SetResultTransformer(typeof(GLAccountBalance_TotCurrency))
                                            .SetResultState(ResultState.ReadOnly)
                                            .List<GLAccountBalance_TotCurrency>();
                            if (!listAcc.IsNULLOrEmpty())
                            {
                                // Drops the accounts already carried over and the liability
                                // accounts; what is left, such as result accounts, starts the new
                                // year with an empty row.
                                totalsClasses = totalsClasses.Except(totalsClasses.Where(r => listAcc.Select(p => p.Parent_Id).Contains(r.Parent_Id))).ToList();
                                totalsClasses = totalsClasses.Except(totalsClasses.Where(r => listCa7Automatic.Select(p => p.Id).Contains(r.Parent_Id))).ToList();

                                foreach (GLAccountBalance_TotCurrency balance in totalsClasses)
                                {
                                    new GLAccountBalance_TotCurrencyDAO().SaveOrUpdate(balance);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no source year, every customer, supplier and GL account of the folder
                    // gets an empty row for the new book year.
                    foreach (Customer cust in folder.Customers)
                    {
                        CustomerBalance_TotCurrency total = new CustomerBalance_TotCurrency(cust.Id, bky.Id, bky.Folder_Id);
                        total.IsAmount2=false;
                        new CustomerBalance_TotCurrencyDAO().SaveOrUpdate(total);
                    }
                    foreach (Supplier supp in folder.Suppliers)
                    {
                        SupplierBalance_TotCurrency total = new SupplierBalance_TotCurrency(supp.Id, bky.Id, bky.Folder_Id);
                        total.IsAmount2=false;
                        new SupplierBalance_TotCurrencyDAO().SaveOrUpdate(total);
                    }
                    foreach (GLAccount account in folder.GLAccounts)
                    {
                        GLAccountBalance_TotCurrency total = new GLAccountBalance_TotCurrency(account.Id, bky.Id, bky.Folder_Id);
                        total.IsAmount2=false;
                        new GLAccountBalance_TotCurrencyDAO().SaveOrUpdate(total);
                    }
                }

            }
        }
    }
}
