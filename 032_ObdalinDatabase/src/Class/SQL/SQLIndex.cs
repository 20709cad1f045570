/*
 * Represents an index on a SQLTable, built either for a single field or from a stored index name
 * and key expression. It keeps the table and the table handle it had at construction, along with
 * key range bounds in KeyFrom and KeyTo. ActiveQuery creates one SQLQuery bound to this index and
 * the table's connection on first use and reuses it until it is replaced.
 */
using System;
using System.ComponentModel;


namespace Obdalin.Database.Class.SQL
{
    [Browsable(true), ReadOnly(true)]
    public class SQLIndex : IHandle
    {
        
        string _name;
        string _expression;
        int _hTable;
        string _keyFrom;
        string _keyTo;

        SQLQuery _myQuery;
        SQLTable _mytable;


        public int handle { get; set; }

        public bool isUnique { get; private set; }

        public bool isCustom { get; private set; }

        public bool isDescending { get; set; }

        /// <summary>
        /// In this form Name stays null and fieldName holds the indexed field.
        /// </summary>
        public SQLIndex(SQLTable table, string fieldName)
        {
            _mytable = table;
            // The handle is copied once, so HTable does not follow later changes to table.handle,
            // whereas ActiveQuery reads table.handle when it builds its query.
            _hTable = table.handle;
            this.fieldName = fieldName;

            
        }

        public SQLIndex(string name, string expr, bool isUnique, bool isCustom,bool isDescending,SQLTable table)
        {
            _name = name;
            this.isCustom = isCustom;
            this.isUnique = isUnique;
            this.isDescending = isDescending;
            // fieldName keeps the full, untrimmed name, while Name receives the shortened form
            // below.
            this.fieldName = name;
            // For custom names that start with "@tmp@", the text after the last '@' is kept with
            // its last three characters (the "IDX" suffix) dropped, so "@tmp@CUSTIDX" gives "CUST".
            if (isCustom == true && name.StartsWith("@tmp@", StringComparison.InvariantCultureIgnoreCase))
            {
                _name = name.Substring(name.LastIndexOf('@') + 1, name.Length - 1 - (name.LastIndexOf('@') + 3));
            }
            else
            {
                // Drops the last three characters, so "CUSTIDX" gives "CUST"; a name shorter than
                // three characters makes Substring throw.
                _name = name.Substring(0, name.Length - 3);
            }

            _expression = expr;
            _mytable = table;
            _hTable = table.handle;
            
        }
        
        public string Name { get { return _name; }set {_name=value;} }
        public string Expression { get { return _expression; } set { _expression = value; } }
        public int HTable { get { return _hTable; } set { _hTable = value; } }
        public string KeyFrom { get { return _keyFrom; } set { _keyFrom = value; } }
        public string KeyTo { get { return _keyTo; } set { _keyTo = value; } }
        public string fieldName { get; private set; }

        /// <summary>
        /// Looks up the table field called fieldName; when that lookup gives null, the length is 0.
        /// </summary>
        public int indexLength { get { return this.table.GetFieldDefinition(this.fieldName)?.fieldLength ?? 0; } }

        [Browsable(true), ReadOnly(true), TypeConverter(typeof(ExpandableObjectConverter))]
        public SQLQuery ActiveQuery { 
            get 
            {
                // The query is built only on first read; assigning null through the setter makes
                // the next read build a new one.
                if (_myQuery == null)
                {
                    _myQuery = new SQLQuery(table.sqlObj.defaultNbrRecordBySkip, this, table.sqlObj.mySqlConnection, table.handle);

                }
                return _myQuery; 
            }
            set
            {
                _myQuery = value;
            } 
        }

        [Browsable(true), ReadOnly(true), TypeConverter(typeof(ExpandableObjectConverter))]
        public SQLTable table { get { return _mytable; } }

        public string adsExpression { get; internal set; }= "";

        public string adsCondition { get; internal set; } = "";

        public override string ToString()
        {
            // Combines the table's alias, this index's handle, the table's SQL name and Name, so
            // table must be set.
            return string.Format("{0} [hdl:{1}] ({2}, {3})", new string[] { table.alias,handle.ToString(), table.sqlName,Name});
        }
    }
}
