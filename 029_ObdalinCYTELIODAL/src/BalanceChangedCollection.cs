using System.Collections.Generic;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// The balance changes gathered in a session before commit. ChangeBalance sums the signed
    /// amounts written, so a balanced set of postings leaves it at zero.
    /// </summary>
    internal class BalanceChangedCollection : List<BalanceChange>
    {
        internal decimal ChangeBalance { get; set; }
    }
}
