/*
 * Turns a parsed query statement into a readable server-side result set. The constructor rewrites
 * the request text and splits it into one or more SELECT parts. Each part's FROM tables are
 * resolved either locally or through a folder holding its own folder.data connection file.
 * Single-table queries without DISTINCT or GROUP BY become a view. Joins, unions, DISTINCT, GROUP
 * BY and static cursors are materialized with SELECT ... INTO, numbered by an identity WB_RECNO
 * column. When ordered, such a table also gets a persisted computed CUR_ORDERBYIDX key column, and
 * parts read from another database are bulk-copied in afterwards. The cursor and any order index
 * are then registered, field descriptions are reloaded and the active query is refreshed.
 */
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Obdalin.Database.Sql;

namespace Obdalin.Database.Class.SQL
{
    /// <summary>
    /// A result-set handle derived from SQLTable, so once built it is read like any table through
    /// its indexes. Its object name is a generated temporary name unless the request carries an
    /// INTO target.
    /// </summary>
    [ComVisible(false)]
    public class SQLCursor : SQLTable, IHandle
    {
        /// <summary>
        /// Decomposition final pour une requete SQL
        /// </summary>
        public SQLCursor(SQLStatement statement, SQLClass sqlClass) : base(SQLTools.GetSqlObjTempName("tmp" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()), sqlClass.sqlData), AdsTableTypeOptions.ADS_CDX, AdsCharacterTypes.ADS_ANSI, AdsTableLockTypeOptions.ADS_COMPATIBLE_LOCKING, AdsTableCheckRightsOptions.ADS_CHECKRIGHTS, AdsOpenTableOptions.ADS_DEFAULT, sqlClass, SqlTableType.Table)
        {
            //Le statement
            this.statement = statement;
            // Rewrites "select*" as "Select *" regardless of case, so the star is seen as its own
            // token by the select parsers. It also turns each CRLF into a space so the clause
            // extraction works on a single line; a lone CR or LF is left untouched.
            string sqlRequest = statement.sqlRequest.Replace("select*", "Select *", StringComparison.InvariantCultureIgnoreCase).Replace("\r\n"," ");
            // One entry per SELECT part after its FROM list has been rewritten. Each entry carries
            // the split clauses plus the table descriptions, which are later used for star
            // expansion, deleted-row filters and WB_RECNO tie-breakers.
            var queryParts = new List<(string Select, string From, string Where, string Group, string OrderBy, FromTableInfo[] fromTableInfo)>();

            // Removes any INTO target from the request text and returns it in intoTable; an empty
            // result leaves the generated temporary name in place.
            SQLTools.RemoveIntoInADSRequest(ref sqlRequest, out string intoTable);
            if (!string.IsNullOrEmpty(intoTable))
            {
                // With an INTO target, the cursor takes that table's cleaned name instead of the
                // random one, so the result is created under the requested name.
                name = SQLTools.GetCleanTableName(intoTable, sqlObj.sqlData);
                // Names recognised as temporary tables are mapped again through GetSqlObjTempName,
                // the same mapping the constructor applied to the random name.
                if (SQLTools.IsTempTable(name, sqlObj.sqlData))
                {
                    name = SQLTools.GetSqlObjTempName(name, sqlObj.sqlData);
                }

                // An existing object of that name is dropped first, because SELECT ... INTO fails
                // when the destination table already exists.
                if (sqlObj.SQLTableExists(name))
                {
                    sqlObj.DropTable(name);
                }
            }

            // Each item describes one SELECT part: its tables, the Start and End character offsets
            // of the FROM table list inside Clause, and the clause text itself. An End of -1 means
            // nothing follows the table list.
            foreach (var (Tables, Start, End, Clause) in SQLTools.ExtractSQLTablesToFromSelectQuery(sqlRequest))
            {
                // The deconstructed values are regrouped into a mutable tuple so that Clause can
                // be replaced after rewriting.
                var parameters = (Tables, Start, End, Clause);
                // strFrom collects the rebuilt table list. fieldList gathers the fields of every
                // table in it, so that ParseDBFSQL can resolve names across all of them.
                StringBuilder strFrom = new StringBuilder();
                List<SQLFields> fieldList = new List<SQLFields>();
                foreach (var table in parameters.Tables)
                {
                    string fromExpression = "";
                    // A comma separates plain tables, while a table carrying join text is appended
                    // after a single space so the join wording stays intact. For example, "a"
                    // followed by a table with join info yields "a LEFT JOIN b ON ...".
                    if (strFrom.Length > 0) strFrom.Append(string.IsNullOrEmpty(table.joinInfo) ? "," : " ");
                    // The table reference is used as a path with its double quotes removed.
                    var parentDossier = table.table.Replace("\"", "");
                    // A path lying outside both the data path and the temp path, whose directory
                    // contains a folder.data file, belongs to another database. Its FROM text is
                    // therefore built from that path rather than from the local connection object.
                    if (!SQLTools.IsPathSame(sqlObj.sqlData.pathName, parentDossier) && !SQLTools.IsPathSame(sqlObj.sqlData.tempPath, parentDossier) &&
                        File.Exists(Path.Combine(Path.GetDirectoryName(parentDossier), "folder.data")))
                    {
                        fromExpression = table.GetFromExpression(parentDossier);
                    }
                    else
                    {
                        fromExpression = table.GetFromExpression(sqlObj);
                    }
                    strFrom.Append(fromExpression);

                    // Field lists from all tables are concatenated, so a name present in two
                    // tables appears twice in fieldList.
                    fieldList.AddRange(SQLTools.GetFieldsFromTableInfo(table, sqlObj.sqlData));
                }
                string strSuffixe = string.Empty;
                // The suffix is everything from End onward, for example the WHERE, GROUP BY and
                // ORDER BY text; with End at -1 there is none.
                if (parameters.End > -1)
                {
                    strSuffixe = parameters.Clause.Substring(parameters.End);
                }
                // For "SELECT * FROM a WHERE x=1" with Start 14 and End 15, this gives "SELECT *
                // FROM " followed by the rebuilt list, then " WHERE x=1".
                string strSql = parameters.Clause.Substring(0, parameters.Start) + strFrom.ToString() + strSuffixe;
                // The rebuilt statement is rewritten against the collected fields and the database
                // settings, and the result replaces Clause before it is split into clauses.
                parameters.Clause = SQLTools.ParseDBFSQL(strSql, fieldList, sqlObj.sqlData);
                var queryPart = (Select: string.Empty, From: string.Empty, Where: string.Empty, Group: string.Empty, OrderBy: string.Empty, fromTableInfo: parameters.Tables);
                // Splits the rewritten statement into its SELECT, FROM, WHERE, GROUP BY and ORDER
                // BY texts; the sixth output is not needed here.
                SQLTools.ExtractSqlSelectClause(parameters.Clause, out queryPart.Select, out queryPart.From, out queryPart.Where, out queryPart.Group, out queryPart.OrderBy, out _);

                // Tie-breakers are added only to ungrouped parts that have an ORDER BY which does
                // not already mention wb_recno; a grouped result has no per-row WB_RECNO to add.
                if (string.IsNullOrEmpty(queryPart.Group) && !string.IsNullOrEmpty(queryPart.OrderBy))
                {
                    if (queryPart.OrderBy.IndexOf("wb_recno", StringComparison.CurrentCultureIgnoreCase) == -1)
                    {
                        foreach (var tablInf in queryPart.fromTableInfo)
                        {
                            // Each table's WB_RECNO is appended as a final sort key, using the
                            // alias when there is one and the table name otherwise. For example,
                            // "name" over tables c and Orders becomes "name, c.WB_RECNO,
                            // Orders.WB_RECNO", so equal names are ordered by record number.
                            queryPart.OrderBy += ", " + (string.IsNullOrEmpty(tablInf.alias) ? tablInf.GetTableName(sqlObj) : tablInf.alias) + ".WB_RECNO";
                        }
                    }
                }
                queryParts.Add(queryPart);
            }

            // Both indexes read the WB_RECNO column. The natural-order one is ascending and named
            // NATURAL_ORDER, and it drives the first refresh whenever no order-by index is
            // created.
            recnoIndex = new SQLIndex(this, "WB_RECNO");
            naturalOrderIndex = new SQLIndex(this, "WB_RECNO")
            {
                isDescending = false,
                Name = "NATURAL_ORDER"
            };

            // A static cursor is materialized even for a simple single-table query.
            bool bIsStaticCursor = statement.isStaticCursor;
            SQLIndex sqlIndex = null;
            // Materialization is chosen for several parts, " JOIN " or a comma in FROM, " DISTINCT
            // " in the select list (spaces on both sides are required), a GROUP BY, or a static
            // cursor. Otherwise a view is enough. At least one part is expected here, since
            // queryParts[0] is read unguarded.
            if (queryParts.Count > 1 ||
                queryParts[0].From.IndexOf(" JOIN ", StringComparison.InvariantCultureIgnoreCase) > -1 ||
                queryParts[0].From.IndexOf(",", StringComparison.InvariantCultureIgnoreCase) > -1 ||
                queryParts[0].Select.IndexOf(" DISTINCT ", StringComparison.InvariantCultureIgnoreCase) > -1 ||
                !string.IsNullOrEmpty(queryParts[0].Group) || bIsStaticCursor
               )
            {
                // ToArray copies the tuples, so the Select, Where and OrderBy rewrites made by
                // CreateTempTable stay in that copy. The queryParts[0].OrderBy tested just below
                // is therefore the value before those rewrites.
                CreateTempTable(sqlClass.systemSqlConnection, queryParts.ToArray());
                // The cursor is registered only after its table exists; an exception thrown by
                // CreateTempTable leaves it unregistered.
                sqlClass._handles.AddCursor(this);
                if (!string.IsNullOrWhiteSpace(queryParts[0].OrderBy))
                {
                    // This index reads the persisted CUR_ORDERBYIDX column that CreateTempTable
                    // adds when the ORDER BY yields a key expression.
                    sqlIndex = new SQLIndex(this, "CUR_ORDERBYIDX")
                    {
                        Name = "CUR_ORDERBYIDX"
                    };
                    sqlClass._handles.AddIndex(sqlIndex);
                }
            }
            else
            {
                // A view holds no copied rows, so this path skips the deleted-row filter, the
                // extra WB_ columns and the order key that the temporary-table path adds.
                CreateTempView(sqlClass.systemSqlConnection, queryParts[0].Select, queryParts[0].From, queryParts[0].Where, queryParts[0].OrderBy, alias);
                sqlClass._handles.AddCursor(this);
            }

            // Field descriptions are reloaded from the created object, so added columns such as
            // WB_RECNO, WB_HASH, WB_DELETED or CUR_ORDERBYIDX become known to the table.
            ResetFieldDescription(sqlClass.systemSqlConnection);

            // The first data read goes through the order-by index when one was created, and
            // through natural record order otherwise. It uses sqlNameToRead and mySqlConnection,
            // while creation ran on systemSqlConnection.
            if (sqlIndex != null)
                sqlIndex.ActiveQuery.RefreshData(sqlIndex, sqlNameToRead, sqlClass.mySqlConnection);
            else
                naturalOrderIndex.ActiveQuery.RefreshData(naturalOrderIndex, sqlNameToRead, sqlClass.mySqlConnection);
        }

        public string sqlQuery { get; protected set; }
        /// <summary>
        /// The parsed statement is kept so that PrepareSQL can look up parameter values by name.
        /// </summary>
        public SQLStatement statement { get; private set; }

        /// <summary>
        /// Rewrites the clause texts passed by reference. Named parameters in WHERE are inlined as
        /// literals, an alias is chosen when none is given, and a default ORDER BY is produced when
        /// none exists.
        /// </summary>
        private void PrepareSQL(ref string select, ref string from, ref string where, ref string orderBy, ref string alias)
        {
            bool first = true;
            string replacedIn = "";

            // The WHERE text is upper-cased and split on "AND", with empty pieces dropped. Each
            // piece is then handled separately, and the pieces are rejoined with " AND ".
            string[] arrayAnd = where.ToUpper().Split(new string[] { "AND" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string element in arrayAnd)
            {
                // A piece with a colon refers to a parameter. The text after the first colon is
                // its name, and the text before it holds the left side and the operator.
                string[] elementClause = element.Split(':');
                if (elementClause.Count() == 1)
                {
                    // Pieces without a parameter are kept as they are, so only the first one gets
                    // a leading space.
                    if (!first)
                        replacedIn = replacedIn + " AND " + elementClause[0];
                    else
                    {
                        replacedIn = " " + elementClause[0];
                        first = false;
                    }
                }
                else
                {
                    // Takes the first statement parameter whose element starts with ":" followed
                    // by the trimmed name, compared without regard to case.
                    SQLParam parameter = Array.Find(statement.Params(), el => el.element.StartsWith(":" + elementClause[1].Trim(), StringComparison.InvariantCultureIgnoreCase));
                    if (!first)
                        replacedIn += " AND ";
                    else first = false;

                    // The emitted term is the lower-cased text after the colon, then the operator
                    // and the value. A STRING value is quoted with its single quotes doubled, so
                    // O'Brien becomes 'O''Brien'.
                    if (parameter.type == ParamType.STRING)
                    {
                        replacedIn = replacedIn + elementClause[1].ToLower() + "='" + Convert.ToString(parameter.value)?.Replace("'", "''") + "'";
                    }
                    else if (parameter.type == ParamType.LOGICAL || parameter.type == 0)
                    {
                        // For LOGICAL parameters or a type of 0, LIKE is kept when the text before
                        // the colon contains " LIKE ", and the value is written unquoted;
                        // otherwise "=" is used.
                        if ((elementClause[0].ToUpper().Contains(" LIKE ")))
                        {
                            replacedIn = replacedIn + elementClause[1].ToLower() + " LIKE " + parameter.value;
                        }
                        else
                        {
                            replacedIn = replacedIn + elementClause[1].ToLower() + "=" + parameter.value;
                        }
                    }
                    else
                    {
                        // Every other parameter type is written unquoted after "=", using the
                        // value's default string form.
                        replacedIn = replacedIn + elementClause[1].ToLower() + "=" + parameter.value;
                    }
                }
            }
            // The WHERE text is replaced only when something was rebuilt, and it then carries its
            // own " where " keyword prefix.
            if (!string.IsNullOrEmpty(replacedIn.Trim()))
            {
                where = " where " + replacedIn;
            }

            // With no alias given, a FROM made of a single word becomes the alias; a given alias
            // is stored on the instance instead.
            if(string.IsNullOrEmpty(alias))
            {
                string[] tables = from.Split(' ');
                if(tables.Length == 1)
                {
                    alias = tables[0];
                }
            }
            else
            {
                this.alias = alias;
            }

            // Aggregate functions in the select list stop the WB_RECNO default, since grouped rows
            // have no single record number.
            bool bIsAggregationOnSelect = SQLTools.ContaintAggregationFunction(select);
            string orderByList = string.Empty;
            // A default order is produced only when there is no ORDER BY and the WHERE text holds
            // no "GROUP BY ". A star select without aggregates sorts by WB_RECNO; anything else
            // sorts by the field names taken from the select list.
            if (string.IsNullOrEmpty(orderBy) && where.IndexOf("GROUP BY ", StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                //s'il n'existe pas de order by colonne wb_recno est rajoute sauf si il s'agit d'un range
                if (select.Contains('*') && !bIsAggregationOnSelect)
                    orderByList += "WB_RECNO";
                else
                    orderByList += SQLTools.ExtractFieldNameFromSelect(select);
            }
            else
            {
                orderByList += orderBy;  // pour gerer par exemple le + cas .min ne garde pas les champs order by s'il ne sont pas dans le select
            }

            // The keyword is added here, so the resulting orderBy is either empty or a complete
            // "ORDER BY ..." clause.
            if (!string.IsNullOrEmpty(orderByList))
                orderBy = "ORDER BY " + orderByList;
        }

        private string ExtractTableNameInFrom(string from)
        {
            int i = 0;

            from = from.Trim();
            while (i > -1)
            {
                if (from.StartsWith("[@tmp@") || from.StartsWith("@tmp@"))
                    break;
                // Each pass drops everything up to the next dot. "db.dbo.[Clients] c" becomes
                // "dbo.[Clients] c", then "[Clients] c", and the loop ends once no dot is left.
                i = from.IndexOf('.');
                if (i > -1)
                {
                    from = from.Substring(i + 1).Trim();
                    i = 0;
                }
            }
            if (from.StartsWith("["))
            {
                // For "[Clients] c" the text between the first character and the first "]" is
                // returned, giving "Clients".
                return from.Substring(1, from.IndexOf(']') - 1);
            }
            else if (from.IndexOf(" ") > 0)
            {
                // An unbracketed name followed by an alias is cut at the first space, so "Clients
                // c" gives "Clients".
                return from.Substring(0, from.IndexOf(' '));
            }
            else
            {
                return from;
            }
        }

        /// <summary>
        /// Splits an ORDER BY list into its column expressions. It splits on commas at parenthesis
        /// depth 0 and keeps each item only up to its first top-level space after content, which
        /// drops ASC and DESC. Items that parse as integers are dropped, since they are column
        /// positions.
        /// </summary>
        private string[] SplitOrderBy(string orderBy)
        {
            List<string> values = new List<string>();
            int i = 0;
            bool end = false;
            string addorder = string.Empty;
            //on parcourt la chaine de carater pour recuperer les champs de order by
            for (int x = 0; x < orderBy.Length; x++)
            {
                char ch = orderBy[x];
                // The parenthesis depth keeps commas and spaces inside function calls from ending
                // an item, so "substr(a, 1, 3)" stays whole.
                if (ch == '(') i += 1;
                else if (ch == ')') i -= 1;
                if (ch == ',' && i == 0)
                {
                    end = false;
                    // For "name DESC, substr(a, 1, 3), 2" the result is "name" and "substr(a, 1,
                    // 3)". The " 2" item is dropped because int.TryParse accepts the leading
                    // space.
                    if (!string.IsNullOrWhiteSpace(addorder) && !int.TryParse(addorder, out int res)) //on supprime les colonne de type int = cela  veut dire que l'on range en fonction du numéro de colonne
                        values.Add(addorder.Trim());
                    addorder = string.Empty;
                    continue;
                }
                else
                {
                    // A space ends an item only after non-blank text, so the leading space after a
                    // comma is kept and later trimmed.
                    if (ch == ' ' && !string.IsNullOrWhiteSpace(addorder) && i == 0)
                        end = true;

                    if (!end)
                        addorder += ch;
                }
            }
            // The last item has no comma after it, so it is flushed here under the same rules.
            if (!string.IsNullOrWhiteSpace(addorder) && !int.TryParse(addorder, out int res2)) //on supprime les colonne de type int = cela  veut dire que l'on range en fonction du numéro de colonne

                values.Add(addorder.Trim());
            return values.ToArray();
        }

        /// <summary>
        /// Appends to the select list any ORDER BY expression it does not already produce. Each
        /// item is looked up by alias, then by full expression, then by table alias and cleaned
        /// name, then by cleaned name alone. Items still missing are given a WB_ORDERBYn alias and
        /// added to oderbyFieldsToAdd, the returned text and selectExpr.
        /// </summary>
        void MissingOrderByField(string sorderBy, ref ExtractSelect[] selectExpr, ref Dictionary<string, string> oderbyFieldsToAdd, ref string orderbyFieldsAddToSelect)
        {
            // Both outputs are reset on every call, even when sorderBy is empty; selectExpr itself
            // is replaced only when there is an ORDER BY.
            orderbyFieldsAddToSelect = "";
            oderbyFieldsToAdd = new Dictionary<string, string>();
            //pour chaque expression command par la clause order by on check si il est present dans le selectExpr
            List<ExtractSelect> listselectExpr = selectExpr.ToList();
            // Numbering restarts at 0 on each call. With select "a, b" and ORDER BY "c, a", the
            // returned text is ",c WB_ORDERBY0" and count ends at 1.
            int count = 0;

            if (!string.IsNullOrEmpty(sorderBy))
            {
                var orderByList = SplitOrderBy(sorderBy);

                for (int i = 0; i < orderByList.Length; i++)
                {
                    string addorder = orderByList[i];
                    int tmp;
                    // SplitOrderBy already drops numeric items, so this test only repeats that
                    // rule.
                    if (!int.TryParse(addorder, out tmp))
                    {
                        ExtractSelect fnd = selectExpr.FirstOrDefault(x => x.alias.Equals(addorder.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        if (fnd == null || fnd.expr == null)
                        {
                            fnd = selectExpr.FirstOrDefault(x => x.expr.Equals(addorder.Trim(), StringComparison.InvariantCultureIgnoreCase));
                            if (fnd == null || fnd.expr == null)
                            {
                                string tableAlias = string.Empty, fieldname = string.Empty;
                                // The item is split into a table alias and a field name only when
                                // it contains a dot and starts with "("; otherwise the whole
                                // trimmed item is the field name and the table alias stays empty.
                                if (addorder.IndexOf('.') > 0 && addorder.IndexOf('(') == 0)
                                {
                                    tableAlias = addorder.Substring(0, addorder.IndexOf('.')).Trim();
                                    fieldname = addorder.Substring(addorder.IndexOf('.') + 1).Trim();
                                }
                                else
                                    fieldname = addorder.Trim();

                                fnd = selectExpr.FirstOrDefault(x => x.tableAlias.Equals(tableAlias, StringComparison.InvariantCultureIgnoreCase) && x.cleanedExpr.Equals(fieldname, StringComparison.InvariantCultureIgnoreCase));
                                if (fnd == null || fnd.expr == null)
                                {
                                    fnd = selectExpr.FirstOrDefault(x => x.cleanedExpr.Equals(fieldname, StringComparison.InvariantCultureIgnoreCase));
                                    if (fnd == null || fnd.expr == null)
                                    {
                                        //ajout du champ dans le select: il faudra l'enlever apres la creation de la table
                                        oderbyFieldsToAdd.Add("WB_ORDERBY" + count.ToString(), addorder);
                                        // The returned text begins with a comma, so it can be
                                        // placed directly after an existing select list.
                                        orderbyFieldsAddToSelect += "," + addorder + " WB_ORDERBY" + count.ToString();
                                        // The new entry is appended to the list copy, which
                                        // becomes selectExpr below, so later numeric ORDER BY
                                        // positions and alias lookups can see it.
                                        listselectExpr.Add(new ExtractSelect(addorder, false, "WB_ORDERBY" + count.ToString(), tableAlias, fieldname));
                                        count++;
                                    }
                                }
                            }
                        }
                    }
                }
                selectExpr = listselectExpr.ToArray();

            }
        }

        /// <summary>
        /// Materializes the parts into a temporary table named sqlName. It builds one SELECT ...
        /// INTO, or a UNION of the local parts wrapped in a SELECT ... INTO. It then makes
        /// wb_deleted a nullable BIT, clusters on wb_recno and may add a persisted order key. The
        /// whole batch runs on connect, after which remote parts are bulk-copied in.
        /// </summary>
        private void CreateTempTable(SqlConnection connect, (string Select, string From, string Where, string Group, string OrderBy, FromTableInfo[] fromTableInfo)[] queryParts)
        {
            sqlTableType = SqlTableType.TemporaryTable;
            // tables caches field lists by table name, so each table is described once across all
            // parts.
            var tables = new Dictionary<string, SQLFields[]>();
            // remotedb maps each remote part's full SELECT text to its database folder name.
            // remoteDbClass and remoteDBConnectIdx keep the opened connections and their ids by
            // that folder name, for reading and disconnecting afterwards.
            Dictionary<string, string> remotedb = new Dictionary<string, string>();
            Dictionary<string, SqlDatabase> remoteDbClass = new Dictionary<string, SqlDatabase>();
            Dictionary<string, int> remoteDBConnectIdx = new Dictionary<string, int>();
            Dictionary<string, string> orderbyFieldsToAdd = new Dictionary<string, string>();

            // parseOrdeBy first holds the extra select columns for missing ORDER BY items, then is
            // reset to the first part's ORDER BY, which drives the index key.
            string parseOrdeBy = "";
            int remoteConnectId = 0;
            string sqlRequest = string.Empty;
            string strWhere = string.Empty;
            // Set only by a DESC on the first ORDER BY item, and written into the ADS_DESCENDING
            // property.
            bool isDescending = false;
            if (queryParts.Length == 1)
            {
                // Single-part path: fieldsExtracted is the parsed select list, later extended with
                // WB_ORDERBYn entries.
                var fieldsExtracted = SQLTools.ExtractSelect(queryParts[0].Select);
                //il faut enlever les champs qui commence par wb_
                //si select comporte une étoile on récupère uniquement les tables qui ont une alias comme ça si il y a du remplacement de table la sélection sera pas double
                if (queryParts[0].Select.Contains("*"))
                {
                    // Each star is replaced by an explicit column list, so the table is not given
                    // the source tables' own WB_ columns or computed columns. For example, "c.*,
                    // o.total" with c holding ID, NAME and WB_RECNO becomes
                    // "c.[ID],c.[NAME],o.total".
                    StringBuilder select = new StringBuilder();

                    foreach (var expr in fieldsExtracted)
                    {
                        List<SQLFields> fields = new List<SQLFields>();
                        if (!expr.isFunction && expr.expr.Contains('*'))
                        {
                            if (!string.IsNullOrEmpty(expr.tableAlias))
                            {
                                // An alias that matches no FROM table leads to an empty table name
                                // for the field lookup.
                                string table = queryParts[0].fromTableInfo.FirstOrDefault(x => x.alias.Equals(expr.tableAlias, StringComparison.InvariantCultureIgnoreCase))?.GetTableName(sqlObj) ?? string.Empty;
                                fields.AddRange(SQLTools.GetTableFields(sqlObj, table));
                            }
                            else// on recupere les tables pour avoir le nom des champs dans le cas ou il n'y a pas d'alias
                            {
                                // An unqualified star takes the columns of every FROM table,
                                // written without a prefix.
                                foreach (var table in queryParts[0].fromTableInfo)
                                {
                                    var name = table.GetTableName(sqlObj);
                                    fields.AddRange(SQLTools.GetTableFields(sqlObj, name));
                                }
                            }
                            foreach (var field in fields)
                            {
                                if (field.fieldName.StartsWith("WB_") || field.isComputed)
                                    continue;
                                if (select.Length > 0)
                                    select.Append(",");
                                if (string.IsNullOrEmpty(expr.tableAlias))
                                    select.Append($"[{field.fieldName}]");
                                else
                                    select.Append($"{expr.tableAlias}.[{field.fieldName}]");
                            }
                        }
                        else
                        {
                            if (select.Length > 0)
                                select.Append(",");
                            // Non-star expressions are copied verbatim, in their original order.
                            select.Append($"{expr.expr}");
                        }
                    }
                    queryParts[0].Select = select.ToString();
                }
                else
                {
                    // PERCENT is a reserved word in T-SQL, so a column written as .percent is
                    // bracketed to be read as a name.
                    if (queryParts[0].Select.IndexOf(".percent", StringComparison.InvariantCultureIgnoreCase) > -1)
                    {
                        // bizarre: il semble que cel atoit mais plus utile ?
                        queryParts[0].Select = queryParts[0].Select.Replace(".percent", ".[percent]").Replace(".PERCENT", ".[PERCENT]");
                    }
                }
                // WB_HASH is added as 64 spaces and WB_DELETED as null when the select lacks them.
                // This gives the table these columns, and ALTER COLUMN later turns WB_DELETED into
                // a BIT.
                if (queryParts[0].Select.IndexOf("WB_HASH", StringComparison.InvariantCultureIgnoreCase) == -1)
                    queryParts[0].Select += ",space(64) as WB_HASH";
                if (!queryParts[0].Select.ToUpper().Contains("WB_DELETED") && queryParts[0].Select != "*")
                    queryParts[0].Select += ",null as WB_DELETED";

                // When deleted rows are hidden, a filter is put in front of the existing WHERE.
                // With tables c and Orders and the WHERE "c.id>5", the result is
                // "isnull(c.wb_deleted,0)=0  AND isnull([Orders].wb_deleted,0)=0  AND c.id>5".
                if (!currentIndex.ActiveQuery.ShowDeleted())
                {
                    foreach (var table in queryParts[0].fromTableInfo)
                    {
                        if (!string.IsNullOrEmpty(strWhere))
                            strWhere += " AND ";
                        if (string.IsNullOrEmpty(table.alias))
                            strWhere += @$"isnull([{table.GetTableName(sqlObj)}].wb_deleted,0)=0 ";
                        else
                            strWhere += @$"isnull({table.alias}.wb_deleted,0)=0 ";
                    }

                    queryParts[0].Where = strWhere + (string.IsNullOrEmpty(queryParts[0].Where) ? string.Empty : " AND " + queryParts[0].Where);
                }

                //on replace le champ rowid
                if (queryParts[0].Select.IndexOf("ROWID", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    // ROWID becomes the quoted FROM text joined to WB_RECNO right-aligned in 8
                    // characters. For FROM Clients and WB_RECNO 42, that is 'Clients' followed by
                    // six spaces and "42".
                    queryParts[0].Select = queryParts[0].Select.Replace("ROWID", string.Format("('{0}' + RIGHT(space(8)+trim(convert(char(8), WB_RECNO)), 8)) as ROWID", queryParts[0].From));
                }

                // creation d'un champ calcule
                MissingOrderByField(queryParts[0].OrderBy, ref fieldsExtracted, ref orderbyFieldsToAdd, ref parseOrdeBy);
                //on rajoute un champ calcul pour les clauses order by compose
                sqlRequest = $"SELECT {queryParts[0].Select} {parseOrdeBy}, IDENTITY(NUMERIC(8,0),1,1) AS WB_RECNO INTO [{sqlName}] " +
                    $"FROM {queryParts[0].From} {(string.IsNullOrEmpty(queryParts[0].Where) ? "" : "WHERE " + queryParts[0].Where)} {(string.IsNullOrEmpty(queryParts[0].Group) ? "" : "GROUP BY " + queryParts[0].Group)} {(string.IsNullOrEmpty(queryParts[0].OrderBy) ? "" : " ORDER BY " + queryParts[0].OrderBy)};";
                // The SELECT ... INTO just built numbers rows 1, 2, 3 and so on through
                // IDENTITY(NUMERIC(8,0),1,1) and carries the WB_ORDERBYn columns. From here on,
                // parseOrdeBy holds the ORDER BY used for the index.
                parseOrdeBy = queryParts[0].OrderBy;
            }
            else
            {
                // Union path: the extra ORDER BY columns are worked out once from the first part
                // and appended to every part, since UNION needs the same column count in each
                // SELECT.
                var fieldsExtracted = SQLTools.ExtractSelect(queryParts[0].Select);
                MissingOrderByField(queryParts[0].OrderBy, ref fieldsExtracted, ref orderbyFieldsToAdd, ref parseOrdeBy);

                StringBuilder strSQLUnion = new StringBuilder(); ;
                for (int i = 0; i < queryParts.Count(); i++)
                {
                    // db stays empty for a locally run part; a non-empty value routes the part's
                    // SELECT to remotedb instead of the UNION.
                    string db = "";

                    foreach (var table in queryParts[i].fromTableInfo)
                    {
                        string tableName = table.table.Replace("\"", "");
                        string custTableName;
                        // The same remote-folder test as in the constructor: a path outside the
                        // data and temp paths whose directory has a folder.data file.
                        if (!SQLTools.IsPathSame(sqlObj.sqlData.pathName, tableName) && !SQLTools.IsPathSame(sqlObj.sqlData.tempPath, tableName) && 
                            File.Exists(Path.Combine(Path.GetDirectoryName(tableName), "folder.data")))
                        {
                            // The remote database is identified by the name of the folder that
                            // contains the table file.
                            db = Path.GetFileName(Path.GetDirectoryName(tableName));
                            SqlDatabase dbRemote = null;
                            // A connection is reused per folder, but only connections opened for
                            // parts after the first are kept.
                            if (!remoteDbClass.TryGetValue(db, out dbRemote))
                            {
                                FolderXml folderXmlFile = new FolderXml(Path.Combine(Path.GetDirectoryName(tableName), "folder.data"));
                                // An invalid folder.data leaves dbRemote null, so the table is
                                // named through the local connection and the part runs locally.
                                if (folderXmlFile.IsXmlValid())
                                {
                                    dbRemote = new SqlDatabase();
                                    SqlConnectionStringBuilder connexion = new SqlConnectionStringBuilder(folderXmlFile.GetConnectionString());
                                    connexion.TrustServerCertificate = true;
                                    // Connects with the folder path plus a trailing backslash, and
                                    // receives the connection id in remoteConnectId.
                                    dbRemote.sqlClass.SQLConnect(connexion, Path.GetDirectoryName(tableName) + @"\", ref remoteConnectId);

                                    // For the first part the connection is used only to resolve
                                    // the table name and is disconnected at once, so that part
                                    // still runs locally.
                                    if (i != 0)
                                    {
                                        remoteDbClass.Add(db, dbRemote);
                                        remoteDBConnectIdx.Add(db, remoteConnectId);
                                    }
                                }
                            }
                            if (dbRemote != null)
                            {
                                custTableName = table.GetTableName(dbRemote.sqlClass);
                                // Resetting db here keeps the first part inside the local UNION,
                                // which the final SELECT ... INTO needs as its base.
                                if (i == 0)
                                {
                                    dbRemote.Disconnect(remoteConnectId);
                                    remoteConnectId = 0;
                                    db = "";
                                    dbRemote = null;
                                }
                            }
                            else
                            {
                                custTableName = table.GetTableName(sqlObj);
                                db = "";
                            }
                        }
                        else
                        {
                            custTableName = table.GetTableName(sqlObj);
                        }
                        // The field list is always read through the local connection object, even
                        // for a name resolved on a remote database.
                        if (!tables.ContainsKey(custTableName))
                        {
                            tables.Add(custTableName, SQLTools.GetTableFields(sqlObj, custTableName));
                        }
                    }

                    // si table is remote , allow to do union create it and push it remote on the remote sql server

                    if (string.IsNullOrEmpty(db) && strSQLUnion.Length > 0)
                        strSQLUnion.Append(" UNION ");
                    // A bare "*" is expanded from this part's first table only, leaving out WB_
                    // and computed columns, and the table's own WB_DELETED is kept.
                    if (queryParts[i].Select == "*")
                    {
                        StringBuilder select = new StringBuilder();
                        foreach (var field in tables[queryParts[i].fromTableInfo[0].GetTableName(sqlObj)])
                        {
                            if (field.fieldName.StartsWith("WB_") || field.isComputed) continue;
                            if (select.Length > 0)
                                select.Append(",");
                            select.Append($"[{field.fieldName}]");
                        }
                        queryParts[i].Select = select.ToString() + ", space(64) as WB_HASH, WB_DELETED";
                    }
                    // Every part ends up with WB_HASH and WB_DELETED columns, so local and remote
                    // rows match the table's layout.
                    if (queryParts[i].Select.IndexOf("WB_HASH", StringComparison.InvariantCultureIgnoreCase) == -1)
                        queryParts[i].Select += ",space(64) as WB_HASH";
                    if (queryParts[i].Select.IndexOf("WB_DELETED", StringComparison.InvariantCultureIgnoreCase) == -1)
                        queryParts[i].Select += ",null as WB_DELETED";

                    // The deleted-row filter is rebuilt for each part from that part's own tables,
                    // then put in front of its WHERE.
                    if (!currentIndex.ActiveQuery.ShowDeleted())
                    {
                        strWhere = string.Empty;
                        foreach (var table in queryParts[i].fromTableInfo)
                        {
                            if (!string.IsNullOrEmpty(strWhere))
                                strWhere += " AND ";
                            if (string.IsNullOrEmpty(table.alias))
                                strWhere += @$"isnull([{table.GetTableName(sqlObj)}].wb_deleted,0)=0 ";
                            else
                                strWhere += @$"isnull({table.alias}.wb_deleted,0)=0 ";
                        }

                        queryParts[i].Where = strWhere + (string.IsNullOrEmpty(queryParts[i].Where) ? string.Empty : " AND " + queryParts[i].Where);
                    }


                    //on replace le champ rowid
                    if (queryParts[i].Select.IndexOf("ROWID", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // In union parts, ROWID is prefixed with the connection's database name
                        // plus the FROM text. For database Data and FROM Clients with record 7,
                        // that gives 'DataClients' followed by seven spaces and "7".
                        queryParts[i].Select = queryParts[i].Select.Replace("ROWID", string.Format("('{0}{1}' + RIGHT(space(8)+trim(convert(char(8), WB_RECNO)), 8)) as ROWID", connect.Database, queryParts[i].From));
                    }

                    // Local parts go into the UNION text, where " UNION " was placed before every
                    // part except the first. Remote parts are stored in remotedb, keyed by their
                    // SQL and mapped to their folder name.
                    if (string.IsNullOrEmpty(db))
                        strSQLUnion.AppendLine
                            ($"SELECT {queryParts[i].Select} {parseOrdeBy} " +
                            $"FROM {queryParts[i].From} {(string.IsNullOrEmpty(queryParts[i].Where) ? "" : "WHERE " + queryParts[i].Where)} {(string.IsNullOrEmpty(queryParts[i].Group) ? "" : "GROUP BY " + queryParts[i].Group)}");
                    else
                        remotedb.Add($"SELECT {queryParts[i].Select} {parseOrdeBy} " +
                            $"FROM {queryParts[i].From} {(string.IsNullOrEmpty(queryParts[i].Where) ? "" : "WHERE " + queryParts[i].Where)} {(string.IsNullOrEmpty(queryParts[i].Group) ? "" : "GROUP BY " + queryParts[i].Group)}"
                            , db);
                }
                // Every part gets the same extra columns. After the loop this holds the first
                // part's ORDER BY, which is used for the index.
                parseOrdeBy = queryParts[0].OrderBy;
                // The union is wrapped as derived table T00, so a single identity WB_RECNO numbers
                // all local rows; remote rows copied in later get the next identity values.
                sqlRequest = $"SELECT *, IDENTITY(NUMERIC(8,0),1,1) AS WB_RECNO INTO [{sqlName}] FROM ({strSQLUnion.ToString()}) as T00;";
            }
            // Fully qualified name of the new table, used in every later statement of the batch.
            string tmp = $"[{dbName}].[{schema}].[{sqlName}]";
            // wb_deleted is given an explicit nullable BIT type. The clustered index on wb_recno
            // stores rows in record-number order.
            sqlRequest += $"ALTER TABLE {tmp} ALTER COLUMN wb_deleted BIT null;" +
                $"CREATE CLUSTERED INDEX [WB_RECNO_CLUSTEREDIDX] ON {tmp} (wb_recno);";

            // An ORDER BY is turned into one expression whose value sorts rows in that order,
            // stored as a persisted computed column with its own index.
            if (!string.IsNullOrEmpty(parseOrdeBy))
            // on rajoute un champ hash dans la cas d'un tri composé
            {
                StringBuilder cluIndex = new StringBuilder();
                List<SQLFields> finalFields = new List<SQLFields>();
                // Each field of an aliased table is listed both bare and as alias.field, so later
                // lookups succeed with either spelling.
                foreach (var table in queryParts[0].fromTableInfo)
                {
                    var fields = SQLTools.GetTableFields(sqlObj, table.GetTableName(sqlObj));
                    finalFields.AddRange(fields);
                    if (!string.IsNullOrEmpty(table.alias))
                    {
                        foreach (var field in fields)
                        {
                            finalFields.Add(
                                new SQLFields()
                                {
                                    fieldName = table.alias + "." + field.fieldName,
                                    fieldLength = field.fieldLength,
                                    fieldDecimal = field.fieldDecimal,
                                    fieldType = field.fieldType,
                                    isNullable = field.isNullable,
                                    isComputed = field.isComputed,
                                    isIdentity = field.isIdentity
                                }
                            );
                        }
                    }
                }
                var _fields = finalFields.ToArray();
                // The first part's select list is parsed again and extended with the WB_ORDERBYn
                // entries, so numeric positions and aliases in the ORDER BY resolve against the
                // real column list.
                var selectExpr = SQLTools.ExtractSelect(queryParts[0].Select);
                // Only the extended selectExpr is used here; the returned column text is not
                // needed again.
                string orderbyFieldsAddToSelect = string.Empty;
                MissingOrderByField(queryParts[0].OrderBy, ref selectExpr, ref orderbyFieldsToAdd, ref orderbyFieldsAddToSelect);

                var count = 0;
                var builder = new StringBuilder();
                var list = new List<string>();
                // Splits the ORDER BY on top-level commas but keeps ASC and DESC. For example,
                // "name DESC, left(code,2)" gives "name DESC" and " left(code,2)".
                foreach (var ch in parseOrdeBy)
                {
                    if (ch == '(')
                    {
                        count++;
                        builder.Append(ch);
                    }
                    else if (ch == ')')
                    {
                        count--;
                        builder.Append(ch);
                    }
                    else if (ch == ',' && count == 0)
                    {
                        list.Add(builder.ToString());
                        builder.Clear();
                    }
                    else
                    {
                        builder.Append(ch);
                    }
                }

                // The last item has no trailing comma, so it is added here.
                if (builder.Length > 0)
                {
                    list.Add(builder.ToString());
                }
                string idxExpr = string.Empty, idxSens = string.Empty;
                for (int i = 0; i < list.Count; i++)
                {
                    var element = list[i];
                    idxExpr = string.Empty;
                    idxSens = string.Empty;
                    // The direction words are cut off each item. Only a DESC on the first item
                    // marks the whole index as descending; later items take no direction.
                    if (element.IndexOf(" ASC", StringComparison.InvariantCultureIgnoreCase) > -1)
                    {
                        idxExpr = element.Substring(0, element.IndexOf(" ASC", StringComparison.InvariantCultureIgnoreCase)).Trim();
                    }
                    else if (element.IndexOf(" DESC", StringComparison.InvariantCultureIgnoreCase) > -1)
                    {
                        if (i == 0)
                        {
                            isDescending = true;
                        }
                        idxExpr = element.Substring(0, element.IndexOf(" DESC", StringComparison.InvariantCultureIgnoreCase)).Trim();
                    }
                    else
                        idxExpr = element.Trim();
                    int tmp2;
                    // A numeric item n refers to selectExpr[n-1], and positions outside 1 to the
                    // list length throw. With select "a, sum(b) total", an ORDER BY of 2 becomes
                    // CAST(total AS varchar) and skips the rest of this item's handling.
                    if (int.TryParse(idxExpr, out tmp2))
                    {
                        if (!string.IsNullOrEmpty(selectExpr[tmp2 - 1].alias))
                        {
                            cluIndex.Append((cluIndex.Length > 0 ? "+" : "") + "CAST(" + selectExpr[tmp2 - 1].alias + " AS varchar)");
                            continue;
                        }
                        else
                        {
                            // Without an alias, the position is replaced by the cleaned
                            // expression, qualified with its table alias when it is not a function
                            // call.
                            idxExpr = selectExpr[tmp2 - 1].cleanedExpr;
                            if (!selectExpr[tmp2 - 1].isFunction && !string.IsNullOrEmpty(selectExpr[tmp2 - 1].tableAlias))
                                idxExpr = selectExpr[tmp2 - 1].tableAlias + "." + idxExpr;
                        }
                    }
                    // An opening parenthesis after the first character marks a function call. If
                    // an aliased select expression matches it exactly, the alias is used.
                    int index = idxExpr.IndexOf('(');
                    if (index > 0)
                    {
                        var fnd = selectExpr.FirstOrDefault(x => !string.IsNullOrEmpty(x.alias) && x.cleanedExpr.Equals(idxExpr));
                        if (fnd != null && fnd.expr != null)
                        {
                            idxExpr = fnd.alias;
                        }
                        else
                        {
                            // Otherwise the call is rebuilt argument by argument. A token matching
                            // an aliased select expression becomes [alias], and a dotted token
                            // whose field part is a known field becomes [field]. For example,
                            // "upper(c.name)" with a NAME field becomes "upper([name])".
                            var builder2 = new StringBuilder();
                            var param = new StringBuilder();
                            builder2.Append(idxExpr.Substring(0, index + 1));
                            for (int j = index + 1; j < idxExpr.Length; j++)
                            {
                                char ch = idxExpr[j];
                                if (ch == ',' || ch == '(' || ch == ')')
                                {
                                    fnd = selectExpr.FirstOrDefault(x => !string.IsNullOrEmpty(x.alias) && x.cleanedExpr.Equals(param.ToString()));
                                    if (fnd != null && fnd.expr != null)
                                    {
                                        param.Clear();
                                        param.Append("[" + fnd.alias + "]");
                                    }
                                    else
                                    {
                                        var pointIndex = param.ToString().IndexOf('.');
                                        if (pointIndex > 0)
                                        {
                                            var pField = param.ToString().Substring(pointIndex + 1, param.Length - pointIndex - 1);
                                            if (_fields.FirstOrDefault(x => x.fieldName.Equals(pField, StringComparison.InvariantCultureIgnoreCase)) != null)
                                            {
                                                param.Clear();
                                                param.Append("[" + pField + "]");
                                            }
                                        }
                                    }
                                    // Each rebuilt token is written together with the delimiter
                                    // that ended it, so the call's punctuation is kept.
                                    builder2.Append(param?.ToString() + ch.ToString());
                                    param.Clear();
                                }
                                else
                                {
                                    param.Append(ch);
                                }
                            }
                            idxExpr = builder2.ToString();
                        }
                    }
                    else
                    {
                        // A plain name that equals both an aliased select expression and a field
                        // name is replaced by the alias and wrapped by field type.
                        var fnd = selectExpr.FirstOrDefault(x => !string.IsNullOrEmpty(x.alias) && x.cleanedExpr.Equals(idxExpr.ToString()));
                        if (fnd != null && fnd.expr != null)
                        {
                            var field = _fields.FirstOrDefault(x => x.fieldName.Equals(idxExpr, StringComparison.InvariantCultureIgnoreCase));
                            if (field != null)
                            {
                                if (!string.IsNullOrEmpty(fnd.alias))
                                {
                                    idxExpr = fnd.alias;
                                }
                                // Dates are written as style 112 (yyyymmdd), with 8 spaces for
                                // null, so the text sorts chronologically. Other types are cast to
                                // char of the field length, for example "
                                // CONVERT([char](30),NAME)" for a 30-character field.
                                if (field.GetAdsType() == AdsFieldType.DATE)
                                    idxExpr = $"iif({idxExpr} is null, space(8),convert(VARCHAR,[{idxExpr}],112)) ";
                                else
                                    idxExpr = $" CONVERT([char]({field.fieldLength}),{idxExpr})";
                                cluIndex.Append((cluIndex.Length > 0 ? "+" : "") + idxExpr);
                                continue;
                            }

                        }
                        // For a qualified name like c.name, an aliased select expression with that
                        // table alias and cleaned name is used, wrapped the same way.
                        var pointIndex = idxExpr.IndexOf('.');
                        if (pointIndex > 0)
                        {
                            string prefix = idxExpr.Substring(0, pointIndex);
                            idxExpr = idxExpr.Substring(pointIndex + 1, idxExpr.Length - pointIndex - 1);
                            fnd = selectExpr.FirstOrDefault(x => !string.IsNullOrEmpty(x.alias) && x.tableAlias.Equals(prefix) && x.cleanedExpr.Equals(idxExpr.ToString()));
                            if (fnd != null && fnd.expr != null)
                            {
                                var field = _fields.FirstOrDefault(x => x.fieldName.Equals(idxExpr, StringComparison.InvariantCultureIgnoreCase));
                                if (field != null)
                                {
                                    if (field.GetAdsType() == AdsFieldType.DATE)
                                        idxExpr = $"iif({fnd.alias} is null, space(8),convert(VARCHAR,[{fnd.alias}],112)) ";
                                    else
                                        idxExpr = $" CONVERT([char]({field.fieldLength}),{fnd.alias})";
                                    cluIndex.Append((cluIndex.Length > 0 ? "+" : "") + idxExpr);
                                    continue;
                                }
                            }
                        }
                        // Quoted or bracketed names are matched with their delimiters removed but
                        // keep their original spelling inside the wrapper.
                        if (idxExpr.StartsWith("\"") || idxExpr.StartsWith("["))
                        {
                            var field = _fields.FirstOrDefault(x => x.fieldName.Equals(idxExpr.Replace("[", "").Replace("]", "").Replace("\"", ""), StringComparison.InvariantCultureIgnoreCase));
                            if (field != null)
                            {
                                if (field.GetAdsType() == AdsFieldType.DATE)
                                    idxExpr = $"iif({idxExpr} is null, space(8),convert(VARCHAR,{idxExpr},112))";
                                else
                                    idxExpr = $" CONVERT([char]({field.fieldLength}),{idxExpr})";

                            }
                        }
                        else
                        {
                            // A bare field name is bracketed and wrapped by type. A name that
                            // matches no field goes into the key unchanged.
                            var field = _fields.FirstOrDefault(x => x.fieldName.Equals(idxExpr, StringComparison.InvariantCultureIgnoreCase));
                            if (field != null)
                            {
                                if (field.GetAdsType() == AdsFieldType.DATE)
                                    // index sur dates toujours en format internatinoal
                                    idxExpr = $"iif([{idxExpr}] is null, space(8),convert(VARCHAR,[{idxExpr}],112))";
                                else
                                    idxExpr = $" CONVERT([char]({field.fieldLength}),[{idxExpr}])";
                            }

                        }
                    }
                    // Parts are joined with "+", so the key compares item by item. Fixed-width
                    // char conversion pads short values, so "Al" in a char(10) field followed by a
                    // city gives "Al        Paris".
                    cluIndex.Append((cluIndex.Length > 0 ? "+" : "") + idxExpr);
                }
                if (cluIndex.Length > 0)
                {
                    // Adds the persisted CUR_ORDERBYIDX column and its index. It also records the
                    // key as extended properties: not unique, not custom, the first item's
                    // direction, not compound, the key expression with its single quotes doubled,
                    // and an empty condition.
                    sqlRequest +=
                        $"ALTER TABLE {tmp} ADD [CUR_ORDERBYIDX] as {cluIndex} PERSISTED;" +
                        $"CREATE INDEX [CUR_ORDERBYIDX] ON {tmp} (CUR_ORDERBYIDX);" +
                        $"exec sp_addextendedproperty @name='ADS_UNIQUE', @value='0', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{sqlName}], @level2type = N'Column', @level2name = [CUR_ORDERBYIDX];" +
                        $"exec sp_addextendedproperty @name='ADS_CUSTOM', @value='0', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{sqlName}], @level2type = N'Column', @level2name = [CUR_ORDERBYIDX];" +
                        $"exec sp_addextendedproperty @name='ADS_DESCENDING', @value='{(isDescending ? "1" : "0")}', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{sqlName}], @level2type = N'Column', @level2name = [CUR_ORDERBYIDX];" +
                        $"exec sp_addextendedproperty @name='ADS_COMPOUND', @value='0', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{sqlName}], @level2type = N'Column', @level2name = [CUR_ORDERBYIDX];" +
                        $"exec sp_addextendedproperty @name='ADS_EXPRESSION', @value='{cluIndex.ToString().Replace("'", "''")}', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{sqlName}], @level2type = N'Column', @level2name = [CUR_ORDERBYIDX];" +
                        $"exec sp_addextendedproperty @name='ADS_CONDITION', @value='', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{sqlName}], @level2type = N'Column', @level2name = [CUR_ORDERBYIDX];";
                }
            }

            // The whole batch (SELECT ... INTO, ALTER, indexes and properties) runs as one command
            // on connect, and any error is rethrown before remote rows are read.
            SQLTools.SqlExecuteNonQuery(sqlRequest, connect, null, out Exception sqlException);
            if (sqlException != null)
                throw sqlException;
            if (remotedb.Count > 0)
            {
                // Remote rows are bulk-copied into the table just created, on the same connection,
                // with a 240-second timeout.
                SqlBulkCopy tmpBulk = new SqlBulkCopy(connect)
                {
                    BulkCopyTimeout = 240
                };
                // Columns are mapped by name for every field of the created table, so each remote
                // SELECT must return those column names.
                var fieldsInCursor = SQLTools.GetTableFields(sqlObj, sqlName);
                DataTable sourceDataTable = new DataTable(sqlName);
                tmpBulk.DestinationTableName = "[" + sqlName + "]";
                tmpBulk.ColumnMappings.Clear();
                foreach (var field in fieldsInCursor)
                {
                    tmpBulk.ColumnMappings.Add(new SqlBulkCopyColumnMapping(field.fieldName, field.fieldName));
                    DataColumn column = new DataColumn(field.fieldName);
                    sourceDataTable.Columns.Add(column);
                }

                Exception remoteException = null;
                // Each remote part runs on the connection and transaction of its folder's
                // database. A part whose folder has no stored connection is not copied.
                foreach (var itm in remotedb)
                {
                    SqlDatabase obj = null;
                    if (remoteDbClass.TryGetValue(itm.Value, out obj))
                    {
                        try
                        {
                            using (SqlCommand cmd = new SqlCommand(itm.Key, obj.sqlClass.mySqlConnection, obj.sqlClass.mySqlTransaction))
                            {
                                using (SqlDataReader reader = cmd.ExecuteReader())
                                {
                                    int batchSize = 0;
                                    // Rows are buffered in the DataTable and sent in batches of
                                    // 50000, with a final partial batch after the reader ends.
                                    sourceDataTable.Rows.Clear();
                                    while (reader.Read())
                                    {
                                        var row = sourceDataTable.NewRow();
                                        for (int i = 0; i < sourceDataTable.Columns.Count; i++)
                                        {
                                            // WB_RECNO is left unset, so the identity column
                                            // numbers the copied rows after the existing local
                                            // ones.
                                            if (sourceDataTable.Columns[i].ColumnName.ToUpper() != "WB_RECNO")
                                                row.SetField(i, reader[sourceDataTable.Columns[i].ColumnName]);
                                        }
                                        batchSize += 1;
                                        sourceDataTable.Rows.Add(row);
                                        if (batchSize >= 50000)
                                        {
                                            tmpBulk.WriteToServer(sourceDataTable);
                                            sourceDataTable.Rows.Clear();
                                            batchSize = 0;
                                        }
                                    }
                                    if (sourceDataTable.Rows.Count > 0)
                                    {
                                        tmpBulk.WriteToServer(sourceDataTable);
                                        sourceDataTable.Rows.Clear();
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // The failure is stored and later parts are still copied. Only the
                            // last error is kept, and it is rethrown after all remote connections
                            // are closed.
                            remoteException = e;
                        }
                    }
                }
                tmpBulk.Close();
                // Only connections opened for parts after the first were recorded, and each is
                // disconnected with its stored id.
                foreach (var itm in remoteDbClass)
                {
                    int idx = 0;
                    if (remoteDBConnectIdx.TryGetValue(itm.Key, out idx))
                    {
                        itm.Value.Disconnect(idx);
                    }
                }
                if (remoteException != null)
                    throw remoteException;
            }
        }

        /// <summary>
        /// Creates or replaces a view named sqlName over the single-part query.
        /// </summary>
        private void CreateTempView(SqlConnection connect, string select, string from, string where, string orderBy, string alias)
        {
            sqlTableType = SqlTableType.View;

            // An explicit column list gets wb_recno and wb_deleted when they are missing, so the
            // view exposes record numbers and the delete flag; a star select already includes
            // them.
            if (!select.Contains('*'))
            {
                if (select.IndexOf("wb_recno", StringComparison.InvariantCultureIgnoreCase) < 0)
                    select += ",wb_recno";
                if (select.IndexOf("wb_deleted", StringComparison.InvariantCultureIgnoreCase) < 0)
                    select += ",wb_deleted";
                if (select.IndexOf("ROWID", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    // In a view ROWID is the plain record number, unlike the prefixed text built
                    // for temporary tables.
                    select = select.Replace("ROWID", "wb_recno as ROWID");
                }
            }
            // SQL Server accepts ORDER BY in a view only together with TOP or OFFSET, hence OFFSET
            // 0 ROW. With select "name", FROM Clients, WHERE "x=1" and ORDER BY "name", the select
            // becomes "name,wb_recno,wb_deleted" and the view sorts by name.
            string sqlRequest = $"CREATE OR ALTER VIEW [{sqlName}] AS SELECT {select} " +
                $"FROM {from} {(string.IsNullOrEmpty(where) ? "" : " WHERE " + where)} {(string.IsNullOrEmpty(orderBy) ? "" : " ORDER BY " + orderBy + " OFFSET 0 ROW")}";
            SQLTools.SqlExecuteNonQuery(sqlRequest, connect, null, out Exception sqlException);
            if (sqlException != null)
                throw sqlException;
        }

        /// <summary>
        /// Moves the current index's query to its first row, and returns true every time.
        /// </summary>
        public bool Fill()
        {
            currentIndex.ActiveQuery.GotoTop();
            return true;
        }
    }
}
