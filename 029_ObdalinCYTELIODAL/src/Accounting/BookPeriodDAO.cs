/*
 * Queries and materializes book periods. Lookups are built with CreateCriteria, which combines the
 * conditions added here with the default filter that limits rows to type P. GetObject, reached
 * through GetInstance or GetBookPeriod, turns each result row into a bound BookPeriod.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class BookPeriodDAO : PeriodGenericDAO<OM.Accounting.BookPeriod>
    {
        public OM.Accounting.BookPeriod Get(DateTime dateTime)
        {
            // Matches the period by the year and month of the date and takes the first row, so any
            // day or time within a month gives the same period.
            return CreateCriteria().Add(Condition.Eq(OM.Accounting.Period.Names.RelatedYear, dateTime.Year)).Add(Condition.Eq(OM.Accounting.Period.Names.RelatedMonth, dateTime.Month)).SetFirstResult(0).SetMaxResults(1).UniqueResult<OM.Accounting.BookPeriod>();
        }

        public OM.Accounting.BookPeriod Get(int number, Guid bookyear)
        {
            return CreateCriteria().Add(Condition.Eq(OM.Accounting.Period.Names.Number, number)).Add(Condition.Eq(OM.Accounting.Period.Names.BookYear_Id, bookyear)).SetFirstResult(0).SetMaxResults(1).UniqueResult<OM.Accounting.BookPeriod>();
        }

        public int GetMaxNumber(int yearNumber)
        {
            // Subquery that selects the Id of the book year whose Number equals yearNumber.
            ICriteria crit = DetachedCriteria.For<OM.Accounting.BookYear>("BKY").Add(Condition.Eq("BKY." + OM.Accounting.Period.Names.Number, yearNumber)).SetProjection(Projections.Property("BKY." + OM.Accounting.Period.Names.Id));

            // Returns the highest period Number among the periods that belong to that book year.
            // For example, a year holding periods 1 to 12 gives 12.
            return CreateCriteria().CreateAlias("BY", typeof(OM.Accounting.BookYear), OM.Accounting.Period.Names.Id, OM.Accounting.Period.Names.BookYear_Id).Add(Condition.Eq(OM.Accounting.Period.Names.BookYear_Id, Projections.SubQuery(crit))).SetProjection(Projections.Max(OM.Accounting.Period.Names.Number)).UniqueResult<int>();
        }

        protected override IList<Condition> GetDefaultFilter()
        {
            // IType is a discriminator on the period records: P marks book periods, while
            // BookYearDAO filters on Y.
            return new List<Condition>() { Condition.Eq(OM.Accounting.Period.Names.IType, "P") };
        }

        internal override OM.Accounting.BookPeriod GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override OM.Accounting.BookPeriod GetObject(DataRow row, ResultState state)
        {
            // A null row is handed to the base GetObject with the same state.
            if (row == null) return base.GetObject(null, state);

            OM.Accounting.BookPeriod bookPeriod = CreateInternalInstance(state);

            GetPeriod<OM.Accounting.BookPeriod>(row, bookPeriod);

            bookPeriod.EndBinding();
            return bookPeriod;
        }

        internal OM.Accounting.BookPeriod GetBookPeriod(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }
    }
}
