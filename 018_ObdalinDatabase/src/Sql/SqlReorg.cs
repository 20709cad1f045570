/*
 * Repairs and recalculates stored accounting data in SQL Server, one step per public method. Init
 * stores the folder handle, user name and log-field flag, installs the scalar SQL functions that
 * later statements call and, when the folder has no open transaction, adds two ACT indexes. Most
 * steps build one T-SQL batch, usually an UPDATE ... FROM over a derived table limited to rows
 * whose stored value differs from the computed one. They run it through the SqlExecuteNonQuery
 * overloads on the folder's current connection and transaction. Most steps return false at their
 * first failing statement without undoing earlier ones.
 */
using Obdalin.Database.Class.SQL;
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using Obdalin.Database.Core.VirtualInvoice;
using Obdalin.Database.Migration;
using System.Data.Common;
using System.Data;

namespace Obdalin.Database.Sql
{
    /// <summary>
    /// Exposed to COM under this fixed GUID, which COM clients use to create the class, so changing
    /// it breaks existing registrations.
    /// </summary>
    [ComVisible(true)]
    [Guid("8FE18578-F72E-47F4-B6E7-3C2C9240F65B")]
    public class SqlReorg : ISqlReorg
    {
        /// <summary>
        /// COM activation needs a public parameterless constructor. It sets nothing, so Init must
        /// run before any other member, because the connection properties and helpers dereference
        /// folderDataBase.
        /// </summary>
        public SqlReorg()
        {

        }

        /// <summary>
        /// User name copied from the folder's SqlDatabase.wbUser in Init. It is passed with
        /// useLogFields to SQLTools.GetLogFieldsForUpdate, whose text is spliced into the SET list
        /// of most UPDATE statements here.
        /// </summary>
        private string zalrinexUser;
        /// <summary>
        /// Folder handle set only by Init. Its database member must be a SqlDatabase, since every
        /// connection lookup casts it; Update_DbkType also uses its record methods on the Param
        /// table.
        /// </summary>
        private BrideVio folderDataBase { get; set; }
        /// <summary>
        /// Flag from Init that, with zalrinexUser, decides what GetLogFieldsForUpdate adds to an
        /// UPDATE. Statements that do not call it, such as those in Update_AllAct_Acf_Memotype,
        /// Update_AntAct, DelAct_blank and UpdateFin_55only, never write those fields.
        /// </summary>
        private bool useLogFields;
        /// <summary>
        /// Holds the outcome of the latest statement only. The parameter overload clears it on
        /// success, the string overload has SQLTools fill it as an out argument, and Update_DbkType
        /// stores its own failure here; each call overwrites the previous value.
        /// </summary>
        private Exception lastException;
        /// <summary>
        /// Second connection of the folder, read on each access and used with no transaction for
        /// the DDL in CreateOrAlterStoreProcForReorg and CreateSQLIndex. An InvalidCastException
        /// results if the folder's database is not a SqlDatabase.
        /// </summary>
        internal SqlConnection folderSystemConnection
        {
            get
            {
                SqlDatabase sqlDatabase = (SqlDatabase)folderDataBase.database;
                return sqlDatabase.sqlClass.systemSqlConnection;
            }
        }
        /// <summary>
        /// Main data connection, fetched anew on each access, so a connection the folder replaces
        /// later is picked up; the data statements run on it together with folderTransaction.
        /// </summary>
        internal SqlConnection folderConnection
        {
            get
            {
                SqlDatabase sqlDatabase = (SqlDatabase)folderDataBase.database;
                return sqlDatabase.sqlClass.mySqlConnection;
            }
        }
        /// <summary>
        /// May be null. Init reads it to decide whether indexes are built, and commands take it as
        /// it stands, so each data step joins whatever transaction the folder has open at the time
        /// of the call.
        /// </summary>
        internal SqlTransaction folderTransaction
        {
            get
            {
                SqlDatabase sqlDatabase = (SqlDatabase)folderDataBase.database;
                return sqlDatabase.sqlClass.mySqlTransaction;
            }
        }

        /// <summary>
        /// Runs a statement without parameters on the given folder's data connection and
        /// transaction by delegating to the connection overload; a timeout of 0 selects the default
        /// computed there.
        /// </summary>
        private bool SqlExecuteNonQuery(string sql, BrideVio connection, int timeout = 0)
        {
            SqlDatabase sqlDatabase = (SqlDatabase)connection.database;

            SqlConnection myConnect = sqlDatabase.sqlClass.mySqlConnection;
            SqlTransaction sqlTransaction = sqlDatabase.sqlClass.mySqlTransaction;

            return SqlExecuteNonQuery(sql, myConnect, sqlTransaction, timeout);
        }
        /// <summary>
        /// A timeout of 0 becomes ten times the connection's CommandTimeout() value, e.g. 30 gives
        /// 300. Passing lastException as the out argument makes it reflect this call only.
        /// </summary>
        private bool SqlExecuteNonQuery(string sql, SqlConnection connect, SqlTransaction transac = null, int timeout = 0)
        {
            if (timeout == 0)
                timeout = connect.CommandTimeout() * 10;

            return SQLTools.SqlExecuteNonQuery(sql, connect, transac, out lastException, false, timeout);
        }
        /// <summary>
        /// Parameterised variant: builds its own SqlCommand on the folder's data connection and
        /// current transaction and applies the same default timeout rule. Any exception becomes
        /// false, with the exception kept in lastException.
        /// </summary>
        private bool SqlExecuteNonQuery(string sql, BrideVio connection, SqlParameter[] parameters, int timeout = 0)
        {
            SqlDatabase sqlDatabase = (SqlDatabase)connection.database;

            SqlConnection myConnect = sqlDatabase.sqlClass.mySqlConnection;
            SqlTransaction sqlTransaction = sqlDatabase.sqlClass.mySqlTransaction;

            if (timeout == 0)
                timeout = myConnect.CommandTimeout() * 10;

            try
            {
                using (SqlCommand command = new SqlCommand(sql, myConnect, sqlTransaction))
                {
                    // SqlCommand.CommandTimeout is in seconds. With the default rule, a connection
                    // value of 30 lets the statement run 300 seconds before it is cancelled and
                    // reported as a failure.
                    command.CommandTimeout = timeout;
                    // A SqlParameter can belong to only one command's collection at a time, so
                    // callers build a fresh array for each call instead of reusing parameter
                    // objects.
                    command.Parameters.AddRange(parameters);
                    command.ExecuteNonQuery();
                }
                // Reached only when ExecuteNonQuery returned without throwing. The affected-row
                // count is not used, so an update that matched no rows still returns true.
                lastException = null;
                return true;
            }
            catch (Exception ex)
            {
                lastException = ex;
                return false;
            }
        }
        /// <summary>
        /// Every value is sent as VarChar. A null argument is sent as an empty string, so the SQL
        /// compares against '' instead of the parameter being left without a value.
        /// </summary>
        private static SqlParameter VarCharParameter(string name, string value)
        {
            return new SqlParameter(name, SqlDbType.VarChar) { Value = value ?? string.Empty };
        }
        /// <summary>
        /// Brackets a column name and doubles any closing bracket, as T-SQL QUOTENAME does, so a
        /// year suffix stays inside one identifier: TOTDEB plus "1" gives [TOTDEB1], and a]b would
        /// give [a]]b].
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Must precede every other call. The fields are set first because
        /// CreateOrAlterStoreProcForReorg reaches the connection through folderDataBase. The
        /// functions are reinstalled on every Init, and the result is true whatever the function
        /// and index steps report.
        /// </summary>
        [PreserveSig]
        public bool Init(bool useLogFields, BrideVio folder)
        {
            this.useLogFields = useLogFields;
            this.folderDataBase = folder;

            // Read once here, so a later change to the folder's wbUser does not reach the log
            // fields written by this instance.
            this.zalrinexUser = ((SqlDatabase)folder.database).wbUser;
            // Update_AllAct_CommentExt and Update_OldDate call these functions by name, so they
            // fail when this step did not succeed.
            CreateOrAlterStoreProcForReorg();

            // CREATE INDEXES if no transactions
            if (folderTransaction == null)
                CreateSQLIndex();

            return true;
        }

        /// <summary>
        /// Creates the two ACT indexes through SQLTools.CheckAndCreateSqlIndex on the system
        /// connection without a transaction. Both are attempted even if the first fails, and the
        /// result is false if either one fails.
        /// </summary>
        public bool CreateSQLIndex()
        {
            bool retour = true;

            // Keyed on MATCHNO and including the columns that Update_OldDate groups, sums, filters
            // and writes besides MATCHNO.
            string sqlIndex = @"CREATE NONCLUSTERED INDEX[MATCHNO_IDXSQL] ON [dbo].[ACT]([MATCHNO])
                                    INCLUDE([DOCTYPE], [ACCOUNTGL], [ACCOUNTRP], [BOOKYEAR], [DATE], [AMOUNTEUR], [OLDDATE], [ISMATCHED], [WB_DELETED], [WB_RECNO])";

            if (!SQLTools.CheckAndCreateSqlIndex("ACT", "MATCHNO_IDXSQL", sqlIndex, folderSystemConnection, null))
                retour = false;

            // Keyed on DOCTYPE, with ACCOUNTGL, ACCOUNTRP and WB_DELETED included: the columns
            // that DOCTYPE filters such as the one in Update_AllAct_Accountgl read together.
            sqlIndex = @"CREATE NONCLUSTERED INDEX[DOCTYPE_IDXSQL] ON[dbo].[ACT]([DOCTYPE]) INCLUDE(ACCOUNTGL, ACCOUNTRP, WB_DELETED)";

            if (!SQLTools.CheckAndCreateSqlIndex("ACT", "DOCTYPE_IDXSQL", sqlIndex, folderSystemConnection, null))
                retour = false;

            return retour;
        }

        /// <summary>
        /// Installs four scalar functions with CREATE OR ALTER, so repeated calls replace them
        /// instead of failing. Each is sent as its own command because CREATE FUNCTION must be the
        /// only statement in its batch. They run on the system connection outside any transaction,
        /// and their results are not checked.
        /// </summary>
        public void CreateOrAlterStoreProcForReorg()
        {
            string sql = string.Empty;

            // Returns a FORMAT pattern made of an integer part picked by the two flags and a
            // decimal part for 0, 1 or 2 decimals. Any other count, NULL included, gives '0.000'.
            // E.g. (2, 0, 1) gives '############0.00' and (0, 1, 0) gives '#,##0'; a NULL flag
            // matches no WHEN and makes the result NULL.
            sql = @"CREATE OR ALTER FUNCTION [Reorg_PictureDevise]
                    (
	                    @nNbrDecimal as int,
	                    @lSepThousand as bit,
	                    @lTdbNumber as bit = 0
                    )
                    RETURNS VARCHAR(50)
                    AS
                    BEGIN
	                    DECLARE @decString as VARCHAR(10)
	                    DECLARE @partString as VARCHAR(40)

	                    set @decString = (
	                        CASE @nNbrDecimal
		                        WHEN 0 THEN '0'
		                        WHEN 1 THEN '0.0'
		                        WHEN 2 THEN '0.00'
		                        ELSE '0.000'
	                        END)

	                    set @partString = (
	                        CASE
		                        WHEN @lSepThousand = 1 AND @lTdbNumber = 1 THEN	'#,###,###,###,##'
		                        WHEN @lSepThousand = 1 AND @lTdbNumber = 0 THEN '#,##'
		                        WHEN @lSepThousand = 0 AND @lTdbNumber = 1 THEN '############'
		                        WHEN @lSepThousand = 0 AND @lTdbNumber = 0 THEN	'###'
	                        END)

	                    RETURN @partString+@decString
                    END;";
            // Goes through the connection overload with a null transaction, so the DDL is not part
            // of any transaction the folder has open.
            SqlExecuteNonQuery(sql, folderSystemConnection, null, 0);


            // Converts an amount between two currency codes using their rates. The same code
            // returns it unchanged, from 'EUR' multiplies by the target rate, to 'EUR' divides by
            // the source rate, and otherwise divides then multiplies. A zero source rate on a
            // dividing path leaves the result NULL. With @lAdjust = 1 it rounds to the target's
            // CURRENCY.DECNUM, or 0 decimals when none is found; e.g. ('EUR', 1, 'USD', 1.1, 100,
            // 1) with DECNUM 2 gives 110.00.
            sql = @"CREATE OR ALTER FUNCTION [Reorg_TransformMontant] 
                    (
	                    @FromDevise As VARCHAR(200),
	                    @nFromDevise As NUMERIC(12,5),
	                    @ToDevise AS VARCHAR(200), 
	                    @nToDevise As NUMERIC(12,5),
	                    @nMontant As NUMERIC(17,3),
	                    @lAdjust as bit = 0
                    )
                    RETURNS NUMERIC(17,3)
                    AS
                    BEGIN
	                    DECLARE @transformMontant As NUMERIC(17,3)
	                    DECLARE @transformDecimal AS INT

	                    IF TRIM(@FromDevise) = TRIM(@ToDevise)
	                    BEGIN
		                    set @transformMontant = @nMontant
	                    END
	                    ELSE IF TRIM(@FromDevise) = 'EUR'
	                    BEGIN
		                    set @transformMontant = @nMontant * @nToDevise
	                    END
	                    ELSE IF TRIM(@ToDevise) = 'EUR'
	                    BEGIN
		                    IF @nFromDevise <> 0
		                    BEGIN
			                    set @transformMontant = @nMontant / @nFromDevise
		                    END
	                    END
	                    ELSE IF @nFromDevise <> 0
	                    BEGIN
		                    set @transformMontant = ( @nMontant / @nFromDevise ) * @nToDevise
	                    END

	                    IF @lAdjust = 1
	                    BEGIN
		                    SELECT TOP 1 @transformDecimal = DECNUM FROM CURRENCY WHERE [IDIDX] = @ToDevise
		
		                    SET @transformMontant = ROUND(@transformMontant,ISNULL(@transformDecimal,0))
	                    END

	                    RETURN @transformMontant
                    END;";

            SqlExecuteNonQuery(sql, folderSystemConnection, null, 0);


            // Maps a year number to one character of '0'-'9' then 'A'-'Z': 0 gives '0', 9 gives
            // '9', 10 gives 'A' and 35 gives 'Z'. Blank input returns NULL, as does text that
            // converts to 0 or fails to convert, unless it begins with '0' (ASCII 48). 36 or more
            // falls past the end of the string and yields an empty string.
            sql = @"CREATE OR ALTER FUNCTION [REORG_VALYEAR]
                        (
	                        @year as VARCHAR(10)
                        )
                        RETURNS CHAR(1)
                        AS
                        BEGIN
	                        DECLARE @intYear as INT
	                        SET @intYear = ISNULL(TRY_CAST(@year as int),0)

	                        IF(TRIM(@year) = '')
		                        RETURN null

	                        IF @intYear = 0 AND ASCII(SUBSTRING(@year,1,1)) <> 48
		                        RETURN null


	                        RETURN SUBSTRING('0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ',@intYear+1,1)
	
                        END
                        ";

            // Update_OldDate uses this function to turn its two book-year numbers into the leading
            // character of MATCHNO values.
            SqlExecuteNonQuery(sql, folderSystemConnection, null, 0);

            // The three-part name requires the ObdalinClassicDB database on the same server.
            sql = @"CREATE OR ALTER FUNCTION [Reorg_GetItemValueInList] 
                    (
	                    @data As VARCHAR(200),
	                    @key As VARCHAR (20)
                    )
                    RETURNS varchar (max)
                    AS
                    BEGIN
                        RETURN ObdalinClassicDB.dbo.GetItemValueInList(@data, @key)
                    END";

            // The wrapper lets statements here call dbo.Reorg_GetItemValueInList, as
            // Update_AllAct_CommentExt does, without naming the other database themselves.
            SqlExecuteNonQuery(sql, folderSystemConnection, null, 0);

        }

        /// <summary>
        /// Runs the scripts GenericTools lists under "DB" on the data connection. The collected
        /// errors are discarded, so only the boolean result reaches the caller.
        /// </summary>
        [PreserveSig]
        public bool CheckSqlScripts()
        {
            List<ErrorMigration> errors = new List<ErrorMigration>();
            string[] sqlScriptNames = GenericTools.GetScriptsArray("DB");

            return GenericTools.CreateSqlScript(sqlScriptNames, this.folderConnection, ref errors);

        }

        /// <summary>
        /// Targets non-deleted, non-imported ACT rows whose JNLIDX starts with a DBK_nn journal id
        /// plus either year code and whose DBKTYPE differs from that journal's type 0-3. On those
        /// rows it copies the journal type, negates VATBASE and pads COMMENTEXT to 34 characters
        /// followed by '!'. It then stores in the Param record 'CorrectDbkType' whether any row
        /// changed. A fixed row no longer differs, so a second run does not negate its VATBASE
        /// again.
        /// </summary>
        [PreserveSig]
        public bool Update_DbkType(int bookyear, string bookyearCode1, string bookyearCode2)
        {
            int valuesUpdated = 0;
            try
            {
                // ExecuteScalar returns the @@ROWCOUNT selected after the UPDATE, i.e. the rows
                // changed; a COMMENTEXT of 'ABC' becomes 'ABC', 31 spaces and '!'. Any error here
                // is stored and returns false before the Param record is touched.
                valuesUpdated = (int)new SqlCommand($@"UPDATE ACT SET DBKTYPE = calc.DBKTYPE, 
			                    VATBASE = calc.VATBASE, 
			                    COMMENTEXT = calc.COMMENTEXT
                                {(SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser))}
                FROM
                (
	                SELECT ACT.WB_RECNO, DBK.DBKTYPE, ACT.VATBASE * -1 as VATBASE, LEFT(ACT.COMMENTEXT+SPACE(34),34)+'!' as COMMENTEXT
	                FROM ACT
	                RIGHT JOIN DBK_{bookyear.ToString("00")} as DBK 
		                ON isnull(dbk.WB_DELETED,0) = 0 
		                AND ACT.DBKCODE = DBK.DBKID 
		                AND DBK.DBKTYPE BETWEEN '0' AND '3'
	                WHERE ISNULL(ACT.WB_DELETED,0) = 0
	                AND ACT.WB_RECNO IS NOT NULL
	                AND ISNULL(ACT.ISIMPORTED,0) = 0
	                AND ACT.DBKTYPE <> DBK.DBKTYPE
	                AND ( ACT.JNLIDX LIKE DBK.DBKID+@bookyearCode1+'%'
	                OR ACT.JNLIDX LIKE DBK.DBKID+@bookyearCode2+'%' )
                ) AS calc
                WHERE ACT.WB_RECNO = CALC.WB_RECNO;
                SELECT @@ROWCOUNT", folderConnection, folderTransaction)
                {
                    // The year codes go in as parameters, while bookyear only shapes the table
                    // name through a "00" format, e.g. 5 gives DBK_05.
                    Parameters = { VarCharParameter("@bookyearCode1", bookyearCode1), VarCharParameter("@bookyearCode2", bookyearCode2) }
                }.ExecuteScalar();
            }
            catch (Exception ex)
            {
                lastException = ex;
                return false;
            }

            // The rest uses the folder's record API instead of SQL. A non-zero return from
            // GetTableHandle is treated as failure and returns false, even though the ACT update
            // has already run.
            int paramTableHandle = 0;
            int typedbk = 0;
            if (folderDataBase.GetTableHandle("Param", ref paramTableHandle) != 0)
                return false;
            // The key is the name left-padded with spaces to 25 characters, i.e. 11 spaces then
            // 'CorrectDbkType'. A typedbk still 0 after the seek is taken to mean no record exists
            // yet.
            folderDataBase.Seek(paramTableHandle, "CorrectDbkType".PadLeft(25, ' '), 25, 2, 2, ref typedbk);
            if (typedbk == 0)
            {
                // Creates the record and its key so the value written below has a row to land in.
                folderDataBase.AppendRecord(paramTableHandle);
                folderDataBase.SetString(paramTableHandle, "ID", "CorrectDbkType".PadLeft(25, ' '), 25);
            }
            // Overwritten on every run with '1' when this run changed at least one row and '0'
            // otherwise, so it reflects only the latest run.
            folderDataBase.SetString(paramTableHandle, "value", valuesUpdated == 0 ? "0" : "1", 1);
            // Flushes the Param table so the flag is written out before the method reports
            // success.
            folderDataBase.FlushFileBuffers(paramTableHandle);

            return true;
        }

        /// <summary>
        /// Fills a blank ACCOUNTRP on non-deleted rows of the year from a DOCTYPE 1 or 2 row with
        /// the same DBKCODE and DOCNUMBER in a DBK_nn journal of type 0-3. When a document has
        /// several such rows, UPDATE ... FROM takes one of them with no defined choice. A NULL
        /// ACCOUNTRP is not filled, because TRIM(NULL) = '' is not true.
        /// </summary>
        [PreserveSig]
        public bool Update_EmptyAccountrp(int bookyear, string bookyearCode)
        {
            string sql = $@"UPDATE ACT SET ACCOUNTRP = A.ACCOUNTRP {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                    FROM
                    (
                        SELECT DBKCODE, DOCNUMBER, ACCOUNTRP
                        FROM ACT
                        RIGHT JOIN DBK_{bookyear.ToString("00")} as DBK
                            ON isnull(dbk.WB_DELETED, 0) = 0
                            AND ACT.DBKCODE = DBK.DBKID
                            AND DBK.DBKTYPE BETWEEN '0' AND '3'
                        WHERE isnull(ACT.WB_DELETED, 0) = 0
                        AND DOCTYPE  IN('1', '2')
                        AND BOOKYEAR = @bookyearCode
                        AND ACT.WB_RECNO IS NOT NULL
                    ) as A
                    WHERE isnull(WB_DELETED,0) = 0
                    AND ACT.DBKCODE = A.DBKCODE
                    AND ACT.DOCNUMBER = A.DOCNUMBER
                    AND ACT.BOOKYEAR = @bookyearCode
                    AND TRIM(ACT.ACCOUNTRP) = ''";

            return SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@bookyearCode", bookyearCode) });
        }


        /// <summary>
        /// Recomputes VATBASE and VATTAX on the DOCTYPE 1 and 2 rows of each document of the year,
        /// grouped by DOCTYPE, DBKCODE and DOCNUMBER. VATBASE becomes the sum of the vatbase of the
        /// document's qualifying CALC rows, signed +1 for journal types 0 and 2 and -1 for 1 and 3.
        /// VATTAX becomes minus the sum of their amounts, with DOCTYPE 4 rows counting 0.
        /// Qualifying rows are non-deleted, in the same year, not DOCTYPE 5, and have a non-blank
        /// VATCODE that is not a six-character CODEVAT code whose TOVER is 0.
        /// </summary>
        [PreserveSig]
        public bool Update_Turnover(int bookyear, string bookyearCode, bool isBookYearInEuro, bool isFromImport)
        {
            // The tax sums AMOUNTEUR for a euro book year and AMOUNT otherwise; the chosen column
            // name is written straight into the SQL text.
            string valNDED = isBookYearInEuro ? "AMOUNTEUR" : "AMOUNT";

            // Example: one DOCTYPE 1 row in a type 1 journal with CALC rows of vatbase 100 and 50
            // and amounts 21 and 10.5 gives VATBASE -150 and VATTAX -31.5. A document without
            // qualifying rows gets 0 and 0. isFromImport true leaves imported rows out and false
            // keeps them, and only rows whose totals differ are written.
            string sql = $@"UPDATE ACT SET VATBASE = A.TotTurnover, VATTAX = A.tottax {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                    FROM 
                    (
                        SELECT ACT.DOCTYPE, ACT.DBKCODE, ACT.DOCNUMBER, 
                        ISNULL(SUM(CALC.vatbase * CASE DBK.DBKTYPE 
							                           WHEN 0 THEN 1 
							                           WHEN 1 THEN -1
							                           WHEN 2 THEN 1 
							                           WHEN 3 THEN -1 
							                           ELSE 0
					                        END ),0) as TotTurnover,
                        ISNULL(SUM(IIF(CALC.DOCTYPE = '4',0,
                            IIF(DBK.DBKTYPE IN ('0','1','2','3'),- CALC.{valNDED},0))),0) as tottax
                        FROM ACT 
                        RIGHT JOIN DBK_{bookyear.ToString("00")} as DBK 
	                        ON isnull(dbk.WB_DELETED,0) = 0 
	                        AND ACT.DBKCODE = DBK.DBKID 
	                        AND DBK.DBKTYPE BETWEEN '0' AND '3'
                        LEFT JOIN ACT as CALC 
	                        ON ACT.DBKCODE = CALC.DBKCODE 
	                        AND ACT.DOCNUMBER = CALC.DOCNUMBER 
	                        AND ISNULL(CALC.WB_DELETED,0) = 0
	                        AND CALC.BOOKYEAR = @bookyearCode 
	                        AND CALC.DOCTYPE <> '5'
	                        AND CALC.VATCODE <> '' 
	                        AND CALC.VATCODE NOT IN (SELECT CODE from CODEVAT WHERE LEN(TRIM(CODE)) = 6 AND isnull(TOVER,0) = 0)
                        WHERE ISNULL(ACT.WB_DELETED,0) = 0 
                        AND NOT ( {(isFromImport ? "1" : "0")} = 1 AND ISNULL(ACT.ISIMPORTED,0) = 1 )
                        AND ACT.DOCTYPE  IN ('1','2')
                        AND ACT.BOOKYEAR = @bookyearCode 
                        AND ACT.WB_RECNO IS NOT NULL
                        GROUP BY ACT.DOCTYPE, ACT.DBKCODE, ACT.DOCNUMBER
                    ) as A
                    WHERE isnull(ACT.WB_DELETED,0) = 0
                    AND ACT.DBKCODE = A.DBKCODE
                    AND ACT.DOCTYPE = A.DOCTYPE
                    AND ACT.DOCNUMBER = A.DOCNUMBER
                    AND ACT.BOOKYEAR = @bookyearCode
                    AND (ACT.VATBASE <> A.TotTurnover
                    OR ACT.VATTAX <> A.tottax)";


            return SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@bookyearCode", bookyearCode) });

        }

        /// <summary>
        /// Rebuilds the ISDOC flag of a year from a folder of scanned files. An empty path or a
        /// single backslash changes nothing and returns true. Otherwise ISDOC is cleared on the
        /// year's ACT rows, and on ANT rows when majAna is set. For an existing path, files whose
        /// names yield a prefix through ExtractIdxFromFile set ISDOC back to 1 on non-deleted rows
        /// whose JNLIDX starts with one of those prefixes.
        /// </summary>
        [PreserveSig]
        public bool Update_AllAct_IsDoc(string bookYearScanDoc, string pathDctYear, bool majAna)
        {
            if (!string.IsNullOrEmpty(pathDctYear) && !pathDctYear.Equals("\\"))
            {
                string sql = $@"UPDATE ACT SET ISDOC = 0 {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)} 
                         WHERE ISNULL(ISDOC,0) = 1 AND ISNULL(WB_DELETED,0) = 0 AND BOOKYEAR = @bookYearScanDoc";

                // Each statement stops the method on failure, so a failed clear leaves the setting
                // step unrun and a failed setting step leaves the year cleared.
                if (!SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@bookYearScanDoc", bookYearScanDoc) }))
                    return false;
                if (majAna)
                {
                    sql = $@"UPDATE ANT SET ISDOC = 0 {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)} 
                         WHERE ISNULL(ISDOC,0) = 1 AND ISNULL(WB_DELETED,0) = 0 AND BOOKYEAR = @bookYearScanDoc";

                    if (!SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@bookYearScanDoc", bookYearScanDoc) }))
                        return false;
                }

                // This exact value asks for the clearing only: no directory is read.
                if (!(pathDctYear.Equals("UPDATEISDOCTOFALSE")))
                {
                    if ((File.Exists(pathDctYear) || Directory.Exists(pathDctYear)))
                    {
                        DirectoryInfo source = new DirectoryInfo(pathDctYear);
                        // Only the immediate subdirectories are read, and each one's name serves
                        // as the dbkCode part of the prefix.
                        DirectoryInfo[] sourcesSubDir = source.GetDirectories();
                        List<string> idxToUpdate = new List<string>();
                        foreach (DirectoryInfo sourceItem in sourcesSubDir)
                        {
                            // Names longer than six characters after trimming are skipped, since
                            // the prefix reserves six characters for them.
                            if (sourceItem.Name.TrimEnd().Length < 7)
                            {
                                // Only files directly inside the subdirectory whose names start
                                // with its trimmed name are considered.
                                foreach (var fileItem in sourceItem.GetFiles(sourceItem.Name.TrimEnd() + "*", SearchOption.TopDirectoryOnly))
                                {
                                    string idx = ExtractIdxFromFile(fileItem, sourceItem.Name, bookYearScanDoc);
                                    // Null results are dropped, and duplicates are kept once,
                                    // compared with ordinal case-sensitive string equality.
                                    if (!string.IsNullOrEmpty(idx) && !idxToUpdate.Contains(idx))
                                    {
                                        idxToUpdate.Add(idx);
                                    }
                                }
                            }
                        }
                        // When no file yields a prefix, the flags stay cleared and the method
                        // returns true.
                        if (idxToUpdate.Count > 0)
                        {
                            // Builds the filter as OR-ed LIKE terms, e.g. prefixes A and B give
                            // "JNLIDX LIKE 'A%' OR JNLIDX LIKE 'B%'". Single quotes are doubled
                            // because the prefixes are written into the SQL text, not bound.
                            var sb = new StringBuilder();
                            bool isFirst = true;
                            foreach (string idx in idxToUpdate)
                            {
                                if (isFirst)
                                {
                                    isFirst = false;
                                }
                                else
                                {
                                    sb.Append(" OR ");
                                }
                                sb.Append($"JNLIDX LIKE '{idx.Replace("'", "''")}%'");
                            }

                            // No BOOKYEAR test here: the year is narrowed only through the year
                            // code carried inside each prefix.
                            sql = $@"UPDATE ACT SET ISDOC = 1 {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                                 WHERE ISNULL(WB_DELETED,0) = 0 AND({sb.ToString()})";

                            if (!SqlExecuteNonQuery(sql, folderDataBase, 0))
                                return false;

                            // With majAna set, the same filter is applied to ANT, and only after
                            // the ACT update succeeded.
                            if (majAna)
                            {
                                sql = $@"UPDATE ANT SET ISDOC = 1 {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                                 WHERE ISNULL(WB_DELETED,0) = 0 AND({sb.ToString()})";

                                if (!SqlExecuteNonQuery(sql, folderDataBase, 0))
                                    return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Sets MEMOTYPE '1' on the first row (lowest WB_RECNO) of each document that has a
        /// non-deleted MEMO entry, when that row's memotype is neither '1' nor '2'. The MEMO key is
        /// read by position: character 6 is the book year, 7-12 the DBKCODE and 13-20 the document
        /// number. A key starting 'TRANS' matches any period of the document, and other keys match
        /// only period '99' rows. The document key, LEFT(DBKCODE,6) + BOOKYEAR + earliest PERIOD +
        /// the number right-aligned in 8, is compared with the first 17 characters of JNLIDX.
        /// </summary>
        [PreserveSig]
        public bool Update_AllAct_Memotype()
        {
            string sql = @"UPDATE ACT SET MEMOTYPE = '1' " + SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser) + @" 
                            WHERE ISNULL(WB_DELETED,0) = 0
                            AND (ACT.MEMOTYPE NOT IN ('1','2') OR ACT.MEMOTYPE = '') 
                            AND WB_RECNO IN 
                            ( SELECT MIN(WB_RECNO) 
                              FROM ACT 
                              WHERE SUBSTRING(JNLIDX,1,17) IN 
                              ( SELECT LEFT(ACT.DBKCODE,6)+ACT.BOOKYEAR+MIN(ACT.PERIOD)+RIGHT(STR(ACT.DOCNUMBER),8)
                                FROM ACT 
                                JOIN ( SELECT KEYMEMO ,SUBSTRING(KEYMEMO,13,8) as NUMDOC, SUBSTRING(KEYMEMO,7,6) as DBKCODE, SUBSTRING(KEYMEMO,6,1) as BOOKYEAR
                                       FROM MEMO
                                       WHERE ISNULL(WB_DELETED,0) = 0 ) as MKEY 
                                ON ACT.DBKCODE = MKEY.DBKCODE AND ACT.BOOKYEAR = MKEY.BOOKYEAR AND ACT.DOCNUMBER = MKEY.NUMDOC
                                WHERE ISNULL(ACT.WB_DELETED,0) = 0 
                                AND ( SUBSTRING(MKEY.keymemo,1,5) = 'TRANS' OR ( SUBSTRING(MKEY.keymemo,1,5) <> 'TRANS' AND ACT.PERIOD = '99' )
                                )
                                GROUP BY ACT.DBKCODE,ACT.BOOKYEAR,ACT.DOCNUMBER
                             )
                             GROUP BY SUBSTRING(JNLIDX,1,17)
                            )";

            if (!SqlExecuteNonQuery(sql, folderDataBase, 0))
                return false;

            return true;
        }

        /// <summary>
        /// Makes two passes over non-deleted rows with a non-blank CURRCODE. The first takes rows
        /// whose COMMENTEXT holds a VATNDED item containing '#' and whose currency exists in
        /// CURRENCY. On those, CURRAMOUNT and CUREURBASE become AMOUNTEUR and VATBASE converted
        /// from EUR at CURRATE and rounded by Reorg_TransformMontant. COMMENTEXT becomes 'VATNDED='
        /// plus the item up to and including its first '#', plus the converted number before '#',
        /// formatted with Reorg_PictureDevise(DECNUM, 0, 1). The second pass recomputes only the
        /// two amounts on VATSHOW rows.
        /// </summary>
        [PreserveSig]
        public bool Update_AllAct_CommentExt()
        {
            // Example: if the item reads '12.500#X', CURRATE 2 and DECNUM 2 give value 12.500,
            // converted 25.00 and pattern '############0.00', so COMMENTEXT becomes
            // 'VATNDED=12.500#25.00' and any other text in it is dropped. A part before '#' that
            // is not numeric makes CONVERT raise an error, and the method returns false.
            string sql = @"UPDATE ACT SET COMMENTEXT = COMMENTEXT_NEW, 
                                    CURRAMOUNT = CURRAMOUNT_CALC, 
                                    CUREURBASE = CUREURBASE_CALC " + SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser) + @"
                    FROM
                    (
                        SELECT WB_RECNO,
                        dbo.Reorg_TransformMontant('EUR',1,CURRCODE,CURRATE,AMOUNTEUR,1) as CURRAMOUNT_CALC,
                        dbo.Reorg_TransformMontant('EUR',1,CURRCODE,CURRATE,VATBASE,1) as CUREURBASE_CALC,
	                    'VATNDED='+SUBSTRING(VATNDEDTEXT,1,CHARINDEX('#',VATNDEDTEXT))+FORMAT(dbo.Reorg_TransformMontant('EUR',1,CURRCODE,CURRATE,VATNDEDVALUE,1),dbo.[Reorg_PictureDevise](DECNUM,0,1)) as COMMENTEXT_NEW
                        FROM
                        (
                            SELECT ACT.WB_RECNO,CURRCODE,CURRATE,AMOUNTEUR,VATBASE,COMMENTEXT,Curr.DECNUM,
                                    dbo.[Reorg_GetItemValueInList](COMMENTEXT,'VATNDED') as VATNDEDTEXT,
                                    CONVERT(NUMERIC(17,3), SUBSTRING(dbo.[Reorg_GetItemValueInList](COMMENTEXT,'VATNDED'),1,CHARINDEX('#',dbo.[Reorg_GetItemValueInList](COMMENTEXT,'VATNDED'))-1)) as VATNDEDVALUE
                            FROM ACT
                            JOIN (SELECT DISTINCT CURRENCYID,DECNUM 
                                    FROM CURRENCY 
                                    WHERE isnull(WB_DELETED,0) = 0 ) as Curr 
                                ON ACT.CURRCODE = Curr.CURRENCYID 
                            WHERE ISNULL(ACT.WB_DELETED,0) = 0
                            AND COMMENTEXT LIKE '%VATNDED%'
                            AND CHARINDEX('#',dbo.[Reorg_GetItemValueInList](COMMENTEXT,'VATNDED')) > 0
                            AND TRIM(CURRCODE) <> ''
                        ) as TMP_SELECT
                    ) as ACTUPDATE
                    WHERE ACT.WB_RECNO = ACTUPDATE.WB_RECNO 
                    AND (COMMENTEXT != COMMENTEXT_NEW 
                    OR CURRAMOUNT != CURRAMOUNT_CALC 
                    OR CUREURBASE != CUREURBASE_CALC)";

            // The method stops here when the first pass fails, leaving the VATSHOW rows unchanged.
            if (!SqlExecuteNonQuery(sql, folderDataBase, 0))
                return false;

            // VATSHOW rows keep their COMMENTEXT, and only rows whose recomputed amounts differ
            // are written. Unlike the first pass, the currency need not exist in CURRENCY, in
            // which case rounding uses 0 decimals.
            sql = @"UPDATE ACT SET CURRAMOUNT = CURRAMOUNT_CALC, 
                                    CUREURBASE = CUREURBASE_CALC " + SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser) + @"
                    FROM
                    (
                        SELECT WB_RECNO,
	                           dbo.Reorg_TransformMontant('EUR',1,CURRCODE,CURRATE,AMOUNTEUR,1) as CURRAMOUNT_CALC,
	                           dbo.Reorg_TransformMontant('EUR',1,CURRCODE,CURRATE,VATBASE,1) as CUREURBASE_CALC
                        FROM ACT 
                        WHERE ISNULL(WB_DELETED,0) = 0
                        AND TRIM(CURRCODE) <> ''
                        AND COMMENTEXT LIKE '%VATSHOW%'
                    )as ACTUPDATE
                    WHERE ACT.WB_RECNO = ACTUPDATE.WB_RECNO 
                    AND (CURRAMOUNT != CURRAMOUNT_CALC 
                    OR CUREURBASE != CUREURBASE_CALC)";

            return SqlExecuteNonQuery(sql, folderDataBase, 0);

        }

        /// <summary>
        /// Clears ISMATCHED on non-deleted rows whose MATCHNO is empty; a NULL MATCHNO does not
        /// satisfy = '' and is left alone.
        /// </summary>
        [PreserveSig]
        public bool Update_AllAct_IsMatched()
        {
            string sql = @"UPDATE ACT SET ISMATCHED = 0 " + SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser) + @" 
                         WHERE ISNULL(ISMATCHED,0) = 1 
                         AND MATCHNO = '' 
                         AND ISNULL(WB_DELETED,0) = 0";
            return SqlExecuteNonQuery(sql, folderDataBase, 0);

        }

        /// <summary>
        /// Sets ACCOUNTGL on non-deleted DOCTYPE 1 and 2 rows to the CENTRAL account of the CSF row
        /// with the same TYPE and NUMBER. It acts where ACCOUNTGL is blank or equals the PARAM_VIEW
        /// value stored under 'CODA_WAITIMPUT'. When that parameter is missing, the variable stays
        /// NULL and only blank accounts are filled. The VARCHAR(8) variable cuts a longer value to
        /// 8 characters.
        /// </summary>
        [PreserveSig]
        public bool Update_AllAct_Accountgl()
        {
            string sql = @"DECLARE @CodaWaitInput VARCHAR(8)
                            SELECT @CodaWaitInput = TRIM(ISNULL(VALUE,'')) FROM [PARAM_VIEW] WHERE IDIDX = 'CODA_WAITIMPUT' AND ISNULL(WB_DELETED,0) = 0

                            UPDATE ACT SET ACCOUNTGL = T.NEW_ACCOUNTGL " + SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser) + @"
                            FROM (
	                            SELECT ACT.WB_RECNO, CSF.CENTRAL as NEW_ACCOUNTGL
	                            FROM ACT 
	                            JOIN CSF 
		                            ON CSF.TYPE = ACT.DOCTYPE AND CSF.NUMBER = ACT.ACCOUNTRP AND ISNULL(CSF.WB_DELETED,0) = 0
	                            WHERE ISNULL(ACT.WB_DELETED,0) = 0
	                            AND DOCTYPE IN ('1','2')
	                            AND (TRIM(ACCOUNTGL) = '' 
		                            OR TRIM(ACCOUNTGL) 	= @CodaWaitInput) 
	                            ) as T
                            WHERE ACT.WB_RECNO = T.WB_RECNO AND ACT.ACCOUNTGL != T.NEW_ACCOUNTGL";

            return SqlExecuteNonQuery(sql, folderDataBase, 0);

        }

        /// <summary>
        /// Works per document, keyed by 17 characters: DBKCODE, BOOKYEAR, PERIOD and the number
        /// right-aligned in 8. Where any row lacks MEMOTYPE, DBKTYPE or DATEDOC, it copies from the
        /// document's lowest-WB_RECNO row that has both DBKTYPE and DATEDOC. DATEDOC goes only into
        /// rows where it is NULL and DBKTYPE into all rows. MEMOTYPE becomes '' when no MEMO key
        /// starts with 'TRANS' + BOOKYEAR + DBKCODE + DOCNUMBER, otherwise the source row's
        /// MEMOTYPE, or '1' when that is blank. Documents with no such source row are left as they
        /// are.
        /// </summary>
        [PreserveSig]
        public bool Update_AllAct_Check_Dbktype_Docdate_Memotype()
        {
            string sql = @"UPDATE ACT SET DATEDOC = IIF(ACT.DATEDOC is null, docvalue.DATEDOC, ACT.DATEDOC), 
			                               DBKTYPE = docvalue.DBKTYPE,
			                               MEMOTYPE = docvalue.memotype
                                           " + SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser) + @" 
                            FROM
                            (
	                            SELECT dbkcode+bookyear+period+RIGHT(STR(docnumber),8) as [key],DATEDOC,DBKTYPE,IIF(MEMO.WB_RECNO is null,'',IIF(ACT.MEMOTYPE = '','1',ACT.MEMOTYPE)) as memotype
	                            FROM ACT
	                            LEFT JOIN MEMO ON MEMO.KEYIDX LIKE 'TRANS'+BOOKYEAR+DBKCODE+DOCNUMBER+'%'
	                            WHERE
	                            ACT.WB_RECNO IN 
                                (
	                                SELECT MIN(wb_recno) as wb_recno
	                                FROM ACT
	                                WHERE ISNULL(wb_deleted,0) = 0 AND dbktype <> '' AND datedoc is not null
	                                AND SUBSTRING(JNLIDX,1,17) IN 
	                                (
		                                SELECT DISTINCT dbkcode+bookyear+period+RIGHT(STR(docnumber),8)
		                                FROM ACT 
		                                WHERE ISNULL(wb_deleted,0) = 0 
		                                AND 
		                                (
			                                TRIM(memotype) = ''
			                                OR TRIM(dbktype) = ''
			                                OR datedoc is null
		                                )
	                                ) 
	                                GROUP BY bookyear,dbkcode,period,docnumber
	                            ) 
                            ) as docvalue
                            WHERE SUBSTRING(JNLIDX,1,17) = docvalue.[key]
                            AND ISNULL(wb_deleted,0) = 0 
                            AND (
	                            ACT.DATEDOC is null 
	                            OR ACT.DBKTYPE != docvalue.DBKTYPE
	                            OR ACT.MEMOTYPE != docvalue.memotype
	                            )";
            // Only rows that differ are written. A NULL MEMOTYPE or DBKTYPE on a target row fails
            // the != tests and is changed only when its DATEDOC is NULL.
            return SqlExecuteNonQuery(sql, folderDataBase, 0);

        }

        /// <summary>
        /// Sets OPCODE 'MAIN' on rows of the REOPEN journal, deleted ones included, since no
        /// WB_DELETED test is made. A NULL OPCODE fails &lt;&gt; 'MAIN' and stays NULL.
        /// </summary>
        [PreserveSig]
        public bool Update_AllAct_Reopen_Opcode()
        {
            string sql = @"UPDATE ACT SET OPCODE = 'MAIN' " + SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser) + @"
                            WHERE DBKCODE = 'REOPEN' 
                            AND opcode <> 'MAIN'";

            return SqlExecuteNonQuery(sql, folderDataBase, 0);
        }

        /// <summary>
        /// Recomputes MEMOTYPE of non-deleted CSF rows of TYPE 1 and 2. It becomes '' when no
        /// non-deleted MEMO key matches 'CUST ' (type 1) or 'SUPP ' (type 2) followed by NUMBER,
        /// otherwise the current value, or '1' when blank. E.g. a type 1 row numbered 1001, with a
        /// 'CUST 1001' memo and a blank MEMOTYPE, gets '1'.
        /// </summary>
        public bool Update_AllAct_Csf_Memotype()
        {
            string sql = @"UPDATE CSF SET MEMOTYPE = MEMOTYPE_CALC " + SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser) + @"
                            FROM
                            (
	                            SELECT CSF.WB_RECNO,iif(MEMO.KEYIDX is null,'',IIF(CSF.MEMOTYPE = '','1',CSF.MEMOTYPE)) as MEMOTYPE_CALC
	                            FROM CSF 
	                            LEFT JOIN 
		                            (SELECT KEYIDX 
		                             FROM MEMO 
		                             WHERE isnull(MEMO.WB_DELETED,0) = 0 
		                             AND (KEYIDX LIKE 'CUST %' OR KEYIDX LIKE 'SUPP %')) as MEMO 
		                             ON MEMO.KEYIDX LIKE IIF(CSF.TYPE = 1,'CUST','SUPP')+' '+CSF.NUMBER
	                            WHERE isnull(CSF.WB_DELETED,0) = 0
	                            AND TYPE IN (1,2)
                            ) as CSFMEMO
                            WHERE CSFMEMO.WB_RECNO = CSF.WB_RECNO AND MEMOTYPE != MEMOTYPE_CALC";

            return SqlExecuteNonQuery(sql, folderDataBase, 0);
        }

        /// <summary>
        /// Same rule for ACF rows of TYPE 3 matched against MEMO keys 'ACCT ' + NUMBER; this
        /// statement adds no log fields.
        /// </summary>
        [PreserveSig]
        public bool Update_AllAct_Acf_Memotype()
        {
            string sql = @"UPDATE ACF SET MEMOTYPE = MEMOTYPE_CALC
                            FROM
                            (
	                            SELECT ACF.WB_RECNO,iif(MEMO.KEYIDX is null,'',IIF(ACF.MEMOTYPE = '','1',ACF.MEMOTYPE)) as MEMOTYPE_CALC
	                            FROM ACF 
	                            LEFT JOIN 
		                            (SELECT KEYIDX 
		                             FROM MEMO 
		                             WHERE isnull(MEMO.WB_DELETED,0) = 0 
		                             AND KEYIDX LIKE 'ACCT %') as MEMO 
		                             ON MEMO.KEYIDX LIKE 'ACCT '+ACF.NUMBER
	                            WHERE isnull(ACF.WB_DELETED,0) = 0
	                            AND TYPE = 3
                            ) as ACFMEMO
                            WHERE ACFMEMO.WB_RECNO = ACF.WB_RECNO AND MEMOTYPE != MEMOTYPE_CALC";

            return SqlExecuteNonQuery(sql, folderDataBase, 0);
        }

        /// <summary>
        /// Builds the JNLIDX prefix from a file name. The name must be longer than the folder name
        /// plus 5 and split on '_' into at least three parts, the first of at most six characters;
        /// otherwise the result is null. The result is dbkCode left-aligned in 6, then the book
        /// year, then the second part, then the third right-aligned in 8. E.g. folder 'VEN', year
        /// '5' and file 'VEN_01_123_a.pdf' give 'VEN   501     123'. F1 has no effect on a string,
        /// and longer parts are not truncated.
        /// </summary>
        private string ExtractIdxFromFile(FileInfo file, string dbkCode, string bookyear)
        {
            int dbkCodeLength = dbkCode.Length;
            if (file.Name.Length > (dbkCodeLength + 5))
            {
                string[] fileParts = file.Name.Split('_', StringSplitOptions.RemoveEmptyEntries);
                if (fileParts.Length > 2 && fileParts[0].Length <= 6)
                {
                    return $"{dbkCode,-6}{bookyear}{fileParts[1]}{fileParts[2],8:F1}";
                }
            }
            return null;
        }

        /// <summary>
        /// Sends one batch, with up to three parts, for the two book years given as text numbers.
        /// Both become one-character codes through REORG_VALYEAR. Match groups are rows sharing
        /// DOCTYPE + MATCHNO + (ACCOUNTGL plus two spaces for DOCTYPE 3, ACCOUNTRP otherwise) whose
        /// MATCHNO starts with either code. Text that SQL cannot convert to an integer makes the
        /// batch fail, while an empty string converts to 0.
        /// </summary>
        [PreserveSig]
        public bool Update_OldDate(bool updNoMatch, bool checkIsMatched, string bookyear1, string bookyear2)
        {
            StringBuilder sql = new StringBuilder();
            // Example: bookyear1 '12' gives @BY1 12 and code 'C', so the groups handled for that
            // year are those whose MATCHNO starts with 'C'.
            sql.Append($@"
            DECLARE @updNoMatch as bit
            SET @updNoMatch = {(updNoMatch ? "1" : "0")} 
            DECLARE @BY1 AS INTEGER
            SET @BY1 = @bookyear1
            DECLARE @BY2 AS INTEGER
            SET @BY2 = @bookyear2

            DECLARE @valYearBY1 as CHAR(1)
            SET @valYearBY1 = dbo.REORG_VALYEAR(TRIM(STR(@BY1)))
            DECLARE @valYearBY2 as CHAR(1)
            SET @valYearBY2 = dbo.REORG_VALYEAR(TRIM(STR(@BY2)))
            ");
            // Always present: every row of a group gets the group's earliest DATE as OLDDATE, e.g.
            // rows dated d1 and d2 with d1 earlier both get d1. Rows with a NULL DATE are left out
            // of the minimum but still receive it.
            sql.Append(
                 $@"
	        UPDATE ACT SET OLDDATE = V.minOldDate {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
	        FROM
	        (
		        SELECT doctype + matchno + iif(doctype = '3',accountgl + space(2), accountrp) as [key], MIN(DATE) as minOldDate
		        FROM ACT 
		        WHERE isnull(wb_deleted,0) = 0 
		        AND DOCTYPE between 1 and 3 
		        AND matchno <> '' 
		        AND (matchno LIKE @valYearBY1+'%' OR MATCHNO like @valYearBY2+'%')
		        AND DATE is not null
		        GROUP BY doctype + matchno + iif(doctype = '3',accountgl + space(2), accountrp)
	        ) as V
	        WHERE isnull(wb_deleted,0) = 0 
	        AND matchno <> ''
	        AND doctype + matchno + iif(doctype = '3',accountgl + space(2), accountrp) = V.[key]
	        AND (OLDDATE is null
            OR OLDDATE != minOldDate);");

            if (checkIsMatched)
            {
                // ISMATCHED becomes 1 when the group's AMOUNTEUR sum is exactly 0 and 0 otherwise,
                // e.g. +100 and -100 give 1, while +100 and -60 give 0. Only rows whose flag
                // differs are written.
                sql.Append(
                     $@"UPDATE ACT SET ISMATCHED = IIF(V.sumAmounteur = 0, 1,0) {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
	            FROM
	            (
		            SELECT doctype + matchno + iif(doctype = '3',accountgl + space(2), accountrp) as [key],  SUM(amounteur) as sumAmounteur
		            FROM ACT 
		            WHERE isnull(wb_deleted,0) = 0 
		            AND DOCTYPE between 1 and 3 
		            AND matchno <> '' 
		            AND (matchno LIKE @valYearBY1+'%' OR MATCHNO like @valYearBY2+'%')
		            GROUP BY doctype + matchno + iif(doctype = '3',accountgl + space(2), accountrp)
	            ) as V
	            WHERE isnull(wb_deleted,0) = 0 
	            AND matchno <> ''
	            AND doctype + matchno + iif(doctype = '3',accountgl + space(2), accountrp) = V.[key]
	            AND ISMATCHED <> IIF(V.sumAmounteur = 0, 1 ,0 );
                ");
            }

            if (updNoMatch)
            {
                // Writes the same block twice, with @BY1 and @valYearBY1, then @BY2 and
                // @valYearBY2, in place of the year number.
                for (int bookyear = 1; bookyear <= 2; bookyear++)
                {
                    // Runs only when PARAM 'BOOKYEAR<n>.STATUS' is 'OPEN' for that year. It sets
                    // 'BOOKYEAR<n>.MATCHNUMBER' to the year code plus the next seven-digit number
                    // after the highest MATCHNO of DOCTYPE 1-3 rows with that BOOKYEAR. E.g.
                    // highest 'C0000042' gives 'C0000043', and no rows gives the code plus
                    // '0000001'.
                    sql.Append(
                        $@"
                        IF (SELECT VALUE FROM [PARAM] WHERE isnull(WB_DELETED,0) = 0 AND ID = 'BOOKYEAR'+TRIM(STR(@BY{bookyear}))+'.STATUS') = 'OPEN'
                        BEGIN
                            UPDATE [PARAM] SET [VALUE] = @valYearBY{bookyear} + V.newParamMatch
	                        FROM 
	                        (
		                        SELECT RIGHT('0000000' + TRIM(STR((ISNULL(TRY_CONVERT(INTEGER,RIGHT(isnull(MAX(matchno),0),7)),0) + 1))),7) as newParamMatch
		                        FROM ACT
		                        WHERE isnull(wb_deleted,0) = 0 
		                        AND DOCTYPE between 1 and 3
		                        AND BOOKYEAR = @valYearBY{bookyear}
	                        ) as V
	                        WHERE ISNULL(wb_deleted,0) = 0
	                        AND ID = 'BOOKYEAR'+TRIM(STR(@BY{bookyear}))+'.MATCHNUMBER'
	                        AND [VALUE] != @valYearBY{bookyear} + V.newParamMatch
                        END
            
                    ");
                }
            }
            // All parts share the two bound year parameters and read the variables declared at the
            // top, so they must stay in this single batch.
            return SqlExecuteNonQuery(sql.ToString(), folderDataBase, new[] { VarCharParameter("@bookyear1", bookyear1), VarCharParameter("@bookyear2", bookyear2) });
        }

        /// <summary>
        /// Recomputes the four total columns of the CSF row with this TYPE and NUMBER, naming them
        /// from yearAcfCsf, e.g. '1' gives [TOTDEB1]. The source is the non-deleted ACT rows of
        /// YearACT sharing its DOCTYPE and ACCOUNTRP. The LEFT JOIN gives zero totals when there
        /// are none. soccur picks the amount column through GetSum_Calc_soldes_ACT, and nothing is
        /// written when all four totals already agree.
        /// </summary>
        [PreserveSig]
        public bool Calc_soldes_ACT_for_CSF(string type, string number, string YearACT, string yearAcfCsf, string cpt, string soccur)
        {
            string totDeb = QuoteName("TOTDEB" + yearAcfCsf);
            string totCre = QuoteName("TOTCRE" + yearAcfCsf);
            string totDebTmp = QuoteName("TOTDEBTMP" + yearAcfCsf);
            string totCreTmp = QuoteName("TOTCRETMP" + yearAcfCsf);
            string sql = $@"UPDATE CSF 
                            SET {totDeb} = ISNULL(Act_Deb,0), 
                                {totCre} = ISNULL(Act_Cre,0), 
                                {totDebTmp} = ISNULL(Act_DebTmp,0), 
                                {totCreTmp} = ISNULL(Act_CreTmp,0)
                                {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                            FROM CSF
                            LEFT JOIN 
                            (
                                SELECT ACCOUNTRP, DOCTYPE,
                                {GetSum_Calc_soldes_ACT(soccur)} 
                                FROM ACT 
                                WHERE ISNULL(WB_DELETED,0) = 0 
                                AND BOOKYEAR = @yearAct
                                GROUP BY ACCOUNTRP, DOCTYPE
                            ) as SUMACT ON SUMACT.DOCTYPE = CSF.TYPE AND ACCOUNTRP = CSF.NUMBER 
                            WHERE CSF.[TYPE] = @type
                            AND CSF.NUMBER = @number
                            AND (
                                {totDeb} != ISNULL(Act_Deb,0) 
                                OR {totCre} != ISNULL(Act_Cre,0) 
                                OR {totDebTmp} != ISNULL(Act_DebTmp,0) 
                                OR {totCreTmp} != ISNULL(Act_CreTmp,0)
                                )";

            if (!SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@yearAct", YearACT), VarCharParameter("@type", type), VarCharParameter("@number", number) }))
                return false;

            return true;
        }

        [PreserveSig]
        public bool Calc_soldes_ACT_for_ACF(string number, string YearACT, string yearAcfCsf, string cpt, string soccur, string currency)
        {
            string totDeb = QuoteName("TOTDEB" + yearAcfCsf);
            string totCre = QuoteName("TOTCRE" + yearAcfCsf);
            string totDebTmp = QuoteName("TOTDEBTMP" + yearAcfCsf);
            string totCreTmp = QuoteName("TOTCRETMP" + yearAcfCsf);
            string totCur = QuoteName("TOTCUR" + yearAcfCsf);
            string sql = $@"UPDATE ACF 
                            SET {totDeb} = ISNULL(Act_Deb,0), 
                                {totCre} = ISNULL(Act_Cre,0), 
                                {totDebTmp} = ISNULL(Act_DebTmp,0), 
                                {totCreTmp} = ISNULL(Act_CreTmp,0),
                                {totCur} = ISNULL(totCurrency,0)
                                {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                            FROM ACF
                            LEFT JOIN 
                            (                            
                                SELECT ACCOUNTGL,
                                {GetSum_Calc_soldes_ACT(soccur, "@currency")} 
                                FROM ACT 
                                WHERE ISNULL(WB_DELETED,0) = 0 
                                AND BOOKYEAR = @yearAct
                                GROUP BY ACCOUNTGL
                            ) as SUMACT ON SUMACT.ACCOUNTGL = ACF.NUMBER
                            WHERE ACF.NUMBER = @number
                            AND (
                                {totDeb} != ISNULL(Act_Deb,0) 
                                OR {totCre} != ISNULL(Act_Cre,0) 
                                OR {totDebTmp} != ISNULL(Act_DebTmp,0) 
                                OR {totCreTmp} != ISNULL(Act_CreTmp,0)
                                OR {totCur} != ISNULL(totCurrency,0)
                                )";

            if (!SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@yearAct", YearACT), VarCharParameter("@number", number), VarCharParameter("@currency", currency) }))
                return false;

            // A flag that is already 1 stays 1. ISINBY1 becomes 1 when any year-1 total is
            // non-zero. ISINBY2 does likewise for year 2, or when the number does not start with 6
            // or 7 and TOTDEB1 - TOTCRE1 is non-zero. E.g. '400000' with TOTDEB1 500, TOTCRE1 200
            // and no year-2 totals gets ISINBY2 1, while '600000' gets 0.
            sql = $@"UPDATE ACF 
                     SET ISINBY1 = iif(ISINBY1 = 1, 1, 
                                       iif(TOTDEB1 != 0 OR TOTCRE1 !=0 OR TOTDEBTMP1 !=0 OR TOTCRETMP1 != 0,1,0) ),
                         ISINBY2 = iif(ISINBY2 = 1, 1, 
	                                   iif(TOTDEB2 != 0 OR TOTCRE2 !=0 OR TOTDEBTMP2 !=0 OR TOTCRETMP2 != 0,1,
		                                   iif(LEFT(number,1) NOT IN ('6','7') AND (TOTDEB1 - TOTCRE1) != 0,1,0)) ) 
                        {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                     WHERE ACF.NUMBER = @number";

            if (!SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@number", number) }))
                return false;
            return true;
        }

        /// <summary>
        /// Recomputes the five totals of every non-deleted ACF row of the given TYPE from
        /// non-deleted ACT rows of yearACT, grouped by ACCOUNTGL. TOTCUR is measured against each
        /// ACT row's own account currency, through the inner ACF join on DOCTYPE and ACCOUNTGL.
        /// Rows without ACT movements get zeros, and only rows whose values differ are written. The
        /// ISINBY pass that follows covers all non-deleted ACF rows, not only this type, with the
        /// rule used in Calc_soldes_ACT_for_ACF.
        /// </summary>
        [PreserveSig]
        public bool Calc_soldes_ACF(string type, string yearACT, string yearAcfCsf, string soccur)
        {
            string totDeb = QuoteName("TOTDEB" + yearAcfCsf);
            string totCre = QuoteName("TOTCRE" + yearAcfCsf);
            string totDebTmp = QuoteName("TOTDEBTMP" + yearAcfCsf);
            string totCreTmp = QuoteName("TOTCRETMP" + yearAcfCsf);
            string totCur = QuoteName("TOTCUR" + yearAcfCsf);
            string sql = $@"UPDATE ACF
                            SET {totDeb} = ACFSUM.TOTDEB,
                                {totCre} = ACFSUM.TOTCRE,
                                {totDebTmp} = ACFSUM.TOTDEBTMP,
                                {totCreTmp} = ACFSUM.TOTCRETMP,
                                {totCur} = ACFSUM.TOTCUR
                                {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                            FROM
                            (
                                SELECT ACF.WB_RECNO as WB_RECNO,
                                       ISNULL(SUMACT.Act_Deb,0) as TOTDEB,
                                       ISNULL(SUMACT.Act_Cre,0) as TOTCRE,
                                       ISNULL(SUMACT.Act_CreTmp,0) as TOTCRETMP,
                                       ISNULL(SUMACT.Act_DebTmp,0) as TOTDEBTMP,
                                       ISNULL(SUMACT.TotCurrency,0) as TOTCUR
                                FROM ACF
                                LEFT JOIN
                                (
                                    SELECT ACCOUNTGL,
                                    {GetSum_Calc_soldes_ACT(soccur, "ACF.CURRENCY")}
                                    FROM ACT
                                    LEFT JOIN ACF
			                            ON ACT.DOCTYPE = ACF.[TYPE] AND ACT.ACCOUNTGL = ACF.NUMBER AND ISNULL(ACF.WB_DELETED,0) = 0
                                    WHERE ISNULL(ACT.WB_DELETED,0) = 0
                                    AND BOOKYEAR = @yearAct
                                    GROUP BY ACCOUNTGL
                                ) as SUMACT ON SUMACT.ACCOUNTGL = ACF.NUMBER
                                WHERE ISNULL(ACF.WB_DELETED,0) = 0
                                AND ACF.[TYPE] = @type
                            ) as ACFSUM
                            WHERE ACF.WB_RECNO = ACFSUM.WB_RECNO
                            AND (
                                ACF.{totDeb} != ACFSUM.TOTDEB 
                                OR ACF.{totCre} != ACFSUM.TOTCRE 
                                OR ACF.{totDebTmp} != ACFSUM.TOTDEBTMP 
                                OR ACF.{totCreTmp} != ACFSUM.TOTCRETMP
                                OR ACF.{totCur} != ACFSUM.TOTCUR
                                )";

            if (!SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@yearAct", yearACT), VarCharParameter("@type", type) }))
                return false;

            // Unlike the single-account version, this pass compares against ISNULL of the stored
            // flags and writes only rows whose flags change.
            sql = @"UPDATE ACF 
                    SET ISINBY1 = ACFISINBY.NEWISINBY1,
                        ISINBY2 = ACFISINBY.NEWISINBY2
                        " + SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser) + @"
                    FROM
                    (
                        SELECT WB_RECNO,
                        iif(ISINBY1 = 1, 1, 
			                        iif(TOTDEB1 != 0 OR TOTCRE1 !=0 OR TOTDEBTMP1 !=0 OR TOTCRETMP1 != 0,1,0) ) as NEWISINBY1,
                        iif(ISINBY2 = 1, 1, 
				                        iif(TOTDEB2 != 0 OR TOTCRE2 !=0 OR TOTDEBTMP2 !=0 OR TOTCRETMP2 != 0,1,
					                        iif(LEFT(number,1) NOT IN ('6','7') AND (TOTDEB1 - TOTCRE1) != 0,1,0)) ) as NEWISINBY2
                        FROM ACF
                        WHERE isnull(wb_deleted,0) = 0
                    ) as ACFISINBY
                    WHERE ACF.WB_RECNO = ACFISINBY.WB_RECNO
                    AND (
                        isnull(ACF.ISINBY1,0) != ACFISINBY.NEWISINBY1 
                        OR isnull(ACF.ISINBY2,0) != ACFISINBY.NEWISINBY2
                        )
                    ";

            if (!SqlExecuteNonQuery(sql, folderDataBase, 0))
                return false;

            return true;
        }

        /// <summary>
        /// Recomputes the four totals of every non-deleted CSF row of the given TYPE from the
        /// year's ACT rows, grouped by ACCOUNTRP and DOCTYPE. Rows without movements get zeros, and
        /// only rows that differ are written.
        /// </summary>
        [PreserveSig]
        public bool Calc_soldes_CSF(string type, string YearACT, string yearAcfCsf, string soccur)
        {
            string totDeb = QuoteName("TOTDEB" + yearAcfCsf);
            string totCre = QuoteName("TOTCRE" + yearAcfCsf);
            string totDebTmp = QuoteName("TOTDEBTMP" + yearAcfCsf);
            string totCreTmp = QuoteName("TOTCRETMP" + yearAcfCsf);
            string sql = $@"UPDATE CSF 
                            SET {totDeb} = CSFSUM.TOTDEB, 
                                {totCre} = CSFSUM.TOTCRE, 
                                {totDebTmp} = CSFSUM.TOTDEBTMP, 
                                {totCreTmp} = CSFSUM.TOTCRETMP
                                {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)}
                            FROM
                            (
                                SELECT CSF.WB_RECNO as WB_RECNO, 
                                        ISNULL(SUMACT.Act_Deb,0) as TOTDEB,
                                        ISNULL(SUMACT.Act_Cre,0) as TOTCRE,
                                        ISNULL(SUMACT.Act_DebTmp,0) as TOTDEBTMP,
                                        ISNULL(SUMACT.Act_CreTmp,0) as TOTCRETMP
                                FROM CSF 
                                LEFT JOIN 
                                (
                                    SELECT ACCOUNTRP, DOCTYPE,
                                    {GetSum_Calc_soldes_ACT(soccur)} 
                                    FROM ACT 
                                    WHERE ISNULL(WB_DELETED,0) = 0 
                                    AND BOOKYEAR = @yearAct
                                    GROUP BY ACCOUNTRP, DOCTYPE
                                ) as SUMACT ON SUMACT.DOCTYPE = CSF.TYPE AND ACCOUNTRP = CSF.NUMBER 
                                WHERE CSF.[TYPE] = @type
                                AND ISNULL(CSF.WB_DELETED,0) = 0
                            ) AS CSFSUM
                            WHERE CSF.WB_RECNO = CSFSUM.WB_RECNO
                            AND (
                                CSF.{totDeb} != CSFSUM.TOTDEB 
                                OR CSF.{totCre} != CSFSUM.TOTCRE 
                                OR CSF.{totDebTmp} != CSFSUM.TOTDEBTMP 
                                OR CSF.{totCreTmp} != CSFSUM.TOTCRETMP
                                )";

            if (!SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@yearAct", YearACT), VarCharParameter("@type", type) }))
                return false;

            return true;
        }

        /// <summary>
        /// Returns the select-list fragment shared by the balance steps. Act_Deb sums the positive
        /// amounts and Act_Cre the negated negative amounts of rows with ISTEMP 0 or NULL, and
        /// Act_DebTmp and Act_CreTmp do the same for ISTEMP 1. E.g. non-temporary +100 and -40 plus
        /// a temporary +10 give 100, 40, 10 and 0. The amount column is AMOUNTEUR when soccur is
        /// 'EUR' in any letter case, AMOUNT otherwise. soccur must not be null, as Equals is called
        /// on it.
        /// </summary>
        private string GetSum_Calc_soldes_ACT(string soccur, string fieldCurrency = null)
        {
            string montant;
            string calcTotCur = @"0 as TotCurrency";
            if (soccur.Equals("EUR", StringComparison.InvariantCultureIgnoreCase))
            {
                montant = "AMOUNTEUR";
                if (!string.IsNullOrEmpty(fieldCurrency))
                {
                    // fieldCurrency is raw SQL, either a parameter name like @currency or a column
                    // like ACF.CURRENCY, so TotCurrency here sums CURRAMOUNT of rows whose
                    // CURRCODE equals it.
                    calcTotCur = @"SUM(IIF(CURRCODE=" + fieldCurrency + ",CURRAMOUNT,0)) as TotCurrency";
                }
            }
            else
            {
                montant = "AMOUNT";
                if (!string.IsNullOrEmpty(fieldCurrency))
                {
                    // With AMOUNT as the amount column, a target currency of 'EUR' sums AMOUNTEUR,
                    // and any other sums CURRAMOUNT where CURRCODE matches.
                    calcTotCur = $@"SUM(IIF({fieldCurrency}='EUR',AMOUNTEUR,IIF(CURRCODE={fieldCurrency},CURRAMOUNT,0))) as TotCurrency";
                }
            }

            // TotCurrency is appended only when fieldCurrency is given, so the CSF steps, which
            // pass none, never select it.
            return $@"SUM(IIF(ISNULL(ISTEMP,0) = 0 AND {montant}>0,{montant},0)) Act_Deb, 
                        SUM(IIF(ISNULL(ISTEMP,0) = 0 AND {montant}<0,- {montant},0)) Act_Cre,
                        SUM(IIF(ISNULL(ISTEMP,0) = 1 AND {montant}<0,- {montant},0)) Act_CreTmp,
                        SUM(IIF(ISNULL(ISTEMP,0) = 1 AND {montant}>0,{montant},0)) Act_DebTmp" + (string.IsNullOrEmpty(fieldCurrency) ? string.Empty : "," + calcTotCur);
        }

        /// <summary>
        /// Marks as deleted the non-deleted, non-imported ANT rows of the year in DBK_nn journals
        /// of type 0-5 that have no matching non-deleted ACT row of type 0-5 in that year. A match
        /// shares the first 17 characters of JNLIDX, or has an 11-character GLIDX prefix equal to
        /// ANT's ACCOUNTGL + BOOKYEAR + PERIOD. An ANT row whose journal is absent from DBK_nn is
        /// kept, because the DBKTYPE test on the LEFT JOIN then fails. Rows repeated by the joins
        /// are harmless, since the update matches on WB_RECNO.
        /// </summary>
        [PreserveSig]
        public bool Check_Ant(int bookyear, string bookyearCode)
        {
            string sql = $@"UPDATE ANT SET WB_DELETED = 1 {SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser)} FROM
                    (
	                    SELECT ANT.WB_RECNO
	                    FROM ANT
	                    LEFT JOIN DBK_{bookyear.ToString("00")} as DBK 
			                    ON ISNULL(dbk.WB_DELETED,0) = 0 
			                    AND ANT.DBKCODE = DBK.DBKID 
	                    LEFT JOIN 
		                    (
			                    SELECT LEFT(ACT.JNLIDX,17) as JNLKey
			                    FROM ACT
			                    WHERE ISNULL(ACT.WB_DELETED,0) = 0
                                AND ACT.DBKTYPE BETWEEN '0' AND '5'
			                    AND ACT.BOOKYEAR = @bookyearCode
		                    ) as A_JNL
		                    ON A_JNL.JNLKey = LEFT(ANT.JNLIDX,17)
	                    LEFT JOIN 
		                    (
			                    SELECT LEFT(ACT.GLIDX,11) as GLKey
			                    FROM ACT
			                    WHERE ISNULL(ACT.WB_DELETED,0) = 0
                                AND ACT.DBKTYPE BETWEEN '0' AND '5'
			                    AND ACT.BOOKYEAR = @bookyearCode
		                    ) as A_GL
		                    ON A_GL.GLKey = ANT.ACCOUNTGL+ANT.BOOKYEAR+ANT.PERIOD
	                    WHERE ISNULL(ANT.WB_DELETED,0) = 0 
                        AND DBK.DBKTYPE BETWEEN '0' AND '5'
	                    AND BOOKYEAR = @bookyearCode
	                    AND ISNULL(ANT.ISIMPORTED,0) = 0
	                    AND A_JNL.JNLKey is null AND A_GL.GLkey is null
                    ) as DEL_ANT
                    WHERE DEL_ANT.WB_RECNO = ANT.WB_RECNO";
            return SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@bookyearCode", bookyearCode) });

        }

        /// <summary>
        /// Marks as deleted the non-deleted ANT rows of the year with DBKTYPE up to '5' that have
        /// no non-deleted ACT row of the year with the same DBKTYPE, ACCOUNTGL and key prefix. The
        /// prefix is 20 characters of JNLIDX for a row whose DOCORDER is 'VAT' and 17 otherwise,
        /// chosen separately on each side. DBKTYPE is compared as text, and no log fields are
        /// written.
        /// </summary>
        [PreserveSig]
        public bool Update_AntAct(string bookyearCode)
        {
            string sql = $@"UPDATE ANT SET WB_DELETED = 1 FROM
            (
	            SELECT ANT.WB_RECNO
	                FROM [ANT]
	                LEFT JOIN ACT ON 
                        ISNULL(ACT.WB_DELETED,0) = 0 
                        AND SUBSTRING(ANT.JNLIDX,1,IIF(ANT.DOCORDER='VAT',20,17)) = SUBSTRING(ACT.JNLIDX,1,IIF(ACT.DOCORDER='VAT',20,17)) 
		                AND ANT.DBKTYPE = ACT.DBKTYPE
		                AND ANT.ACCOUNTGL = ACT.ACCOUNTGL
		                AND ACT.BOOKYEAR = @bookyearCode
		                AND ACT.DBKTYPE <= '5'
	            WHERE ISNULL(ANT.WB_DELETED,0) = 0 
	            AND ANT.BOOKYEAR = @bookyearCode
	            AND ANT.DBKTYPE <= '5'
	            AND ACT.WB_RECNO IS NULL
            ) as todelete
            WHERE ANT.WB_RECNO = todelete.WB_RECNO";

            return SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@bookyearCode", bookyearCode) });
        }

        /// <summary>
        /// Runs three soft deletions in order, each stopping the method on failure. First, rows in
        /// all years whose JNLIDX begins with seven spaces, or whose DBKCODE is blank with a
        /// BOOKYEAR between '0' and 'Z'. Second, rows of the year in DBK_nn journals, in period
        /// 01-24 or 99, with a blank DOCNUMBER. Third, rows of type 5 journals other than REOPEN,
        /// in those periods, numbered '99999999' with DOCORDER '999'. None of them writes log
        /// fields.
        /// </summary>
        [PreserveSig]
        public bool DelAct_blank(int bookyear, string bookyearCode)
        {
            // This first statement takes no year parameter and also marks again rows already
            // deleted.
            string sql = @"UPDATE ACT SET WB_DELETED = 1 WHERE JNLIDX LIKE SPACE(7)+'%' OR ( TRIM(DBKCODE) = '' AND BOOKYEAR BETWEEN '0' AND 'Z' )";
            if (!SqlExecuteNonQuery(sql, folderDataBase, 0))
                return false;

            sql = $@"UPDATE ACT SET WB_DELETED = 1 FROM
                    (
	                    SELECT ACT.WB_RECNO 
	                    FROM ACT 
	                    JOIN DBK_{bookyear.ToString("00")} as DBK 
		                    ON ISNULL(DBK.WB_DELETED,0) = 0
		                    AND ACT.DBKCODE = DBK.DBKID 
	                    WHERE ISNULL(ACT.WB_DELETED,0) = 0
	                    AND ACT.BOOKYEAR = @bookyearCode
	                    AND (ACT.PERIOD BETWEEN '01' AND '24' OR ACT.PERIOD = '99')
	                    AND TRIM(ACT.DOCNUMBER) = ''
                    ) as todelete
                    WHERE ACT.WB_RECNO = todelete.WB_RECNO";

            if (!SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@bookyearCode", bookyearCode) }))
                return false;

            sql = $@"UPDATE ACT SET WB_DELETED = 1 FROM
                    (
	                    SELECT ACT.WB_RECNO 
	                    FROM ACT 
	                    JOIN DBK_{bookyear.ToString("00")} as DBK 
		                    ON ISNULL(DBK.WB_DELETED,0) = 0
		                    AND ACT.DBKCODE = DBK.DBKID 
		                    AND DBK.DBKTYPE = '5'
		                    AND DBK.DBKID <> 'REOPEN'
	                    WHERE ISNULL(ACT.WB_DELETED,0) = 0
	                    AND ACT.BOOKYEAR = @bookyearCode
	                    AND (ACT.PERIOD BETWEEN '01' AND '24' OR ACT.PERIOD = '99')
	                    AND docnumber = '99999999' 
	                    AND docorder = '999'
                    ) as todelete
                    WHERE ACT.WB_RECNO = todelete.WB_RECNO";

            if (!SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@bookyearCode", bookyearCode) }))
                return false;

            return true;
        }

        /// <summary>
        /// Recomputes AMOUNTEND of non-deleted ASF rows whose IDREFIDX starts with '1' from their
        /// AST history rows. Those rows are found by IDHISTOIDX starting with 'X' + NUMBER, leaving
        /// out comments starting '#VAL' or '#CES'. dblTot sums AMOUNTBIS for type 4 rows commented
        /// VALPV, AMOUNT for types 0, 2, 3 and 4, and minus AMOUNT for type 5; TransAmountAcq sums
        /// type 1 AMOUNT. AMOUNTEND is AMOUNTACQ plus their difference, e.g. 1000 + (1000 - 400) =
        /// 1600.
        /// </summary>
        [PreserveSig]
        public bool ReorganizeFileASF()
        {
            // A difference strictly between -0.02 and 0.02 is replaced by 0.01 when TransAmountAcq
            // and the difference are both positive, by -0.01 when TransAmountAcq is not positive
            // and the difference is negative, and by 0 otherwise. E.g. 0.015 with a positive
            // TransAmountAcq adds 0.01, and -0.015 adds nothing. ASF rows with no qualifying AST
            // row are not updated, since the join is inner.
            string sql = @"UPDATE ASF SET AMOUNTEND = NEW_AMOUNTEND.AMOUNTEND " + SQLTools.GetLogFieldsForUpdate(useLogFields, zalrinexUser) + @"
            FROM
            (
	            SELECT ASF.WB_RECNO, ASF.AMOUNTACQ + 
                                    IIF(TransAmountAcq - dblTot < 0.02 AND TransAmountAcq - dblTot > -0.02,
						                IIF(TransAmountAcq > 0, 
							                IIF(TransAmountAcq - dblTot > 0, 0.01, 0),
							                IIF(TransAmountAcq - dblTot < 0, -0.01, 0)),
							                TransAmountAcq - dblTot)  as AMOUNTEND
	            FROM
	            (

		            SELECT ASF.WB_RECNO,
			            SUM(CASE 
				            WHEN AST.DBKTYPE = '4' AND TRIM(COMMENT) = 'VALPV' THEN AST.AMOUNTBIS
				            WHEN AST.DBKTYPE IN ('0','2','3','4') THEN AST.AMOUNT
                            WHEN AST.DBKTYPE = '5' THEN AST.AMOUNT * -1
				            ELSE 0
				            END) as dblTot,
			            SUM(IIF(AST.DBKTYPE = '1',AST.AMOUNT,0)) as TransAmountAcq
		                FROM [ASF]
		                JOIN [AST] ON ISNULL(AST.WB_DELETED,0) = 0 
			                AND AST.IDHISTOIDX LIKE 'X'+ASF.NUMBER+'%'
			                AND LEFT(AST.COMMENT,4) <> '#VAL'
			                AND LEFT(AST.COMMENT,4) <> '#CES'
		                WHERE ISNULL(ASF.WB_DELETED,0) = 0
		                AND ASF.IDREFIDX like '1%'
		                GROUP BY ASF.WB_RECNO
	            ) as CALC
                JOIN ASF ON ASF.WB_RECNO = CALC.WB_RECNO
            ) as NEW_AMOUNTEND
            WHERE ASF.WB_RECNO = NEW_AMOUNTEND.WB_RECNO
            AND ASF.AMOUNTEND <> NEW_AMOUNTEND.AMOUNTEND";
            return SqlExecuteNonQuery(sql, folderDataBase, 0);
        }

        [PreserveSig]
        public bool UpdateFin_55only(int bookyear, string bookyearCode, string yearNum, bool isBookyearInEuro)
        {
            // After the last row, the failed FETCH leaves the variables holding that row. The loop
            // therefore runs one extra pass, in which @@FETCH_STATUS <> 0 closes out the pending
            // document before @fieldRecno is set to NULL; an empty cursor never enters the loop.
            // Amounts are AMOUNTEUR in a euro year and AMOUNT otherwise. E.g. a document with a
            // non-MAIN line of 100 and a @centralFin line of 0 gets -100 on that line, with
            // DOCORDER '999'. In a non-euro year with a non-EUR account, AMOUNTEUR becomes the new
            // total divided by 40.3399, rounded to 2 decimals.
            string sql = $@"DECLARE @isBookyearInEuro as bit

               SET @isBookyearInEuro = {(isBookyearInEuro ? "1" : "0")}

               DECLARE @curOfYear as varchar(3)

               SET @curOfYear = '{(isBookyearInEuro ? "EUR" : "BEF")}'
               
               DECLARE @docOrder as varchar(3)
               DECLARE @norecImput as numeric(8)

               DECLARE @dbk as varchar(6)
               DECLARE @findContrepartie as bit
               DECLARE @docnumber as varchar(8)
               DECLARE @norecimput1 as numeric(8)
               DECLARE @norecimput2 as numeric(8)
               DECLARE @totDeb as numeric(17,3)
               DECLARE @totCre as numeric(17,3)
               DECLARE @totDebCur as numeric(17,3)
               DECLARE @totCreCur as numeric(17,3)
               DECLARE @newDebit as numeric(17,3)
               DECLARE @newCredit as numeric(17,3)

               DECLARE @amount as numeric(17,3)

               DECLARE @newTot as numeric(17,3)
               DECLARE @newTotCur as numeric(17,3)
               DECLARE @newTotEur as numeric(17,3)

               DECLARE @newDebCur as numeric(17,3)
               DECLARE @newCreCur as numeric(17,3)
               DECLARE @newDebEur as numeric(17,3)
               DECLARE @newCreEur as numeric(17,3)

               DECLARE @centralFin as varchar(8)
               DECLARE @curOfFin as varchar(3)

               DECLARE @period  as varchar(2)
               DECLARE @date as date
               DECLARE @isdoc as bit
               DECLARE @memotype as varchar(1)
               DECLARE @istemp as bit
               DECLARE @islocked as bit

               DECLARE @nbrImputToFind as numeric(17,3)
               DECLARE @nbrImputFound as numeric(17,3)

               DECLARE @isMainDebit as bit
               DECLARE @isFromCubic as bit
               DECLARE @wb_recno as numeric(8)

               DECLARE @i as integer

               DECLARE @insertTableVar TABLE (id NUMERIC(8));
               " +
               $@"
               DECLARE @fieldRecno as numeric(8)
               DECLARE @fieldDocnumber as varchar(8)
               DECLARE @fieldPeriod as varchar(2)
               DECLARE @fieldDatedoc as date
               DECLARE @fieldIsDoc as bit
               DECLARE @fieldMemotype as varchar(1)
               DECLARE @fieldIsTemp as bit
               DECLARE @fieldIsLocked as bit
               DECLARE @fieldIsImported as bit
               DECLARE @fieldAccountgl as varchar(8)
               DECLARE @fieldOpcode as varchar(5)
               DECLARE @fieldAmounteur as numeric(17,3)
               DECLARE @fieldAmount as numeric(17,3)
               DECLARE @fieldCurramount as numeric(17,3)
               DECLARE @fieldDbkid as varchar(6)
               DECLARE @fieldCurrency as varchar(3)
               DECLARE @fieldNumber as varchar(8)
               
               DECLARE dataCursor CURSOR FORWARD_ONLY FOR
               SELECT ACT.WB_RECNO, ACT.DOCNUMBER, PERIOD, DATEDOC, ISDOC,
	                   MEMOTYPE, ISTEMP, ISLOCKED, ISIMPORTED, accountgl,
	                   OPCODE, amounteur, AMOUNT, curramount, FIN_JNL.DBKID,
	                   FIN_JNL.CURRENCY, FIN_JNL.NUMBER
               FROM ACT 
               JOIN (
	                SELECT LEFT(DBK.DBKID+SPACE(6),6) as DBKID,
		                   ACF.NUMBER,
		                   ACF.CURRENCY 
	                FROM ACF 
	                JOIN DBK_{bookyear.ToString("00")} as DBK 
		                ON IDIDX LIKE '4%' 
		                AND ISNULL(DBK.WB_DELETED,0) = 0 
	                WHERE ISNULL(ACF.WB_DELETED,0) = 0
	                AND {QuoteName("GLCENTRAL" + yearNum + "IDX")} LIKE 'F'+DBK.DBKID+'%' 
	                 ) AS FIN_JNL 
	                ON ACT.JNLIDX LIKE FIN_JNL.DBKID+@bookyearCode+'%'
               WHERE ISNULL(ACT.WB_DELETED,0) = 0 
               AND ACT.BOOKYEAR = @bookyearCode
               ORDER BY JNLIDX
               BEGIN TRY

                   OPEN dataCursor;

	               FETCH NEXT FROM dataCursor
	               INTO @fieldRecno, @fieldDocnumber, @fieldPeriod, @fieldDatedoc, @fieldIsDoc,
	                    @fieldMemotype, @fieldIsTemp, @fieldIsLocked, @fieldIsImported, @fieldAccountgl,
	                    @fieldOpcode, @fieldAmounteur, @fieldAmount, @fieldCurramount, @fieldDbkid,
	                    @fieldCurrency, @fieldNumber

	                WHILE @fieldRecno is not null
	                BEGIN
                        IF ISNULL(@docnumber,'') = '' OR @docnumber <> @fieldDocnumber OR @@FETCH_STATUS <> 0
		                BEGIN
			                IF ISNULL(@docnumber,'') <> '' AND @isFromCubic = 0
			                BEGIN
				                IF @findcontrepartie  = 0
				                BEGIN
					                UPDATE ACT SET WB_DELETED = 1 WHERE WB_RECNO IN (@norecimput1,@norecimput2)
				                END
				                ELSE
				                BEGIN
					                IF @totDeb <> @totCre OR (@curOfFin <> '' AND @curOfFin <> @curOfYear AND @curOfFin <> 'EUR' AND @totDebCur <> @totCreCur)
					                BEGIN 
						                IF @newDebit <> 0
						                BEGIN
							                SET @nbrImputToFind = @nbrImputToFind + 1
						                END
						                IF @newCredit <> 0
						                BEGIN
							                SET @nbrImputToFind = @nbrImputToFind + 1
						                END" +
                $@"
						                IF @nbrImputToFind > @nbrImputFound And @nbrImputFound < 2 
						                BEGIN
							                SET @i = 1
							                WHILE @i <= (@nbrImputToFind - @nbrImputFound) 
							                BEGIN
								                DELETE FROM @insertTableVar
								                INSERT INTO ACT(DOCTYPE, DBKCODE, DBKTYPE, DOCNUMBER, BOOKYEAR, PERIOD, ACCOUNTGL, DATE, DATEDOC, ISDOC, MEMOTYPE, ISTEMP, ISLOCKED, ISPOSITIVE, ISIMPORTED, ISMATCHED) OUTPUT INSERTED.WB_RECNO INTO @insertTableVar
								                            VALUES('3', @dbk, '4', @docnumber, @bookyearCode, @period, @centralFin, @date, @date, @isdoc, @memotype, @istemp, @islocked, 1, 0, 0) 
								
								                IF @norecimput1 = 0
								                BEGIN
									                SELECT  @norecimput1 = id FROM @insertTableVar
								                END
								                ELSE
								                BEGIN
									                SELECT  @norecimput2  = id FROM @insertTableVar
								                END

								                SET @i = @i +1
							                END
						                END
						                IF @nbrImputToFind = 1 AND @nbrImputFound = 2
						                BEGIN
							                IF @norecimput2 <> 0
							                BEGIN
								                UPDATE ACT SET WB_DELETED = 1 WHERE WB_RECNO  = @norecimput2
								                SET @norecimput2 = 0
							                END
						                END" +
                    $@"
						                SET @i = 1
						                WHILE @i <= 2
						                BEGIN
							                IF @i = 1
							                BEGIN
								                SET @docOrder = '999'
								                SET @norecImput = @norecimput1
								                IF @norecimput2 = 0
								                BEGIN
								                IF @newDebit <> 0
									                BEGIN
										                SET @newTot = @newDebit
										                SET @newtotCur = @newDebCur
										                SET @newtotEur = @newdebEur
									                END
									                ELSE
									                BEGIN
										                SET @newTot = @newCredit
										                SET @newtotCur = @newCreCur
										                SET @newtotEur = @newCreEur
									                END
								                END
								                
                                                ELSE" +
                        $@"
                                                BEGIN
                                                    SET @newTot = @newDebit
									                SET @newtotCur = @newDebCur
									                SET @newtotEur = @newdebEur
								                END
							                END
							                ELSE
							                BEGIN
								                SET @docOrder = '998'
								                SET @norecImput = @norecimput2
								                SET @newTot = @newCredit
								                SET @newtotCur = @newCreCur
								                SET @newtotEur = @newCreEur
							                END
							                IF @norecImput <> 0 
							                BEGIN
								                UPDATE ACT SET DOCORDER = FINDATA.DOCORDER, 
										                    AMOUNTEUR = FINDATA.AMOUNTEUR, 
										                    AMOUNT = FINDATA.AMOUNT, 
										                    CURRAMOUNT = FINDATA.CURRAMOUNT,
										                    CURRCODE = FINDATA.CURRCODE
								                FROM (
									                SELECT WB_RECNO,
									                    @docOrder as DOCORDER,
									                    CASE 
										                WHEN @curOfFin = 'EUR' AND @isBookyearInEuro = 0 THEN @newTotEur
										                WHEN @isBookyearInEuro = 1 THEN @newTot
										                ELSE ROUND(@newTot / 40.3399,2)
									                    END AS AMOUNTEUR,
									                    CASE 
										                WHEN @isBookyearInEuro = 0 THEN @newTot
										                ELSE AMOUNT
									                    END AS AMOUNT,
									                    CASE 
                                                        WHEN @curOfFin <> '' AND @curOfFin <> 'BEF' AND  @curOfFin <> 'EUR' THEN @newTotCur
										                WHEN @curOfFin = 'BEF' AND @isBookyearInEuro = 1 THEN @newTotCur
                                                        WHEN @isBookyearInEuro = 1 THEN @newTot
										                ELSE CURRAMOUNT
									                    END AS CURRAMOUNT,
									                    CASE 
										                WHEN @curOfFin = 'BEF' AND @isBookyearInEuro = 1 AND TRIM(CURRCODE) = '' THEN 'BEF'
										                ELSE CURRCODE
									                    END AS CURRCODE
									                FROM ACT
									                WHERE WB_RECNO = @norecImput
									                AND ACCOUNTGL = @centralFin 
									                AND TRIM(OPCODE) = ''
									                AND ISNULL(WB_DELETED,0) = 0
									                ) AS FINDATA
								                WHERE ACT.WB_RECNO = FINDATA.WB_RECNO
								                AND (ACT.DOCORDER <> FINDATA.DOCORDER
								                OR ACT.AMOUNTEUR <> FINDATA.AMOUNTEUR
								                OR ACT.AMOUNT <> FINDATA.AMOUNT
								                OR ACT.CURRAMOUNT <> FINDATA.CURRAMOUNT
								                OR ACT.CURRCODE <> FINDATA.CURRCODE)
							                END

							                SET @i = @i + 1
						                END
					                END
				                END
			                END
			
			                SET @centralFin = TRIM(@fieldNumber)
			                SET @curOfFin = TRIM(@fieldCurrency)

			                SET @dbk = @fieldDbkid

			                SET @docnumber = @fieldDocnumber
			                SET @period  = @fieldPeriod
			                SET @date = @fieldDatedoc
			                SET @isdoc = ISNULL(@fieldIsDoc,0)
			                SET @memotype = @fieldMemotype
			                SET @istemp = ISNULL(@fieldIsTemp,0)
			                SET @islocked = ISNULL(@fieldIsLocked,0)
			                SET @wb_recno = @fieldRecno

			                SET @nbrImputToFind = 0
			                SET @nbrImputFound = 0

			                SET @isMainDebit = 1
			                SET @isFromCubic = 0
			
			                SET @findContrepartie = 0	
			                SET @norecimput1 = 0
			                SET @norecimput2 = 0
			                SET @totdeb = 0
			                SET @totcre = 0
			                SET @totDebCur = 0
			                SET @totCreCur = 0
			                SET @newDebit = 0
			                SET @newCredit = 0
			                SET @newDebCur = 0
			                SET @newCreCur = 0
			                SET @newDebEur = 0
			                SET @newCreEur = 0

			                SET @amount = 0

		                END
		                IF ISNULL(@fieldIsImported,0) = 1
		                BEGIN
			                SET @isFromCubic = 1
		                END

		                IF @isFromCubic <> 1
		                BEGIN" +
                 $@"
			                IF TRIM(@fieldAccountgl) <> ''
			                BEGIN
				                IF TRIM(@fieldAccountgl) <> @centralFin OR TRIM(@fieldOpcode) = 'MAIN'
				                BEGIN
					                SET @findContrepartie = 1
				                END
				                IF TRIM(@fieldAccountgl) = @centralFin AND  TRIM(@fieldOpcode) = ''
				                BEGIN
					                IF @norecimput1 = 0
					                BEGIN
						                SET @norecimput1 = @fieldRecno
					                END
					                ELSE
					                BEGIN
						                SET @norecimput2 = @fieldRecno
					                END
					                SET @nbrImputFound = @nbrImputFound + 1
				                END 
			                END" +
                $@"
			                IF @isBookyearInEuro = 1
			                BEGIN
				                SET @amount = @fieldAmounteur
			                END
			                ELSE
			                BEGIN
				                SET @amount = @fieldAmount
			                END

			                IF @amount < 0
			                BEGIN
				                SET @totcre = @totcre - @amount
			                END
			                ELSE
			                BEGIN
				                SET @totdeb = @totdeb + @amount
			                END

			                IF TRIM(@curOfFin) <> '' AND TRIM(@curOfFin) <> @curOfYear
			                BEGIN
				                IF TRIM(@fieldOpcode) NOT IN ('P08PE','P09LE') 
				                BEGIN
					                IF @fieldCurramount > 0
					                BEGIN
						                SET @totDebCur = @totDebCur + @fieldCurramount
					                END
					                ELSE
					                BEGIN
						                SET @totCreCur = @totCreCur - @fieldCurramount
					                END
				                END
			                END

			                IF TRIM(@fieldAccountgl) <> @centralFin
			                BEGIN
				                IF TRIM(@fieldOpcode) = 'MAIN'
				                BEGIN
					                IF @amount > 0
					                BEGIN 
						                SET @newCredit = @newCredit - @amount
						                SET @newCreCur = @newCreCur - @fieldCurramount
						                SET @newCreEur = @newCreEur - @fieldAmounteur
					                END
					                ELSE
					                BEGIN 
						                SET @newDebit = @newDebit - @amount
						                SET @newDebCur = @newDebCur - @fieldCurramount
						                SET @newDebEur = @newDebEur - @fieldAmounteur
					                END
				                END
				                ELSE
				                BEGIN
					                IF @isMainDebit = 1
					                BEGIN
						                SET @newCredit = @newCredit - @amount
						                IF TRIM(@fieldOpcode) NOT IN ('P08PE','P09LE') 
						                BEGIN
							                SET @newCreCur = @newCreCur - @fieldCurramount
						                END
						                SET @newCreEur = @newCreEur - @fieldAmounteur
					                END
					                ELSE
					                BEGIN
						                SET @newDebit = @newDebit - @amount
						                IF TRIM(@fieldOpcode) NOT IN ('P08PE','P09LE') 
						                BEGIN
							                SET @newDebCur = @newDebCur - @fieldCurramount
						                END
						                SET @newDebEur = @newDebEur - @fieldAmounteur
					                END
				                END
			                END
		                END
                        " +
                $@"
                        IF @@FETCH_STATUS <> 0
						BEGIN
							SET @fieldRecno = null
						END
                        ELSE
                        BEGIN
		                    FETCH NEXT FROM dataCursor
		                    INTO @fieldRecno, @fieldDocnumber, @fieldPeriod, @fieldDatedoc, @fieldIsDoc,
			                        @fieldMemotype, @fieldIsTemp, @fieldIsLocked, @fieldIsImported, @fieldAccountgl,
			                        @fieldOpcode, @fieldAmounteur, @fieldAmount, @fieldCurramount, @fieldDbkid,
			                        @fieldCurrency, @fieldNumber
                        END
	                END

	                CLOSE dataCursor
                END TRY
                BEGIN CATCH
	                DEALLOCATE dataCursor;
	                THROW;
                END CATCH
                DEALLOCATE dataCursor; ";

            // Errors raised inside the TRY block release the cursor in SQL and are raised
            // again, so they reach ExecuteNonQuery and make this method return false.
            return SqlExecuteNonQuery(sql, folderDataBase, new[] { VarCharParameter("@bookyearCode", bookyearCode) });
        }

        /// <summary>
        /// First installs seven VICDB functions through GenericTools.CreateSqlScript and returns
        /// false if that fails. For WVI_SUPPLIERS or WVI_CUSTOMERS, in any letter case, it builds
        /// an UPDATE and an INSERT from CVILinkAccounting fragments keyed by socShortName + '_' +
        /// serial and runs them in that order, the INSERT only after the UPDATE succeeded. Any
        /// other table name runs no query and returns true, and a null name throws on ToUpper.
        /// </summary>
        [PreserveSig]
        public bool updateVIThirdFile(string tableName, bool isIbanBic)
        {
            string query = "";
            string query2 = "";
            var errors = new List<ErrorMigration>();
            if (!GenericTools.CreateSqlScript(new string[] { "VICDB_01_CreateFct_formatVATNumber",
                                                                "VICDB_02_CreateFct_GetNumeric",
                                                                "VICDB_03_CreateFct_GetAlphaNumeric",
                                                                "VICDB_04_CreateFct_IsValidBBANNumber",
                                                                "VICDB_05_CreateFct_IsValidIBANNumber",
                                                                "VICDB_06_CreateFct_formatAccountNumber",
                                                                "VICDB_07_CreateFct_CheckBankValidity",
                                        },
                            folderConnection, ref errors))
            {
                return false;
            }

            SqlDatabase sqlDool = (SqlDatabase)this.folderDataBase.database;
            switch (tableName.ToUpper())
            {
                case "WVI_SUPPLIERS":
                    string updateIbanBic1 = "";
                    string updateIbanBic2 = "";
                    // The two IBANAUTO fragments stay empty unless isIbanBic is set. They are
                    // handed to the supplier builders, which decide where they appear.
                    if (isIbanBic)
                    {
                        updateIbanBic1 = $@"when TRIM(IBANAUTO)  <> '' then IBANAUTO";
                        updateIbanBic2 = $@"OR CSF.IBANAUTO<> ''";
                    }
                    // SBNKNUM2 and SBNKNUM3 are blanked when equal to the number before them, e.g.
                    // computed numbers A, A, B become A, '', B, and A, B, B become A, B, ''.
                    query = $@"UPDATE WVI_SUPPLIERS SET 
                                                  SGLNUMBER = WVI_DATA.NEWSGLNUMBER
                                                , SNAME = WVI_DATA.NEWNAME1
                                                , SCOUNTRY = WVI_DATA.NEWCOUNTRY
                                                , SVATNUM = WVI_DATA.NEWVATNUMBER
                                                , SBNKNUM1 = WVI_DATA.NEWSBNKNUM1
                                                , SBNKNUM2 = (case when WVI_DATA.NEWSBNKNUM1 <> WVI_DATA.NEWSBNKNUM2 then WVI_DATA.NEWSBNKNUM2
	                                                else ''
	                                                end)
                                                , SBNKNUM3 = (case when WVI_DATA.NEWSBNKNUM2 <> WVI_DATA.NEWSBNKNUM3 then WVI_DATA.NEWSBNKNUM3
	                                                else ''
	                                                end)
                                                , DATESTAMP = WVI_DATA.NEWDATE
                                                , TIMESTAMP = WVI_DATA.NEWTIME
                                                FROM ( 
                                                SELECT
                                                          {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SGLNUMBER", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)} as NEWSGLNUMBER
			                                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SNAME", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)} as NEWNAME1
			                                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SCOUNTRY", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)} as NEWCOUNTRY
			                                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SVATNUM", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)}   as NEWVATNUMBER    
			                                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SBNKNUM1", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)} as NEWSBNKNUM1
			                                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SBNKNUM2", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)} as NEWSBNKNUM2 
			                                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SBNKNUM3", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)} as NEWSBNKNUM3
			                                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("DATESTAMP", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)} as NEWDATE
			                                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("TIMESTAMP", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)} as NEWTIME
	                                                    FROM {CVILinkAccounting.SuppliersSQLFromForReorg(sqlDool.socShortName + "_" + sqlDool.serial)}
	                                                      WHERE {CVILinkAccounting.SuppliersSQLConditionForReorg(sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic2, true)};";

                    // The INSERT repeats the same column builders but passes false to the
                    // condition builder where the UPDATE passed true.
                    query2 = $@"INSERT INTO WVI_SUPPLIERS (SGLNUMBER, SNAME, SCOUNTRY, SVATNUM, SBNKNUM1, SBNKNUM2, SBNKNUM3, DATESTAMP, TIMESTAMP) SELECT 
                                          {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SGLNUMBER", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)}
			                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SNAME", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)}
			                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SCOUNTRY", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)}
			                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SVATNUM", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)}
			                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SBNKNUM1", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)}
			                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SBNKNUM2", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)}
			                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("SBNKNUM3", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)}
			                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("DATESTAMP", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)}
			                            , {CVILinkAccounting.SuppliersSQLFieldNameForReorg("TIMESTAMP", sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic1)}
                                          FROM {CVILinkAccounting.SuppliersSQLFromForReorg(sqlDool.socShortName + "_" + sqlDool.serial)}
                                          WHERE  {CVILinkAccounting.SuppliersSQLConditionForReorg(sqlDool.socShortName + "_" + sqlDool.serial, updateIbanBic2, false)}; ";
                    break;
                case "WVI_CUSTOMERS":
                    // Customers use the builders without IBAN fragments; the UPDATE takes its FROM
                    // from CustomersSQLFrom, while the INSERT uses CustomersSQLFromReorg.
                    query = $@"UPDATE WVI_CUSTOMERS SET 
                                          SGLNUMBER = {CVILinkAccounting.CustomersSQLFieldNameForReorg("SGLNUMBER", sqlDool.socShortName + "_" + sqlDool.serial)}
                                        , SNAME = {CVILinkAccounting.CustomersSQLFieldNameForReorg("SNAME", sqlDool.socShortName + "_" + sqlDool.serial)}
                                        , SCOUNTRY = {CVILinkAccounting.CustomersSQLFieldNameForReorg("SCOUNTRY", sqlDool.socShortName + "_" + sqlDool.serial)}
                                        , SVATNUM = {CVILinkAccounting.CustomersSQLFieldNameForReorg("SVATNUM", sqlDool.socShortName + "_" + sqlDool.serial)}
                                        , DATESTAMP = {CVILinkAccounting.CustomersSQLFieldNameForReorg("DATESTAMP", sqlDool.socShortName + "_" + sqlDool.serial)}
                                        , TIMESTAMP = {CVILinkAccounting.CustomersSQLFieldNameForReorg("TIMESTAMP", sqlDool.socShortName + "_" + sqlDool.serial)}
                                        FROM {CVILinkAccounting.CustomersSQLFrom(sqlDool.socShortName + "_" + sqlDool.serial)}
                                        WHERE {CVILinkAccounting.CustomersSQLConditionForReorg(sqlDool.socShortName + "_" + sqlDool.serial, true)};";
                    query2 = $@"INSERT INTO WVI_CUSTOMERS (SGLNUMBER, SNAME, SCOUNTRY, SVATNUM, DATESTAMP, TIMESTAMP) 
	                                    SELECT    {CVILinkAccounting.CustomersSQLFieldNameForReorg("SGLNUMBER", sqlDool.socShortName + "_" + sqlDool.serial)}
			                                    , {CVILinkAccounting.CustomersSQLFieldNameForReorg("SNAME", sqlDool.socShortName + "_" + sqlDool.serial)}
			                                    , {CVILinkAccounting.CustomersSQLFieldNameForReorg("SCOUNTRY", sqlDool.socShortName + "_" + sqlDool.serial)}
			                                    , {CVILinkAccounting.CustomersSQLFieldNameForReorg("SVATNUM", sqlDool.socShortName + "_" + sqlDool.serial)}
			                                    , {CVILinkAccounting.CustomersSQLFieldNameForReorg("DATESTAMP", sqlDool.socShortName + "_" + sqlDool.serial)}
			                                    , {CVILinkAccounting.CustomersSQLFieldNameForReorg("TIMESTAMP", sqlDool.socShortName + "_" + sqlDool.serial)}
	                                      FROM {CVILinkAccounting.CustomersSQLFromReorg(sqlDool.socShortName + "_" + sqlDool.serial)}
	                                      WHERE {CVILinkAccounting.CustomersSQLConditionForReorg(sqlDool.socShortName + "_" + sqlDool.serial, false)}";
                    break;

                // Unknown names leave both queries empty, so the checks below skip them.
                default:
                    break;
            }

            if (!string.IsNullOrEmpty(query))
            {
                if (!SqlExecuteNonQuery(query, folderDataBase, 0))
                    return false;
            }

            if (!string.IsNullOrEmpty(query2))
            {
                if (!SqlExecuteNonQuery(query2, folderDataBase, 0))
                    return false;
            }

            return true;
        }
    }
}
