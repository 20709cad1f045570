/*
 * Wraps each database object the data layer tracks (a connection, table, statement, index, cursor
 * or generic dictionary object) together with an integer number and a HandleType tag. The base
 * Handle keeps the object as object. Each subclass fixes the tag in its constructor and
 * re-declares value with the concrete type. Code holding a subclass therefore reads a typed
 * object, while code holding a plain Handle gets the same instance as object.
 */
using System.Data.SqlClient;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Class.Handle
{
    /// <summary>
    /// Classe de base pour les handles de la couche Data
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Handle
    {
        /// <summary>
        /// Numéro du handle
        /// </summary>
        public int handle { get; protected set; }
        /// <summary>
        /// Type du handle
        /// </summary>
        public HandleType type { get; protected set; }
        /// <summary>
        /// Objet réel 
        /// </summary>
        public object value { get; protected set; }
        /// <summary>
        /// Handle of the statement a cursor was opened from; 0 for every other kind of handle.
        /// </summary>
        public int statementHandle => (value as SQLCursor)?.statement?.handle ?? 0;
        /// <summary>
        /// Casts the stored object to T. A null value yields default(T), while a non-null object of
        /// another type throws InvalidCastException, so the tag should be compared first, as
        /// HandlesDictionary does before calling this.
        /// </summary>
        public T GetValue<T>()
        {
            if (value == null)
            {
                return default;
            }
            return (T)value;

        }
        /// <summary>
        /// Constructeur
        /// </summary>
        public Handle(int handle, HandleType type, object value)
        {
            this.handle = handle;
            this.type = type;
            this.value = value;
        }
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class ConnexionHandle : Handle
    {
        /// <summary>
        /// Hides the base value with the concrete type; both properties are set from the same obj,
        /// so they refer to one instance.
        /// </summary>
        public SqlConnection value { get; private set; }

        public ConnexionHandle(int handle, SqlConnection obj) : base(handle, HandleType.CONNECTION, obj)
        {
            this.value = obj;
        }

    }
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TableHandle : Handle
    {
        public SQLTable value { get; private set; }

        public TableHandle(int handle, SQLTable obj) : base(handle, HandleType.TABLE, obj)
        {
            this.value = obj;
        }

    }
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class StatementHandle : Handle
    {
        public SQLStatement value { get; private set; }

        public StatementHandle(int handle, SQLStatement obj) : base(handle, HandleType.STATEMENT, obj)
        {
            this.value = obj;
        }

    }
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class IndexHandle : Handle
    {
        public SQLIndex value { get; private set; }

        /// <summary>
        /// Indexes carry the INDEX_ORDER tag, which is what IndexesHandles and GetIndex filter on.
        /// </summary>
        public IndexHandle(int handle,SQLIndex obj) : base(handle, HandleType.INDEX_ORDER, obj)
        {
            this.value = obj;
        }

    }
    /// <summary>
    /// Unlike the other subclasses this one is internal and not sealed; its object is the one that
    /// statementHandle reads back through the SQLCursor cast.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class CursorHandle : Handle
    {
        public SQLCursor value { get; private set; }

        public CursorHandle(int handle, SQLCursor obj) : base(handle, HandleType.CURSOR, obj)
        {
            this.value = obj;
        }
    }
    /// <summary>
    /// DictionaryConnectionHandle and DictionaryHandle both wrap an SQLGenericHandle, so only the
    /// HandleType tag tells them apart and lookups must go by tag.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class DictionaryConnectionHandle : Handle
    {
        public SQLGenericHandle value { get; private set; }

        public DictionaryConnectionHandle(int handle, SQLGenericHandle obj) : base(handle, HandleType.DICTIONARY_CONNECTION, obj)
        {
            this.value = obj;
        }
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class DictionaryHandle : Handle
    {
        public SQLGenericHandle value { get; private set; }

        public DictionaryHandle(int handle, SQLGenericHandle obj) : base(handle, HandleType.DICTIONARY, obj)
        {
            this.value = obj;
        }
    }
}
