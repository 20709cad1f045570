/*
 * Builds the table reference for a SQL FROM clause from a stored table string, an optional alias
 * and an optional join template. Each GetFromExpression overload resolves the name from a
 * different source: a SqlDatabase, a SQLClass with its table handles and open connection, or a
 * file path. Names ending in ".org" are placed in the ObdalinClassicDB database. When joinInfo is
 * set, it is used as a format string: the name fills {0}, and in the SQLClass and path overloads
 * the alias text fills {1}.
 */
using System.Data.SqlClient;
using System;
using System.Linq;
using System.Runtime.InteropServices;


namespace Obdalin.Database.Class.SQL
{
    [ComVisibleAttribute(false)]
    public class FromTableInfo
    {
        public string table { get; set; }
        public string alias;
        public string joinInfo;
        public string GetTableCleaned(string tableValue, Obdalin.Database.Sql.SqlDatabase db)
        {
            // A trailing "\n" drops the last two characters, as for a "\r\n" line ending.
            if (tableValue.EndsWith("\n"))
                tableValue = tableValue.Substring(0, tableValue.Length - 2);
            // Strips the first and last characters, so "[Orders]" becomes "Orders".
            if (tableValue.StartsWith("\"") || tableValue.StartsWith("["))
                tableValue = tableValue.Substring(1, tableValue.Length - 2);
            return SQLTools.GetCleanTableName(tableValue, db);
        }

        public string GetFromExpression(Obdalin.Database.Sql.SqlDatabase db)
        {
            string strTable = GetTableCleaned(table, db);
            // For example, "a.org" becomes "[ObdalinClassicDB].[dbo].[a.org]", while "Orders"
            // becomes "[Orders]" with no database or schema.
            if (strTable.EndsWith(".org", StringComparison.InvariantCultureIgnoreCase))
                strTable = string.Format("[{0}].[dbo].[{1}]", "ObdalinClassicDB", strTable);
            else
                strTable = "[" + strTable + "]";

            if(!string.IsNullOrEmpty(alias))
                strTable = strTable + " AS " + alias;
            // Here the aliased name fills {0}.
            if (!string.IsNullOrEmpty(joinInfo))
                return string.Format(joinInfo, strTable);
            else
                return strTable;
        }


        public string GetTableName(SQLClass sql)
        {
            string strTable = GetTableCleaned(table, sql.sqlData);
            // The temp-table check runs on the raw table value, but the rename is applied to the
            // cleaned name.
            if (SQLTools.IsTempTable(table, sql.sqlData))
                strTable = SQLTools.GetSqlObjTempName(strTable, sql.sqlData);
            return strTable;
        }

        public string GetFromExpression(SQLClass sql)
        {
            string tableConvert = GetTableName(sql);
            string dbName;
            if (GetTableName(sql).EndsWith(".org", StringComparison.InvariantCultureIgnoreCase))
            {
                dbName = "ObdalinClassicDB";
                // Path.GetFileName drops any directory part, so only the file name is matched
                // against the handles.
                tableConvert = System.IO.Path.GetFileName(tableConvert);
            }
            else
                dbName = sql.mySqlConnection.Database;

            // A handle whose name matches, ignoring case, supplies its own database, schema and
            // SQL name. Without a match, dbName and dbo are used.
            SQLTable t = sql._handles.TablesHandles().FirstOrDefault(x => x.name.Equals(tableConvert, StringComparison.InvariantCultureIgnoreCase));

            if(t== null)
                tableConvert = string.Format("[{0}].[dbo].[{1}]", dbName, tableConvert);
            else
                tableConvert = string.Format("[{0}].[{1}].[{2}]", t.dbName, t.schema, t.sqlName);

            // When joinInfo is set, the alias is not appended here. It is passed to the template
            // as {1}, in the form " AS alias ".
            if (!string.IsNullOrEmpty(alias) && string.IsNullOrEmpty(joinInfo))
                tableConvert = tableConvert + " AS " + alias;
            if (!string.IsNullOrEmpty(joinInfo))
                return string.Format(joinInfo, tableConvert, (string.IsNullOrEmpty(alias)? string.Empty: " AS " + alias +" "));
            else
                return tableConvert;
        }

        public string GetFromExpression(string path)
        {
            string dbName = null;
            string tableName;
            // For example, "C:\data\x.org" gives "[ObdalinClassicDB].[dbo].[x.org]".
            if (System.IO.Path.GetExtension(path).Equals(".org", StringComparison.InvariantCultureIgnoreCase))
            {
                dbName = "ObdalinClassicDB";
                tableName = System.IO.Path.GetFileName(path);
            }
            else
            {
                string tableDirectory = System.IO.Path.GetDirectoryName(path);
                // A folder.data file beside the table gives the database through its connection
                // string's initial catalog. If that file is absent or the catalog is empty, the
                // parent folder name is used instead: "C:\data\Sales\Orders.tbl" gives
                // "[Sales].[dbo].[Orders]".
                if (System.IO.File.Exists(System.IO.Path.Combine(tableDirectory, "folder.data")))
                {
                    FolderXml folder = new FolderXml(System.IO.Path.Combine(tableDirectory, "folder.data"));
                    SqlConnectionStringBuilder data = new SqlConnectionStringBuilder(folder.GetConnectionString());
                    data.TrustServerCertificate = true;
                    dbName = data.InitialCatalog;
                }
                if (string.IsNullOrEmpty(dbName))
                    dbName = System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(path));

                tableName = System.IO.Path.GetFileNameWithoutExtension(path);
            }

            string tableConvert = string.Format("[{0}].[dbo].[{1}]", dbName, tableName);
            if (!string.IsNullOrEmpty(alias) && string.IsNullOrEmpty(joinInfo))
                tableConvert = tableConvert + " AS " + alias;
            if (!string.IsNullOrEmpty(joinInfo))
                return string.Format(joinInfo, tableConvert, (string.IsNullOrEmpty(alias) ? string.Empty : " AS " + alias + " "));
            else
                return tableConvert;
        }

    }
}
