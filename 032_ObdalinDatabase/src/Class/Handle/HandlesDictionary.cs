/*
 * Keeps a registry of database objects (connections, tables, indexes, statements, cursors and two
 * kinds of SQLGenericHandle) under integer numbers, so other code can pass a number around and get
 * the typed object back. Each Add method goes through AddHandle, which takes the next number from
 * lastHandle and wraps the object in the matching Handle subclass. For every type but connections,
 * it also writes that number back into the object. Lookups by number check both presence and
 * HandleType, while the plural getters filter a copy of all values by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Class.Handle
{
    public class HandlesDictionary
    {
        /// <summary>
        /// Keyed by long while most getters take int; an int argument widens implicitly, so both
        /// forms reach the same entries.
        /// </summary>
        private Dictionary<long, Handle> _handlesDictionnary;

        /// <summary>
        /// Highest number handed out so far. It starts at 0, so the first added object gets 1, the
        /// second 2, and so on.
        /// </summary>
        public int lastHandle { get; private set; }

        public HandlesDictionary()
        {
            this._handlesDictionnary = new Dictionary<long, Handle>();
        }

        public int Count()
        {
           return this._handlesDictionnary.Count;
        }
        /// <summary>
        /// Runs Enumerable.First over a snapshot of the values, so it throws
        /// InvalidOperationException when no handle matches, whereas Find returns null.
        /// </summary>
        public Handle First(Func<Handle, bool> predicate)
        {       
            return this.HandlesList().First(predicate);
        }
     
        public Handle Find(Predicate<Handle> predicate)
        {
            return this.HandlesList().Find(predicate);
        }

        /// <summary>
        /// Returns an empty list, not null, when nothing matches. The list is a fresh copy, so
        /// changing it leaves the dictionary alone.
        /// </summary>
        public List<Handle> FindAll(Predicate<Handle> predicate)
        {
            return this.HandlesList().FindAll(predicate);
           
        }
        
       /// <summary>
       /// remove the handle from the dictionary
       /// </summary>
       /// <param name="hdl"></param>
       /// <returns>true if the handle was removed, false if the handle was not found</returns>
       
        public bool RemoveHandle(long hdl)
        {
            // Only the entry is dropped. lastHandle is not decremented, so later adds keep
            // counting up from the highest number.
            return this._handlesDictionnary.Remove(hdl);
        }

        /// <summary>
        /// Collects the payload of every handle of the given type, unwrapping each through
        /// Handle.GetValue&lt;T&gt;. With no match the array is empty, and the order is whatever
        /// the dictionary enumerates.
        /// </summary>
        private T[] GetHandlesValue<T>(HandleType type)
        {
            List<Handle> list = this.HandlesList().FindAll(x => x.type == type);
            T[] t_handles = new T[list.Count];
            for(int i = 0; i < t_handles.Length; i++)
            {
                t_handles[i] = list[i].GetValue<T>();
            }
            return t_handles;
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

        /// <summary>
        /// A new array of the Handle wrappers themselves, of every type; the array is a copy, but
        /// the handles inside are the live ones.
        /// </summary>
        public Handle[] Handles()
        {
            return this._handlesDictionnary.Values.ToArray();
        }

        /// <summary>
        /// Copies the values into a new list, so the search methods work on a snapshot and cannot
        /// alter the dictionary.
        /// </summary>
        private List<Handle> HandlesList()
        {
            return this._handlesDictionnary.Values.ToList();
        }
        /// <summary>
        /// Returns default(T) both when the number is unknown and when it belongs to another type.
        /// For example, GetTable(5) on a cursor's number gives null rather than throwing.
        /// </summary>
        private T GetHandleValue<T>(int handle, HandleType type)
        {
            Handle elemt = this.GetHandle(handle);
            if (elemt != null && elemt.type == type)
                return elemt.GetValue<T>();
            else
                return default(T);
        }

        public SQLGenericHandle GetDictionaryConnection(int handle)
        {
            return this.GetHandleValue<SQLGenericHandle>(handle, HandleType.DICTIONARY_CONNECTION);
        }

        public SQLGenericHandle GetDictionary(int handle)
        {
           return this.GetHandleValue<SQLGenericHandle>(handle, HandleType.DICTIONARY);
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
        public SqlConnection GetConnection(int handle)
        {
            return this.GetHandleValue<SqlConnection>(handle, HandleType.CONNECTION);
        }

        public SQLStatement GetStatement(int handle)
        {
            return this.GetHandleValue<SQLStatement>(handle, HandleType.STATEMENT);
        }

        public Handle GetHandle(int handle)
        {
            Handle hdl;
            if (this._handlesDictionnary.TryGetValue(handle, out hdl))
                return hdl;
            else
                return null;
        }

        /// <summary>
        /// Registers obj under lastHandle+1 and returns that number. An unlisted type registers
        /// nothing and returns -1.
        /// </summary>
        private int AddHandle(HandleType type, Object obj)
        {
            // The same value is the key, the wrapper's number and the number written back into
            // obj, so all three agree; with lastHandle 4 the object becomes handle 5.
            int hdl = lastHandle+1;
            try
            {
                switch (type)
                {
                    case HandleType.CONNECTION:

                        // A SqlConnection has no handle property, so this case only stores the
                        // wrapper.
                        this._handlesDictionnary.Add(hdl, new ConnexionHandle(hdl, (SqlConnection)obj));
                        break;

                    case HandleType.INDEX_ORDER:

                        this._handlesDictionnary.Add(hdl, new IndexHandle(hdl, (SQLIndex)obj));
                        ((SQLIndex)obj).handle = hdl;
                        break;

                    case HandleType.TABLE:

                        this._handlesDictionnary.Add(hdl, new TableHandle(hdl, (SQLTable)obj));
                        ((SQLTable)obj).handle = hdl;
                        break;

                    case HandleType.STATEMENT:

                        this._handlesDictionnary.Add(hdl, new StatementHandle(hdl, (SQLStatement)obj));
                        ((SQLStatement)obj).handle = hdl;
                        break;

                    case HandleType.CURSOR:

                        this._handlesDictionnary.Add(hdl, new CursorHandle(hdl, (SQLCursor)obj)); ;
                        ((SQLCursor)obj).handle = hdl;
                        break;


                    case HandleType.DICTIONARY:

                        // The two SQLGenericHandle cases set the number through the IHandle
                        // interface rather than a concrete class.
                        this._handlesDictionnary.Add(hdl, new DictionaryHandle(hdl, (SQLGenericHandle)obj));
                        ((IHandle)obj).handle = hdl;
                        break;

                    case HandleType.DICTIONARY_CONNECTION:

                        this._handlesDictionnary.Add(hdl, new DictionaryConnectionHandle(hdl, (SQLGenericHandle)obj));
                        ((IHandle)obj).handle = hdl;
                        break;

                    default:
                        hdl = -1;
                        break;
                }
                // Reached only if nothing above threw; advancing the counter here is what gives
                // the next call a new number.
                ++this.lastHandle;
            }
            catch(Exception)
            {}
            return hdl;
        }

        public Int32 AddConnexion(SqlConnection obj)
        {
            return AddHandle(HandleType.CONNECTION, obj);
        }

        public Int32 AddTable(SQLTable obj)
        {
            return AddHandle(HandleType.TABLE, obj);
        }

        public Int32 AddIndex(SQLIndex obj)
        {
            return AddHandle(HandleType.INDEX_ORDER, obj);
        }

        public Int32 AddStatement(SQLStatement obj)
        {
            return AddHandle(HandleType.STATEMENT, obj);
        }

        public Int32 AddCursor(SQLCursor obj)
        {
            return AddHandle(HandleType.CURSOR, obj);
        }

        public Int32 AddDictionary(SQLGenericHandle obj)
        {
            return AddHandle(HandleType.DICTIONARY, obj);
        }

        public Int32 AddDictionaryConnection(SQLGenericHandle obj)
        {
            return AddHandle(HandleType.DICTIONARY_CONNECTION, obj);
        }
    }
}
