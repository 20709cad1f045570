/*
 * Represents one open table or view on a SQL Server connection. It keeps its open options, reads
 * column metadata from the catalog views into _FieldDefinition, caches field values per record in
 * _Fields under "recno###FIELDNAME", and builds column lists and conditions for queries. The
 * active index and query are found through the owning SQLClass handle registry from CurrentQuery;
 * a value of 0 or below falls back to naturalOrderIndex. ResetFieldDescription must run first,
 * because AddFields only stores fields that have a definition, and GetFieldsForSelect returns "*"
 * until definitions exist.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.ComponentModel;
using System.Data.SqlClient;

namespace Obdalin.Database.Class.SQL
{
    [ComVisible(false)]
    [Browsable(true), ReadOnly(true)]
    public class SQLTable : IHandle
    {
        public int handle { get; set; }
        public SQLClass sqlObj { get; protected set; }
        public SqlTableType sqlTableType { get; protected set; }
        public int lockRecno { get; internal set; }
        public bool isClose { get; internal set; }
        public SQLFields[] fieldDefinition { get { return _FieldDefinition.ToArray(); } }

        public int currentRecno { get; set; }
        public bool gotoRecnoOutsideScope { get; set; } // Defini si on a essayer de bouger a un record qui n'est pas dans le scope
        public bool noCurrentRecord { get; set; }       // No current record, donc on ne pourra pas y aller
        public int intValue { get; set; }

        public string alias { get; set; }
        private int _currentQuery;
        /// <summary>
        /// Runs only when the value changes. _currentQuery is assigned first, so query already
        /// resolves through the new index. If the new query's order differs from the recno index's
        /// active order, that query is flagged for refresh. Otherwise it takes the new query's
        /// ToRefresh flag.
        /// </summary>
        public int CurrentQuery
        {
              get => _currentQuery;
              set
              {
                if (_currentQuery != value)
                {
                _currentQuery = value;
                // Forcer le refresh si l'index sur lequel on pointe n'est plus à jour.
                if (query.GetOrder() != this.recnoIndex.ActiveQuery.myOrder)
                    this.recnoIndex.ActiveQuery.ToRefresh = true;
                else
                    this.recnoIndex.ActiveQuery.ToRefresh = query.ToRefresh;
                }

              }
        }
        public string filter { get; set; }
        /// <summary>
        /// Starts as ADS_IGNOREFILTERS.
        /// </summary>
        public AdsFilterOptions recnoFilter = AdsFilterOptions.ADS_IGNOREFILTERS;
        /// <summary>
        /// Set when the object is created.
        /// </summary>
        public DateTime lastFlush = DateTime.Now;
        /// <summary>
        /// Field values cached per record, keyed as "recno###FIELDNAME" with the name in upper
        /// case.
        /// </summary>
        internal SQLFieldsDictionnary _Fields;
        public List<SQLFields> _FieldDefinition;
        private bool _AddRecord;
        /// <summary>
        /// Its active query gets the refresh flag in the CurrentQuery setter.
        /// </summary>
        [Browsable(true), ReadOnly(true), TypeConverter(typeof(ExpandableObjectConverter))]
        internal SQLIndex recnoIndex;
        internal SQLIndex naturalOrderIndex;

        [Browsable(true), ReadOnly(true), TypeConverter(typeof(ExpandableObjectConverter))]
        public SQLIndex currentIndex
        {
            // A positive CurrentQuery is looked up in the connection's index handles. Zero or a
            // negative value uses naturalOrderIndex.
            get
            {
                if (_currentQuery > 0)
                    return sqlObj._handles.GetIndex(CurrentQuery);
                else
                    return naturalOrderIndex;
            }
        }
        public SQLQuery query
        {
            get
            {
                // Null when there is no current index.
                return currentIndex?.ActiveQuery;
            }
        }
        public string name { get; protected set; }
        public virtual string fullName { get { return name; } }
        public virtual string sqlName
        {
            get 
            {
                // A temporary table whose name does not already start with "@tmp@" (any case) gets
                // its name from SQLTools.GetSqlObjTempName with the connection data. Every other
                // table keeps fullName.
                if (IsTempTable() && !fullName.StartsWith("@tmp@", StringComparison.InvariantCultureIgnoreCase))
                    return SQLTools.GetSqlObjTempName(fullName, sqlObj.sqlData);

                return fullName; 
            }
        }

        public virtual string sqlNameToRead
        {
            get 
            {
                // A non-temporary name ending in PARAM is read through its view. For example,
                // "PARAM" is read as "PARAM_VIEW".
                if (!IsTempTable() && fullName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase))
                    return sqlName + "_VIEW";

                return sqlName; 
            }
        }
        public virtual string dbName 
        {
            get
            {
                // The database name comes from the connection settings and is used to qualify
                // catalog queries.
                return sqlObj.sqlData.sqlDatabase;
            }
        }
        public string schema { get; protected set; }

        public AdsTableTypeOptions adsTableType { get; private set; }
        public AdsOpenTableOptions adsTableOption { get; private set; }
        public AdsCharacterTypes adsCharacterType { get; private set; }
        public AdsTableLockTypeOptions adsLockType { get; private set; }
        public AdsTableCheckRightsOptions adsCheckRights { get; private set; }

		[Browsable(true), ReadOnly(true), TypeConverter(typeof(ExpandableObjectConverter))]
		public SQLIndex[] GetIndexes()
		{
			// Returns every registered index whose HTable equals this table's handle.
			return
				sqlObj._handles.IndexesHandles().Where(x => x.HTable == handle).ToArray();
		}

		public override string ToString()
		{
			return $"{sqlName} [hdl:{handle}] CurrentRecno:{currentRecno} FieldsInMemory:{_Fields?.Fields?.Count ?? 0}";
		}

		public SQLTable(string tableName, AdsTableTypeOptions adsTableType, AdsCharacterTypes chartType, AdsTableLockTypeOptions lockType, AdsTableCheckRightsOptions checkRights,
            AdsOpenTableOptions option, SQLClass sqlClass, SqlTableType sqlTableType = SqlTableType.Table)
        {
            sqlObj = sqlClass;
            this.adsTableType = adsTableType;
            this.adsCharacterType = chartType;
            this.adsLockType = lockType;
            this.adsCheckRights = checkRights;
            this.adsTableOption = option;

            this.name = tableName;

            // The schema is always "dbo" here.
            this.schema = "dbo";

            // A name equal to "PARAM", in any case, becomes a View whatever type was passed in.
            if (tableName.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase)) // PARAM est special on passe par la vue _PARAM
                this.sqlTableType = SqlTableType.View;
            else
                this.sqlTableType = sqlTableType;
        }

        public bool IsTempTable()
        {
            return sqlTableType == SqlTableType.TemporaryTable;
        }

        public bool IsView()
        {
            return sqlTableType == SqlTableType.View;
        }

        protected virtual string WhereFieldDescription()
        {
            // Quotes in the name are doubled. Columns whose names end in "@SELECTED" are left out.
            // The method is virtual so derived tables can change the filter.
            return "WHERE tbl.TABLE_NAME = '" + sqlNameToRead.Replace("'", "''") + "' AND sc.name NOT LIKE '%@SELECTED' ";
        }

        public void ResetFieldDescription(SqlConnection mysqlConnection, SqlTransaction sqlTransaction = null)
        {
            // The list is replaced before the query runs, so a failed read leaves it empty or
            // partly filled.
            _FieldDefinition = new List<SQLFields>();

            string dbFilter = "[" + dbName + "]";
            string tableTypeView = "";
            string isComputedCol = "";
            string joinProperties = "";
            switch (sqlTableType)
            {
                case SqlTableType.View:
                    tableTypeView = "INFORMATION_SCHEMA.VIEWS";
                    // For views, a column counts as computed if SQL Server marks it computed or it
                    // has an ADS_EXPRESSION in Obdalin_Index_Properties_View.
                    isComputedCol = "iif(sc.is_computed=1,1,iif(p.ADS_EXPRESSION IS NULL,0,1))";
                    joinProperties = "LEFT JOIN " + dbFilter + ".dbo.Obdalin_Index_Properties_View p ON p.[table] = tbl.table_name and p.[column] = sc.name";
                    break;
                case SqlTableType.Table: //works for table and temptable
                case SqlTableType.TemporaryTable: //works for table and temptable
                    tableTypeView = "INFORMATION_SCHEMA.TABLES";
                    isComputedCol = "sc.is_computed";
                    joinProperties = "";
                    break;
            }

            // Every catalog view is qualified with the bracketed database name. sys.columns is
            // matched through object_id built from schema and table name. Rows are ordered by
            // column_id, so definitions keep the table's column order.
            using (SqlCommand myRecordset =
                new SqlCommand(
                $@"SELECT sc.name as fieldname, sc.column_id,
                               sc.max_length as fieldlength, 
                               col.DATA_TYPE, 
                               sc.scale as fielddec, 
                               sc.precision as fieldprec,
                               sc.is_nullable,
                               sc.is_identity,
							   {isComputedCol} as is_computed,
	                           col.COLUMN_DEFAULT default_value
                        FROM {dbFilter}.{tableTypeView} AS tbl 
                            INNER JOIN {dbFilter}.INFORMATION_SCHEMA.COLUMNS AS col ON col.TABLE_NAME = tbl.TABLE_NAME
                            INNER JOIN {dbFilter}.sys.columns AS sc ON sc.object_id = object_id('{dbFilter}.['+tbl.table_schema+'].['+tbl.table_name+']')
                                AND sc.NAME = col.COLUMN_NAME
                            {joinProperties}
                        {WhereFieldDescription()}
						ORDER BY sc.column_id", mysqlConnection, sqlTransaction))
            {
                try
                {
                    using (SqlDataReader recordset = myRecordset.ExecuteReader())
                    {
                        // Parcours des champs
                        while (recordset.Read())
                        {
                            SQLFields newField = new SQLFields();
                            newField.fieldName = recordset["fieldname"].ToString();
                            // sys.columns.max_length counts bytes and is -1 for MAX types, so
                            // nvarchar(10) gives 20. Some types override this below.
                            newField.fieldLength = Convert.ToInt16(recordset["fieldlength"]);
                            // A NULL scale becomes 0 decimals.
                            newField.fieldDecimal = recordset["fielddec"] is DBNull ? 0 : Convert.ToInt32(recordset["fielddec"]);
                            // A column named WB_RECNO counts as identity even when SQL Server does
                            // not mark it so.
                            newField.isIdentity = Convert.ToBoolean(recordset["is_identity"]) || newField.fieldName.Equals("WB_RECNO", StringComparison.InvariantCultureIgnoreCase);
                            newField.isNullable = Convert.ToBoolean(recordset["is_Nullable"]);
                            newField.isComputed = Convert.ToBoolean(recordset["is_computed"]);

                            // Types not listed here, such as DECIMAL or BIGINT, keep the fieldType
                            // that a new SQLFields starts with.
                            switch (recordset["DATA_TYPE"].ToString().ToUpper())
                            {
                                case "VARCHAR":
                                case "NVARCHAR":
                                    newField.fieldType = "String";
                                    break;
                                case "BIT":
                                    newField.fieldType = "Boolean";
                                    break;
                                case "DATETIME":
                                case "DATE":
                                    newField.fieldType = "DateTime";
                                    // Dates get a fixed length of 8. NUMERIC uses its precision as
                                    // the length, so numeric(10,2) gives length 10 and 2 decimals.
                                    newField.fieldLength = 8;
                                    break;
                                case "NUMERIC":
                                    newField.fieldType = "Numeric";
                                    newField.fieldLength = Convert.ToInt32(recordset["fieldprec"]);
                                    break;
                                case "INT":
                                    newField.fieldType = "Int";
                                    break;
                                case "VARBINARY":
                                    newField.fieldType = "Memo";
                                    // Binary data becomes a Memo with a fixed length of 10, while
                                    // BINARY is handled as Char.
                                    newField.fieldLength = 10;
                                    break;
                                case "CHAR":
                                    newField.fieldType = "Char";
                                    break;
                                case "BINARY":
                                    newField.fieldType = "Char";
                                    break;
                                case "LOGICAL":
                                    newField.fieldType = "Boolean";
                                    break;
                            } // Switch

                            _FieldDefinition.Add(newField);
                        } // Read
                    }
                }
                catch (Exception)
                {
                    // Any error ends the read silently and keeps the columns already added.
                    return;
                }
            }
        }

        public bool AddRecord
        {
            get { return _AddRecord; }
            set
            {
                _AddRecord = value;
            }
        }

        public void ResetFields()
        {
            // Drops every cached value and clears the add-record flag.
            _Fields = new SQLFieldsDictionnary();
            _AddRecord = false;
        }

        public void AddFields(SQLFields myFields, string recno, string fieldname)
        {
            // The name is upper-cased for the key, so recno "12" and "name" give "12###NAME".
            fieldname = fieldname.ToUpper();
            if (_Fields == null)
                _Fields = new SQLFieldsDictionnary();

            string key = string.Format(@"{0}###{1}", recno, fieldname);

            // An existing key is overwritten with the object as passed, without copying definition
            // data onto it.
            if (_Fields.ContainsKey(key))
                _Fields[key] = myFields;
            else
            {
                // A new key is stored only when the column has a definition. Its type, length,
                // decimals and spelled name are then copied onto the object. Unknown columns are
                // dropped without notice.
                SQLFields myDef = _FieldDefinition.Find(x => x.fieldName.Equals(fieldname, StringComparison.InvariantCultureIgnoreCase));
                if (myDef != null)
                {
                    myFields.fieldType = myDef.fieldType;
                    myFields.fieldLength = myDef.fieldLength;
                    myFields.fieldDecimal = myDef.fieldDecimal;
                    myFields.fieldName = myDef.fieldName;
                    _Fields.Add(key, myFields);
                }
            }
        }

        public int CountField()
        {
            // Returns 0 when nothing has been cached yet.
            if (_Fields == null)
                return 0;

            return _Fields.Count();
        }

        public SQLFields GetField(int ind)
        {
            // Out-of-range indexes return a new empty SQLFields instead of throwing.
            if (ind < _Fields.Fields.Count && ind > -1)
                return _Fields.Fields.Values.ToArray()[ind];

            return new SQLFields();
        }

        public SQLFields GetField(string recno, string fieldname)
        {
            // Builds the same "recno###FIELDNAME" key as AddFields. A missing entry returns a new
            // SQLFields that is not stored.
            string key = string.Format(@"{0}###{1}", recno, fieldname.ToUpper());

            if (_Fields != null && _Fields.ContainsKey(key))
                return _Fields[key];

            return new SQLFields();
        }

        public SQLFields GetFieldDefinition(string fieldName)
        {
            // Returns null when no column matches, ignoring case.
            return _FieldDefinition.Find(x => x.fieldName.Equals(fieldName, StringComparison.InvariantCultureIgnoreCase));
        }

        public List<string> GetFieldsKey()
        {
            return _Fields.GetFieldsKey();
        }

        public string GetFieldsForSelect(string index = "")
        {
            // Returns "*" when no definitions are loaded.
            if ((_FieldDefinition?.Count() ?? 0) == 0)
                return "*";

            StringBuilder lst = new StringBuilder();
            foreach (var field in _FieldDefinition)
            {
                // Keeps non-computed columns other than WB_HASH, plus the column named by index
                // even if it is computed. For columns A, computed B and WB_HASH with index "B",
                // the result is "[A],[B]".
                if (field.fieldName.Equals(index, StringComparison.InvariantCultureIgnoreCase)
                || !field.isComputed && !field.fieldName.Equals("WB_HASH", StringComparison.InvariantCultureIgnoreCase))
                    lst.Append($"{(lst.Length == 0 ? "" : ",")}[{field.fieldName}]");
            }

            return lst.ToString();
        }

        public string ConvertLogicalFieldCondition(string condition)
        {
            // Every Boolean column except one spelled exactly "DELETED" is checked. The check
            // compares the upper-cased condition with the stored column name as written.
            var lgc = _FieldDefinition.FindAll(x => x.fieldType == "Boolean" && x.fieldName != "DELETED");
            foreach (var field in lgc)
            {
                string fieldName = field.fieldName;
                if (condition.ToUpper().Contains(fieldName))
                {
                    // Asks SQLTools.ReplaceFormula to wrap bracketed, space-prefixed and
                    // parenthesis-prefixed uses in ISNULL([name],0), so NULL bits compare as 0. A
                    // name at the very start of the condition has none of these prefixes.
                    string fieldCalc = "ISNULL([" + fieldName + "],0)";
                    condition = SQLTools.ReplaceFormula(condition, "[" + fieldName + "]", fieldCalc);
                    condition = SQLTools.ReplaceFormula(condition, " " + fieldName, " " + fieldCalc);
                    condition = SQLTools.ReplaceFormula(condition, "(" + fieldName, "(" + fieldCalc);
                }
            }

            return condition;
        }
    }
}
