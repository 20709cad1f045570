using System.Transactions;
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Fixes the generic transaction base to IObdalinOM so callers need no type argument; it is
    /// sealed.
    /// </summary>
    public sealed class DALTransaction  : BaseDALTransaction<IObdalinOM>
    {
        public DALTransaction(): base() {}
    }
}
