/*
 * Book-year queries on BookYearDAO: whole-entity lists, projections of only ids or numbers, and
 * single-row lookups that sort by Number and keep the first row. Each method builds its own DAO
 * and criteria, so the methods share no state.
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
    class BmBookYear
    {
        internal static IList<BookYear> GetAll()
        {
            return new BookYearDAO().GetAll();
        }

        /// <summary>
        /// Only archived book years count; the Number order with flag false plus SetMaxResults(1)
        /// leaves one book year from one end of that order.
        /// </summary>
        internal static BookYear MaxArchived()
        {
            return new BookYearDAO().CreateCriteria()
              .Add(Condition.Eq(Period.Names.Archived, true))
              .Order(Period.Names.Number, false)
              .SetFirstResult(0).SetMaxResults(1)
              .UniqueResult<BookYear>();
        }

        internal static IList<int> GetBookYearNumbers()
        {
            return new BookYearDAO().CreateCriteria()
              .Order(new OrderBy(Period.Names.Number, false))
              .SetProjection(Projections.Property(Period.Names.Number))
              .List<int>();
        }

        /// <summary>
        /// Id and Number are the only projected columns, so the other fields of each returned
        /// BookYear are left unset.
        /// </summary>
        internal static IList<BookYear> GetIdNumber()
        {
            return new BookYearDAO().CreateCriteria()
              .SetProjection(Projections.Property(Period.Names.Id), Projections.Property(Period.Names.Number))
              .SetResultTransformer<BookYear>()
              .Order(new OrderBy(Period.Names.Number, true))
              .List<BookYear>();
        }
        internal static IList<Guid> GetAllBookyearId()
        {
            return new BookYearDAO().CreateCriteria()
              .SetProjection(Projections.Property(Period.Names.Id))
              .List<Guid>();
        }

        internal static BookYear GetLastBookYear(Guid folderId)
        {
            return new BookYearDAO().CreateCriteria()
                .Order(Period.Names.Number, false)
                .SetFirstResult(0)
                .SetMaxResults(1)
                .UniqueResult<BookYear>();
        }
    }
}
