/*
 * Builds SQL Server queries from a tree of SafTItem nodes, turns the rows into a tree of
 * SafTItemResult nodes tagged with XML element names, and separately checks ACF accounts against
 * the newest ACF_LUX_ reference table. Callers run init and initObdaLinDatabase, and initSaftType
 * before any formatted value is filled; initSaftAccountType feeds the XMLPARAMETERS column.
 * getTableData dispatches on the item type, and computeSQLQuery walks each item's children,
 * collecting select columns, joins, conditions and ordering. Fragments of nested items are stored
 * on the parent's ZALRINEX_QueryChild and merged upward until an item runs one dynamic SQL
 * statement on the bridge's connection and transaction. fillSQLResultToSaftItemResult maps each
 * row's columns, aliased as dotted tag paths, back onto the item tree and merges rows that belong
 * to one record.
 */
using Obdalin.Database.Core.Sql.SafT;
using Obdalin.Database.Sql;
using System.Xml.Linq;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Core.Sql
{
    /// <summary>
    /// ComVisible together with a fixed Guid exposes the class to COM clients under a stable class
    /// identity.
    /// </summary>
    [ComVisible(true)]
    [Guid("8450BB6C-61DD-465C-B502-A671F86C22B8")]
    public class SqlSafT : ISqlSafT
    {
        /// <summary>
        /// Folder that must hold folder.data; isSQL tests for that file and checkReferencePCN reads
        /// its connection string from it.
        /// </summary>
        private string maccountingFolderPath;
        /// <summary>
        /// Folder that must hold org.data; only isSQL reads it.
        /// </summary>
        private string morgPath;
        /// <summary>
        /// Database bridge used by every query step: its database is cast to SqlDatabase to reach
        /// the open connection and transaction, and it also answers table handle, field length,
        /// field type and field name requests.
        /// </summary>
        private BrideVio mbrideVio;
        /// <summary>
        /// Account-type ranges turned into an inline VALUES list for XMLPARAMETERS fields; when it
        /// is null or empty, no column is emitted for such a field.
        /// </summary>
        private List<SafTAccountType> m_accountType;
        /// <summary>
        /// Type table searched by FormatFindedValue; it must be set through initSaftType before any
        /// result value with a non-empty format is filled, since Find is called on it directly.
        /// </summary>
        private List<SafTType> m_SaftTypes;
        /// <summary>
        /// Field names per table, compared without regard to case, filled by getTableFields and
        /// formatDBFColumn; init does not clear it, so lists fetched earlier stay in use after init
        /// points at another folder.
        /// </summary>
        private Dictionary<string, List<string>> tableFieldsCache = new Dictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Clears any previously attached database. initObdaLinDatabase must be called again
        /// before building queries.
        /// </summary>
        public void init(string accountingFolderPath, string orgPath)
        {
            // Dropping the bridge here means initObdaLinDatabase must follow every init call,
            // because nearly every query step dereferences mbrideVio.
            mbrideVio = null;
            maccountingFolderPath = accountingFolderPath;
            morgPath = orgPath;
        }

        /// <summary>
        /// Takes object rather than BrideVio, so the type is checked only at run time by the cast
        /// below; call it after init, which resets the field to null.
        /// </summary>
        public void initObdaLinDatabase(object brideVio)
        {
            // The cast throws InvalidCastException if the caller passes anything other than a
            // BrideVio.
            mbrideVio = (BrideVio)brideVio;
        }

        /// <summary>
        /// Stores the caller's list itself, so later changes the caller makes to it are seen by
        /// computequeryField.
        /// </summary>
        public void initSaftAccountType(List<SafTAccountType> accountType)
        {
            m_accountType = accountType;
        }
        /// <summary>
        /// Stores the caller's list itself; FormatFindedValue searches it by upper-cased format
        /// name.
        /// </summary>
        public void initSaftType(List<SafTType> saftTypes)
        {
           
            m_SaftTypes = saftTypes;
        }
        /// <summary>
        /// Needs init first, because Path.Combine throws ArgumentNullException when either stored
        /// path is still null.
        /// </summary>
        public bool isSQL()
        {
            // Both marker files must exist; one missing file is enough for false.
            if (File.Exists(Path.Combine(maccountingFolderPath, "folder.data")) && File.Exists(Path.Combine(morgPath, "org.data")))
            {
                return true;
            }
            return false;
        }        

        /// <summary>
        /// Returns two comma-separated lists of account numbers: ISINBY1 accounts of class 3
        /// missing from the reference table, and accounts whose REFPCN and number are both missing
        /// from it. Both stay empty when no reference table matches startYear.
        /// </summary>
        public (string, string) checkReferencePCN(string startYear)
        {
            string resultReferenceAccountNotInPCN = "";
            string resultGLAccountInPCNWithReference = "";
            // Opens its own connection from the connection string stored in folder.data instead of
            // using the bridge, so it works before initObdaLinDatabase.
            SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder();
            FolderXml folder = new FolderXml(Path.Combine(maccountingFolderPath, "folder.data"));
            connectionBuilder.ConnectionString = folder.GetConnectionString();
            connectionBuilder.TrustServerCertificate = true;
            using (SqlConnection connection = new SqlConnection(connectionBuilder.ConnectionString))
            {
                try
                {
                    connection.Open();
                    // Picks one ACF_LUX_ table: the last four characters of the name are dropped
                    // and the prefix removed, and what remains must cast to int and be at most
                    // startYear. Names that do not cast give NULL and drop out; ORDER BY name DESC
                    // compares text, so among names of equal length the highest year wins.
                    var refPCNCommand = new SqlCommand(@"SELECT TOP 1 [name] FROM [ObdalinClassicDB].sys.tables WHERE is_ms_shipped = 0 AND 
                                        [name] LIKE('ACF_LUX_%')
                                        AND TRY_CAST ( REPLACE(LEFT([name], len([name]) - 4), 'ACF_LUX_' , '') AS int) <= @startYear ORDER BY [name] DESC"
                    , connection);
                    // startYear goes in as a string; in the comparison with the int result SQL
                    // Server converts it to int, so a non-numeric value makes the query fail and
                    // the catch below returns empty lists.
                    refPCNCommand.Parameters.AddWithValue("@startYear", startYear);
                    string refPCNTableName = "";
                    using (SqlDataReader refPCNReader = refPCNCommand.ExecuteReader())
                    {
                        // Only the first row is read; TOP 1 already limits the result to one table
                        // name.
                        if (refPCNReader.Read())
                        {
                            refPCNTableName = refPCNReader["name"].ToString();
                        }
                    }

                    // Without a reference table, neither check runs and both results stay empty
                    // strings.
                    if (!string.IsNullOrEmpty(refPCNTableName))
                    {
                        // 3in BY1 and empty REFPCN
                        string query = $@"DECLARE @query nvarchar(max);
                                    IF COL_LENGTH('[{connectionBuilder.InitialCatalog}].dbo.[ACF]',  'REFPCN')  IS NOT NULL 
                                    BEGIN
                                    SET @query = 'SELECT [NUMBER]  FROM  [{connectionBuilder.InitialCatalog}].dbo.[ACF] WHERE [ISINBY1]=1 AND [REFPCN]='''' 
                                                                            AND [{connectionBuilder.InitialCatalog}].dbo.[ACF].[GLNUMBER1IDX] BETWEEN LEFT(''3'' + REPLICATE(''0'', datalength([NUMBER])), datalength([NUMBER])) AND LEFT(''3'' + REPLICATE(''Z'', datalength([NUMBER])), datalength([NUMBER]))
                                                                           AND (TRIM(NUMBER) + REPLICATE(''0'', datalength(NUMBER) - LEN(NUMBER))) NOT IN (SELECT TRIM(NUMBER) + REPLICATE(''0'', datalength(NUMBER) - LEN(NUMBER)) FROM [ObdalinClassicDB].[dbo].[{refPCNTableName}])'
                                    END;
                                    ELSE
                                    BEGIN
                                    SET @query = 'SELECT [NUMBER]  FROM  [{connectionBuilder.InitialCatalog}].dbo.[ACF] WHERE [ISINBY1]=1 
                                                                            AND [{connectionBuilder.InitialCatalog}].dbo.[ACF].[GLNUMBER1IDX] BETWEEN LEFT(''3'' + REPLICATE(''0'', datalength([NUMBER])), datalength([NUMBER])) AND LEFT(''3'' + REPLICATE(''Z'', datalength([NUMBER])), datalength([NUMBER]))
                                                                           AND (TRIM(NUMBER) + REPLICATE(''0'', datalength(NUMBER) - LEN(NUMBER))) NOT IN (SELECT TRIM(NUMBER) + REPLICATE(''0'', datalength(NUMBER) - LEN(NUMBER)) FROM [ObdalinClassicDB].[dbo].[{refPCNTableName}])'
                                    END;
                                    EXEC SP_EXECUTESQL @query";
                        // Both branches of the dynamic SQL list ISINBY1 accounts whose
                        // GLNUMBER1IDX lies between '3' padded with '0' and '3' padded with 'Z' to
                        // the byte length of NUMBER, and whose number is not in the reference
                        // table. Numbers are compared after right-padding with '0': a char(8)
                        // '6011' plus four trailing spaces becomes '60110000'. The REFPCN filter
                        // sits in the branch taken only when COL_LENGTH finds the column, and the
                        // text runs through SP_EXECUTESQL so a missing REFPCN column does not stop
                        // the batch from compiling.
                        resultReferenceAccountNotInPCN = getSQLResult(query, "NUMBER", connection);

                        // REF PCN is not empty and not in PCN
                        query = @$"WITH org_norm AS (
                                      SELECT DISTINCT
                                        TRIM([NUMBER]) + REPLICATE('0', DATALENGTH([NUMBER]) - LEN([NUMBER])) AS NormNumber
                                      FROM [ObdalinClassicDB].dbo.[{refPCNTableName}] 
                                      WHERE [NUMBER] IS NOT NULL AND TYPE<>9
                                    )
                                    SELECT [NUMBER]
                                    FROM [{connectionBuilder.InitialCatalog}].dbo.[ACF] 
                                    WHERE [ISINBY1] = 1
                                      AND [REFPCN] <> ''
                                      AND [{connectionBuilder.InitialCatalog}].dbo.[ACF].[GLNUMBER1IDX] BETWEEN LEFT('3' + REPLICATE('0', DATALENGTH([{connectionBuilder.InitialCatalog}].dbo.[ACF].[NUMBER])), DATALENGTH([{connectionBuilder.InitialCatalog}].dbo.[ACF].[NUMBER]))
                                                               AND LEFT('3' + REPLICATE('Z', DATALENGTH([{connectionBuilder.InitialCatalog}].dbo.[ACF].[NUMBER])), DATALENGTH([{connectionBuilder.InitialCatalog}].dbo.[ACF].[NUMBER]))                                      
                                      AND NOT EXISTS (
                                          SELECT 1 FROM org_norm o
                                          WHERE o.NormNumber = (TRIM([{connectionBuilder.InitialCatalog}].dbo.[ACF].[REFPCN]) + REPLICATE('0', DATALENGTH([{connectionBuilder.InitialCatalog}].dbo.[ACF].[REFPCN]) - LEN([{connectionBuilder.InitialCatalog}].dbo.[ACF].[REFPCN])))
                                      )
					                 AND NOT EXISTS (
                                          SELECT 1 FROM org_norm o
                                          WHERE o.NormNumber = (TRIM([{connectionBuilder.InitialCatalog}].dbo.[ACF].[NUMBER]) + REPLICATE('0', DATALENGTH([{connectionBuilder.InitialCatalog}].dbo.[ACF].[NUMBER]) - LEN([{connectionBuilder.InitialCatalog}].dbo.[ACF].[NUMBER])))
                                    )
                                    ;";
                        // Lists class-3 ISINBY1 accounts with a non-empty REFPCN where neither the
                        // padded REFPCN nor the padded NUMBER appears among the reference numbers;
                        // rows of TYPE 9 and null numbers are left out of the org_norm set before
                        // comparing.
                        resultGLAccountInPCNWithReference = getSQLResult(query, "NUMBER", connection);
                    }
                }
                catch (Exception)
                {
                    // Any failure (connection, first query or a second query error that escapes
                    // getSQLResult) returns whatever was collected so far, so the first list can
                    // be filled while the second is empty.
                    return (resultReferenceAccountNotInPCN, resultGLAccountInPCNWithReference);
                }
            }
            return (resultReferenceAccountNotInPCN, resultGLAccountInPCNWithReference);
        }

        /// <summary>
        /// Joins the values of one column over all rows with ", ", for example rows 6011 and 6012
        /// give "6011, 6012"; it runs on the caller's open connection and leaves it open.
        /// </summary>
        private string getSQLResult(string query, string fieldReturn, SqlConnection connection)
        {
            string result = "";
            try
            {
                using (SqlCommand command = new SqlCommand(query, connection))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The separator is added only when something is already collected, so
                            // an empty first value leaves no leading comma before the next one.
                            if (!string.IsNullOrEmpty(result)) result = result + ", ";
                            result = result + reader[fieldReturn].ToString();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any error, including one after some rows were read, discards the partial text
                // and returns an empty string.
                return "";
            }

            return result;
        }

        /// <summary>
        /// Entry point of the tree walk. A TABLE item yields one result per STRUCT child, each
        /// wrapping that child's recursive results under the table's tag; LOOP and STRUCT go to
        /// computeSQLQuery. Any other type returns an empty list, and SafT_StructType must not be
        /// null because ToUpper is called on it.
        /// </summary>
        public List<SafTItemResult> getTableData(SafTItem safTItem, Obdalin.Database.Core.Sql.SafT.SafTItem safTItemPrevious = null, List<Obdalin.Database.Core.Sql.SafT.SafTItem> listSaftItemPrevious = null)
        {
            List<SafTItemResult> safTItemResults = new List<SafTItemResult>();
            // computeSQLQuery adds to this list, so it must never be null; a fresh list also keeps
            // one top-level call from sharing path entries with another.
            if(listSaftItemPrevious == null) listSaftItemPrevious = new List<Obdalin.Database.Core.Sql.SafT.SafTItem>();
            switch (safTItem.SafT_StructType.ToUpper())
            {
                case "TABLE":
                    if (safTItem.SafT_Child != null)
                    {
                        foreach (SafTItem child in safTItem.SafT_Child)
                        {
                            // This part is to help list table initial creation (no need to be ZALRINEX formatted)
                            if (child.SafT_StructType == null && child.SafT_Child != null)  child.SafT_StructType = "STRUCT";

                            // Children of other types under a TABLE are skipped and produce no
                            // result.
                            if (child.SafT_StructType.ToUpper() == "STRUCT")
                            {
                                SafTItemResult safTItemResult = new SafTItemResult();
                                safTItemResult.SaftXMLTagName = safTItem.Saft_TagName;
                                safTItemResult.SaftItemAttributes = null;
                                if (safTItem.SaftItemAttributes != null) safTItemResult.CopyItemAttributes(safTItem.SaftItemAttributes);
                                safTItemResult.Mandatory = safTItem.SafT_Mandatory;
                                // The table becomes the parent item and the path list restarts as
                                // null, so each STRUCT row builds its own query and column
                                // aliases.
                                safTItemResult.SaftChild = getTableData(child, safTItem, null);
                                safTItemResults.Add(safTItemResult);
                            }
                        }
                    }
                    break;
                case "LOOP":
                    // A LOOP passes itself as the parent item, so its own ZALRINEX_QueryChild collects
                    // the fragments of its children.
                    computeSQLQuery(safTItem,ref safTItem, ref safTItemResults, listSaftItemPrevious);
                    break;
                case "STRUCT":
                    // A STRUCT uses whatever parent the caller gave; with a null parent no query
                    // is built at the end of computeSQLQuery and only the child results are
                    // returned.
                    computeSQLQuery(safTItem, ref safTItemPrevious, ref safTItemResults, listSaftItemPrevious);
                    break;
            }
            return safTItemResults;
        }

        /// <summary>
        /// Collects select fields, joins, conditions and ordering for one item. When
        /// addToPreviousQuery is set, or when a LOOP sits directly under a different LOOP, the
        /// fragments are merged into the parent's ZALRINEX_QueryChild and nothing runs. Otherwise the
        /// query is executed and its rows are turned into results.
        /// </summary>
        private void computeSQLQuery(Obdalin.Database.Core.Sql.SafT.SafTItem safTItem, ref Obdalin.Database.Core.Sql.SafT.SafTItem safTItemPrevious, ref List<SafTItemResult> safTItemResults, List<Obdalin.Database.Core.Sql.SafT.SafTItem> listSaftItemPrevious, bool addToPreviousQuery=false)
        {
            // case of SafT_StructType = "Struct"
            // case of SafT_StructType = "Loop"
            String queryFields="";
            // Collects this item's or the parent's conditions and index range, joined with AND,
            // and later becomes the front of the WHERE clause.
            String querywhereAndJoin = "";
            // The FROM clause starts with the parent's table in brackets; SUM balance joins are
            // appended to it, and it stays empty when the parent has no table.
            string queryfrom = safTItemPrevious != null && safTItemPrevious.ZALRINEX_Table != null ? "[" + safTItemPrevious.ZALRINEX_Table + "]" : "";
            // The path list is shared with the caller by reference, so this Add is visible to it;
            // computequeryField turns the path into the dotted column alias that
            // fillSQLResultToSaftItemResult later looks up.
            if (safTItemPrevious != null) listSaftItemPrevious.Add(safTItem); // store list of previous saft item only if there is already a safTItemPrevious
            // Result node for this item; it is added to the output only if children end up in
            // SaftChild, see the check after the loop.
            SafTItemResult safTItemResult = createSaftItemResult(safTItem);
            safTItemResult.SaftChild = new List<SafTItemResult>();
            if (safTItem.SafT_Child != null)
            {
                foreach (SafTItem safTChild in safTItem.SafT_Child)
                {
                    // Defaults to true so that a TABLE child without ZALRINEX_Table is still
                    // processed.
                    bool isWCBTableEmpty = true;
                    switch (safTChild.SafT_StructType.ToUpper())
                    {
                        // Calcul query fields
                        case "FIELD":
                        case "FIELDNAME":
                            // Appends one "expression as 'path.tag'" column to queryFields; some
                            // field kinds write to the parent's ZALRINEX_QueryChild instead.
                            computequeryField(safTChild, listSaftItemPrevious, ref queryFields);
                            break;
                        // Case of and SQLSUM
                        case "SUM":
                            {
                                // A SUM without a field produces neither a column nor a query.
                                if (string.IsNullOrWhiteSpace(safTChild.ZALRINEX_Field)) break;
                                if (!string.IsNullOrEmpty(queryFields)) queryFields = queryFields + ", ";
                                if (!string.IsNullOrWhiteSpace(safTChild.ZALRINEX_Conditions))
                                {
                                    // The balance side is decided by searching the condition text
                                    // for OPENING; anything else uses the ClosingBalance alias,
                                    // which names the grouped subquery joined below.
                                    bool isOpeningBalance = safTChild.ZALRINEX_Conditions.Contains("OPENING", StringComparison.InvariantCultureIgnoreCase);
                                    string tableAlias = isOpeningBalance ? "OpeningBalance" : "ClosingBalance";
                                    if (safTChild.ZALRINEX_Conditions.Contains("CREDIT", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        // Credit column: a negative total shows as its absolute
                                        // value, any other total gives null. A total of -150.00
                                        // gives 150.00 here and null in the debit column.
                                        queryFields = queryFields + $@"(CASE WHEN {tableAlias}.sumtot < 0.00 THEN abs({tableAlias}.sumtot) else null end) as '{safTItem.Saft_TagName}.{safTChild.Saft_TagName}'";
                                    }
                                    else if (safTChild.ZALRINEX_Conditions.Contains("DEBIT", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        // Debit column: a positive total shows as is, a negative
                                        // total gives null, and exactly zero gives 0.0. A total of
                                        // 200 gives 200 here and null in the credit column; a
                                        // total of 0 gives 0.0 here.
                                        queryFields = queryFields + $@"(CASE WHEN {tableAlias}.sumtot > 0.00 THEN abs({tableAlias}.sumtot) else CASE WHEN {tableAlias}.sumtot <0.0 then null else 0.0 end end) as '{safTItem.Saft_TagName}.{safTChild.Saft_TagName}'";
                                    }
                                    else
                                    {
                                        // Without CREDIT or DEBIT in the conditions, the field is
                                        // summed directly, so the query becomes an aggregate over
                                        // the FROM clause.
                                        queryFields = queryFields + $@"SUM({safTChild.ZALRINEX_Field}) as '{safTItem.Saft_TagName}.{safTChild.Saft_TagName}'";
                                    }

                                    // The IndexOf test on queryfrom adds each balance join once,
                                    // so a debit and a credit column that share one alias reuse
                                    // the same joined subquery.
                                    if ((isOpeningBalance || safTChild.ZALRINEX_Conditions.Contains("CLOSING", StringComparison.InvariantCultureIgnoreCase)) &&
                                        queryfrom.IndexOf(tableAlias, StringComparison.InvariantCultureIgnoreCase) == -1)
                                    {
                                        // update query from
                                        string matchIndexValueFrom = computeIndexCondition(safTChild.ZALRINEX_IndexFrom, safTChild.ZALRINEX_Table, safTChild.ZALRINEX_Index, true, false);
                                        // Takes the text from the first '[' to the last ']' of the
                                        // lower bound as the account column for the ON clause. For
                                        // "[ACF->NUMBER:8]" the bound is
                                        // CONCAT(LEFT([ACF].[NUMBER] +REPLICATE(' ',8),8)) and the
                                        // extracted column is [ACF].[NUMBER].
                                        int pos = matchIndexValueFrom.IndexOf("[");
                                        string indexIDXField = matchIndexValueFrom.Substring(pos, matchIndexValueFrom.LastIndexOf(']') - pos + 1);

                                        // Upper bound is built with isFrom false and no quoting,
                                        // so a literal bound is padded with 'Z' to the IDX length
                                        // of the SUM's table.
                                        string matchIndexValueTo = computeIndexCondition(safTChild.ZALRINEX_IndexTo, safTChild.ZALRINEX_Table, safTChild.ZALRINEX_Index, false);
                                        // Stays empty, so the subquery's WHERE holds only the
                                        // index range.
                                        string conditionTable = "";
                                        List<string> tableJoinForSum = new List<string> { "ACF", "CSF" };
                                        string previousTable = safTItemPrevious.ZALRINEX_Table;
                                        // The join is built only when the parent table is ACF or
                                        // CSF and the SUM reads ACT; otherwise the break leaves
                                        // the switch after the column was already added. Find
                                        // returns the list entry, so finalTable is upper case even
                                        // when the parent's table name is not.
                                        string finalTable = tableJoinForSum.Find(t => previousTable.Equals(t, StringComparison.InvariantCultureIgnoreCase));
                                        if (string.IsNullOrWhiteSpace(finalTable) || !safTChild.ZALRINEX_Table.Equals("ACT", StringComparison.InvariantCultureIgnoreCase)) break;
                                        // ACF rows are matched on ACCOUNTGL, CSF rows on
                                        // ACCOUNTRP.
                                        string accountField = finalTable.Equals("ACF") ? "ACCOUNTGL" : "ACCOUNTRP";

                                        // Points the bounds at the ACT account column so the range
                                        // filters transaction rows; Replace is ordinal and
                                        // case-sensitive, so only the exact spelling
                                        // [ACF].[Number] or [CSF].[Number] is rewritten.
                                        matchIndexValueFrom = matchIndexValueFrom.Replace("[" + finalTable + "].[Number]", "[ACT].[" + accountField + "]");
                                        matchIndexValueTo = matchIndexValueTo.Replace("[" + finalTable + "].[Number]", "[ACT].[" + accountField + "]");
                                        // FULL JOIN of per-account sums from the SUM's table,
                                        // grouped on the chosen account column and joined where
                                        // the account equals the parent's index column.
                                        queryfrom += $@" FULL JOIN (SELECT [{accountField}] as ACCOUNT
	                                                            , SUM([{safTChild.ZALRINEX_Field}]) as sumtot
                                                              FROM [dbo].[{safTChild.ZALRINEX_Table}] WHERE {conditionTable}
                                                               {safTChild.ZALRINEX_Index}IDX BETWEEN {matchIndexValueFrom} AND {matchIndexValueTo}
                                                              GROUP BY [{accountField}]) as {tableAlias}
                                                             ON {tableAlias}.ACCOUNT = {indexIDXField}";
                                    }
                                }
                                else if (!string.IsNullOrWhiteSpace(safTChild.ZALRINEX_Where))
                                {
                                    // With a WHERE but no conditions, the sum runs at once as its
                                    // own query; its column alias matches the "tag.childtag" key
                                    // that fillSQLResultToSaftItemResult looks up, so the value
                                    // lands in this item's result node.
                                    string queryOther = $"SELECT SUM({safTChild.ZALRINEX_Field}) as '{safTItem.Saft_TagName}.{safTChild.Saft_TagName}' FROM {safTChild.ZALRINEX_Table} WHERE {safTChild.ZALRINEX_Where}";
                                    try
                                    {
                                        // Uses the bridge's connection and transaction, so the
                                        // read sees uncommitted changes made in that transaction;
                                        // errors are swallowed and leave the node without the
                                        // value.
                                        using (SqlCommand command = new SqlCommand(queryOther, ((SqlDatabase)mbrideVio.database).sqlClass.mySqlConnection, ((SqlDatabase)mbrideVio.database).sqlClass.mySqlTransaction))
                                        {
                                            using (SqlDataReader reader = command.ExecuteReader())
                                            {
                                                if (reader.Read())
                                                {
                                                    fillSQLResultToSaftItemResult(reader, safTItem, safTItemResult);
                                                }
                                            }
                                        }
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                }
                            }
                            break;
                        // Case of count and SQLCOUNT
                        case "COUNT":
                            // A COUNT without a field produces nothing.
                            if (string.IsNullOrWhiteSpace(safTChild.ZALRINEX_Field)) break;
                            {
                                String fieldCount = "";
                                // Each listed field becomes ISNULL(field,'<NULL>') joined by '|'
                                // inside CONCAT, so distinct tuples are counted. Fields "A,B" with
                                // A='x' and B null give the key 'x|<NULL>'.
                                String[] fieldList = safTChild.ZALRINEX_Field.Split(',');
                                for (int i=0; i<fieldList.Length; i++)
                                {
                                    String field = fieldList[i];
                                    if (!String.IsNullOrWhiteSpace(fieldCount))
                                        fieldCount = fieldCount + ",'|'," ;
                                    fieldCount = fieldCount + "ISNULL(" + field + ",'<NULL>')";
                                }

                                string condition = safTChild.ZALRINEX_Where;
                                // Everything from the first " GROUP BY " on is dropped, so the
                                // count covers the whole filtered set. "YEAR=1 GROUP BY X" becomes
                                // "YEAR=1".
                                if (!string.IsNullOrWhiteSpace(condition) && condition.Contains(" GROUP BY ", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // in case of quoted part with GROUP BY, remove it
                                    condition = condition.Substring(0, condition.IndexOf(" GROUP BY ", StringComparison.InvariantCultureIgnoreCase));
                                }
                                // Runs immediately on the bridge's connection and transaction like
                                // the SUM case; the single result row is copied into this item's
                                // node.
                                string queryOther = $"SELECT COUNT(DISTINCT CONCAT( {fieldCount})) as '{safTItem.Saft_TagName}.{safTChild.Saft_TagName}' FROM {safTChild.ZALRINEX_Table} WHERE {condition}";
                                try
                                {
                                    using (SqlCommand command = new SqlCommand(queryOther, ((SqlDatabase)mbrideVio.database).sqlClass.mySqlConnection, ((SqlDatabase)mbrideVio.database).sqlClass.mySqlTransaction))
                                    {
                                        using (SqlDataReader reader = command.ExecuteReader())
                                        {
                                            if (reader.Read())
                                            {
                                                fillSQLResultToSaftItemResult(reader, safTItem, safTItemResult);
                                            }
                                        }
                                    }
                                }
                                catch (System.Exception)
                                {
                                }
                            }
                            break;                        
                        // Case of and STRUCT
                        case "STRUCT":
                            {
                                // A STRUCT child is flattened into the current query: its FIELD
                                // and DATA children add columns here and its nested LOOP and
                                // STRUCT children are handled one level down.
                                if (safTChild.SafT_Child != null)
                                {
                                    foreach (SafTItem child in safTChild.SafT_Child)
                                    {
                                        switch (child.SafT_StructType.ToUpper())
                                        {
                                            // Calcul query fields
                                            case "FIELD":
                                            case "DATA":
                                                // A mandatory child with a default value becomes a
                                                // constant result and never reaches SQL; a
                                                // non-mandatory child with a default is queried like
                                                // any other field.
                                                if (!string.IsNullOrWhiteSpace(child.ZALRINEX_DefaultValue) && child.SafT_Mandatory)
                                                {
                                                    // in case default value is defined
                                                    SafTItemResult safTItemResultChild = new SafTItemResult();
                                                    safTItemResultChild.SaftXMLTagName = child.Saft_TagName;
                                                    safTItemResultChild.SaftItemAttributes = null;
                                                    if (child.SaftItemAttributes != null) safTItemResultChild.CopyItemAttributes(child.SaftItemAttributes);
                                                    safTItemResultChild.Mandatory = child.SafT_Mandatory;
                                                    safTItemResultChild.SaftValue = child.ZALRINEX_DefaultValue;
                                                    safTItemResults.Add(safTItemResultChild);
                                                }
                                                else
                                                {
                                                    // The path is copied and extended with the STRUCT
                                                    // child, so the alias carries that tag and the
                                                    // caller's list is not changed.
                                                    computequeryField(child, (new List<Obdalin.Database.Core.Sql.SafT.SafTItem>(listSaftItemPrevious) {safTChild }), ref queryFields);

                                                    // A child that names its own table, WHERE and index
                                                    // also adds a join to the parent's
                                                    // ZALRINEX_QueryChild, so the executing query reads
                                                    // that table alongside the main one.
                                                    if (!string.IsNullOrWhiteSpace(child.ZALRINEX_Table) && !string.IsNullOrWhiteSpace(child.ZALRINEX_Where) && !string.IsNullOrWhiteSpace(child.ZALRINEX_Index))
                                                    {
                                                        // The join and ordering are written to sqlQuery and
                                                        // assigned back to the parent's ZALRINEX_QueryChild,
                                                        // which later merge and execute steps read.
                                                        Obdalin.Database.Core.Sql.SafT.SafTItem.SQLQuery sqlQuery = safTItemPrevious.ZALRINEX_QueryChild;
                                                        if (!string.IsNullOrWhiteSpace(child.ZALRINEX_Where))
                                                        {
                                                            if (!string.IsNullOrWhiteSpace(sqlQuery.from)) sqlQuery.from += " ";
                                                            // For the VAT tax-percentage field, OUTER APPLY
                                                            // picks one CODEVAT row matching the WHERE,
                                                            // preferring the rate closest to ACT's rounded
                                                            // vatcalculated (for the listed codes in the year
                                                            // test, rates within 0.01 sort first). With
                                                            // vatcalculated 16.999 and rates 17 and 16, rate 17
                                                            // wins. CROSS APPLY then exposes TaxPercentage,
                                                            // TaxAmount and TaxBase for GL accounts starting
                                                            // with 6 or 7 outside the VAT document order, which
                                                            // computequeryFieldWithZALRINEXCondition reads as
                                                            // TAXINFO columns.
                                                            if (child.ZALRINEX_Table.Equals("CODEVAT") && child.Saft_TagName.Equals("TAXPERCENTAGE", StringComparison.InvariantCultureIgnoreCase))
                                                            {
                                                                sqlQuery.from += $" OUTER APPLY ( SELECT TOP(1) * FROM [{child.ZALRINEX_Table}]   WHERE ISNULL([{child.ZALRINEX_Table}].[WB_DELETED],0) <> 1 AND CODE<> '' AND {AddBracketsAroundArrowIdentifiers(child.ZALRINEX_Where)} " +
                                                                $"ORDER BY CASE WHEN YEAR([ACT].[DATE]) = '2020' AND [CODEVAT].CODE IN('123200', '123201', '123297', '123298', '123296', '129997', '129998') THEN CASE " +
                                                                $"WHEN [{child.ZALRINEX_Table}].[RATE] BETWEEN ROUND([ACT].vatcalculated,2) - 0.01 AND ROUND([ACT].vatcalculated,2) + 0.01 THEN  0 ELSE 1 END ELSE 1 END,  ABS([{child.ZALRINEX_Table}].[RATE] - ROUND([ACT].vatcalculated,2))) AS CODEVAT" +
                                                                $" CROSS APPLY ( SELECT CASE WHEN ([ACT].[VATCODE] <> '' OR [ACT].[VATIMPUT] <> '') AND SUBSTRING([ACT].[ACCOUNTGL],1,1) IN('6','7')  AND [ACT].[DOCORDER]<>'VAT' THEN [CODEVAT].[RATE] ELSE NULL END AS TaxPercentage ," +
                                                                $"(CASE WHEN ([ACT].[VATCODE] <> '' or [ACT].[VATIMPUT] <> '' ) and SUBSTRING([ACT].[ACCOUNTGL],1,1) IN('6','7') AND [ACT].[DOCORDER]<>'VAT' THEN (CASE WHEN [ACT].[VATIMPUT] <> '' THEN ( [ACT].[VATTAX] ) ELSE  [ACT].[AMOUNTEUR] END) ELSE null END)  as TaxAmount," +
                                                                $"CASE WHEN ([ACT].[VATCODE] <> '' or [ACT].[VATIMPUT] <> '' ) and SUBSTRING([ACT].[ACCOUNTGL],1,1) IN('6','7') AND [ACT].[DOCORDER]<>'VAT' THEN (CASE WHEN [ACT].[VATIMPUT] <> '' THEN [ACT].[AMOUNTEUR] ELSE [ACT].[VATBASE] END) ELSE null END  as TaxBase ) AS TAXINFO";
                                                            }
                                                            else
                                                            {
                                                                // Other joined tables use FULL OUTER JOIN on the
                                                                // child's WHERE and skip rows flagged WB_DELETED.
                                                                sqlQuery.from += $" FULL OUTER JOIN [{child.ZALRINEX_Table}] ON {AddBracketsAroundArrowIdentifiers(child.ZALRINEX_Where)} AND isnull([{child.ZALRINEX_Table}].[WB_DELETED],0) <> 1"; 
                                                            }
                                                        }
                                                        if (!string.IsNullOrWhiteSpace(child.ZALRINEX_Index))
                                                        {
                                                            if (!string.IsNullOrWhiteSpace(sqlQuery.orderby)) sqlQuery.orderby += ", ";
                                                            // Orders by the raw index column, without the IDX
                                                            // suffix used for the item's own ordering.
                                                            sqlQuery.orderby += $"[{child.ZALRINEX_Table}].[{child.ZALRINEX_Index}]";
                                                        }
                                                        safTItemPrevious.ZALRINEX_QueryChild = sqlQuery;
                                                    }
                                                }
                                                break;
                                            case "LOOP":
                                                // A LOOP inside the STRUCT child runs through
                                                // getTableData with the STRUCT child as parent, and
                                                // its results are appended to the shared list.
                                                safTItemResults.InsertRange(safTItemResults.Count, getTableData(child, safTChild, null));
                                                break;
                                            case "STRUCT":
                                                {                                                
                                                    SafTItem safChild = safTChild;
                                                    // addToPreviousQuery is true, so the nested STRUCT
                                                    // runs no query: its fragments merge into
                                                    // safTChild.ZALRINEX_QueryChild, whose Fields are
                                                    // then copied into this query's columns.
                                                    computeSQLQuery(child, ref safChild, ref safTItemResults, new List<Obdalin.Database.Core.Sql.SafT.SafTItem>(listSaftItemPrevious) {safTChild }, true);
                                                    if (!string.IsNullOrWhiteSpace(safChild.ZALRINEX_QueryChild.Fields))
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(queryFields)) queryFields += ", ";
                                                        queryFields += safChild.ZALRINEX_QueryChild.Fields;
                                                    }
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                    }

                                    // Only under a STRUCT item are the results gathered for this
                                    // child moved into a new node tagged with the child and
                                    // attached under safTItemResult; the shared list is then
                                    // cleared for the next child. Under a LOOP they stay in the
                                    // flat list.
                                    if (safTItem.SafT_StructType.Equals("STRUCT", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        SafTItemResult newSafTItemResult = createSaftItemResult(safTChild);
                                        newSafTItemResult.SaftChild = new List<SafTItemResult>();
                                        newSafTItemResult.SaftChild.InsertRange(0, safTItemResults);
                                        safTItemResult.SaftChild.Add(newSafTItemResult);
                                        safTItemResults.Clear();
                                    }
                                }
                            }
                            break;
                        // case of IN FIL loop
                        case "LOOP":
                            // When the grandparent is a LOOP, this LOOP child merges into the
                            // current item's query because both are LOOPs with different tags;
                            // otherwise it runs its own query and its rows become children of this
                            // item's node.
                            if (safTItemPrevious != null && safTItemPrevious.SafT_StructType.Equals("LOOP", StringComparison.InvariantCultureIgnoreCase))
                            {
                                computeSQLQuery(safTChild, ref safTItem, ref safTItemResults, listSaftItemPrevious);
                            }
                            else
                            {
                                if (safTItemResult.SaftChild == null) safTItemResult.SaftChild = new List<SafTItemResult>();
                                // getTableData makes the LOOP its own parent, so its query
                                // executes separately from the current one.
                                safTItemResult.SaftChild.InsertRange(safTItemResult.SaftChild.Count, getTableData(safTChild, safTItem, listSaftItemPrevious));
                            }
                            break;
                        // A TABLE child is handled only when the grandparent is a LOOP, and then
                        // merges its fields into the current item's query.
                        case "TABLE":
                            // Case of and SQLFIELDFILCOUNT
                            if (safTItemPrevious != null && safTItemPrevious.SafT_StructType.Equals("LOOP", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (!string.IsNullOrWhiteSpace(safTChild.ZALRINEX_Table))
                                {
                                    int tablehandle = -1;
                                    // The merge runs only when GetTableHandle returns 0 for the
                                    // named table, or when no table is named.
                                    isWCBTableEmpty = mbrideVio.database.GetTableHandle(safTChild.ZALRINEX_Table, ref tablehandle) == 0;
                                }
                                if (isWCBTableEmpty)
                                {
                                    // Inside this branch the grandparent is already known to be a
                                    // LOOP, so the last argument is always true and the TABLE's
                                    // fragments merge into safTItem's ZALRINEX_QueryChild.
                                    computeSQLQuery(safTChild, ref safTItem, ref safTItemResults, new List<Obdalin.Database.Core.Sql.SafT.SafTItem>(listSaftItemPrevious), (safTItemPrevious != null && !string.IsNullOrWhiteSpace(safTItemPrevious.SafT_StructType) && safTItemPrevious.SafT_StructType.Equals("LOOP", StringComparison.InvariantCultureIgnoreCase)));
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            // The item's node is added only if it gained children, so empty structures produce no
            // XML element.
            if (safTItemResult.SaftChild.Count > 0)
            {
                safTItemResults.Add(safTItemResult);
            }

            // Create query for SQL Struct or SQL Loop
            if ( safTItemPrevious != null)
            {
                // With a parent item, either this item's fragments merge into the parent's
                // ZALRINEX_QueryChild and nothing runs, or the full query is built and executed.
                int tablehandle = 0;
                int indexFieldLength = 0;
                // Merge when asked to, or when a LOOP sits under a LOOP with a different tag. A
                // LOOP called as its own parent has equal tags and always falls to the executing
                // branch.
                if (addToPreviousQuery || (!safTItemPrevious.Saft_TagName.Equals(safTItem.Saft_TagName, StringComparison.InvariantCultureIgnoreCase) && safTItemPrevious.SafT_StructType != null && safTItemPrevious.SafT_StructType.Equals("LOOP", StringComparison.InvariantCultureIgnoreCase) && safTItem.SafT_StructType != null && safTItem.SafT_StructType.Equals("LOOP", StringComparison.InvariantCultureIgnoreCase)))
                {
                    // in case of (SafTItemPrevious is a SafT or a loop and safT is a loop)=>(save + restart)

                    Obdalin.Database.Core.Sql.SafT.SafTItem.SQLQuery sqlQuery = safTItemPrevious.ZALRINEX_QueryChild;
                    // With an index, the item's table is FULL OUTER JOINed on its IDX column lying
                    // in the item's index range; without one, only fields and conditions are
                    // merged.
                    if (!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_Index))
                    {
                        mbrideVio.database.GetTableHandle(safTItem.ZALRINEX_Table, ref tablehandle);
                        mbrideVio.database.GetFieldLength(tablehandle, safTItem.ZALRINEX_Index + "IDX", ref indexFieldLength);
                        // Both bounds are built with quoting on, so literals become quoted text
                        // and the upper one is padded with 'Z' to the IDX length. IndexTo "3" with
                        // an IDX length of 10 gives LEFT('3' + REPLICATE('Z', 10), 10), which is
                        // '3ZZZZZZZZZ'.
                        string matchIndexValueFrom = computeIndexCondition(safTItem.ZALRINEX_IndexFrom, safTItem.ZALRINEX_Table, safTItem.ZALRINEX_Index, true, true);
                        string matchIndexValueTo = computeIndexCondition(safTItem.ZALRINEX_IndexTo, safTItem.ZALRINEX_Table, safTItem.ZALRINEX_Index, false, true);

                        
                        String tablename = "[" + safTItem.ZALRINEX_Table + "]";

                        // For TRANSACTION over ACT, the table is replaced by a derived ACT that
                        // adds vatimputcalculated (VATIMPUT, else VATCODE, blanks as null) and
                        // vatcalculated, the absolute VAT rate in percent. With VATIMPUT set,
                        // VATTAX 17 and AMOUNTEUR 100 give 17; with only VATCODE, AMOUNTEUR 17
                        // over VATBASE 100 also gives 17. The alias stays ACT so [ACT] column
                        // references keep working.
                        if (safTItem.Saft_TagName.Equals("TRANSACTION", StringComparison.InvariantCultureIgnoreCase) && safTItem.ZALRINEX_Table.Equals("ACT", StringComparison.InvariantCultureIgnoreCase))
                        {
                            tablename = $"(SELECT [ACT].*, COALESCE(NULLIF([ACT].[VATIMPUT],''), NULLIF([ACT].[VATCODE],'')) as 'vatimputcalculated', abs(( CASE WHEN isnull([ACT].[VATIMPUT],'') <> '' ANd [ACT].[AMOUNTEUR] <> 0 THEN [ACT].[VATTAX] / [ACT].[AMOUNTEUR]  ELSE CASE WHEN isnull([ACT].[VATCODE], '') <> '' AND [ACT].[VATBASE] <> 0 THEN [ACT].[AMOUNTEUR]/ [ACT].[VATBASE] ELSE null END END )  * 100)   as 'vatcalculated' FROM [ACT]) ACT";
                        }
                        else if (safTItem.Saft_TagName.Equals("ANALYSIS", StringComparison.InvariantCultureIgnoreCase) && safTItem.ZALRINEX_Table.Equals("ANT", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // For ANALYSIS over ANT, CROSS APPLY turns each ZONANA column into a
                            // row of (AnalysisID value, AnalysisType column name). The ' + @cols +
                            // N' text is kept as is so the quoting step before execution turns it
                            // into string concatenation with @cols, built by declareVariable.
                            tablename = $@"( SELECT v.AnalysisType, v.AnalysisID, ant.*
                                            FROM ANT ant
                                            CROSS APPLY (VALUES ' + @cols + N') v(AnalysisID, AnalysisType)) {safTItem.ZALRINEX_Table}";
                        }
                        // The deleted-row filter is part of the ON clause, so it filters the
                        // joined table rather than the main one.
                        sqlQuery.from += $" FULL OUTER JOIN {tablename} ON [{safTItem.ZALRINEX_Table}].[{safTItem.ZALRINEX_Index}IDX] BETWEEN {matchIndexValueFrom} AND {matchIndexValueTo} AND isnull([{safTItem.ZALRINEX_Table}].[WB_DELETED],0) <> 1";
                    }
                    // For ANALYSIS over ANT, the presence of conditions adds fixed join terms to
                    // the ON clause instead of using their text; other items turn their conditions
                    // into WHERE terms.
                    if (!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_Conditions))
                    {
                        if (safTItem.Saft_TagName.Equals("ANALYSIS", StringComparison.InvariantCultureIgnoreCase) && safTItem.ZALRINEX_Table.Equals("ANT", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (!string.IsNullOrWhiteSpace(sqlQuery.from)) sqlQuery.from += " AND ";
                            sqlQuery.from += @"[ANT].[ACCOUNTGL] = [ACT].[ACCOUNTGL] AND [ACT].[DOCORDER] = [ANT].[DOCORDER] AND [ACT].[DOCNUMBER] = [ANT].[DOCNUMBER] AND TRIM(ANT.AnalysisID) <> ''";
                            // @cols is built from INFORMATION_SCHEMA in the catalog named from the
                            // bridge's socShortName and serial, one "(CAST(ant.[col] AS
                            // NVARCHAR(4000)), 'col')" entry per ZONANA column.
                            sqlQuery.declareVariable = $@"DECLARE @cols NVARCHAR(MAX);
                                                            SELECT @cols = STRING_AGG('(CAST(ant.[' + COLUMN_NAME + '] AS NVARCHAR(4000)), ''' + COLUMN_NAME + ''')', ',')
                                                            FROM INFORMATION_SCHEMA.COLUMNS
                                                            WHERE TABLE_NAME = '{safTItem.ZALRINEX_Table}' AND COLUMN_NAME LIKE 'ZONANA%'  AND TABLE_CATALOG='{((SqlDatabase)mbrideVio.database).socShortName}_{((SqlDatabase)mbrideVio.database).serial}';";
                        }
                        else
                        {
                            // Conditions are rewritten in place on the item, turning =TRUE into
                            // =1, =FALSE into =0 and arrows into bracketed names, so
                            // "ACT->FLAG=TRUE" becomes "[ACT].[FLAG]=1" for this and any later
                            // pass.
                            safTItem.ZALRINEX_Conditions = safTItem.ZALRINEX_Conditions.Replace("=TRUE", "=1", StringComparison.InvariantCultureIgnoreCase);
                            safTItem.ZALRINEX_Conditions = AddBracketsAroundArrowIdentifiers(safTItem.ZALRINEX_Conditions.Replace("=FALSE", "=0", StringComparison.InvariantCultureIgnoreCase));
                            querywhereAndJoin = querywhereAndJoin + " " + safTItem.ZALRINEX_Conditions;
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_Index))
                    {
                        if (!string.IsNullOrWhiteSpace(sqlQuery.orderby)) sqlQuery.orderby += ", ";
                        // WB_RECNO follows the IDX column so rows with equal keys keep a stable
                        // order.
                        sqlQuery.orderby += $"[{safTItem.ZALRINEX_Table}].[{safTItem.ZALRINEX_Index}IDX], [{safTItem.ZALRINEX_Table}].[WB_RECNO]";
                    }
                    // This item's columns follow the parent's, separated by a comma.
                    if (!string.IsNullOrWhiteSpace(sqlQuery.Fields)) sqlQuery.Fields = sqlQuery.Fields + ",";
                    sqlQuery.Fields += queryFields;
                    if (!string.IsNullOrEmpty(querywhereAndJoin))
                    {
                        if (!string.IsNullOrWhiteSpace(sqlQuery.Where)) sqlQuery.Where += " AND ";
                        sqlQuery.Where += querywhereAndJoin;
                    }

                    // Fragments that this item's own children merged into it are carried up to the
                    // parent as well, so a chain of merged items ends up in the query of the first
                    // executing ancestor.
                    Obdalin.Database.Core.Sql.SafT.SafTItem.SQLQuery sqlChildQuery = safTItem.ZALRINEX_QueryChild;
                    if (!string.IsNullOrWhiteSpace(sqlChildQuery.Fields))
                    {
                        if (!string.IsNullOrWhiteSpace(sqlQuery.Fields)) sqlQuery.Fields += ", ";
                        sqlQuery.Fields += sqlChildQuery.Fields;
                    }

                    if (!string.IsNullOrWhiteSpace(sqlChildQuery.Where))
                    {
                        if (!string.IsNullOrWhiteSpace(sqlQuery.Where)) sqlQuery.Where += " AND ";
                        sqlQuery.Where += sqlChildQuery.Where;
                    }

                    if (!string.IsNullOrWhiteSpace(sqlChildQuery.from))
                    {
                        if (!string.IsNullOrWhiteSpace(sqlQuery.from)) sqlQuery.from += " ";
                        sqlQuery.from += sqlChildQuery.from;
                    }
                    if (!string.IsNullOrWhiteSpace(sqlChildQuery.orderby))
                    {
                        if (!string.IsNullOrWhiteSpace(sqlQuery.orderby)) sqlQuery.orderby += ", ";
                        sqlQuery.orderby += sqlChildQuery.orderby;
                    }
                    // The first DECLARE block seen is kept; a child's block is used only when the
                    // parent has none.
                    if (!string.IsNullOrWhiteSpace(sqlChildQuery.declareVariable) && string.IsNullOrWhiteSpace(sqlQuery.declareVariable))
                        sqlQuery.declareVariable = sqlChildQuery.declareVariable;
                    safTItemPrevious.ZALRINEX_QueryChild = sqlQuery;
                    // A merged item returns here, so its rows come only from the ancestor's query.
                    return;
                }
                else
                {
                    // The parent's conditions are rewritten in place on the parent, like the
                    // item's own in the merge branch.
                    if (!string.IsNullOrWhiteSpace(safTItemPrevious.ZALRINEX_Conditions))
                    {
                        safTItemPrevious.ZALRINEX_Conditions = safTItemPrevious.ZALRINEX_Conditions.Replace("=TRUE", "=1", StringComparison.InvariantCultureIgnoreCase);
                        safTItemPrevious.ZALRINEX_Conditions = AddBracketsAroundArrowIdentifiers(safTItemPrevious.ZALRINEX_Conditions.Replace("=FALSE", "=0", StringComparison.InvariantCultureIgnoreCase));
                        querywhereAndJoin = querywhereAndJoin + " " + safTItemPrevious.ZALRINEX_Conditions;
                    }
                    // The parent's index range becomes a WHERE term only when index, from and to
                    // are all set.
                    if (!string.IsNullOrWhiteSpace(safTItemPrevious.ZALRINEX_Index) && !string.IsNullOrWhiteSpace(safTItemPrevious.ZALRINEX_IndexFrom) && !string.IsNullOrWhiteSpace(safTItemPrevious.ZALRINEX_IndexTo))
                    {
                        mbrideVio.database.GetTableHandle(safTItemPrevious.ZALRINEX_Table, ref tablehandle);
                        mbrideVio.database.GetFieldLength(tablehandle, safTItemPrevious.ZALRINEX_Index + "IDX", ref indexFieldLength);
                        string matchIndexValueFrom = computeIndexCondition(safTItemPrevious.ZALRINEX_IndexFrom, safTItemPrevious.ZALRINEX_Table, safTItemPrevious.ZALRINEX_Index, true, true);
                        string matchIndexValueTo = computeIndexCondition(safTItemPrevious.ZALRINEX_IndexTo, safTItemPrevious.ZALRINEX_Table, safTItemPrevious.ZALRINEX_Index, false, true);

                        if (!string.IsNullOrWhiteSpace(querywhereAndJoin)) querywhereAndJoin += " AND ";
                        querywhereAndJoin += $"[{safTItemPrevious.ZALRINEX_Table}].[{safTItemPrevious.ZALRINEX_Index}IDX] BETWEEN {matchIndexValueFrom} AND {matchIndexValueTo}";
                    }
                    // The item's ZALRINEX_Where is appended as written, without arrow conversion.
                    if (!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_Where))
                    {
                        if (!string.IsNullOrWhiteSpace(querywhereAndJoin)) querywhereAndJoin += " AND ";
                        querywhereAndJoin += safTItem.ZALRINEX_Where;
                    }

                    // in queryfrom, add subquery founded with filter/match list index
                    if (!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_QueryChild.from) && !string.IsNullOrWhiteSpace(safTItem.ZALRINEX_QueryChild.Fields))
                    {
                        // Merged child fragments are used only when both FROM and Fields are
                        // present; their WHERE comes along only in that case.
                        if (!string.IsNullOrWhiteSpace(queryFields)) queryFields += ",";
                        queryFields += safTItem.ZALRINEX_QueryChild.Fields;
                        queryfrom = queryfrom + " " + safTItem.ZALRINEX_QueryChild.from;

                        if (!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_QueryChild.Where))
                        {
                            if (!string.IsNullOrWhiteSpace(querywhereAndJoin)) querywhereAndJoin += " AND ";
                            querywhereAndJoin += safTItem.ZALRINEX_QueryChild.Where;
                        }
                    }
                    // For JOURNAL, ACT's record number is put first as 'wbrecno' so the reader
                    // loop can tell when consecutive rows come from the same ACT record.
                    if (safTItem.Saft_TagName.Equals("JOURNAL", StringComparison.InvariantCultureIgnoreCase))
                    {
                        queryFields = "[ACT].[WB_RECNO] as 'wbrecno', " + queryFields;
                    }

                    // ORDER BY is the item's IDX, then merged child orderings, then the parent's
                    // IDX unless its text already appears.
                    string queryOrderby = "";
                    if (!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_Index))
                    {
                        queryOrderby = $"[{safTItem.ZALRINEX_Table}].[{safTItem.ZALRINEX_Index}IDX]";
                    }
                    if (!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_QueryChild.orderby))
                    {
                        if (!string.IsNullOrWhiteSpace(queryOrderby)) queryOrderby += ", ";
                        queryOrderby += safTItem.ZALRINEX_QueryChild.orderby;
                    }
                    if (!string.IsNullOrWhiteSpace(safTItemPrevious.ZALRINEX_Index) && queryOrderby.IndexOf((safTItemPrevious.ZALRINEX_Index + "IDX"), StringComparison.InvariantCultureIgnoreCase) == -1)
                    {
                        if (!string.IsNullOrWhiteSpace(queryOrderby)) queryOrderby += ", ";
                        queryOrderby += safTItemPrevious.ZALRINEX_Index + "IDX";
                    }
                    // The deleted-row filter is always the last WHERE term, on the item's table
                    // or, if it has none, the parent's.
                    string wherePrefix = string.IsNullOrWhiteSpace(querywhereAndJoin) ? "" : querywhereAndJoin + " AND ";
                    // Gives, for example, SELECT columns FROM [ACF] FULL OUTER JOIN ... WHERE
                    // conditions AND isnull([ACF].[WB_DELETED],0) <> 1, followed by ORDER BY when
                    // ordering exists.
                    String queryFile = $"SELECT {queryFields} FROM {queryfrom} WHERE {wherePrefix}isnull([{(!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_Table) ? safTItem.ZALRINEX_Table : safTItemPrevious.ZALRINEX_Table)}].[WB_DELETED],0) <> 1";
                    
                    if (!string.IsNullOrWhiteSpace(queryOrderby))
                    {
                        queryFile += " ORDER BY " + queryOrderby;
                    }
                    // Before TaxCodeDetails or Journal queries, the Saft_DuplicateTaxCode function
                    // is created or replaced, since TaxCode columns may call
                    // dbo.Saft_DuplicateTaxCode.
                    if (safTItem.Saft_TagName.Equals("TaxCodeDetails", StringComparison.InvariantCultureIgnoreCase) || safTItem.Saft_TagName.Equals("Journal", StringComparison.InvariantCultureIgnoreCase))
                    {
                        SQLTools.SqlExecuteNonQuery(computeSaft_DuplicateTaxCodeFunction(), ((SqlDatabase)mbrideVio.database).sqlClass.mySqlConnection);
                    }
                    
                    try
                    {
                        // A DECLARE block from merged children, such as @cols, goes before SET
                        // @sql so the variable exists when the string is assembled.
                        string varDeclared = !string.IsNullOrWhiteSpace(safTItem.ZALRINEX_QueryChild.declareVariable) ? safTItem.ZALRINEX_QueryChild.declareVariable : "";
                        // Every quote in the query is doubled to fit inside N'...'; the @cols
                        // placeholder, doubled as well, is then turned back into ' + @cols + N' so
                        // it closes the literal, concatenates the column list and reopens it
                        // before sp_executesql runs the result.
                        queryFile = $@"
                                DECLARE @sql NVARCHAR(MAX);
                                {varDeclared}
                                SET @sql =N'{queryFile.Replace("'","''").Replace("'' + @cols + N''", "' + @cols + N'")}';
                                EXEC sp_executesql @sql;";
                        using (SqlCommand command = new SqlCommand(queryFile, ((SqlDatabase)mbrideVio.database).sqlClass.mySqlConnection, ((SqlDatabase)mbrideVio.database).sqlClass.mySqlTransaction))
                        {
                            // Ten times the SqlCommand default of 30 seconds, so 300 seconds.
                            command.CommandTimeout = command.CommandTimeout * 10;
                            using (SqlDataReader reader = command.ExecuteReader())
                            {
                                // In case distint record is need when skip only next record
                                Dictionary<string, int> fieldsPosition = null;
                                // Holds the wbrecno of the previous row; equal values mean the row
                                // continues the same ACT record and is merged into the last
                                // result.
                                string previousRecno = "";
                                while (reader.Read())
                                {
                                    bool hasRecno = false;
                                    string currentRecno = "";
                                    // mantis 13788: double record in xml in case output is formated by other dbf and append to list
                                    if (fieldsPosition == null)
                                    {
                                        // The first row builds a case-insensitive column map used
                                        // for all later rows; two columns with the same alias make
                                        // Add throw, and the catch below then ends reading for
                                        // this item.
                                        fieldsPosition = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
                                        for (int ci = 0; ci < reader.FieldCount; ci++)
                                        {
                                            fieldsPosition.Add(reader.GetName(ci), ci);
                                            if (reader.GetName(ci).Equals("wbrecno", StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                currentRecno = reader.GetValue(ci).ToString();
                                                hasRecno = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        int recnoPosition = -1;
                                        // Rows without a wbrecno column never count as the same
                                        // record as the previous row.
                                        if (fieldsPosition.TryGetValue("wbrecno", out recnoPosition))
                                        {
                                            currentRecno = reader.GetValue(recnoPosition).ToString();
                                            hasRecno = true;
                                        }
                                    }

                                    // create SafTItemResult only when not existing :)
                                    SafTItemResult? safTItemResultFromQuery = fillSQLResultToSaftItemResult(reader, safTItem, ref safTItemResults, null, "", fieldsPosition, hasRecno ? previousRecno == currentRecno : false);
                                    // A null result means the row was merged into an existing
                                    // node, by unique key or same record number, so nothing new is
                                    // added. With wbrecno values 15, 15, 16 the second row merges
                                    // and the third starts a new node.
                                    if (safTItemResultFromQuery != null)
                                    {
                                        safTItemResults.Add(safTItemResultFromQuery);
                                    }
                                    // Updated on every row, so only consecutive rows are compared.
                                    previousRecno = currentRecno;
                                }
                                reader.Close();
                             }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are written to the console only; results gathered before the
                        // error stay in the list and the caller is not told.
                        Console.WriteLine(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the DDL for Saft_DuplicateTaxCode, which appends '_2' to the code for the listed
        /// code and rate pairs and returns the code otherwise, right-trimmed. Code 123200 with rate
        /// 5 gives '123200_2'; the same code with rate 3 stays '123200'.
        /// </summary>
        private string computeSaft_DuplicateTaxCodeFunction()
        {
            return @"CREATE OR ALTER FUNCTION [Saft_DuplicateTaxCode]
                        (
                            @code As NVARCHAR(200),
                            @rate As NUMERIC(12,5)
                        )
                        RETURNS NVARCHAR(200)
                        AS
                        BEGIN
                            RETURN RTRIM(CASE WHEN @code='123200' and @rate=5 THEN CONCAT(@code, '_2')
                                              WHEN @code='123201' and @rate=16 THEN CONCAT(@code, '_2')
                                              WHEN @code='123297' and @rate=5 THEN CONCAT(@code, '_2')
                                              WHEN @code='123298' and @rate=16 THEN CONCAT(@code, '_2')
                                              WHEN @code='123296' and @rate=16 THEN CONCAT(@code, '_2')
                                              WHEN @code='129997' and @rate=5 THEN CONCAT(@code, '_2')
                                              WHEN @code= '129998' and @rate=16 THEN CONCAT(@code, '_2')
                                              ELSE @code
                                        END)
                        END;";
        }

        /// <summary>
        /// Extracts all bracketed identifiers that follow the specified root and are connected by dots,
        /// in order of appearance, skipping repeats. Stops at the first separator that
        /// isn't a dot.
        /// </summary>
        private static string ExtractBracketedIdentifiersAfterRoot(string input, string rootName)
        {
            // Example: input "[STD].[A].[B].[A] x" with root "STD" gives "[STD].[A],[STD].[B]";
            // the root itself is not in the result, a part equal to the root name is skipped, and
            // rootName is written as passed rather than as matched.
            string result = "";
            if (string.IsNullOrEmpty(input) || string.IsNullOrEmpty(rootName))
                return result;

            var parts = new List<string>();

            // 1) Find the first occurrence of [rootName] (case-insensitive)
            //    e.g. "[STD]" => capture "STD"
            string rootPattern = @"\[" + Regex.Escape(rootName) + @"\]";
            // Only the first occurrence of the root is used; later occurrences are never scanned.
            var firstMatch = Regex.Match(
                input,
                rootPattern,
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant
            );

            // If no occurrence of [rootName], return empty
            if (!firstMatch.Success)
                return result;

            // Add the bracketed root name to our parts
            parts.Add(firstMatch.Value.Trim('[', ']'));

            // Index right after the matched "[rootName]"
            int currentIndex = firstMatch.Index + firstMatch.Length;

            // 2) From that point, look for `.[Something]` repeatedly until we can't match
            //    e.g. ".[ THIS_IS_SOMETHING ]"
            var dotBracketRegex = new Regex(
                @"\G\s*\.\s*\[([^\]]+)\]",  // \G anchors at 'currentIndex', requires "." + "[Content]"
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant
            );

            // \G pins each match to currentIndex, so whitespace, a dot and a bracket must come
            // right after the previous part or the loop stops.
            while (true)
            {
                var match = dotBracketRegex.Match(input, currentIndex);
                if (!match.Success)
                {
                    // No further dotted part, stop
                    break; 
                }

                // Capture group 1 is the bracketed part, e.g. "THIS_IS_SOMETHING"
                string bracketed = match.Groups[1].Value;

                // Only add if not already present (case-insensitive comparison), 
                // to avoid duplicates matching the same bracket again
                if (!parts.Contains(bracketed, StringComparer.OrdinalIgnoreCase))
                {
                    // parts tracks what was seen, including the root, while result holds only the
                    // joined output.
                    parts.Add(bracketed);
                    // add value to variable result
                    if (!string.IsNullOrWhiteSpace(result))
                        result = result + ",";
                    result = result + $"[{rootName}].[{bracketed}]";
                }

                // Move forward in the string to look for the next part
                currentIndex = match.Index + match.Length;
            }

            return result;
        }
        
        /// <summary>
        /// Copies tag name, attributes and the mandatory flag; SaftChild is not assigned here,
        /// which is why callers check it for null before adding children.
        /// </summary>
        private SafTItemResult createSaftItemResult(SafTItem safTItem)
        {
            SafTItemResult safTItemResult = new SafTItemResult();
            safTItemResult.SaftXMLTagName = safTItem.Saft_TagName;
            safTItemResult.SaftItemAttributes = null;
            if (safTItem.SaftItemAttributes != null) safTItemResult.CopyItemAttributes(safTItem.SaftItemAttributes);
            safTItemResult.Mandatory = safTItem.SafT_Mandatory;
            return safTItemResult;
        }

        /// <summary>
        /// Passes a fresh empty list, so neither the unique-key lookup nor the same-record merge
        /// can apply, since both require existing results.
        /// </summary>
        private SafTItemResult? fillSQLResultToSaftItemResult(SqlDataReader reader, SafTItem safTItem, SafTItemResult? safTItemResult = null, String saftItemPreviousName= "", Dictionary<string, int>? saftItemColumnPos = null)
        {
            List<SafTItemResult> safTItemResults = new List<SafTItemResult>();
            return fillSQLResultToSaftItemResult(reader, safTItem, ref safTItemResults, safTItemResult, saftItemPreviousName, saftItemColumnPos);
        }

        /// <summary>
        /// Maps one row onto safTItem: each child with children recurses with the prefix extended
        /// by this tag, and each leaf child reads the column named prefix + tag + "." + child tag.
        /// When the row belongs to an existing result, that result's children are still updated,
        /// but null is returned so the caller adds nothing.
        /// </summary>
        private SafTItemResult? fillSQLResultToSaftItemResult(SqlDataReader reader, SafTItem safTItem, ref List<SafTItemResult> safTItemResults, SafTItemResult? safTItemResult = null, string saftItemPreviousName = "", Dictionary<string, int>? saftItemColumnPos = null, bool isrecordSameThanPrevious = false)
        {
            bool isRecordNotAlreadyInList = false;
            // Without a supplied map the column positions are read from the reader on every call;
            // callers that loop over rows pass the map built once.
            if (saftItemColumnPos == null)
            {
                saftItemColumnPos = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase); ;
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    saftItemColumnPos.Add(reader.GetName(i), i);
                }
            }
            // In case of index key is defined, check if the record is already existing
            if (!string.IsNullOrWhiteSpace(safTItem.SafT_UniqueKey) && safTItem.SafT_Child != null && safTItem.SafT_Child.Count > 0 && safTItemResults != null && safTItemResults.Count > 0)
            {
                // First found unique field
                SafTItem childFound = safTItem.SafT_Child.Find(v => v.ZALRINEX_Field != null && v.ZALRINEX_Field.Equals(safTItem.SafT_UniqueKey, StringComparison.InvariantCultureIgnoreCase));
                // The unique key names a ZALRINEX_Field, and the matching child's tag gives the
                // column and the value to compare after formatting. With key NUMBER on a child
                // tagged AccountID, a row whose formatted value is 6011 joins an existing result
                // whose AccountID child is 6011.
                if (childFound != null)
                {
                    // Second found the position
                    int i = -1;
                    // If the key column isn't in the row, no merge happens and the row becomes a
                    // new result.
                    if (saftItemColumnPos.TryGetValue((saftItemPreviousName + safTItem.Saft_TagName + "." + childFound.Saft_TagName), out i))
                    {
                        // Third find the saftitemresult with the same value
                        safTItemResult = safTItemResults.Find(v => v.SaftChild != null && v.SaftChild.Find(vchild => vchild.SaftXMLTagName.Equals(childFound.Saft_TagName, StringComparison.InvariantCultureIgnoreCase) && vchild.SaftValue.Equals(FormatFindedValue(reader[i].ToString(), childFound.Saft_Format))) != null);
                        // True here means an existing result was found and the row will be merged
                        // into it.
                        isRecordNotAlreadyInList = safTItemResult != null;
                    }
                }
            }            
            else if (isrecordSameThanPrevious && safTItem.SafT_Child != null && safTItem.SafT_Child.Count > 0 && safTItemResults != null && safTItemResults.Count > 0 && !safTItem.Saft_TagName.Equals("Analysis", StringComparison.InvariantCultureIgnoreCase))
            {
                // The same ACT record as the previous row merges into the last result, except for
                // Analysis items, where each row stays a separate element.
                isRecordNotAlreadyInList = true;
                safTItemResult = safTItemResults.Last();
            }
            
            // SafT_Child is enumerated without a null check, so an item reaching this point must
            // have a child list.
            foreach (SafTItem child in safTItem.SafT_Child)
            {
                if (child.SafT_Child != null && child.SafT_Child.Count > 0)
                {
                    List<SafTItemResult>? childSafTItemResults = null;
                    // When merging, the existing node's child list is passed so the nested item
                    // can find its own earlier entry.
                    if (isRecordNotAlreadyInList) { childSafTItemResults = safTItemResult.SaftChild; }
                    // The nested call gets the same row, column map and same-record flag, with the
                    // alias prefix extended by this item's tag.
                    SafTItemResult? res = fillSQLResultToSaftItemResult(reader, child, ref childSafTItemResults, null, saftItemPreviousName + safTItem.Saft_TagName + ".", saftItemColumnPos, isrecordSameThanPrevious);

                    if (res != null && res.SaftChild != null && res.SaftChild.Count > 0)
                    {
                        if (safTItemResult == null)
                        {
                            safTItemResult = createSaftItemResult(safTItem);
                        }
                        if (safTItemResult.SaftChild == null) { safTItemResult.SaftChild = new List<SafTItemResult>(); }
                        // A new nested result goes right after the last sibling with the same tag,
                        // keeping repeated elements together; FindLastIndex gives -1 when there is
                        // none, and a match at position 0 also takes the Add path.
                        int index = safTItemResult.SaftChild.FindLastIndex(res => res.SaftXMLTagName.Equals(child.Saft_TagName, StringComparison.InvariantCultureIgnoreCase));
                        // When a sibling with the same tag sits at position 1 or later, only LOOP
                        // and TABLE children are inserted; for other types the new result is not
                        // added.
                        if (index > 0)
                        {
                            if (child.SafT_StructType.Equals("LOOP", StringComparison.InvariantCultureIgnoreCase)  || child.SafT_StructType.Equals("TABLE", StringComparison.InvariantCultureIgnoreCase))
                            {
                                safTItemResult.SaftChild.Insert(index + 1, res);
                            }
                        }
                        else
                        {
                            safTItemResult.SaftChild.Add(res);
                        }
                    }

                }
                int positionResult = -1;
                // Leaf values are read only for new results; a merged row adds nothing at the leaf
                // level.
                if (!isRecordNotAlreadyInList && saftItemColumnPos.TryGetValue((saftItemPreviousName + safTItem.Saft_TagName + "." + child.Saft_TagName), out positionResult))
                {                    
                    // A blank or null column is skipped unless the child is mandatory, in which
                    // case the element is kept with the value "N/A".
                    if ((!reader.IsDBNull(positionResult) && !string.IsNullOrWhiteSpace(reader[positionResult].ToString())) || child.SafT_Mandatory)
                    {
                        SafTItemResult safTItemResultChild = new SafTItemResult();
                        safTItemResultChild.SaftXMLTagName = child.Saft_TagName;
                        safTItemResultChild.SaftItemAttributes = null;
                        if (child.SaftItemAttributes != null) safTItemResultChild.CopyItemAttributes(child.SaftItemAttributes);
                        safTItemResultChild.Mandatory = child.SafT_Mandatory;

                        if (!reader.IsDBNull(positionResult) && !string.IsNullOrWhiteSpace(reader[positionResult].ToString()))
                        {
                            safTItemResultChild.SaftValue = FormatFindedValue(reader[positionResult].ToString(), child.Saft_Format);
                        }
                        else
                        {
                            // The "N/A" placeholder is stored as is, without passing through
                            // FormatFindedValue.
                            safTItemResultChild.SaftValue = "N/A";
                        }
                        if (safTItemResult == null)
                        {
                            safTItemResult = createSaftItemResult(safTItem);
                        }
                        if (safTItemResult.SaftChild == null) { safTItemResult.SaftChild = new List<SafTItemResult>(); }
                        safTItemResult.SaftChild.Add(safTItemResultChild);
                    }
                }
            }
            // Returns null for merged rows, and also null when the row filled nothing, so callers
            // add only real new nodes.
            return isRecordNotAlreadyInList ? null : safTItemResult;
        }

        /// <summary>
        /// Formats a value by looking up the SafTType whose name equals the upper-cased format and
        /// switching on its csharp name, or its own name when csharp is empty. An empty input
        /// returns an empty string, and an unknown format returns the input unchanged.
        /// </summary>
        private string FormatFindedValue(string strValueToFormat, string strFormat)
        {
            String strResult = "";
            if (strValueToFormat != null && strValueToFormat != "")
            {
                strResult = strValueToFormat;
                if (strFormat != null && strFormat != "")
                {
                    // The search uses the m_SaftTypes list set by initSaftType.
                    SafTType safType = this.m_SaftTypes.Find(type => type.SafTTypeName.CompareTo(strFormat.ToUpper()) == 0);

                    if (safType != null)
                    {
                        string csharpType = safType.csharp;
                        if (csharpType == "")
                            csharpType = safType.SafTTypeName;

                        // "N/A" is replaced by the type's EmptyValue when one is defined, but
                        // strResult still holds "N/A" unless a branch below overwrites it.
                        if (strValueToFormat == "N/A" && safType.EmptyValue != null)
                            strValueToFormat = safType.EmptyValue;

                        switch (csharpType)
                        {
                            // A Length other than "0" truncates to that many characters and trims;
                            // shorter values are only trimmed. With Length 3, "ABCDE" becomes
                            // "ABC". An "N/A" longer than the limit is kept whole, and a Length
                            // that does not parse leaves the raw untrimmed value.
                            case "STRING":
                                if(safType.Length != "0")
                                {
                                    try
                                    {
                                        int numberOfCharacter = Convert.ToInt32(safType.Length);
                                        if (numberOfCharacter < strValueToFormat.Length)
                                        {
                                            if (strValueToFormat != "N/A")
                                            {
                                                strResult = strValueToFormat.Substring(0, numberOfCharacter);
                                                strResult = strResult.Trim();
                                            }
                                        }
                                        else
                                        {
                                            strResult = strValueToFormat.Trim();
                                        }
                                    }
                                    catch
                                    {
                                    }

                                }
                                else
                                {
                                    strResult = strValueToFormat;
                                }
                                break;

                            // Any parseable date is written as yyyy-MM-dd; parsing follows the
                            // current culture.
                            case "DATE":
                                try
                                {
                                    if (strValueToFormat != "")
                                    {
                                        DateTime dt = Convert.ToDateTime(strValueToFormat);
                                        strResult = String.Format("{0:yyyy-MM-dd}", dt);
                                    }
                                    else
                                    {
                                        strResult = "";
                                    }
                                }
                                catch
                                {
                                    // A value that does not parse is split as four, two and the
                                    // rest characters, so "12345678" gives "1234-56-78".
                                    strResult = strResult.Substring(0, 4) + '-' + strResult.Substring(4, 2) + '-' + strResult.Substring(6);
                                }
                                break;

                            // The value, possibly replaced by EmptyValue, is returned only if it
                            // parses as a decimal; otherwise the original input is kept.
                            case "DECIMAL":
                                if (strValueToFormat != "N/A")
                                {
                                    try
                                    {
                                        // try to convert to decimal value the number
                                        Convert.ToDecimal(strValueToFormat);
                                        strResult = strValueToFormat;
                                    }
                                    catch
                                    {
                                    }
                                }
                                break;

                            // Length "N,M" fixes M decimals: "12.3456" with M=2 becomes "12.34"
                            // (cut, not rounded), "12" becomes "12.00", and "0" becomes "0.00". A
                            // Length without a comma leaves the value unchanged.
                            case "NUMBER":
                                try
                                {
                                    // NUMBER(N,M) -> Number of character N for the integer part separated with coma the number of decimals M
                                    if (strValueToFormat != "N/A")
                                    {
                                        Convert.ToDecimal(strValueToFormat);
                                    }
                                    strResult = strValueToFormat;
                                    string strLength = safType.Length;
                                    if (strLength.IndexOf(",") != -1)
                                    {
                                        strLength = strLength.Substring(strLength.IndexOf(",") + 1);
                                        int numberOfDecimal = Convert.ToInt32(strLength);
                                        if (strResult != "0")
                                        {
                                            int pos = strValueToFormat.LastIndexOf(".");
                                            if (pos != -1)
                                            {
                                                strResult = strValueToFormat.Substring(0, pos + numberOfDecimal + 1);
                                            }
                                            else
                                            {
                                                strResult = strValueToFormat + ".";
                                                for (int i = 0; i < numberOfDecimal; i++)
                                                {
                                                    strResult = strResult + "0";
                                                }
                                            }
                                        }
                                        else if (numberOfDecimal > 0)
                                        {
                                            strResult += ".";
                                            for (int i = 0; i < numberOfDecimal; i++)
                                            {
                                                strResult = strResult + "0";
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                break;
                            // Negative integers lose their sign, so "-42" becomes "42"; values
                            // that are not whole numbers, and -9223372036854775808, which
                            // overflows in Math.Abs, are left as read.
                            case "NONNEGATIVEINTEGER":
                                try
                                {
                                    strResult = Math.Abs(Convert.ToInt64(strValueToFormat)).ToString();
                                }
                                catch
                                {
                                }
                                break;
                            default:
                                // Any other type name only trims the value.
                                strResult = strValueToFormat;
                                if (strResult != null)
                                    strResult = strResult.Trim();
                                break;
                        }
                    }
                }
            }
            return strResult;
        }
        
        /// <summary>
        /// Turns an index bound into a SQL expression. Bracketed parts with "-&gt;" become column
        /// references joined in CONCAT, bracketed literals become quoted strings, and a plain bound
        /// is returned raw or, when addCommaSeparator is set, quoted and, for the upper bound,
        /// padded with 'Z'.
        /// </summary>
        private string computeIndexCondition(string condition, string tableName, string indexName, bool isFrom, bool addCommaSeparator=false)
        {
            String computedValue = "";
            // Example: "[ACT->DOCORDER:2][ACT->DOCNUMBER]" gives CONCAT(LEFT([ACT].[DOCORDER]
            // +REPLICATE(' ',2),2),[ACT].[DOCNUMBER]).
            if (condition.Contains("["))
            {
                // in case of condition is [__JOURNAL__->DOCORDER:2][__JOURNAL__->DOCNUMBER:0], construct the regex with concat
                string[] splittedCondition = condition.Split(new string[]{ "[", "]"}, StringSplitOptions.RemoveEmptyEntries);
                // count is 1-based so the last part is found by comparing with the part count, and
                // CONCAT is wrapped around the whole list only then.
                int count = 1;
                foreach (string condition1 in splittedCondition)
                {
                    string addOn = condition1;
                    if (!String.IsNullOrEmpty(computedValue)) computedValue += ",";
                    if (condition1.Contains("->"))
                    {
                        // Once a column reference appears, the result is an expression, so outer
                        // quoting is turned off.
                        addCommaSeparator = false;
                        int indexOf = condition1.IndexOf(":");

                        // case of result is [ACF->NUMBER:length]
                        if (indexOf != -1)
                        {
                            int length=0;
                            bool isRightAlign = false;
                            try
                            {
                                string strLength = condition1.Substring(indexOf + 1);
                                if (strLength.Length>0)
                                {
                                    // A leading R right-aligns: with ":R6", a value '42' becomes
                                    // four spaces then '42'; otherwise the value is padded with
                                    // spaces on the right to the length.
                                    if (strLength[0]=='R')
                                    {
                                        isRightAlign = true;
                                        strLength = strLength.Substring(1);
                                    }
                                    length = Convert.ToInt32(strLength);
                                }
                            }
                            catch (Exception)
                            {

                            }
                            // A length that is missing, zero or does not parse gives the plain
                            // bracketed column.
                            if (length == 0)
                            {
                                addOn = "[" + condition1.Substring(0, indexOf).Replace("->", "].[") + "]";
                            }
                            else
                            {
                                string strLeftPart = condition1.Substring(0, indexOf).Replace("->", "].[");
                                // add generic space determine by length value set after :
                                if (isRightAlign)
                                {
                                    addOn = $"LEFT(REPLICATE(' ', {length}-LEN([{strLeftPart}]))+[{strLeftPart}], {length})";
                                }
                                else
                                {
                                    addOn = $"LEFT([{strLeftPart}] +REPLICATE(' ',{length}),{length})";
                                }
                            }
                        }
                        else
                        {
                            addOn = "[" + condition1.Replace("->", "].[") + "]";
                        }
                        computedValue += addOn;
 
                        // Only when the last part is a column reference is the list wrapped in
                        // CONCAT here; a last literal part is wrapped in the branch below.
                        if (count == splittedCondition.Length) { computedValue = "CONCAT("+ computedValue + ")"; addCommaSeparator = false; }
                    }
                    else
                    {
                        // Only one value and not bracket expression
                        computedValue = computedValue + "'" + addOn + "'";
                        if (count == splittedCondition.Length)
                        {
                            // A lower bound made of literals is concatenated as is; an upper bound
                            // is padded with 'Z' to the IDX length read through the bridge, so
                            // keys that start with the literal stay below it.
                            if (isFrom)
                            {
                                computedValue = "CONCAT(" + computedValue + ")";
                                addCommaSeparator = false;
                            }
                            else
                            {
                                int tablehandle = 0;
                                int indexFieldLength = 0;
                                mbrideVio.database.GetTableHandle(tableName, ref tablehandle);
                                mbrideVio.database.GetFieldLength(tablehandle, indexName + "IDX", ref indexFieldLength);
                                if (indexFieldLength > 0)
                                {
                                    // With an IDX length of 8 and parts 'A','B', the bound is
                                    // LEFT(CONCAT('A','B') + REPLICATE('Z', 8), 8), which is
                                    // 'ABZZZZZZ'.
                                    computedValue = $"LEFT(CONCAT({computedValue}) + REPLICATE('Z', {indexFieldLength}), {indexFieldLength})";
                                    addCommaSeparator = false;
                                }
                            }
                        }
                    }
                    count++;
                }

                if (computedValue.Length > 0)
                {
                    // Outer quotes are added only when no step above turned quoting off.
                    if (addCommaSeparator) { return "'" + computedValue + "'"; };
                    return computedValue;
                }
            }
            
            // A plain bound without brackets is used raw unless quoting was requested, so callers
            // that pass false must supply valid SQL.
            if (addCommaSeparator)
            {
                if(isFrom) return "'" + condition + "'";
                int tablehandle = 0;
                int indexFieldLength = 0;
                mbrideVio.database.GetTableHandle(tableName, ref tablehandle);
                mbrideVio.database.GetFieldLength(tablehandle, indexName + "IDX", ref indexFieldLength);
                if (indexFieldLength > 0)
                {
                    // With IndexTo "3" and an IDX length of 10 this yields '3ZZZZZZZZZ'; when the
                    // bridge reports length 0, the bound is only quoted.
                    return $"LEFT('{condition}' + REPLICATE('Z', {indexFieldLength}), {indexFieldLength})";
                }
                else { return "'" + condition + "'"; }
            }
            return condition;
        }

        /// <summary>
        /// Appends one column expression for safTItem to queryfield, aliased with the dotted tag
        /// path, choosing the expression from the field's table and its ZALRINEX_Field form. Some
        /// PARAM fields write their join, and for ZONANANAME also their column, to the parent's
        /// ZALRINEX_QueryChild instead.
        /// </summary>
        private void computequeryField(Obdalin.Database.Core.Sql.SafT.SafTItem safTItem, List<Obdalin.Database.Core.Sql.SafT.SafTItem> safTItemPrevious, ref string queryfield)
        {
            string fieldSafTName = safTItem.Saft_TagName;
            // The alias gets a path only when the last path item is STRUCT, LOOP or TABLE;
            // otherwise it is the bare tag.
            if (safTItemPrevious != null && safTItemPrevious.Count > 0 && safTItemPrevious.ElementAt(safTItemPrevious.Count - 1).SafT_StructType != null)
            {
                if (safTItemPrevious.ElementAt(safTItemPrevious.Count - 1).SafT_StructType.Equals("STRUCT", StringComparison.InvariantCultureIgnoreCase) || safTItemPrevious.ElementAt(safTItemPrevious.Count - 1).SafT_StructType.Equals("LOOP", StringComparison.InvariantCultureIgnoreCase) || safTItemPrevious.ElementAt(safTItemPrevious.Count - 1).SafT_StructType.Equals("TABLE", StringComparison.InvariantCultureIgnoreCase))
                {
                    string Path = "";
                    foreach (Obdalin.Database.Core.Sql.SafT.SafTItem elem in safTItemPrevious)
                    {                        
                        // A tag already found as a substring of the path is skipped, so the path
                        // "MasterFiles" does not get "Files" added; the alias must match the key
                        // fillSQLResultToSaftItemResult builds, or the column is ignored.
                        if (Path.IndexOf(elem.Saft_TagName, StringComparison.InvariantCultureIgnoreCase) == -1)
                        {
                            if (!string.IsNullOrEmpty(Path))
                            {
                                Path += ".";
                            }
                            Path += elem.Saft_TagName;
                        }
                    }
                    fieldSafTName = Path + "." + safTItem.Saft_TagName;
                }
            }
            // XMLPARAMETERS fields are matched against the account-type ranges; with no ranges
            // nothing is appended, since the else-if chain stops here.
            if (safTItem.ZALRINEX_Table != null && safTItem.ZALRINEX_Table.Equals("XMLPARAMETERS", StringComparison.InvariantCultureIgnoreCase))
            {
                if (m_accountType != null && m_accountType.Count > 0)
                {
                    StringBuilder accountTypeValues = new StringBuilder();
                    foreach (SafTAccountType accountType in m_accountType)
                    {
                        // From numbers are padded with '0' and To numbers with '9' to eight
                        // characters, so "601" covers 60100000 to 60199999; longer numbers are not
                        // cut.
                        string numberFrom = (accountType.AccountNumberFrom ?? "").PadRight(8, '0');
                        string numberTo = (accountType.AccountNumberTo ?? "").PadRight(8, '9');
                        // Quotes in names are doubled so they stay inside the SQL literal.
                        string accountTypeName = (accountType.Name ?? "").Replace("'", "''");
                        string valueRow = $"('{numberFrom}','{numberTo}','{accountTypeName}'),";
                        // An identical row already in the list is not added again.
                        if (stringbuilderIndexOf(accountTypeValues, valueRow) == -1)
                        {
                            accountTypeValues.Append(valueRow);
                        }
                    }
                    if (accountTypeValues.Length > 0)
                    {
                        // remove last comma
                        accountTypeValues.Length = accountTypeValues.Length - 1;
                        if (!String.IsNullOrEmpty(queryfield)) queryfield = queryfield + ", ";
                        // The narrowest range containing ACF's number wins, ties going to the
                        // higher start. Ranges "6" and "601" both contain 60110000, and "601" is
                        // picked because it spans fewer numbers.
                        queryfield = queryfield + $"(SELECT TOP(1) ISNULL(v.Name,'') FROM (VALUES {accountTypeValues}) v([FromNum],[ToNum],[Name]) " +
                            $"WHERE TRY_CAST([ACF].[Number] AS BIGINT) BETWEEN TRY_CAST(v.[FromNum] AS BIGINT) AND TRY_CAST(v.[ToNum] AS BIGINT) " +
                            $"ORDER BY (TRY_CAST(v.[ToNum] AS BIGINT) - TRY_CAST(v.[FromNum] AS BIGINT)) ASC, TRY_CAST(v.[FromNum] AS BIGINT) DESC) " +
                            $" as '{fieldSafTName}'";
                        return;
                    }
                }
            }
            else if (safTItem.ZALRINEX_Table != null && safTItem.ZALRINEX_Table.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase) && safTItem.ZALRINEX_Field.Equals("PERDATE", StringComparison.InvariantCultureIgnoreCase))
            {
                if (!String.IsNullOrEmpty(queryfield)) queryfield = queryfield + ", ";
                // Reads four characters of PerDate per period, treating it as 8-character slots:
                // period 0 reads positions 5 to 8 and period 1 reads 13 to 16. When the slot after
                // the period would reach the end of the text, the last four characters are read
                // instead.
                queryfield = queryfield + "CASE WHEN (CAST([ACT].[PERIOD] AS INT) + 1 )*8 < LEN(param.PerDate) THEN SUBSTRING(param.PerDate, (CAST([ACT].[PERIOD] AS INT) * 8) + 5, 4) ELSE SUBSTRING(param.PerDate,LEN(param.PerDate) -3,4) END as '" + fieldSafTName + "'";
                // Last throws on an empty path, so PERDATE fields need at least one parent item in
                // the list.
                Obdalin.Database.Core.Sql.SafT.SafTItem parentItem = safTItemPrevious.Last();
                Obdalin.Database.Core.Sql.SafT.SafTItem.SQLQuery parentQuery = parentItem.ZALRINEX_QueryChild;
                if (!string.IsNullOrWhiteSpace(parentQuery.from)) parentQuery.from += " ";
                // The APPLY is added only when the WHERE holds BOOKYEAR=n; "BOOKYEAR = 3" reads
                // the PARAM row whose ID is BOOKYEAR3.PERDATE.
                Match bookYearMatch = Regex.Match(safTItem.ZALRINEX_Where, @"BOOKYEAR\s*=\s*(\d+)", RegexOptions.IgnoreCase);
                if (bookYearMatch.Success)
                {
                    parentQuery.from += "OUTER APPLY (SELECT TOP(1) [VALUE] AS PerDate FROM [dbo].[PARAM] WHERE ID='BOOKYEAR" + bookYearMatch.Groups[1].Value + ".PERDATE') param";
                }
                parentItem.ZALRINEX_QueryChild = parentQuery;
                return;
            }
            else if (safTItem.ZALRINEX_Table != null && safTItem.ZALRINEX_Table.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase) && safTItem.ZALRINEX_Field.Equals("ZONANANAME", StringComparison.InvariantCultureIgnoreCase))
            {
                // ZONANANAME fields go to the parent's query Fields and FROM rather than to
                // queryfield, so they appear only when the parent's fragments are merged into an
                // executing query.
                Obdalin.Database.Core.Sql.SafT.SafTItem parentItem = safTItemPrevious.Last();
                Obdalin.Database.Core.Sql.SafT.SafTItem.SQLQuery parentQuery = parentItem.ZALRINEX_QueryChild;
                if (!string.IsNullOrEmpty(parentQuery.Fields)) parentQuery.Fields += ", ";
                parentQuery.Fields += computequeryFieldWithZALRINEXCondition(safTItemPrevious, safTItem) + " as '" + fieldSafTName + "'";
                if (!string.IsNullOrWhiteSpace(parentQuery.from)) parentQuery.from += " ";
                // Joins PARAM rows whose ID starts with SIGGLPARAMZONE and whose VALUE starts with
                // NAME=ZONANA followed by ANF's TYPE.
                parentQuery.from += "FULL OUTER JOIN [PARAM] ON [ID] LIKE 'SIGGLPARAMZONE%' AND [PARAM].[VALUE] LIKE CONCAT('NAME=ZONANA', [ANF].[TYPE], '%')";
                parentItem.ZALRINEX_QueryChild = parentQuery;
                return;
            }
            else if (!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_Field))
            {
                // "IF cond THEN a ELSE b" is split on the words IF, THEN and ELSE; a SELECT branch
                // becomes a subquery, otherwise the parts become a CASE.
                if (safTItem.ZALRINEX_Field.StartsWith("IF "))
                {
                    // A TAXINFORMATION item anywhere in the path changes the SELECT output and
                    // routes the CASE through the tax handling.
                    SafTItem safTTaxInfosTmp = safTItemPrevious.Find(v => v.Saft_TagName.Equals("TAXINFORMATION", StringComparison.InvariantCultureIgnoreCase));
                    // in Case of IF<condtion> THEN <select field> ELSE <field>
                    string[] splitedCondition = AddBracketsAroundArrowIdentifiers(safTItem.ZALRINEX_Field).Split(new string[]{ "IF", "THEN", "ELSE" }, StringSplitOptions.RemoveEmptyEntries);
                    // Set when a SELECT branch was handled, so the plain CASE below is skipped.
                    bool isCase = false;

                    // get table fields to add prefix [TableName] to fields
                    List<string> lstFieldsTable = tableFieldsCache.TryGetValue(safTItem.ZALRINEX_Table, out var cached) ? cached : getTableFields(safTItem.ZALRINEX_Table);

                    foreach (string splitted in splitedCondition)
                    {
                        string splittedFinal = splitted.Trim();
                        if (splittedFinal.StartsWith("SELECT", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Inside SELECT branches, the resources prefix is replaced by the
                            // ObdalinClassicDB database reference.
                            splittedFinal = splittedFinal.Replace("ZALRINEX_ORG_RESOURCES_PATH\\", "ObdalinClassicDB].[dbo].[");
                            splittedFinal = splittedFinal.Replace("->", "].[");
                            // The ELSE part is always taken from the third piece of the split.
                            string splittedSelectElse = splitedCondition[2].Trim();
                            splittedSelectElse = splittedSelectElse.Replace("->", "].[");
                            if (!String.IsNullOrEmpty(queryfield)) queryfield = queryfield + ", ";
                            // Under TAXINFORMATION, rows of the VAT document order give null
                            // instead of the CASE.
                            if (safTTaxInfosTmp != null)
                            {
                                queryfield = queryfield + $"CASE WHEN [ACT].[DOCORDER] = 'VAT' THEN null ELSE (CASE WHEN {splitedCondition[0].Trim()} THEN ({splittedFinal}) ELSE {splittedSelectElse} END) END as '{fieldSafTName}'";
                            }
                            else if (String.IsNullOrWhiteSpace(lstFieldsTable.Find(v => !(splitedCondition[0].Trim().IndexOf(v, StringComparison.InvariantCultureIgnoreCase) == -1))))
                            {
                                // When no field of the table appears in the condition, a constant
                                // empty string is emitted.
                                queryfield = queryfield + "'' as '" + fieldSafTName + "'";
                            }
                            else
                            {
                                queryfield = queryfield + $"(CASE WHEN {splitedCondition[0].Trim()} THEN ({splittedFinal}) ELSE {splittedSelectElse} END) as '{fieldSafTName}'";
                            }
                            isCase = true;
                        }
                    }
                    // Without a SELECT branch, the THEN and ELSE parts are prefixed with the table
                    // name through formatDBFColumn.
                    if (!isCase)
                    {
                        // IF <condition>THEN<field1>ELSE<field2>
                        // no reference to another table
                        if (!String.IsNullOrEmpty(queryfield)) queryfield = queryfield + ", ";
                        String condition = splitedCondition[0].Trim();
                        // Only the left side and the operator are kept; the right side is replaced
                        // by the type's empty value, so "[ACF].[REFPCN]<>X" becomes
                        // "[ACF].[REFPCN] <> ''".
                        var splitCondition = SplitWithOperator(condition, "<>", "=");
                        if (!string.IsNullOrWhiteSpace(splitCondition.Operator))
                        {
                            // compare with the empty value of the field type
                            string emptyValue = "''";
                            // A "table.field" left side asks the bridge for the field type, and
                            // type 2 compares against null; any other form decides from the item's
                            // format.
                            string[] conditionParts = splitCondition.Left.Trim().Split(".");
                            if (conditionParts.Length == 2)
                            {
                                int conditionTableHandle = 0;
                                int fieldType = 0;
                                mbrideVio.database.GetTableHandle(conditionParts[0].Replace("[", "").Replace("]", ""), ref conditionTableHandle);
                                mbrideVio.database.GetFieldType(conditionTableHandle, conditionParts[1].Replace("[", "").Replace("]", ""), ref fieldType);
                                if (fieldType == 2) emptyValue = "null";
                            }
                            else
                            {
                                string format = safTItem.Saft_Format.ToUpper();
                                if (format == "DECIMAL" || format == "SAF_MONETARY_TYPE" || format == "SAF_EXCHANGERATE_TYPE") emptyValue = "null";
                            }
                            condition = $"{splitCondition.Left.Trim()} {splitCondition.Operator.Trim()} {emptyValue}";
                        }
                        // Example: "IF [ACT].[VATCODE]<>'' THEN VATBASE ELSE AMOUNTEUR" gives
                        // (CASE WHEN [ACT].[VATCODE] <> '' THEN ([ACT].[VATBASE]) ELSE
                        // [ACT].[AMOUNTEUR] END) when both are fields of ACT.
                        string caseField = $"(CASE WHEN {condition} THEN ({formatDBFColumn(splitedCondition[1], safTItem.ZALRINEX_Table)}) ELSE {formatDBFColumn(splitedCondition[2], safTItem.ZALRINEX_Table)} END)";
                        if (!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_Conditions))
                        {
                            // Item conditions wrap the whole CASE in a further CASE that returns
                            // the format's default when they fail.
                            caseField = computeFieldCondition(safTItem, caseField);
                        }
                        if (safTTaxInfosTmp != null)
                        {
                            // Under TAXINFORMATION the CASE is passed as the starting expression,
                            // so tax-specific names can still replace it.
                            caseField = computequeryFieldWithZALRINEXCondition(safTItemPrevious, safTItem, caseField);
                        }
                        queryfield = queryfield + caseField + " as '" + fieldSafTName + "'";
                    }
                    return;
                }
                else if (safTItem.ZALRINEX_Field.StartsWith("REMOVESEPARATOR("))
                {
                    // Rewrites "REMOVESEPARATOR(IF c THEN a ELSE b)" into "REPLACE(CASE WHEN c
                    // THEN a ELSE b end, ' ' ,'')", which strips spaces; every ')' is replaced, so
                    // the inner text must hold no other closing parenthesis.
                    var strTemp = safTItem.ZALRINEX_Field.Replace("REMOVESEPARATOR(", "REPLACE(");
                    strTemp = strTemp.Replace(")", " end, ' ' ,'')");
                    strTemp = strTemp.Replace("IF ", "CASE WHEN ");
                    if (!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_Conditions))
                    {
                        strTemp = computeFieldCondition(safTItem, strTemp);
                    }
                    if (!String.IsNullOrEmpty(queryfield)) queryfield = queryfield + ", ";
                    queryfield = queryfield + strTemp + " as '" + fieldSafTName + "'";
                    return;
                }
                else if (safTItem.ZALRINEX_Field.StartsWith("BETWEEN("))
                {
                    if (!string.IsNullOrEmpty(queryfield)) queryfield = queryfield + ", ";
                    // "BETWEEN(F,/)" yields the trimmed text between the first and second '/' in
                    // F; the text is split on commas, so a comma cannot be the separator.
                    string[] splitSeparators = safTItem.ZALRINEX_Field.Split(",");
                    var strBetweenField = splitSeparators[0].Replace("BETWEEN(", "").Trim();
                    var strBetweenSeparator = splitSeparators[1].Replace(")", "").Trim();
                    // With F = 'ab/cd /ef' the result is 'cd'; with fewer than two separators the
                    // value is NULL and COALESCE gives ZALRINEX_DefaultValue.
                    queryfield = queryfield + $@" COALESCE((CASE WHEN {strBetweenField} IS NOT NULL AND CHARINDEX('{strBetweenSeparator}', {strBetweenField}) > 0  " +
                        $" AND CHARINDEX('{strBetweenSeparator}', {strBetweenField}, CHARINDEX('{strBetweenSeparator}', {strBetweenField}) + 1) > 0 " +
                        $"THEN LTRIM(RTRIM(SUBSTRING({strBetweenField}, CHARINDEX('{strBetweenSeparator}', {strBetweenField}) + 1, " +
                        $"CHARINDEX('{strBetweenSeparator}', {strBetweenField}, CHARINDEX('{strBetweenSeparator}', {strBetweenField}) + 1) - CHARINDEX('{strBetweenSeparator}', {strBetweenField}) - 1)))" +
                        $" ELSE NULL END), '{safTItem.ZALRINEX_DefaultValue}')  as '{fieldSafTName}'";
                    return;
                }
                else
                {
                    // query field
                    if (!String.IsNullOrEmpty(queryfield)) queryfield = queryfield + ", ";
                    // "FIRSTNAME+LASTNAME" becomes CONCAT(RTRIM([T].[FIRSTNAME]), ' ',
                    // RTRIM([T].[LASTNAME])) for table T.
                    String[] plusField = safTItem.ZALRINEX_Field.Split("+");
                    String resPlusField = "";
                    if (plusField.Length > 1)
                    {
                        foreach (string field in plusField)
                        {
                            if (!String.IsNullOrEmpty(resPlusField)) resPlusField += ", ' ', ";
                            resPlusField += $"RTRIM([{safTItem.ZALRINEX_Table}].[{field.Trim()}])";
                        }
                        queryfield = queryfield + $"CONCAT({resPlusField}) as '{fieldSafTName}'";
                        return;
                    }
                    else if (!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_Conditions))
                    {
                        // Conditions wrap the raw field in computeFieldCondition's CASE, with
                        // table fields prefixed.
                        queryfield = queryfield + computeFieldCondition(safTItem, safTItem.ZALRINEX_Field) + " as '" + fieldSafTName + "'";
                        return;
                    }
                    else if (safTItem.ZALRINEX_Field.Contains("'"))
                    {
                        // A field containing a quote is taken as a ready SQL expression, such as a
                        // literal, and used as written.
                        queryfield = queryfield + safTItem.ZALRINEX_Field + " as '" + fieldSafTName + "'";
                        return;
                    }
                    // All other fields go through computequeryFieldWithZALRINEXCondition, which
                    // handles "or" alternatives, tax fields and parent conditions.
                    queryfield = queryfield + computequeryFieldWithZALRINEXCondition(safTItemPrevious, safTItem) + " as '" + fieldSafTName + "'";
                    return;
                }
            }
            else if (!string.IsNullOrWhiteSpace(safTItem.SafT_Value) && safTItem.SafT_StructType.Equals("DATA", StringComparison.InvariantCultureIgnoreCase))
            {
                // A DATA item with a SafT_Value becomes a constant column; the value is placed
                // inside quotes as written.
                if (!String.IsNullOrEmpty(queryfield)) queryfield = queryfield + ", "; 
                queryfield = queryfield + $"'{safTItem.SafT_Value}' as '{fieldSafTName}'";
            }
        }


        /// <summary>
        /// Splits <paramref name="input"/> into (Left, MatchedOperator, Right).
        /// </summary>
        private static (string Left, string Operator, string Right) SplitWithOperator(string input, params string[] operators)
        {
            // Example: "[ACT].[VATCODE] <> ''" gives ("[ACT].[VATCODE]", "<>", "''"); empty input
            // and input without any operator give a null operator.
            if (string.IsNullOrEmpty(input))
                return (input, null, null);

            // Create a regex that matches any of the supplied operators
            // Order them so "<=" matches before "<", etc.
            var safeOps = operators
                .OrderByDescending(s => s.Length)
                .Select(Regex.Escape);

            // group(1) = left, group(2) = operator, group(3) = right
            string pattern = $@"\s*(.*?)\s*({string.Join("|", safeOps)})\s*(.*)";

            // The lazy left group stops at the first position where any operator matches, and
            // longer operators are tried first there, so "<>" is not read as "<".
            var match = Regex.Match(input, pattern, RegexOptions.Singleline);
            if (match.Success)
            {
                string left = match.Groups[1].Value;
                string op = match.Groups[2].Value;
                string right = match.Groups[3].Value;
                return (left, op, right);
            }

            // If we can't find any operator, return the entire string
            // with operator & right = null
            return (input, null, null);
        }
        /// <summary>
        /// Builds a column expression from ZALRINEX_Field. "A or B" uses B when A is empty; for decimal
        /// fields, empty means null or 0. Under TaxInformation, percentage, base and amount come
        /// from TAXINFO. Under a STRUCT parent with conditions, the value is wrapped in a CASE that
        /// returns the format's default otherwise.
        /// </summary>
        private string computequeryFieldWithZALRINEXCondition(List<Obdalin.Database.Core.Sql.SafT.SafTItem> safTItemPrevious, Obdalin.Database.Core.Sql.SafT.SafTItem safTItem, string queryfieldSub = "")
        {
            // Multiple fields with or/OR/Or case
            String[] condition = safTItem.ZALRINEX_Field.Split(new string[] { " or ", " OR ", " Or " }, StringSplitOptions.RemoveEmptyEntries);
            // Defaults for DECIMAL are null both for the return and for the comparison; monetary,
            // exchange-rate and code types return null but still compare against ''.
            String strReturnDefaultValue = "''";
            String strCompareDefaultValue = "''";

            // Set return defaut value for fields missing
            switch (safTItem.Saft_Format.ToUpper())
            {
                case "DECIMAL":
                    strReturnDefaultValue = "null";
                    strCompareDefaultValue = "null";
                    break;
                case "SAF_MONETARY_TYPE":
                case "SAF_EXCHANGERATE_TYPE":
                case "SAF_CODE_TYPE":
                    strReturnDefaultValue = "null";
                    break;
            }

            if (string.IsNullOrWhiteSpace(queryfieldSub))
            {
                // Only the first two alternatives of "A or B" are used.
                if (condition.Length > 1)
                {
                    // replace empty value with second alternative field
                    if (strCompareDefaultValue.Equals("null"))
                    {
                        // For decimals, a null or zero first field falls back to the second:
                        // "AMOUNT or AMOUNT2" uses AMOUNT2 when AMOUNT is null or 0.
                        queryfieldSub = $"(CASE WHEN (isnull([{safTItem.ZALRINEX_Table}].[{condition[0].Trim()}], 0)) = 0 THEN [{safTItem.ZALRINEX_Table}].[{condition[1]}] ELSE [{safTItem.ZALRINEX_Table}].[{condition[0].Trim()}] END)";
                    }
                    else
                    {
                        // For other types, the first field is used when it differs from '' and the
                        // second otherwise.
                        queryfieldSub = $"(CASE WHEN [{safTItem.ZALRINEX_Table}].[{condition[0].Trim()}] <> {strCompareDefaultValue} THEN ([{safTItem.ZALRINEX_Table}].[{condition[0]}]) ELSE [{safTItem.ZALRINEX_Table}].[{condition[1]}] END)";
                    }
                }
                else
                {
                    // Case of #_7BB3386D_448E_410E_A3EC_406C082BD5EB
                    if (safTItem.ZALRINEX_Field.Equals("ZONANA[Indice]", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // ZONANA[Indice] maps to the unpivoted ANT columns: the column name for
                        // PARAM, the value for ANT, and for ANF the text after NAME= in PARAM's
                        // VALUE up to the next comma.
                        if (safTItem.ZALRINEX_Table.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
                        {
                            queryfieldSub = "[ANT].AnalysisType";
                        }
                        else if (safTItem.ZALRINEX_Table.Equals("ANT", StringComparison.InvariantCultureIgnoreCase))
                        {
                            queryfieldSub = "[ANT].AnalysisID";
                        }
                        else if (safTItem.ZALRINEX_Table.Equals("ANF", StringComparison.InvariantCultureIgnoreCase))
                        {
                            queryfieldSub = "CASE  WHEN CHARINDEX('NAME=', [PARAM].[VALUE]) = 0 THEN '' WHEN CHARINDEX(',', [PARAM].[VALUE], CHARINDEX('NAME=', [PARAM].[VALUE])) = 0 THEN SUBSTRING([PARAM].[VALUE], CHARINDEX('NAME=', [PARAM].[VALUE]) + LEN('NAME='), LEN([PARAM].[VALUE])) ELSE SUBSTRING([VALUE], CHARINDEX('NAME=', [PARAM].[VALUE]) + LEN('NAME='), CHARINDEX(',', [PARAM].[VALUE], CHARINDEX('NAME=', [PARAM].[VALUE])) - (CHARINDEX('NAME=', [PARAM].[VALUE]) + LEN('NAME='))) END";
                        }
                    }
                    else if (safTItem.ZALRINEX_Table.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase) && safTItem.ZALRINEX_Field.Equals("ZONANANAME", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Takes the text after TIT1= in PARAM's VALUE, up to the next comma or the
                        // end; without TIT1= the result is an empty string.
                        queryfieldSub = "CASE WHEN CHARINDEX('TIT1=', [PARAM].[VALUE]) = 0 THEN '' WHEN CHARINDEX(',', [PARAM].[VALUE], CHARINDEX('TIT1=', [PARAM].[VALUE])) = 0 THEN SUBSTRING([PARAM].[VALUE], CHARINDEX('TIT1=', [PARAM].[VALUE]) + LEN('TIT1='), LEN([PARAM].[VALUE])) ELSE SUBSTRING([PARAM].[VALUE], CHARINDEX('TIT1=', [PARAM].[VALUE]) + LEN('TIT1='), CHARINDEX(',', [PARAM].[VALUE], CHARINDEX('TIT1=', [PARAM].[VALUE])) - (CHARINDEX('TIT1=', [PARAM].[VALUE]) + LEN('TIT1='))) END";
                    }
                    else
                    {
                        queryfieldSub = $"[{safTItem.ZALRINEX_Table}].[{safTItem.ZALRINEX_Field}]";
                    }

                    // case of field duplicate with LOOP TaxCodeDetails
                    if (safTItemPrevious.Count > 0 && safTItem.Saft_TagName.Equals("TaxCode", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A TaxCode directly under TaxCodeDetails or TaxInformation is passed
                        // through dbo.Saft_DuplicateTaxCode with CODEVAT's rate, the function
                        // created before those queries run.
                        SafTItem safDirectParent = safTItemPrevious.ElementAt(safTItemPrevious.Count - 1);
                        if (safDirectParent != null && (safDirectParent.Saft_TagName.Equals("TaxCodeDetails", StringComparison.InvariantCultureIgnoreCase) || safDirectParent.Saft_TagName.Equals("TaxInformation", StringComparison.InvariantCultureIgnoreCase)))
                        {
                            queryfieldSub = "dbo.Saft_DuplicateTaxCode(" + queryfieldSub + ", [CODEVAT].[RATE])";
                        }
                    }
                }
            }

            // A TAXINFORMATION item anywhere in the path takes the place of the direct parent for
            // the checks below.
            if (safTItemPrevious.Count > 0)
            {
                SafTItem parentSafT = safTItemPrevious.ElementAt(safTItemPrevious.Count - 1);
                SafTItem safTInfos = safTItemPrevious.Find(v => v.Saft_TagName.Equals("TAXINFORMATION", StringComparison.InvariantCultureIgnoreCase));
                if(safTInfos!=null) { parentSafT = safTInfos; }
                if (parentSafT != null)
                {
                    // Tax percentage, base and amount are taken from the TAXINFO columns of the
                    // CROSS APPLY built for the CODEVAT join, whatever expression was built above.
                    if (safTInfos != null && safTItem.Saft_TagName.Equals("TAXPERCENTAGE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        queryfieldSub = "TAXINFO.TaxPercentage";
                    }
                    else if (safTInfos != null && safTItem.Saft_TagName.Equals("TAXBASE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        queryfieldSub = "TAXINFO.TaxBase";
                    }
                    else if (safTInfos != null && safTItem.Saft_TagName.Equals("AMOUNT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The tax amount is kept only within 0.02 of base times percentage over
                        // 100: base 100 at 17 gives 17.00, so 17.01 is kept and 17.05 becomes
                        // null.
                        queryfieldSub = "CASE WHEN  abs(TAXINFO.TaxAmount) BETWEEN abs(ROUND(TAXINFO.TaxBase * TAXINFO.TaxPercentage / 100,2)) - 0.02 AND abs(ROUND(TAXINFO.TaxBase * TAXINFO.TaxPercentage / 100,2)) + 0.02 THEN TAXINFO.TaxAmount ELSE null END";
                    }
                    else if (!String.IsNullOrWhiteSpace(parentSafT.ZALRINEX_Conditions) && parentSafT.SafT_StructType.Equals("STRUCT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // IstStarting2024 to IstStarting = 2024
                        string tmpConditionField = AddBracketsAroundArrowIdentifiers(parentSafT.ZALRINEX_Conditions);
                        // Only the first STARTWITH is rewritten, and the search is case-sensitive.
                        int startWithPos = tmpConditionField.IndexOf("STARTWITH");
                        if (startWithPos != -1)
                        {
                            // ISTSTARTWITH([Journal->PERIOD],'202') -> SUBSTRING($item,1,1) IN("202")
                            String strStartWith = tmpConditionField.Substring(startWithPos);
                            tmpConditionField = tmpConditionField.Substring(0, startWithPos);
                            strStartWith = strStartWith.Replace("STARTWITH", "SUBSTRING");
                            // add SUBSTRING($item,1,1)
                            startWithPos = strStartWith.IndexOf(",");
                            if (startWithPos != -1)
                            {                                
                                // "STARTWITH([ACT].[PERIOD],'2')" becomes
                                // "SUBSTRING([ACT].[PERIOD],1,1) IN('2')", so only the first
                                // character of the column is compared.
                                strStartWith = strStartWith.Substring(0, startWithPos) + ",1,1) IN(" + strStartWith.Substring(startWithPos+1);
                            }
                            tmpConditionField += strStartWith;
                        }
                        // Under a STRUCT parent with conditions, the value appears only when those
                        // conditions hold; otherwise the format's return default is used.
                        queryfieldSub = $"(CASE WHEN {tmpConditionField} THEN {queryfieldSub} ELSE {strReturnDefaultValue} END)";
                    }
                }
            }
            return queryfieldSub;
        }

        private string computeFieldCondition(Obdalin.Database.Core.Sql.SafT.SafTItem safTItem, string innerField)
        {
            // Calcul condition IF then else. ZALRINEX_Conditions 
            string conditionField = AddBracketsAroundArrowIdentifiers(safTItem.ZALRINEX_Conditions);

            // Set return defaut value for fields missing
            String strReturnDefaultValue = "''";
            // Unlike computequeryFieldWithZALRINEXCondition, decimals fall back to 0 here, not
            // null.
            switch (safTItem.Saft_Format.ToUpper())
            {
                case "DECIMAL":
                    strReturnDefaultValue = "0";
                    break;
                case "SAF_MONETARY_TYPE":
                case "SAF_EXCHANGERATE_TYPE":
                    strReturnDefaultValue = "null";
                    break;
            }

            // Without a table on the item, the condition and the field are used without prefixing.
            if (!string.IsNullOrWhiteSpace(safTItem.ZALRINEX_Table))
            {
                List<string> lstFieldsTable = getTableFields(safTItem.ZALRINEX_Table);
                conditionField = PrefixFieldsInSql(conditionField, lstFieldsTable, safTItem.ZALRINEX_Table);
                innerField = PrefixFieldsInSql(innerField, lstFieldsTable, safTItem.ZALRINEX_Table);
            }

            // Example: condition "FLAG=1" and field AMOUNT on table ACT give "CASE WHEN
            // [ACT].[FLAG]=1 THEN [ACT].[AMOUNT] ELSE 0 END" for a DECIMAL format; unclosed
            // parentheses in the condition are closed first.
            return "CASE WHEN " + AddMissingClosingParentheses(conditionField) + " THEN " + innerField + " ELSE " + strReturnDefaultValue + " END";
        }

        /// <summary>
        /// Retrieve all fields of database table. 
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private List<string> getTableFields(string tableName)
        {
            int tablehandle = 0;
            // A table that yields no fields is cached as an empty list too, so the bridge is asked
            // once per table name.
            if (!tableFieldsCache.TryGetValue(tableName, out var cachedFields))
            {
                cachedFields = new List<string>();
                mbrideVio.GetTableHandle(tableName, ref tablehandle);
                int noOfField = 0;
                mbrideVio.GetNumFields(tablehandle, ref noOfField);
                // Field numbers run from 1 through the count inclusive.
                for (int fieldIdx = 1; fieldIdx < noOfField + 1; fieldIdx++)
                {
                    int size = 255;
                    // A 255-space buffer is passed by reference for the name and trimmed
                    // afterwards.
                    string ssPath = new string(' ', size);
                    mbrideVio.GetFieldName(tablehandle, fieldIdx, ref ssPath, ref size);
                    cachedFields.Add(ssPath.Trim());
                }
                tableFieldsCache.Add(tableName, cachedFields);
            }

            return cachedFields;
        }

        /// <summary>
        /// Un champ n’est préfixé que s’il n’est pas collé à un autre caractère
        /// (ni chiffre / lettre / underscore) de chaque côté.
        /// Les champs déjà préfixés (couverts par <c>fields</c>) sont
        /// silencieusement ignorés.
        /// </summary>
        private string PrefixFieldsInSql(string sql, IEnumerable<string> fields, string tableAlias)
        {
            if (string.IsNullOrEmpty(sql) || fields == null) { return sql; }
#pragma warning disable CS8604 // Existence possible d'un argument de référence null.
            // Longer names are processed first.
            var ordered = fields.OrderByDescending(f => f?.Length ?? 0).ToArray();
#pragma warning restore CS8604 // Existence possible d'un argument de référence null.

            var sb = new StringBuilder(sql);

            foreach (var name in ordered)
            {
                if (string.IsNullOrWhiteSpace(name)) { continue; }

                // Matches either the bracketed name or the bare name between word boundaries,
                // without regard to case.
                var pattern = @"\[" + Regex.Escape(name) + @"\]|\b" + Regex.Escape(name) + @"\b";

                // Relit le buffer à chaque itération pour rester synchrone
                var current = sb.ToString();

                // ⚠️ Parcours les occurrences **en ordre inverse**
                foreach (Match m in Regex.Matches(current, pattern, RegexOptions.IgnoreCase)
                                         .Cast<Match>()
                                         .OrderByDescending(m => m.Index)
                                         .ToList())
                {
                    /* Vérifie que le match n’est pas déjà préfixé
                       (c’est-à-dire que les caractères qui le précèdent
                        ne ressemblent pas à un identifiant partiel)   */
                    char? prev = m.Index > 0 ? current[m.Index - 1] : (char?)null;
                    // Matches are handled from the end of the text backward, so replacing one
                    // leaves the positions of earlier matches unchanged.
                    char? next = m.Index + m.Length < current.Length ? current[m.Index + m.Length] : (char?)null;

                    // A name next to a letter, digit, underscore, dot or bracket counts as part of
                    // something larger and is left alone. "FLAG=1" becomes "[ACT].[FLAG]=1", while
                    // "[ACT].[FLAG]=1" is unchanged because a dot comes before "[FLAG]".
                    bool prevOk = prev is {} h && (char.IsLetterOrDigit(h) || h == '_' || h == '.' || h ==']' || h== '[');
                    bool nextOk = next is { } n && (char.IsLetterOrDigit(n) || n == '_' || n == '.' || n == ']' || n == '[');

                    if (!prevOk && !nextOk)
                    {
                        /* Pas de préfixe : on le crée et on remplace
                           manuellement dans le StringBuilder.           */
                        var prefixed = $"[{tableAlias}].[{name}]";

                        // Remplace exactement la tranche du match
                        sb.Remove(m.Index, m.Length);
                        // The whole match, brackets included, is replaced, so "[FLAG]" alone also
                        // becomes "[ACT].[FLAG]".
                        sb.Insert(m.Index, prefixed);
                        current = sb.ToString();
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Example: "[ACT-&gt;NAME:30]" becomes "[ACT].[NAME]:30]" after arrow bracketing, and
        /// cutting from the ':' to the next ']' leaves "[ACT].[NAME]".
        /// </summary>
        string removeFieldLength(string field)
        {
            string zalrinexField = AddBracketsAroundArrowIdentifiers(field);
            int indexOf = zalrinexField.IndexOf(":");

            // In case of TableName[FIELD:',1,2']
            if (indexOf != -1)
            {
                int lengthIndex = zalrinexField.IndexOf(']', indexOf);
                if (lengthIndex != -1)
                {
                    // indexOf - 1 also drops the ']' just before the colon, and the kept part from
                    // lengthIndex starts with the closing bracket.
                    zalrinexField = zalrinexField.Substring(0, indexOf - 1) + zalrinexField.Substring(lengthIndex);
                }
            }
            return zalrinexField;
        }

        /// <summary>
        /// Turns "A-&gt;B" into "[A].[B]". "[ACT]-&gt;[DATE]" and "[ACT-&gt;DATE]" both end up as
        /// "[ACT].[DATE]"; the last form first gives "[[ACT].[DATE]]" and is repaired by the final
        /// replace.
        /// </summary>
        private string AddBracketsAroundArrowIdentifiers(string input)
        {
            if (string.IsNullOrEmpty(input)) return input;

            // Fonction qui entoure d'abord A, puis B, d'après l'expression capturée
            string result = Regex.Replace(
                input,
                // Match "A->B" ou "[A] -> [B]" ou "[A]->B", etc.
                @"(\[?[A-Za-z0-9_]+\]?)\s*->\s*(\[?[A-Za-z0-9_]+\]?)",
                match =>
                {
                    // Extraire l'identifiant A et B en supprimant d'éventuels crochets existants
                    string identA = match.Groups[1].Value;
                    string identB = match.Groups[2].Value;

                    // Supprimer si déjà préfixés de crochets
                    if (identA.StartsWith("[") && identA.EndsWith("]"))
                        identA = identA.Substring(1, identA.Length - 2);
                    // Brackets are removed only when an identifier both starts and ends with one;
                    // a lone bracket stays and produces the doubled brackets removed at the end.
                    if (identB.StartsWith("[") && identB.EndsWith("]"))
                        identB = identB.Substring(1, identB.Length - 2);

                    // The final replace works on the whole string, so any "[[" or "]]" elsewhere
                    // in the input is also reduced to one bracket.
                    return $"[{identA}].[{identB}]";
                },
                RegexOptions.Compiled
            );
            // Fix [[TableName]].[[FIELDNAME]] to [TableName].[FIELDNAME]
            return result.Replace("[[", "[").Replace("]]", "]");
        }

        /// <summary>
        /// Counts parentheses outside T-SQL string literals and comments and appends the missing
        /// closers: "(A=1 AND (B=2)" gets one ")" added. Surplus closers are left as they are.
        /// </summary>
        private string AddMissingClosingParentheses(string input)
        {
            if (string.IsNullOrEmpty(input)) { return input; }

            // Parentheses inside quotes are not counted, so "A='('" is returned unchanged.
            int openCount = 0;   // '('
            int closeCount = 0;   // ')'

            bool inStringLiteral = false;  // guillemets simples T-SQL en cours ?
            bool inLineComment = false;  // --  … fin de ligne
            bool inBlockComment = false;  // /*  … */

            for (int i = 0; i < input.Length; i++)
            {
                char current = input[i];
                char peek = (i + 1 < input.Length) ? input[i + 1] : '\0';

                // ----- 1. On gère d’abord les commentaires -----
                if (inLineComment)
                {
                    // A line comment ends at the newline; everything until then is ignored.
                    if (current == '\n') inLineComment = false;
                    continue;                      // on ignore tout ce qui suit
                }
                if (inBlockComment)
                {
                    if (current == '*' && peek == '/') { inBlockComment = false; i++; }
                    continue;
                }

                // ----- 2. On démarre un commentaires s’il y en a un -----
                if (!inStringLiteral)
                {
                    // Comment openers are recognised only outside string literals.
                    if (current == '-' && peek == '-') { inLineComment = true; i++; continue; }
                    if (current == '/' && peek == '*') { inBlockComment = true; i++; continue; }
                }

                // ----- 3. Gestion des chaînes T-SQL ----- //
                if (!inStringLiteral)
                {
                    if (current == '\'') inStringLiteral = true;   // entrée
                    else if (current == '(') openCount++;
                    else if (current == ')') closeCount++;
                }
                else
                {
                    // A doubled quote inside a literal is an escaped quote and keeps the literal
                    // open.
                    if (current == '\'')
                    {
                        // En T-SQL, ' ' ' représente une ' échappée
                        if (peek == '\'') i++;          // on saute l’échappée
                        else inStringLiteral = false; // fin de chaîne
                    }
                    // sinon, on reste dans la chaîne
                }
            }

            // Si on a plus d’ouvrantes que de fermantes → compléter la fin
            if (openCount > closeCount)
            {
                return input + new string(')', openCount - closeCount);
            }

            // Sinon, on renvoie la chaîne d’origine
            return input;
        }

        /// <summary>
        /// Prefixes the table's fields in an expression with [table]; it reads field names into the
        /// same cache getTableFields uses, so either method's result serves the other.
        /// </summary>
        private string formatDBFColumn(string input, string table)
        {
            // Try to get fields from cache first
            if (!tableFieldsCache.TryGetValue(table, out var tableFields))
            {
                tableFields = new List<string>();
                // Starts at -1, unlike getTableFields, before the bridge fills it.
                int tablehandle=-1;
                mbrideVio.GetTableHandle(table, ref tablehandle);
                int noOfField = 0;
                mbrideVio.GetNumFields(tablehandle, ref noOfField);
                for (int fieldIdx = 1; fieldIdx < noOfField + 1; fieldIdx++)
                {
                    int size = 255;
                    string ssPath = new string(' ', size);
                    mbrideVio.GetFieldName(tablehandle, fieldIdx, ref ssPath, ref size);
                    tableFields.Add(ssPath.Trim());
                }
                tableFieldsCache.Add(table, tableFields);
            }

            // Example: "VATBASE" with table ACT, where VATBASE is a field of ACT, becomes
            // "[ACT].[VATBASE]".
            return PrefixFieldsInSql(input, tableFields, table);
        }

        /// <summary>
        /// Finds value in a StringBuilder without building a string, ordinal by default or by
        /// invariant upper case; a null builder gives -1 and an empty value gives 0.
        /// </summary>
        private int stringbuilderIndexOf(StringBuilder sb, string value, bool ignoreCase = false)
        {
            if (sb == null) return -1;
            if (string.IsNullOrEmpty(value)) return 0;

            int sbLen = sb.Length;
            int valLen = value.Length;

            // Tries every start position where the value could still fit; a value longer than the
            // builder gives -1 at once.
            for (int start = 0; start <= sbLen - valLen; start++)
            {
                int i = 0;
                for (; i < valLen; i++)
                {
                    char a = sb[start + i];
                    char b = value[i];
                    if (ignoreCase)
                    {
                        if (char.ToUpperInvariant(a) != char.ToUpperInvariant(b))
                            break;
                    }
                    else
                    {
                        if (a != b)
                            break;
                    }
                }
                // The inner loop reaching the full length means every character matched at this
                // start.
                if (i == valLen)
                    return start;
            }
            return -1;
        }

    }
}
