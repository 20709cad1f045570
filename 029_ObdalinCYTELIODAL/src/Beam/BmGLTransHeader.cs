/*
 * Reads general-ledger transaction headers through GLTransHeaderDAO criteria queries: either every
 * header of one journal, or a single header found by journal, book period and document number.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmGLTransHeader
    {
        /// <summary>
        /// Filters only on journal.Id, so journal must not be null; every matching header is
        /// returned as a list.
        /// </summary>
        internal static IList<GLTransHeader> Get(Journal journal)
        {
           return (new GLTransHeaderDAO()).CreateCriteria()
                .Add(Condition.Eq(GLTransHeader.Names.Journal_Id, journal.Id))
                .List<GLTransHeader>();
        }

        /// <summary>
        /// Only the four projected columns are filled on the returned header; reading one row from
        /// offset zero keeps UniqueResult from ever seeing more than one match.
        /// </summary>
        internal static GLTransHeader Get(Guid journalId, Guid bookperiodId, object docNumber)
        {
            return (new GLTransHeaderDAO()).CreateCriteria()
                .Add(Condition.Eq(GLTransHeader.Names.Journal_Id, journalId))
                .Add(Condition.Eq(GLTransHeader.Names.BookPeriod_Id, bookperiodId))
                .Add(Condition.Eq(GLTransHeader.Names.DocNumber, docNumber))
                .SetProjection(Projections.Property(GLTransHeader.Names.Id),
                    Projections.Property(GLTransHeader.Names.Journal_Id),
                    Projections.Property(GLTransHeader.Names.BookPeriod_Id),
                    Projections.Property(GLTransHeader.Names.DocNumber))
                .SetResultTransformer<GLTransHeader>()
                .SetFirstResult(0)
                .SetMaxResults(1)
                .UniqueResult<GLTransHeader>();
        }
    }
}
