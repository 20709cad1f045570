/*
 * Turns a statement's SQL text into a server-side object, either a view or a temporary table, and
 * then positions a read query on it. The constructor removes any INTO target, splits the request
 * into one or more select parts, rebuilds each part's FROM list and field references, and appends
 * WB_RECNO tie-breakers to the ORDER BY. A single plain part that is not static becomes a view
 * through CreateTempView. Every other case goes through CreateTempTable, which runs SELECT INTO
 * with a generated WB_RECNO identity, may add a persisted CUR_ORDERBYIDX sort column, and
 * bulk-copies rows from parts that live in other databases. The cursor is then registered in the
 * handles, its field description is reset from the new object, and the query of the chosen index
 * is refreshed so reads can start.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;

namespace Obdalin.Database.Class.SQL
{
    public partial class SQLCursor : SQLTable, IHandle
    {
        /// <summary>
        /// Get the sql query which generate the cursor
        /// </summary>
        public string sqlQuery { get; protected set; }

        /// <summary>
        /// get the statement associted
        /// </summary>
        public SQLStatement statement { get; private set; }


        /// <summary>
        /// Create or  Alter the view 
        /// </summary>
        /// <param name="connect">SQL connection to use</param>
        /// <param name="select">sql expression select </param>
        /// <param name="from">sql expression from</param>
        /// <param name="where">sql expressio  where</param>
        /// <param name="orderBy">sql expression order by</param>
        private void CreateTempView(SqlConnection connect, string select, string from, string where, string orderBy, string alias)
        {
            // The type is set to View before the statement runs, so it is already set even when
            // the CREATE fails and the method throws.
            sqlTableType = SqlTableType.View;

            // Only explicit column lists are extended. A select that contains '*' anywhere, such
            // as "t.*, x", is sent unchanged.
            if (!select.Contains('*'))
            {
                // This is a case-insensitive substring test, so "A.WB_RECNO" or "wb_recno as r"
                // counts as present and nothing is appended. The same applies to wb_deleted below.
                if (select.IndexOf("wb_recno", StringComparison.InvariantCultureIgnoreCase) < 0)
                    select += ",wb_recno";

                if (select.IndexOf("wb_deleted", StringComparison.InvariantCultureIgnoreCase) < 0)
                    select += ",wb_deleted";


                //on doit adapter les expressions qui doivent etre compatibles avec une création de table
                if (select.IndexOf("ROWID", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    select = select.Replace("ROWID", "wb_recno as ROWID");
            }

            // Builds one CREATE OR ALTER VIEW batch. For example, select "a,b", from "t", empty
            // where and orderBy "a" give "CREATE OR ALTER VIEW [name] AS SELECT
            // a,b,wb_recno,wb_deleted FROM t ORDER BY a OFFSET 0 ROW". SQL Server accepts ORDER BY
            // inside a view only together with TOP, OFFSET or FOR XML, and the OFFSET 0 ROW
            // satisfies that without dropping any rows.
            SQLTools.SqlExecuteNonQuery("CREATE OR ALTER VIEW [" + sqlName + "] AS SELECT " + select + " FROM " + from + " " + (string.IsNullOrEmpty(where) ? "" : (" WHERE " + where)) + " " + (string.IsNullOrEmpty(orderBy) ? "" : " ORDER BY " + orderBy + " OFFSET 0 ROW"), connect, null, out Exception exc);
            // SqlExecuteNonQuery reports failure through the out parameter, so the error is
            // rethrown here to make cursor creation fail instead of continuing without a view.
            if (exc != null)
                throw exc;

        }


        /// <summary>
        /// Extract and parse the select/ from/ where/ order by statement  
        /// extract and parse needed param
        /// </summary>
        /// <param name="select"></param>
        /// <param name="from"></param>
        /// <param name="where"></param>
        /// <param name="orderBy"></param>
        private void PrepareSQL(ref string select, ref string from, ref string where, ref string orderBy, ref string alias)
        {
            // firstOccurence decides whether a rebuilt condition needs a leading " AND ". Only the
            // first condition kept goes in without it.
            bool firstOccurence = true;
            string whereExpr = "";

            // The whole where text is uppercased before splitting on every occurrence of the text
            // AND. Because of that, literal text that is copied through also comes out in upper
            // case. An empty where yields no pieces and is left untouched.
            foreach (string whereClause in where.ToUpper().Split(new string[] { "AND" }, StringSplitOptions.RemoveEmptyEntries))
            {
                // A piece with a colon is read as "column = :name". elementClause[0] holds the
                // column side and elementClause[1] holds the parameter name.
                string[] elementClause = whereClause.Split(':');
                // A condition without a parameter is copied through as it stands, joined with AND.
                if (elementClause.Count() == 1)
                {
                    if (!firstOccurence)
                        whereExpr += " AND " + elementClause[0];
                    else
                    {
                        whereExpr += " " + elementClause[0];
                        firstOccurence = false;
                    }
                    continue;
                }

                // The parameter is found by prefix match on ":" plus the name, ignoring case. For
                // "NAME = :P1" it looks for an element starting with ":P1", so the first listed
                // parameter that starts with that text wins.
                SQLParam param = Array.Find(statement.Params(), el => el.element.StartsWith(":" + elementClause[1].Trim(), StringComparison.InvariantCultureIgnoreCase));

                if (!firstOccurence)
                    whereExpr += " AND ";
                else
                    firstOccurence = false;

                // The column is cut down to a bare lower-case name. For example "NAME = " becomes
                // "NAME =", then "NAME ", then "name".
                string column = elementClause[0].Trim().TrimEnd('=').Trim().ToLower();
                // String values are wrapped in single quotes and each embedded quote is doubled.
                // For example, a value O'Brien produces name='O''Brien'.
                if (param.type == ParamType.STRING)
                    whereExpr += column + "='" + param.value?.ToString().Replace("'", "''") + "'";
                else if (param.type == ParamType.LOGICAL || param.type == ParamType.NONE)
                {
                    // For logical or untyped parameters, a LIKE condition keeps the left side of
                    // LIKE in lower case and appends the raw value. Any other condition becomes
                    // column=value.
                    if (elementClause[0].ToUpper().Contains(" LIKE "))
                        whereExpr += elementClause[0].Substring(0, elementClause[0].ToUpper().IndexOf(" LIKE ")).Trim().ToLower() + " LIKE " + param.value;
                    else
                        whereExpr += column + "=" + param.value;
                }
                else
                    whereExpr += column + "=" + param.value;


            }

            // where is replaced only when at least one condition was rebuilt. The result then
            // starts with " where ".
            if (!string.IsNullOrEmpty(whereExpr.Trim()))
                where = " where " + whereExpr;


            // With no alias given, a FROM made of a single word becomes the alias, returned to the
            // caller through the ref parameter. A given alias is stored in the alias field
            // instead.
            if (string.IsNullOrEmpty(alias))
            {
                string[] simpleFrom = from.Split(' ');
                if (simpleFrom.Length == 1)
                    alias = simpleFrom[0];
            }
            else
                this.alias = alias;


            // Aggregation in the select changes the default sort key chosen below.
            bool aggregation = SQLTools.ContaintAggregationFunction(select);


            //si la requete ne specifie pas besoin pas de de tri et qu'il n'y a pas de groupby, on met le recno en tri
            //cela permettra de forcer un ordre
            string _orderBy = string.Empty;
            // The default sort applies only when there is no ORDER BY and no "GROUP BY " in the
            // where text. A star select without aggregation sorts on WB_RECNO. Any other select
            // sorts on the first field that SQLTools extracts from the select.
            if (string.IsNullOrEmpty(orderBy) && where.IndexOf("GROUP BY ", StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                if (select.Contains('*') && !aggregation)
                    _orderBy += "WB_RECNO";
                else
                {
                    //on utilise la premiere colonne comme colonne de tri, indispensable pour les group by qui sont retriées
                    _orderBy += SQLTools.ExtractFieldNameFromSelect(select);
                }
            }
            else
                _orderBy += orderBy;

            // The "ORDER BY " prefix is added only when a key exists. Otherwise the caller's
            // orderBy keeps its incoming value.
            if (!string.IsNullOrEmpty(_orderBy))
                orderBy = "ORDER BY " + _orderBy;
        }


        /// <summary>
        /// 
        /// Extract current table name from FROM expression
        ///
        /// Manage point expression tablename.current column to deal with the right table 
        ///
        /// </summary>
        /// <param name="from">from expression</param>
        /// <returns>table name</returns>
        private string ExtractTableNameInFrom(string from)
        {
            // idx starts at 0 so the loop body runs at least once. The loop ends only when no dot
            // is left or the text starts with a temporary-table prefix.
            int idx = 0;
            from = from.Trim();
            while (idx > -1)
            {
                // Temporary names starting with "@tmp@" or "[@tmp@" stop the scan before any dot
                // is stripped.
                if (from.StartsWith("[@tmp@") || from.StartsWith("@tmp@"))
                    break;

                // Everything up to and including each dot is dropped in turn. For example
                // "db.dbo.[Customer] c" becomes "dbo.[Customer] c" and then "[Customer] c".
                idx = from.IndexOf('.');
                if (idx > -1)
                {
                    from = from.Substring(idx + 1).Trim();
                    // idx is reset to 0 so the loop searches again. The IndexOf result of -1 is
                    // what ends the loop.
                    idx = 0;
                }
            }

            // A bracketed name is returned without its brackets, so "[Customer] c" gives
            // "Customer". An unbracketed name with an alias gives the text before the first space,
            // so "Orders o" gives "Orders". A '[' with no ']' makes Substring throw
            // ArgumentOutOfRangeException.
            if (from.StartsWith("["))
            {
                //cut the [tablename] from from expressions
                return from.Substring(1, from.IndexOf(']') - 1);
            }
            else if (from.IndexOf(" ") > 0)
                return from.Substring(0, from.IndexOf(' '));
            else
                return from;
        }


        /// <summary>
        /// A single part is materialised with SELECT INTO. Several parts are joined with UNION when
        /// they run on the current server, and parts from other databases are read on their own
        /// connections and bulk-copied in after the table is created.
        /// </summary>
        private void CreateTempTable(SqlConnection connect, (string select, string from, string where, string groupBy, string orderBy, FromTableInfo[] tables)[] queryParts)
        {
            // The type is set before anything runs, so it stays set even if a later step throws.
            sqlTableType = SqlTableType.TemporaryTable;
            // Caches each table's field list by resolved name, so a table used by several parts is
            // looked up only once.
            Dictionary<string, SQLFields[]> tableStructs = new Dictionary<string, SQLFields[]>();

            //dictionnaire à utiliser pour éviter les deadlock
            Dictionary<string, string> lastRequest = new Dictionary<string, string>();

            //contiendra les bases de données référencées
            Dictionary<string, Database.Sql.SqlDatabase> sources = new Dictionary<string, Database.Sql.SqlDatabase>();
            //et son index de hachage
            Dictionary<string, int> sourcesHash = new Dictionary<string, int>();
            // Filled by SQLConnect through ref and recorded per source in sourcesHash, so each
            // source can be disconnected with its own handle later.
            int locatedHFile = 0;

            // Collects the whole batch: SELECT INTO, ALTER, the clustered index and the optional
            // sort column. It is all run in one call further down.
            string def = string.Empty;

            string whereExpr = string.Empty;
            string orderBy = "";
            // Only the first ORDER BY term can set desc, and desc becomes the ADS_DESCENDING
            // property of the sort column.
            bool desc = false;


            // Single-part path. The select is rewritten in place in queryParts[0], so the
            // index-building code later sees the expanded column list.
            if (queryParts.Length == 1)
            {
                // selectFields is the parsed select list, used here to expand '*' items.
                var selectFields = SQLTools.ExtractSelect(queryParts[0].select);
                // Each '*' item is replaced by the bracketed columns of its table or tables,
                // skipping WB_ and computed columns. Other items are copied verbatim. For example,
                // "c.*, x+1 as y", where c has ID, NAME and WB_RECNO, becomes "c.[ID],c.[NAME],x+1
                // as y".
                if (queryParts[0].select.Contains("*"))
                {
                    StringBuilder select = new StringBuilder(capacity: 10240);
                    foreach (var sf in selectFields)
                    {
                        List<SQLFields> tab = new List<SQLFields>();
                        if (!sf.isExpression && sf.Item1.Contains('*'))
                        {
                            if (!string.IsNullOrEmpty(sf.from))
                            {
                                // An item like "c.*" is matched to its table by alias, ignoring
                                // case. With no matching alias, an empty table name is passed on
                                // to GetTableFields.
                                string currentTable = queryParts[0].tables.FirstOrDefault(x => x.alias.Equals(sf.from, StringComparison.InvariantCultureIgnoreCase))?.GetTableName(sqlObj) ?? string.Empty;
                                tab.AddRange(SQLTools.GetTableFields(sqlObj, currentTable));
                            }
                            else
                            {
                                // A bare '*' expands the columns of every table in the part, in
                                // FROM order.
                                foreach (var table in queryParts[0].tables)
                                {
                                    string currentTable = table.GetTableName(sqlObj);
                                    tab.AddRange(SQLTools.GetTableFields(sqlObj, currentTable));
                                }
                            }

                            foreach (var f in tab)
                            {
                                // The WB_ prefix test is case-sensitive. Bookkeeping columns are
                                // left out because they are re-added below in a fixed form.
                                if (!f.fieldName.StartsWith("WB_") && !f.isComputed)
                                {
                                    if (select.Length > 0)
                                        select.Append(",");


                                    if (string.IsNullOrEmpty(sf.from))
                                        select.Append("[" + f.fieldName + "]");
                                    else
                                        select.Append(sf.from + ".[" + f.fieldName + "]");
                                }

                            }
                            // The star item itself is never appended, only its expansion.
                            continue;
                        }

                        if (select.Length > 0)
                            select.Append(",");

                        // A null item text is appended as an empty string, but the comma before it
                        // is still written.
                        select.Append(sf.Item1 ?? "");

                    }
                    queryParts[0].select = select.ToString();
                }
                else if (queryParts[0].select.IndexOf(".percent", StringComparison.InvariantCultureIgnoreCase) > -1)
                {
                    // PERCENT is a reserved keyword in T-SQL, so a qualified column with that name
                    // must be bracketed. Only the all-lower and all-upper spellings are replaced.
                    queryParts[0].select = queryParts[0].select.Replace(".percent", ".[percent]").Replace(".PERCENT", ".[PERCENT]");
                }

                // Adds a 64-space placeholder column, so the created table always has a WB_HASH
                // column of that width.
                if (queryParts[0].select.IndexOf("WB_HASH", StringComparison.InvariantCultureIgnoreCase) == -1)
                    queryParts[0].select += ",space(64) as WB_HASH";

                // Adds a null WB_DELETED column when the select does not carry one. Its type is
                // then fixed by the ALTER TABLE further down.
                if (!queryParts[0].select.ToUpper().Contains("WB_DELETED") && queryParts[0].select != "*")
                    queryParts[0].select += ",null as WB_DELETED";

                // When deleted rows are hidden, one filter per table is put in front of the
                // existing where. For example, tables a and b with where "x=1" give
                // "isnull(a.wb_deleted,0)=0 AND isnull(b.wb_deleted,0)=0 AND x=1". A null flag
                // counts as not deleted.
                if (!currentIndex.ActiveQuery.ShowDeleted())
                {
                    foreach (var table in queryParts[0].tables)
                    {
                        if (!string.IsNullOrEmpty(whereExpr))
                            whereExpr += " AND ";

                        if (string.IsNullOrEmpty(table.alias))
                            whereExpr += "isnull([" + table.GetTableName(sqlObj) + "].wb_deleted,0)=0 ";
                        else
                            whereExpr += "isnull(" + table.alias + ".wb_deleted,0)=0 ";
                    }
                    queryParts[0].where = whereExpr + (string.IsNullOrEmpty(queryParts[0].where) ? string.Empty : " AND " + queryParts[0].where);
                }

                //on doit adapter les expressions qui doivent etre compatibles avec une création de table
                if (queryParts[0].select.IndexOf("ROWID", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    queryParts[0].select = queryParts[0].select.Replace("ROWID", $"('{queryParts[0].from}' + RIGHT(space(8)+trim(convert(char(8), WB_RECNO)), 8)) as ROWID");

                //on cree la requete en rajoutant le numero d'enregistrement identity
                def = "SELECT " + queryParts[0].select + ", IDENTITY(NUMERIC(8,0),1,1) AS WB_RECNO INTO [" + sqlName +
                        "] FROM " + queryParts[0].from + " " + (string.IsNullOrEmpty(queryParts[0].where) ? "" : "WHERE " + queryParts[0].where) +
                        " " + (string.IsNullOrEmpty(queryParts[0].groupBy) ? "" : "GROUP BY " + queryParts[0].groupBy) +
                        " " + (string.IsNullOrEmpty(queryParts[0].orderBy) ? "" : " ORDER BY " + queryParts[0].orderBy) + ";";

                // Kept for the sort-column step. IDENTITY(NUMERIC(8,0),1,1) in the SELECT INTO
                // numbers the copied rows 1, 2, 3 and so on as WB_RECNO, with at most eight
                // digits.
                orderBy = queryParts[0].orderBy;
            }
            else
            {
                // Collects the local parts as one UNION. Plain UNION also removes rows that are
                // exact duplicates across the parts.
                StringBuilder allRequest = new StringBuilder();
                for (int i = 0; i < queryParts.Count(); i++)
                {
                    // An empty strDbName means the part runs on the current connection. A
                    // non-empty one names the source folder whose rows are bulk-copied later.
                    string strDbName = "";
                    foreach (var table in queryParts[i].tables)
                    {
                        // Quotes are removed so the path tests and File.Exists below see a plain
                        // path.
                        string currentTable = table.table.Replace("\"", "");

                        #region gére les tables story book
                        //base story book ???
                        if (!SQLTools.IsPathSame(sqlObj.sqlData.pathName, currentTable) && !SQLTools.IsPathSame(sqlObj.sqlData.tempPath, currentTable) && File.Exists(Path.Combine(Path.GetDirectoryName(currentTable), "folder.data")))
                        {
                            // The source is named after the folder that holds the table. For
                            // example "base\Sales\orders" gives "Sales". This branch applies only
                            // when the table is outside both pathName and tempPath and that folder
                            // contains a folder.data file.
                            strDbName = Path.GetFileName(Path.GetDirectoryName(currentTable));
                            Database.Sql.SqlDatabase sqlDb = null;
                            // Connections are cached per folder name, so a later part that uses
                            // the same folder reuses the connection from sources.
                            if (!sources.TryGetValue(strDbName, out sqlDb))
                            {
                                // The connection string comes from folder.data. If that file is
                                // not valid, sqlDb stays null and the table is treated as local
                                // below.
                                FolderXml folder = new FolderXml(Path.Combine(Path.GetDirectoryName(currentTable), "folder.data"));
                                if (folder.IsXmlValid())
                                {
                                    sqlDb = new Database.Sql.SqlDatabase();
                                    // Opens the source connection and returns its handle in
                                    // locatedHFile.
                                    sqlDb.sqlClass.SQLConnect(new SqlConnectionStringBuilder(folder.GetConnectionString()), Path.GetDirectoryName(currentTable) + "\\", ref locatedHFile);
                                    //si c'est le premier handle, on le laisse pour la lecture des requetes
                                    if (i != 0)
                                    {
                                        // Only parts after the first are registered. The first
                                        // part's connection is closed just below, so that part is
                                        // treated as local.
                                        sources.Add(strDbName, sqlDb);
                                        sourcesHash.Add(strDbName, locatedHFile);
                                    }
                                }
                            }

                            //on récupère la table pour créer les colonnes
                            if (sqlDb != null)
                            {
                                // The table name is resolved against the source's own SQL class,
                                // not against the current one.
                                currentTable = table.GetTableName(sqlDb.sqlClass);
                                //la premiere requete est ouverte dans la lecture du cursor
                                //il faut donc la refermer pour pouvoir la réouvrir via le cursor d'extraction
                                if (i == 0)
                                {
                                    // For part 0 the source connection is closed and strDbName is
                                    // cleared. Part 0 therefore goes into the local UNION instead
                                    // of into lastRequest.
                                    sqlDb.Disconnect(locatedHFile);
                                    locatedHFile = 0;
                                    strDbName = "";
                                    sqlDb = null;
                                }
                            }
                            else
                            {
                                // No usable connection was opened, so the name is resolved on the
                                // current server and the part stays local.
                                currentTable = table.GetTableName(sqlObj);

                                //on passe en serveur courant
                                strDbName = "";
                            }
                        }
                        else
                            currentTable = table.GetTableName(sqlObj);
                        #endregion gére les tables story book


                        // Field lists are always read through sqlObj and stored under the resolved
                        // table name.
                        if (!tableStructs.ContainsKey(currentTable))
                            tableStructs.Add(currentTable, SQLTools.GetTableFields(sqlObj, currentTable));
                    }

                    // The UNION separator is written only for local parts. Parts from other
                    // databases never enter allRequest.
                    if (string.IsNullOrEmpty(strDbName))
                    {
                        if (allRequest.Length > 0)
                            allRequest.Append(" UNION ");
                    }

                    // A bare '*' expands to the columns of the part's first table, without WB_ and
                    // computed columns. It then adds the hash placeholder and keeps the source's
                    // own WB_DELETED.
                    if (queryParts[i].select == "*")
                    {
                        StringBuilder select = new StringBuilder();
                        foreach (var f in tableStructs[queryParts[i].tables[0].GetTableName(sqlObj)])
                        {
                            if (!f.fieldName.StartsWith("WB_") && !f.isComputed)
                            {
                                if (select.Length > 0)
                                    select.Append(",");

                                select.Append("[" + f.fieldName + "]");
                            }

                        }
                        // For example, columns ID and NAME give "[ID],[NAME], space(64) as
                        // WB_HASH, WB_DELETED".
                        queryParts[i].select = select.ToString() + ", space(64) as WB_HASH, WB_DELETED";
                    }

                    // The hash and deleted columns are added as in the single-part path, so every
                    // UNION member has the same trailing columns.
                    if (queryParts[i].select.IndexOf("WB_HASH", StringComparison.InvariantCultureIgnoreCase) == -1)
                        queryParts[i].select += ",space(64) as WB_HASH";

                    if (queryParts[i].select.IndexOf("WB_DELETED", StringComparison.InvariantCultureIgnoreCase) == -1)
                        queryParts[i].select += ",null as WB_DELETED";

                    // whereExpr is reset for each part, so each part gets filters only for its own
                    // tables.
                    if (!currentIndex.ActiveQuery.ShowDeleted())
                    {
                        whereExpr = string.Empty;
                        foreach (var table in queryParts[i].tables)
                        {
                            if (!string.IsNullOrEmpty(whereExpr))
                                whereExpr += " AND ";

                            if (string.IsNullOrEmpty(table.alias))
                                whereExpr += "isnull([" + table.GetTableName(sqlObj) + "].wb_deleted,0)=0 ";
                            else
                                whereExpr += "isnull(" + table.alias + ".wb_deleted,0)=0 ";
                        }
                        queryParts[i].where = whereExpr + (string.IsNullOrEmpty(queryParts[i].where) ? string.Empty : " AND " + queryParts[i].where);
                    }

                    //on doit adapter les expressions qui doivent etre compatibles avec une création de table
                    if (queryParts[i].select.IndexOf("ROWID", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        queryParts[i].select = queryParts[i].select.Replace("ROWID", $"('{connect.Database}{queryParts[i].from}' + RIGHT(space(8)+trim(convert(char(8), WB_RECNO)), 8)) as ROWID");


                    // Each part is written without its ORDER BY, since individual members of a
                    // UNION cannot carry one. Parts from other databases are stored with their
                    // source name for the bulk copy.
                    if (string.IsNullOrEmpty(strDbName))
                        allRequest.AppendLine("SELECT " + queryParts[i].select + " FROM " + queryParts[i].from + " " + (string.IsNullOrEmpty(queryParts[i].where) ? "" : "WHERE " + queryParts[i].where) + " " + (string.IsNullOrEmpty(queryParts[i].groupBy) ? "" : "GROUP BY " + queryParts[i].groupBy));
                    else
                        lastRequest.Add("SELECT " + queryParts[i].select + " FROM " + queryParts[i].from + " " + (string.IsNullOrEmpty(queryParts[i].where) ? "" : "WHERE " + queryParts[i].where) + " " + (string.IsNullOrEmpty(queryParts[i].groupBy) ? "" : "GROUP BY " + queryParts[i].groupBy), strDbName);

                    // Overwritten on every pass, so the ORDER BY of the last part is the one used
                    // for the sort column.
                    orderBy = queryParts[i].orderBy;
                }

                //on met ensemble toutes les requetes dans une 
                def = "SELECT *, IDENTITY(NUMERIC(8,0),1,1) AS WB_RECNO INTO [" + sqlName + "] FROM (" + allRequest.ToString() + ") as T00;";
            }


            // The three-part name is used by every later statement of the batch.
            string tableName = "[" + dbName + "].[" + schema + "].[" + sqlName + "]";

            // Gives wb_deleted a fixed nullable BIT type, whatever type SELECT INTO inferred. The
            // clustered index on wb_recno stores the rows in record-number order.
            def += "ALTER TABLE " + tableName + " ALTER COLUMN wb_deleted BIT null;" +
                   "CREATE CLUSTERED INDEX [WB_RECNO_CLUSTEREDIDX] ON " + tableName + " (wb_recno);";

            //ajouter le champ contenant l'expression de tri
            if (!string.IsNullOrEmpty(orderBy))
            {
                // Collects the sort terms, each turned into text and joined with '+', to form one
                // string key.
                StringBuilder idxExpression = new StringBuilder();
                // Holds every field of part 0's tables. Aliased tables also get copies named
                // "alias.field", so qualified order terms can be looked up directly.
                List<SQLFields> pickFields = new List<SQLFields>();

                foreach (var table in queryParts[0].tables)
                {
                    var fields = SQLTools.GetTableFields(sqlObj, table.GetTableName(sqlObj));
                    pickFields.AddRange(fields);
                    if (!string.IsNullOrEmpty(table.alias))
                    {
                        foreach (var field in fields)
                        {
                            // For example, alias c with field NAME adds a copy named "c.NAME" with
                            // the same length, type and flags.
                            pickFields.Add(new SQLFields() { fieldName = table.alias + "." + field.fieldName, fieldLength = field.fieldLength, fieldDecimal = field.fieldDecimal, fieldType = field.fieldType, isNullable = field.isNullable, isComputed = field.isComputed, isIdentity = field.isIdentity });
                        }
                    }
                }

                var _pickField = pickFields.ToArray();

                // The select list of part 0 after the rewrites above. It is used to resolve
                // ordinal positions and aliases in the ORDER BY.
                var selectFields = SQLTools.ExtractSelect(queryParts[0].select);

                // Splits the ORDER BY on commas outside parentheses. For example "ISNULL(a,b)
                // DESC, c" gives "ISNULL(a,b) DESC" and " c".
                int parenthesis = 0;
                StringBuilder currentToken = new StringBuilder();
                List<string> splitParts = new List<string>();
                foreach (char c in orderBy)
                {
                    if (c == '(')
                    { parenthesis++; currentToken.Append(c); }
                    else if (c == ')')
                    { parenthesis--; currentToken.Append(c); }
                    else if (c == ',' && parenthesis == 0)
                    {
                        // C'est un séparateur de niveau 0
                        splitParts.Add(currentToken.ToString());
                        currentToken.Clear();
                    }
                    else
                    {
                        currentToken.Append(c);
                    }
                }
                // The last term has no trailing comma, so it is added after the loop.
                if (currentToken.Length > 0)
                    splitParts.Add(currentToken.ToString());

                for (int i = 0; i < splitParts.Count; i++)
                {
                    string token = splitParts[i];

                    string idxExpr = string.Empty;
                    // The direction word is cut off. " ASC" is looked for first and " DESC" only
                    // if " ASC" is absent.
                    if (token.IndexOf(" ASC", StringComparison.InvariantCultureIgnoreCase) > -1)
                        idxExpr = token.Substring(0, token.IndexOf(" ASC", StringComparison.InvariantCultureIgnoreCase)).Trim();
                    else if (token.IndexOf(" DESC", StringComparison.InvariantCultureIgnoreCase) > -1)
                    {
                        // Only the first term's direction sets desc. Later DESC terms are stripped
                        // but do not change the stored direction.
                        if (i == 0)
                            desc = true;
                        idxExpr = token.Substring(0, token.IndexOf(" DESC", StringComparison.InvariantCultureIgnoreCase)).Trim();
                    }
                    else
                        idxExpr = token.Trim();

                    //on doit gérer le fait que les index peuvent être des indexs qui font reference aux colonnes de sortie

                    if (int.TryParse(idxExpr, out int selectPos))
                    {
                        // A numeric term is a 1-based position in the select list, so "2" refers
                        // to selectFields[1]. If that item has an alias, the alias goes into the
                        // key as it stands. Position 0 or one past the list end would throw.
                        if (!string.IsNullOrEmpty(selectFields[selectPos - 1].alias))
                        {
                            idxExpression.Append((idxExpression.Length > 0 ? "+" : "") + selectFields[selectPos - 1].alias);
                            continue;
                        }
                        else
                        {
                            // Without an alias, the item's expression is used. A plain column
                            // keeps its table qualifier, such as "c.NAME".
                            idxExpr = selectFields[selectPos - 1].expr;
                            if (!selectFields[selectPos - 1].isExpression)
                            {
                                if (!string.IsNullOrEmpty(selectFields[selectPos - 1].from))
                                    idxExpr = selectFields[selectPos - 1].from + "." + idxExpr;
                            }
                        }
                    }
                    //mais il faut tenir compte de la fonction d'aggregation
                    int functionParamStart = idxExpr.IndexOf('(');
                    // A '(' after position 0 marks a function call. Its arguments are mapped to
                    // the new table's columns, because the computed column is defined on that
                    // table.
                    if (functionParamStart > 0)
                    {
                        // If the whole call matches an aliased select item exactly
                        // (case-sensitive), the alias replaces it.
                        var searchSelectExpr = selectFields.FirstOrDefault(x => !string.IsNullOrEmpty(x.alias) && x.expr.Equals(idxExpr));
                        if (searchSelectExpr.expr != null)
                        {
                            idxExpr = searchSelectExpr.alias;
                        }
                        else
                        {
                            // Otherwise the arguments are rebuilt piece by piece. For example,
                            // "UPPER(c.NAME)" with NAME known becomes "UPPER([NAME])": "UPPER(" is
                            // copied, "c.NAME" is collected up to ')', its qualifier is dropped,
                            // and "[NAME])" is appended.
                            StringBuilder strFuncExpr = new StringBuilder();
                            StringBuilder param = new StringBuilder();
                            strFuncExpr.Append(idxExpr.Substring(0, functionParamStart + 1));
                            for (int j = functionParamStart + 1; j < idxExpr.Length; j++)
                            {
                                char c = idxExpr[j];

                                if (c == ',' || c == '(' || c == ')')
                                {
                                    // Each text run ending at ',', '(' or ')' becomes [alias] when
                                    // it exactly equals an aliased select item.
                                    searchSelectExpr = selectFields.FirstOrDefault(x => !string.IsNullOrEmpty(x.alias) && x.expr.Equals(param.ToString()));
                                    if (searchSelectExpr.expr != null)
                                    {
                                        param.Clear();
                                        param.Append("[" + searchSelectExpr.alias + "]");
                                    }
                                    else
                                    {
                                        //on irait peut-etre un champ  avec une reference de table 
                                        int firstIdx = param.ToString().IndexOf('.');
                                        // A qualified run whose field name is known is reduced to
                                        // the bracketed bare field. An unknown run is copied
                                        // unchanged.
                                        if (firstIdx > 0)
                                        {
                                            string pField = param.ToString().Substring(firstIdx + 1, param.Length - firstIdx - 1);
                                            if (_pickField.FirstOrDefault(x => x.fieldName.Equals(pField, StringComparison.InvariantCultureIgnoreCase)) != null)
                                            {
                                                param.Clear();
                                                param.Append("[" + pField + "]");
                                            }
                                        }
                                    }

                                    strFuncExpr.Append(param?.ToString() + c.ToString());
                                    param.Clear();
                                }
                                else
                                    param.Append(c);
                            }
                            // The rebuilt call is added to the key without any char conversion.
                            idxExpr = strFuncExpr.ToString();
                        }
                    }
                    else
                    {
                        //cherche une correspondance dans les champs retournés
                        var searchSelectExpr = selectFields.FirstOrDefault(x => !string.IsNullOrEmpty(x.alias) && x.expr.Equals(idxExpr.ToString()));
                        // A plain term that equals an aliased select item is converted through
                        // that alias, provided the term also names a known field.
                        if (searchSelectExpr.expr != null)
                        {
                            //récupére le champ dans la liste des champs
                            var field = _pickField.FirstOrDefault(x => x.fieldName.Equals(idxExpr, StringComparison.InvariantCultureIgnoreCase));
                            if (field != null)
                            {
                                // Every part of the key is made fixed-width text so that '+' joins
                                // them. A date becomes yyyymmdd through style 112, or eight spaces
                                // when null. Any other field uses its own length, so a field of
                                // length 10 gives CONVERT([char](10),[alias]).
                                if (field.GetAdsType() == AdsFieldType.DATE)
                                    idxExpr = "iif([" + searchSelectExpr.alias + "] is null, space(8),convert(VARCHAR,[" + searchSelectExpr.alias + "],112)) ";
                                else
                                    idxExpr = $" CONVERT([char]({field.fieldLength}),[{searchSelectExpr.alias}])";

                                //on peut ajouter l'expression à l'index
                                idxExpression.Append((idxExpression.Length > 0 ? "+" : "") + idxExpr);
                                // This term is already in the key, so the general append at the
                                // end of the loop is skipped.
                                continue;
                            }
                        }

                        //peut etre un champ d'une table 
                        int firstIdx = idxExpr.IndexOf('.');
                        // A qualified term such as "c.NAME" is reduced to "NAME" and matched again
                        // against aliased select items.
                        if (firstIdx > 0)
                        {
                            idxExpr = idxExpr.Substring(firstIdx + 1, idxExpr.Length - firstIdx - 1);
                            searchSelectExpr = selectFields.FirstOrDefault(x => !string.IsNullOrEmpty(x.alias) && x.expr.Equals(idxExpr.ToString()));
                            if (searchSelectExpr.expr != null)
                            {
                                //récupére le champ dans la liste des champs
                                var field = _pickField.FirstOrDefault(x => x.fieldName.Equals(idxExpr, StringComparison.InvariantCultureIgnoreCase));
                                if (field != null)
                                {
                                    if (field.GetAdsType() == AdsFieldType.DATE)
                                        idxExpr = "iif([" + searchSelectExpr.alias + "] is null, space(8),convert(VARCHAR,[" + searchSelectExpr.alias + "],112)) ";
                                    else
                                        idxExpr = $" CONVERT([char]({field.fieldLength}),{searchSelectExpr.alias})";

                                    //on peut ajouter l'expression à l'index
                                    idxExpression.Append((idxExpression.Length > 0 ? "+" : "") + idxExpr);
                                    continue;
                                }
                            }
                        }


                        // Bracketed or quoted names are matched with brackets and quotes removed,
                        // but the original text is kept inside the conversion.
                        if (idxExpr.StartsWith("[") || idxExpr.StartsWith("\""))
                        {
                            var field = _pickField.FirstOrDefault(x => x.fieldName.Equals(idxExpr.Replace("[", "").Replace("]", "").Replace("\"", ""), StringComparison.InvariantCultureIgnoreCase));
                            if (field != null)
                            {
                                if (field.GetAdsType() == AdsFieldType.DATE)
                                    idxExpr = "iif(" + idxExpr + " is null, space(8),convert(VARCHAR," + idxExpr + ",112))";
                                else
                                    idxExpr = $" CONVERT([char]({field.fieldLength}),{idxExpr})";
                            }
                        }
                        else
                        {
                            // A bare name that matches a known field is bracketed and converted. A
                            // name that matches no field goes into the key as written.
                            var field = _pickField.FirstOrDefault(x => x.fieldName.Equals(idxExpr, StringComparison.InvariantCultureIgnoreCase));
                            if (field != null)
                            {
                                if (field.GetAdsType() == AdsFieldType.DATE)
                                    idxExpr = "iif([" + idxExpr + "] is null, space(8),convert(VARCHAR,[" + idxExpr + "],112))";
                                else
                                    idxExpr = $" CONVERT([char]({field.fieldLength}),[{idxExpr}])";

                            }
                        }
                    }

                    //on peut ajouter l'expression à l'index
                    idxExpression.Append((idxExpression.Length > 0 ? "+" : "") + idxExpr);
                }

                // The sort column is created only when at least one term was produced.
                if (idxExpression.Length > 0)
                {
                    // The key becomes a persisted computed column with its own index. SQL Server
                    // allows PERSISTED only for deterministic expressions. The extended properties
                    // set ADS_UNIQUE, ADS_CUSTOM and ADS_COMPOUND to 0, ADS_DESCENDING from desc,
                    // ADS_EXPRESSION to the key text with single quotes doubled, and ADS_CONDITION
                    // to empty. The constructor opens an SQLIndex on this column.
                    def += string.Format("ALTER TABLE {0} ADD [CUR_ORDERBYIDX] as {1} PERSISTED;", tableName, idxExpression) +
                           "CREATE INDEX [CUR_ORDERBYIDX] ON " + tableName + " (CUR_ORDERBYIDX);" +
                           //adsproperty des extended propertise
                           " exec sp_addextendedproperty @name='ADS_UNIQUE', @value='0', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + sqlName + "], @level2type = N'Column', @level2name = [CUR_ORDERBYIDX];" +
                           " exec sp_addextendedproperty @name='ADS_CUSTOM', @value='0', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + sqlName + "], @level2type = N'Column', @level2name = [CUR_ORDERBYIDX];" +
                           " exec sp_addextendedproperty @name='ADS_DESCENDING', @value='" + (desc ? "1" : "0") + "', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + sqlName + "], @level2type = N'Column', @level2name = [CUR_ORDERBYIDX];" +
                           " exec sp_addextendedproperty @name='ADS_COMPOUND', @value='0', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + sqlName + "], @level2type = N'Column', @level2name = [CUR_ORDERBYIDX];" +
                           string.Format(" exec sp_addextendedproperty @name='ADS_EXPRESSION', @value='{0}', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{1}], @level2type = N'Column', @level2name = [CUR_ORDERBYIDX];", idxExpression.Replace("'", "''"), sqlName) +
                           " exec sp_addextendedproperty @name='ADS_CONDITION', @value='', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + sqlName + "], @level2type = N'Column', @level2name = [CUR_ORDERBYIDX];";
                }
            }


            // The whole batch runs in one call. On error it is rethrown here, before any bulk copy
            // starts.
            SQLTools.SqlExecuteNonQuery(def, connect, null, out Exception exc);
            if (exc != null)
                throw exc;

            //insert des données des autres sources
            if (lastRequest.Count > 0)
            {
                // The bulk copy writes into the new table on the same connection, with a
                // 240-second timeout for each write.
                SqlBulkCopy bc = new SqlBulkCopy(connect);
                bc.BulkCopyTimeout = 240;
                // The column list is read back from the created table. CUR_ORDERBYIDX is skipped
                // because a computed column cannot receive values.
                var strucFields = SQLTools.GetTableFields(sqlObj, sqlName);
                DataTable n = new DataTable(sqlName);

                bc.DestinationTableName = "[" + sqlName + "]";
                bc.ColumnMappings.Clear();

                foreach (var field in strucFields)
                {
                    if (field.fieldName.Equals("CUR_ORDERBYIDX", StringComparison.InvariantCultureIgnoreCase))
                        continue;
                    bc.ColumnMappings.Add(new SqlBulkCopyColumnMapping(field.fieldName, field.fieldName));

                    // The buffer's columns use the same names as the mappings, so each row lines
                    // up with the destination by name.
                    var col = new DataColumn(field.fieldName);
                    n.Columns.Add(col);
                }


                Exception copyError = null;
                foreach (var entry in lastRequest)
                {
                    // Only requests whose source is in sources are run. Others are skipped without
                    // error.
                    if (sources.TryGetValue(entry.Value, out Database.Sql.SqlDatabase sourceDb))
                    {
                        try
                        {
                            // The command runs on the source's own connection and transaction, not
                            // on the destination connection.
                            using (SqlCommand sc = new SqlCommand(entry.Key, sourceDb.sqlClass.mySqlConnection, sourceDb.sqlClass.mySqlTransaction))
                            {
                                using (SqlDataReader reader = sc.ExecuteReader())
                                {
                                    int enregCount = 0;
                                    // The buffer is emptied before each source so no rows carry
                                    // over between sources.
                                    n.Rows.Clear();
                                    while (reader.Read())
                                    {
                                        DataRow rn = n.NewRow();
                                        for (int i = 0; i < n.Columns.Count; i++)
                                        {
                                            // WB_RECNO is left unset. Without the KeepIdentity
                                            // option, SqlBulkCopy lets the server assign new
                                            // identity values, so copied rows continue the
                                            // numbering after the rows inserted by SELECT INTO.
                                            if (n.Columns[i].ColumnName.ToUpper() != "WB_RECNO")
                                                rn.SetField(i, reader[n.Columns[i].ColumnName]);
                                        }
                                        enregCount++;
                                        n.Rows.Add(rn);

                                        // Rows are flushed every 50,000 to limit memory. For
                                        // example, 120,000 rows are written as 50,000, 50,000,
                                        // then 20,000 after the loop.
                                        if (enregCount >= 50000)
                                        {
                                            bc.WriteToServer(n);
                                            n.Rows.Clear();
                                            enregCount = 0;
                                        }
                                    }

                                    if (n.Rows.Count > 0)
                                    {
                                        bc.WriteToServer(n);
                                        n.Rows.Clear();
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Only the first error is kept. The remaining sources are still
                            // copied, and cleanup still happens.
                            copyError = copyError ?? e;
                        }
                    }
                }
                bc.Close();

                //déconnexion de toutes les bases
                foreach (var entry in sources)
                {
                    // Every registered source is disconnected with the handle recorded when it was
                    // opened.
                    int handleId = 0;
                    if (sourcesHash.TryGetValue(entry.Key, out handleId))
                        entry.Value.Disconnect(handleId);
                }

                // The first copy error is raised only after all connections are closed.
                if (copyError != null)
                    throw copyError;

            }
        }



        /// <summary>
        /// Position the cursor on its first record
        /// </summary>
        /// <returns></returns>
        public bool Fill()
        {
            // Moves the active query of the current index to its first row and always reports
            // success.
            currentIndex.ActiveQuery.GotoTop();
            return true;
        }

        #region constructor

        /// <summary>
        /// Cnstructor of SQLCursor
        /// </summary>
        /// <param name="statement">sql statement to be processed and opened</param>
        /// <param name="sqlClass">sql class instance</param>
        public SQLCursor(SQLStatement statement, SQLClass sqlClass) : base(SQLTools.GetSqlObjTempName("tmp" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()),sqlClass.sqlData), AdsTableTypeOptions.ADS_CDX, AdsCharacterTypes.ADS_ANSI, AdsTableLockTypeOptions.ADS_COMPATIBLE_LOCKING, AdsTableCheckRightsOptions.ADS_CHECKRIGHTS, AdsOpenTableOptions.ADS_DEFAULT, sqlClass,SqlTableType.Table)
        {
            // The base constructor has already given this cursor a temporary name built from "tmp"
            // plus a random file-name stem. That name is replaced below if the request contains
            // INTO.
            this.statement = statement;
            // A local copy is used because the INTO clause is removed from it by reference.
            string sqlRequest = statement.sqlRequest;

            List<(string select, string from, string where, string groupBy, string orderBy, FromTableInfo[] tables)> queryParts = new List<(string select, string from, string where, string groupBy, string orderBy, FromTableInfo[] tables)>();

            // si le create cursor contient un into, il ne faut pas le prendre en compte, car il faudra le créer sous le noumde attendu
            string intoTable;
            // An INTO target becomes the cursor's name. A temporary target gets the
            // temporary-object form of its name, and any existing table of that name is dropped
            // first, so the new object can be created under it.
            SQLTools.RemoveIntoInADSRequest(ref sqlRequest, out intoTable);
            if (!string.IsNullOrEmpty(intoTable))
            {
                name = SQLTools.GetCleanTableName(intoTable, sqlObj.sqlData);
                //on ne devrait pas avoir de table temporaire
                if (SQLTools.IsTempTable(name, sqlObj.sqlData))
                    name = SQLTools.GetSqlObjTempName(name, sqlObj.sqlData);
                //si la table existe déjà, il faut l'effacer
                if (sqlObj.SQLTableExists(name))
                    sqlObj.DropTable(name);
            }


            // Each item gives the tables of one select part (Item1), the start of its FROM list
            // (Item2), the end of that list or -1 (Item3), and the SQL text (Item4).
            foreach (var data in SQLTools.ExtractSQLTablesToFromSelectQuery(sqlRequest))
            {
                // Copied because the foreach variable is read-only and Item4 is reassigned below.
                var part = data;

                StringBuilder from = new StringBuilder();
                List<SQLFields> fieldHandled = new List<SQLFields>();
                foreach (var table in part.Item1)
                {
                    //Il faut filtrer le corps du from pour gérer les differentes causes possibles :
                    //  SELECT * FROM FirstTable INNER JOIN SecondTable ON (FirstTable.key=SecondTable.key)
                    //  SELECT * FROM FirstTable,SecondTable
                    //  SELECT * FROM FirstTable

                    if (from.Length > 0)
                    {
                        // Tables in a plain list are joined with commas. A joined table gets only
                        // a space, since its join text comes from its own FROM expression.
                        if (string.IsNullOrEmpty(table.joinInfo))
                            from.Append(",");
                        else
                            from.Append(" ");
                    }

                    string strFrom = "";
                    string currentTable = table.table.Replace("\"", "");

                    //base story book ???
                    if (!SQLTools.IsPathSame(sqlObj.sqlData.pathName, currentTable) && !SQLTools.IsPathSame(sqlObj.sqlData.tempPath, currentTable) && File.Exists(Path.Combine(Path.GetDirectoryName(currentTable), "folder.data")))
                        strFrom = table.GetFromExpression(currentTable);
                    else
                        strFrom = table.GetFromExpression(sqlObj);
                    // Tables from another folder use an expression built from their path. Local
                    // tables resolve through sqlObj.
                    from.Append(strFrom);

                    // Collects the fields of all tables in the part for ParseDBFSQL.
                    fieldHandled.AddRange(SQLTools.GetFieldsFromTableInfo(table, sqlObj.sqlData));
                }

                string end = string.Empty;
                if (part.Item3 > -1)
                    end = part.Item4.Substring(part.Item3);

                // The text between Item2 and Item3 is replaced by the rebuilt list. For example,
                // with Item4 "SELECT * FROM a WHERE x=1", Item2 14 and Item3 15, the result is
                // "SELECT * FROM " plus the new list plus " WHERE x=1". When Item3 is -1, nothing
                // after the list is kept.
                string sql = part.Item4.Substring(0, part.Item2) + from.ToString() + end;
                part.Item4 = SQLTools.ParseDBFSQL(sql, fieldHandled, sqlObj.sqlData);
                (string select, string from, string where, string groupBy, string orderBy, FromTableInfo[] tables) queryPart =
                    (string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, part.Item1);

                string alias;
                // Splits the rewritten text into its clauses. The tables of the part stay attached
                // to the tuple.
                SQLTools.ExtractSqlSelectClause(part.Item4, out queryPart.select, out queryPart.from, out queryPart.where, out queryPart.groupBy, out queryPart.orderBy, out alias);

                // Without GROUP BY, an ORDER BY that has no wb_recno gets each table's WB_RECNO as
                // a tie-breaker. For example, "NAME" with alias c becomes "NAME, c.WB_RECNO", so
                // rows with equal keys keep a fixed order.
                if (string.IsNullOrEmpty(queryPart.groupBy) && !string.IsNullOrEmpty(queryPart.orderBy) && queryPart.orderBy.IndexOf("wb_recno", StringComparison.CurrentCultureIgnoreCase) == -1)
                {
                    foreach (var table in queryPart.tables)
                        queryPart.orderBy += ", " + (string.IsNullOrEmpty(table.alias) ? table.GetTableName(sqlObj) : table.alias) + ".WB_RECNO";
                }
                queryParts.Add(queryPart);
            }

            // Both indexes read by WB_RECNO. The second one is the ascending natural order used
            // when no sort column exists.
            recnoIndex = new SQLIndex(this, "WB_RECNO");
            naturalOrderIndex = new SQLIndex(this, "WB_RECNO") { isDescending = false, Name = "NATURAL_ORDER" };

            //l'intérêt de prendre un curseur en statique est de remplir la table temporaire en FULL
            bool static_cursor = statement.isStaticCursor;

            // Stays null unless a CUR_ORDERBYIDX column is expected. It decides which index is
            // refreshed at the end.
            SQLIndex orderByIndex = null;

            // la requete est une requete classique sans jointure, pas de distinct
            // on créé à la volée une vue
            //si le cursor est static, on doit créer une table temporaure
            if ((queryParts.Count > 1 || queryParts[0].from.IndexOf(" JOIN ", StringComparison.InvariantCultureIgnoreCase) > -1 || queryParts[0].from.IndexOf(",", StringComparison.InvariantCultureIgnoreCase) > -1 || queryParts[0].select.IndexOf(" DISTINCT ", StringComparison.InvariantCultureIgnoreCase) > -1 || !string.IsNullOrEmpty(queryParts[0].groupBy)) || static_cursor)
            {
                // A temporary table is built for several parts, a FROM with " JOIN " or a comma, "
                // DISTINCT " in the select, a GROUP BY, or a static cursor. Any other request
                // becomes a view. Both are created on the system connection.
                CreateTempTable(sqlClass.systemSqlConnection, queryParts.ToArray());
                // The cursor is registered in the handles only after creation succeeds. A failure
                // throws before this line.
                sqlClass._handles.AddCursor(this);

                {
                    // A sort index is opened only when part 0 has an ORDER BY, matching the column
                    // that CreateTempTable builds from a non-empty order.
                    if (!string.IsNullOrWhiteSpace(queryParts[0].orderBy))
                    {
                        orderByIndex = new SQLIndex(this, "CUR_ORDERBYIDX") { Name = "CUR_ORDERBYIDX" };
                        sqlClass._handles.AddIndex(orderByIndex);
                    }
                }
            }
            else
            {
                // Single plain part: a view over the rewritten select, where and order.
                CreateTempView(sqlClass.systemSqlConnection, queryParts[0].select, queryParts[0].from, queryParts[0].where, queryParts[0].orderBy ,alias);
                sqlClass._handles.AddCursor(this);
            }

            // The field description is read from the object just created. The final refresh then
            // reads that object through sqlNameToRead on mySqlConnection, using the sort index
            // when one was opened and natural record order otherwise.
            ResetFieldDescription(sqlClass.systemSqlConnection);


            //pour les lectures sql de 1.lérement user-interface ou 2.dans le cas d'une requete à l'oeil,
            //on doit passer par les handles Le curseur d'accés sera donc le handle 2 

            if (orderByIndex != null)
                orderByIndex.ActiveQuery.RefreshData(orderByIndex, sqlNameToRead, sqlClass.mySqlConnection);
            else
                naturalOrderIndex.ActiveQuery.RefreshData(naturalOrderIndex, sqlNameToRead, sqlClass.mySqlConnection);
        }
        #endregion constructor

    }

}
