/*
 * Wraps an SQLGenericHandle under an integer handle tagged DICTIONARY, keeping it typed in value.
 */
using System.Data.SqlClient;

namespace Obdalin.Database.Class.Handle
{
    public sealed class DictionaryHandle : Handle
    {
        public SQL.SQLGenericHandle value { get; private set; }

        public DictionaryHandle(int handle, SQL.SQLGenericHandle obj) : base(handle, HandleType.DICTIONARY, obj)
        { value = obj; }
    }
}
