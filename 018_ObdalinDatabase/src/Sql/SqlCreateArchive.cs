/*
 * Runs the SQL Server side of archiving one book year and opening the next, working on two
 * BrideVio databases: the dossier (folder) and its archive. Init stores the archive, first and
 * current years and both databases, then makes sure supporting indexes exist. Archive cleanup
 * flags empty CSF or ACF entries as deleted (WB_DELETED = 1) in the archive and packs the matching
 * DBF file. The new-year steps insert REOPEN balance rows into the dossier ACT, flag archived-year
 * rows as deleted and reset period-2 totals. Every statement goes through the private
 * SqlExecuteNonQuery on the target's current transaction, so callers can wrap dossier work in
 * BeginFolderTransaction and CommitFolderTransaction or RollbackFolderTransaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Obdalin.Database.Class;
using Obdalin.Database.Class.SQL;
using System.Data.SqlClient;
using static Obdalin.Database.Class.SQL.SQLTools;

namespace Obdalin.Database.Sql
{
    [ComVisible(true)]
    [Guid("A05625B3-DEE3-437E-99A2-E231471BDB6C")]
    public class SqlCreateArchive : ISqlCreateArchive
    {
        //
        //  Properties
        //
        private Exception lastException;
        /// <summary>
        /// Two-digit years set by Init. Each query passes them through ValYear before putting them
        /// in SQL text. archYear selects the ACT rows being archived, and lastYear is the BOOKYEAR
        /// given to the REOPEN rows.
        /// </summary>
        private string archYear, lastYear, newYear;
        /// <summary>
        /// Read from the folder SqlDatabase in Init. It is written into USERNAME and passed to
        /// GetLogFieldsForUpdate when useLogFields is set.
        /// </summary>
        private string zalrinexUser;
        /// <summary>
        /// When true, inserts add DATESTAMP, TIMESTAMP and USERNAME columns, and updates append
        /// whatever GetLogFieldsForUpdate returns.
        /// </summary>
        private bool useLogFields;

        public string newSocCur { get; set; }
        public string currencyArchive { get; set; }
        public BrideVio folderDataBase { get; set; }
        public BrideVio archiveDataBase { get; set; }
        /// <summary>
        /// The folder and archive shortcuts below all cast database to SqlDatabase, so they only
        /// work after Init has bound SQL-backed BrideVio objects.
        /// </summary>
        internal SqlConnection folderSystemConnection => ((SqlDatabase)folderDataBase.database).sqlClass.systemSqlConnection;
        internal SqlConnection folderConnection => ((SqlDatabase)folderDataBase.database).sqlClass.mySqlConnection;
        internal SQLClass folderSqlClass => ((SqlDatabase)folderDataBase.database).sqlClass;
        /// <summary>
        /// The setter writes straight back into the shared sqlClass, so a change here is seen by
        /// every other user of that SQLClass.
        /// </summary>
        internal SqlTransaction folderTransaction { get => ((SqlDatabase)folderDataBase.database).sqlClass.mySqlTransaction; set => ((SqlDatabase)folderDataBase.database).sqlClass.mySqlTransaction = value; }
        internal SqlConnection archiveConnection => ((SqlDatabase)archiveDataBase.database).sqlClass.mySqlConnection;
        internal SqlTransaction archiveTransaction => ((SqlDatabase)archiveDataBase.database).sqlClass.mySqlTransaction;

        // Private methods
        private bool SqlExecuteNonQuery(string sql, BrideVio connection, int timeout = 0)
        {
            // Uses the connection and transaction currently held by the target's own sqlClass. A
            // statement sent to the archive never runs on the folder connection, and the reverse
            // holds too.
            var myLocalSqlConnection = ((SqlDatabase)connection.database).sqlClass.mySqlConnection;
            var myLocalSqlTransaction = ((SqlDatabase)connection.database).sqlClass.mySqlTransaction;
            if (timeout == 0)
            {
                // A timeout of 0 means "use four times CommandTimeout()". For example, if it
                // returns 30, the command gets 120.
                timeout = ((SqlDatabase)connection.database).sqlClass.mySqlConnection.CommandTimeout() * 4;
            }
            // Any error comes back through lastException, replacing the previous one, and the
            // caller only sees the boolean.
            return Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery(sql, myLocalSqlConnection, myLocalSqlTransaction, out lastException, false, timeout);
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal. For
        /// example, d'Or becomes d''Or, and null stays null.
        /// </summary>
        private static string EscapeSql(string value) => value?.Replace("'", "''");

        //
        //  Methods exposed by the DLL
        //
        //

        /// <param name="archYear">Archive year (YY)</param>
        /// <param name="lastYear">First year of the dossier (YY)</param>
        /// <param name="newYear">Current year (after open new year) of the dossier (YY)</param>
        /// <param name="useLogFields"></param>
        /// <param name="folder">BrideVio of the dossier</param>
        /// <param name="archive">BrideVio of the archive</param>
        public bool Init(string archYear, string lastYear, string newYear, bool useLogFields, BrideVio folder, BrideVio archive)
        {
            // The years are stored before the connection-type check, so they are set even when
            // Init returns false.
            this.archYear = archYear;
            this.lastYear = lastYear;
            this.newYear = newYear;

            folderDataBase = folder;
            archiveDataBase = archive;
            zalrinexUser = ((SqlDatabase)folderDataBase.database).wbUser;

            this.useLogFields = useLogFields;

            // Both sides must report TypeOfConnection "SQL". Otherwise no index is created and
            // Init returns false.
            if (folder == null || folder.TypeOfConnection != "SQL" || archive == null || archive.TypeOfConnection != "SQL")
            {
                return false;
            }

            return CreateSQLIndex();
        }


        internal bool CreateSQLIndex()
        {
            // Every one of the four index requests is attempted even after one fails. The result
            // is true only if all four CheckAndCreateSqlIndex calls succeed.
            bool ret = true;
            string cmdString = "";
            // This and the next two indexes on ACT cover the BOOKYEAR, ACCOUNTGL and
            // DOCTYPE/ACCOUNTRP filters used by the reopen and delete queries below. They run on
            // the folder connection inside its current transaction.
            cmdString = @"CREATE NONCLUSTERED INDEX [BOOKYEAR_IDXSQL] ON [dbo].[ACT] ([BOOKYEAR])
                                    INCLUDE ([DOCTYPE],[ACCOUNTGL],[ACCOUNTRP],[AMOUNTEUR],[CURRCODE],[WB_DELETED],[WB_RECNO])";
            if (!Obdalin.Database.Class.SQL.SQLTools.CheckAndCreateSqlIndex("ACT", "BOOKYEAR_IDXSQL", cmdString, folderConnection, folderTransaction))
            {
                ret = false;
            }
            cmdString = @"CREATE NONCLUSTERED INDEX [ACCOUNTGL_IDXSQL] ON [dbo].[ACT] ([ACCOUNTGL],[BOOKYEAR])
                             INCLUDE ([AMOUNTEUR],[ISTEMP],[WB_DELETED])";
            if (!Obdalin.Database.Class.SQL.SQLTools.CheckAndCreateSqlIndex("ACT", "ACCOUNTGL_IDXSQL", cmdString, folderConnection, folderTransaction))
            {
                ret = false;
            }
            cmdString = @"CREATE NONCLUSTERED INDEX [ACCOUNTRP_IDXSQL] ON [dbo].[ACT] ([DOCTYPE],[ACCOUNTRP],[BOOKYEAR])
                             INCLUDE ([AMOUNTEUR],[ISTEMP],[WB_DELETED])";
            if (!Obdalin.Database.Class.SQL.SQLTools.CheckAndCreateSqlIndex("ACT", "ACCOUNTRP_IDXSQL", cmdString, folderConnection, folderTransaction))
            {
                ret = false;
            }
            // CSF lookup by NUMBER and TYPE matches the CSF joins on TYPE and NUMBER used when
            // matching ACT to CSF.
            cmdString = @"CREATE NONCLUSTERED INDEX [NUMBERTYPE_IDXSQL] ON [dbo].[CSF] ([NUMBER],[TYPE])";
            if (!Obdalin.Database.Class.SQL.SQLTools.CheckAndCreateSqlIndex("CSF", "NUMBERTYPE_IDXSQL", cmdString, folderConnection, folderTransaction))
            {
                ret = false;
            }

            return ret;
        }

        public bool BeginFolderTransaction()
        {
            // Exceptions are not caught here, unlike in commit and rollback.
            return folderSqlClass.BeginGlobalTransaction();
        }

        public bool CommitFolderTransaction()
        {
            try
            {
                // Exceptions are stored in lastException and turned into false, so the caller only
                // sees the boolean.
                return folderSqlClass.CommitGlobalTransaction();
            }
            catch (Exception ex)
            {
                lastException = ex;
                return false;
            }
        }

        public bool RollbackFolderTransaction()
        {
            try
            {
                return folderSqlClass.RollbackGlobalTransaction();
            }
            catch (Exception ex)
            {
                lastException = ex;
                return false;
            }
        }

        internal int GetConnectionHandle(BrideVio db)
        {
            // Takes the first CONNECTION-type handle from the database's handle list. First throws
            // if there is none. The method then searches _DicoHandle for the key that maps to that
            // handle.
            var hdl = ((SqlDatabase)db.database).sqlClass._handles.Handles().First(x => x.type == Obdalin.Database.Class.Handle.HandleType.CONNECTION).handle;

            foreach (var item in db._DicoHandle)
            {
                if (item.Value == hdl)
                {
                    return item.Key;
                }
            }

            // -1 means the connection handle has no entry in _DicoHandle.
            return -1;
        }

        public bool Create_Archive_Update_ArchAcfCsf(string tableName)
        {
            // Names are matched case-insensitively with current-culture rules, and any other table
            // name returns false without running SQL.
            if (tableName.Equals("CSF", StringComparison.CurrentCultureIgnoreCase)) { return UpdateArchCsf(); }
            if (tableName.Equals("ACF", StringComparison.CurrentCultureIgnoreCase)) { return UpdateArchAcf(); }

            return false;
        }

        private bool UpdateArchAcf()
        {
            // Runs on the archive database. First flags ACF rows with zero TOTCRE1/TOTDEB1 and an
            // empty CENTRALID as deleted, then blanks period-2 data on the rows still live.
            string cmdText = string.Empty;
            // With SQL and beeing sure there is no change after for example Close (!!!)
            cmdText = "UPDATE ACF SET WB_DELETED = 1 WHERE TOTCRE1 = 0 AND TOTDEB1 = 0 AND CENTRALID = '' AND isnull(WB_DELETED,0) = 0";
            if (!SqlExecuteNonQuery(cmdText, archiveDataBase))
            {
                // If the flagging statement fails, the clearing statement and the pack are
                // skipped.
                return false;
            }
            // NAME12 and NAME22 are reset to 40 spaces rather than to empty strings.
            cmdText = "UPDATE ACF SET TOTDEB2 = 0, TOTCRE2 = 0, TOTDEBTMP2 = 0, TOTCRETMP2 = 0, NAME12 = space(40), NAME22 = space(40) WHERE isnull(WB_DELETED,0) = 0";
            bool res = SqlExecuteNonQuery(cmdText, archiveDataBase);
            // Pack runs after both updates so the rows flagged above are removed from the DBF
            // file. Its result does not change the value returned, which is the result of the
            // clearing update.
            PackTable(archiveDataBase, "ACF");
            return res;
        }

        private bool PackTable(BrideVio db, string tableName)
        {
            int lastError, iRet;
            iRet = 0;
            // Despite its name, lastError holds the connection key from GetConnectionHandle (or
            // -1). It is passed to OpenTable as the connection.
            lastError = GetConnectionHandle(db);
            //Open the new Table
            if (db.OpenTable(lastError, System.IO.Path.Combine(archiveDataBase.database.pathName, $"{archiveDataBase.database.socShortName}_{tableName}.DBF"), tableName, 2, 1, 0, 1, 1, ref iRet) != 0)
            {
                // A non-zero return from OpenTable means the table was not opened, so no pack or
                // close is attempted.
                return false;
            }

            // iRet was filled by OpenTable through ref and is the table handle used for both pack
            // and close.
            db.PackTable(iRet);
            db.CloseTable(iRet);
            return true;
        }

        private bool UpdateArchCsf()
        {
            //Update CSF

            //STEP 1
            //Count NULL AMOUNT in CUSTOMER
            //Count NULL AMOUNT in SUPPLIER
            string cmdText = $@"DECLARE @NullAmountForCust INT
                            DECLARE @NullAmountForSupp INT

                            SELECT @NullAmountForCust = COUNT(*) FROM ACT 
                            WHERE BOOKYEAR = '{Obdalin.Database.Class.SQL.SQLTools.ValYear(archYear)}' and DOCTYPE = 1 AND 
                            (AMOUNTIDX LIKE '1             0.00%' OR AMOUNTIDX LIKE '0             0.00%')

                            SELECT @NullAmountForSupp = COUNT(*) FROM ACT 
                            WHERE BOOKYEAR = '{Obdalin.Database.Class.SQL.SQLTools.ValYear(archYear)}' and DOCTYPE = 2 AND 
                            (AMOUNTIDX LIKE '1             0.00%' OR AMOUNTIDX LIKE '0             0.00%')

                            IF @NullAmountForCust = 0 AND @NullAmountForSupp = 0
                            BEGIN
	                            UPDATE CSF SET WB_DELETED = 1 WHERE TOTCRE1 = 0 AND TOTDEB1 = 0 AND ISNULL(WB_DELETED,0) = 0
                            END
                            ELSE
                            BEGIN

	                            UPDATE CSF SET WB_DELETED = 1 WHERE WB_RECNO IN
	                            (
		                            SELECT WB_RECNO FROM
		                            (
			                            SELECT CSF.WB_RECNO, 0 as TotMov FROM CSF WHERE [TYPE] NOT IN ('1','2') AND TOTCRE1 = 0 AND TOTDEB1 = 0 AND ISNULL(WB_DELETED,0) = 0
			                            UNION SELECT CSF.WB_RECNO,
			                            (
				                            SELECT isnull(SUM(iif((DOCTYPE = '1' AND @NullAmountForCust > 0) OR (DOCTYPE = '2' AND @NullAmountForSupp > 0),1,0)),0)
				                            FROM ACT 
				                            WHERE DOCTYPE = CSF.TYPE 
				                            AND ACCOUNTRP = CSF.NUMBER 
				                            AND BOOKYEAR = '{Obdalin.Database.Class.SQL.SQLTools.ValYear(archYear)}'
				                            AND ISNULL(WB_DELETED,0) = 0
			                            ) as TotMov
			                            FROM CSF 
			                            WHERE [TYPE] IN ('1','2') AND TOTCRE1 = 0 AND TOTDEB1 = 0 AND ISNULL(WB_DELETED,0) = 0
		                            ) AS CsfToDelete
		                            WHERE TotMov = 0
	                            )
                            END";
            if (!SqlExecuteNonQuery(cmdText, archiveDataBase))
            {
                return false;
            }
            // Touches only live rows that still carry a non-zero period-2 total, then packs CSF in
            // the archive. This update's result does not affect the return value.
            cmdText = $"UPDATE CSF SET TOTDEB2 = 0, TOTCRE2 = 0, TOTDEBTMP2 = 0, TOTCRETMP2 = 0 {Obdalin.Database.Class.SQL.SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)} WHERE isnull(WB_DELETED,0) = 0 AND ( TOTDEB2 != 0 OR TOTCRE2 != 0 OR TOTDEBTMP2 != 0 OR TOTCRETMP2 != 0)";
            SqlExecuteNonQuery(cmdText, archiveDataBase);
            PackTable(archiveDataBase, "CSF");
            return true;
        }

        public bool Open_Newyear_Reopen_ACT(string archSocCur, string curOfReopen, string reopenDate, string comment, bool IsReopenFull)
        {
            // Each entry pairs an ACT column with the SQL expression that fills it. Entries marked
            // true also go into GROUP BY, so there is one REOPEN row per DOCTYPE, ACCOUNTGL,
            // ACCOUNTRP (blanked for DOCTYPE 3) and CURRCODE combination. The other entries are
            // constants or SUMs.
            List<(string field, string value, bool addInGroupBY)> fieldValue = new List<(string field, string value, bool addInGroupBY)> {
                ("DOCTYPE", "DOCTYPE", true),
                ("DBKCODE", "'REOPEN'", false),
                ("DBKTYPE", "'5'", false),
                ("DOCNUMBER", "'1'", false),
                ("OPCODE", "'MAIN'", false),
                ("ACCOUNTGL", "AccountGl", true),
                ("AccountRp", "iif(doctype=3,'',AccountRP)", true),
                ("BOOKYEAR", $"'{Obdalin.Database.Class.SQL.SQLTools.ValYear(lastYear)}'", false),
                ("PERIOD", "'00'", false),
                ("DATE", $"CONVERT(date,'{EscapeSql(reopenDate)}',103)", false),
                ("DATEDOC", $"CONVERT(date,'{EscapeSql(reopenDate)}',103)", false),
                ("COMMENT", $"'{comment.Replace("'", "''")}'", false),
                ("AMOUNTEUR", $"SUM({(curOfReopen.ToUpper().Equals("EUR") ? "AMOUNTEUR" : "AMOUNT")})", false),
                ("CURRAMOUNT", $"SUM(IIF(TRIM(isnull(ACF.CURRENCY,'')) <> '' AND TRIM(isnull(ACF.CURRENCY,'')) <> '{EscapeSql(archSocCur)}'," +  
                                    $"IIF(TRIM(ACF.CURRENCY) <> 'EUR', " +  
                                        $"IIF(TRIM(ACF.CURRENCY) = TRIM(ACT.CURRCODE) ,CURRAMOUNT, 0 )," +  
                                    $" AMOUNTEUR),0))", false),
                ("ISPOSITIVE", "1", false),
                ("CURRCODE", $"IIF(LEFT(ACF.centralid,1) = 'F' AND ACF.CURRENCY <> '{EscapeSql(archSocCur)}',ACF.CURRENCY,'')", true)
            };

            if (useLogFields)
            {
                // Style 108 gives hh:mi:ss.
                fieldValue.Add(("DATESTAMP", $"GETDATE()", false));
                fieldValue.Add(("TIMESTAMP", $"CONVERT(VARCHAR, GETDATE(), 108 )", false));
                fieldValue.Add(("USERNAME", $"'{EscapeSql(zalrinexUser)}'", false));
            }

            StringBuilder fields = new StringBuilder();
            StringBuilder values = new StringBuilder();
            StringBuilder groupsBY = new StringBuilder();

            // fields and values are built in the same order, so each column lines up with its
            // expression in INSERT ... SELECT.
            foreach (var item in fieldValue)
            {
                if (fields.Length > 0) { fields.Append(","); values.Append(","); }
                fields.Append(item.field);
                values.Append(item.value);

                if (item.addInGroupBY)
                {
                    if (groupsBY.Length > 0) { groupsBY.Append(","); }
                    groupsBY.Append(item.value);
                }
            }

            // The LEFT JOIN only attaches type-3 ACF accounts whose CENTRALID starts with F, and
            // keeps every ACT row whether it matches or not. Only live archived-year rows with
            // DOCTYPE 1 to 3 are read. When IsReopenFull is false, accounts starting with 6 or 7
            // are left out. HAVING drops groups whose total in the reopen currency is zero.
            string cmdText = @$"INSERT INTO ACT ({fields}) 
                            SELECT {values} 
                            FROM ACT 
                            LEFT JOIN ACF 
	                            ON ACF.[TYPE] = '3'
	                            AND ACT.DOCTYPE = ACF.[TYPE] 
	                            AND ACT.ACCOUNTGL = ACF.NUMBER 
	                            AND LEFT(ACF.CENTRALID,1) = 'F'
	                            AND ISNULL(ACF.WB_DELETED,0) = 0
                            WHERE ISNULL(ACT.WB_DELETED,0) = 0
                            AND DOCTYPE BETWEEN '1' AND '3'
                            AND BOOKYEAR = '{Obdalin.Database.Class.SQL.SQLTools.ValYear(archYear)}'
                            {(IsReopenFull ? "" : "AND LEFT(accountGL,1) not in ('6','7')")}
                            GROUP BY {groupsBY}
                            HAVING SUM(IIF('EUR'='{EscapeSql(curOfReopen)}',amounteur,amount)) <> 0";

            if (!SqlExecuteNonQuery(cmdText, folderDataBase))
            {
                return false;
            }


            return true;
        }

        public bool Open_Newyear_Update_ACT(string reopenDate)
        {
            // The four steps run in this order on the folder database and stop at the first
            // failure. Steps already run are not undone here; that is left to the folder
            // transaction.
            if (!ActDeleteCsfReopen())
            {
                return false;
            }

            if (!ActDeleteAcfReopen())
            {
                return false;
            }

            if (!ActDeleteAcfNotReconcilable(reopenDate))
            {
                return false;
            }

            if (!ActDeleteDocType4ForArchivedYear())
            {
                return false;
            }

            return true;
        }

        private bool ActDeleteCsfReopen()
        {
            // Combines DOCTYPE and ACCOUNTRP into one key and matches it against TYPE plus NUMBER
            // of live CSF customers and suppliers. For example, DOCTYPE '1' with ACCOUNTRP 'ABC'
            // is flagged when CSF has TYPE '1' and NUMBER 'ABC'.
            string cmdText = @$"UPDATE ACT SET WB_DELETED = 1 {Obdalin.Database.Class.SQL.SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                            WHERE DBKCODE = 'REOPEN' 
                            AND BOOKYEAR = '{Obdalin.Database.Class.SQL.SQLTools.ValYear(archYear)}'
                            AND ISNULL(WB_DELETED,0) = 0 
                            AND [DOCTYPE]+ACCOUNTRP 
                            IN (SELECT [TYPE]+NUMBER FROM CSF WHERE [TYPE] IN ('1','2') AND ISNULL(WB_DELETED,0) = 0 )
                            ";

            if (!SqlExecuteNonQuery(cmdText, folderDataBase))
            {
                return false;
            }


            return true;
        }

        private bool ActDeleteAcfReopen()
        {
            // Flags the archived-year REOPEN rows of period '00' that post to live type-3 ACF
            // accounts marked ISTOMATCH = 1, leaving out those whose CENTRALID starts with C or S.
            string cmdText = $@"UPDATE ACT SET WB_DELETED = 1 {Obdalin.Database.Class.SQL.SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                    WHERE ISNULL(WB_DELETED,0) = 0  
                    AND DBKCODE = 'REOPEN'
                    AND BOOKYEAR = '{Obdalin.Database.Class.SQL.SQLTools.ValYear(archYear)}'
                    AND [PERIOD] = '00'
                    AND ACCOUNTGL IN
                    (
	                    SELECT NUMBER FROM ACF 
	                    WHERE LEFT(CENTRALID,1) NOT IN ('C','S') 
                        AND ISNULL(WB_DELETED,0) = 0
                        AND [TYPE] = '3'
	                    AND ISNULL(ISTOMATCH,0) = 1
                    )";

            if (!SqlExecuteNonQuery(cmdText, folderDataBase))
            {
                return false;
            }


            return true;
        }

        private bool ActDeleteAcfNotReconcilable(string reopenDate)
        {
            // Checks whether the columns view lists an OTHPERVAT field for ACF. That choice
            // decides between the VAT-aware branch and the plain flagging in the else branch.
            string sqlExist = "SELECT COUNT(*) FROM Obdalin_Table_Columns_View WHERE tablename = 'ACF' AND fieldname = 'OTHPERVAT'";

            if (int.Parse(new SqlCommand(sqlExist, folderConnection, folderTransaction).ExecuteScalar().ToString()) > 0)
            {
                // Archived-year rows on non-matchable accounts with OTHPERVAT 0 (or NULL) are
                // flagged as deleted.
                string cmdText = $@"UPDATE ACT SET WB_DELETED = 1 {Obdalin.Database.Class.SQL.SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                    WHERE ISNULL(WB_DELETED,0) = 0  
                    AND BOOKYEAR = '{Obdalin.Database.Class.SQL.SQLTools.ValYear(archYear)}'
                    AND ISNULL(OTHPERVAT,0) = 0
                    AND ACCOUNTGL IN
                    (
	                    SELECT NUMBER FROM ACF 
	                    WHERE LEFT(CENTRALID,1) NOT IN ('C','S') AND ISNULL(WB_DELETED,0) = 0
	                    AND ISNULL(ISTOMATCH,0) = 0
                    )";

                if (!SqlExecuteNonQuery(cmdText, folderDataBase))
                {
                    return false;
                }

                // Rows with OTHPERVAT 1 are only hidden, not deleted. This keeps them live so the
                // following INSERT still finds them under its WB_DELETED = 0 filter.
                cmdText = $@"UPDATE ACT SET ISTOHIDE = 1 {Obdalin.Database.Class.SQL.SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                    WHERE ISNULL(WB_DELETED,0) = 0  
                    AND BOOKYEAR = '{Obdalin.Database.Class.SQL.SQLTools.ValYear(archYear)}'
                    AND ISNULL(OTHPERVAT,0) = 1
                    AND ACCOUNTGL IN
                    (
	                    SELECT NUMBER FROM ACF 
	                    WHERE LEFT(CENTRALID,1) NOT IN ('C','S') AND ISNULL(WB_DELETED,0) = 0
	                    AND ISNULL(ISTOMATCH,0) = 0
                    )";

                if (!SqlExecuteNonQuery(cmdText, folderDataBase))
                {
                    return false;
                }

                // Builds one offsetting VATOLD row per account in period '99' of archYear, with
                // the negated sum of the hidden rows. For example, rows of 100 and -30 on one
                // account give a single row of -70.
                List<(string field, string value)> fieldValue = new List<(string field, string value)> {
                    ("DOCTYPE", "'3'"),
                    ("DBKCODE", "'VATOLD'"),
                    ("DOCNUMBER", "'1'"),
                    ("ACCOUNTGL", "AccountGl"),
                    ("BOOKYEAR", $"'{Obdalin.Database.Class.SQL.SQLTools.ValYear(archYear)}'"),
                    ("PERIOD", "'99'"),
                    ("DATE", $"CONVERT(DATE,'{EscapeSql(reopenDate)}',103)"),
                    ("DATEDOC", $"CONVERT(date,'{EscapeSql(reopenDate)}',103)"),
                    ("COMMENT", $"'NOT Matchable account and not totally declare'"),
                    ("AMOUNTEUR", $"SUM(- AMOUNTEUR)"),
                    ("ISTOHIDE", "1")
                };

                if (useLogFields)
                {
                    fieldValue.Add(("DATESTAMP", $"GETDATE()"));
                    fieldValue.Add(("TIMESTAMP", $"CONVERT(VARCHAR, GETDATE(), 108 )"));
                    fieldValue.Add(("USERNAME", $"'{EscapeSql(zalrinexUser)}'"));
                }

                StringBuilder fields = new StringBuilder();
                StringBuilder values = new StringBuilder();

                foreach (var item in fieldValue)
                {
                    if (fields.Length > 0) { fields.Append(","); values.Append(","); }
                    fields.Append(item.field);
                    values.Append(item.value);
                }

                // Must run after the ISTOHIDE update: it selects the same live OTHPERVAT 1 rows
                // and groups them by AccountGl.
                cmdText = $@"INSERT INTO ACT ({fields})
                    SELECT {values}
                    FROM ACT
                    WHERE ISNULL(WB_DELETED,0) = 0  
                    AND BOOKYEAR = '{Obdalin.Database.Class.SQL.SQLTools.ValYear(archYear)}'
                    AND ISNULL(OTHPERVAT,0) = 1
                    AND ACCOUNTGL IN
                    (
	                    SELECT NUMBER FROM ACF 
	                    WHERE LEFT(CENTRALID,1) NOT IN ('C','S') AND ISNULL(WB_DELETED,0) = 0
	                    AND ISNULL(ISTOMATCH,0) = 0
                    )
                    GROUP BY AccountGl";

                if (!SqlExecuteNonQuery(cmdText, folderDataBase))
                {
                    return false;
                }
            }
            else
            {
                // With no OTHPERVAT column, every live archived-year row on a non-matchable type-3
                // account not starting with C or S is flagged as deleted.
                string cmdText = $@"UPDATE ACT SET WB_DELETED = 1 {Obdalin.Database.Class.SQL.SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                    WHERE ISNULL(WB_DELETED,0) = 0  
                    AND BOOKYEAR = '{Obdalin.Database.Class.SQL.SQLTools.ValYear(archYear)}'
                    AND ACCOUNTGL IN
                    (
	                    SELECT NUMBER FROM ACF 
	                    WHERE LEFT(CENTRALID,1) NOT IN ('C','S') 
                        AND ISNULL(WB_DELETED,0) = 0
                        AND TYPE = '3'
	                    AND ISNULL(ISTOMATCH,0) = 0
                    )";

                if (!SqlExecuteNonQuery(cmdText, folderDataBase))
                {
                    return false;
                }

            }


            return true;
        }

        private bool ActDeleteDocType4ForArchivedYear()
        {
            string cmdText = string.Empty;
            // Flags all live DOCTYPE 4 rows of the archived year on the folder database.
            cmdText = $@"UPDATE ACT SET WB_DELETED = 1 {Obdalin.Database.Class.SQL.SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                    WHERE ISNULL(WB_DELETED,0) = 0  
                    AND BOOKYEAR = '{Obdalin.Database.Class.SQL.SQLTools.ValYear(archYear)}'
                    AND DOCTYPE = '4'";

            if (!SqlExecuteNonQuery(cmdText, folderDataBase))
            {
                return false;
            }

            return true;
        }

        public bool Open_Newyear_Zero_YY2(string tableName)
        {
            // Case-insensitive dispatch as in Create_Archive_Update_ArchAcfCsf. Any other table
            // name returns false.
            if (tableName.Equals("CSF", StringComparison.CurrentCultureIgnoreCase)) { return ZeroYY2Csf(); }
            if (tableName.Equals("ACF", StringComparison.CurrentCultureIgnoreCase)) { return ZeroYY2Acf(); }

            return false;
        }

        private bool ZeroYY2Csf()
        {
            // The WHERE clause limits the update, and the log-field stamping, to live rows that
            // still hold a non-zero period-2 total.
            string cmdText = "UPDATE CSF SET TOTDEB2 = 0, TOTCRE2 = 0, TOTDEBTMP2 = 0, TOTCRETMP2 = 0 " + Obdalin.Database.Class.SQL.SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser) + @" 
                            WHERE isnull(WB_DELETED,0) = 0
                            AND 
                            (
                                TOTDEB2 != 0
                                OR TOTCRE2 != 0
                                OR TOTDEBTMP2 != 0
                                OR TOTCRETMP2 != 0
                            )";
            if (!SqlExecuteNonQuery(cmdText, folderDataBase))
            {
                return false;
            }

            return true;
        }
        private bool ZeroYY2Acf()
        {
            // Besides zeroing period-2 totals and TOTCUR2, copies NAME12 into NAME11 and NAME22
            // into NAME21. Names are compared after TRIM, so a row whose names differ only by
            // surrounding spaces is not updated for that reason alone.
            string cmdText = "UPDATE ACF SET TOTDEB2 = 0, TOTCRE2 = 0, TOTDEBTMP2 = 0, TOTCRETMP2 = 0, TOTCUR2 = 0, NAME11 = NAME12, NAME21 = NAME22 " + Obdalin.Database.Class.SQL.SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser) + @" 
                            WHERE isnull(WB_DELETED,0) = 0
                            AND 
                            (
                                TOTDEB2 != 0
                                OR TOTCRE2 != 0
                                OR TOTDEBTMP2 != 0
                                OR TOTCRETMP2 != 0
                                OR TOTCUR2 != 0
                                OR TRIM(NAME11) != TRIM(NAME12)
                                OR TRIM(NAME21) != TRIM(NAME22) 
                            )";
            if (!SqlExecuteNonQuery(cmdText, folderDataBase))
            {
                return false;
            }

            return true;
        }



    }
}
