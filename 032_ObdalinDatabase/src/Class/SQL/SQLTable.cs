/*
 * Describes one table, view or temporary table on SQL Server behind an integer handle, with
 * ADS-style open options. ResetFieldDescription reads column metadata from INFORMATION_SCHEMA and
 * sys.columns into _FieldDefinition. The other members build on that list: AddFields caches
 * per-record values under "recno###FIELDNAME" keys, GetFieldsForSelect builds column lists, and
 * ConvertLogicalFieldCondition rewrites Boolean columns in conditions. The active index comes from
 * the SQLClass handle registry when CurrentQuery is positive and from naturalOrderIndex otherwise,
 * and query is that index's ActiveQuery. sqlName and sqlNameToRead derive the SQL object names
 * from name and sqlTableType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Obdalin.Database.Class.SQL
{
    [Browsable(true), ReadOnly(true)]
    public class SQLTable : IHandle
    {
        /// <summary>
        /// Zero or less selects naturalOrderIndex; a positive value is an index handle looked up in
        /// sqlObj._handles.
        /// </summary>
        private int _currentQuery;

        /// <summary>
        /// Record cache keyed "recno###UPPERCASEFIELDNAME"; stays null until ResetFields or the
        /// first AddFields call.
        /// </summary>
        internal Dictionary<string, SQLFields> _Fields;
        /// <summary>
        /// Column metadata in column_id order; ResetFieldDescription replaces the whole list.
        /// </summary>
        public List<SQLFields> _FieldDefinition;
        private bool _AddRecord;

        [Browsable(true), ReadOnly(true), TypeConverter(typeof(ExpandableObjectConverter))]
        internal SQLIndex recnoIndex;

        internal SQLIndex naturalOrderIndex;
        public AdsFilterOptions recnoFilter = AdsFilterOptions.ADS_IGNOREFILTERS;
        public int handle { get; set; }

        public SQLClass sqlObj { get; protected set; }

        public SqlTableType sqlTableType { get; protected set; }

        public int lockRecno { get; internal set; }

        public bool isClose { get; internal set; }

        public SQLFields[] fieldDefinition
        {
            // ToArray copies, so changing the returned array leaves the list unchanged.
            get { return _FieldDefinition.ToArray(); }
        }

        public int currentRecno { get; set; }

        public bool gotoRecnoOutsideScope { get; set; }

        public bool noCurrentRecord { get; set; }

        public int intValue { get; set; }

        public string alias { get; set; }

        public int CurrentQuery
        {
            get { return _currentQuery; }
            set
            {
                // Acts only on a real change. query is read after _currentQuery is set, so it
                // already reflects the new index.
                if (_currentQuery != value)
                {
                    _currentQuery = value;
                    // If the new query sorts differently from the recno index's active query, that
                    // query is marked for refresh. Otherwise it takes over the new query's
                    // ToRefresh flag.
                    if (query.GetOrder() != recnoIndex.ActiveQuery.myOrder)
                    {
                        recnoIndex.ActiveQuery.ToRefresh = true;
                        return;
                    }

                    recnoIndex.ActiveQuery.ToRefresh = query.ToRefresh;
                }
            }
        }

        [Browsable(true), ReadOnly(true), TypeConverter(typeof(ExpandableObjectConverter))]
        public SQLIndex currentIndex
        {
            get
            {
                if (_currentQuery > 0)
                {
                    return sqlObj._handles.GetIndex(CurrentQuery);
                }

                return naturalOrderIndex;
            }
        }

        public SQLQuery query
        {
            get
            {
                // Null when there is no current index or the index has no active query.
                var result = currentIndex?.ActiveQuery;

                return result == null ? null : result;
            }
        }

        public string name { get; protected set; }

        public DateTime lastFlush = DateTime.Now;

        public virtual string fullName => name;

        public virtual string sqlName => !IsTempTable() || fullName.StartsWith("@tmp@", StringComparison.InvariantCultureIgnoreCase) ? fullName : SQLTools.GetSqlObjTempName(fullName, sqlObj.sqlData);

        /// <summary>
        /// Non-temporary names ending in "PARAM" are read through a view. For example, the table
        /// "PARAM" reads from "PARAM_VIEW".
        /// </summary>
        public virtual string sqlNameToRead => IsTempTable() || !fullName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase) ? sqlName : (sqlName + "_VIEW");

        public virtual string dbName => sqlObj.sqlData.sqlDatabase;

        public string schema { get; protected set; }

        public AdsTableTypeOptions adsTableType { get; private set; }

        public AdsOpenTableOptions adsTableOption { get; private set; }

        public AdsCharacterTypes adsCharacterType { get; private set; }

        public AdsTableLockTypeOptions adsLockType { get; private set; }

        public AdsTableCheckRightsOptions adsCheckRights { get; private set; }

        public string filter { get; set; }

        public SQLTable(string tableName, AdsTableTypeOptions adsTableType, AdsCharacterTypes chartType,
            AdsTableLockTypeOptions lockType, AdsTableCheckRightsOptions checkRights,
            AdsOpenTableOptions option, SQLClass sqlClass, SqlTableType sqlTableType = SqlTableType.Table)
        {
            sqlObj = sqlClass;
            this.adsTableType = adsTableType;
            adsCharacterType = chartType;
            adsLockType = lockType;
            adsCheckRights = checkRights;
            adsTableOption = option;
            name = tableName;
            // Schema is always dbo after construction; only derived types can change it.
            schema = "dbo";
            // The name "PARAM" in any case forces View, whatever type the caller passed.
            if (tableName.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
            {
                this.sqlTableType = SqlTableType.View;
            }
            else
            {
                this.sqlTableType = sqlTableType;
            }
        }

        [Browsable(true), ReadOnly(true), TypeConverter(typeof(ExpandableObjectConverter))]
        public SQLIndex[] GetIndexes()
        {
            // Filters every index handle in the registry to those whose HTable equals this table's
            // handle.
            return sqlObj._handles.IndexesHandles().Where(x => x.HTable == handle).ToArray();
        }

        public override string ToString()
        {
            return string.Format("{0} [hdl:{1}] CurrentRecno:{2} FieldsInMemory:{3}", sqlName, handle, currentRecno, _Fields?.Count ?? 0);
        }

        public bool IsTempTable()
        {
            return sqlTableType == SqlTableType.TemporaryTable;
        }

        public bool IsView()
        {
            return sqlTableType == SqlTableType.View;
        }

        public SQLFields GetFieldDefinition(string fieldName)
        {
            // Case-insensitive lookup; returns null when no column matches.
            return _FieldDefinition.Find(x => x.fieldName.Equals(fieldName, StringComparison.InvariantCultureIgnoreCase));
        }

        protected virtual string WhereFieldDescription()
        {
            return "WHERE tbl.TABLE_NAME = @tableName AND sc.name NOT LIKE '%@SELECTED' ";
        }

        public void ResetFieldDescription(SqlConnection mysqlConnection, SqlTransaction sqlTransaction = null)
        {
            // The list is replaced before querying, so a failed read leaves it empty or partly
            // filled.
            _FieldDefinition = new List<SQLFields>();

            // Brackets the database name and doubles any "]" inside it. A null dbName yields "[]".
            var mydbName = "[" + (dbName ?? "").Replace("]", "]]") + "]";
            string tblSchema = "";
            string isComputedField = "";
            string joinOnObdalin_Index_Properties_View = "";

            switch (sqlTableType)
            {
                case SqlTableType.Table:
                case SqlTableType.TemporaryTable:
                    tblSchema = "INFORMATION_SCHEMA.TABLES";
                    isComputedField = "sc.is_computed";
                    joinOnObdalin_Index_Properties_View = "";
                    break;
                case SqlTableType.View:
                    tblSchema = "INFORMATION_SCHEMA.VIEWS";
                    // For views, a column also counts as computed when
                    // Obdalin_Index_Properties_View gives it an ADS_EXPRESSION, so such columns
                    // are left out of SELECT lists.
                    isComputedField = "iif(sc.is_computed=1,1,iif(p.ADS_EXPRESSION IS NULL,0,1))";
                    // A LEFT JOIN keeps view columns that have no row in
                    // Obdalin_Index_Properties_View; their ADS_EXPRESSION is then NULL, so they
                    // count as not computed.
                    joinOnObdalin_Index_Properties_View = "LEFT JOIN " + mydbName + ".dbo.Obdalin_Index_Properties_View p ON p.[table] = tbl.table_name and p.[column] = sc.name";
                    break;
                default:
                    break;
            }

            // Joins the table or view to INFORMATION_SCHEMA.COLUMNS, then to sys.columns through
            // the object_id of [db].[schema].[name], so that length, scale, precision,
            // nullability, identity and computed flags come back in column order.
            using var mySQLcommand = new SqlCommand("SELECT sc.name as fieldname, sc.column_id,\r\n                               sc.max_length as fieldlength, \r\n                               col.DATA_TYPE, \r\n                               sc.scale as fielddec, \r\n                               sc.precision as fieldprec,\r\n                               sc.is_nullable,\r\n                               sc.is_identity,\r\n\t\t\t\t\t\t\t   " + isComputedField + @" as is_computed,
	                           col.COLUMN_DEFAULT default_value
                        FROM " + mydbName + "." + tblSchema + @" AS tbl 
                            INNER JOIN " + mydbName + @".INFORMATION_SCHEMA.COLUMNS AS col ON col.TABLE_NAME = tbl.TABLE_NAME
                            INNER JOIN " + mydbName + ".sys.columns AS sc ON sc.object_id = object_id('" + mydbName.Replace("'", "''") + @".['+tbl.table_schema+'].['+tbl.table_name+']')
                                AND sc.NAME = col.COLUMN_NAME
                            " + joinOnObdalin_Index_Properties_View + @"
                        " + WhereFieldDescription() + @"
						ORDER BY sc.column_id", mysqlConnection, sqlTransaction);
            // Uses sqlNameToRead, so PARAM gets the columns of PARAM_VIEW.
            mySQLcommand.Parameters.AddWithValue("@tableName", (object)sqlNameToRead ?? DBNull.Value);
            // Any exception while executing or reading is swallowed, and the rows read so far are
            // kept.
            try
            {
                using var myReader = mySQLcommand.ExecuteReader();
                while (myReader.Read())
                {
                    // fieldLength starts as sys.columns max_length in bytes. A NULL scale becomes
                    // 0, and WB_RECNO counts as an identity column even without the identity flag.
                    var tmpField = new SQLFields
                    {
                        fieldName = myReader["fieldname"].ToString(),
                        fieldLength = Convert.ToInt16(myReader["fieldlength"]),
                        fieldDecimal = myReader["fielddec"] is DBNull ? 0 : Convert.ToInt32(myReader["fielddec"]),
                        isIdentity = Convert.ToBoolean(myReader["is_identity"]) || myReader["fieldname"].ToString().Equals("WB_RECNO", StringComparison.InvariantCultureIgnoreCase),
                        isNullable = Convert.ToBoolean(myReader["is_Nullable"]),
                        isComputed = Convert.ToBoolean(myReader["is_computed"])
                    };
                    // Maps SQL type names to field type names. Unlisted types keep SQLFields'
                    // default fieldType. DATE/DATETIME force length 8, and VARBINARY forces 10.
                    // NUMERIC(10,2) becomes length 10 and decimal 2.
                    switch (myReader["DATA_TYPE"].ToString().ToUpper())
                    {
                        case "VARCHAR":
                        case "NVARCHAR":
                            tmpField.fieldType = "String";
                            break;

                        case "BIT":
                            tmpField.fieldType = "Boolean";
                            break;

                        case "DATE":
                        case "DATETIME":
                            tmpField.fieldType = "DateTime";
                            tmpField.fieldLength = 8;
                            break;

                        case "NUMERIC":
                            tmpField.fieldType = "Numeric";
                            tmpField.fieldLength = Convert.ToInt32(myReader["fieldprec"]);
                            break;

                        case "INT":
                            tmpField.fieldType = "Int";
                            break;

                        case "VARBINARY":
                            tmpField.fieldType = "Memo";
                            tmpField.fieldLength = 10;
                            break;

                        case "CHAR":
                            tmpField.fieldType = "Char";
                            break;

                        // BINARY is mapped to the same Char type as CHAR.
                        case "BINARY":
                            tmpField.fieldType = "Char";
                            break;

                        case "LOGICAL":
                            tmpField.fieldType = "Boolean";
                            break;
                    }
                    _FieldDefinition.Add(tmpField);
                }
            }
            catch (Exception) { /* silently ignore issues */ }
        }

        public bool AddRecord
        {
            get { return _AddRecord; }
            set { _AddRecord = value; }
        }

        /// <summary>
        /// Clears the whole record cache and the add-record flag together.
        /// </summary>
        public void ResetFields()
        {
            _Fields = new Dictionary<string, SQLFields>();
            _AddRecord = false;
        }

        public void AddFields(SQLFields myFields, string recno, string fieldname)
        {
            // Upper-casing keeps keys consistent with GetField, which upper-cases its lookup name
            // too.
            fieldname = fieldname.ToUpper();
            if (_Fields == null)
            {
                _Fields = new Dictionary<string, SQLFields>();
            }

            // For example, recno "15" and field "name" give the key "15###NAME".
            var index = string.Format("{0}###{1}", recno, fieldname);

            // An existing key is overwritten with the new object as passed, without copying
            // definition data into it. A new key is stored only if the column exists in
            // _FieldDefinition, and then gets its type, length, decimals and stored name. Unknown
            // fields are dropped silently.
            if (_Fields.ContainsKey(index))
            {
                _Fields[index] = myFields;
            }
            else
            {
                var defFields = _FieldDefinition.Find(x => x.fieldName.Equals(fieldname, StringComparison.InvariantCultureIgnoreCase));
                if (defFields != null)
                {
                    myFields.fieldType = defFields.fieldType;
                    myFields.fieldLength = defFields.fieldLength;
                    myFields.fieldDecimal = defFields.fieldDecimal;
                    myFields.fieldName = defFields.fieldName;
                    _Fields.Add(string.Format("{0}###{1}", recno, fieldname), myFields);
                }
            }
        }

        /// <summary>
        /// Zero when the cache has not been created.
        /// </summary>
        public int CountField() => _Fields?.Count() ?? 0;

        public SQLFields GetField(int ind)
        {
            // Position follows the dictionary's enumeration order; an out-of-range index returns a
            // new empty SQLFields.
            return ind >= _Fields.Count || ind <= -1 ? new SQLFields() : _Fields.Values.ToArray()[ind];
        }

        public SQLFields GetField(string recno, string fieldname)
        {
            var key = string.Format("{0}###{1}", recno, fieldname.ToUpper());
            // A missing cache or key yields a new empty SQLFields rather than null.
            return _Fields == null || !_Fields.ContainsKey(key) ? new SQLFields() : _Fields[key];
        }

        public List<string> GetFieldsKey()
        {
            var result = new List<string>();
            if (_Fields == null || _Fields.Count() < 1)
            {
                return result;
            }

            for (var i = 0; i < _Fields.Count(); i++)
            {
                result.Add(_Fields.Keys.ToArray()[i]);
            }

            // Sorts ascending by the numeric recno before "###". For example, "10###A" and "2###B"
            // give "2###B" first. Keys of the same record compare equal, and List.Sort is
            // unstable, so field order within a record is not fixed.
            result.Sort((x, y) =>
            {
                var yRecno = Convert.ToInt32(x.Substring(0, x.IndexOf("###")));
                var xRecno = Convert.ToInt32(y.Substring(0, y.IndexOf("###")));

                if (yRecno == xRecno)
                {
                    return 0;
                }

                return yRecno < xRecno ? -1 : 1;
            });

            return result;
        }

        public string GetFieldsForSelect(string index = "")
        {
            // Without loaded definitions the caller gets "*".
            if ((_FieldDefinition?.Count() ?? 0) == 0)
            {
                return "*";
            }

            var selectFields = new StringBuilder();
            foreach (var f in _FieldDefinition)
            {
                // Skips computed columns and WB_HASH, except the column named by index, which is
                // kept either way. With index "WB_HASH", WB_HASH is listed.
                if (f.fieldName.Equals(index, StringComparison.InvariantCultureIgnoreCase) ||
                    (!f.isComputed && !f.fieldName.Equals("WB_HASH", StringComparison.InvariantCultureIgnoreCase)))
                {
                    selectFields.Append((selectFields.Length == 0 ? "" : ",") + "[" + f.fieldName + "]");
                }
            }
            return selectFields.ToString();
        }

        public string ConvertLogicalFieldCondition(string condition)
        {
            // Takes every Boolean column except DELETED. The check compares the upper-cased
            // condition with the name as stored.
            foreach (SQLFields f in _FieldDefinition.FindAll(x => x.fieldType == "Boolean" && x.fieldName != "DELETED"))
            {
                if (condition.ToUpper().Contains(f.fieldName))
                {
                    // field is logical, we transform it into boolean with isnull.
                    var fieldName = f.fieldName;
                    // A NULL logical value is read as 0, so NULLs compare as false.
                    var iifLogical = "ISNULL([" + fieldName + "],0)";

                    // Rewrites the bracketed form, then the forms preceded by a space or "(". For
                    // example, "[ACTIVE] = 1" becomes "ISNULL([ACTIVE],0) = 1".
                    condition = SQLTools.ReplaceFormula(condition, "[" + fieldName + "]", iifLogical, "");
                    condition = SQLTools.ReplaceFormula(condition, " " + fieldName, " " + iifLogical, "");
                    condition = SQLTools.ReplaceFormula(condition, "(" + fieldName, "(" + iifLogical, "");
                }
            }
            return condition;
        }
    }
}
