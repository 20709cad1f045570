/*
 * Pairs an SQLStatement with an integer handle tagged STATEMENT, and exposes it through a typed
 * value property that hides the inherited one.
 */
using System.Data.SqlClient;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Class.Handle
{
    public sealed class StatementHandle : Handle
    {
        public new SQLStatement value { get; private set; }

        public StatementHandle(int handle, SQLStatement obj)
           : base(handle, Obdalin.Database.Class.Handle.HandleType.STATEMENT, obj)
        { value = obj; }
    }
}
