/*
 * Wraps an SQLGenericHandle under an integer handle tagged DICTIONARY_CONNECTION, kept typed in
 * value.
 */
using System.Data.SqlClient;

namespace Obdalin.Database.Class.Handle
{
    public sealed class DictionaryConnectionHandle : Handle
    {
        public SQL.SQLGenericHandle value { get; private set; }

        /// <summary>
        /// Only the HandleType tag differs from DictionaryHandle, which wraps the same type.
        /// </summary>
        public DictionaryConnectionHandle(int handle, SQL.SQLGenericHandle obj) : base(handle, HandleType.DICTIONARY_CONNECTION, obj)
        { value = obj; }
    }
}
