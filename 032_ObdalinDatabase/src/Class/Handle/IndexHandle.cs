/*
 * Pairs an SQLIndex with an integer handle tagged INDEX_ORDER, and exposes it through a typed
 * value property that hides the inherited one.
 */
using System.Data.SqlClient;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Class.Handle
{
    public sealed class IndexHandle : Handle
    {
        public new SQLIndex value { get; private set; }

        public IndexHandle(int handle, SQLIndex obj)
           : base(handle, Obdalin.Database.Class.Handle.HandleType.INDEX_ORDER, obj)
        {
            value = obj;
        }
        
    }
}
