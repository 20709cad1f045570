/*
 * Reads accounting-period data: one query lists the periods of a given book year as partly filled
 * objects, the other returns one period number found through the book year's own Number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmBookPeriod
    {
        /// <summary>
        /// Only Id, Number and Begin are projected, so each returned BookPeriod carries just those
        /// three fields.
        /// </summary>
        internal static IList<BookPeriod> GetIdNumber(Guid bookyearId)
        {
            return new BookPeriodDAO().CreateCriteria()
              .Add(Condition.Eq(Period.Names.BookYear_Id, bookyearId))
              .SetProjection(Projections.Property(Period.Names.Id), Projections.Property(Period.Names.Number), Projections.Property(Period.Names.Begin))
              .Order(new OrderBy(Period.Names.Number, true))
              .SetResultTransformer<BookPeriod>()
              .List<BookPeriod>();
        }

        internal static int GetEndedNumber(int bookyearNumber)
        {
            // Joins BookYear under the alias "BookYear" so its Number can be filtered; ordering by
            // period Number with flag false and a one-row limit yields a single period number.
            return new BookPeriodDAO().CreateCriteria()
              .CreateAlias("BookYear", typeof(BookYear), Period.Names.Id, Period.Names.BookYear_Id)
              .Add(Condition.Eq("BookYear." + Period.Names.Number, bookyearNumber))
              .Order(Period.Names.Number, false)
              .SetProjection(Projections.Property(Period.Names.Number))
              .SetFirstResult(0).SetMaxResults(1)
              .UniqueResult<int>();
        }
    }
}
