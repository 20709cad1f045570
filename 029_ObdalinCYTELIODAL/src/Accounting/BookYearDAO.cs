/*
 * Persists and loads book years and keeps their numbers consecutive. SaveOrUpdate rejects a new
 * year, or a change of Number, unless the number is one above the current highest year number. New
 * years are also collected in the current DAL context's BookYearsAdded list during
 * OnBeforeSaveOrUpdate. OnBeforeSaveOrUpdateCommit then saves and runs the context's post-add
 * processing inside one transaction. Lookups by date go through the period records to find the
 * owning year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obdalin.CYTELIO.OM;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class BookYearDAO : PeriodGenericDAO<OM.Accounting.BookYear>
    {
        #region Methods
        /// <summary>
        /// Queues the year for post-add processing before the base hook runs, and returns the base
        /// hook's result.
        /// </summary>
        protected override bool OnBeforeSaveOrUpdate(OM.Accounting.BookYear savedObject)
        {
            ProcessAddBookYears(savedObject);
            return base.OnBeforeSaveOrUpdate(savedObject);
        }
        protected override bool OnBeforeSaveOrUpdateCommit(OM.Accounting.BookYear savedObject)
        {
            using (DALTransaction transaction = new DALTransaction())
            {
                // Calls the base class's SaveOrUpdate, so the number continuity check in this
                // class's override is not applied on this path.
                base.SaveOrUpdate(savedObject);

                //process all post actions for book year adding
                DALEngine.CurrentContext.ProcessAddedBookYears();

                // Commit is reached only when both the save and ProcessAddedBookYears complete. An
                // exception leaves the using block without committing.
                transaction.Commit();
            }
            return true;
        }
        private void ProcessAddBookYears(OM.Accounting.BookYear bookYear)
        {
            if (bookYear == null) return;
            // Only objects in the insert state are queued, so updates of existing years are
            // ignored. The Contains check keeps a year from being queued twice.
            if (!bookYear.IsInsertState()) return;
            if (DALEngine.CurrentContext.BookYearsAdded == null) DALEngine.CurrentContext.BookYearsAdded = new List<OM.Accounting.BookYear>();

            if (!(DALEngine.CurrentContext.BookYearsAdded.Contains(bookYear)))
                DALEngine.CurrentContext.BookYearsAdded.Add(bookYear);
        }
        public override void SaveOrUpdate(OM.Accounting.BookYear savedObject)
        {
            #region snippet_smart
            // An object counts as new when its state is Insert, or when its state is Unknown and
            // it either has no Id or has an explicitly specified Id. Only new objects, and updates
            // that touch Number, go through CheckingNumber.
            if (savedObject.ActionState == OM.ActionState.Insert || (savedObject.ActionState == OM.ActionState.Unknown && (savedObject.Id == Guid.Empty || savedObject.IsSpecifiedId)))
            {
                if (CheckingNumber(savedObject.Number.Value))
                {
                    base.SaveOrUpdate(savedObject);
                }
                else
                {
                    throw new Exception("Inserting a new book year: Numbers of book years were not continuous");
                }
            }
            else
            {
                // An update that leaves Number out of UpdatedProperties is saved without the
                // continuity check.
                if (savedObject.UpdatedProperties.Contains(OM.Accounting.Period.Names.Number))
                {
                    if (CheckingNumber(savedObject.Number.Value))
                        base.SaveOrUpdate(savedObject);
                    else
                        throw new Exception("Updating a book year: Numbers of book years were not continuous");
                }
                else
                {
                    base.SaveOrUpdate(savedObject);
                }
            }
            #endregion
        }
        private Boolean CheckingNumber(int number)
        {
            // Reads the highest Number among book years, which are the rows of type Y.
            int Max_Number = CreateCriteria().Add(Condition.Eq(OM.Accounting.Period.Names.IType, "Y")).SetProjection(Projections.Max(OM.Accounting.Period.Names.Number)).UniqueResult<int>();
            // The number passes only when it is exactly one above that maximum. With years 1 to 3
            // stored, 4 passes, while 3 and 5 fail.
            if (number == Max_Number + 1)
                return true;
            else
                return false;
        }
        #region public methods
        /// <summary>
        /// Return a BookYear object with complete information corresponding to this date
        /// </summary> 
        public OM.Accounting.BookYear Get(DateTime date)
        {
            Condition findYear = Condition.Eq(OM.Accounting.Period.Names.RelatedYear, date.Year);
            Condition findMonth = Condition.Eq(OM.Accounting.Period.Names.RelatedMonth, date.Month);
            PeriodDAO periodDao = new PeriodDAO();
            // Takes the BookYear_Id of the first period whose related year and month match the
            // date, and then loads that year by Id.
            Guid bookYearId = periodDao.CreateCriteria().Add(findYear).Add(findMonth).SetProjection(Projections.Property(OM.Accounting.Period.Names.BookYear_Id)).SetFirstResult(0).SetMaxResults(1).UniqueResult<Guid>();
            BookYearDAO bookYearDao = new BookYearDAO();
            return bookYearDao.Load(bookYearId);
        }
        public OM.Accounting.BookYear Get(int number)
        {
            // Expects at most one year with the given number, because UniqueResult is used.
            return new BookYearDAO().CreateCriteria().Add(Condition.Eq(OM.Accounting.Period.Names.Number, number)).UniqueResult<OM.Accounting.BookYear>();
        }
        public OM.Accounting.BookYear GetFirst()
        {
            // The first book year is the one numbered 1.
            return Get(1);
        }
        #endregion public methods
        protected override IList<Condition> GetDefaultFilter()
        {
            // Y separates book years from periods, which are P, in the queries built by this DAO.
            return new List<Condition>() { Condition.Eq(OM.Accounting.Period.Names.IType, "Y") };
        }

        internal override OM.Accounting.BookYear GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override OM.Accounting.BookYear GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);

            OM.Accounting.BookYear bookYear = CreateInternalInstance(state);

            GetPeriod<OM.Accounting.BookYear>(row, bookYear);

            bookYear.EndBinding();

            return bookYear;
        }

        internal OM.Accounting.BookYear GetBookYear(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }
        #endregion //Methods
    }
}
