/*
 * Validates and prepares general-ledger transaction rows before they are written or deleted, and
 * records how each write shifts running balances. On save or commit, CheckGLtrans copies ids from
 * loaded related objects into the foreign-key fields. CheckGLTransBeforeSaveUpdate derives Amount2
 * for a second functional currency and rejects lines that lack an account, header or period, or
 * that the current user may not change. ProcessCUD then works on state shared through
 * DALEngine.CurrentContext: it subtracts the stored version of the row and adds the new one into
 * up to three balance snapshots, caches stored versions by Id, and collects the GLMatch objects
 * whose member lists changed. Deletion only runs ProcessCUD, which reverses the stored row without
 * adding anything, and GetObject maps a DataRow back to a GLTrans.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    /// <summary>
    /// DAO for GLTrans built on BaseDAO; the overridden hooks run its checks and balance
    /// bookkeeping, and GetObject supplies the row mapping.
    /// </summary>
    public class GLTransDAO : BaseDAO<GLTrans>
    {
        /// <summary>
        /// Runs each named stored procedure through a criteria executor, passing null and false as
        /// the other arguments; the procedure names come entirely from the caller.
        /// </summary>
        public void RecomputeBalances(string[] storeProcedures)
        {
            CreateCriteriaExecute(false).ExcuteStoreProcedure(storeProcedures, null, false);
        }
        /// <summary>
        /// Deletion calls none of the field checks; it only reverses the stored row's balance
        /// effect and may detach it from its old match, since ProcessCUD with deleting set adds no
        /// new amounts.
        /// </summary>
        protected override bool OnBeforeDelete(GLTrans deletedObject)
        {
            ProcessCUD(deletedObject, true);
            return base.OnBeforeDelete(deletedObject);
        }
        /// <summary>
        /// Order matters: CheckGLtrans must fill the foreign-key ids before
        /// CheckGLTransBeforeSaveUpdate tests GLAccount_Id, GLTransHeader_Id and BookPeriod_Id, and
        /// ProcessCUD must come last because it reads the Amount2 that the check just derived. Any
        /// exception thrown by the checks stops the save before the base hook runs.
        /// </summary>
        protected override bool OnBeforeSaveOrUpdate(GLTrans savedObject)
        {
            CheckGLtrans(savedObject);
            CheckGLMatch(savedObject);
            CheckGLTransBeforeSaveUpdate(savedObject);
            ProcessCUD(savedObject, false);

            return base.OnBeforeSaveOrUpdate(savedObject);
        }

        /// <summary>
        /// Repeats the same four steps in the same order as OnBeforeSaveOrUpdate for the commit
        /// path; ProcessCUD reuses any stored state already cached for this Id in the current
        /// context.
        /// </summary>
        protected override bool OnBeforeSaveOrUpdateCommit(GLTrans savedObject)
        {
            CheckGLtrans(savedObject);
            CheckGLMatch(savedObject);
            CheckGLTransBeforeSaveUpdate(savedObject);
            ProcessCUD(savedObject, false);
            return base.OnBeforeSaveOrUpdateCommit(savedObject);
        }


        /// <summary>
        /// Hands the entity straight to the criteria executor; none of the checks, the Amount2
        /// derivation or the balance bookkeeping in this class are called on this path.
        /// </summary>
        internal void SaveOrUpdateWithoutValidate(GLTrans savedObject)
        {
            CreateCriteriaExecute(false).SaveOrUpdate(savedObject);
        }

        #region Old process
        /// <summary>
        /// Normalises the entity before validation: resets OldestMatchedDate when there is no
        /// usable match, copies each loaded related object's Id into its foreign-key field, and
        /// pushes the entity's Id into its child lines. Null input is ignored.
        /// </summary>
        private void CheckGLtrans(GLTrans entity)
        {
            if (entity == null)
            {
                return;
            }

            // The test reads GLMatch_Id before it is filled below, so with a loaded GLMatch but an
            // empty GLMatch_Id the date is still reset to ValueDate and the id is copied
            // afterwards. A set id with no loaded GLMatch object also resets the date.
            if (entity.GLMatch_Id == Guid.Empty || entity.GLMatch == null)
            {
                entity.OldestMatchedDate = entity.ValueDate;
            }

            // Each copy only fills an empty foreign key; a non-empty id is kept even when it
            // differs from the loaded object's Id, so the explicit id wins.
            if (entity.Header != null && entity.GLTransHeader_Id == Guid.Empty)
            {
                entity.GLTransHeader_Id = entity.Header.Id;
            }

            if (entity.BookPeriod != null && entity.BookPeriod_Id == Guid.Empty)
            {
                entity.BookPeriod_Id = entity.BookPeriod.Id;
            }

            if (entity.Currency != null && entity.Currency_Id == Guid.Empty)
            {
                entity.Currency_Id = entity.Currency.Id;
            }

            if (entity.GLAccount != null && entity.GLAccount_Id == Guid.Empty)
            {
                entity.GLAccount_Id = entity.GLAccount.Id;
            }

            if (entity.CentralAccountType != null && entity.CentralAccountType_Id == Guid.Empty)
            {
                entity.CentralAccountType_Id = entity.CentralAccountType.Id;
            }

            if (entity.Vat != null && entity.Vat_Id == Guid.Empty)
            {
                entity.Vat_Id = entity.Vat.Id;
            }

            if (entity.Supplier != null && entity.Supplier_Id == Guid.Empty)
            {
                entity.Supplier_Id = entity.Supplier.Id;
            }

            if (entity.Customer != null && entity.Customer_Id == Guid.Empty)
            {
                entity.Customer_Id = entity.Customer.Id;
            }

            if (entity.GLMatch != null && entity.GLMatch_Id == Guid.Empty)
            {
                entity.GLMatch_Id = entity.GLMatch.Id;
            }
            ProcessGLTransCollection(entity);
        }
        /// <summary>
        /// Links child transactions to their parent: each non-null child with an empty GLTrans_Id
        /// takes entity.Id, while children already pointing elsewhere are left alone. A null or
        /// empty collection does nothing, and an entity whose own Id is still empty leaves the
        /// children empty too.
        /// </summary>
        private void ProcessGLTransCollection(GLTrans entity)
        {
            if (entity == null)
            {
                return;
            }

            if (entity.SubGLTransactions == null || entity.SubGLTransactions.Count == 0)
            {
                return;
            }


            for (var i = 0; i < entity.SubGLTransactions.Count; i++)
            {
                var item = entity.SubGLTransactions[i];
                if (item == null)
                {
                    continue;
                }

                if (item.GLTrans_Id == Guid.Empty)
                {
                    item.GLTrans_Id = entity.Id;
                }
                
            }
        }

        private void CheckGLMatch(GLTrans entity)
        {
            if (entity == null)
            {
                return;
            }

            var id = entity.GLMatch_Id;
        }

        /// <summary>
        /// Throws on lines that cannot be booked and derives Amount2, the amount in the folder's
        /// second functional currency. It expects CheckGLtrans to have run first, because the
        /// header, period and account tests look only at the id fields.
        /// </summary>
        protected void CheckGLTransBeforeSaveUpdate(GLTrans entity) {
            // A zero amount may be saved without an account; any other amount needs GLAccount_Id.
            if (entity.Amount != decimal.Zero && entity.GLAccount_Id == Guid.Empty)
            {
                throw new Exception("You are trying to save GLTransaction with non-zero Amount and null GLAccount");
            }

            // Amount2 is only recomputed when the entity's Folder is loaded and both of its
            // currency codes are non-blank and different; otherwise Amount2 keeps whatever value
            // it had.
            if (entity.Folder != null)
            {
                var functionalCurrencyCode1 = entity.Folder.Currency != null ? entity.Folder.Currency.Code : "";
                var functionalCurrencyCode2 = entity.Folder.Currency2 != null ? entity.Folder.Currency2.Code : "";
                if (
                    !string.IsNullOrWhiteSpace(functionalCurrencyCode1)
                    && !string.IsNullOrWhiteSpace(functionalCurrencyCode2)
                    && !functionalCurrencyCode1.Equals(functionalCurrencyCode2)
                )
                {
                    // With no Currency object the line is treated as being in the first functional
                    // currency, which selects the first branch below.
                    var glTransCurrencyCode = entity.Currency != null ? entity.Currency.Code : functionalCurrencyCode1;
                    // MinValue and MaxValue count as an unset date and the current time is used
                    // for the rate lookup instead; only the date part is compared.
                    var glTransValueDate = entity.ValueDate != DateTime.MinValue && entity.ValueDate != DateTime.MaxValue ? entity.ValueDate : DateTime.Now;

                    // Fetches the Rate of the folder's second currency from the newest
                    // CurrencyRate row whose ValidFrom is on or before the value date: the
                    // Eq-or-Lt pair acts as less-or-equal, the descending order on ValidFrom puts
                    // the latest first, and one row is taken.
                    var rate2 = new CurrencyRateDAO()
                        .CreateCriteria()
                        .Add(
                            Condition.Eq(CurrencyRate.Names.Currency_Id, entity.Folder.Currency2_Id)
                        )
                        .Add(
                            Condition.Or(
                                Condition.Eq("ValidFrom", glTransValueDate.Date),
                                Condition.Lt("ValidFrom", glTransValueDate.Date)
                            )
                        )
                        .Order("ValidFrom", false)
                        .SetProjection(Projections.Property("Rate"))
                        .SetFirstResult(0)
                        .SetMaxResults(1)
                        .UniqueResult<Decimal>();

                    // Line in the first functional currency: Amount2 is Amount times rate2, so
                    // Amount 100 with rate2 1.2 gives 120.
                    if (glTransCurrencyCode.Equals(functionalCurrencyCode1))
                    {
                        entity.Amount2 = entity.Amount * rate2;
                    } else if (glTransCurrencyCode.Equals(functionalCurrencyCode2))
                    {
                        // Line already in the second functional currency: its own CurrencyAmount
                        // is copied as is, including a null.
                        entity.Amount2 = entity.CurrencyAmount;
                    } else {
                        // Line in a third currency: rate1 starts at 1, is replaced by the stored
                        // CurrencyRate when one is set, and otherwise by the newest rate of the
                        // line's own currency found the same way as rate2; with neither a stored
                        // rate nor a Currency it stays 1.
                        decimal rate1 = decimal.One;
                        if (entity.CurrencyRate == null)
                        {
                            if (entity.Currency != null)
                            {
                                rate1 = new CurrencyRateDAO()
                                    .CreateCriteria()
                                    .Add(
                                        Condition.Eq(CurrencyRate.Names.Currency_Id, entity.Currency.Id)
                                    )
                                    .Add(
                                        Condition.Or(
                                            Condition.Eq("ValidFrom", glTransValueDate.Date),
                                            Condition.Lt("ValidFrom", glTransValueDate.Date)
                                        )
                                    )
                                    .Order("ValidFrom", false)
                                    .SetProjection(Projections.Property("Rate"))
                                    .SetFirstResult(0)
                                    .SetMaxResults(1)
                                    .UniqueResult<Decimal>();
                            }
                        } else
                        {
                            rate1 = entity.CurrencyRate.Value;
                        }

                        decimal glTransCurrencyAmount = entity.CurrencyAmount ?? 0M;
                        // Converts through both rates as CurrencyAmount times rate2 divided by
                        // rate1, with a null CurrencyAmount read as 0 and a zero rate1 giving 0
                        // instead of a division error. Example: CurrencyAmount 50, rate1 0.5,
                        // rate2 1.2 gives 50 times 2.4, so 120.
                        entity.Amount2 = ((rate1 == 0M) ? 0M : glTransCurrencyAmount * (rate2/((rate1 == 0M) ? decimal.One : rate1)));
                    }
                }
            }

            // Both levels come from the global user in the current DAL context, so this check
            // depends on who is signed in, not on the entity.
            var accountingLevel = DALEngine.CurrentContext.GlobalUser.AccountingLevel;
            var logisticsLevel = DALEngine.CurrentContext.GlobalUser.LogisticsLevel;

            // Access is denied only when the user has a restricted accounting level (Input or
            // ReadOnly) together with a restricted logistics level (RegularAccess or ReadOnly). A
            // restriction on only one side still passes.
            if (
                accountingLevel == UserAccountingLevel.Input
                || accountingLevel == UserAccountingLevel.ReadOnly
                || logisticsLevel == UserLogisticsLevel.RegularAccess
                || logisticsLevel == UserLogisticsLevel.ReadOnly
                )
            {
                // access starts true and any of the four blocks below can clear it; the blocks
                // check the same pairs from both sides, so a denied pair such as Input with
                // ReadOnly is caught twice with the same result.
                var access = true;

                if (accountingLevel == UserAccountingLevel.Input)
                {
                    if (logisticsLevel == UserLogisticsLevel.RegularAccess || logisticsLevel == UserLogisticsLevel.ReadOnly)
                    {
                        access = false;
                    }
                }
                if (accountingLevel == UserAccountingLevel.ReadOnly)
                {
                    if (logisticsLevel == UserLogisticsLevel.RegularAccess || logisticsLevel == UserLogisticsLevel.ReadOnly)
                    {
                        access = false;
                    }
                }

                if (logisticsLevel == UserLogisticsLevel.RegularAccess)
                {
                    if (accountingLevel == UserAccountingLevel.Input || accountingLevel == UserAccountingLevel.ReadOnly)
                    {
                        access = false;
                    }
                }
                if (logisticsLevel == UserLogisticsLevel.ReadOnly)
                {
                    if (accountingLevel == UserAccountingLevel.Input || accountingLevel == UserAccountingLevel.ReadOnly)
                    {
                        access = false;
                    }
                }

                if (!access)
                {
                    throw new Exception("Current user does not have right to modify transaction.");
                }
            }

            // The header and period ids are required even for zero amounts; CheckGLtrans fills
            // them from loaded Header and BookPeriod objects first.
            if (entity.GLTransHeader_Id == Guid.Empty)
            {
                throw new ArgumentNullException("Cannot save or update null GLTrans without Header");
            }

            if (entity.BookPeriod_Id == Guid.Empty)
            {
                throw new ArgumentNullException("Cannot save or update null GLTrans without Period");
            }
        }


        /// <summary>
        /// Books one transaction's effect on the running balances held in the current context. It
        /// takes the stored version of the row, subtracts its amounts from the snapshot totals and
        /// its debit or credit from each customer, supplier and GL-account balance in its book
        /// period, then, unless deleting or the new amount is zero, adds the new amounts the same
        /// way. Finally it records in GLMatchAffected the old and new GLMatch objects when the
        /// transaction leaves or joins a match.
        /// </summary>
        protected void ProcessCUD(GLTrans entity, bool deleting)
        {
            // The functional currencies here come from the context's LocalFolder, not from
            // entity.Folder as in the Amount2 derivation; a missing folder or currency gives an
            // empty code.
            var functionalCurrencyCode1 = DALEngine.CurrentContext.LocalFolder != null && DALEngine.CurrentContext.LocalFolder.Currency != null ? DALEngine.CurrentContext.LocalFolder.Currency.Code : "";
            var functionalCurrencyCode2 = DALEngine.CurrentContext.LocalFolder != null && DALEngine.CurrentContext.LocalFolder.Currency2 != null ? DALEngine.CurrentContext.LocalFolder.Currency2.Code : "";
            var glTransCurrencyCode = functionalCurrencyCode1;

            // Lay Journal Currency
            Journal journal = null;
            var glTransAccountCurrencyNotFollowFolder = false;
            // A loaded Header supplies the journal directly; otherwise the journal is queried
            // through the header id, and with neither the journal stays null and the first
            // functional currency is kept.
            if (entity.Header != null) journal = entity.Header.Journal;
            else if (entity.GLTransHeader_Id != Guid.Empty) journal = GetJournalCurrency(entity.GLTransHeader_Id);
            glTransCurrencyCode = journal != null && journal.Currency != null ? journal.Currency.Code : glTransCurrencyCode;
            // Set when the journal's own GL account is kept in a currency other than the first
            // functional one; it feeds the account-currency test further down.
            if (journal != null && journal.GLAccount != null && journal.GLAccount.Currency != null && journal.GLAccount.Currency.Code != functionalCurrencyCode1)
            {
                glTransAccountCurrencyNotFollowFolder = true;
            }

            // These flags decide which snapshots receive changes: has2 the second-currency
            // snapshot, and the other three the account-currency snapshot, each of them also
            // limiting which kind of balance key gets currency changes.
            var has2 = false;
            var hasCusAccInC = false;
         
            var hasSupAccInC = false;
            var hasAccInC = false;

            // Example: codes EUR and USD set has2; EUR and EUR, or either code blank, leave it
            // false.
            if (!string.IsNullOrWhiteSpace(functionalCurrencyCode1) 
                && !string.IsNullOrWhiteSpace(functionalCurrencyCode2) 
                && !functionalCurrencyCode1.Equals(functionalCurrencyCode2)) {
                has2 = true;
            }
            // A customer counts as held in foreign currency when its central GL account has a
            // currency whose code differs from the first functional one; blank codes on either
            // side leave the flag false. The supplier test below works the same way.
            if (entity != null && entity.Customer != null && entity.Customer.GLAccountCentral != null && entity.Customer.GLAccountCentral.Currency != null) {
                var cusGLAccountCurrencyCode = entity.Customer.GLAccountCentral.Currency.Code;
                if (!string.IsNullOrWhiteSpace(functionalCurrencyCode1) && !string.IsNullOrWhiteSpace(cusGLAccountCurrencyCode) && !functionalCurrencyCode1.Equals(cusGLAccountCurrencyCode)) {
                    hasCusAccInC = true;
                }
            }
            if (entity != null && entity.Supplier != null && entity.Supplier.GLAccountCentral != null && entity.Supplier.GLAccountCentral.Currency != null) {
                var supGLAccountCurrencyCode = entity.Supplier.GLAccountCentral.Currency.Code;
                if (!string.IsNullOrWhiteSpace(functionalCurrencyCode1) && !string.IsNullOrWhiteSpace(supGLAccountCurrencyCode) && !functionalCurrencyCode1.Equals(supGLAccountCurrencyCode)) {
                    hasSupAccInC = true;
                }
            }
            // Because && binds tighter than ||, this is two alternatives: the line's GL account
            // has a currency code different from the first functional one, or the journal's
            // account is flagged and the line's currency equals the journal currency while that
            // differs from the first functional one. Unlike the tests above, this one uses != so a
            // blank first functional code does not block it.
            if (entity != null && entity.GLAccount != null && entity.GLAccount.Currency != null && entity.GLAccount.Currency.Code != functionalCurrencyCode1 || glTransAccountCurrencyNotFollowFolder && entity != null && entity.Currency != null && entity.Currency.Code == glTransCurrencyCode && glTransCurrencyCode != functionalCurrencyCode1) {
                hasAccInC = true;
            }

            // Snapshots and lists live on the context and are created on first use, so changes
            // from every call in the same context accumulate into the same objects.
            if (DALEngine.CurrentContext.BalanceDataSnapshot == null)
            {
                DALEngine.CurrentContext.BalanceDataSnapshot = new BalanceDataSnapshot();
            }
            // The second-currency and account-currency snapshots are only created when a flag
            // needs them, and later steps touch them only under the same flags.
            if (has2 && DALEngine.CurrentContext.BalanceDataSnapshot2 == null)
            {
                DALEngine.CurrentContext.BalanceDataSnapshot2 = new BalanceDataSnapshot2();
            }

            if ((hasCusAccInC || hasSupAccInC || hasAccInC) && DALEngine.CurrentContext.BalanceDataSnapshotCurrency == null)
            {
                DALEngine.CurrentContext.BalanceDataSnapshotCurrency = new BalanceDataSnapshotCurrency();
            }

            if (DALEngine.CurrentContext.GLMatchAffected == null)
            {
                DALEngine.CurrentContext.GLMatchAffected = new List<OM.Accounting.GLMatch>();
            }
            
            if (DALEngine.CurrentContext.GLTransOldState == null)
            {
                DALEngine.CurrentContext.GLTransOldState = new List<OM.Accounting.GLTrans>();
            }


            GLMatch oldGLMatch = null;
            GLMatch newGLMatch = null;

            GLTrans oldState = null;

            // The stored state is fetched once per Id and cached in the context; a later call for
            // the same Id reuses the first fetched row rather than querying again. An entity with
            // an empty Id never matches the cache and GLTransOldState returns null for it, so new
            // rows have nothing to reverse.
            if (DALEngine.CurrentContext.GLTransOldState.Count > 0)
            {
                oldState = DALEngine.CurrentContext.GLTransOldState
                    .Where(p => p != null && entity.Id != Guid.Empty && p.Id == entity.Id)
                    .FirstOrDefault();
                if (oldState == null)
                {
                    oldState = GLTransOldState(entity);
                    if (oldState != null)
                    {
                        DALEngine.CurrentContext.GLTransOldState.Add(oldState);
                    }
                }
            } else
            {
                oldState = GLTransOldState(entity);
                if (oldState != null)
                {
                    DALEngine.CurrentContext.GLTransOldState.Add(oldState);
                }
            }

            var hasOldState = oldState != null;

            if (hasOldState)
            {
                // loại bỏ hết các change đối với entity hiện tại
                var oldAmount = oldState.Amount;
                // The old currency and second-currency amounts are only taken when the current
                // flags need them, and a null stored value counts as 0; the flags come from the
                // entity being saved, not from the stored row.
                var oldAmountCurrency = hasCusAccInC || hasSupAccInC || hasAccInC ? (oldState.CurrencyAmount ?? 0M) : 0M;
                var oldAmount2 = has2 ? (oldState.Amount2 ?? 0M) : 0M;

                // Snapshot totals are reduced by the stored amounts even when those are zero.
                DALEngine.CurrentContext.BalanceDataSnapshot.ChangeBalance -= oldAmount;
                if (has2)
                {
                    DALEngine.CurrentContext.BalanceDataSnapshot2.ChangeBalance -= oldAmount2;
                }
                if (hasCusAccInC || hasSupAccInC || hasAccInC)
                {
                    DALEngine.CurrentContext.BalanceDataSnapshotCurrency.ChangeBalance -= oldAmountCurrency;
                }

                // Per-account reversals are skipped when the stored Amount is zero, whatever its
                // Amount2 or CurrencyAmount.
                if (oldAmount != decimal.Zero)
                {
                    // A customer or supplier balance is only reversed when the stored row names
                    // one and its central account type's Class matches that side; the currency
                    // reversal also needs the matching foreign-currency flag.
                    if (oldState.CentralAccountType != null)
                    {
                        if (oldState.Customer_Id != Guid.Empty && oldState.CentralAccountType.Class == CAClass.Customer)
                        {
                            decreaseB(new BalanceChange(BalanceAccountType.Customer, oldState.Customer_Id, oldState.BookPeriod_Id), oldAmount);
                            if (has2)
                            {
                                decreaseB2(new BalanceChange(BalanceAccountType.Customer, oldState.Customer_Id, oldState.BookPeriod_Id), oldAmount2);
                            }
                            if (hasCusAccInC)
                            {
                                decreaseBCurrency(new BalanceChange(BalanceAccountType.Customer, oldState.Customer_Id, oldState.BookPeriod_Id), oldAmountCurrency);
                            }
                        }

                        if (oldState.Supplier_Id != Guid.Empty && oldState.CentralAccountType.Class == CAClass.Supplier)
                        {
                            decreaseB(new BalanceChange(BalanceAccountType.Supplier, oldState.Supplier_Id, oldState.BookPeriod_Id), oldAmount);
                            if (has2)
                            {
                                decreaseB2(new BalanceChange(BalanceAccountType.Supplier, oldState.Supplier_Id, oldState.BookPeriod_Id), oldAmount2);
                            }
                            if (hasSupAccInC)
                            {
                                decreaseBCurrency(new BalanceChange(BalanceAccountType.Supplier, oldState.Supplier_Id, oldState.BookPeriod_Id), oldAmountCurrency);
                            }
                        }
                    }

                    // The GL account reversal is independent of the customer and supplier ones, so
                    // a customer line with an account is reversed under both keys.
                    if (oldState.GLAccount_Id != Guid.Empty)
                    {
                        decreaseB(new BalanceChange(BalanceAccountType.GLAccount, oldState.GLAccount_Id, oldState.BookPeriod_Id), oldAmount);
                        if (has2)
                        {
                            decreaseB2(new BalanceChange(BalanceAccountType.GLAccount, oldState.GLAccount_Id, oldState.BookPeriod_Id), oldAmount2);
                        }
                        if (hasAccInC)
                        {
                            decreaseBCurrency(new BalanceChange(BalanceAccountType.GLAccount, oldState.GLAccount_Id, oldState.BookPeriod_Id), oldAmountCurrency);
                        }
                    }
                }

                // Only GLMatch_Id is projected for the stored row, so this object may be null; the
                // old match id below then falls back to GLMatch_Id.
                oldGLMatch = oldState.GLMatch;
            }

            // Deleting or saving a zero amount skips this block, so the row ends with no
            // contribution and newGLMatch stays null, which makes the new-match step at the end do
            // nothing.
            if (entity.Amount != decimal.Zero && !deleting)
            {
                var amount = entity.Amount;
                // A null Amount2 or CurrencyAmount counts as 0, and each is only read when its
                // flag is set.
                var amount2 = has2 ? (entity.Amount2 ?? 0M) : 0M;
                var amountCurrency = hasCusAccInC || hasSupAccInC || hasAccInC ? (entity.CurrencyAmount ?? 0M) : 0M;
                var hasCustomer = entity.Customer_Id != Guid.Empty;
                var hasSupplier = entity.Supplier_Id != Guid.Empty;
                var hasAccount = entity.GLAccount_Id != Guid.Empty;

                // The totals follow the same flags as the reversal above, so when the stored and
                // new amounts are equal each total ends where it was: minus the stored amount,
                // plus the same new amount.
                DALEngine.CurrentContext.BalanceDataSnapshot.ChangeBalance += amount;
                if (has2)
                {
                    DALEngine.CurrentContext.BalanceDataSnapshot2.ChangeBalance += amount2; 
                }
                if (hasCusAccInC || hasSupAccInC || hasAccInC)
                {
                    DALEngine.CurrentContext.BalanceDataSnapshotCurrency.ChangeBalance += amountCurrency;
                }

                // Customer and supplier balances are raised under the same rules as the reversal:
                // a set id, a central account type of the matching Class, and for the currency
                // snapshot the matching flag.
                if (entity.CentralAccountType != null)
                {
                    if (hasCustomer && entity.CentralAccountType.Class == CAClass.Customer)
                    {
                        increaseB(new BalanceChange(BalanceAccountType.Customer, entity.Customer_Id, entity.BookPeriod_Id), amount);
                        if (has2)
                        {
                            increaseB2(new BalanceChange(BalanceAccountType.Customer, entity.Customer_Id, entity.BookPeriod_Id), amount2);
                        }
                        if (hasCusAccInC)
                        {
                            increaseBCurrency(new BalanceChange(BalanceAccountType.Customer, entity.Customer_Id, entity.BookPeriod_Id), amountCurrency);
                        }
                    }

                    if (hasSupplier && entity.CentralAccountType.Class == CAClass.Supplier)
                    {
                        increaseB(new BalanceChange(BalanceAccountType.Supplier, entity.Supplier_Id, entity.BookPeriod_Id), amount);
                        if (has2)
                        {
                            increaseB2(new BalanceChange(BalanceAccountType.Supplier, entity.Supplier_Id, entity.BookPeriod_Id), amount2);
                        }
                        if (hasSupAccInC)
                        {
                            increaseBCurrency(new BalanceChange(BalanceAccountType.Supplier, entity.Supplier_Id, entity.BookPeriod_Id), amountCurrency);
                        }
                    }
                }

                // As in the reversal, the GL account balance is raised whenever an account id is
                // set, in addition to any customer or supplier balance.
                if (hasAccount)
                {
                    increaseB(new BalanceChange(BalanceAccountType.GLAccount, entity.GLAccount_Id, entity.BookPeriod_Id), amount);
                    if (has2)
                    {
                        increaseB2(new BalanceChange(BalanceAccountType.GLAccount, entity.GLAccount_Id, entity.BookPeriod_Id), amount2);
                    }
                    if (hasAccInC)
                    {
                        increaseBCurrency(new BalanceChange(BalanceAccountType.GLAccount, entity.GLAccount_Id, entity.BookPeriod_Id), amountCurrency);
                    }
                }
                newGLMatch = entity.GLMatch;
            }

            // The old id comes from the old match object, else from the stored row's GLMatch_Id,
            // else empty; the new id from the new match object, else from entity.GLMatch_Id.
            Guid oldGLMatchId = oldGLMatch != null ? oldGLMatch.Id : oldState != null ? oldState.GLMatch_Id : Guid.Empty;
            Guid newGLMatchId = newGLMatch != null ? newGLMatch.Id : entity.GLMatch_Id;

            // The old match is only handled when its object is loaded, and only when the row is
            // deleted or its match id changes.
            if (oldGLMatch != null)
            {

                if (deleting || !oldGLMatchId.Equals(newGLMatchId))
                {
                    // A match already in GLMatchAffected is found by reference or by Id; when
                    // found by Id, the listed instance is used from here on, so later calls edit
                    // one shared object instead of separate copies.
                    var isGLMatchManagedAffected = DALEngine.CurrentContext.GLMatchAffected.Contains(oldGLMatch);
                    var tmpGLMatchInList = DALEngine.CurrentContext.GLMatchAffected.Where(p => p != null && p.Id == oldGLMatchId).FirstOrDefault();
                    if (oldGLMatchId != Guid.Empty && tmpGLMatchInList != null)
                    {
                        isGLMatchManagedAffected = true;
                        oldGLMatch = tmpGLMatchInList;
                    }

                    // The row is taken out of the old match's GLTransactions only when deleting or
                    // when the entity no longer has a match id; a row moving to another match
                    // keeps a non-empty GLMatch_Id and so stays in this list.
                    if (oldGLMatch.GLTransactions != null && oldGLMatch.GLTransactions.Count > 0 && entity.Id != Guid.Empty)
                    {
                        var currentGLTOfOldGLMatch = oldGLMatch.GLTransactions.Where(
                            p => p != null && p.Id == entity.Id)
                            .FirstOrDefault();
                        if (currentGLTOfOldGLMatch != null)
                        {
                            if (deleting || entity.GLMatch_Id == Guid.Empty)
                            {
                                oldGLMatch.GLTransactions.Remove(currentGLTOfOldGLMatch);
                            }
                        }



                    }

                    // A match not yet listed is appended; a listed one is written back at its
                    // position, and the bounds check skips the write when IndexOf finds nothing.
                    if (!isGLMatchManagedAffected)
                    {
                        DALEngine.CurrentContext.GLMatchAffected.Add(oldGLMatch);
                    }
                    else
                    {
                        var tmpIdx = DALEngine.CurrentContext.GLMatchAffected.IndexOf(tmpGLMatchInList);
                        if (tmpIdx >= 0 && tmpIdx < DALEngine.CurrentContext.GLMatchAffected.Count)
                        {
                            DALEngine.CurrentContext.GLMatchAffected[tmpIdx] = oldGLMatch;
                        }
                    }
                }
            }

            // The new match is handled only on save, only when its object is loaded, and only when
            // its id differs from the old one.
            if (!deleting && newGLMatch != null && !newGLMatchId.Equals(oldGLMatchId))
            {
                var isGLMatchManagedAffected = DALEngine.CurrentContext.GLMatchAffected.Contains(newGLMatch);
                var tmpGLMatchInList = DALEngine.CurrentContext.GLMatchAffected.Where(p => p != null && p.Id == newGLMatchId).FirstOrDefault();
                if (newGLMatchId != Guid.Empty && tmpGLMatchInList != null)
                {
                    isGLMatchManagedAffected = true;
                    newGLMatch = tmpGLMatchInList;
                }

                // The entity counts as already present when found by reference or by a member with
                // the same non-empty Id.
                var isGLTInGLMatchList = newGLMatch.GLTransactions.Contains(entity);
                if (entity.Id != Guid.Empty && newGLMatch.GLTransactions != null && newGLMatch.GLTransactions.Where(
                    p => p != null
                    && p.Id == entity.Id)
                    .Count() > 0)
                {
                    isGLTInGLMatchList = true;
                }
                // Only uncommitted rows are added to the new match's list, and never twice.
                if (!entity.IsCommitted && !isGLTInGLMatchList)
                {
                    newGLMatch.GLTransactions.Add(entity);
                }

                // Same add-or-replace step as for the old match.
                if (!isGLMatchManagedAffected)
                {
                    DALEngine.CurrentContext.GLMatchAffected.Add(newGLMatch);
                }
                else
                {
                    var tmpIdx = DALEngine.CurrentContext.GLMatchAffected.IndexOf(tmpGLMatchInList);
                    if (tmpIdx >= 0 && tmpIdx < DALEngine.CurrentContext.GLMatchAffected.Count)
                    {
                        DALEngine.CurrentContext.GLMatchAffected[tmpIdx] = newGLMatch;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the stored version of the row by Id, projecting only the ids, amounts and match id
        /// that ProcessCUD reverses into a fresh GLTrans; other fields stay at their defaults. A
        /// null entity or empty Id returns null without a query, which marks the row as new.
        /// </summary>
        private GLTrans GLTransOldState(GLTrans entity) {

            if (entity == null || entity.Id == Guid.Empty)
            {
                return null;
            }
            IList<Projections> pro = new List<Projections>();
            pro.Add(Projections.Property(GLTrans.Names.CentralAccountType_Id, GLTrans.Names.CentralAccountType_Id));
            pro.Add(Projections.Property(GLTrans.Names.Customer_Id, GLTrans.Names.Customer_Id));
            pro.Add(Projections.Property(GLTrans.Names.Supplier_Id, GLTrans.Names.Supplier_Id));
            pro.Add(Projections.Property(GLTrans.Names.GLAccount_Id, GLTrans.Names.GLAccount_Id));
            pro.Add(Projections.Property(GLTrans.Names.BookPeriod_Id, GLTrans.Names.BookPeriod_Id));
            pro.Add(Projections.Property(GLTrans.Names.Amount, GLTrans.Names.Amount));
            pro.Add(Projections.Property(GLTrans.Names.Amount2, GLTrans.Names.Amount2));
            pro.Add(Projections.Property(GLTrans.Names.CurrencyAmount, GLTrans.Names.CurrencyAmount));
            pro.Add(Projections.Property(GLTrans.Names.Currency_Id, GLTrans.Names.Currency_Id));
            pro.Add(Projections.Property(GLTrans.Names.GLMatch_Id, GLTrans.Names.GLMatch_Id));

            return new GLTransDAO()
                    .CreateCriteria()
                    .Add(Condition.Eq("Id", entity.Id))
                    .SetProjection(pro)
                    .SetResultTransformer(typeof(GLTrans))
                    .SetFirstResult(0)
                    .SetMaxResults(1)
                    .UniqueResult<GLTrans>();
        }
        /// <summary>
        /// Returns the Journal of the header with the given id, by aliasing Journal on
        /// GLTransHeader.Journal_Id and taking the first row; an empty id returns null without a
        /// query.
        /// </summary>
        private Obdalin.CYTELIO.OM.Accounting.Journal GetJournalCurrency(Guid glTransHeaderId)
        {
            if (glTransHeaderId == Guid.Empty)
            {
                return null;
            }
            return new GLTransHeaderDAO()
                .CreateCriteria()
                .CreateAlias(
                    "Journal"
                    , typeof(Obdalin.CYTELIO.OM.Accounting.Journal)
                    , Journal.Names.Id
                    , GLTransHeader.Names.Journal_Id
                )
                .Add(Condition.Eq("Id", glTransHeaderId))
                .SetFirstResult(0)
                .SetMaxResults(1)
                .UniqueResult<Obdalin.CYTELIO.OM.Accounting.Journal>();
        }

        /// <summary>
        /// Returns the currency code of the customer's GLAccount2 account, reached by joining
        /// GLAccount on GLAccount2_Id and Currency on the account's Currency_Id; an empty id
        /// returns an empty string without a query.
        /// </summary>
        private string GetCustomerCurrency(Guid customerId)
        {
            if (customerId == Guid.Empty)
            {
                return string.Empty;
            }
            return new CustomerDAO()
                .CreateCriteria()
                .CreateAlias(
                    "GLAccount"
                    , typeof(GLAccount)
                    , GLAccount.Names.Id
                    , BaseCustomer.Names.GLAccount2_Id
                )
                .CreateAlias(
                    "GLAccount"
                    , "Currency"
                    , typeof(Currency)
                    , Currency.Names.Id
                    , GLAccount.Names.Currency_Id
                )
                .Add(Condition.Eq(BaseCustomer.Names.Id, customerId))
                .SetProjection(Projections.Property("Currency." + Currency.Names.Code))
                .SetFirstResult(0)
                .SetMaxResults(1)
                .UniqueResult<string>();
        }
        /// <summary>
        /// Same lookup as GetCustomerCurrency for a supplier, through its GLAccount2_Id.
        /// </summary>
        private string GetSupplierCurrency(Guid supplierId)
        {
            if (supplierId == Guid.Empty)
            {
                return string.Empty;
            }
            return new SupplierDAO()
                .CreateCriteria()
                .CreateAlias(
                    "GLAccount"
                    , typeof(GLAccount)
                    , GLAccount.Names.Id
                    , BaseSupplier.Names.GLAccount2_Id
                )
                .CreateAlias(
                    "GLAccount"
                    , "Currency"
                    , typeof(Currency)
                    , Currency.Names.Id
                    , GLAccount.Names.Currency_Id
                )
                .Add(Condition.Eq(BaseSupplier.Names.Id, supplierId))
                .SetProjection(Projections.Property("Currency." + Currency.Names.Code))
                .SetFirstResult(0)
                .SetMaxResults(1)
                .UniqueResult<string>();
        }
        /// <summary>
        /// Returns the currency code of the given GL account through its Currency_Id; an empty id
        /// returns an empty string without a query.
        /// </summary>
        private string GetGLAccountCurrency(Guid glAccountId)
        {
            if (glAccountId == Guid.Empty)
            {
                return string.Empty;
            }
            return new GLAccountDAO()
                .CreateCriteria()
                .CreateAlias(
                    "Currency"
                    , typeof(Currency)
                    , Currency.Names.Id
                    , GLAccount.Names.Currency_Id
                )
                .Add(Condition.Eq(GLAccount.Names.Id, glAccountId))
                .SetProjection(Projections.Property("Currency." + Currency.Names.Code))
                .SetFirstResult(0)
                .SetMaxResults(1)
                .UniqueResult<string>();
        }

        /// <summary>
        /// Turns a signed amount into one side of a balance change and adds it to the base
        /// snapshot: a positive amount becomes DebitChange, anything else becomes a positive
        /// CreditChange. Example: 100 gives debit 100, -30 gives credit 30, and 0 gives credit 0.
        /// </summary>
        private void increaseB(BalanceChange change,  decimal amount) {
            if (amount > decimal.Zero)
            {
                change.DebitChange = amount;
            }
            else
            {
                change.CreditChange = Math.Abs(amount);
            }
            DALEngine.CurrentContext.BalanceDataSnapshot.Add(change);
        }
        /// <summary>
        /// Mirror of increaseB, writing the same side with a negative sign so it cancels an earlier
        /// increase: 100 gives debit -100, and -30 gives credit -30 against the credit 30 that
        /// increaseB produced for it.
        /// </summary>
        private void decreaseB(BalanceChange change, decimal amount)
        {
            if (amount > decimal.Zero)
            {
                change.DebitChange = -1 * amount;
            }
            else
            {
                change.CreditChange = amount;                
            }
            DALEngine.CurrentContext.BalanceDataSnapshot.Add(change);
        }

        /// <summary>
        /// Same rule as increaseB, applied to the second-currency snapshot; callers only reach it
        /// when has2 created that snapshot.
        /// </summary>
        private void increaseB2(BalanceChange change, decimal amount)
        {
            if (amount > decimal.Zero)
            {
                change.DebitChange = amount;
            }
            else
            {
                change.CreditChange = Math.Abs(amount);
            }
            DALEngine.CurrentContext.BalanceDataSnapshot2.Add(change);
        }
        /// <summary>
        /// Same rule as decreaseB for the second-currency snapshot.
        /// </summary>
        private void decreaseB2(BalanceChange change, decimal amount)
        {
            if (amount > decimal.Zero)
            {
                change.DebitChange = -1 * amount;
            }
            else
            {
                change.CreditChange = amount;
            }
            DALEngine.CurrentContext.BalanceDataSnapshot2.Add(change);  
        }

        /// <summary>
        /// Same rule as increaseB for the account-currency snapshot, which exists only when one of
        /// the currency flags was set.
        /// </summary>
        private void increaseBCurrency(BalanceChange change, decimal amount)
        {
            if (amount > decimal.Zero)
            {
                change.DebitChange = amount;
            }
            else
            {
                change.CreditChange = Math.Abs(amount);
            }
            DALEngine.CurrentContext.BalanceDataSnapshotCurrency.Add(change);
        }
        /// <summary>
        /// Same rule as decreaseB for the account-currency snapshot.
        /// </summary>
        private void decreaseBCurrency(BalanceChange change, decimal amount)
        {
            if (amount > decimal.Zero)
            {
                change.DebitChange = -1 * amount;
            }
            else
            {
                change.CreditChange = amount;
            }
            DALEngine.CurrentContext.BalanceDataSnapshotCurrency.Add(change);
        }
        #endregion
        /// <summary>
        /// Builds a GLTrans from one result row, converting each column through DbConverter by its
        /// GLTrans.Names key; a null row is handed to the base implementation.
        /// </summary>
        protected override GLTrans GetObject(DataRow row, OM.ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }
            var ret = new GLTrans();
            // Every assignment sits between BeginBinding with the given state and EndBinding, so
            // the object is filled as a single binding step.
            ret.BeginBinding(state);
            ret.Id = DbConverter.ToGuid(row[GLTrans.Names.Id]);
            ret.Version = DbConverter.ToInt32(row[GLTrans.Names.Version]);
            ret.Modified = DbConverter.ToDateTimeNullable(row[GLTrans.Names.Modified]);
            ret.ModifiedBy = DbConverter.ToGuid(row[GLTrans.Names.ModifiedBy]);
            ret.Created= DbConverter.ToDateTimeNullable(row[GLTrans.Names.Created]);
            ret.CreatedBy= DbConverter.ToGuid(row[GLTrans.Names.CreatedBy]);
            ret.Folder_Id = DbConverter.ToGuid(row[GLTrans.Names.Folder_Id]);
            ret.GLTransHeader_Id = DbConverter.ToGuid(row[GLTrans.Names.GLTransHeader_Id]);
            ret.BookPeriod_Id = DbConverter.ToGuid(row[GLTrans.Names.BookPeriod_Id]);
            ret.Currency_Id = DbConverter.ToGuid(row[GLTrans.Names.Currency_Id]);
            ret.GLAccount_Id = DbConverter.ToGuid(row[GLTrans.Names.GLAccount_Id]);
            ret.CentralAccountType_Id = DbConverter.ToGuid(row[GLTrans.Names.CentralAccountType_Id]);
            ret.Vat_Id = DbConverter.ToGuid(row[GLTrans.Names.Vat_Id]);
            ret.Supplier_Id = DbConverter.ToGuid(row[GLTrans.Names.Supplier_Id]);
            ret.Customer_Id = DbConverter.ToGuid(row[GLTrans.Names.Customer_Id]);
            ret.GLTrans_Id = DbConverter.ToGuid(row[GLTrans.Names.GLTrans_Id]);
            ret.GLMatch_Id = DbConverter.ToGuid(row[GLTrans.Names.GLMatch_Id]);
            ret.LineOrder = DbConverter.ToInt32Nullable(row[GLTrans.Names.LineOrder]);
            ret.ValueDate = DbConverter.ToDateTime(row[GLTrans.Names.ValueDate]);
            ret.Amount = DbConverter.ToDecimal(row[GLTrans.Names.Amount]);
            ret.Amount2 = DbConverter.ToDecimalNullable(row[GLTrans.Names.Amount2]);   
            ret.VatBaseAmount = DbConverter.ToDecimalNullable(row[GLTrans.Names.VatBaseAmount]);
            ret.TurnOverAmount = DbConverter.ToDecimalNullable(row[GLTrans.Names.TurnOverAmount]);
            ret.VatTaxAmount = DbConverter.ToDecimalNullable(row[GLTrans.Names.VatTaxAmount]);
            
            ret.IsNegativeBooking = DbConverter.ToBool(row[GLTrans.Names.IsNegativeBooking]);
            ret.IsVatAllocation = DbConverter.ToBool(row[GLTrans.Names.IsVatAllocation]);
            ret.OldestMatchedDate = DbConverter.ToDateTimeNullable(row[GLTrans.Names.OldestMatchedDate]);
            
            ret.CurrencyAmount = DbConverter.ToDecimalNullable(row[GLTrans.Names.CurrencyAmount]);
            ret.CurrencyRate = DbConverter.ToDecimalNullable(row[GLTrans.Names.CurrencyRate]);            
            ret.CurrencyVatBaseAmount = DbConverter.ToDecimalNullable(row[GLTrans.Names.CurrencyVatBaseAmount]);
            ret.CurrencyVatTaxAmount = DbConverter.ToDecimalNullable(row[GLTrans.Names.CurrencyVatTaxAmount]);

            ret.CommentBooking = DbConverter.ToString(row[GLTrans.Names.CommentBooking]);
            ret.CommentBooking2 = DbConverter.ToString(row[GLTrans.Names.CommentBooking2]);
            ret.CommentExternal = DbConverter.ToString(row[GLTrans.Names.CommentExternal]);

            ret.Reference= DbConverter.ToString(row[GLTrans.Names.Reference]);
            ret.BankStatementReference= DbConverter.ToString(row[GLTrans.Names.BankStatementReference]);

            ret.IsVatInputByUser= DbConverter.ToBool(row[GLTrans.Names.IsVatInputByUser]);

            ret.DeductibilityRate_Id = DbConverter.ToGuid(row[GLTrans.Names.DeductibilityRate_Id]);
            ret.IsCoda = DbConverter.ToBool(row[GLTrans.Names.IsCoda]);
            ret.CodaTransaction_Id = DbConverter.ToGuid(row[GLTrans.Names.CodaTransaction_Id]);
            ret.GLAccount2_Id = DbConverter.ToGuid(row[GLTrans.Names.GLAccount2_Id]);
            ret.VatPeriod_Id = DbConverter.ToGuid(row[GLTrans.Names.VatPeriod_Id]);
            ret.VatDate = DbConverter.ToDateTimeNullable(row[GLTrans.Names.VatDate]);
            // VatEvent is read as the column's string form and parsed into the enum.
            ret.VatEvent= DbConverter.ToEnum<VatEvent>(Convert.ToString(row[GLTrans.Names.VatEvent]));
            ret.IsPayroll = DbConverter.ToBool(row[GLTrans.Names.IsPayroll]);

            ret.EndBinding();

            return ret;
        }
    }
}
