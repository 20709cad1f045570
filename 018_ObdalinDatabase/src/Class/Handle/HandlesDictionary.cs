/*
 * Keeps the registry of live handles. An Add method stores a database object under the next number
 * and, for every kind except connections, writes that number back into the object. Typed getters
 * then look an object up by number and tag. Numbers start at 1 and come from lastHandle, which
 * only grows, so a removed number is not handed out again. Listing and search methods work on a
 * copy of the stored handles, in the dictionary's own enumeration order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Class.Handle
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class HandlesDictionary
    {
        /// <summary>
        /// Keyed by long although numbers are int; int arguments widen implicitly when looked up or
        /// removed.
        /// </summary>
        private Dictionary<long, Handle> _handlesDictionnary;
        /// <summary>
        /// Counter behind numbering; it starts at 0, so the first successful add returns 1 and the
        /// second returns 2.
        /// </summary>
        public int lastHandle { get; private set; }

        public HandlesDictionary()
        {
            _handlesDictionnary = new Dictionary<long, Handle>();
        }

        public int Count()
        {
            return _handlesDictionnary.Count;
        }
        /// <summary>
        /// LINQ First throws InvalidOperationException when nothing matches, whereas Find returns
        /// null and FindAll an empty list.
        /// </summary>
        public Handle First(System.Func<Handle, bool> predicate)
        {
            return this.HandlesList().First<Handle>(predicate);
        }
        public Handle Find(System.Predicate<Handle> predicate)
        {
            return this.HandlesList().Find(predicate);
        }
        public List<Handle> FindAll(System.Predicate<Handle> predicate)
        {
            return this.HandlesList().FindAll(predicate);
        }
        /// <summary>
        /// Returns false for an unknown number; lastHandle is left unchanged, so the removed number
        /// stays retired.
        /// </summary>
        public bool RemoveHandle(long hdl)
        {
            return _handlesDictionnary.Remove(hdl);
        }
        /// <summary>
        /// Picks handles by tag and unwraps each one. The cast in GetValue holds because AddHandle
        /// is the only place entries are added, and it pairs each tag with its own object type.
        /// </summary>
        private T[] GetHandlesValue<T>(HandleType type)
        {

            List<Handle> list = HandlesList().FindAll(x => x.type == type);
            T[] result = new T[list.Count];

            for (int i = 0; i < result.Length; i++)
            {
                result[i] = list[i].GetValue<T>();
            }
            return result;
        }
        public SQLGenericHandle[] DictionaryConnectionHandles()
        {
            return this.GetHandlesValue<SQLGenericHandle>(HandleType.DICTIONARY_CONNECTION);

        }
        public SQLGenericHandle[] DictionaryHandles()
        {
            return this.GetHandlesValue<SQLGenericHandle>(HandleType.DICTIONARY);

        }
        public SQLCursor[] CursorHandles()
        {
            return this.GetHandlesValue<SQLCursor>(HandleType.CURSOR);
        }
        public SQLIndex[] IndexesHandles()
        {
            return this.GetHandlesValue<SQLIndex>(HandleType.INDEX_ORDER);
        }
        public SQLTable[] TablesHandles()
        {
            return this.GetHandlesValue<SQLTable>(HandleType.TABLE);
        }
        public SqlConnection[] ConnectionsHandles()
        {
            return this.GetHandlesValue<SqlConnection>(HandleType.CONNECTION);
        }
        public SQLStatement[] StatementHandles()
        {
            return this.GetHandlesValue<SQLStatement>(HandleType.STATEMENT);
        }
        public Handle[] Handles()
        {

            // Returns a snapshot array, so the registry can change while the result is walked.
            return _handlesDictionnary.Values.ToArray();
        }
        private List<Handle> HandlesList()
        {
            return _handlesDictionnary.Values.ToList();
        }
        /// <summary>
        /// Returns default (null for these reference types) both when the number is unknown and
        /// when it belongs to another kind; for example, GetTable(3) on a cursor's number gives
        /// null rather than throwing.
        /// </summary>
        private T GetHandleValue<T>(int handle, HandleType type)
        {
            Handle h = this.GetHandle(handle);
            return h != null && h.type == type ? h.GetValue<T>() : default;
        }


        public SQLGenericHandle GetDictionaryConnection(int handle)
        {
            return this.GetHandleValue<SQLGenericHandle>(handle, HandleType.DICTIONARY_CONNECTION);
        }
        public SQLGenericHandle GetDictionary(int handle)
        {
            return this.GetHandleValue<SQLGenericHandle>(handle, HandleType.DICTIONARY);
        }
        /// <summary>
        /// checked makes a value outside the int range throw OverflowException instead of wrapping
        /// to another handle number.
        /// </summary>
        public SQLCursor GetCursor(nint handle)
        {
            return this.GetCursor(checked((int)handle));
        }
        public SQLCursor GetCursor(int handle)
        {
            return this.GetHandleValue<SQLCursor>(handle, HandleType.CURSOR);
        }
        public SQLIndex GetIndex(int handle)
        {
            return this.GetHandleValue<SQLIndex>(handle, HandleType.INDEX_ORDER);
        }
        public SQLTable GetTable(int handle)
        {
            return this.GetHandleValue<SQLTable>(handle, HandleType.TABLE);

        }
        public SqlConnection GetConnection(nint handle)
        {
            return this.GetConnection(checked((int)handle));
        }
        public SqlConnection GetConnection(int handle)
        {
            return this.GetHandleValue<SqlConnection>(handle, HandleType.CONNECTION);
        }
        public SQLStatement GetStatement(nint handle)
        {
            return this.GetHandleValue<SQLStatement>(checked((int)handle), HandleType.STATEMENT);
        }
        public SQLStatement GetStatement(int handle)
        {
            return this.GetHandleValue<SQLStatement>(handle, HandleType.STATEMENT);
        }
        public Handle GetHandle(int handle)
        {
            Handle item;
            // The int argument widens to the long key, so the entry stored under the same number
            // is found.
            if (this._handlesDictionnary.TryGetValue(handle, out item))
            {
                return item;
            }
            return null;
        }
        /// <summary>
        /// Tries number lastHandle + 1, for example 5 after four successful adds. lastHandle
        /// advances only if the switch completes; an exception leaves it unchanged, so the same
        /// number is tried on the next add.
        /// </summary>
        private int AddHandle(HandleType type, object obj)
        {
            int hdl = lastHandle + 1;
            try
            {

                switch (type)
                {
                    case HandleType.CONNECTION:
                        // SqlConnection carries no handle number, so only the registry entry
                        // records it.
                        _handlesDictionnary.Add(hdl, new ConnexionHandle(hdl, (SqlConnection)obj));
                        break;
                    case HandleType.INDEX_ORDER:
                        _handlesDictionnary.Add(hdl, new IndexHandle(hdl,(SQLIndex)obj));
                        ((SQLIndex)obj).handle = hdl;
                        break;
                    case HandleType.TABLE:
                        _handlesDictionnary.Add(hdl, new TableHandle(hdl,(SQLTable)obj));
                        ((SQLTable)obj).handle = hdl;
                        break;
                    case HandleType.STATEMENT:
                        _handlesDictionnary.Add(hdl, new StatementHandle(hdl, (SQLStatement)obj));
                        ((SQLStatement)obj).handle = hdl;
                        break;
                    case HandleType.CURSOR:
                        _handlesDictionnary.Add(hdl, new CursorHandle(hdl, ((SQLCursor)obj)));
                        ((SQLCursor)obj).handle = hdl;
                        break;
                    case HandleType.DICTIONARY:
                        _handlesDictionnary.Add(hdl, new DictionaryHandle(hdl, ((SQLGenericHandle)obj)));
                        ((IHandle)obj).handle = hdl;
                        break;
                    case HandleType.DICTIONARY_CONNECTION:
                        _handlesDictionnary.Add(hdl, new DictionaryConnectionHandle(hdl, ((SQLGenericHandle)obj)));
                        ((IHandle)obj).handle = hdl;
                        break;
                    default:
                        hdl = -1;
                        break;
                }
                lastHandle++;
            }
            catch (System.Exception)
            {
                // Drops the entry when a step after Add throws, as with a null object, and reports
                // failure to the caller as -1.
                _handlesDictionnary.Remove(hdl);
                hdl = -1;
            }
            return hdl;
        }
        /// <summary>
        /// Each public Add returns the new number, or -1 when the object could not be registered.
        /// </summary>
        public int AddConnexion(SqlConnection obj)
        {
            return this.AddHandle(HandleType.CONNECTION, obj);
        }
        public int AddTable(SQLTable obj)
        {
            return this.AddHandle(HandleType.TABLE, obj);
        }
        public int AddIndex(SQLIndex obj)
        {
            return this.AddHandle(HandleType.INDEX_ORDER, obj);
        }
        public int AddStatement(SQLStatement obj)
        {
            return this.AddHandle(HandleType.STATEMENT, obj);
        }
        public int AddCursor(SQLCursor obj)
        {
            return this.AddHandle(HandleType.CURSOR, obj);
        }
        public int AddDictionary(SQLGenericHandle obj)
        {
            return this.AddHandle(HandleType.DICTIONARY, obj);
        }
        public int AddDictionaryConnection(SQLGenericHandle obj)
        {
            return this.AddHandle(HandleType.DICTIONARY_CONNECTION, obj);
        }
    }
}
