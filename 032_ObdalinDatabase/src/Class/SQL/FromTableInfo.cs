/*
 * Builds the table expression for a FROM or JOIN clause from a stored table name, an optional
 * alias and an optional join format string. Each GetFromExpression overload finds the database a
 * different way: from the name alone, from the tables open in a SQLClass, or from a file path and
 * its folder. The raw name first loses a trailing line break and any surrounding quotes or
 * brackets, and SQLTools then cleans it. When joinInfo is set, it is used as a format string: {0}
 * receives the bracketed table and {1} receives an alias clause or an empty string.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Linq;
using System.Data.Common;

namespace Obdalin.Database.Class.SQL
{
    public class FromTableInfo
    {
        public string table { get; set; }
        public string alias;
        public string joinInfo;

        /// <summary>
        /// Drops the last two characters when the name ends in a line break, so "Orders\r\n"
        /// becomes "Orders". It also removes the first and last characters of a quoted or bracketed
        /// name, so "[Orders]" becomes "Orders".
        /// </summary>
        public string GetTableCleaned(string tableValue, Obdalin.Database.Sql.SqlDatabase db)
        {
            if (tableValue.EndsWith("\n"))
                tableValue = tableValue.Substring(0, tableValue.Length - 2);

            if (tableValue.StartsWith("\"") || tableValue.StartsWith("["))
            {
                tableValue = tableValue.Substring(1, tableValue.Length - 2);
            }

            return SQLTools.GetCleanTableName(tableValue, db);
        }

        /// <summary>
        /// The alias is added before joinInfo is applied, so here it travels inside {0} and {1} is
        /// always empty, unlike in the other overloads.
        /// </summary>
        public string GetFromExpression(Obdalin.Database.Sql.SqlDatabase db)
        {
            string tableValue =  GetTableCleaned(table, db);
            
            // Names ending in .org live in the shared ObdalinClassicDB database and are fully
            // qualified; any other name stays in the current database.
            if (tableValue.EndsWith(".org", StringComparison.InvariantCultureIgnoreCase))
            {
                tableValue = "[ObdalinClassicDB].[dbo].[" + tableValue + "]";
            }
            else
                tableValue = "[" + tableValue + "]";

            if (!string.IsNullOrEmpty(alias))
            {
                tableValue = tableValue + " AS " + alias ;
            }

            if(!string.IsNullOrEmpty(joinInfo))
            {               
               return string.Format(joinInfo, tableValue, string.Empty);
            }
            return tableValue;
        }

        public string GetTableName(SQLClass sql)
        {
            // The temp-table test uses the raw table value, while the name mapping uses the
            // cleaned one.
            string tableValue =  GetTableCleaned(table, sql.sqlData);
            if (SQLTools.IsTempTable(this.table, sql.sqlData))
            {
                tableValue = SQLTools.GetSqlObjTempName(tableValue, sql.sqlData);
            }
            return tableValue;
        }

        public string GetFromExpression(SQLClass sql)
        {
            string tableConvert = GetTableName(sql);            
            string db;
            // Tables with a .org suffix are read from ObdalinClassicDB by file name only, e.g.
            // "C:\data\x.org" becomes "x.org".
            if (GetTableName(sql).EndsWith(".org", StringComparison.InvariantCultureIgnoreCase))
            {
                db = "ObdalinClassicDB";
                tableConvert = Path.GetFileName(tableConvert);
            }                
            else
                db = sql.mySqlConnection.Database;

            // Name the table with the full path : db DIRECTORY_FICHIER
            SQLTable table = sql._handles.TablesHandles().FirstOrDefault(
                                                               x => x.name.Equals(tableConvert, StringComparison.InvariantCultureIgnoreCase));
            // A table open in this session supplies its own database, schema and SQL name.
            // Otherwise the dbo schema of the chosen database is assumed, e.g.
            // "[ObdalinClassicDB].[dbo].[x.org]".
            if (table == null)
                tableConvert = "[" + db + "].[dbo].[" + tableConvert + "]";
            else
                tableConvert = "[" + table.dbName + "].[" +
                           table.schema + "].[" + table.sqlName + "]";

            if (!string.IsNullOrEmpty(alias))
            {
                // When joinInfo is set, the alias is not added here; it is passed as {1} with
                // spaces around it.
                if (string.IsNullOrEmpty(joinInfo))
                    tableConvert = tableConvert + " AS " + alias;

            } 

            if (!string.IsNullOrEmpty(joinInfo))
            {
                return string.Format(joinInfo, tableConvert, string.IsNullOrEmpty(alias)?string.Empty: " AS " + alias + " ");
                
            }
            return tableConvert;
        }

        public string GetFromExpression(string path)
        {           
            // The database comes from the .org rule, else from a non-empty initial catalog in a
            // folder.data file beside the table, else from the folder name. For example,
            // "C:\data\Sales\Orders.dbf" with no folder.data gives "[Sales].[dbo].[Orders]".
            string db = null;
            if (Path.GetExtension(path).Equals(".org", StringComparison.InvariantCultureIgnoreCase))
            {
                db = "ObdalinClassicDB";
            }
            else
            {
                var dir = Path.GetDirectoryName(path);
                if (File.Exists(Path.Combine(dir, "folder.data")))
                {
                    var xml = new FolderXml(Path.Combine(dir, "folder.data"));
                    var connectionInfo = new SqlConnectionStringBuilder(xml.GetConnectionString());
                    db = connectionInfo.InitialCatalog;
                }
                if (string.IsNullOrEmpty(db))
                    db = Path.GetFileName(Path.GetDirectoryName(path));
            }
            string tableConvert = "[" + db + "].[dbo].[" + Path.GetFileNameWithoutExtension(path) + "]";

            if (!string.IsNullOrEmpty(alias))
            {
                if (string.IsNullOrEmpty(joinInfo))
                    tableConvert = tableConvert + " AS " + alias;

            }

            if (!string.IsNullOrEmpty(joinInfo))
            {
                return string.Format(joinInfo, tableConvert, string.IsNullOrEmpty(alias) ? string.Empty : " AS " + alias + " ");

            }
            return tableConvert;
        }

    }
}
