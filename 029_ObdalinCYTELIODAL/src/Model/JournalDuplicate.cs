/*
 * Groups journals of one JournalType under a BookyearId. The constructor starts Journals as an
 * empty list so callers can add to it at once.
 */
using Obdalin.CYTELIO.OM;
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Model
{
    internal class JournalDuplicate
    {
        internal Guid BookyearId { get; set; }
        internal List<Journal> Journals;
        internal JournalType JournalType { get; set; }
        internal JournalDuplicate()
        {
            Journals = new List<Journal>();
        }
    }
}
