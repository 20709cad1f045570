/*
 * Pairs an SQLTable with an integer handle tagged TABLE, and exposes it through a typed value
 * property that hides the inherited one.
 */
using System.Data.SqlClient;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Class.Handle
{
    public sealed class TableHandle : Handle
    {
        public new SQLTable value { get; private set; }
       

        public TableHandle(int handle, SQLTable obj)
            :base(handle, Obdalin.Database.Class.Handle.HandleType.TABLE, obj)
        {
            value = obj;
        }        
    }
}
