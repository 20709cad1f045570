/*
 * Runs criteria queries for entity type T against SQL Server and turns the rows into entities,
 * scalars, object arrays or objects filled from projections. It also runs stored procedures and
 * queues insert, update and delete actions on the current DAL context. Every query path runs
 * BeforeQuery before the command is built. BeforeQuery clears the parameters and attaches
 * Folder_Id equality conditions to joined aliases. GetQuery then builds the command from the
 * criteria state, and ExecuteQuery fills a DataTable on its own connection. Entity types with no
 * result transformer are mapped row by row through CriteriaUtility.GetObject. Other requests
 * flatten each row to a bare value or an object[] and pass it through UniqueResult, which
 * converts, transforms through _projections, or maps DBNull to null or a default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// T picks the connection string through DALEngine.GetConnection&lt;T&gt;, and the constructor
    /// records it as the criteria's EntityType. Entity DAOs for writes are resolved from the
    /// runtime type of the entity passed in, not from T.
    /// </summary>
    internal class CriteriaExecute<T> : CriteriaExecute
    {
        /// <summary>
        /// Builds the command from the criteria's current state, so callers run BeforeQuery first
        /// so that cleared parameters and default join conditions are part of the command.
        /// </summary>
        private DataTable ExecuteQuery()
        {
            return ExecuteQuery(this.GetQuery());
        }
        /// <summary>
        /// Opens and disposes its own connection on every call. A blank command text returns null
        /// instead of a table, so each converter checks for a null table before reading rows.
        /// </summary>
        private DataTable ExecuteQuery(IDbCommandPhase commandPhase)
        {
            if (string.IsNullOrWhiteSpace(commandPhase.Command))
                return null;
            var table = new DataTable();
            using (var conn = new SqlConnection(DALEngine.GetConnection<T>()))
            {
                conn.Open();
                using (var command = new SqlCommand(commandPhase.Command, conn))
                {
                    CriteriaUtility.AddParams(command, commandPhase.Params);
                    // Only a positive value overrides the timeout; zero or a negative value keeps
                    // the command's default.
                    if (commandPhase.TimeOutSeconds > 0)
                        command.CommandTimeout = commandPhase.TimeOutSeconds;
                    if (commandPhase.IsExecuteScalar)
                    {
                        // The scalar result is wrapped in a one-column, one-row table named after
                        // ScalarField, so scalar and reader queries reach the converters in the
                        // same shape.
                        var col = new DataColumn(commandPhase.ScalarField);
                        var value = command.ExecuteScalar();
                        // When ExecuteScalar yields null or DBNull, the column keeps DataColumn's
                        // default type instead of the value's runtime type.
                        if (value != null && value != DBNull.Value)
                            col.DataType = value.GetType();

                        table.Columns.Add(col);
                        table.Rows.Add(value);
                    }
                    else
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            // A reader with no rows leaves the table with no columns and zero
                            // rows, which every converter handles as an empty result.
                            if (reader.HasRows)
                                table.Load(reader);
                        }
                    }
                }
            }
            return table;
        }
        private T0 ConvertToUniqueObject<T0>(DataTable table)
        {
            return (T0)this.ConvertToUniqueObject(typeof(T0), table);
        }
        /// <summary>
        /// Zero rows or a null table gives null, and one row is mapped to an entity with no shared
        /// metadata cache. Two or more rows throw, so callers that expect one result get an
        /// exception rather than an arbitrary row.
        /// </summary>
        private object ConvertToUniqueObject(Type entityType, DataTable table)
        {
            if (table == null || table.Rows.IsNullOrEmpty())
                return null;
            else if (table.Rows.Count == 1)
                return CriteriaUtility.GetObject(null, entityType, table.Rows[0], _resultState);
            throw new Exception("The unique return more than one element");
        }
        /// <summary>
        /// Returns the single row's ItemArray as an object[] rather than an entity. UniqueResult()
        /// later narrows it to one value when there is exactly one projection.
        /// </summary>
        private object ConvertToUniqueObject(DataTable table)
        {
            if (table == null || table.Rows.IsNullOrEmpty())
            {
                return null;
            }
            else if (table.Rows.Count == 1)
            {
                return table.Rows[0].ItemArray;
            }
            throw new Exception("The unique return more than one element");
        }
        /// <summary>
        /// Returns null rather than an empty list when there are no rows, which List and
        /// List&lt;T0&gt; pass straight back.
        /// </summary>
        private IList ConvertToCustomList(DataTable table)
        {
            if (table == null || table.Rows.IsNullOrEmpty())
                return null;
            IList list = new List<object>();
            DataRow row = null;
            for (var i = 0; i < table.Rows.Count; i++)
            {
                row = table.Rows[i];
                if (row.ItemArray != null)
                {
                    // A single-column row is stored as the bare value and a wider row as an
                    // object[]. For example, a COUNT query gives a list of numbers, while
                    // selecting Id and Name gives a list of two-element arrays. List(IList) relies
                    // on this, judging every item by the first.
                    if (row.ItemArray.Length == 1)
                        list.Add(row.ItemArray[0]);
                    else
                        list.Add(row.ItemArray);
                }
            }
            return list;
        }
        /// <summary>
        /// Rows that map to null are skipped, so the list can be shorter than the row count.
        /// </summary>
        private IList ConvertToListObject(Type entityType, DataTable table)
        {
            if (table == null || table.Rows.IsNullOrEmpty())
                return null;
            IList list = new List<object>(table.Rows.Count);
            object objRow = null;
            DataRow row = null;
            // The dictionary lives only for this call and is handed to GetObject for every row.
            var mapPath = new Dictionary<Type, DAOMeta>(); // Cache  
            for (var i = 0; i < table.Rows.Count; i++)
            {
                row = table.Rows[i];
                if (row != null)
                {
                    objRow = CriteriaUtility.GetObject(mapPath, entityType, row, _resultState);
                    if (objRow != null)
                        list.Add(objRow);
                }
            }
            return list;
        }
        /// <summary>
        /// The DAO instance for T0 and DAOType, and its instance-creating method, are resolved once
        /// and reused for every row. If either lookup fails, the result is null rather than an
        /// empty list.
        /// </summary>
        private IList<T0> ConvertToListObject<T0>(DataTable table)
        {
            if (table == null || table.Rows.IsNullOrEmpty())
                return null;
            IObdalinDAO dalDump = CriteriaUtility.GetDAOInstance(typeof(T0),DAOType);
            if (dalDump == null)
                return null;
            MethodInfo method = CriteriaUtility.GetMethodInstanceObject(dalDump.GetType());
            if (method == null)
                return null;
            IList<T0> rows = new List<T0>(table.Rows.Count);
            DataRow row = null;
            T0 objRow = default(T0);
            for (var i = 0; i < table.Rows.Count; i++)
            {
                row = table.Rows[i];
                if (row != null)
                {
                    objRow = CriteriaUtility.GetObject<T0>(dalDump, method, row, _resultState);
                    if (objRow != null)
                        rows.Add(objRow);
                }
            }
            return rows;
        }
        /// <summary>
        /// The checks run in a fixed order. Null or DBNull gives the return type's default. The
        /// transformer type fills an object from the projections. An object[] is returned as is
        /// when object[] is requested, and otherwise its first element is converted. A bare value
        /// is wrapped in a one-element array when object[] is requested. For example, the row {5,
        /// "A"} asked for as int converts 5 and ignores "A".
        /// </summary>
        private object UniqueResult(Type returnType, object value)
        {
            if (value == null || value == DBNull.Value)
                return DbConverter.GetDefaultValue(returnType);
            if (returnType == _resultTransformerType)//transform result
            {
                if (_projections.IsNullOrEmpty())
                    throw new Exception("Can't transform without projections");
                // An object[] row also matches IList<object>, so a multi-column row fills the
                // projections in order, while a bare value is used for every projection.
                if (value is IList<object>)
                {
                    IList<object> values = value as IList<object>;
                    if (!values.IsNullOrEmpty())
                        return this.GetTransformedObject(returnType, values, null);
                }
                else
                    return this.GetTransformedObject(returnType, null, value);
                return DbConverter.GetDefaultValue(returnType);
            }
            // Unlike UniqueResult<T0>, this overload returns an object[] with any DBNull entries
            // still in it.
            var forceToObjArr = returnType == typeof(object[]);
            if(value is object[])
            {
                if(forceToObjArr)
                    return value;
                else //convert by the first element
                {
                    object[] arrValues = value as object[];
                    if (!arrValues.IsNullOrEmpty())
                    {
                        if (arrValues[0] == DBNull.Value)
                            return DbConverter.GetDefaultValue(returnType);
                        return DbConverter.ChangeType(returnType, arrValues[0]);
                    }
                    else
                        return DbConverter.GetDefaultValue(returnType);
                }
            }
            else
            {
                if(forceToObjArr)
                    return DbConverter.ChangeType(returnType, new object[] { value });
                return DbConverter.ChangeType(returnType, value);
            }
        }
        /// <summary>
        /// Follows the same order as UniqueResult(Type, object), with default(T0) in place of the
        /// converter's default. When object[] is requested, it also replaces DBNull entries with
        /// null.
        /// </summary>
        private T0 UniqueResult<T0>(object value)
        {
            if (value == null || value == DBNull.Value)
                return default(T0);
            var type = typeof(T0);
            if (type == _resultTransformerType)//transform result
            {
                if (_projections.IsNullOrEmpty())
                    throw new Exception("Can't transform without projections");
                if (value is IList<object>)
                {
                    var values = value as IList<object>;
                    if (!values.IsNullOrEmpty())
                        return this.GetTransformedObject<T0>(values, null);
                }
                else
                    return this.GetTransformedObject<T0>(null, value);
                return default(T0);
            }
            var forceToObjArr = typeof(T0) == typeof(object[]);
            if (value is object[])
            {
                if(forceToObjArr)
                {
                    //enforce null condition of the value in array
                    var objArr = value as object[];
                    if(!objArr.IsNullOrEmpty())
                    {
                        // The replacement writes into the array it was given, so the caller's
                        // array holds null afterwards as well.
                        for(int i =0;i< objArr.Length;i++)
                        {
                            if (objArr[i] == DBNull.Value)
                                objArr[i] = null;
                        }
                    }
                    return (T0)value;
                }
                else //convert by the first element
                {
                    object[] arrValues = value as object[];
                    if (!arrValues.IsNullOrEmpty())
                    {
                        if (arrValues[0] == DBNull.Value)
                            return default(T0);
                        return (T0)DbConverter.ChangeType(type, arrValues[0]);
                    }
                    else
                        return default(T0);
                }
            }
            else
            {
                if(forceToObjArr)
                    return (T0)DbConverter.ChangeType(type, new object[] { value });
                return (T0)DbConverter.ChangeType(type, value);
            }            
        }
        /// <summary>
        /// Creates the return object and sets one property per named projection, using the alias if
        /// present and else the property name. A missing property throws. A conversion failure is
        /// rethrown with the property name, the inner message and the stack trace.
        /// </summary>
        private object GetTransformedObject(Type returnType, IList<object> values, object valueObj)
        {
            object newReturnObj = CriteriaUtility.CreateInstance(returnType);
            bool isObdalinOM = returnType.IsSubclassOf(typeof(BaseOM));
            BaseOM obdalinOM = null;
            bool isOMInstance = false;
            bool isONState = _resultState != ResultState.Off;
            if (isObdalinOM)
            {
                obdalinOM = newReturnObj as BaseOM;
                isOMInstance = obdalinOM != null;
                // For BaseOM results with _resultState Off, the property sets run between
                // BeginBinding and EndBinding. IsUpdate projections are set after an EndBinding
                // and followed by a fresh BeginBinding.
                if (isOMInstance && !isONState)
                    obdalinOM.BeginBinding();
            }
            Projections projection = null;
            int indexValue = -1;
            // When a value list is given, each named projection takes the next value. Otherwise
            // every named projection receives the same valueObj.
            bool containValues = values != null && values.Count > 0;
            object value = null;//default value
            if (!containValues)
                value = valueObj;
            string alias = string.Empty;
            object returnVal = null;
            for (int i = 0; i < _projections.Count; i++)
            {
                projection = _projections[i];
                if (projection == null)
                    continue;
                if (isOMInstance && projection.IsUpdate)
                    obdalinOM.EndBinding();
                //property name transform result, use alias if have
                alias = !string.IsNullOrEmpty(projection.Alias) ? projection.Alias : projection.PropertyName; 
                if (!string.IsNullOrEmpty(alias))
                {
                    PropertyInfo prop = CriteriaUtility.GetPropertyInfo(returnType, alias);
                    if (prop == null)
                        throw new Exception(string.Format("Couldn't find the set method {0}", alias));
                    if (containValues)
                    {
                        // The index advances only for projections that have a name, so null or
                        // nameless projections consume no value. For example, projections [A,
                        // null, B] with values [1, 2] give A=1 and B=2.
                        indexValue += 1;
                        value = values[indexValue];
                    }
                    returnVal = null;
                    try
                    {
                        returnVal = DbConverter.ChangeType(prop.PropertyType, value);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format("Couldn't convert data of property {0} : ", alias) + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
                    }
                    prop.SetValue(newReturnObj, returnVal, null);
                    if (isOMInstance && projection.IsUpdate && !isONState)
                        obdalinOM.BeginBinding();
                }
            }
            if (isOMInstance && !isONState)
                obdalinOM.EndBinding();
            return newReturnObj;
        }
        private T0 GetTransformedObject<T0>(IList<object> values, object valueObj)
        {
            return (T0)this.GetTransformedObject(typeof(T0), values, valueObj);
        }

        /// <summary>
        /// Runs one procedure with no parameters and without a transaction.
        /// </summary>
        internal void ExcuteStoreProcedure(string name)
        {
            this.ExcuteStoreProcedure(new[] { name }, null);
        }

        /// <summary>
        /// Blank names are dropped, and the method returns when none remain. All procedures share
        /// one connection, receive the same parameter dictionary and use the fixed COMMAND_TIMEOUT.
        /// </summary>
        internal void ExcuteStoreProcedure(string[] storeProcedures, IDictionary<string, object> paramList, bool useTransaction = false)
        {
            if (storeProcedures.IsNullOrEmpty())
                return;
            storeProcedures = storeProcedures.Where((r) =>
            {
                return !string.IsNullOrWhiteSpace(r);
            }).ToArray();
            if (storeProcedures.IsNullOrEmpty())
                return;
            using (var conn = new SqlConnection(DALEngine.GetConnection<T>()))
            {
                conn.Open();
                // With a transaction, both commits run only after every procedure succeeds. An
                // exception skips them, and disposing the uncommitted SqlTransaction rolls back
                // its work. The SQL transaction commits before the DALTransaction.
                if(useTransaction)
                {
                    using (DALTransaction tr = new DALTransaction())
                    using (var sqlTran = conn.BeginTransaction())
                    {
                        foreach (var store in storeProcedures)
                        {
                            using (var command = new SqlCommand(store, conn, sqlTran))
                            {
                                command.CommandType = CommandType.StoredProcedure;
                                command.CommandTimeout = Constants.COMMAND_TIMEOUT;
                                CriteriaUtility.AddParams(command, paramList, false);
                                command.ExecuteNonQuery();
                            }
                        }
                        sqlTran.Commit();
                        tr.Commit();
                    }
                }
                else
                {
                    // Without a transaction, each procedure stands alone, so a failure leaves the
                    // earlier procedures' changes in place.
                    foreach (var store in storeProcedures)
                    {
                        using (var command = new SqlCommand(store, conn))
                        {
                            command.CommandType = CommandType.StoredProcedure;
                            command.CommandTimeout = Constants.COMMAND_TIMEOUT;
                            CriteriaUtility.AddParams(command, paramList, false);
                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        public CriteriaExecute()
        {
            this.IWriterCriteria.EntityType = typeof(T);
        }

        /// <summary>
        /// Fetches at most one row as an object[]. With exactly one projection, the row goes
        /// through UniqueResult&lt;object&gt;, which returns the bare first column. For example, a
        /// single SUM projection returns the number itself, or null if it is DBNull, instead of a
        /// one-element array.
        /// </summary>
        public override object UniqueResult()
        {
            this.BeforeQuery();
            object value = ConvertToUniqueObject(this.ExecuteQuery());
            if(this._projections != null && this._projections.Count == 1)
                value = this.UniqueResult<object>(value);
            return value;
        }

        public override object UniqueResult(Type type)
        {
            object value = null;
            // Entity types with no transformer are read straight into an entity. Any other type
            // takes the row from UniqueResult() and converts it with UniqueResult(Type, object).
            if (this.IsReturnObdalinOM(type)) //return as the obdalin entity
            {
                this.BeforeQuery();
                value = this.ConvertToUniqueObject(type, this.ExecuteQuery());
            }
            else
            {
                value = this.UniqueResult(type, this.UniqueResult());
            }
            return value;
        }

        public override T0 UniqueResult<T0>()
        {
            T0 value = default(T0);
            if (this.IsReturnObdalinOM(typeof(T0))) //return as the obdalin entity
            {
                this.BeforeQuery();
                value = this.ConvertToUniqueObject<T0>(this.ExecuteQuery());
            }
            else
            {
                var val = this.UniqueResult();
                // When aliased projections exist, this rejects a row whose column count differs
                // from their number before any conversion.
                this.ValidateBeforeTransform(val);
                value = this.UniqueResult<T0>(val);
            }
            return value;
        }

        public override T0 First<T0>()
        {
            // Asks for only the first row before delegating. UniqueResult<T0> otherwise throws
            // when more than one row comes back.
            this.SetFirstResult(0).SetMaxResults(1);
            return this.UniqueResult<T0>();
        }

        /// <summary>
        /// Returns null for an empty result. With a transformer set, each row becomes an instance
        /// of the transformer type. Without one, DBNull values are replaced by null in place.
        /// </summary>
        public override IList List()
        {
            this.BeforeQuery();
            var values = this.ConvertToCustomList(this.ExecuteQuery());
            if (!values.IsNullOrEmpty())
            {
                if (_resultTransformerType != null)
                    return this.List(_resultTransformerType, values);
                return this.List(values);
            }
            return values;
        }

        /// <summary>
        /// Runs the query once, then chooses entity mapping or value conversion. Conversion through
        /// UniqueResult(Type, object) still transforms when type is the transformer type.
        /// </summary>
        public override IList List(Type type)
        {
            this.BeforeQuery();
            var table = this.ExecuteQuery();
            if (this.IsReturnObdalinOM(type))//return as the obdalin entity
                return this.ConvertToListObject(type, table);
            return this.List(type, this.ConvertToCustomList(table));
        }

        public override IList<T0> List<T0>()
        {
            var isTransform = _resultTransformerType != null;
            // The entity path is taken only for IObdalinOM types with no transformer; if GetQuery
            // returns null it falls through to the value path.
            if (typeof(T0).GetInterface(typeof(IObdalinOM).Name) != null && !isTransform)
            {
                this.BeforeQuery();
                var commandDump = this.GetQuery();
                if (commandDump != null)
                    return this.ConvertToListObject<T0>(this.ExecuteQuery(commandDump));
            }
            IList<T0> rows = null;
            // List() builds a List of the transformer type, so the cast succeeds only when T0 is
            // that exact type.
            if (isTransform)
            {
                var values = List();
                if(values!=null)
                    rows = (IList<T0>)values;
            }
            else
            {
                // Without a transformer, the flattened rows are converted one by one to T0.
                rows = this.List<T0>(this.List());
            }
            return rows;
        }

        /// <summary>
        /// Whether rows are arrays is decided from the first item, which holds because every row of
        /// one table has the same column count. DBNull is replaced by null in the arrays or in the
        /// list itself, and the same list is returned.
        /// </summary>
        private IList List(IList values)
        {
            if (values == null || values.Count == 0)
                return null;
            var isArr = values[0] is object[];
            var objs = values as IList<object>;
            object[] arr = null;
            for (var i = 0; i < objs.Count; i++)
            {
                if (isArr)
                {
                    arr = objs[i] as object[];
                    for(int j =0;j<arr.Length;j++)
                    {
                        if (arr[j] == DBNull.Value)
                            arr[j] = null;
                    }
                }
                else if (objs[i] == DBNull.Value)
                    objs[i] = null;
            }
            return values; 
        }

        /// <summary>
        /// Only the first row is checked against the alias count, since all rows share one shape.
        /// The result is a List of the requested type, created by reflection with capacity for
        /// every row, and DBNull becomes that type's default.
        /// </summary>
        private IList List(Type type, IList values)
        {
            if (values == null || values.Count == 0)
                return null;
            this.ValidateBeforeTransform(values[0]);
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(new Type[] { type }), new object[] { values.Count });
            for (var i = 0; i < values.Count; i++)
            {
                list.Add(this.UniqueResult(type, values[i]));
            }
            return list;
        }

        /// <summary>
        /// The check runs only for collection values when projections exist. It counts projections
        /// with a non-empty alias. If that count is non-zero and differs from the column count, it
        /// throws. For example, two aliases against a three-column row throws, and no aliases skips
        /// the check.
        /// </summary>
        private void ValidateBeforeTransform(object value)
        {
            if (value is ICollection && !_projections.IsNULLOrEmpty())
            {
                var collection = value as ICollection;
                if (collection == null)
                    return;
                var validCnt = _projections.Count((p) =>
                {
                    return p != null && !string.IsNullOrEmpty(p.Alias);
                });
                if (validCnt > 0 && validCnt != collection.Count)
                    throw new Exception("Transform error : total alias should equal total column return");
            }
        }

        /// <summary>
        /// Items that convert to null are dropped, but value-type defaults such as 0 are kept, so
        /// the list can be shorter than the rows only for reference or nullable T0.
        /// </summary>
        private IList<T0> List<T0>(IList values)
        {
            if (values == null || values.Count == 0)
                return null;
            var list = new List<T0>(values.Count);
            T0 item = default(T0);
            for (var i = 0; i < values.Count; i++)
            {
                item = this.UniqueResult<T0>(values[i]);
                if (item != null) //ignore null item whe transform to object
                    list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// add some condition before query
        /// </summary>
        private void BeforeQuery()
        {
            // Runs before every command is built: parameters are cleared first, then default join
            // conditions are added.
            this.ClearParams();
            this.AddDefaultJoinFilter(this);
        }

        /// <summary>
        /// Does nothing when there is no current context or its shared connection is active.
        /// Otherwise it fills the criteria's own associations, then recurses into subqueries found
        /// in its projections and conditions.
        /// </summary>
        private void AddDefaultJoinFilter(ICriteria criteria)
        {
            if (DALEngine.CurrentContext == null)//context is disposed
                return;
            if (DALEngine.CurrentContext.IsActivedSharedConnection)
                return;
            this.AddDefaultFilter(criteria);
            this.AddDefaultFilter(criteria.ProjectionsList);
            this.AddDefaultFilter(criteria.Conditions);
        }

        /// <summary>
        /// add default filter for some entity : Folder_Id for the join alias
        /// </summary>
        /// <param name="projections"></param>
        private void AddDefaultFilter(IList<Projections> projections)
        {
            if (projections.IsNULLOrEmpty())
                return;
            foreach (var projection in projections)
            {
                // Only subqueries that have associations are visited, since those are the only
                // ones that can take a join condition.
                if (projection.DetachedCriteria != null && !projection.DetachedCriteria.Association.IsNULLOrEmpty())
                    this.AddDefaultJoinFilter(projection.DetachedCriteria);
            }
        }

        /// <summary>
        /// add default filter for join alias in condtions
        /// </summary>
        /// <param name="conditions"></param>
        private void AddDefaultFilter(IList<Condition> conditions)
        {
            if (conditions.IsNULLOrEmpty())
                return;
            // Uses an explicit stack instead of recursion to walk nested conditions. A value can
            // be a subquery projection, a nested Condition or a list of Conditions. The stack is
            // drained for each top-level condition before the next one is pushed.
            Stack<Condition> stacks = new Stack<Condition>();
            foreach (var condition in conditions)
            {
                if (condition == null || condition.Values.IsNULLOrEmpty())
                    continue;
                stacks.Push(condition);

                while (stacks.Count > 0)
                {
                    var node = stacks.Pop();
                    if (node.Values.IsNULLOrEmpty())
                        continue;
                    foreach (var value in node.Values)
                    {
                        if (value is Projections) // sub query
                        {
                            var projection = value as Projections;
                            if (projection != null && projection.DetachedCriteria != null && !projection.DetachedCriteria.Association.IsNULLOrEmpty())
                                this.AddDefaultJoinFilter(projection.DetachedCriteria);
                        }
                        else if (value is Condition)
                        {
                            stacks.Push(value as Condition);
                        }
                        else if (value is IList<Condition>)
                        {
                            var nodes = value as IList<Condition>;
                            if (nodes.IsNULLOrEmpty())
                                continue;
                            foreach (var nods in nodes)
                            {
                                stacks.Push(nods);
                            }
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// create common default filter
        /// </summary>
        /// <param name="ownerCriteria"></param>
        private void AddDefaultFilter(ICriteria ownerCriteria)
        {
            // Aliases that already have a DefaultCondition are skipped, so repeated BeforeQuery
            // calls add nothing twice. Custom-field types and types without IHasFolderId are
            // skipped as well.
            var aliases = ownerCriteria.Association;
            if (aliases.IsNULLOrEmpty())
                return;
            Type type = null;
            JoinAlias parentJoinAlias = null;
            var criteriaIsFolderEntity = ownerCriteria.EntityType.GetInterface(typeof(IHasFolderId).Name) != null;
            Condition condition = null;
            foreach (var assoc in aliases)
            {
                condition = null;
                if (assoc.Value.DefaultCondition != null)
                    continue;
                type = assoc.Value.Type;
                if (CriteriaUtility.IsCustomField(type))
                    continue;
                if (type.GetInterface(typeof(IHasFolderId).Name) == null)
                    continue;
                // An alias owned by another alias is joined to that parent's Folder_Id. The parent
                // must exist, or an exception is thrown, and it must also implement IHasFolderId.
                if (assoc.Value.OwnerAlias != "this" && !string.IsNullOrEmpty(assoc.Value.OwnerAlias))
                {
                    parentJoinAlias = CriteriaUtility.GetParentJoinAlias(ownerCriteria, assoc.Value.OwnerAlias);
                    if (parentJoinAlias == null)
                        throw new Exception(string.Format("Can't find the owner alias : {0}", assoc.Value.OwnerAlias));
                    if (parentJoinAlias.Type.GetInterface(typeof(IHasFolderId).Name) == null)
                        continue;
                    condition = Condition.EqProperty(assoc.Key + "." + "Folder_Id", parentJoinAlias.AliasName + "." + "Folder_Id");
                }
                else if (criteriaIsFolderEntity)
                {
                    condition = Condition.EqProperty(assoc.Key + "." + "Folder_Id", ownerCriteria.Alias + "." + "Folder_Id");
                }
                if (condition != null)
                {
                    assoc.Value.DefaultCondition = condition;
                }
            }
        }

        private IDbCommandPhase GetQuery()
        {
            return DbCommandFactory.Instance.GetSelectCommand(this);
        }

        /// <summary>
        /// Entity mapping is used only when no result transformer is set; otherwise rows go through
        /// the value and transform path.
        /// </summary>
        private bool IsReturnObdalinOM(Type type)
        {
            return CriteriaUtility.IsObdalinOM(type) && _resultTransformerType == null;
        }        

        /// <summary>
        /// Only IUpdate entities are read. When both arrays are present, their lengths must match
        /// or the call throws. If either array is null, the earlier update state stays. The
        /// criteria is returned for chaining.
        /// </summary>
        public override ICriteria SetUpdateProperties<TUpdate>(TUpdate entity)
        {
            if (entity == null) 
                return this;
            if(entity.GetType().GetInterface(typeof(IUpdate).Name) != null)
            {
                var update = entity as IUpdate;
                if(update != null)
                {
                    var properties = update.UpdatedProperties;
                    var values = update.UpdatedValues;
                    if(properties != null && values != null)
                    {
                        if (properties.Length != values.Length)
                            throw new InvalidOperationException("SetUpdateProperties error : Total updated properties don't match with total updated values");
                        _updateProperties = properties;
                        _updateValues = values;
                    }
                }
            }
            return this;
        }

        public ActionQueue Insert(T insertObject)
        {
            return this.SaveOrUpdateDelete(insertObject, ActionState.Insert);
        }
        public ActionQueue Update(T updateObject)
        {
            return this.SaveOrUpdateDelete(updateObject, ActionState.Update);
        }
        internal ActionQueue UpdateFull(T updateObject)
        {
            return this.SaveOrUpdateDelete(updateObject, ActionState.UpdateFull);
        }
        public ActionQueue Delete(T deletedObject) 
        {
            return this.SaveOrUpdateDelete(deletedObject, ActionState.Delete);
        }
        public ActionQueue SaveOrUpdate(T savedObject)
        {
            return this.SaveOrUpdateDelete(savedObject, ActionState.NewOrUpdate);
        }

        /// <summary>
        /// A call with only the entity binds to the one-parameter public Delete, so this overload
        /// runs only when dismissFilters is passed explicitly.
        /// </summary>
        internal ActionQueue Delete(T deletedObject, bool dismissFilters = false)
        {
            return this.SaveOrUpdateDelete(deletedObject, ActionState.Delete, dismissFilters);
        }

        /// <summary>
        /// A null entity returns null. The four insert and update states go through
        /// InvokeInsertOrUpdate with the state passed on, and Delete goes through InvokeDelete with
        /// the context's execute parameters.
        /// </summary>
        internal ActionQueue SaveOrUpdateDelete(T entity, ActionState state, bool dismissFilters = false)
        {
            if (entity == null)
                return null;
            var context = DALEngine.IsValidContext();
            var daoDump = (IWriterDAO)CriteriaUtility.GetDAOInstance(entity.GetType(), this.DAOType);
            ActionQueue queue = null;
            var executeParams = context.ExecuteParams;
            switch (state)
            {
                case ActionState.NewOrUpdate:
                case ActionState.Insert:
                case ActionState.Update:
                case ActionState.UpdateFull:
                    queue = daoDump.InvokeInsertOrUpdate(entity, state, null, executeParams);
                    break;
                case ActionState.Delete:
                    queue = daoDump.InvokeDelete(entity, executeParams, false, dismissFilters);
                    break;
            }
            // The queue is filed as global or local by the entity, even when the DAO returned
            // null.
            if (CriteriaUtility.IsGlobalEntity(entity))
                context.AddGlobalActionQueue(queue);
            else
                context.AddLocalActionQueue(queue);
            // When the DAO returned no queue, the queue the context already holds for this entity,
            // if any, gets this criteria's DAOType instead.
            if (queue == null)
            {
                var queueDump = DALEngine.CurrentContext.GetActionQueue(entity);
                if (queueDump != null)
                    queueDump.DAOType = this.DAOType;
            }
            else
                queue.DAOType = this.DAOType;
            return queue;
        }

        /// <summary>
        /// Adds nothing to the base serialization and returns its result unchanged.
        /// </summary>
        public override string JsonCriteriaSerialize()
        {
            return base.JsonCriteriaSerialize();
        }
    }
}
