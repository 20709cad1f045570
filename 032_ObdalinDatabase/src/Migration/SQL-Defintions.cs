/*
 * Definitions that describe a DBF table during migration. DefDbfField maps an ADS field type to a
 * generic type name and to a SQL column definition. DefDbfIndex holds index metadata. DefTable
 * groups a DataTable with its fields and indexes, builds the CREATE TABLE script and a
 * schema-bound view from them, and carries the copy progress counters.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Obdalin.Database.Ads;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Exceptions;
using static Obdalin.Database.Ads.Errors;
using static Obdalin.Database.Class.AdsClass;

namespace Obdalin.Database.Migration
{
    /// <summary>
    /// Sql field definition
    /// </summary>
    public class DefDbfField : SQLFields
    {
        /// <summary>
        /// ads fields infos
        /// </summary>
        public AdsFieldType dbfType;
        /// <summary>
        /// migration field information
        /// </summary>
        /// <param name="name"> field name</param>
        /// <param name="type">ads Field Types</param>
        /// <param name="length">field length</param>
        /// <param name="dec"> field number of decimales digit (float values)</param>
        public DefDbfField(string name, int type, int length, int dec, bool isIdentity)
        {
            fieldName = name;
            // The raw int is cast to AdsFieldType. Types not listed in the switch leave fieldType
            // unchanged.
            dbfType = (AdsFieldType)type;
            fieldLength = length;
            fieldDecimal = dec;
            this.isIdentity = isIdentity;
            isNullable = true;
            isComputed = false;
            switch (dbfType)
            {
                case AdsFieldType.STRING:
                    fieldType = "String";
                    break;
                case AdsFieldType.NUMERIC:
                case AdsFieldType.DOUBLE:
                case AdsFieldType.INTEGER:
                case AdsFieldType.SHORTINT:
                    fieldType = "Numeric";
                    break;
                case AdsFieldType.LOGICAL:
                    fieldType = "Boolean";
                    break;
                case AdsFieldType.DATE:
                case AdsFieldType.COMPACTDATE:
                    fieldType = "DateTime";
                    break;
                case AdsFieldType.MEMO:
                case AdsFieldType.BINARY:
                    fieldType = "Memo";
                    break;
            }
        }

        /// <summary>
        /// Unmapped ADS types give an empty string; such a field gets no column in CREATE TABLE.
        /// </summary>
        internal string GetSqlCreateFieldExpression()
        {
            // For a STRING of length 10 the result is "[NAME] VARCHAR(10) DEFAULT ''". For NUMERIC
            // 8,2 it is "[NAME] NUMERIC(8,2) DEFAULT 0". Integer types also use fieldLength and
            // fieldDecimal as precision and scale.
            switch (this.dbfType)
            {
                case AdsFieldType.STRING:
                    return string.Format("[{0}] VARCHAR({1}) DEFAULT ''", fieldName, fieldLength);
                case AdsFieldType.NUMERIC:
                case AdsFieldType.DOUBLE:
                case AdsFieldType.INTEGER:
                case AdsFieldType.SHORTINT:
                    return string.Format("[{0}] NUMERIC({1},{2}) DEFAULT 0", fieldName, fieldLength, fieldDecimal);
                case AdsFieldType.LOGICAL:
                    return "[" + fieldName + "] BIT";
                case AdsFieldType.DATE:
                case AdsFieldType.COMPACTDATE:
                    return "[" + fieldName + "] DATE";
                case AdsFieldType.MEMO:
                case AdsFieldType.BINARY:
                    return "[" + fieldName + "] VARBINARY(MAX) DEFAULT 0x";
            }

            return "";
        }
    }

    /// <summary>
    /// Sql Index Definition
    /// </summary>
    public class DefDbfIndex
    {
        /// <summary>
        /// Values are stored as given. expr is later rewritten by SQLTools.ReplaceIndex when the
        /// view is built.
        /// </summary>
        public DefDbfIndex(string name, string expr, string condition, bool isUnique, bool isCustom, bool isCompound, bool isDescending)
        {
            this.name = name;
            this.expr = expr;
            this.isUnique = isUnique;
            this.isCustom = isCustom;
            this.isCompound = isCompound;
            this.condition = condition;
            this.isDescending = isDescending;
        }

        public string name;
        public string condition;
        public string expr;

        public bool isUnique;
        public bool isCustom;
        public bool isCompound;
        public bool isDescending;
    }

    /// <summary>
    /// default sql table migration info containers
    /// </summary>
    public class DefTable
    {


        /// <summary>
        /// The table name is always the DataTable's TableName, so renaming the DataTable renames
        /// the generated SQL objects.
        /// </summary>
        public string name { get => dataTable.TableName; }
        public string sqlSchema { get => "dbo"; }
        public DefDbfField[] fields;
        public DefDbfIndex[] indexes;
        /// <summary>
        /// ads table handle
        /// </summary>
        public int adsHandle;
        /// <summary>
        /// actual copied row
        /// </summary>
        public int actualRow; // track the record being copied
        /// <summary>
        /// rowsMigrated starts at 0 and actualRow at 1 in the constructor.
        /// </summary>
        public int rowsMigrated; // track the number of records copied, set prior to copying the table
        public int rowCount;
        public System.Data.DataTable dataTable;
        public Decimal currentPercent;
        public DefTable(System.Data.DataTable table, int adsHandle, int rowCount, DefDbfField[] fields, DefDbfIndex[] indexes)
        {
            this.dataTable = table;
            this.adsHandle = adsHandle;
            this.fields = fields;
            this.indexes = indexes;
            this.rowCount = rowCount;
            this.rowsMigrated = 0;
            this.actualRow = 1;
            currentPercent = 0;
        }

        /// <summary>
        /// Drops any existing table, adds the sequence script, then creates the table with every
        /// mappable field. It appends fixed WB_HASH char(64), WB_DELETED BIT and WB_RECNO
        /// NUMERIC(8) columns, with WB_RECNO as the primary key.
        /// </summary>
        public string GetCreateTableExpression()
        {
            StringBuilder strB = new StringBuilder();

            strB.Append("DROP TABLE IF EXISTS [" + name + "];");

            strB.Append(SQLTools.GetCreateSequenceSQLScript(name, true));
            strB.AppendLine("CREATE TABLE [" + name + "] ( ");
            bool firstField = true;
            for (int i = 0; i < fields.Length; i++)
            {
                // WB_RECNO and WB_DELETED are skipped here and appended below with fixed types.
                if (fields[i].fieldName != "WB_RECNO" && fields[i].fieldName != "WB_DELETED" && fields[i].GetSqlCreateFieldExpression() != "")
                {
                    // firstField keeps a comma from preceding the first column.
                    strB.Append((firstField ? "" : ",") + fields[i].GetSqlCreateFieldExpression());
                    firstField = false;
                }
            }

            // WB_RECNO gets the sequence constraint produced by SQLTools for this table name.
            strB.Append(", WB_HASH char(64), WB_DELETED BIT, WB_RECNO NUMERIC(8) " + SQLTools.GetConstraintSequenceSQLScript(name) + ", PRIMARY KEY(WB_RECNO)");

            strB.Append(");");

            return strB.ToString();
        }

        public string GetCreateViewExpression()
        {
            StringBuilder strB = new StringBuilder();

            // The view is named "<name>_VIEW". WITH SCHEMABINDING requires two-part names, which
            // is why both the view and the source table are qualified with dbo.
            strB.Append("CREATE VIEW " + sqlSchema + ".[" + name + "_VIEW] WITH SCHEMABINDING as SELECT ");
            foreach (var f in fields)
            {
                // Here the comparison ignores case, and fields without a SQL column expression are
                // skipped.
                if (!f.fieldName.Equals("wb_recno", StringComparison.CurrentCultureIgnoreCase) && !f.fieldName.Equals("wb_deleted", StringComparison.CurrentCultureIgnoreCase) && f.GetSqlCreateFieldExpression() != "")
                    strB.Append("[" + f.fieldName + "],");
            }
            strB.Append("WB_RECNO, WB_DELETED");

            // Each index adds a computed column named "<index name>IDX", built from its expression
            // rewritten by SQLTools.ReplaceIndex.
            foreach (var idx in indexes)
                strB.Append(", (" + SQLTools.ReplaceIndex(idx.expr, fields) + ") as " + idx.name + "IDX");



            strB.Append(" FROM " + sqlSchema + ".[" + name + "]");

            return strB.ToString();
        }

        /// <summary>
        /// clear data table rows shema becomes empty to avoid excess of memory consumption.
        /// </summary>
        public void ClearDataTableRows()
        {
            // Clone copies the schema without any rows, so the rows of the previous DataTable are
            // no longer referenced from here.
            this.dataTable = this.dataTable.Clone();
            this.dataTable.Rows.Clear();
        }
    }

}
