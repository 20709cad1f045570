/*
 * Static helpers for moving data held in DBF files to SQL Server and for querying it there: they
 * normalise table names and paths, pull apart SELECT statements, translate DBF-style index and
 * filter expressions into T-SQL, read and tag schema metadata, and decide which files in a folder
 * qualify for migration. Expression translation centres on ParseDBFSQL. It tokenises the text and
 * rewrites known functions and typed field references using the SQLFields list that GetTableFields
 * produces. It recurses through ConvertDBFSQLIIF, TransformToSql and GetCleanQuery, and
 * ReplaceIndex finishes the result with the plain text rules of DBFtoSQL. Query splitting
 * (ExtractSQLTablesToFromSelectQuery, ExtractSqlSelectClause) feeds GetCleanQuery, which rebuilds
 * a statement and hands it back to ParseDBFSQL. Schema changes go through SqlExecuteNonQuery and
 * extended properties, and the only shared state is the set of static file-name lists read by
 * MustMigrateFile and CheckObdaLinDBFCanBeMigrated.
 */
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Obdalin.Database.Core.Class;
using Obdalin.Database.Sql;

namespace Obdalin.Database.Class.SQL
{
    /// <summary>
    /// The class holds no instance state. Its only static data are the file-name lists below and
    /// the book-year character table, so every method depends only on its arguments, the files on
    /// disk and the SQL connection it is given.
    /// </summary>
    [ComVisible(false)]
    public static class SQLTools
    {
        /// <summary>
        /// Table suffixes that qualify a file lying directly in the data folder. MustMigrateFile
        /// and CheckObdaLinDBFCanBeMigrated prefix each entry with "&lt;foldername&gt;_" and add
        /// ".dbf". An entry ending in "*" is a prefix match, so "DBK_*" accepts any file beginning
        /// "&lt;foldername&gt;_DBK_".
        /// </summary>
        static string[] allowedFolderFiles = { "AUTOMATE", "CSFINV", "WAPDATE", "DBK_*", "ACT", "ACF", "CSF", "ZIPCODE", "CURRENCY", "COUNTRY", "PARAM", "MEMO", "IART", "IHDC", "ILDC", "TARIF", "ILAYOUT", "MEMOINV", "TABLE", "CODEVAT",
            "CODEVAT_2009", "CODEVAT_2014","CODEVAT_2018","RAPCL", "RAPCLHIST", "ANF", "ANT", "ANMEMO", "ASF", "LOGBOOK", "AST", "ASMEMO", "ASACC", "DIC", "DICTREE", "DICANA","TOTPER0","IHSUB","ILSUB","OPCODA",
            "BNKCODA","BNKCARDS", "BNKSKEY", "BPAYBENEF","CODENAE","CODFOR","ASSUB","LUXTREE","ALTACF","ALTREF", "DISTRIB","ACTDISTR","ANTDISTR","CARS","CSFMAIL",
            "CCD","CCDDETAIL","CCDKEY","MEFFFSOC","ACTCOM","MSODA", "MSODAANA", "COT","ACF_CONTROL", "ABO",
            // SEPA V2
            "COM281ALL", "COM281NOTRES", "COM281NOT",
            // SEPA V3
            "COM281RES",
            "BOTHPAY", "OTHERPAY", "PAY",
            // V3.24
            "BOTHSEPA", "OTHERSEPA", "SEPA",
            // V3.30
            "ACF_MIGRATION",
            // V3.55
            "ASSTMP","COMTMP","COMRES","ADDMATCH","DELMATCH",
            "ISABEL","ANT_RGT", "TMPANT",
            // V4.0.2            
            "PAYCLI","TABSETPR", "TABSETPR2", "PEPPOLID"
        };

        /// <summary>
        /// Names matched in the data folder root. MustMigrateFile matches them without the
        /// folder-name prefix, while the non-wildcard branch of CheckObdaLinDBFCanBeMigrated looks
        /// them up with that prefix.
        /// </summary>
        static string[] allowedVIFiles = { "WVI_SUPPLIERS", "WVI_CUSTOMERS", "WVI_Approval_Temp_*", "WVI_APPROVALINFO" };

        /// <summary>
        /// Each entry is "subfolder\pattern". MustMigrateFile compares the part before the
        /// backslash with the file's directory. It then treats "*" as a prefix after
        /// "&lt;foldername&gt;_", "*.old" and "*.dbf" as any file in that subfolder with that
        /// extension, and anything else as an exact "&lt;foldername&gt;_&lt;name&gt;.dbf".
        /// </summary>
        static string[] subdirectoriesAllowedFiles = { @"VAT\INTRA_*", @"VAT\ANNUALVATOPENING_*", @"MOSS\MOSS_*",
            @"OSS\OSS_*", @"28171\FILE2871_*", @"BNB\[foldername]_BNBFILE", @"REFERENCE\REFCUST", @"REFERENCE\REFSUPP", @"PAYMENT\*", @"PAYMENT\*.old", @"USERS\USERSLOG", @"INTRASTAT\*.dbf" };

        /// <summary>
        /// CheckObdaLinDBFCanBeMigrated fails with FOLDERWITHFILENOTALLOWED when a .dbf matching
        /// any entry exists. A "folder\name" entry is searched in that subfolder, and
        /// "[foldername]" inside an entry is replaced by the folder name before searching.
        /// </summary>
        static string[] unallowedFiles = new string[] { };

        /// <summary>
        /// These properties hand out the array instances themselves, so a caller that changes an
        /// element also changes what MustMigrateFile and the migration check accept.
        /// </summary>
        public static string[] ListOfAllowedFolderFiles { get => allowedFolderFiles; }
        public static string[] ListOfAllowedVIFiles { get => allowedVIFiles; }

        /// <summary>
        /// Position in this string is the stored value: index 0 to 9 are the digits and index 10 to
        /// 35 are 'A' to 'Z'. ValYear and YearVal convert through it in both directions.
        /// </summary>
        private const string K_CHAR_BOOKYEAR = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// Returns exactly length characters when padding is possible. ("ABCDEF", 3) gives "ABC",
        /// and ("AB", 5, ' ') gives "AB" plus five spaces, cut back to "AB   ".
        /// </summary>
        public static string LeftString(string str, int length, char? val = null)
        {

            if (String.IsNullOrEmpty(str) || str.Length <= length)
            {

                // With no pad character a short or empty string comes back unchanged, and a null
                // string stays null.
                if (val == null) return str;

                // The code appends length copies of the pad character, which is always enough to
                // cut from. A null str becomes just the padding, because string concatenation
                // treats null as empty, so (null, 3, '*') gives "***".
                str += new string(val.Value, length);

            }

            // A string of exactly length characters passes through the padding branch too and is
            // cut back to itself.
            return str.Substring(0, length);
        }

        /// <summary>
        /// Despite its name, the method returns true when the file could not be opened. Any
        /// exception counts: a sharing violation, a missing file or a denied access all give true.
        /// </summary>
        public static bool CanOpenFileInExclusive(string file)
        {
            //true means you can't access the file
            bool locked = false;
            try
            {
                // FileShare.None makes the open fail if any other handle is open. The stream is
                // closed at once, so a successful check does not keep the file locked.
                FileStream fs = File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                fs.Close();
            }
            catch (Exception)
            {
                //file is in use by another process
                locked = true;
            }
            return locked;
        }
        /// <summary>
        /// Takes the company short name and the data path from the SqlDatabase as the prefix and
        /// root for the three-argument overload. A null database gives empty strings, which turns
        /// off prefix stripping and the relative-folder step.
        /// </summary>
        public static string GetCleanTableName(string table, SqlDatabase sqlDatabase)
        {
            string tableName = string.Empty;
            string path = string.Empty;
            if (sqlDatabase != null)
            {
                tableName = sqlDatabase.socShortName;
                path = sqlDatabase.pathName;
            }
            return GetCleanTableName(table, tableName, path);
        }
        /// <summary>
        /// For "ACT" with the default argument this yields "DROP SEQUENCE IF EXISTS
        /// [ACT_sequence];CREATE SEQUENCE [ACT_sequence] AS NUMERIC(8,0) START WITH 1 INCREMENT BY
        /// 1 NO CACHE;". Dropping first restarts numbering at 1.
        /// </summary>
        public static string GetCreateSequenceSQLScript(string tablename, bool dropIfExist = true)
        {
            var sequenceName = tablename + "_sequence";
            var script = new StringBuilder();
            if (dropIfExist)
                script.Append($"DROP SEQUENCE IF EXISTS [{sequenceName}];");
            // NUMERIC(8,0) limits the sequence to 99,999,999. With NO CACHE every NEXT VALUE is
            // recorded individually instead of being handed out from a preallocated block.
            script.Append($"CREATE SEQUENCE [{sequenceName}] AS NUMERIC(8,0) START WITH 1 INCREMENT BY 1 NO CACHE;");
            return script.ToString();
        }
        /// <summary>
        /// Builds a DEFAULT constraint clause, meant to sit inside a column definition, that draws
        /// from the sequence GetCreateSequenceSQLScript creates. Both methods must get the same
        /// tablename, or the sequence names will not match.
        /// </summary>
        public static string GetConstraintSequenceSQLScript(string tablename)
        {
            var sequenceName = tablename + "_sequence";
            return $"CONSTRAINT [{tablename}_WB_RECNO_SEQUENCE] DEFAULT(NEXT VALUE FOR [{sequenceName}])";
        }
        /// <summary>
        /// Normalises a file or table reference to the name used for the SQL table. For example,
        /// table "C:\Data\Soc\Sub\SOC_ACT.dbf" with dbName "SOC" and pathRoot "C:\Data\Soc\"
        /// becomes "SOC_ACT.DBF", then "SOC_ACT", then "ACT", and finally "SUB\ACT".
        /// </summary>
        public static string GetCleanTableName(string table, string dbName, string pathRoot)
        {
            // The untouched input is kept because the relative-folder step at the end needs the
            // full original directory, after the name itself has been stripped down.
            string table_copy = table;
            // Collapses doubled backslashes, as found in escaped strings, before the path is
            // examined.
            table = table.Replace(@"\\", @"\");
            if (table.Last() == '\\' || table.Last() == '/')
            {
                table = table.Substring(0, table.Length - 2);
            }

            //V3.30 support SQL file <SQL>[tabantmemo]
            if (table.StartsWith("<SQL>"))
            {
                table = table.Substring("<SQL>".Length);
            }

            // A name quoted with '"' or '[' loses its first and last character, so "[tabantmemo]"
            // becomes "tabantmemo".
            if (table.StartsWith("\"") || table.StartsWith("["))
            {
                table = table.Substring(1, table.Length - 2);
            }

            // Only a value containing a separator is reduced to its file name, and only that case
            // is upper-cased. A bare name keeps its case.
            if (table.Contains("\\") || table.Contains("/"))
            {
                table = Path.GetFileName(table.ToUpper());
            }

            //V3.30 check for file name but will be changed by SQL naming
            if (table.EndsWith(".dbf", StringComparison.InvariantCultureIgnoreCase))
            {
                table = table.Substring(0, table.Length - 4);
            }

            // Removes "<dbName>" plus one separator character. "SOC_ACT" with dbName "SOC" gives
            // "ACT", while a name equal to dbName (compared case-sensitively here) is left whole.
            if (!string.IsNullOrEmpty(dbName) && table.StartsWith(dbName, StringComparison.InvariantCultureIgnoreCase) && !table.Equals(dbName))
            {
                // remove the database name
                table = table.Substring(dbName.Length + 1);
            }
            // Names ending in ".org" and inputs without a directory skip this step. For the rest,
            // the folders between the root and the file are put back in front of the name.
            if (!table.EndsWith(".org", StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(pathRoot) && !string.IsNullOrEmpty(Path.GetDirectoryName(table_copy)))
            {
                // to find the relatif part
                if (pathRoot.Substring(0, 2) != table_copy.Substring(0, 2))
                {
                    // When the first two characters of the root and the file differ, for example a
                    // drive letter against a "\\" share, each side that is not already
                    // "\\"-prefixed is converted to UNC so both sides can be compared in the same
                    // form.
                    if (pathRoot.Substring(0, 2) != @"\\")
                    {
                        pathRoot = NetworkPathConverter.ConvertToUNC(pathRoot);
                    }

                    if (table_copy.Substring(0, 2) != @"\\")
                    {
                        table_copy = NetworkPathConverter.ConvertToUNC(table_copy);
                    }
                }

                // Path.GetDirectoryName(pathRoot) is what gets removed, so a root ending in "\"
                // stands for that folder. "C:\DATA\SOC\SUB" minus "C:\DATA\SOC" leaves "\SUB",
                // which splits into ["SUB"]. Both sides are upper-cased first, so case differences
                // do not stop the match.
                string[] diff = Path.GetDirectoryName(table_copy).ToUpper().Replace(Path.GetDirectoryName(pathRoot).ToUpper(), "").Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                // The loop walks backwards so the outermost folder ends up first. The list
                // ["SUB","X"] with "ACT" builds "X\ACT" and then "SUB\X\ACT".
                for (int i = diff.Length - 1; i >= 0; i--)
                {
                    table = diff[i] + @"\" + table;
                }
            }
            return table;

        }

        /// <summary>
        /// Splits a select list into one ExtractSelect per top-level comma. " a.code AS c, SUM(x)
        /// total " yields {expr "a.code AS c", alias "c", tableAlias "a", cleanedExpr "code"} and
        /// {expr "SUM(x) total", alias "total", cleanedExpr "SUM(x)", isFunction true}.
        /// </summary>
        public static ExtractSelect[] ExtractSelect(string select)
        {
            List<ExtractSelect> ret = new List<ExtractSelect>();
            // When both SELECT and FROM are present, only the text between them is parsed.
            // Otherwise the whole string, keyword included, is treated as the list.
            if (select.StartsWith("SELECT", StringComparison.InvariantCultureIgnoreCase) && select.IndexOf("FROM", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                select = select.Substring("SELECT".Length, select.IndexOf("FROM", StringComparison.InvariantCultureIgnoreCase) - "SELECT".Length);
            }

            // level counts open parentheses so that commas inside function arguments do not end an
            // expression.
            int level = 0;
            StringBuilder sb = new StringBuilder();
            ExtractSelect exprSelect = new ExtractSelect();
            //replace form expr AS alias
            for (int i = 0; i < select.Length; i++)
            {
                var c = select[i];
                if (c == '(')
                {
                    // A single '(' anywhere marks the whole expression as a function, which later
                    // skips the table-alias and bracket stripping.
                    exprSelect.isFunction = true;
                    level++;
                    sb.Append(c);

                }
                else if (c == ')' && i != select.Length - 1)
                {
                    level--;
                    sb.Append(c);
                }
                else if ((c == ',' && level == 0) || i == select.Length - 1)
                {
                    // The last character of the input always closes the current expression, even
                    // inside parentheses. It is appended first so that it is not lost.
                    if (i == select.Length - 1)
                    {
                        sb.Append(c);
                    }

                    // end of expression can  be a field name or an function
                    exprSelect.expr = sb.ToString().Trim();
                    // An explicit " AS " (any case) wins. Everything after it is the alias and
                    // everything before it is the expression.
                    int index = exprSelect.expr.IndexOf(" AS ", StringComparison.InvariantCultureIgnoreCase);
                    if (index > 0)
                    {
                        exprSelect.alias = exprSelect.expr.Substring(index + 4);
                        exprSelect.cleanedExpr = exprSelect.expr.Substring(0, index);

                    }
                    else
                    {
                        // Without AS, the text after the last space is taken as an alias. "SUM(x)
                        // total" gives alias "total", while "code" has no space and keeps the
                        // whole text as the expression.
                        if (exprSelect.expr.LastIndexOf(' ') > 0)
                        {
                            exprSelect.alias = exprSelect.expr.Substring(exprSelect.expr.LastIndexOf(' ')).Trim();
                            exprSelect.cleanedExpr = exprSelect.expr.Substring(0, exprSelect.expr.LastIndexOf(' ')).Trim();
                        }
                        else
                        {
                            exprSelect.cleanedExpr = exprSelect.expr;
                        }
                    }

                    // Only plain column references are split into table alias and column. The
                    // function text is kept as written.
                    if (!exprSelect.isFunction)
                    {
                        // The first '.' separates a table alias: "a.code" gives tableAlias "a" and
                        // cleanedExpr "code". A leading dot (index 0) is not treated as an alias.
                        int indexDot = exprSelect.cleanedExpr.IndexOf('.');
                        if (indexDot > 0)
                        {
                            exprSelect.tableAlias = exprSelect.cleanedExpr.Substring(0, indexDot);
                            exprSelect.cleanedExpr = exprSelect.cleanedExpr.Substring(indexDot + 1, exprSelect.cleanedExpr.Length - indexDot - 1);
                        }
                        // may be surrounded by [ and ] 
                        if (exprSelect.cleanedExpr.StartsWith("["))
                        {
                            // Every bracket is removed, not only the outer pair, so "[my col]"
                            // becomes "my col".
                            exprSelect.cleanedExpr = exprSelect.cleanedExpr.Replace("[", "").Replace("]", "");
                        }
                        else if (exprSelect.cleanedExpr.StartsWith("\""))
                        {
                            exprSelect.cleanedExpr = exprSelect.cleanedExpr.Replace("\"", "");
                        }
                    }

                    // A fresh ExtractSelect is created per expression because the list keeps
                    // references to the added objects.
                    ret.Add(exprSelect);
                    exprSelect = new ExtractSelect();
                    sb.Clear();
                }
                else
                {
                    sb.Append(c);
                }
            }

            return ret.ToArray();
        }


        /// <summary>
        /// Find the required fields needed for given SQLTable
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="tableName"></param>
        public static SQLFields[] GetTableFields(SQLClass sql, string tableName, bool forceUpdate = false)
        {
            (SqlConnection connec, SqlTransaction trans) = sql.GetTableConnection(tableName);
            // An open (not closed) handle whose name matches case-insensitively supplies the
            // definition instead of a catalog query. The connection and transaction fetched above
            // are still used if that definition must be reloaded.
            SQLTable handle = sql._handles.TablesHandles().FirstOrDefault(delegate (SQLTable x) { return !x.isClose && x.name.Equals(tableName, StringComparison.InvariantCultureIgnoreCase); });
            if (handle != null)
            {
                // The cached definition is reloaded when the caller forces it, or when it is null
                // or empty.
                if (forceUpdate || handle.fieldDefinition == null || handle.fieldDefinition.Length == 0)
                {
                    handle.ResetFieldDescription(connec, trans);
                }

                // The returned array is new, but it holds the same SQLFields objects that the
                // handle keeps.
                return handle.fieldDefinition.ToArray();
            }

            // With no open handle, the columns are read from the catalog of the database chosen
            // below.
            List<SQLFields> fields = new List<SQLFields>();
            string db;
            // A ".org" name is read from a fixed other database, and its directory part is dropped
            // so only the file name is compared with TABLE_NAME.
            if (tableName.EndsWith(".org", StringComparison.InvariantCultureIgnoreCase))
            {
                // cas for ExportStructureToSQLScript
                db = "[ObdalinClassicDB]";
                tableName = Path.GetFileName(tableName);
            }
            else
            {
                // Otherwise the catalog of the database currently selected on the class's main
                // connection is used.
                db = "[" + sql.mySqlConnection.Database + "]";
            }

            string TABLE_Name = "";
            string isComputedField = "";
            string strTables = "";
            // These values are fixed here, so the query always joins INFORMATION_SCHEMA.TABLES and
            // reads sys.columns.is_computed, with no extra tables.
            TABLE_Name = "INFORMATION_SCHEMA.TABLES";
            isComputedField = "sc.is_computed";
            strTables = "";
            // The query joins INFORMATION_SCHEMA.COLUMNS, for DATA_TYPE and the default, with
            // sys.columns, for byte length, scale, precision and the nullable, identity and
            // computed flags. It matches on the schema-qualified object id and the column name,
            // skips columns whose name ends in "@SELECTED", and orders by column_id so fields come
            // back in table order.
            string strSQLCommand = $@"SELECT sc.name as fieldname, sc.column_id,
                               sc.max_length as fieldlength, 
                               col.DATA_TYPE, 
                               sc.scale as fielddec, 
                               sc.precision as fieldprec,
                               sc.is_nullable,
                               sc.is_identity,
						       {isComputedField} as is_computed,
	                           col.COLUMN_DEFAULT default_value
                        FROM {db}.{TABLE_Name} AS tbl 
                            INNER JOIN {db}.INFORMATION_SCHEMA.COLUMNS AS col ON col.TABLE_NAME = tbl.TABLE_NAME
                            INNER JOIN {db}.sys.columns AS sc ON sc.object_id = object_id('{db}.['+tbl.table_schema+'].['+tbl.table_name+']')
                                AND sc.NAME = col.COLUMN_NAME
                            {strTables}
                        WHERE tbl.TABLE_NAME = @tableName AND sc.name NOT LIKE '%@SELECTED'
						ORDER BY sc.column_id";
			using SqlCommand sqlCom = new SqlCommand(strSQLCommand, connec, trans);
            // The table name is passed as a parameter and matched exactly against TABLE_NAME. The
            // database name is inserted as text inside brackets.
            sqlCom.Parameters.AddWithValue("@tableName", tableName);

            try
            {
                using SqlDataReader sqlReader = sqlCom.ExecuteReader();
                // Each catalog row becomes one SQLFields entry. Types not listed in the switch
                // keep whatever fieldType SQLFields starts with.
                while (sqlReader.Read())
                {
                    SQLFields field = new SQLFields();
                    field.fieldName = sqlReader["fieldname"].ToString();
                    // sys.columns.max_length is in bytes, so NVARCHAR(10) reports 20 and a MAX
                    // column reports -1. Several cases below overwrite it.
                    field.fieldLength = Convert.ToInt16(sqlReader["fieldlength"]);
                    field.fieldDecimal = sqlReader["fielddec"] is DBNull ? 0 : Convert.ToInt32(sqlReader["fielddec"]);
                    // A column named WB_RECNO is flagged as identity even when the catalog says it
                    // is not.
                    field.isIdentity = Convert.ToBoolean(sqlReader["is_identity"]) || field.fieldName.Equals("WB_RECNO", StringComparison.InvariantCultureIgnoreCase);
                    field.isNullable = Convert.ToBoolean(sqlReader["is_Nullable"]);
                    field.isComputed = Convert.ToBoolean(sqlReader["is_computed"]);
                    // The SQL type is folded into the DBF-style type names that ParseDBFSQL and
                    // ConvertDBFSQLExpression switch on ("String", "Boolean", "DateTime",
                    // "Numeric" and others).
                    switch (sqlReader["DATA_TYPE"].ToString().ToUpper())
                    {
                        case "VARCHAR":
                        case "NVARCHAR":
                            field.fieldType = "String";
                            break;
                        case "BIT":
                            field.fieldType = "Boolean";
                            break;
                        // DATE is given length 8, the width of a yyyymmdd string.
                        case "DATE":
                            field.fieldType = "DateTime";
                            field.fieldLength = 8;
                            break;
                        // For NUMERIC the length becomes the precision, so NUMERIC(15,2) gives
                        // length 15 and decimals 2. ParseDBFSQL uses that pair in NUMERIC(len,dec)
                        // casts.
                        case "NUMERIC":
                            field.fieldType = "Numeric";
                            field.fieldLength = Convert.ToInt32(sqlReader["fieldprec"]);
                            break;
                        case "INT":
                            field.fieldType = "Int";
                            break;
                        // VARBINARY columns are reported as Memo with a fixed length of 10,
                        // whatever their real size.
                        case "VARBINARY":
                            field.fieldType = "Memo";
                            field.fieldLength = 10;
                            break;
                        case "CHAR":
                            field.fieldType = "Char";
                            break;
                        case "BINARY":
                            field.fieldType = "Char";
                            break;
                        case "LOGICAL":
                            field.fieldType = "Boolean";
                            break;
                    }

                    fields.Add(field);
                }
            }
            catch (Exception ex)
            {
            }

            // Any failure while reading is swallowed, so the caller gets the fields read so far,
            // possibly none, and no exception.
            return fields.ToArray();

        }

        /// <summary>
        /// Set/Update Sql Extended defined at Column extended level
        /// </summary>
        /// <param name="property"></param>
        /// <param name="value"></param>
        /// <param name="tableName"></param>
        /// <param name="column"></param>
        /// <param name="add"></param>
        /// <param name="sqlConnect"></param>
        /// <returns></returns>
        public static bool SetColumnProperty(string property, string value, string tableName, string column, bool add, SqlConnection sqlConnect, SqlTransaction sqlTransaction = null, string level0Type = "Schema", string level1Type = "Table")
        {
            // Runs sp_addextendedproperty when add is true and sp_updateextendedproperty
            // otherwise, on schema dbo. Only the value has its single quotes doubled, while
            // property, table and column go into the text as given. Adding a name that already
            // exists raises a server error, which SqlExecuteNonQuery turns into false.
            return SqlExecuteNonQuery($@"{(add ? "sp_addextendedproperty" : "sp_updateextendedproperty")} @name='{property}',
                                                                                                                @value='{value.Replace("'", "''")}',
                                                                                                                @level0type = '{level0Type}', 
                                                                                                                @level0name = dbo,
                                                                                                                @level1type = '{level1Type}', 
                                                                                                                @level1name = [{tableName}],
                                                                                                                @level2type = N'Column', 
                                                                                                                @level2name = [{column}];", sqlConnect, sqlTransaction);
        }
        /// <summary>
        /// Set/Update Sql Extended defined at Index extended level
        /// </summary>
        /// <param name="property"></param>
        /// <param name="value"></param>
        /// <param name="tableName"></param>
        /// <param name="index"></param>
        /// <param name="add"></param>
        /// <param name="sqlConnect"></param>
        /// <returns></returns>
        public static bool SetIndexProperty(string property, string value, string tableName, string index, bool add, SqlConnection sqlConnect, SqlTransaction sqlTransaction = null, string level0Type = "Schema", string level1Type = "Table")
        {
            // Same as SetColumnProperty, but level 2 is an index. CheckAndCreateSqlIndex uses it
            // to store the "hash" property.
            return SqlExecuteNonQuery($@"{(add ? "sp_addextendedproperty" : "sp_updateextendedproperty")} @name='{property}',
                                                                                                                @value='{value.Replace("'", "''")}',
                                                                                                                @level0type = '{level0Type}', 
                                                                                                                @level0name = dbo,
                                                                                                                @level1type = '{level1Type}', 
                                                                                                                @level1name = [{tableName}],
                                                                                                                @level2type = N'Index', 
                                                                                                                @level2name = [{index}];", sqlConnect, sqlTransaction);
        }
        /// <summary>
        /// Rebuilds an index only when its script has changed. The uppercase SHA-256 hex of
        /// indexScript is compared with the "hash" extended property stored on the index, and an
        /// unchanged script returns true without touching the database.
        /// </summary>
        public static bool CheckAndCreateSqlIndex(string table, string indexName, string indexScript, SqlConnection sqlConnection, SqlTransaction sqlTransaction, string level0Type = "Schema",
            string level1Type = "Table")
        {
            var hash = GetHashString(indexScript);
            // A missing index or property gives an empty string, which never equals a 64-character
            // hash, so the first call always builds the index.
            var hashstored = GetIndexProperty(table, indexName, sqlConnection, level0Type, level1Type, sqlTransaction).GetValueOrDefault("hash", string.Empty);
            if (hashstored != hash)
            {

                // The drop and indexScript run as one batch in the given transaction. indexName
                // and table are put into the text unescaped, and the script must itself create the
                // index named indexName for the property step to find it.
                if (!SqlExecuteNonQuery(
                    $@"IF EXISTS(SELECT * FROM sys.indexes WHERE name = '{indexName}' AND object_id = OBJECT_ID('{table}'))
                            BEGIN 
                                DROP INDEX [{indexName}] ON [dbo].[{table}]
                            END
                            {indexScript}"
                    , sqlConnection, sqlTransaction))
                    return false;

                // add is true because the drop above also removed any old extended properties of
                // the index. The result is false if storing the hash fails even though the index
                // was built.
                return SetIndexProperty("hash", hash, table, indexName, true, sqlConnection, sqlTransaction, level0Type, level1Type);

            }

            return true;
        }
        /// <summary>
        /// Builds a batch that creates the database and sets its options. For "DB1" with defaults
        /// it emits CREATE, RECOVERY SIMPLE, ALLOW_SNAPSHOT_ISOLATION ON, AUTO_CLOSE ON and
        /// ENABLE_BROKER, in that order.
        /// </summary>
        public static string GetSQLCreateDatabaseExpr(string dbName, bool autoClose = true, bool enableBroker = true)
        {
            StringBuilder ret = new StringBuilder();

            // SQL_Latin1_General_CP1_CI_AI makes comparisons ignore both case and accents, so
            // "ÉTÉ" equals "ete" in this database.
            ret.Append($"CREATE DATABASE [{dbName}] COLLATE SQL_Latin1_General_CP1_CI_AI;");

            // 3.31
            // to allow transation isolation level snapshot readcommited 
            //the DB is ready to accept snapshot transaction
            ret.Append($"ALTER DATABASE [{dbName}] SET RECOVERY SIMPLE;");
            // This only allows transactions to ask for SNAPSHOT isolation. READ_COMMITTED_SNAPSHOT
            // is not switched on here.
            ret.Append($"ALTER DATABASE [{dbName}] SET ALLOW_SNAPSHOT_ISOLATION ON;");

            if (autoClose)
            {
                // With AUTO_CLOSE the database is shut down cleanly once its last connection
                // closes.
                ret.Append($"ALTER DATABASE [{dbName}] SET AUTO_CLOSE ON;");
            }

            if (enableBroker)
            {
                // ENABLE_BROKER turns on Service Broker message delivery for the new database.
                ret.Append($"ALTER DATABASE [{dbName}] SET ENABLE_BROKER;");
            }

            return ret.ToString();
        }
        /// <summary>
        /// Get Column  Sql Extended property
        /// </summary>
        /// <param name="column"></param>
        /// <param name="sqlConnect"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetColumnProperty(string table, string column, SqlConnection sqlConnect, string level0Type = "Schema", string level1Type = "Table")
        {
            // Reads every extended property (the name filter is null) on one column of a dbo
            // table, keyed by property name. Null arguments become empty strings, which match no
            // object and give an empty result.
            Dictionary<string, string> ret = new Dictionary<string, string>();
            SqlDataReader reader = null;
            using SqlCommand sqlCom = new SqlCommand("SELECT name, value FROM fn_listextendedproperty(null, @level0Type, 'dbo', @level1Type, @table, 'Column', @column)", sqlConnect);
            // The command has no transaction, so on a connection with a pending local transaction
            // ExecuteReader throws, the catch swallows it, and the dictionary comes back empty.
            sqlCom.Parameters.AddWithValue("@level0Type", level0Type ?? string.Empty);
            sqlCom.Parameters.AddWithValue("@level1Type", level1Type ?? string.Empty);
            sqlCom.Parameters.AddWithValue("@table", table ?? string.Empty);
            sqlCom.Parameters.AddWithValue("@column", column ?? string.Empty);

            try
            {
                // Values are converted with ToString, so a property value comes back in its SQL
                // variant text form.
                using (reader = sqlCom.ExecuteReader())
                {
                    while (reader.Read())
                        ret.Add(reader["name"].ToString(), reader["value"].ToString());
                }
            }
            catch (Exception e)
            {

            }
            // Errors give an empty or partial dictionary rather than an exception, and callers
            // cannot tell the two cases apart.
            return ret;
        }


        /// <summary>
        /// Get Index  Sql Extended property
        /// </summary>
        /// <param name="index"></param>
        /// <param name="sqlConnect"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetIndexProperty(string table, string index, SqlConnection sqlConnect, string level0Type = "Schema", string level1Type = "Table", SqlTransaction sqlTransaction = null)
        {
            // Same as GetColumnProperty for an index, except that it accepts a transaction. That
            // lets CheckAndCreateSqlIndex read the hash inside the transaction in which it may
            // rebuild the index.
            Dictionary<string, string> ret = new Dictionary<string, string>();
            SqlDataReader reader = null;
            using SqlCommand sqlCom = new SqlCommand("SELECT name, value FROM fn_listextendedproperty(null, @level0Type, 'dbo', @level1Type, @table, 'Index', @index)", sqlConnect, sqlTransaction);
            sqlCom.Parameters.AddWithValue("@level0Type", level0Type ?? string.Empty);
            sqlCom.Parameters.AddWithValue("@level1Type", level1Type ?? string.Empty);
            sqlCom.Parameters.AddWithValue("@table", table ?? string.Empty);
            sqlCom.Parameters.AddWithValue("@index", index ?? string.Empty);

            try
            {
                // Extended property names are unique per object, so Add does not meet duplicate
                // keys here.
                using (reader = sqlCom.ExecuteReader())
                {
                    while (reader.Read())
                        ret.Add(reader["name"].ToString(), reader["value"].ToString());
                }
            }
            catch (Exception e)
            {

            }
            // Returns an empty dictionary when the index or property does not exist or the read
            // fails.
            return ret;
        }

        /// <summary>
        /// Extract fields from a SQL Select Statement
        ///
        /// </summary>
        /// <param name="expr"></param>
        /// <returns></returns>
        private static string CheckFieldName(string expr)
        {
            // try to find in alias
            int indexOf = expr.IndexOf(" AS ", StringComparison.InvariantCultureIgnoreCase);
            // With " AS " present, the text after it is the name: "SUM(x) AS tot" gives "tot".
            if (indexOf > -1)
            {
                return expr.ToString().Substring(indexOf + 4);
            }
            else
            {
                // find the field name
                indexOf = expr.TrimEnd().Length - 1;
                // The scan runs back from the last non-blank character. "SUM(x) total" stops at
                // the space and gives "total", while "t.code" has no space and is returned whole.
                while (indexOf >= 0)
                {
                    // A ')' met before any space means the item ends in a function call, so the
                    // scan stops and the whole text is returned, for example "SUM(x)".
                    if (expr[indexOf] == ')')
                    {
                        indexOf = -1;
                    }
                    else if (expr[indexOf] == ' ')
                    {
                        // A leading space is also found, so " code" gives "code".
                        return expr.Substring(indexOf + 1);
                    }
                    indexOf--;
                }
            }
            // Reached when no alias or space applies, returning the expression unchanged.
            return expr.ToString();
        }
        /// <summary>
        /// Reduces a select list to a comma-joined list of output names. " code, SUM(a,b) AS tot,
        /// t.name" gives "code,tot,t.name".
        /// </summary>
        public static string ExtractFieldNameFromSelect(string select)
        {
            List<string> ret = new List<string>();
            StringBuilder sb = new StringBuilder();
            int i = 0;
            int bracketLevel = 0;
            while (i < select.Length)
            {
                // Parenthesised text is copied in one piece, so commas inside function arguments
                // do not split items.
                switch (select[i])
                {
                    case '(':
                        //find to end of this expr
                        int endExpr = IndexEndOfBracket(select, i, ref bracketLevel);
                        // IndexEndOfBracket returns the position just past the matching ')', so
                        // the copied slice includes both brackets.
                        sb.Append(select.Substring(i, endExpr - i));
                        i = endExpr;
                        break;
                    // A top-level comma ends an item, and the item is reduced to its output name.
                    case ',':
                        ret.Add(CheckFieldName(sb.ToString()));
                        sb.Clear();
                        i++;
                        break;
                    default:
                        sb.Append(select[i]);
                        i++;
                        break;

                }

            }

            // The last item has no trailing comma and is flushed here. An empty input produces an
            // empty string.
            if (sb.Length > 0)
            {
                ret.Add(CheckFieldName(sb.ToString()));
            }
            sb.Clear();
            // Names are rejoined with bare commas, without spaces.
            foreach (string str in ret)
            {
                if (sb.Length > 0)
                {
                    sb.Append(',');
                }
                sb.Append(str);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Splits on " UNION " or " union ", matching only those two exact casings, and parses each
        /// part separately. Each tuple holds the tables of that part, the index just past its "
        /// FROM ", the index of its clause terminator (both within the part's own text, -1 when not
        /// found), and the part's text.
        /// </summary>
        public static (FromTableInfo[], int, int, string)[] ExtractSQLTablesToFromSelectQuery(string query)
        {
            List<(FromTableInfo[], int, int, string)> ret = new List<(FromTableInfo[], int, int, string)>();
            // A mixed-case separator such as " Union " is not split, so that text stays inside one
            // part.
            var strSplits = new string[] { " UNION ", " union " };
            foreach (var sub in query.Split(strSplits, StringSplitOptions.RemoveEmptyEntries))
            {
                (FromTableInfo[], int, int, string) currentValue;
                // The part text is stored so callers can apply the returned positions to it.
                currentValue.Item4 = sub;
                currentValue.Item1 = ExtractSQLTablesToFromSelectQuery(sub, out currentValue.Item2, out currentValue.Item3);
                ret.Add(currentValue);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Flattens all UNION parts into one array. startFrom and endFrom run parallel to the
        /// result: every table of the same part repeats that part's FROM positions.
        /// </summary>
        public static FromTableInfo[] ExtractSQLTablesToFromSelectQuery(string query, out int[] startFrom, out int[] endFrom)
        {
            var strSplits = new string[] { " UNION ", " union " };
            var subQueries = query.Split(strSplits, StringSplitOptions.RemoveEmptyEntries);
            List<int> startPos = new List<int>();
            List<int> endPos = new List<int>();
            List<FromTableInfo> ret = new List<FromTableInfo>();
            foreach (var sub in subQueries)
            {
                int start, end;
                // The positions refer to the part's own text, not to the full query.
                foreach (var tableInfo in ExtractSQLTablesToFromSelectQuery(sub, out start, out end))
                {
                    ret.Add(tableInfo);
                    startPos.Add(start);
                    endPos.Add(end);
                }
            }
            startFrom = startPos.ToArray();
            endFrom = endPos.ToArray();
            return ret.ToArray();
        }

        /// <summary>
        /// Convenience overload that wraps one table in an array.
        /// </summary>
        public static List<SQLFields> GetFieldsFromTableInfo(FromTableInfo tablesInfo, SqlDatabase db)
        {
            return GetFieldsFromTableInfo(new[] { tablesInfo }, db);
        }


        /// <summary>
        /// Collects the non-computed columns of each FROM table so ParseDBFSQL can recognise field
        /// names. An aliased table contributes "alias.field" entries and also the bare name unless
        /// a field of that exact name (case-sensitive) was already added, so the first aliased
        /// table wins a shared bare name.
        /// </summary>
        public static List<SQLFields> GetFieldsFromTableInfo(FromTableInfo[] tablesInfo, SqlDatabase db)
        {
            List<SQLFields> ret = new List<SQLFields>();
            foreach (var tmp in tablesInfo)
            {
                // The table name is resolved through FromTableInfo.GetTableName before the columns
                // are looked up, and each table costs one GetTableFields call.
                var fields = GetTableFields(db.sqlClass, tmp.GetTableName(db.sqlClass));
                for (int i = 0; i < fields.Length; i++)
                {
                    var field = fields[i];
                    // Computed columns are left out, so they will not be treated as fields in the
                    // expression.
                    if (field.isComputed) continue;

                    // With tables "act a" and "acf b" both holding "code", the list gets "a.code",
                    // "code" and "b.code". The second bare "code" is skipped by the check below.
                    if (!string.IsNullOrEmpty(tmp.alias))
                    {
                        ret.Add(new SQLFields() { fieldName = tmp.alias + "." + field.fieldName, fieldLength = field.fieldLength, fieldDecimal = field.fieldDecimal, fieldType = field.fieldType, isNullable = field.isNullable, isComputed = field.isComputed, isIdentity = field.isIdentity });

                        // check if already exists if yes don't to override previous
                        if (ret.FirstOrDefault(x => x.fieldName.Equals(field.fieldName)) == null)
                        {
                            // A new SQLFields is built so the bare entry does not share an object
                            // with the alias-qualified one.
                            ret.Add(new SQLFields() { fieldName = field.fieldName, fieldLength = field.fieldLength, fieldDecimal = field.fieldDecimal, fieldType = field.fieldType, isNullable = field.isNullable, isComputed = field.isComputed, isIdentity = field.isIdentity });
                        }
                    }

                    else
                    {
                        // A table without an alias adds its fields as they are, with no duplicate
                        // check, so two such tables can list the same name twice.
                        ret.Add(field);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Parses the FROM clause of one SELECT into FromTableInfo entries. "SELECT * FROM act a
        /// INNER JOIN acf b ON a.id=b.id WHERE x=1" yields {table "act", alias "a"} and {table
        /// "acf", alias "b", joinInfo "INNER JOIN {0}{1} ON a.id=b.id "}.
        /// </summary>
        public static FromTableInfo[] ExtractSQLTablesToFromSelectQuery(string query, out int startFrom, out int endFrom)
        {
            startFrom = -1;
            endFrom = -1;
            List<FromTableInfo> ret = new List<FromTableInfo>();
            // Without " FROM " surrounded by spaces the method returns an empty array with
            // startFrom -1.
            startFrom = query.IndexOf(" FROM ", StringComparison.InvariantCultureIgnoreCase);
            if (startFrom < 0) return ret.ToArray();
            startFrom = startFrom + " FROM ".Length;
            // Terminators are tried in this list order against the whole query, and the first one
            // found anywhere wins. A query with both WHERE and ORDER BY therefore ends its FROM at
            // WHERE.
            string[] splitStrings = new string[] { " WHERE ", " GROUP BY ", " HAVING ", " ORDER BY " };
            int i = 0;
            bool found = false;
            //try first to find the end of the from statement
            while (!found && i < splitStrings.Length)
            {
                // The search is not limited to text after FROM, so a terminator word appearing
                // earlier in the query is the one used.
                endFrom = query.IndexOf(splitStrings[i], StringComparison.InvariantCultureIgnoreCase);
                if (endFrom >= 0) break;
                i++;
            }

            string fromVal;
            // With no terminator, the FROM text runs to the end of the query.
            if (endFrom == -1)
            {
                fromVal = query.Substring(startFrom);
            }
            else
            {
                fromVal = query.Substring(startFrom, endFrom - startFrom);
            }

            StringBuilder word = new StringBuilder();
            // A word equal to one of these starts a new join entry and closes the current table.
            string[] listKeywords = new string[] { "INNER", "LEFT", "RIGHT", "FULL", "CROSS" };
            // When a token begins with a UNC prefix, a drive separator or "//", the text up to
            // ".dbf" is taken as one word, so paths containing spaces stay whole.
            string[] listAllowedWords = new string[] { @"\\", @":\", "//" };
            // addToList means the next word is a table name. findAlias means the previous word was
            // AS. findJoin means the current entry is a join whose ON text is being collected.
            var addToList = true;
            bool findAlias = false, findJoin = false;
            FromTableInfo tableInfo = new FromTableInfo();
            // The loop runs one step past the end and treats that position as a space, which
            // flushes the last word without duplicated code.
            for (i = 0; i <= fromVal.Length; i++)
            {
                char currentChar;
                if (i >= fromVal.Length)
                    currentChar = ' ';
                else
                {
                    currentChar = fromVal[i];
                }

                // The test runs only while a table name is expected. The whole path through ".dbf"
                // is appended, and i and currentChar are moved to the character after it.
                if (addToList && listAllowedWords.FirstOrDefault(x => fromVal.Substring(i).StartsWith(x, StringComparison.InvariantCultureIgnoreCase)) != null)
                {
                    int idxtmp = i;
                    var idxend = fromVal.IndexOf(".dbf", idxtmp, StringComparison.InvariantCultureIgnoreCase);
                    if (idxend > -1)
                    {
                        // found
                        idxend += 4;
                        word.Append(fromVal.Substring(idxtmp, idxend - idxtmp));
                        i = idxend;
                        currentChar = i >= fromVal.Length ? ' ' : fromVal[i];

                    }
                }
                // extarct table name or alias
                if (currentChar == ' ' || currentChar == ',')
                {
                    // Pushes the finished entry and starts a join entry. The following " JOIN " is
                    // skipped, so "LEFT JOIN acf" continues at "acf".
                    if (listKeywords.FirstOrDefault(x => word.ToString().Equals(x, StringComparison.InvariantCultureIgnoreCase)) != null)
                    {
                        ret.Add(tableInfo);
                        tableInfo = new FromTableInfo();
                        // Only " JOIN " with spaces on both sides is skipped. "OUTER" after LEFT
                        // is not consumed here and reaches the later branches as an ordinary word.
                        if (fromVal.Substring(i).StartsWith(" JOIN ", StringComparison.InvariantCultureIgnoreCase))
                        {
                            i = i + " JOIN ".Length - 1;
                        }
                        // The {0}{1} placeholders are kept as text in joinInfo. They are filled by
                        // code outside this method.
                        tableInfo.joinInfo = word?.ToString() + " JOIN {0}{1}";
                        findJoin = true;
                        addToList = true;
                    }
                    else if (word.ToString().Equals("ON", StringComparison.InvariantCultureIgnoreCase) & findJoin)
                    {
                        // After ON, every later word of the condition is appended to joinInfo by
                        // the findJoin branch below.
                        tableInfo.joinInfo += " ON ";
                    }
                    else if (word.ToString().Equals("AS", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The word after AS is taken as the alias by the findAlias branch.
                        findAlias = true;
                    }
                    else if (currentChar == ' ' && !string.IsNullOrEmpty(tableInfo.table) && word.Length > 0 && string.IsNullOrEmpty(tableInfo.alias) && !findJoin)
                    {
                        // could be an alias or the end of the expression
                        tableInfo.alias = word.ToString();
                    }
                    else if (addToList && word.Length > 0)
                    {
                        // found a table
                        tableInfo.table = word.ToString().Replace("\r\n", string.Empty);
                        // Once a table is taken, addToList stays false until a comma or the next
                        // join keyword.
                        addToList = false;
                        if (findJoin)
                        {
                            // could have specified an alias
                            int indexOn = fromVal.IndexOf(" ON ", i, StringComparison.InvariantCultureIgnoreCase);
                            // For a join, the text between the table and " ON " is taken as the
                            // alias, with a leading "AS " removed, and i jumps to the space before
                            // ON. "acf b ON" gives alias "b".
                            if (indexOn > 0 && indexOn > i)
                            {
                                tableInfo.alias = fromVal.Substring(i, indexOn - i).Trim();
                                if (tableInfo.alias.StartsWith("AS "))
                                    tableInfo.alias = tableInfo.alias.Substring(3);
                                i = indexOn;
                            }
                        }
                    }
                    else if (findJoin && !findAlias && !addToList)
                    {
                        // The delimiter is appended to the word before the word is added, so
                        // "a.id=b.id" followed by a space lands in joinInfo as "a.id=b.id ".
                        word.Append(currentChar);
                        tableInfo.joinInfo += word.ToString();
                    }
                    else if (findAlias || (!addToList && !findAlias && !findJoin && string.IsNullOrEmpty(tableInfo.alias) && !string.IsNullOrEmpty(tableInfo.table)))
                    {
                        // Also catches an alias word that ends at a comma, as in "act a,acf". The
                        // space-only branch above cannot take that one.
                        tableInfo.alias = word.ToString();
                        findAlias = false;
                    }

                    // A comma closes the current table. The next word is a new table with no alias
                    // or join state.
                    if (currentChar == ',')
                    {
                        ret.Add(tableInfo);
                        tableInfo = new FromTableInfo();
                        addToList = true;
                        findAlias = findJoin = false;
                    }

                    word.Clear();
                }
                else
                {
                    word.Append(currentChar);
                }
            }
            // The entry being built when the text ends is always added. An empty FROM text
            // therefore yields one entry with no table.
            ret.Add(tableInfo);

            return ret.ToArray();
        }


        public static int GetProcessID()
        {
            return Process.GetCurrentProcess().Id;
        }


        #region SQLfunc.prg
        /// <summary>
        /// Every overload without an explicit timeout passes null, which makes the main overload
        /// use ten times the command's default timeout. Exceptions are reported only through the
        /// return value.
        /// </summary>
        public static bool SqlExecuteNonQuery(string request, SqlConnection connection)
        {
            SqlTransaction trans = null;
            return SqlExecuteNonQuery(request, connection, trans, out Exception exception);


        }

        /// <summary>
        /// setTimOut is used as the exact CommandTimeout, in seconds.
        /// </summary>
        public static bool SqlExecuteNonQuery(string request, SqlConnection connection, int setTimOut)
        {
            SqlTransaction trans = null;
            return SqlExecuteNonQuery(request, connection, trans, out Exception exception, SetTimeOut: setTimOut);

        }

        /// <summary>
        /// Same as above, inside the given transaction.
        /// </summary>
        public static bool SqlExecuteNonQuery(string request, SqlConnection connection, SqlTransaction transaction, int setTimOut)
        {
            return SqlExecuteNonQuery(request, connection, transaction, out Exception exception, SetTimeOut: setTimOut);
        }


        /// <summary>
        /// Inside the given transaction with the tenfold default timeout. Returns false instead of
        /// throwing.
        /// </summary>
        public static bool SqlExecuteNonQuery(string request, SqlConnection connection, SqlTransaction transaction)
        {
            return SqlExecuteNonQuery(request, connection, transaction, out Exception exception);
        }
        /// <summary>
        /// Runs one non-query command. It returns true on success, and on failure it either
        /// rethrows (trowException) or returns false with the exception in the out parameter.
        /// </summary>
        public static bool SqlExecuteNonQuery(string request, SqlConnection connection, SqlTransaction transaction, out Exception exception, bool trowException = false, int? SetTimeOut = null)
        {
            exception = null;
            try
            {
                using SqlCommand cmd = new SqlCommand(request, connection, transaction);
                // An explicit SetTimeOut of 0 means no time limit for SqlCommand.
                if (SetTimeOut != null)
                {
                    cmd.CommandTimeout = (int)SetTimeOut;
                }
                else
                {
                    // SqlCommand's default of 30 seconds becomes 300 seconds here.
                    cmd.CommandTimeout *= 10;
                }
                cmd.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                // With trowException the caught exception is thrown again and the out parameter is
                // never set.
                if (trowException) throw ex;
                exception = ex;
                return false;
            }
        }


        /// <summary>
        /// Create the name of the temp table
        /// </summary>
        /// <param name="alias">alias if any</param>
        /// <param name="sqlObj"></param>
        /// <returns></returns>
        public static string GetSqlObjTempName(string alias, SqlDatabase sqlObj)
        {
            //the sqlclass spid is to know of which connection the temp table belongs to.
            return $"@tmp@{sqlObj.wbUser}@{GetProcessID()}@{sqlObj.sqlClass.spid}@{alias}";
        }

        /// <summary>
        /// Return true if a list of dbf files starts with tmp
        /// </summary>
        /// <param name="file"></param>
        /// <param name="sqlObj"></param>
        /// <returns></returns>
        public static bool IsTempTable(string file, SqlDatabase sqlObj)
        {

            // Only a value quoted on both ends has its quotes removed.
            if (file.StartsWith("\"") && file.EndsWith("\""))
            {
                file = file.Substring(1, file.Length - 2);
            }

            // A trailing backslash is added so the folder tests below compare whole folder text.
            string path = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(path)) path += '\\';

            string fil = Path.GetFileName(file);

            // A file counts as temporary when its name starts with "@tmp@", the prefix
            // GetSqlObjTempName produces. The other test is that its folder contains the
            // configured temp path or the local application data folder (case-insensitive
            // substring). That second test runs only when a directory is present and
            // sqlObj.tempPath is not null.
            if (fil.StartsWith("@tmp@") ||
                (!string.IsNullOrEmpty(path) && sqlObj.tempPath != null &&
                (path.IndexOf(sqlObj.tempPath, StringComparison.InvariantCultureIgnoreCase) > -1 || path.IndexOf(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), StringComparison.InvariantCultureIgnoreCase) > -1)))
            {
                return true;
            }
            // Any file ending in ".tmp" also counts, whatever its folder.
            if (fil.EndsWith(".tmp", StringComparison.InvariantCultureIgnoreCase)) return true;

            return false;
        }



        /// <summary>
        /// Converts an integral value to the enum T. A non-enum T or a value that is not an
        /// integral type makes Enum.ToObject throw ArgumentException.
        /// </summary>
        public static T EnumGetObject<T>(object value)
        {
            return (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// Replaces every case-insensitive occurrence of formuletoreplace with replaceby. When
        /// endreplace is given, the first ')' after each match is replaced by it. ("dtoc(d1)",
        /// "dtoc(", "cast(convert(VARCHAR, ", ", 103)as char(10))") gives "cast(convert(VARCHAR,
        /// d1, 103)as char(10))".
        /// </summary>
        public static string ReplaceFormula(string myinitialstring, string formuletoreplace, string replaceby, string endreplace = "")
        {

            string result = myinitialstring;
            int pos = -1;
            int pos2 = -1;
            string strTtoAdd = "";
            int oldIndexof = -1;
            // Positions come from upper-cased copies, which assumes upper-casing keeps the string
            // length.
            pos2 = myinitialstring.ToUpper().IndexOf(formuletoreplace.ToUpper());
            oldIndexof = pos2;
            while (pos2 > -1)
            {
                // strTtoAdd is the text after the match. Only this tail is searched for the
                // closing ')'.
                strTtoAdd = result.Substring(pos2 + formuletoreplace.Length);
                if (!string.IsNullOrWhiteSpace(endreplace))
                {
                    // With endreplace given, a ')' must follow each match. Otherwise IndexOf
                    // returns -1 and Substring throws.
                    pos = strTtoAdd.IndexOf(")");
                    strTtoAdd = strTtoAdd.Substring(0, pos) + endreplace + strTtoAdd.Substring(pos + 1);
                }

                // The text before the match is kept as it is and joined to the replacement and the
                // adjusted tail.
                if (pos2 > 0) result = result.Substring(0, pos2) + replaceby + strTtoAdd;
                else
                    result = replaceby + strTtoAdd;
                // The search resumes at the old match position plus the replacement length, so the
                // inserted text is not searched again and "val(" replaced by "(" cannot loop.
                pos2 = result.ToUpper().IndexOf(formuletoreplace.ToUpper(), oldIndexof + replaceby.Length);
                oldIndexof = pos2;
            }
            return result;

        }

        /// <summary>
        /// Applies a fixed ordered list of text rewrites that turn DBF expression syntax into
        /// T-SQL. "type=.T. .and. .not. deleted()" becomes "type=.T. and .not. deleted()", then
        /// "type=.T. and isnull(wb_deleted,0) &lt;&gt; 1", and finally "type=1 and
        /// isnull(wb_deleted,0) &lt;&gt; 1".
        /// </summary>
        public static string DBFtoSQL(string DBFString)
        {
            // Order matters. Longer patterns such as ".not. deleted()" and "str(recno(),6)" must
            // run before the shorter ".not.", "deleted()" and "val(" rules, which would otherwise
            // split them.
            DBFString = ReplaceFormula(DBFString, "substr(", "SUBSTRING(");
            DBFString = ReplaceFormula(DBFString, ".or.", "OR");
            DBFString = ReplaceFormula(DBFString, ".and.", "and");
            DBFString = ReplaceFormula(DBFString, "dtoc(", "cast(convert(VARCHAR, ", ", 103)as char(10))");
            DBFString = ReplaceFormula(DBFString, "dtos(", "cast(convert(VARCHAR, ", ", 112)as char(8))");
            // The filter for non-deleted rows becomes a test of wb_deleted that treats NULL as not
            // deleted.
            DBFString = ReplaceFormula(DBFString, ".not. deleted()", "isnull(wb_deleted,0) <> 1");
            // The record-number forms map to a fixed-width CHAR cast of the WB_RECNO column.
            DBFString = ReplaceFormula(DBFString, "str(recno(),6)", "cast(WB_RECNO as char(6))");
            DBFString = ReplaceFormula(DBFString, "str(recno(),8)", "cast(WB_RECNO as char(8))");
            DBFString = ReplaceFormula(DBFString, "str(recno(),6,0)", "cast(WB_RECNO as char(6))");
            DBFString = ReplaceFormula(DBFString, "str(recno(),8,0)", "cast(WB_RECNO as char(8))");
            // Matching is case-insensitive, so "=.F." also handles "=.f.". Comparisons with
            // logical literals become comparisons with 0 and 1.
            DBFString = ReplaceFormula(DBFString, "=.F.", "=0");
            DBFString = ReplaceFormula(DBFString, "=.T.", "=1");
            DBFString = ReplaceFormula(DBFString, "str(val(docnumber), 8)", "right(space(8) + trim(docnumber), 8)");
            DBFString = ReplaceFormula(DBFString, "str(val(docnumber),8)", "right(space(8) + trim(docnumber), 8)");
            DBFString = ReplaceFormula(DBFString, ".not.", "not");
            DBFString = ReplaceFormula(DBFString, "<>true", "<>1");
            DBFString = ReplaceFormula(DBFString, "=true", "=1");
            DBFString = ReplaceFormula(DBFString, "<>false", "<>0");
            DBFString = ReplaceFormula(DBFString, "=false", "=0");
            DBFString = ReplaceFormula(DBFString, "=.f.", "=0");
            DBFString = ReplaceFormula(DBFString, "=.t.", "=1");
            DBFString = ReplaceFormula(DBFString, "str(val(hdocnum), 8)", "right(space(8) + trim(hdocnum), 8)");
            DBFString = ReplaceFormula(DBFString, "str(val(hdocnum),8)", "right(space(8) + trim(hdocnum),8)");
            DBFString = ReplaceFormula(DBFString, "= false", "=0");
            DBFString = ReplaceFormula(DBFString, "= true", "=1");
            DBFString = ReplaceFormula(DBFString, ".f.", "0");
            DBFString = ReplaceFormula(DBFString, ".t.", "1");
            DBFString = ReplaceFormula(DBFString, ".F.", "0");
            DBFString = ReplaceFormula(DBFString, ".T.", "1");
            // Runs after the str(val(...)) rules. Any remaining "val(" loses the function name and
            // keeps only its bracket.
            DBFString = ReplaceFormula(DBFString, "val(", "(");
            DBFString = ReplaceFormula(DBFString, "cast(order as", "cast([order] as");
            DBFString = ReplaceFormula(DBFString, "deleted()", "isnull(wb_deleted,0) = 1");
            // Cleans up one exact text that the earlier rules produce, removing the stray "1 " and
            // "=1" around the parenthesised matchno test.
            DBFString = ReplaceFormula(DBFString, @"1 (matchno is null or matchno = '')=1", "(matchno is null or matchno = '')");
            // A whole expression of just "select" becomes a test of the bracketed column named
            // select.
            if (DBFString == "select") DBFString = "[select] = 1";
            return DBFString;
        }

        /// <summary>
        /// Index expressions starting with "if" (any case) get an extra "i", so "if(" becomes
        /// "iif(" and ParseDBFSQL's iif handling applies.
        /// </summary>
        public static string ReplaceIndex(string indexExpr, SQLFields[] fields)
        {
            if (indexExpr.StartsWith("if", StringComparison.InvariantCultureIgnoreCase))
            {
                indexExpr = "i" + indexExpr;
            }
            return ReplaceIndex(indexExpr, fields.ToList());
        }

        /// <summary>
        /// Runs ParseDBFSQL and then DBFtoSQL, so the text rules act on what the token parser left.
        /// </summary>
        public static string ReplaceIndex(string Index, List<SQLFields> fields)
        {
            // ParseDBFSQL is called without a database, so an IN subquery inside an index
            // expression is rebuilt without field lookups.
            string res = ParseDBFSQL(Index, fields);
            res = DBFtoSQL(res);
            // One specific literal expression is replaced by a fixed rewritten form. The rewrite
            // uses isnull(wb_deleted,0), a bitwise '&' and nested iif calls returning 1 or 0.
            if (res.Contains(@"iif(deleted <> 1 and iif(dbktype='4',trim(comment)='pv' OR trim(comment)='totamortannuler' OR rate <> 0 OR dbkcode='reopen' , 1)"))
            {
                res = res.Replace(@"iif(deleted <> 1 and iif(dbktype='4',trim(comment)='pv' OR trim(comment)='totamortannuler' OR rate <> 0 OR dbkcode='reopen' , 1)", @"iif(isnull(wb_deleted,0) <> 1 & iif(dbktype='4',iif(trim(comment)='VALPV' OR trim(comment)='totamortannuler' OR rate <> 0 OR dbkcode='reopen',1,0) , 1)");
            }
            return res;

        }

        /// <summary>
        /// Finds the three arguments of the first parenthesised call from index onward and reports
        /// them as start and length pairs. "iif(a=1,'x','y')" from 0 gives condition (4,3), true
        /// clause (8,3) and false clause (12,3), and returns 16, just past the closing ')'.
        /// </summary>
        public static int ExtractIifClause(string expr, int index, ref int idxCondition, ref int conditionLength, ref int idxTrueClause, ref int trueClauseLength, ref int idxFalseClause, ref int falseClauseLength)
        {
            bool isFirst = true, isSecond = false, isThird = false;
            conditionLength = trueClauseLength = falseClauseLength = 0;
            // find the 3 clauses in the iif function
            int iBracketLvl = 0;
            // The loop stops once the false-clause length is set. index has then moved one past
            // the ')'.
            for (; index < expr.Length && falseClauseLength == 0; index++)
            {
                switch (expr[index])
                {
                    case '(':
                        // when we find the first ( this is the start of the f(clause1, clause2, clause3)
                        if (iBracketLvl == 0)
                        {
                            idxCondition = index + 1;
                        }
                        // Depth counts brackets so that commas and brackets inside nested calls
                        // are ignored.
                        iBracketLvl++;
                        break;
                    case ')':
                        iBracketLvl--;
                        if (iBracketLvl == 0)
                        {
                            // clasule3
                            if (isThird)
                                falseClauseLength = index - idxFalseClause;
                        }
                        break;
                    case ',':
                        //if iBracketLvl == 0 we need to find the "," of clause1
                        if (iBracketLvl == 1)
                        {
                            // The first comma at depth 1 ends the condition and the second ends
                            // the true clause. Later commas at depth 1 are ignored.
                            if (isFirst)
                            {
                                conditionLength = index - idxCondition;
                                idxTrueClause = index + 1;
                                isFirst = false;
                                isSecond = true;

                            }
                            else if (isSecond)
                            {
                                // len of c2 
                                trueClauseLength = index - idxTrueClause;
                                idxFalseClause = index + 1;
                                isSecond = false;
                                isThird = true;
                            }
                        }
                        break;
                }
            }

            // If the closing bracket was never met, the false clause runs to one character before
            // where the scan stopped.
            if (falseClauseLength == 0)
            {
                falseClauseLength = index - idxFalseClause - 1;
            }
            return index;
        }
        /// <summary>
        /// Transform DBF SQL  express to valid SQL epxression  used for old indexes
        /// </summary>
        /// <param name="expr"></param>
        /// <returns></returns>
        public static string ParseDBFSQL(string expr, SQLFields[] fields)
        {
            // Array convenience overload that calls the list version without a database, so an IN
            // subquery is rebuilt without field lookups.
            return ParseDBFSQL(expr, fields.ToList());
        }

        /// <summary>
        /// Translates a DBF-style expression or query into T-SQL in one left-to-right pass. Tokens
        /// are collected in word and split at the delimiters in chars. Known functions, logical
        /// words, literals and field names are emitted to ret in SQL form, and other text waits in
        /// extposition until ConvertDBFSQLExpression converts it.
        /// </summary>
        public static string ParseDBFSQL(string expr, List<SQLFields> fields, SqlDatabase db = null)
        {

            // Only all-lowercase and all-uppercase dotted forms are replaced here. Mixed case such
            // as ".And." is left for the cluster logic inside the loop.
            expr = expr.Replace(".and.", " AND ");
            expr = expr.Replace(".AND.", " AND ");
            expr = expr.Replace(".or.", " OR ");
            expr = expr.Replace(".OR.", " OR ");
            expr = expr.Replace(".not.", " NOT ");
            expr = expr.Replace(".NOT.", " NOT ");
            expr = expr.Replace(".t.", " 1 ");
            expr = expr.Replace(".T.", " 1 ");
            expr = expr.Replace(".f.", " 0 ");
            expr = expr.Replace(".F.", " 0 ");
            // "<>" is spaced first, so a later "#" also turns into a spaced " <> ".
            expr = expr.Replace("<>", " <> ");
            expr = expr.Replace("=TRUE", "=1");
            expr = expr.Replace("=FALSE", "=0");
            // "x # true" becomes "x  <>  true", with two spaces on each side, and the next line
            // turns that into "x <> 1".
            expr = expr.Replace("#", " <> ");
            expr = expr.Replace("  <>  true", " <> 1");
            expr = expr.Replace("  <>  false", " <> 0");
            // expCount numbers the aliases given to SUM and MAX results: EXPR, EXPR_1, EXPR_2 and
            // so on.
            int expCount = 0;
            // extposition holds raw text waiting to be converted, such as operators, plain words
            // and the delimiters after rewritten calls. It is flushed through
            // ConvertDBFSQLExpression, or through a recursive ParseDBFSQL, before the next
            // rewritten token is emitted, which keeps the output in source order.
            StringBuilder extposition = new StringBuilder();
            StringBuilder word = new StringBuilder();
            // A character from this set ends the current word. Dots are not included, so "a.code"
            // stays one token.
            char[] chars = new char[] { ' ', '(', ')', ',', '+', '"', '\'', '=', '#', '>', '<' };
            // nBrackekt is shared by every IndexEndOfBracket call and by the bracket counting in
            // the fallback branch. That helper scans relative to its current value.
            int nBrackekt = 0;
            StringBuilder ret = new StringBuilder();
            // inScales is true inside a single-quoted literal and inDoubleQuote inside a
            // double-quoted one. While either is set, spaces are kept in the literal.
            bool inScales = false;
            bool inDoubleQuote = false;
            bool addToCharClusters = false;
            // Only the SELECT, GROUP BY and ORDER BY flags are read, in the field branch. There a
            // field is only bracketed, while in other clauses it gets a typed conversion.
            bool processSQLQuery;
            processSQLQuery = false;
            bool processSQLQueryFrom;
            processSQLQueryFrom = false;
            bool processSQLQueryWhere;
            processSQLQueryWhere = false;
            bool processSQLQueryGroupBy;
            processSQLQueryGroupBy = false;
            bool processSQLQueryHaving;
            processSQLQueryHaving = false;
            bool processSQLQueryOrderBy;
            processSQLQueryOrderBy = false;
            int pos;
            for (int i = 0; i < expr.Length; i++)
            {
                addToCharClusters = false;
                // "alias->field" loses its alias: the word before "->" is discarded and the arrow
                // skipped, so "act->code" continues as "code".
                if ((expr[i] == '-' && i + 1 < expr.Length && expr[i + 1] == '>'))
                {
                    i++;
                    // remove the cluster
                    word.Clear();
                    continue;
                }

                //check for Characters.Fread(), some expr use that
                if ((expr[i] == '.' && i > 0) && !chars.Contains(expr[i - 1]) && !string.IsNullOrEmpty(word.ToString()))
                {
                    // Handles a dotted operator glued to a preceding word, such as "code.And.x",
                    // which the fixed-case Replace calls did not catch. The pending text and word
                    // are parsed recursively first, then the word restarts with "." and cluster
                    // mode is set.
                    var strExpr = expr.Substring(i);
                    if (strExpr.StartsWith(".and.", StringComparison.CurrentCultureIgnoreCase)
                        || strExpr.StartsWith(".or.", StringComparison.CurrentCultureIgnoreCase)
                        || strExpr.StartsWith(".not.", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (!addToCharClusters)
                        {
                            // Recursion here converts the operand before the operator is emitted,
                            // so the result keeps the order of the source.
                            ret.Append(ParseDBFSQL(extposition.ToString() + word.ToString(), fields, db));
                            word.Clear();
                            extposition.Clear();
                        }
                        word.Append(expr[i]);
                        i += 1;
                        addToCharClusters = true;
                    }
                }
                // A word that has grown into a dotted operator flushes the pending text, if no
                // literal is open, before the operator is matched below.
                if (word.ToString().StartsWith(".and.", StringComparison.CurrentCultureIgnoreCase)
                    || word.ToString().StartsWith(".or.", StringComparison.CurrentCultureIgnoreCase)
                    || word.ToString().StartsWith(".not.", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (!inDoubleQuote && !inScales)
                    {
                        ret.Append(ParseDBFSQL(extposition.ToString(), fields, null));
                        extposition.Clear();
                        addToCharClusters = true;
                    }
                }
                // A word ends at a delimiter, at the last character or in cluster mode. Other
                // characters simply extend the word in the final else branch.
                if (chars.Contains(expr[i]) || (i + 1 >= expr.Length) || addToCharClusters)
                {
                    // Spaces inside a literal are kept in the word instead of ending it.
                    if (expr[i] == ' ' && (inScales || inDoubleQuote))
                    {
                        word.Append(expr[i]);
                    }
                    else if (expr[i] == '"' && !inScales)
                    {
                        // On a closing double quote, the pending text is converted and the literal
                        // is emitted with single quotes, so "abc" becomes 'abc'.
                        if (inDoubleQuote)
                        {
                            ret.Append(ParseDBFSQL(extposition.ToString(), fields, null) + word?.ToString() + "'");
                            word.Clear();
                            extposition.Clear();
                        }
                        else
                        {
                            // On an opening quote, the current word moves to the pending text and
                            // a new word starts with a single quote.
                            extposition.Append(word);
                            word.Clear();
                            word.Append("'");
                        }
                        inDoubleQuote = !inDoubleQuote;
                    }
                    else if (expr[i] == '\'' && !inDoubleQuote)
                    {
                        // Single-quoted literals follow the same open and close pattern, and are
                        // ignored while inside a double-quoted literal.
                        if (inScales)
                        {
                            ret.Append(ParseDBFSQL(extposition.ToString(), fields, null) + word?.ToString() + "'");
                            word.Clear();
                            extposition.Clear();
                        }
                        else
                        {
                            extposition.Append(word);
                            word.Clear();
                            word.Append("'");
                        }
                        inScales = !inScales;
                    }
                    else
                    {
                        // very import ! !can't parse blindy only the expression must be parsed
                        if (!string.IsNullOrEmpty(extposition.ToString()))
                        {
                            // Pending raw text is converted before the current word is handled.
                            // Otherwise text written earlier could appear after output produced
                            // for this word.
                            ret.Append(ConvertDBFSQLExpression(extposition.ToString(), fields));
                            extposition.Clear();
                        }

                        // Both "and" and the leftover ".and." map to a logical AND.
                        if (word.ToString().Equals("and", StringComparison.CurrentCultureIgnoreCase) || word.ToString().Equals(".and.", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Before an iif the bitwise '&' is used instead, because iif results
                            // are 1 or 0 values rather than predicates.
                            if (expr.Substring(i).TrimStart().StartsWith("iif", StringComparison.CurrentCultureIgnoreCase))
                            {
                                ret.Append(" & ");
                            }
                            else
                            {
                                ret.Append(" AND ");
                            }
                            word.Clear();
                            // The delimiter that ended the word is carried into the pending text,
                            // except in cluster mode or when it is '('.
                            if (!addToCharClusters && i < expr.Length && expr[i] != '(')
                            {
                                extposition.Append(expr[i]);
                            }
                        }

                        // This is a separate if, but the word was cleared after an "and", so the
                        // two branches never both fire.
                        if (word.ToString().Equals("or", StringComparison.CurrentCultureIgnoreCase) || word.ToString().Equals(".or.", StringComparison.CurrentCultureIgnoreCase))
                        {
                            ret.Append(" OR ");
                            word.Clear();
                            if (!addToCharClusters && i < expr.Length && expr[i] != '(')
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("false", StringComparison.CurrentCultureIgnoreCase) || word.ToString().Equals(".f.", StringComparison.CurrentCultureIgnoreCase))
                        {
                            ret.Append(" 0 ");
                            word.Clear();
                            if (!addToCharClusters && i < expr.Length && expr[i] != '(')
                            {
                                extposition.Append(expr[i]);
                            }

                        }
                        else if (word.ToString().Equals("true", StringComparison.CurrentCultureIgnoreCase) || word.ToString().Equals(".t.", StringComparison.CurrentCultureIgnoreCase))
                        {
                            ret.Append(" 1 ");
                            word.Clear();
                            if (!addToCharClusters && i < expr.Length && expr[i] != '(')
                            {
                                extposition.Append(expr[i]);
                            }
                        }

                        else if (word.ToString().Equals("not", StringComparison.CurrentCultureIgnoreCase) || word.ToString().Equals(".not.", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // "not deleted()" becomes the non-deleted test in one piece. The scan
                            // skips to the closing ')' of deleted().
                            if (expr.Substring(i).TrimStart().StartsWith("deleted()", StringComparison.CurrentCultureIgnoreCase)
                                || expr.Substring(i).TrimStart().StartsWith("deleted ()", StringComparison.CurrentCultureIgnoreCase))
                            {
                                // NULL in wb_deleted counts as not deleted.
                                ret.Append("isnull(wb_deleted,0) <> 1");
                                word.Clear();
                                // Stops on the ')' itself. The loop's own increment then steps
                                // past it.
                                while (i < expr.Length)
                                {
                                    if (expr[i] == ')')
                                        break;
                                    i++;
                                }


                            }
                            else
                            {
                                ret.Append(" NOT ");
                                word.Clear();
                                if (!addToCharClusters && i < expr.Length && expr[i] != '(')
                                {
                                    extposition.Append(expr[i]);
                                }
                            }
                        }
                        else if (word.ToString().Equals("SELECT", StringComparison.CurrentCultureIgnoreCase) &&
                                 i + 1 < expr.Length && expr.Substring(i).Trim().First() != '=')
                        {
                            // A SELECT keyword, unless it is followed by '=' as in a column named
                            // select, switches to query mode. The keyword is copied and the clause
                            // flags are reset.
                            processSQLQuery = true;
                            processSQLQueryFrom = processSQLQueryWhere = processSQLQueryGroupBy = processSQLQueryHaving = processSQLQueryOrderBy = false;
                            ret.Append(word);
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("FROM", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // From here on, field names are typed-converted again until GROUP BY
                            // or ORDER BY.
                            processSQLQuery = false;
                            processSQLQueryFrom = true;
                            ret.Append(word);
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("WHERE", StringComparison.CurrentCultureIgnoreCase))
                        {
                            processSQLQueryFrom = false;
                            processSQLQueryWhere = true;
                            ret.Append(word);
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("GROUP", StringComparison.CurrentCultureIgnoreCase) && expr.Substring(i).StartsWith(" BY "))
                        {
                            // "GROUP BY" is emitted as one unit and the " by " that follows is
                            // skipped.
                            processSQLQueryFrom = false;
                            processSQLQueryWhere = false;
                            processSQLQueryGroupBy = true;
                            ret.Append(word?.ToString() + " BY ");
                            word.Clear();
                            i += 3; // len of " by "
                        }
                        else if (word.ToString().Equals("HAVING", StringComparison.CurrentCultureIgnoreCase))
                        {
                            processSQLQueryFrom = false;
                            processSQLQueryWhere = false;
                            processSQLQueryGroupBy = false;
                            processSQLQueryHaving = true;
                            ret.Append(word);
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("ORDER", StringComparison.CurrentCultureIgnoreCase) && expr.Substring(i).StartsWith(" BY "))
                        {
                            processSQLQueryFrom = false;
                            processSQLQueryWhere = false;
                            processSQLQueryGroupBy = false;
                            processSQLQueryHaving = false;
                            processSQLQueryOrderBy = true;
                            ret.Append(word?.ToString() + " BY ");
                            word.Clear();
                            i += 3; // len of " by "
                        }
                        else if (word.ToString().Equals("deleted", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // "deleted()" becomes a test that wb_deleted is 1. The '(' is skipped,
                            // while the ')' is left for later characters.
                            if (expr[i] == '(')
                            {
                                i += 1;
                                ret.Append("isnull(wb_deleted,0) = 1");
                                word.Clear();
                            }
                        }
                        else if (word.ToString().Equals(".not.deleted", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Handles the glued form ".not.deleted(" that cluster mode can build,
                            // emitting the NOT-deleted test.
                            if (expr[i] == '(')
                            {
                                i += 1;
                                ret.Append("isnull(wb_deleted,0) <> 1");
                                word.Clear();
                            }
                        }
                        else if (word.ToString().Equals("transform", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //find the next index if next index
                            pos = i + 1;
                            // For each function branch, pos is one past the delimiter and
                            // IndexEndOfBracket returns one past the matching ')'. Substring(pos,
                            // i - pos - 1) is then the inner text: for "upper(code)" with i at 5,
                            // pos is 6, i becomes 11 and the argument is "code".
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            var transform = TransformToSql(expr.Substring(pos, i - pos - 1), fields);
                            ret.Append(transform);
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("dtoc", StringComparison.CurrentCultureIgnoreCase))
                        {

                            // The delimiter must be the '(' itself, so "dtoc (x)" with a space
                            // would shift the argument by one.
                            pos = i + 1;
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            string exprConvert = expr.Substring(pos, i - pos - 1);
                            if (fields.Exists(x => x.fieldName.Equals(exprConvert, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                exprConvert = "[" + exprConvert + "]";
                            }
                            else
                            {
                                exprConvert = "(" + exprConvert + ")";
                            }
                            // dtoc becomes a dd/mm/yyyy string (style 103), or 10 spaces for NULL.
                            // A field argument is bracketed in the NULL test and any other
                            // argument is parenthesised, while the convert always brackets the raw
                            // text.
                            ret.Append($"iif({exprConvert} is null, space(10), convert(VARCHAR,[{expr.Substring(pos, i - pos - 1)}],103)) ");
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("dtos", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //find the next index if next index
                            pos = i + 1;
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            string exprConvert = expr.Substring(pos, i - pos - 1);
                            if (fields.Exists(x => x.fieldName.Equals(exprConvert, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                exprConvert = "[" + exprConvert + "]";
                            }
                            else
                            {
                                exprConvert = "(" + exprConvert + ")";
                            }
                            // dtos uses style 112 (yyyymmdd) and 8 spaces for NULL.
                            ret.Append($"iif({exprConvert} is null, space(8),convert(VARCHAR,[{expr.Substring(pos, i - pos - 1)}],112)) ");
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("CTOD", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // ctod converts with style 103. A field argument is bracketed, while a
                            // literal has its double quotes turned into single quotes.
                            var startBracket = i + 1;
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            if (fields.Exists(x => x.fieldName.Equals(expr.Substring(startBracket, i - startBracket - 1).ToString(), StringComparison.CurrentCultureIgnoreCase)))
                            {
                                ret.Append($"convert(DATETIME,[{expr.Substring(startBracket, i - startBracket - 1)}],103) ");
                            }
                            else
                            {
                                ret.Append($"convert(DATETIME,{expr.Substring(startBracket, i - startBracket - 1).Replace('"', '\'')},103) ");
                            }

                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("str", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //find the next index if next index
                            pos = i + 1;
                            // The arguments of str() are split at top-level commas by
                            // ExtractParam.
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            var strparam = ExtractParam(expr.Substring(pos, i - pos - 1));
                            // this a case str(recno(),8)
                            if (strparam[0].Equals("recno()", StringComparison.CurrentCultureIgnoreCase)
                               || strparam[0].Equals("recno ()", StringComparison.CurrentCultureIgnoreCase)
                              )
                            {
                                // str(recno(),n) becomes STR over the WB_RECNO column with n
                                // characters and no decimals.
                                ret.Append($"STR([WB_RECNO],{strparam[1]},0)");
                            }
                            else
                            {
                                // In the general case the first argument is translated recursively
                                // before it is wrapped.
                                var expresulttostr = ParseDBFSQL(strparam[0], fields);
                                string lenToValid = "1";
                                string decToValid = "0";
                                if (strparam.Length > 1)
                                {
                                    lenToValid = strparam[1];
                                    decToValid = strparam.Length > 2 ? strparam[2] : "0";
                                }
                                else
                                {
                                    // With only one argument, length and decimals come from a
                                    // field whose name equals the translated argument. Without
                                    // such a field they stay at 1 and 0.
                                    var fieldDef = fields.FirstOrDefault(x => x.fieldName.Equals(expresulttostr, StringComparison.InvariantCultureIgnoreCase));
                                    if (fieldDef != null)
                                    {
                                        lenToValid = fieldDef.fieldLength.ToString();
                                        decToValid = fieldDef.fieldDecimal.ToString();

                                    }
                                }
                                // The result is right-aligned to exactly len characters.
                                // str(amount,10,2) gives
                                // RIGHT(SPACE(10)+TRIM(STR(<amount>,10,2)),10).
                                ret.Append($"RIGHT(SPACE({ lenToValid})+TRIM(STR({expresulttostr},{ lenToValid},{ decToValid })),{ lenToValid})");
                            }
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("sum", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //find the next index if next index
                            pos = i + 1;
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            // The argument is translated recursively before it goes into SUM.
                            string exprConvert = ParseDBFSQL(expr.Substring(pos, i - pos - 1), fields);
                            ret.Append("SUM(" + exprConvert + ")");
                            if (expr.Substring(i).Trim().StartsWith(",", StringComparison.InvariantCultureIgnoreCase) ||
                                expr.Substring(i).Trim().StartsWith("FROM ", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (exprConvert != "*")
                                {
                                    // An alias is added only when the call is followed by ',' or
                                    // FROM, that is, when it is a select-list item. "*" gets none.
                                    ret.Append(" AS EXPR" + (expCount > 0 ? "_" + expCount.ToString() : ""));
                                    expCount++;
                                }
                            }

                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("upper", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //find the next index if next index
                            pos = i + 1;
                            // upper, lcase and dayofmonth map to UPPER, LOWER and DAY over their
                            // translated argument.
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            string exprConvert = expr.Substring(pos, i - pos - 1);
                            exprConvert = ParseDBFSQL(exprConvert, fields);
                            ret.Append($"UPPER({exprConvert})");
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("lcase", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //find the next index if next index
                            pos = i + 1;
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            string exprConvert = expr.Substring(pos, i - pos - 1);
                            exprConvert = ParseDBFSQL(exprConvert, fields);
                            ret.Append($"LOWER({exprConvert})");
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("dayofmonth", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //find the next index if next index
                            pos = i + 1;
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            string exprConvert = expr.Substring(pos, i - pos - 1);
                            exprConvert = ParseDBFSQL(exprConvert, fields);
                            ret.Append($"DAY({exprConvert})");
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("in", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // For "x in (1,2)" the word ends at the space, pos lands on '(', and
                            // inVal keeps both brackets: "(1,2)".
                            pos = i + 1;
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            var inVal = expr.Substring(pos, i - pos);
                            // can be an sql select query
                            if (inVal.IndexOf("select ", StringComparison.InvariantCultureIgnoreCase) > 0 && inVal.IndexOf(" from ", StringComparison.InvariantCultureIgnoreCase) > 0)
                            {
                                // For a subquery the outer brackets are removed and the query is
                                // rebuilt by GetCleanQuery with this call's database, then wrapped
                                // again.
                                inVal = inVal.Substring(1, inVal.Length - 2);
                                var strQuery = GetCleanQuery(inVal, db);
                                ret.Append($" IN ({strQuery})");

                            }
                            else
                            {
                                // A plain value list is copied unchanged.
                                ret.Append(" IN " + inVal);
                            }


                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("max", StringComparison.InvariantCultureIgnoreCase))
                        {
                            //find the next index if next index
                            pos = i + 1;
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            // MAX gets the same EXPR numbering as SUM, and a trailing space is
                            // added.
                            string exprMAX = expr.Substring(pos, i - pos - 1);

                            exprMAX = ParseDBFSQL(exprMAX, fields);
                            var alias = string.Empty;
                            // Unlike the other function branches, this one does not carry the
                            // character at i into the pending text.
                            if (expr.Substring(i).Trim().StartsWith(",") || expr.Substring(i).Trim().StartsWith("FROM ", StringComparison.InvariantCultureIgnoreCase))
                            {
                                alias = " AS EXPR" + (expCount > 0 ? "_" + expCount.ToString() : "");
                                expCount++;
                            }
                            word.Clear();
                            ret.Append($"MAX({exprMAX}){alias} ");
                        }
                        else if (word.ToString().Equals("convert", StringComparison.InvariantCultureIgnoreCase))
                        {
                            //find the next index if next index
                            pos = i + 1;
                            // "convert(expr, SQL_type)" is split at the last comma into the
                            // expression and the type.
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            string strFunctOrField = expr.Substring(pos, i - pos - 1);
                            int indexConv = strFunctOrField.LastIndexOf(',');
                            string strTypeConv = strFunctOrField.Substring(indexConv + 1, strFunctOrField.Length - indexConv - 1).Trim();
                            string sqlfunc = strFunctOrField.Substring(0, indexConv).Trim();
                            // try  to find the field inside the fields;
                            var field = fields.FirstOrDefault(x => x.fieldName.Equals(sqlfunc, StringComparison.InvariantCultureIgnoreCase));

                            // A non-field expression is translated. The translation replaces it
                            // only when it contains '(', otherwise the raw text is kept.
                            if (field == null)
                            {
                                string func = ParseDBFSQL(sqlfunc, fields);
                                if (func.Contains('('))
                                {

                                    sqlfunc = func;
                                    var iStartFunc = sqlfunc.IndexOf('(') + 1;
                                    var iEndFunc = sqlfunc.LastIndexOf(')');
                                    if (iEndFunc == -1)
                                    {
                                        func = sqlfunc.Substring(iStartFunc);
                                    }
                                    else
                                    {
                                        func = sqlfunc.Substring(iStartFunc, iEndFunc - iStartFunc);
                                    }

                                }

                            }
                            // not a function
                            else if (!sqlfunc.Contains('.')) //MSO. tables
                            {
                                // A known field without a dot is bracketed, while a dotted name is
                                // kept as written.
                                sqlfunc = "[" + sqlfunc + "]";
                            }

                            // SQL_NUMERIC becomes NUMERIC(fieldLength,fieldDecimal) for a field,
                            // otherwise NUMERIC(38,6). Other types lose the "SQL_" prefix, so
                            // SQL_VARCHAR becomes VARCHAR.
                            if (strTypeConv.ToUpper() == "SQL_NUMERIC")
                            {
                                if (field == null)
                                    strTypeConv = "NUMERIC(38,6)";
                                else
                                    strTypeConv = $"NUMERIC({field.fieldLength},{field.fieldDecimal})";
                            }
                            else strTypeConv = strTypeConv.Replace("SQL_", "");
                            // "convert(amount, SQL_NUMERIC)" with amount of length 15 and 2
                            // decimals yields "CONVERT(NUMERIC(15,2),[amount]) ".
                            word.Clear();
                            ret.Append($"CONVERT({strTypeConv},{sqlfunc}) ");
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("val", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //find the next index if next index

                            pos = i + 1;
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            string exprConvert = expr.Substring(pos, i - pos - 1);
                            exprConvert = ParseDBFSQL(exprConvert, fields);
                            // val() becomes a FLOAT cast that gives 0.00 instead of failing on
                            // text that is not a number.
                            ret.Append("ISNULL(try_cast(" + exprConvert + " AS FLOAT),0.00)");
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("at", StringComparison.CurrentCultureIgnoreCase) || word.ToString().Equals("locate", StringComparison.CurrentCultureIgnoreCase))
                        {

                            //find the next index if next index
                            pos = i + 1;
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            string exprConvert = expr.Substring(pos, i - pos - 1);
                            exprConvert = ParseDBFSQL(exprConvert, fields);
                            // at() and locate() become CHARINDEX with the arguments kept in the
                            // same order.
                            ret.Append($"CHARINDEX({exprConvert})");
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("position", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //find the next index if next index
                            pos = i + 1;
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            // "position(a IN b)" becomes CHARINDEX(a , b) by turning " IN " into a
                            // comma.
                            string exprConvert = expr.Substring(pos, i - pos - 1).Replace(" IN ", " , ");
                            exprConvert = ParseDBFSQL(exprConvert, fields);
                            ret.Append($"CHARINDEX({exprConvert}) ");
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (word.ToString().Equals("empty", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //find the next index if next index
                            pos = i + 1;
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            string exprConvert = expr.Substring(pos, i - pos - 1);
                            // empty(x) tests for NULL or an empty string. ISNULL(x,'') turns NULL
                            // into ''.
                            string empty = "(ISNULL(" + exprConvert + ",'')='') ";

                            // An "=" after empty(...) is consumed together with its value. A false
                            // value negates the test.
                            if (i < expr.Length && expr.Substring(i).TrimStart().StartsWith("="))
                            {
                                var ind = expr.IndexOf('=', i);
                                i = ind + 1;
                                // Scans from the '=' to a 0 or 1 digit, or until the text read
                                // forms true, false, .t. or .f.
                                while (i < expr.Length)
                                {
                                    if (expr[i] == '0' || expr[i] == '1')
                                        break;
                                    if (expr.Substring(ind + 1, i - ind).TrimStart().Equals("true", StringComparison.InvariantCultureIgnoreCase))
                                        break;
                                    if (expr.Substring(ind + 1, i - ind).TrimStart().Equals("false", StringComparison.InvariantCultureIgnoreCase))
                                        break;
                                    if (expr.Substring(ind + 1, i - ind).TrimStart().Equals(".t.", StringComparison.InvariantCultureIgnoreCase))
                                        break;
                                    if (expr.Substring(ind + 1, i - ind).TrimStart().Equals(".f.", StringComparison.InvariantCultureIgnoreCase))
                                        break;
                                    i++;
                                }
                                // With no match before the end, the value is the rest of the
                                // expression.
                                var val = i >= expr.Length ? expr.Substring(ind + 1).Trim() : expr.Substring(ind + 1, i - ind).Trim();
                                if (val.Equals(".f.", StringComparison.CurrentCultureIgnoreCase) || val.Equals("0") || val.Equals("false", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // "empty(code)=.f." reaches this point as "empty(code)= 0 ",
                                    // because .f. was replaced earlier. It becomes " NOT
                                    // (ISNULL(code,'')='') ".
                                    empty = " NOT " + empty;
                                }
                                // Steps past the value so that it is not emitted again.
                                i += 1;
                            }
                            ret.Append(empty);
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else if (fields.Exists(x => x.fieldName.Equals(word.ToString(), StringComparison.CurrentCultureIgnoreCase)))
                        {
                            // A word matching a known field (case-insensitive) is emitted in SQL
                            // form according to the clause and the field type.
                            string expression = word.ToString();
                            // find the current data field  associated to this current field
                            if (processSQLQuery || processSQLQueryGroupBy || processSQLQueryOrderBy)
                            {
                                // In SELECT, GROUP BY and ORDER BY the field keeps its plain name
                                // (bracketed unless dotted), followed by its delimiter.
                                if (expression.Contains('.'))
                                {
                                    ret.Append($"{expression}{expr[i]}");
                                }
                                else
                                {
                                    ret.Append($"[{expression}]{expr[i]}");
                                }
                                word.Clear();
                            }
                            else
                            {
                                // In other clauses the field's type decides how it is wrapped.
                                var fieldDef = fields.First(x => x.fieldName.Equals(expression, StringComparison.CurrentCultureIgnoreCase));
                                if (!fieldDef.fieldName.Contains('.'))
                                {
                                    expression = "[" + expression + "]";
                                }
                                switch (fieldDef.fieldType)
                                {
                                    case "String":
                                        {
                                            // String fields are cast to a fixed-length char of
                                            // their defined length, to match DBF padded
                                            // comparison.
                                            ret.Append($" CONVERT([char]({fieldDef.fieldLength}),{expression})");
                                        }
                                        break;
                                    case "Boolean":
                                        // if the next char is an =, add .f.
                                        ret.Append($" isnull({expression},0)");
                                        // A Boolean field standing alone becomes a test for 1.
                                        // When a comparison follows, the comparison supplies the
                                        // right-hand side.
                                        if (expr.Substring(i).TrimStart().StartsWith("=") || expr.Substring(i).TrimStart().StartsWith("!=") || expr.Substring(i).TrimStart().StartsWith("<>"))
                                        {
                                        }
                                        else
                                        {
                                            ret.Append("=1");
                                        }
                                        break;
                                    case "DateTime":
                                        // NULL dates are replaced with the lowest SQL datetime
                                        // value, so that comparisons never meet NULL.
                                        ret.Append($" isnull({expression},convert(DATETIME,'01/01/1753',103))");
                                        // A comparison or BETWEEN after a date field makes a
                                        // nearby quoted literal be converted to DATETIME.
                                        bool isBetweenClause = expr.Substring(i).TrimStart().StartsWith("BETWEEN", StringComparison.InvariantCultureIgnoreCase);
                                        if (expr.Substring(i).TrimStart().StartsWith("=") || expr.Substring(i).TrimStart().StartsWith("!=") || expr.Substring(i).TrimStart().StartsWith("<>") || expr.Substring(i).TrimStart().StartsWith(">=") ||
                                                expr.Substring(i).TrimStart().StartsWith("<=") || expr.Substring(i).TrimStart().StartsWith("<") || expr.Substring(i).TrimStart().StartsWith(">") || isBetweenClause)
                                        {
                                            // The nearer of the first single and double quote
                                            // after i decides which quote character delimits the
                                            // literal.
                                            int startParam = expr.IndexOf('\'', i);
                                            int endDoubleQuote = expr.IndexOf('"', i);
                                            if (endDoubleQuote != -1 || startParam != -1)
                                            {
                                                char strQuote = '"';
                                                if ((startParam < endDoubleQuote && startParam != -1) || endDoubleQuote == -1) strQuote = '\'';

                                                var indexStartParam = expr.IndexOf(strQuote, i);

                                                //found a value where convert is need
                                                var isReallyAParam = expr.Substring(indexStartParam).TrimStart().StartsWith(strQuote.ToString());
                                                // A quoted value counts only if it starts within 5
                                                // characters of the field, or 10 for BETWEEN.
                                                // Otherwise it belongs to something later.
                                                if (isReallyAParam && indexStartParam - i <= (isBetweenClause ? 10 : 5))
                                                {
                                                    // The literal and the text in front of it (the
                                                    // operator) are emitted, and i jumps past the
                                                    // closing quote.
                                                    var indexEndParam = expr.IndexOf(strQuote, indexStartParam + 1) + 1;
                                                    //convert parmamter to SQL
                                                    var param = expr.Substring(indexStartParam, indexEndParam - indexStartParam).Trim();
                                                    // The conversion style follows the literal's layout
                                                    // through GetSqlDateFormat: 103 or 111.
                                                    int nformat = GetSqlDateFormat(param);
                                                    ret.Append(expr.Substring(i, indexStartParam - i) + $"convert(DATETIME,{param},{nformat}) ");
                                                    i = indexEndParam;
                                                }
                                                else
                                                {
                                                    // A BETWEEN whose first bound is not a plain literal
                                                    // is translated recursively up to " and ".
                                                    if (isBetweenClause)
                                                    {
                                                        var newidx = expr.IndexOf(" and ", i, StringComparison.InvariantCultureIgnoreCase) + 1;
                                                        // use this function to parse the content
                                                        ret.Append(expr.Substring(i, indexStartParam - i) + ParseDBFSQL(expr.Substring(indexStartParam, newidx - indexStartParam).Trim(), fields));
                                                        i = newidx;
                                                    }
                                                }
                                            }
                                            else if (isBetweenClause)
                                            {
                                                // use this function to parse the content
                                                var newidx = expr.IndexOf(" and ", i, StringComparison.InvariantCultureIgnoreCase) + 1;
                                                // Same when there is no quote at all: the first
                                                // bound runs up to the next " and ".
                                                ret.Append(ParseDBFSQL(expr.Substring(i, newidx - i).Trim(), fields));
                                                i = newidx;
                                            }
                                            // process theother part of the hcain BETWEEN
                                            if (isBetweenClause)
                                            {
                                                //sample
                                                // transreportInByPU BETWEEN01and01or(transreportInByPU BETWEEN01and01 and docnumber >= "010624" and docnumber <= "010624") chktr_ba.PRG
                                                // TransreportOutByPU BETWEEN01and28chktr_ba.PRG
                                                var indexAnd = expr.IndexOf(" and ", i, StringComparison.InvariantCultureIgnoreCase);
                                                startParam = expr.IndexOf('\'', i);
                                                endDoubleQuote = expr.IndexOf('"', i);
                                                if (endDoubleQuote == -1 && startParam == -1)
                                                {
                                                    break;
                                                }

                                                char strQuote = '"';
                                                if ((startParam < endDoubleQuote && startParam != -1) || endDoubleQuote == -1) strQuote = '\'';

                                                var indexStartParam = expr.IndexOf(strQuote, i);

                                                //found a value where convert is need
                                                var isReallyAParam = expr.Substring(indexStartParam).TrimStart().StartsWith(strQuote.ToString());
                                                if (!isReallyAParam || indexStartParam - i > (isBetweenClause ? 10 : 5))
                                                {
                                                    break;
                                                }
                                                var indexEndParam = expr.IndexOf(strQuote, indexStartParam + 1) + 1;
                                                //convert parmamter to SQL
                                                var param = expr.Substring(indexStartParam, indexEndParam - indexStartParam).Trim();
                                                // The second bound of BETWEEN is always converted
                                                // with style 103, not through GetSqlDateFormat.
                                                ret.Append(expr.Substring(i, indexStartParam - i) + "convert(DATETIME," + param + ",103) ");
                                                i = indexEndParam;
                                            }
                                        }
                                        break;
                                    default:
                                        // Other field types are emitted as the name only,
                                        // bracketed unless dotted.
                                        ret.Append($" {expression}");
                                        break;
                                }
                                word.Clear();
                                if (i < expr.Length)
                                {
                                    // A '#' that survived preprocessing is written as "<>".
                                    if (expr[i] == '#')
                                    {
                                        extposition.Append("<>");
                                    }
                                    else
                                    {
                                        extposition.Append(expr[i]);
                                    }
                                }

                            }


                        }
                        else if (word.ToString().Equals("iif", StringComparison.CurrentCultureIgnoreCase)
                          || word.ToString().Equals("if", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //find the next index if next index
                            var start = i - word.Length;
                            // The whole iif(...) text, from the start of the keyword to just past
                            // its ')', goes to ConvertDBFSQLIIF.
                            i = IndexEndOfBracket(expr, i, ref nBrackekt);
                            // ConvertDBFSQLIIF translates each of the three clauses recursively,
                            // so nested iif calls are handled at every depth.
                            ret.Append(ConvertDBFSQLIIF(expr.Substring(start, i - start), fields));
                            extposition.Clear();
                            word.Clear();
                            if (i < expr.Length)
                            {
                                extposition.Append(expr[i]);
                            }
                        }
                        else
                        {
                            // Bracket depth is kept current so that later IndexEndOfBracket calls
                            // match brackets correctly.
                            if (expr[i] == '(') nBrackekt++;
                            else if (expr[i] == ')') nBrackekt--;
                            // In cluster mode a non-delimiter keeps building the dotted word.
                            // Otherwise the word and its delimiter go to the pending text.
                            if (addToCharClusters && !chars.Contains(expr[i]))
                            {
                                word.Append(expr[i]);
                            }
                            else
                            {
                                extposition.Append(word.ToString() + expr[i]);
                                word.Clear();
                            }
                        }
                    }
                }
                else
                {
                    // to keep sql string escape
                    if (expr[i] == '"')
                        word.Append('\'');
                    else
                        word.Append(expr[i]);
                }

            }

            // Text still pending at the end is converted by ConvertDBFSQLExpression and appended.
            return ret.ToString() + (string.IsNullOrEmpty(extposition.ToString()) ? "" : ConvertDBFSQLExpression(extposition.ToString(), fields));

        }

        //find the format for which converto to SQL
        //dateValue can be enclosed by single or double quotes
        //returns 103 if dat format is dd/mm/yyyy
        //returns 111 if dat format is yyyy/mm/dd
        public static int GetSqlDateFormat(string dateValue)
        {
            // Surrounding quotes of either kind are stripped before the layout is checked.
            if (dateValue.StartsWith("\"") || dateValue.StartsWith("'"))
            {
                dateValue = dateValue.Substring(1, dateValue.Length - 2);
            }
            // Only the first '-' and the first '/' matter. A separator after position 2 means a
            // four-digit year comes first: "yyyy-mm-dd" has it at 4 and gives 111, while
            // "dd/mm/yyyy" has it at 2 and gives 103.
            if (dateValue.IndexOf('-') > 2 || dateValue.IndexOf('/') > 2)
                return 111; // yyyy/mm/dd

            return 103; // dd/mm/yyyy
        }

        /// <summary>
        /// Find the tx to conver the transform SQL function
        /// </summary>
        /// <param name="tParams"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        private static string TransformToSql(string tParams, List<SQLFields> fields)
        {
            // Splits transform(expr, format) at top-level commas into the expression and the
            // format. Commas at depth 0 are dropped.
            StringBuilder[] sbParams = new StringBuilder[2] { new StringBuilder(), new StringBuilder() };
            int idx = 0;
            int nIncBracket = 0;
            for (int i = 0; i < tParams.Length; i++)
            {
                if (tParams[i] == '(') nIncBracket++;
                else if (tParams[i] == ')') nIncBracket--;
                else if (tParams[i] == ',' && nIncBracket == 0)
                {
                    idx = 1;
                    continue;
                }
                sbParams[idx].Append(tParams[i]);
            }

            // A missing format gives an empty string, which returns the translated expression as a
            // varchar.
            return TransformToSql(sbParams[0].ToString(), sbParams[1].ToString(), fields);
        }

        /// <summary>
        /// Convert a transform expression to SQL
        /// </summary>
        /// <param name="tExpr"></param>
        /// <param name="tFormat"></param>
        /// <returns></returns>
        private static string TransformToSql(string tExpr, string tFormat, List<SQLFields> fields)
        {
            // The expression is always translated first. The format decides how it is wrapped, and
            // every path except "@R" ends in a varchar cast.
            string ret = "";
            tExpr = ParseDBFSQL(tExpr, fields);
            if (string.IsNullOrEmpty(tFormat))
            {
                ret = tExpr;
            }
            else
            {
                // Undoes the spacing that ParseDBFSQL's preprocessing put around "#" before the
                // format is read.
                var format = tFormat.Replace(" <> ", "#");
                if (format.StartsWith("\"") || format.StartsWith("'"))
                {
                    format = format.Substring(1, format.Length - 2);
                }
                // custom format
                if (!format.StartsWith("@"))
                {
                    // A format without '@' is handed to FORMAT as a .NET format string, such as
                    // FORMAT(x,'00000').
                    ret = $"FORMAT({tExpr},'{format}')";
                }
                else
                {
                    // Picture functions are identified by their first two characters only.
                    // Branches with an empty body leave the expression unchanged apart from the
                    // final cast.
                    var prefixFormat = format.Substring(0, 2);
                    format = format.Substring(2);
                    ret = tExpr;

                    // character fields do not have any picture characters other than @! which sets all alphabetic characters to uppercase.
                    if (prefixFormat.Equals("@A", StringComparison.InvariantCultureIgnoreCase) ||
                        prefixFormat.Equals("@B", StringComparison.InvariantCultureIgnoreCase) || // for logic expression mean nothing to do with value
                        prefixFormat.Equals("@D", StringComparison.InvariantCultureIgnoreCase) ||    // mmodify cursor setting to set date format on insert
                        prefixFormat.Equals("@E", StringComparison.InvariantCultureIgnoreCase) ||    // mmodify cursor setting to set date format on insert
                        prefixFormat.Equals("@J", StringComparison.InvariantCultureIgnoreCase) ||    // mmodify cursor setting to set date format on insert
                        prefixFormat.Equals("@K", StringComparison.InvariantCultureIgnoreCase) || // If a parameter includes this function at the beginning, all subsequent ranges are entered in a scrollable field.
                        prefixFormat.Equals("@L", StringComparison.InvariantCultureIgnoreCase)) // for logic expression mean nothing to do with value
                    {

                    }
                    else if (prefixFormat.Equals("@R", StringComparison.InvariantCultureIgnoreCase))
                    {// padding for right
                        // "@R 99999.99" leaves " 99999.99" after the prefix (9 characters), so len
                        // is 8 and dec is 2 (".99" minus the dot), giving STR(x,8,2).
                        var idxDec = format.IndexOf('.');
                        var len = format.Length - 1;
                        var dec = idxDec < 0 ? 0 : format.Substring(idxDec).Length - 1;
                        return $"STR({tExpr},{len},{dec})";
                    }
                    else if (prefixFormat.Equals("@T", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // right padding
                    }
                    else if (prefixFormat.Equals("@YS", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // check box
                    }
                    else if (prefixFormat.Equals("@YL", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // radio button
                    }
                    else if (prefixFormat.Equals("@Z", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Use this function to display zero as a blank.Only the text columns in the SELECT command
                    }
                    else if (prefixFormat.Equals("@!", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // all letterx are converted to upper case
                    }
                    else if (prefixFormat.Equals("@^", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Right-align numeric input in the field.Surround the answer with brackets instead of using a negative sign.
                    }
                    else if (prefixFormat.Equals("@$", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // display the item as a currency denominator and to align numeric input.Numbers are right-justified within the allocated space for the expression.If fixed decimal digits are specified, only that number of significant decimal digits are displayed.An input character that results in an overflow makes the field beep.For Visual FoxPro procedural language, the caret corresponds to the CARET constant defined in FOXPRO.H.
                    }

                }
            }
            // The final cast uses varchar with no length, which SQL Server treats as 30 characters
            // in CAST.
            return "CAST( " + ret + " as varchar)";
        }

        /// <summary>
        /// Splits function arguments at commas outside brackets, without trimming. "recno(),8"
        /// gives ["recno()","8"] and "a, b" gives ["a"," b"].
        /// </summary>
        internal static string[] ExtractParam(string exprParam)
        {
            List<string> ret = new List<string>();
            StringBuilder stringBuilder = new StringBuilder();
            var nBracket = 0;
            for (int i = 0; i < exprParam.Length; i++)
            {
                if (exprParam[i] == '(')
                {
                    nBracket++;
                    stringBuilder.Append(exprParam[i]);
                }
                else if (exprParam[i] == ')')
                {
                    nBracket--;
                    stringBuilder.Append(exprParam[i]);
                }
                else if (exprParam[i] == ',' && nBracket == 0)
                {
                    ret.Add(stringBuilder.ToString());
                    stringBuilder.Clear();
                }
                else
                {
                    stringBuilder.Append(exprParam[i]);
                }
            }

            // An empty trailing argument is not added, so "a," yields just ["a"].
            if (stringBuilder.Length > 0)
            {
                ret.Add(stringBuilder.ToString());
            }
            return ret.ToArray();

        }
        /// <summary>
        /// Return the end of the begin brackets
        /// </summary>
        /// <param name="expr"></param>
        /// <param name="i"></param>
        /// <param name="bracketLevel"></param>
        private static int IndexEndOfBracket(string expr, int i, ref int bracketLevel)
        {
            // if there some SQL space before the expr remove them
            while (expr[i] == ' ')
            {
                i++;
            }
            // find the next bracket from there
            if (expr[i] == '(')
            {
                // Called with i on a '(' or on spaces before it. The bracket raises the shared
                // level, so the loop starts with one level to close.
                bracketLevel++;
                i++;
            }

            // The scan stops as soon as the level falls below its value on entry. With a balanced
            // argument list that is just past the matching ')', and bracketLevel ends where it
            // started.
            for (int levelBracket = bracketLevel - 1; i < expr.Length && levelBracket < bracketLevel; i++)
            {
                if (expr[i] == '(')
                {
                    bracketLevel++;
                }
                else if (expr[i] == ')')
                {
                    bracketLevel--;
                }
            }

            // i may equal expr.Length if the bracket never closes. Callers then take the rest of
            // the text as the argument.
            return i;
        }

        /// <summary>
        /// Convert old  DBK index calculation (iif clause) to SQL
        /// </summary>
        /// <param name="iifexpr"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static string ConvertDBFSQLIIF(string iifexpr, List<SQLFields> fields)
        {
            // c1 iif something true that giving some value or
            // c2 value
            // c3 value
            int nc, idxCondition, ilenCondition, nl, ilenC2, np, ilenC3;
            nl = ilenC2 = np = ilenC3 = nc = idxCondition = ilenCondition = 0;
            // Positions are found on the raw text starting at 0, so iifexpr must begin with the
            // call itself ("iif(" or "if(").
            ExtractIifClause(iifexpr, nc, ref idxCondition, ref ilenCondition, ref nl, ref ilenC2, ref np, ref ilenC3);

            // convert to SQL

            var c1Cond = iifexpr.Substring(idxCondition, ilenCondition);
            string c2Expr;
            var c3Expr = iifexpr.Substring(np, ilenC3);
            c2Expr = iifexpr.Substring(nl, ilenC2);
            c1Cond = ParseDBFSQL(c1Cond, fields);
            c2Expr = ParseDBFSQL(c2Expr, fields);
            // A true or false clause that turned into a logical expression is wrapped as
            // iif(...,1,0), so each branch yields a value rather than a predicate.
            if (c2Expr.Contains(" OR ") || c2Expr.Contains(" AND "))
            {
                if (!c2Expr.Contains("iif("))
                    c2Expr = "iif(" + c2Expr + ",1,0)";
            }

            c3Expr = ParseDBFSQL(c3Expr, fields);
            if (c3Expr.Contains(" OR ") || c3Expr.Contains(" AND "))
            {
                if (!c3Expr.Contains("iif("))
                    c3Expr = "iif(" + c3Expr + ",1,0)";
            }
            // The result always uses the three-argument iif form, whatever the original keyword
            // was.
            return "iif(" + c1Cond + "," + c2Expr + "," + c3Expr + ")";

        }

        /// <summary>
        /// Lower-cases the whole condition, including string literals, then applies the deleted()
        /// rewrites, the empty() rewrite, the DBFtoSQL rules, the bare isinby forms and the at( to
        /// charindex( rewrite.
        /// </summary>
        public static string ConvertDBFSQLCondition(string iifcondition)
        {
            // The isinby rules run after DBFtoSQL has turned "=.t." into "=1". They therefore only
            // meet text that DBFtoSQL left untouched.
            return DBFtoSQL(ReplaceEmptyDBFToSQL(iifcondition.ToLower().Replace(".not. deleted()", "(isnull(wb_deleted,0)<>1)").Replace(".not.deleted()", "(isnull(wb_deleted,0)<>1)")).Replace("isinby2=.t.", "isinby2").Replace("isinby1=.t.", "isinby1")).Replace("(at(", "(charindex(").Replace(" at(", " charindex(");


        }

        /// <summary>
        /// Rewrites each "empty(x)" into a NULL-or-empty test. "empty(code)" becomes " (code is
        /// null or code = '')", and "empty(code)=.f." becomes "NOT (code is null or code = '')".
        /// The search is case-sensitive, so callers lower-case the text first.
        /// </summary>
        public static string ReplaceEmptyDBFToSQL(string inputString)
        {
            string newString = "";
            string operatorToAdd = "";
            int emptyF;
            int closeEmptyFunc;
            string extractTable;
            newString = inputString;
            // The loop continues until no "empty(" is left. Each pass rewrites the first
            // occurrence from the beginning of the string.
            closeEmptyFunc = newString.IndexOf("empty(");
            while (closeEmptyFunc > -1)
            {
                // The argument runs to the first ')', so a nested call inside empty() is cut at
                // its own bracket.
                emptyF = newString.IndexOf(")", closeEmptyFunc);
                var newStringtoAdd = newString.Substring(0, closeEmptyFunc);
                extractTable = newString.Substring(closeEmptyFunc + 6, emptyF - (closeEmptyFunc + 6));
                // An "=" right after the call is examined so that a false comparison can be turned
                // into NOT.
                if (newString.Substring(emptyF + 1).Trim().IndexOf("=") == 0)
                {
                    operatorToAdd = newString.Substring(emptyF + 1).Trim().Substring(1).Trim();


                    // For ".f." or "false", the comparison and its value are consumed by moving
                    // emptyF to the last character of the value.
                    if (operatorToAdd.ToUpper().StartsWith(".F."))
                    {
                        operatorToAdd = "NOT";
                        emptyF = newString.ToUpper().IndexOf(".F.", emptyF) + 2;


                    }
                    else
                        if (operatorToAdd.ToUpper().StartsWith("FALSE"))
                    {
                        operatorToAdd = "NOT";
                        emptyF = newString.ToUpper().IndexOf("FALSE", emptyF) + 4;


                    }
                }

                // Format argument {1} is the operator (NOT, or empty when no comparison follows)
                // and {0} is the argument text, used twice.
                newString = newStringtoAdd + String.Format("{1} ({0} is null or {0} = '')", extractTable, operatorToAdd) + newString.Substring(emptyF + 1);
                // The rewritten text contains no "empty(", so the loop ends once every call has
                // been replaced.
                closeEmptyFunc = newString.IndexOf("empty(");
            }
            return newString;


        }

        /// <summary>
        /// convert an string  to SQL
        /// </summary>
        /// <param name="expr"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static string ConvertDBFSQLExpression(string expr, List<SQLFields> fields)
        {

            // Converts a '+'-joined expression part by part. A String field becomes a CHAR cast of
            // its length and a Boolean field a test for 1, then DBFtoSQL runs on the whole.
            // "upper(code)+flag" with code String(10) and flag Boolean gives "upper(cast([code] as
            // CHAR(10)))+isnull([flag],0) = 1".
            string ret = "";
            string nc2;
            string valToAdd = "";
            string valNotCheck = "";
            // Splitting on '+' does not look at brackets or quotes, so a '+' inside a call or
            // literal also splits.
            string[] splitExpr = expr.Split('+');

            for (int idx = 0; idx < splitExpr.Count(); idx++)
            {
                nc2 = splitExpr[idx];
                // A part starting with "val(" becomes a FLOAT cast, dropping the "val(" and the
                // last character.
                if (nc2.StartsWith("val("))
                {
                    nc2 = "ISNULL(TRY_CAST(" + nc2.Substring(4, nc2.Length - 5) + " AS FLOAT),0.00)";
                }
                // don't convert nc2 here ! it will be done at ExecSql 
                if (nc2.StartsWith("str") || nc2.StartsWith("dtos") || nc2.StartsWith("dtoc"))
                {

                }
                else
                {
                    ret = "";
                    // An "upper(" prefix is peeled off and put back around the converted inner
                    // part.
                    if (nc2.StartsWith("upper("))
                    {
                        nc2 = nc2.Substring(6);
                        ret = "upper(";
                    }

                    valNotCheck = "";
                    // Trailing ')' characters are removed for the field lookup and added back
                    // afterwards.
                    while (nc2.EndsWith(")"))
                    {
                        valNotCheck += ")";
                        nc2 = nc2.Substring(0, nc2.Length - 1);
                    }
                    // The lookup is case-insensitive and needs the exact field name, so
                    // surrounding spaces prevent a match.
                    var field = fields.Find(f => f.fieldName.ToLower() == nc2.ToLower());
                    if (field != null)
                    {
                        if (!nc2.Contains("."))
                        {
                            nc2 = "[" + nc2 + "]";
                        }
                        // Types other than String and Boolean keep the bracketed name only.
                        switch (field.fieldType)
                        {
                            case "String":
                                nc2 = string.Format("cast({0} as CHAR({1}))", nc2, field.fieldLength);
                                break;
                            case "Boolean":
                                nc2 = "isnull(" + nc2 + ",0) = 1";
                                break;
                        }
                    }
                    // Rebuilt as prefix, converted part, closing brackets. ret is reset for every
                    // part.
                    nc2 = ret + nc2 + valNotCheck;
                }

                splitExpr[idx] = nc2;
            }

            // The parts are rejoined with '+' and the DBFtoSQL rules are applied to the whole
            // result.
            return DBFtoSQL(string.Join("+", splitExpr));
        }

        /// <summary>
        /// Removes an "INTO target" clause from a SELECT and returns the target without surrounding
        /// double quotes. "SELECT a INTO \"tmp\" FROM t" becomes "SELECT a FROM t" with intoValue
        /// "tmp". The method returns true whether or not INTO was present.
        /// </summary>
        public static bool RemoveIntoInADSRequest(ref string query, out string intoValue)
        {
            intoValue = string.Empty;
            int index = 0;
            // Both keywords must be surrounded by spaces and are matched case-insensitively.
            index = query.IndexOf(" INTO ", StringComparison.InvariantCultureIgnoreCase);

            if (index == -1)
            {
                return true;
            }
            string request1 = query.Substring(0, index);

            int indexFrom = query.IndexOf(" FROM ", StringComparison.InvariantCultureIgnoreCase);

            index += " INTO ".Count();
            // The target is everything between INTO and FROM, so a FROM must follow the INTO.
            // Otherwise indexFrom is -1 and Substring throws.
            intoValue = query.Substring(index, indexFrom - index).Trim();
            // remove "
            if (intoValue.StartsWith("\"") && intoValue.EndsWith("\""))
            {
                intoValue = intoValue.Substring(1, intoValue.Length - 2);
            }
            // Everything before INTO is kept, and the query continues from " FROM ".
            request1 += query.Substring(indexFrom);
            query = request1;

            return true;

        }


        /// <summary>
        /// Splits a possibly UNIONed query into parallel select, from, where and order-by arrays,
        /// one entry per part. GROUP BY text is read but left out of the result.
        /// </summary>
        public static bool ExtractSqlSelectClause(string sqlQuery, out string[] selectArray, out string[] fromArray, out string[] whereArray, out string[] orderByArray, out string alias)
        {
            // 3.7.6
            List<string> select = new List<string>();
            List<string> _from = new List<string>();
            List<string> _where = new List<string>();
            List<string> _orderby = new List<string>();
            List<string> sqlUnions = new List<string>();
            string tempAlias = "";
            bool retVal = false;
            alias = string.Empty;
            // Without " UNION " in any case, the whole query is the single part.
            if (sqlQuery.IndexOf(" UNION ", StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                sqlUnions.Add(sqlQuery);
            }
            else
            {
                // The split ignores case, unlike ExtractSQLTablesToFromSelectQuery, which only
                // knows two casings.
                sqlUnions = SplitIngnoreCase(sqlQuery, " UNION ").ToList();
            }

            foreach (string strSql in sqlUnions)
            {
                // Each part is parsed by the single-query overload, and its INTO target, if any,
                // becomes the alias.
                retVal = ExtractSqlSelectClause(strSql, out string strselect, out string strfrom, out string strwhere, out string strgroup, out string strorder, out tempAlias);
                // The first part whose brackets do not balance stops the loop. The arrays then
                // hold only the parts before it and the method returns false.
                if (!retVal) break;
                select.Add(strselect);
                _from.Add(strfrom);
                _orderby.Add(strorder);
                _where.Add(strwhere);
                if (!string.IsNullOrEmpty(tempAlias))
                {
                    // get the last one
                    alias = tempAlias;
                }
            }

            selectArray = select.ToArray();
            fromArray = _from.ToArray();
            whereArray = _where.ToArray();
            orderByArray = _orderby.ToArray();

            // The result is that of the last part parsed, and false for a query with no parts.
            return retVal;
        }

        /// <summary>
        /// Split a string using string.split but do it case ignore
        /// 3.7.6
        /// </summary>
        /// <param name="str"></param>
        /// <param name="split"></param>
        /// <returns></returns>
        public static string[] SplitIngnoreCase(string str, string split)
        {
            // Splits on every occurrence of split, ignoring case. "a UNION b union c" gives
            // ["a","b","c"], a leading separator produces an empty first entry, and a trailing one
            // adds no empty last entry.
            int idxstart = 0;
            List<string> ret = new List<string>();
            do
            {
                var idx = str.IndexOf(split, idxstart, StringComparison.InvariantCultureIgnoreCase);
                if (idx > -1)
                {
                    ret.Add(str.Substring(idxstart, idx - idxstart));
                    // The search resumes after the whole separator, so overlapping matches are not
                    // found.
                    idxstart = idx + split.Length;
                }
                else
                {
                    // The remainder after the last separator is always added, so text without the
                    // separator yields one entry.
                    ret.Add(str.Substring(idxstart));
                    break;
                }
            } while (idxstart > -1 && idxstart < str.Length);
            return ret.ToArray();
        }

        /// <summary>
        /// Tuple form of the single-query parser: (select, from, where, groupBy, orderBy), with the
        /// INTO alias dropped.
        /// </summary>
        public static bool ExtractSqlSelectClause(string sqlQuery, out (string, string, string, string, string) qParts)
        {
            return ExtractSqlSelectClause(sqlQuery, out qParts.Item1, out qParts.Item2, out qParts.Item3, out qParts.Item4, out qParts.Item5, out string alias);
        }
        /// <summary>
        /// Splits one SELECT into clause texts. "SELECT a, b FROM t WHERE x = 1 ORDER BY a" gives
        /// select "a, b", from "t", where "x = 1", groupBy "" and orderBy "a". The result is true
        /// when the parentheses balance.
        /// </summary>
        public static bool ExtractSqlSelectClause(string sqlQuery, out string select, out string from, out string where, out string groupBy, out string orderBy, out string alias)
        {
            StringBuilder strselect = new StringBuilder();
            StringBuilder strfrom = new StringBuilder();
            StringBuilder strwhere = new StringBuilder();
            StringBuilder strgroup = new StringBuilder();
            StringBuilder strorderby = new StringBuilder();
            // Keywords are recognised only at depth 0, so a WHERE inside a subquery stays part of
            // the outer clause.
            var level = 0; // to count parenthesis

            var addSelect = false;
            var addFrom = false;
            var addWhere = false;
            var addGroup = false;
            var addOrder = false;
            // Tokens are split on single spaces, so a keyword joined to a newline or tab is not
            // recognised and stays in the clause before it.
            var sqlClauses = sqlQuery.Split(' ');
            alias = "";

            bool existString = false;

            for (int idx = 0; idx < sqlClauses.Length; idx++)
            {
                // No HAVING case exists, so a HAVING clause ends up inside the GROUP BY text.
                if (level == 0)
                {
                    switch (sqlClauses[idx].ToUpper())
                    {
                        case "SELECT":
                            addSelect = true;
                            // For "SELECT INTO x", the token after INTO becomes the alias and both
                            // tokens are skipped. This needs at least two tokens after SELECT.
                            if (sqlClauses[idx + 1].ToUpper() == "INTO")
                            {
                                alias = sqlClauses[idx + 2];
                                idx += 2;
                            }
                            // Each keyword case advances idx past the keyword, and GROUP and ORDER
                            // also past BY. The token appended next is the first one of the
                            // clause.
                            idx++;
                            break;
                        case "FROM":
                            addSelect = false;
                            addFrom = true;
                            idx++;
                            break;
                        case "WHERE":
                            addFrom = false;
                            addWhere = true;
                            idx++;
                            break;
                        // The GROUP and ORDER branches skip the next token without checking that
                        // it is BY.
                        case "GROUP":
                            addFrom = false;
                            addWhere = false;
                            addGroup = true;
                            //jump
                            idx++;
                            idx++;
                            break;
                        case "ORDER":
                            addFrom = false;
                            addWhere = false;
                            addGroup = false;
                            addOrder = true;
                            //jump
                            idx++;
                            idx++;
                            break;
                    }
                }

                // Tokens before the first SELECT are ignored, because no clause flag is set yet.
                if (addSelect || addFrom || addWhere || addGroup || addOrder)
                {
                    for (int i = 0; i <= sqlClauses[idx].Length; i++)
                    {
                        char c;
                        // Step 0 emits a space before each token, so tokens are rejoined with
                        // single spaces and the Trim calls below remove the first one.
                        if (i == 0)
                        {
                            c = ' ';
                        }
                        else
                        {
                            c = sqlClauses[idx][i - 1];
                        }


                        // Single quotes toggle the literal state, so brackets inside 'text' do not
                        // change the depth.
                        if (c == '\'')
                        {
                            existString = !existString;
                        }

                        // Depth is updated before the character is appended, and the keyword
                        // switch reads it on the next token.
                        if (c == '(' && !existString)
                        {
                            level++;
                        }

                        if (c == ')' && !existString)
                        {
                            level--;
                        }



                        if (addSelect)
                        {
                            strselect.Append(c);
                        }
                        else if (addFrom)
                        {
                            strfrom.Append(c);
                        }
                        else if (addWhere)
                        {
                            strwhere.Append(c);
                        }
                        else if (addGroup)
                        {
                            strgroup.Append(c);
                        }
                        else if (addOrder)
                        {
                            strorderby.Append(c);
                        }
                    }
                }
            }

            // remove the first space generate by the previous split (sqlClauses[idx].Length + 1)
            select = strselect.ToString().Trim();
            from = strfrom.ToString().Trim();
            where = strwhere.ToString().Trim();
            groupBy = strgroup.ToString().Trim();
            orderBy = strorderby.ToString().Trim();

            // Unbalanced brackets, such as an unclosed literal or subquery, give false while the
            // clause texts are still filled.
            return (level == 0);
        }
        /// <summary>
        /// return the hash value of the given input string
        /// </summary>
        /// <param name="inputString">the expression to hash</param>
        /// <returns></returns>
        private static byte[] GetHash(string inputString)
        {
            // SHA-256 over the UTF-8 bytes, so equal text always gives the same 32-byte hash.
            using (HashAlgorithm algorithm = SHA256.Create())
                return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
        }

        /// <summary>
        /// return the hash value of the given input string in uppercase
        /// </summary>
        /// <param name="inputString">the expression to hash</param>
        /// <returns></returns>
        public static string GetHashString(string inputString)
        {
            // Uppercase hex with two digits per byte, always 64 characters. CheckAndCreateSqlIndex
            // compares it with the stored index property.
            StringBuilder sb = new StringBuilder();
            foreach (byte b in GetHash(inputString))
                sb.Append(b.ToString("X2"));

            return sb.ToString();
        }

        /// <summary>
        /// Repeats the source bytes cyclically until arraySize is reached: [1,2,3] with size 5
        /// gives [1,2,3,1,2]. Longer sources are cut off.
        /// </summary>
        static byte[] GetArraybytes(byte[] bytes, int arraySize)
        {
            byte[] arr = new byte[arraySize];
            var j = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                // j wraps to 0 after the last source byte, which makes the output repeat.
                arr[i] = bytes[j];
                if (j + 1 >= bytes.Length)
                {
                    j = 0;
                }
                else
                {
                    j++;
                }
            }
            return arr;
        }
        /// <summary>
        /// return base64 encrypt value of data
        /// </summary>
        /// <param name="data">data to encrypt</param>
        /// <param name="publicKey">public key required</param>
        /// <param name="secretKey">secret key required</param>
        /// <returns></returns>
        internal static string Encrypt(string data, string publicKey, string secretKey = "SECRET_KEY_PLACEHOLDER")
        {
            // AES-encrypts the trimmed text and returns base64, or null on any error. Decrypt
            // reverses it only with the same publicKey and secretKey.
            string enc = "";
            // Surrounding whitespace is not encrypted, and Decrypt trims as well, so the round
            // trip works on trimmed text.
            data = data.Trim();
            try
            {
                byte[] secretKeyByte = new byte[0];
                secretKeyByte = Encoding.UTF8.GetBytes(secretKey);
                byte[] publicKeyByte = new byte[0];
                publicKeyByte = Encoding.UTF8.GetBytes(publicKey);
                byte[] encryptedBytes = Encoding.UTF8.GetBytes(data);
                using (AesManaged aesCryptoProvider = new AesManaged())
                {
                    // Zero padding adds no length marker. Decrypt therefore removes trailing NUL
                    // characters, and text that really ends in NULs loses them.
                    aesCryptoProvider.Padding = PaddingMode.Zeros;
                    // The key is the UTF-8 bytes of publicKey repeated or cut to 32 bytes, which
                    // makes it a 256-bit AES key.
                    aesCryptoProvider.Key = GetArraybytes(publicKeyByte, 32);
                    // The IV is the secretKey bytes repeated or cut to 16 bytes. Key and IV are
                    // fixed for a given pair, so equal inputs always give equal ciphertext.
                    aesCryptoProvider.IV = GetArraybytes(secretKeyByte, 16);
                    using (var memoryStream = new MemoryStream())
                    {
                        var cyptoTransform = aesCryptoProvider.CreateEncryptor(aesCryptoProvider.Key, aesCryptoProvider.IV);
                        using (var cryptoStream = new CryptoStream(memoryStream, cyptoTransform, CryptoStreamMode.Write))
                        {
                            // The StreamWriter encodes as UTF-8 without a byte-order mark.
                            // Disposing it flushes and closes the crypto stream, which writes the
                            // final padded block before the memory stream is read.
                            using (var writer = new StreamWriter(cryptoStream))
                            {
                                writer.Write(data);
                                writer.Flush();
                            }
                        }
                        // ToArray still works after the crypto stream has closed the memory
                        // stream.
                        enc = Convert.ToBase64String(memoryStream.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures give null and are not reported in any other way.
                return null;
            }

            return enc;

        }
        /// <summary>
        /// return decrypted value of base64 data
        /// </summary>
        /// <param name="data">data to decrypt</param>
        /// <param name="publicKey">public key required</param>
        /// <param name="secretKey">secret key required</param>
        /// <returns></returns>
        internal static string Decrypt(string data, string publicKey, string secretKey = "SECRET_KEY_PLACEHOLDER")
        {
            // Reverses Encrypt with the same key and IV derivation. It returns null on any error,
            // including invalid base64.
            string decr;
            try
            {

                byte[] secretKeyByte = new byte[0];
                secretKeyByte = Encoding.UTF8.GetBytes(secretKey);
                byte[] publicKeyByte = new byte[0];
                publicKeyByte = Encoding.UTF8.GetBytes(publicKey);
                MemoryStream memoryStream = null;
                // Spaces are turned back into '+', so base64 whose '+' characters became spaces
                // still decodes.
                byte[] encryptedBytes = Convert.FromBase64String(data.Replace(" ", "+"));
                using (AesManaged aesCryptoProvider = new AesManaged())
                {
                    aesCryptoProvider.Padding = PaddingMode.Zeros;
                    aesCryptoProvider.Key = GetArraybytes(publicKeyByte, 32);
                    aesCryptoProvider.IV = GetArraybytes(secretKeyByte, 16);
                    memoryStream = new MemoryStream();
                    // The ciphertext is written through a decrypting CryptoStream into
                    // memoryStream, and the plain bytes are read from there.
                    var cryptoStream = new CryptoStream(memoryStream, aesCryptoProvider.CreateDecryptor(aesCryptoProvider.Key, aesCryptoProvider.IV), CryptoStreamMode.Write);
                    cryptoStream.Write(encryptedBytes, 0, encryptedBytes.Length);
                    // Zero padding leaves NUL characters at the end. They are removed together
                    // with surrounding whitespace.
                    decr = Encoding.UTF8.GetString(memoryStream.ToArray()).Trim().Replace("\0", "");
                }
            }
            catch (Exception ex)
            {
                return null;
            }
            return decr;

        }

        /// <summary>
        /// True when "count", "min", "max", "sum" or "avg" appears (any case) and is followed,
        /// after optional spaces, by '('. Each name is checked at its first occurrence only, and
        /// substrings count, so "discount(x)" gives true.
        /// </summary>
        public static bool ContaintAggregationFunction(string val)
        {
            foreach (var aggFunc in new string[] { "count", "min", "max", "sum", "avg" })
            {
                int idx = val.IndexOf(aggFunc, StringComparison.InvariantCultureIgnoreCase);
                // "count (*)" is accepted because the text after the name is trimmed before the
                // '(' check.
                if (idx > -1 && val.Substring(idx + aggFunc.Length).Trim().StartsWith("("))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds a SELECT from its parsed parts and translates it. Tables are re-emitted through
        /// FromTableInfo.GetFromExpression, their fields are loaded when a database is given, and
        /// the assembled text goes through ParseDBFSQL so the fields get typed conversions.
        /// </summary>
        internal static string GetCleanQuery(string query, SqlDatabase db)
        {
            // Only the first FROM of the query is parsed here, without splitting on UNION.
            var tablesInfo = SQLTools.ExtractSQLTablesToFromSelectQuery(query, out int _, out int _);
            SQLTools.ExtractSqlSelectClause(query, out string str_select, out _, out string str_where, out string str_groupBy, out string str_orderBy, out _);

            StringBuilder fromClause = new StringBuilder();
            List<SQLFields> fields = new List<SQLFields>();
            foreach (var tmp in tablesInfo)
            {
                // Between tables, a plain table gets a comma and a join entry a space, because its
                // joinInfo already carries the JOIN keyword.
                if (fromClause.Length != 0)
                {

                    if (string.IsNullOrEmpty(tmp.joinInfo))
                    {
                        fromClause.Append(",");
                    }
                    else
                    {
                        fromClause.Append(" ");
                    }
                }
                // The original FROM text is not reused. The clause is rebuilt from the table
                // entries.
                fromClause.Append(tmp.GetFromExpression(db));
            }
            // Without a database the field list stays empty, and ParseDBFSQL then treats no word
            // as a field.
            if (db != null)
                fields.AddRange(GetFieldsFromTableInfo(tablesInfo, db));

            // Empty WHERE, GROUP BY and ORDER BY parts are left out. HAVING is not carried over
            // separately, because ExtractSqlSelectClause keeps it inside the GROUP BY text.
            var strclause = "SELECT " + str_select;
            strclause += " FROM " + fromClause.ToString();
            if (!string.IsNullOrEmpty(str_where))
            {
                strclause += " WHERE " + str_where;
            }
            if (!string.IsNullOrEmpty(str_groupBy))
            {
                strclause += " GROUP BY " + str_groupBy;
            }
            if (!string.IsNullOrEmpty(str_orderBy))
            {
                strclause += " ORDER BY " + str_orderBy;
            }
            // db is passed on, so IN subqueries inside this query are rebuilt the same way.
            strclause = SQLTools.ParseDBFSQL(strclause, fields, db);
            return strclause;
        }

        /// <summary>
        /// Returns the last bracketed part of a name with two or more dots, for example
        /// "[db].[dbo].[ACT]" gives "ACT". A single bracketed name such as "[ACT]" loses its
        /// brackets, and an unbracketed name is returned unchanged.
        /// </summary>
        internal static string ExtactTableFromSQLCompleteName(string table)
        {
            if (table.StartsWith("["))
            {
                // get rid the first [ and the last ]
                if (table.Count<char>((char x) => x.Equals('.')) >= 2)
                {
                    // For "[db].[dbo].[ACT]" (16 characters) the last '[' is at 11, so the result
                    // starts at 12 and runs 3 characters.
                    var endIdx = table.LastIndexOf('[') + 1;
                    return table.Substring(endIdx, table.Length - (endIdx + 1));
                }
                // With fewer than two dots only the outer brackets are removed, so "[dbo].[ACT]"
                // gives "dbo].[ACT".
                return table.Substring(1, table.Length - 2);
            }
            return table;
        }


        /// <summary>
        /// Compares the folders of two file paths, ignoring case and trailing '/'. "C:\a\x.dbf" and
        /// "c:\A\y.dbf" give true. Trailing backslashes are not removed.
        /// </summary>
        public static bool IsPathSame(string path1, string path2)
        {
            path1 = Path.GetDirectoryName(path1);
            path2 = Path.GetDirectoryName(path2);

            // GetDirectoryName already normalises separators on Windows, so this mostly matters
            // where '/' is kept.
            while (path1.EndsWith("/"))
            {
                path1 = path1.Substring(0, path1.Length - 1);
            }
            while (path2.EndsWith("/"))
            {
                path2 = path2.Substring(0, path2.Length - 1);
            }

            return path1.Equals(path2, StringComparison.InvariantCultureIgnoreCase);
        }



        /// <summary>
        /// Decides whether one .dbf belongs to the set to migrate. Files directly in dbfpath are
        /// matched against the folder list (with the "&lt;foldername&gt;_" prefix) and the second
        /// list (without it), and files in a subfolder are matched against the subfolder patterns.
        /// "C:\D\SOC_ACT.dbf" with dbfpath "C:\D" and foldername "SOC" gives true.
        /// </summary>
        public static bool MustMigrateFile(string dbfpath, string dbffile, string foldername)
        {
            // The folder test is an exact, case-insensitive string comparison, so dbfpath must not
            // end with a separator.
            if (string.Equals(dbfpath, Path.GetDirectoryName(dbffile), StringComparison.OrdinalIgnoreCase))
            {
                foreach (var item in allowedFolderFiles)
                {
                    // Each entry is built as "<dbfpath>\<foldername>_<entry>". "DBK_*" becomes the
                    // prefix "C:\D\SOC_DBK_", which matches "C:\D\SOC_DBK_01.dbf".
                    string fileToSearch = dbfpath + Path.DirectorySeparatorChar + foldername + "_" + item;
                    // A "*" entry drops the star and needs both the prefix and a ".dbf" ending.
                    // Other entries must equal the full name plus ".dbf".
                    if (item.EndsWith("*"))
                    {
                        if (dbffile.ToLower().StartsWith(fileToSearch.Substring(0, fileToSearch.Length - 1).ToLower()) && dbffile.ToLower().EndsWith(".dbf"))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        fileToSearch += ".dbf";
                        if (string.Equals(dbffile, fileToSearch, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }


                //VisualInvoice root
                foreach (var item in allowedVIFiles)
                {
                    // These entries carry no folder-name prefix: "C:\D\WVI_SUPPLIERS.dbf" matches
                    // directly.
                    var filename = dbfpath + Path.DirectorySeparatorChar + item;
                    if (item.EndsWith("*"))
                    {
                        if (dbffile.ToLower().StartsWith(filename.ToLower()) && dbffile.ToLower().EndsWith(".dbf"))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        filename += ".dbf";
                        if (string.Equals(dbffile, filename, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                // Every subfolder entry is tried, so one folder such as PAYMENT can match through
                // several entries.
                foreach (var item in subdirectoriesAllowedFiles)
                {
                    string[] parts = item.Split('\\');

                    // Only entries whose first part names the file's own directory are considered,
                    // so deeper nesting never matches.
                    if (string.Equals(Path.Combine(dbfpath, parts[0]), Path.GetDirectoryName(dbffile), StringComparison.OrdinalIgnoreCase))
                    {
                        // "PAYMENT\*" becomes "C:\D\PAYMENT\SOC_*", whose prefix
                        // "C:\D\PAYMENT\SOC_" is then matched.
                        string fileToSearch = Path.Combine(dbfpath, parts[0]) + "\\" + foldername + "_" + parts[1];
                        if (item.EndsWith("*"))
                        {
                            if (dbffile.ToLower().StartsWith(fileToSearch.Substring(0, fileToSearch.Length - 1).ToLower()) && dbffile.ToLower().EndsWith(".dbf"))
                            {
                                return true;
                            }
                        }
                        else if (item.EndsWith("*.old"))
                        {
                            // Entries ending in "*.old" or "*.dbf" fail the "*" test above because
                            // they end in a letter. They match any file in that folder with the
                            // extension.
                            fileToSearch = dbfpath + "\\" + parts[0];
                            if (dbffile.ToLower().StartsWith(fileToSearch.ToLower()) && dbffile.ToLower().EndsWith(".old"))
                            {
                                return true;
                            }
                        }
                        else if (item.EndsWith("*.dbf"))
                        {
                            fileToSearch = dbfpath + "\\" + parts[0];
                            if (dbffile.ToLower().StartsWith(fileToSearch.ToLower()) && dbffile.ToLower().EndsWith(".dbf"))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // An exact entry gets ".dbf" added unless it already ends in ".old":
                            // "USERS\USERSLOG" expects "C:\D\USERS\SOC_USERSLOG.dbf".
                            if (!fileToSearch.EndsWith(".old", StringComparison.InvariantCultureIgnoreCase))
                            {
                                fileToSearch += ".dbf";
                            }
                            if (string.Equals(dbffile, fileToSearch, StringComparison.OrdinalIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks whether a data folder can be migrated and returns (false, code) at the first
        /// problem or (true, "") when all checks pass. The checks run in order: the folder exists,
        /// the param table exists, every listed table has its .cdx index, and no forbidden file is
        /// present.
        /// </summary>
        public static (bool, string) CheckObdaLinDBFCanBeMigrated(string dbfPath, string foldername, Dictionary<string, string> paramValue)
        {
            // The first failing check decides the code, so a missing folder is reported before
            // anything else.
            if (!Directory.Exists(dbfPath))
            {
                return (false, "FOLDERNOTFOUND");
            }


            // The param table is searched with a pattern in the top folder only. The file system
            // decides whether case matters.
            if (Directory.GetFiles(dbfPath, foldername + "_param.dbf", SearchOption.TopDirectoryOnly).Length == 0)
            {
                return (false, "MISSINGPARAM");
            }



            foreach (string file in allowedFolderFiles)
            {
                // A "*" entry becomes a search pattern such as "SOC_DBK_*.dbf", and every hit must
                // have a .cdx file of the same base name.
                if (file.EndsWith("*"))
                {
                    var fileWildarch = foldername + "_" + file;
                    var fileSearch = Directory.GetFiles(dbfPath, fileWildarch + ".dbf", SearchOption.TopDirectoryOnly);
                    if (fileSearch.Length > 0)
                    {
                        foreach (var item in fileSearch)
                        {
                            // ChangeExtension replaces whatever extension the hit has, so the
                            // index is looked for beside each found table.
                            if (!File.Exists(Path.ChangeExtension(item, ".cdx")))
                            {
                                return (false, "MISSINGINDEX");
                            }
                        }
                    }

                }
                else
                {
                    // A table that is absent is fine. Only a table present without its index fails
                    // the check.
                    var filenameDBF = Path.Combine(dbfPath, foldername + "_" + file);
                    if (File.Exists(filenameDBF + ".dbf"))
                    {
                        if (!File.Exists(filenameDBF + ".cdx"))
                        {
                            return (false, "MISSINGINDEX");
                        }
                    }
                }
            }
            foreach (string file in allowedVIFiles)
            {
                if (file.EndsWith("*"))
                {
                    // Wildcard entries of the second list are searched without the folder-name
                    // prefix, as in MustMigrateFile.
                    var fileSearch = Directory.GetFiles(dbfPath, file + ".dbf", SearchOption.TopDirectoryOnly);
                    if (fileSearch.Length > 0)
                    {
                        foreach (var item in fileSearch)
                        {
                            // The index name is formed by replacing ".dbf" case-sensitively, so a
                            // hit named with ".DBF" keeps that extension and its own name is then
                            // checked.
                            if (!File.Exists(item.Replace(".dbf", ".cdx")))
                            {
                                return (false, "MISSINGINDEX");
                            }
                        }
                    }

                }
                else
                {
                    // Non-wildcard entries of this list are looked up with the "<foldername>_"
                    // prefix, unlike in MustMigrateFile.
                    var filenameDBF = Path.Combine(dbfPath, foldername + "_" + file);
                    if (File.Exists(filenameDBF + ".dbf"))
                    {
                        if (!File.Exists(filenameDBF + ".cdx"))
                        {
                            return (false, "MISSINGINDEX");
                        }
                    }
                }
            }

            // A match of any forbidden entry fails the check whatever the other files are.
            foreach (string file in unallowedFiles)
            {
                if (file.IndexOf("\\") > -1)
                {
                    string[] parts = file.Split('\\');
                    string pathFolder = Path.Combine(dbfPath, parts[0]);
                    if (Directory.Exists(pathFolder))
                    {
                        // Only the first path part is used as the subfolder, and "[foldername]" in
                        // the file part is replaced before the search.
                        string fileSearch = parts[1].Replace("[foldername]", foldername);
                        var files = Directory.GetFiles(pathFolder, fileSearch + ".dbf", SearchOption.TopDirectoryOnly);

                        if (files.Length > 0)
                        {
                            var folder = parts[0].ToLower();
                            return (false, "FOLDERWITHFILENOTALLOWED");
                        }
                    }
                }
                else
                {

                    // For top-level entries, "[foldername]" is replaced by the folder name in the
                    // search pattern.
                    var fileToSearchDir = file.Replace("[foldername]_", "");
                    var fileSearch = file.Replace("[foldername]", foldername);
                    var files = Directory.GetFiles(dbfPath, fileSearch + ".dbf", SearchOption.TopDirectoryOnly);
                    if (files.Length > 0)
                    {
                        var directoryelems = fileToSearchDir.ToLower();
                        return (false, "FOLDERWITHFILENOTALLOWED");
                    }
                }
            }

            // Reached only when every check passed, with an empty message.
            return (true, "");
        }

        /// <summary>
        /// Calls the main overload without a length limit.
        /// </summary>
        public static string formatDBFStringToSQL(string dbfValue)
        {
            int length = -1;
            return formatDBFStringToSQL(dbfValue, ref length); ;
        }
        /// <summary>
        /// Cuts the value to length when a limit is given, and turns a value made only of NUL
        /// characters into an empty string. ("ABCDEF", 4) gives "ABCD", and three NULs with length
        /// 10 give "" with length set to 0.
        /// </summary>
        public static string formatDBFStringToSQL(string dbfValue, ref int length)
        {
            string sqlValue = dbfValue;
            if (!string.IsNullOrEmpty(dbfValue))
            {

                // -1 means no limit. Any other value caps the string so it fits the target column.
                if (length != -1 && sqlValue.Length > length)
                {
                    // To avoid conversion exceptions, make sure we don't exceed the expected length
                    sqlValue = sqlValue.Substring(0, length);
                }

                // Clean the first bytes which CoNvert Usually to replace characters that can't be converted
                if (sqlValue[0] == '\0' && sqlValue.Count(x => x == '\0') == sqlValue.Length)
                {
                    // remove it
                    sqlValue = sqlValue.Replace("\0", "");
                }

                // The caller's length is updated to what is actually returned. A NUL-only value
                // reports 0, and a value shorter than the limit reports its own length.
                if (length != -1)
                {
                    // reset the length to the service the value has changed
                    length = sqlValue.Length;
                }
            }
            return sqlValue;
        }


        /// <summary>
        /// Gives a SET fragment starting with a comma, meant to be appended to an UPDATE. It sets
        /// DATESTAMP to now, TIMESTAMP to the hh:mi:ss time (style 108) and USERNAME to the user,
        /// and it is empty when log fields are off.
        /// </summary>
        internal static string GetLogFieldsForUpdate(bool useLogFields, string zalrinexUser)
        {
            string logFieldsToUpdate = string.Empty;
            if (useLogFields)
            {
                // Single quotes in the user name are doubled. A null user leaves an empty string
                // literal.
                logFieldsToUpdate = ",[DATESTAMP] = GETDATE(), [TIMESTAMP] = CONVERT(VARCHAR, GETDATE(), 108 ),[USERNAME] = '" + zalrinexUser?.Replace("'", "''") + "' ";
            }
            return logFieldsToUpdate;
        }

        /// <summary>
        /// The row count arrives as text. Empty, zero or negative gives null, which callers read as
        /// "keep the default", and non-numeric text makes int.Parse throw.
        /// </summary>
        public static int? computeTimeOut(string nbRow, SqlConnection connection)
        {
            // Parsing happens twice, once for the test and once for the call.
            if (!string.IsNullOrEmpty(nbRow) && int.Parse(nbRow) > 0)
                return computeTimeOut(int.Parse(nbRow), connection);
            return null;
        }

        /// <summary>
        /// Scales the connection's command timeout by row count: 500,000 rows are worth one default
        /// timeout.
        /// </summary>
        public static int? computeTimeOut(double nbRow, SqlConnection connection)
        {
            // The cast applies to the product and the division is then integral. With a timeout of
            // 30, 1,000,000 rows give 30,000,000 / 500,000 = 60, while 200,000 rows give 12.
            int? toSet = (int)(nbRow * connection.CommandTimeout()) / 500000;
            // A result below the current timeout becomes null, so the timeout is only ever raised:
            // 12 against 30 gives null, while 60 is returned.
            if (toSet < connection.CommandTimeout())
            {
                toSet = null;
            }
            return toSet;
        }
        /// <summary>
        /// retrun string value for stored year
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        public static string ValYear(int year)
        {
            // Formats the number and uses the string overload, so 12 gives "C".
            return ValYear(year.ToString());
        }
        /// <summary>
        /// retrun string value for stored year
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        public static string ValYear(string year)
        {
            // Empty or null input gives an empty string.
            if (string.IsNullOrEmpty(year)) return string.Empty;
            byte[] byteVal = ASCIIEncoding.ASCII.GetBytes(year);

            Int32 n4bd;
            // Numeric text selects its index in K_CHAR_BOOKYEAR: "12" gives "C" and "7" gives "7".
            // Values above 35 or below 0 are outside the table and throw.
            if (Int32.TryParse(year, out n4bd))
            {
                // A zero whose text does not start with '0', such as "+0", gives null instead of
                // "0".
                if (n4bd == 0 && byteVal[0] != '0')
                    return null;
                // The character table is indexed directly by the number, so stored single
                // characters run from "0" to "Z".
                return K_CHAR_BOOKYEAR[n4bd].ToString();
            }
            // Non-numeric text is read by its first byte, 'A' (65) minus 55 being index 10, so a
            // letter returns itself as its stored character. Lowercase letters give indexes past
            // the table and throw.
            return K_CHAR_BOOKYEAR.Substring(byteVal[0] - 55, 1);
        }

        /// <summary>
        /// retrun real year value for stored year
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        public static int? YearVal(string year)
        {
            // Reverses ValYear: a digit string gives its value, "A" to "Z" give 10 to 35, and
            // other text gives null. Input must not be empty, because the first byte is read.
            int n4bd = 0;
            byte[] byteVal = ASCIIEncoding.ASCII.GetBytes(year);
            // if yunber
            if (int.TryParse(year, out n4bd) || byteVal[0] == '0')
            {
                // Numbers are returned as they are, including values above 35 such as "99". Text
                // that starts with '0' but is not a number returns 0, the value TryParse leaves on
                // failure.
                return n4bd;
            }
            // if letter
            n4bd = byteVal[0] - 55;
            // Only letter codes 10 to 35 are accepted. Lowercase letters and symbols fall outside
            // the range and give null.
            if (n4bd < 10 || n4bd > 35)
            {
                return null;
            }
            else
            {
                return n4bd;
            }
        }
        #endregion
    }


}
