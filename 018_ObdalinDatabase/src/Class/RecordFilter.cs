using System;

namespace Obdalin.Database.Class
{
    /// <summary>
    /// Picks out the cached field values of one record in SQLTable._Fields, whose keys are
    /// "recno###FIELD" (SQLTable.AddFields).
    /// </summary>
    internal class RecordFilter
    {
        public int posRec;

        public bool MatchesRecord(string key)
        {
            return key.StartsWith(posRec + "###", StringComparison.Ordinal);
        }
    }
}
