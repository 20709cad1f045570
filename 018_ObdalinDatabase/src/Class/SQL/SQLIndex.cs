/*
 * Describes an index on an SQLTable: its name, key expression, key range and unique, custom and
 * descending flags. It can be built from a table and field name, copied from another index under a
 * new name, or parsed from a raw index name. It lazily creates an SQLQuery bound to itself and to
 * the table's connection.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Class.SQL
{
    [ComVisible(false)]
    [Browsable(true), ReadOnly(true)]
    public class SQLIndex : IHandle
    {
        private string _name, _expression, _keyFrom, _keyTo;
        public int handle { get; set; }
        public bool isUnique { get; private set; }
        public bool isCustom { get; private set; }
        public bool isDescending { get; set; }
        public string fieldName { get; private set; }

        private SQLQuery _myQuery;
        private SQLTable _mytable;

        public SQLIndex _referenceIndex { get; internal set; }

        public int indexLength
        {
            get
            {
                // Looks up the definition of fieldName on the owning table and returns 0 when no
                // such field exists.
                var field = table.GetFieldDefinition(this.fieldName);
                if (field == null)
                {
                    return 0;
                }
                return field.fieldLength;
            }
        }

        [Browsable(true), ReadOnly(true), TypeConverter(typeof(ExpandableObjectConverter))]
        public SQLTable table
        {
            get { return _mytable; }
        }

        /// <summary>
        /// Snapshot of table.handle taken in each constructor; later changes to the table's handle
        /// are not tracked.
        /// </summary>
        private int _hTable; public int HTable
        {
            get { return _hTable; }
            set { _hTable = value; }
        }

        public SQLIndex(SQLTable table, string fieldName)
        {
            _mytable = table;
            _hTable = table.handle;

            this.fieldName = fieldName;
        }

        public string adsExpression { get; internal set; } = "";
        public string adsCondition  { get; internal set; } = "";

        /// <summary>
        /// Copies the source's settings and query object, and keeps the source in _referenceIndex.
        /// </summary>
        public SQLIndex(SQLIndex index, string name)
        {
            _name = name;
            _mytable = index.table;
            _hTable = index.table.handle;
            fieldName = index.fieldName;
            _expression = index.Expression;
            _keyFrom = index._keyFrom;
            _keyTo = index._keyTo;
            adsExpression = index.adsExpression;
            adsCondition = index.adsCondition;
            _myQuery = index._myQuery;
            _mytable = index._mytable;
            isUnique = index.isUnique;
            isCustom = index.isCustom;
            isDescending = index.isDescending;
            _referenceIndex = index;
        }

        public string Name { get { return _name; } set { _name = value; } }

        public SQLIndex(string name, string expr,bool isUnique, bool isCustom,bool isDescending, SQLTable table)
        {
            _name = name;
            this.isCustom = isCustom;
            this.isUnique = isUnique;
            this.isDescending = isDescending;
            // fieldName keeps the untrimmed name; only _name is shortened below.
            fieldName = name;
            if (isCustom && name.StartsWith("@tmp@", System.StringComparison.InvariantCultureIgnoreCase))
            {
                // Keeps the text after the last '@' minus its final 3 characters, e.g.
                // "@tmp@ABC123": last '@' at 4, start 5, length 10-7=3, giving "ABC".
                _name = name.Substring(name.LastIndexOf('@') + 1, ((name.Length - 1) - (name.LastIndexOf('@') + 3)));
            }
            else
            {
                // Drops the last 3 characters; names shorter than 3 characters throw
                // ArgumentOutOfRangeException.
                _name = name.Substring(0, name.Length - 3);
            }

            _expression = expr;
            _mytable = table;
            _hTable = table.handle;
        }
        public string Expression { get { return _expression; } set { _expression = value; } }
        public string KeyFrom { get { return _keyFrom; } set { _keyFrom = value; } }
        public string KeyTo { get { return _keyTo; } set { _keyTo = value; } }

        [Browsable(true), ReadOnly(true), TypeConverter(typeof(ExpandableObjectConverter))]
        public SQLQuery ActiveQuery
        {
            get {
                // Created on first read from the table's sqlObj settings; assigning null makes the
                // next read build a fresh query.
                if(_myQuery == null)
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

        public override string ToString()
        {
            // Example output shape: "alias [hdl:5] (sqlName, Name)".
            return $"{table.alias} [hdl:{handle}] ({table.sqlName}, {Name})";
        }
    }
}
