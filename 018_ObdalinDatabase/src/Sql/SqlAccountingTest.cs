/*
 * Runs a set of T-SQL consistency checks over the accounting tables of one folder and returns each
 * result set as a SqlComDataTable. Init stores the folder first. Every query then reaches the
 * folder's SQL connection and open transaction through the casting properties, and most checks
 * build their text and send it through ExeSqlInComDataTable, which raises the command timeout.
 * Caller values pass through SqlText or SqlName before they are placed in the SQL text. Several
 * checks read zone definitions from the folder's parameter dictionary to decide which columns to
 * test. A few batches also create temp tables or an index, fill missing BIC codes, or insert
 * REOPEN journal rows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Linq;
using Obdalin;
using System.Text.RegularExpressions;
using Obdalin.Database.Class;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Sql
{
    /// <summary>
    /// The class is exposed to COM under this fixed GUID, so COM clients locate it by this
    /// identifier rather than by its .NET name.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("1815DDEE-A76D-46E5-B03E-06BD1BF4EF40")]
    public class SqlAccountingTest : ISqlAccountingTest
    {
        Exception lastException = null;

        /// <summary>
        /// Holds the folder passed to Init. The three connection properties below cast its database
        /// to SqlDatabase on every access, so Init must run before any query; otherwise the getters
        /// throw a NullReferenceException, and a database of another type throws an
        /// InvalidCastException.
        /// </summary>
        BrideVio folderDataBase { get; set; }

        /// <summary>
        /// The system connection is used only by TestJournal_CheckACT, to read the table catalogue
        /// outside the folder transaction.
        /// </summary>
        internal System.Data.SqlClient.SqlConnection folderSystemConnection
        {
            get { return ((Obdalin.Database.Sql.SqlDatabase)folderDataBase.database).sqlClass.systemSqlConnection; }
        }

        /// <summary>
        /// folderConnection and folderTransaction are passed together to every SqlCommand, because
        /// SqlClient requires a command on a connection with a pending local transaction to be
        /// enlisted in that transaction.
        /// </summary>
        internal System.Data.SqlClient.SqlConnection folderConnection
        {
            get { return ((Obdalin.Database.Sql.SqlDatabase)folderDataBase.database).sqlClass.mySqlConnection; }
        }

        internal System.Data.SqlClient.SqlTransaction folderTransaction
        {
            get { return ((Obdalin.Database.Sql.SqlDatabase)folderDataBase.database).sqlClass.mySqlTransaction; }
        }

        public bool Init(BrideVio folder)
        {
            folderDataBase = folder;
            return true;
        }

        // TEST 1 GLOBAL
        public SqlComDataTable Test1_ACF(string year)
        {
            // year becomes part of column names such as TotDeb{year}, so SqlName keeps only
            // letters, digits and underscores; with year "01" the sums read TotDeb01, TotCre01,
            // totdebtmp01 and totcretmp01. A null year gives an empty suffix, because
            // interpolating null yields an empty string.
            year = SqlName(year);
            SqlComDataTable reader = new SqlComDataTable();

            // Aggregates without GROUP BY always return exactly one row, with NULL sums when no
            // live type 3 account exists. The first four columns total every account. The next
            // eight split the same totals by the first character of CENTRALID: 'C' feeds the
            // CentrC columns and 'S' the CentrF columns, while other prefixes count only in the
            // global totals.
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(
            $@"SELECT 
                    SUM(TotDeb{year}) as Acf_DebG, 
                    SUM(TotCre{year}) as Acf_CreG, 
                    SUM(totdebtmp{year}) as Acf_DebTmpG, 
                    SUM(totcretmp{year}) as Acf_CreTmpG,

                    SUM(IIF(LEFT(CENTRALID,1) = 'C',TotDeb{year},0)) as Acf_DebCentrC, 
                    SUM(IIF(LEFT(CENTRALID,1) = 'C',TotCre{year},0)) as Acf_CreCentrC, 
                    SUM(IIF(LEFT(CENTRALID,1) = 'C',totdebtmp{year},0)) as Acf_DebTmpCentrC, 
                    SUM(IIF(LEFT(CENTRALID,1) = 'C',totcretmp{year},0)) as Acf_CreTmpCentrC,

                    SUM(IIF(LEFT(CENTRALID,1) = 'S',TotDeb{year},0)) as Acf_DebCentrF, 
                    SUM(IIF(LEFT(CENTRALID,1) = 'S',TotCre{year},0)) as Acf_CreCentrF, 
                    SUM(IIF(LEFT(CENTRALID,1) = 'S',totdebtmp{year},0)) as Acf_DebTmpCentrF, 
                    SUM(IIF(LEFT(CENTRALID,1) = 'S',totcretmp{year},0)) as Acf_CreTmpCentrF

                    FROM ACF 
                    WHERE ISNULL(WB_DELETED,0) = 0 
                    AND TYPE = '3'",
            folderConnection, folderTransaction);
            // The command shares the folder transaction, so changes not yet committed in that
            // transaction are included in these sums.
            reader.FillData(cmd.ExecuteReader());
            return reader;
        }

        /// <summary>
        /// Works like Test1_ACF, but over CSF with no TYPE filter in the WHERE clause. TYPE '1'
        /// rows feed the C columns and TYPE '2' rows the F columns, so rows of any other type add
        /// to none of the eight sums. One row comes back even when CSF is empty.
        /// </summary>
        public SqlComDataTable Test1_CSF(string year)
        {
            year = SqlName(year);
            SqlComDataTable reader = new SqlComDataTable();

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(
            $@"SELECT 
                    SUM(IIF(TYPE = '1',TotDeb{year},0)) as Csf_DebC, 
                    SUM(IIF(TYPE = '1',TotCre{year},0)) as Csf_CreC, 
                    SUM(IIF(TYPE = '1',totdebtmp{year},0)) as Csf_DebTmpC, 
                    SUM(IIF(TYPE = '1',totcretmp{year},0)) as Csf_CreTmpC,

                    SUM(IIF(TYPE = '2',TotDeb{year},0)) as Csf_DebF, 
                    SUM(IIF(TYPE = '2',TotCre{year},0)) as Csf_CreF, 
                    SUM(IIF(TYPE = '2',totdebtmp{year},0)) as Csf_DebTmpF, 
                    SUM(IIF(TYPE = '2',totcretmp{year},0)) as Csf_CreTmpF

                    FROM CSF
                    WHERE ISNULL(WB_DELETED,0) = 0 ",
            folderConnection, folderTransaction);
            reader.FillData(cmd.ExecuteReader());
            return reader;
        }

        /// <summary>
        /// Rebuilds the same kind of totals from the entry lines in ACT for one book year. Amounts
        /// are signed: a negative amount is negated into a credit sum and a positive one goes to a
        /// debit sum, so a line of -50 adds 50 to Act_CreG and a line of 30 adds 30 to Act_DebG,
        /// while the SoldeGen columns keep the signed net. ISTEMP 1 lines feed only the Tmp
        /// columns, and a NULL ISTEMP counts as 0.
        /// </summary>
        public SqlComDataTable Test1_ACT(string bookyear, bool IsBookYearInEuro, int nbrPerByYear)
        {
            // bookyear is used only inside a quoted literal, so doubling its quotes is enough; the
            // names used as column suffixes elsewhere need SqlName instead.
            bookyear = SqlText(bookyear);
            StringBuilder sql = new StringBuilder();
            SqlComDataTable reader = new SqlComDataTable();


            // Picks the amount column once so that every sum below uses the same basis: AMOUNTEUR
            // when the book year is kept in euro, AMOUNT otherwise.
            string fieldTotal = IsBookYearInEuro ? "AMOUNTEUR" : "AMOUNT";
            sql.Append("SELECT ");
            sql.AppendLine($"SUM(IIF(ISNULL(ISTEMP, 0) = 0, {fieldTotal}, 0)) as the_SoldeGen,");
            sql.AppendLine($"SUM(IIF(ISNULL(ISTEMP, 0) = 1, {fieldTotal}, 0)) as the_SoldeTmpGen,");
            sql.AppendLine($"SUM(IIF(ISNULL(ISTEMP, 0) = 0 AND {fieldTotal} < 0, -{fieldTotal}, 0)) as Act_CreG,");
            sql.AppendLine($"SUM(IIF(ISNULL(ISTEMP, 0) = 0 AND {fieldTotal} > 0,  {fieldTotal}, 0)) as Act_DebG,");
            sql.AppendLine($"SUM(IIF(ISNULL(ISTEMP, 0) = 1 AND {fieldTotal} < 0, -{fieldTotal}, 0)) as Act_CreTmpG,");
            sql.AppendLine($"SUM(IIF(ISNULL(ISTEMP, 0) = 1 AND {fieldTotal} > 0,  {fieldTotal}, 0)) as Act_DebTmpG,");


            // Emits four per-period columns for each i from 0 to nbrPerByYear + 1, and the last
            // pass maps to period '99'. With nbrPerByYear = 12, passes 0..12 test periods
            // '00'..'12' (D2 pads one digit to two), and pass 13 tests '99' but is still named
            // Act_PerCreG13 and so on. Readers of the result must therefore use the loop index,
            // not the period code, to find a column. Each line ends in a comma because the doctype
            // sums always follow.
            for (int i = 0; i <= nbrPerByYear + 1; i++)
            {
                int maxper = i;
                if (maxper == nbrPerByYear + 1) { maxper = 99; }
                sql.AppendLine($"SUM(IIF(ISNULL(ISTEMP, 0) = 0 AND {fieldTotal} < 0 AND period = '{maxper:D2}', -{fieldTotal}, 0)) as Act_PerCreG{i},");
                sql.AppendLine($"SUM(IIF(ISNULL(ISTEMP, 0) = 0 AND {fieldTotal} > 0 AND period = '{maxper:D2}',  {fieldTotal}, 0)) as Act_PerDebG{i},");
                sql.AppendLine($"SUM(IIF(ISNULL(ISTEMP, 0) = 1 AND {fieldTotal} < 0 AND period = '{maxper:D2}', -{fieldTotal}, 0)) as Act_PerCreTmpG{i},");
                sql.AppendLine($"SUM(IIF(ISNULL(ISTEMP, 0) = 1 AND {fieldTotal} > 0 AND period = '{maxper:D2}',  {fieldTotal}, 0)) as Act_PerDebTmpG{i},");
            }

            // DOCTYPE '1' lines feed the C columns and DOCTYPE '2' lines the F columns. The F
            // block ends without a comma because FROM follows. DOCTYPE '3' lines, which the WHERE
            // also admits, count only in the global and per-period totals.
            sql.AppendLine($@"SUM(IIF(ISNULL(ISTEMP, 0) = 0 AND DOCTYPE = '1' AND {fieldTotal} < 0, -{fieldTotal}, 0)) as Act_CreC,
	                     SUM(IIF(ISNULL(ISTEMP, 0) = 0 AND DOCTYPE = '1' AND {fieldTotal} > 0,  {fieldTotal}, 0)) as Act_DebC,

	                     SUM(IIF(ISNULL(ISTEMP, 0) = 1 AND DOCTYPE = '1' AND {fieldTotal} < 0, -{fieldTotal}, 0)) as Act_CreTmpC,
	                     SUM(IIF(ISNULL(ISTEMP, 0) = 1 AND DOCTYPE = '1' AND {fieldTotal} > 0,  {fieldTotal}, 0)) as Act_DebTmpC,");
            sql.AppendLine($@"SUM(IIF(ISNULL(ISTEMP, 0) = 0 AND DOCTYPE = '2' AND {fieldTotal} < 0, -{fieldTotal}, 0)) as Act_CreF,
	                     SUM(IIF(ISNULL(ISTEMP, 0) = 0 AND DOCTYPE = '2' AND {fieldTotal} > 0,  {fieldTotal}, 0)) as Act_DebF,

	                     SUM(IIF(ISNULL(ISTEMP, 0) = 1 AND DOCTYPE = '2' AND {fieldTotal} < 0, -{fieldTotal}, 0)) as Act_CreTmpF,
	                     SUM(IIF(ISNULL(ISTEMP, 0) = 1 AND DOCTYPE = '2' AND {fieldTotal} > 0,  {fieldTotal}, 0)) as Act_DebTmpF");
            sql.AppendLine($@"FROM ACT
                             WHERE ISNULL(WB_DELETED,0) = 0
                             AND DOCTYPE BETWEEN '1' AND '3'
                             AND BOOKYEAR = '{bookyear}'");

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sql.ToString(), folderConnection, folderTransaction);
            reader.FillData(cmd.ExecuteReader());

            return reader;
        }

        // TEST 2 GLOBAL
        public SqlComDataTable Test2(string file, string type, string bookyear, string yearField, string socCurrency, bool isBookYearInEuro)
        {
            // file and yearField become a table name and a column suffix, so every character
            // outside letters, digits and underscore is removed from them; type, bookyear and
            // socCurrency sit inside literals and get their quotes doubled. ACF compares
            // general-ledger accounts through ACCOUNTGL and adds currency columns. Any other file
            // compares through ACCOUNTRP, and CSF also filters ACT by DOCTYPE.
            file = SqlName(file);
            type = SqlText(type);
            bookyear = SqlText(bookyear);
            yearField = SqlName(yearField);
            socCurrency = SqlText(socCurrency);
            StringBuilder sql = new StringBuilder();
            string checkAmount = isBookYearInEuro ? "AMOUNTEUR" : "AMOUNT";
            string accountField = file.Equals("ACF", StringComparison.InvariantCultureIgnoreCase) ? "ACCOUNTGL" : "ACCOUNTRP";
            // wrongCurrency is a SQL expression, not a value. It yields the row's currency when
            // that currency is set, differs from socCurrency, and the account's CENTRALID starts
            // with 'F'; otherwise it yields ''. With socCurrency EUR, an 'F' account in USD yields
            // 'USD', while an account in EUR or without a currency yields ''.
            string wrongCurrency = $" IIF( currency <> '' AND currency <> '" + socCurrency + "' AND LEFT(CENTRALID, 1) = 'F', currency, '') ";
            // The inner query pairs each stored total of the year with the same total recomputed
            // from ACT. ISNULL turns accounts without any entry into zero sums, so they still take
            // part in the comparison, and the outer SELECT keeps only accounts where at least one
            // pair differs.
            sql.Append($@"
            SELECT * FROM
            (
                SELECT T.NUMBER,
                    TOTDEB{yearField} as DEB, 
                    ISNULL(ACT_DEB,0) as ACT_DEB, 
                    TOTCRE{yearField} as CRE, 
                    ISNULL(ACT_CRE,0) as ACT_CRE, 
                    TOTCRETMP{yearField} as TMP_CRE, 
                    ISNULL(ACT_TMP_CRE,0) as ACT_TMP_CRE, 
                    TOTDEBTMP{yearField} as TMP_DEB, 
                    ISNULL(ACT_TMP_DEB,0) as ACT_TMP_DEB");
            // Only ACF has a currency total: CUR is compared with ACT_CUR, and CURRENCY reports
            // the foreign currency found by wrongCurrency.
            if (file.Equals("ACF", StringComparison.InvariantCultureIgnoreCase))
            {
                sql.Append($@",
                    TOTCUR{yearField} as CUR,
                    ISNULL(ACT_CUR,0) as ACT_CUR,
                    {wrongCurrency} as CURRENCY");
            }
            // The ACT subquery groups by the account column chosen above and uses the same sign
            // rule as Test1_ACT: negative amounts are negated into the credit sums and positive
            // ones go to the debit sums, split by ISTEMP.
            sql.Append($@"
                FROM {file} as T
                LEFT JOIN 
                (
	                SELECT {accountField} AS NUMBER,
	                    SUM(IIF(ISNULL(ISTEMP,0) = 0 AND {checkAmount} < 0,- {checkAmount},0 )) as ACT_CRE,
	                    SUM(IIF(ISNULL(ISTEMP,0) = 0 AND {checkAmount} > 0,  {checkAmount},0 )) as ACT_DEB,
	                    SUM(IIF(ISNULL(ISTEMP,0) = 1 AND {checkAmount} < 0,- {checkAmount},0 )) as ACT_TMP_CRE,
	                    SUM(IIF(ISNULL(ISTEMP,0) = 1 AND {checkAmount} > 0,  {checkAmount},0 )) as ACT_TMP_DEB");
            if (file.Equals("ACF", StringComparison.InvariantCultureIgnoreCase))
            {
                // ACT_CUR sums non-temporary lines whose account has a foreign currency. It takes
                // AMOUNTEUR when that currency is 'EUR', CURRAMOUNT when the line's CURRCODE
                // equals it, and 0 otherwise. The ACF columns read by wrongCurrency come from the
                // LEFT JOIN added just below, so these two pieces must stay together.
                sql.Append($@",
                        ISNULL(SUM(IIF(ISNULL(ISTEMP,0) = 0 AND {wrongCurrency} <> '',
		                    IIF({wrongCurrency}='EUR', AMOUNTEUR,
			                    IIF(CURRCODE={wrongCurrency}, CURRAMOUNT,0)),0)),0) as ACT_CUR");
            }
            sql.AppendLine(@"
                    FROM ACT");
            if (file.Equals("ACF", StringComparison.InvariantCultureIgnoreCase))
            {
                // Only live type 3 ACF rows are joined. Lines whose account has no such row get
                // NULLs from ACF, so wrongCurrency yields '' for them and they add nothing to
                // ACT_CUR.
                sql.AppendLine("LEFT JOIN ACF ON ACT.ACCOUNTGL = ACF.NUMBER AND ISNULL(ACF.WB_DELETED,0) = 0 AND ACF.TYPE = '3'");
            }
            sql.AppendLine($@"
                WHERE ISNULL(ACT.WB_DELETED,0) = 0 
                        AND BOOKYEAR = '{bookyear}'");
            // For CSF, ACT lines are limited to a DOCTYPE equal to the value the outer query uses
            // as the CSF TYPE. With type '1', customer totals are compared with customer lines
            // only.
            if (file.Equals("CSF", StringComparison.InvariantCultureIgnoreCase))
            {
                sql.AppendLine($"AND DOCTYPE = '{type}'");
            }
            sql.Append($@"
	                GROUP BY {accountField}
	            ) AS ACT ON ACT.NUMBER = T.NUMBER
            WHERE ISNULL(T.WB_DELETED,0) = 0
            AND T.TYPE = '{type}'
            ) as T 
            WHERE DEB <> ACT_DEB OR CRE <> ACT_CRE OR TMP_CRE <> ACT_TMP_CRE OR TMP_DEB <> ACT_TMP_DEB");
            // The currency comparison joins the outer filter only for ACF, matching the columns
            // selected earlier. ORDER BY NUMBER sorts the mismatching accounts.
            if (file.Equals("ACF", StringComparison.InvariantCultureIgnoreCase))
            {
                sql.Append($" OR CUR <> ACT_CUR");
            }
            sql.Append($@"
            ORDER BY NUMBER");
            return ExeSqlInComDataTable(sql.ToString());
        }

        //TEST3 GLOBAL
        public SqlComDataTable Test3(string bookyear, bool isBookYearInEuro)
        {
            bookyear = SqlText(bookyear);
            // YearVal turns the book-year code into a number for the journal table suffix. When it
            // yields no value, the suffix falls back to "00"; a value of 3 gives "03", and the
            // query reads DBK_03.
            int? tmpYear = SQLTools.YearVal(bookyear);
            string strYear = "00";
            if (tmpYear.HasValue)
            {
                strYear = tmpYear.Value.ToString("00");
            }
            string amountField = isBookYearInEuro ? "AMOUNTEUR" : "AMOUNT";
            // For each journal code, period and document number, the debit and credit totals of
            // the linked ACT lines must balance, and only unbalanced documents are returned. ACT
            // lines are attached when their JNLIDX starts with the journal's DBKID followed by the
            // book year, and DOCTYPE '5' lines stay out of the balance. Debits of 100 against
            // credits of 99.99 on one document produce a row. A journal with no lines gets NULL
            // totals, which never compare unequal, so it is dropped.
            string sql = $@"
            SELECT * FROM
            (
                SELECT DBKCODE, PERIOD, DOCNUMBER, SUM(IIF({amountField} < 0, - {amountField},0)) as the_TotCre, SUM(IIF({amountField} > 0, {amountField},0)) as the_TotDeb
                FROM DBK_{strYear} as DBK
                LEFT JOIN ACT ON ISNULL(ACT.WB_DELETED,0) = 0 AND ACT.JNLIDX LIKE DBKID+'{bookyear}%' AND DOCTYPE <> '5'
                WHERE ISNULL(DBK.WB_DELETED,0) = 0
                GROUP BY DBKCODE, PERIOD, DOCNUMBER
            ) as A 
            WHERE A.the_TotCre <> A.the_TotDeb
            ORDER BY DBKCODE, PERIOD, DOCNUMBER";
            return ExeSqlInComDataTable(sql);
        }

        //TEST 4 GLOBAL
        public SqlComDataTable Test4(bool isOnlyEUR)
        {
            // The batch runs two statements in one command. First it stores in #Match, for each
            // MATCHNO, the earliest live line by WB_RECNO outside the REOPEN journal, with a
            // readable comment built from doctype, account, journal code and document number. DROP
            // TABLE IF EXISTS lets the batch run again on the same connection, where a #Match from
            // an earlier call may still exist.
            StringBuilder sql = new StringBuilder();
            // Each match number is then split by DOCTYPE and account, counting matched and
            // unmatched lines and summing both amount columns. A group is reported when it mixes
            // matched and unmatched lines, when the first line says matched but the euro sum is
            // not zero, when it says unmatched but the sum is zero, or when AMOUNT and AMOUNTEUR
            // disagree in the listed ways. Groups that do not share the first line's doctype and
            // account get NULL from #Match, so only the other tests can select them.
            sql.AppendLine(@"
            DROP TABLE IF EXISTS #Match

            SELECT MATCHNO, ISMATCHED, DOCTYPE, account, COMMENT into #Match
            FROM
            (
	            SELECT MATCHNO, ISMATCHED, DOCTYPE, IIf(DOCTYPE = '3', accountgl, accountrp) as account, (DOCTYPE + TRIM(IIf(DOCTYPE = '3', accountgl, accountrp)) +  ',' + dbkcode + '  ' + docnumber) as comment, row_number() over (partition by MATCHNO order by WB_RECNO) as row_number
	            FROM ACT
	            WHERE ISNULL(WB_DELETED,0) = 0
	            AND MATCHNO <> ''
	            AND dbkcode <> 'REOPEN'
            ) as T
            WHERE row_number = 1

            SELECT R.MATCHNO as MATCHNO, M.COMMENT AS COMMENT ,M.ISMATCHED, MATCHED, SumAmounteur
            FROM
            (
	            SELECT MATCHNO,	DOCTYPE,IIf(DOCTYPE = '3', accountgl, accountrp) as account,
		            SUM(iif(ISNULL(ismatched,0) = 1 , 1 ,0)) as Matched, 
		            SUM(iif(ISNULL(ismatched,0) = 0 , 1 ,0)) as Not_Matched,
		            
                    SUM(AMOUNTEUR) as SumAmounteur,
		            SUM(AMOUNT) as SumAmount
	            FROM ACT 
	            WHERE ISNULL(WB_DELETED,0) = 0
		            AND MATCHNO <> ''
		            AND dbkcode <> 'REOPEN'
	            GROUP BY MATCHNO, DOCTYPE, IIf(DOCTYPE = '3', accountgl, accountrp)
            ) as R
            LEFT JOIN #Match AS M 
                ON M.MATCHNO = R.MATCHNO 
                AND M.account = R.account 
                AND M.DOCTYPE = R.DOCTYPE
            WHERE (Matched > 0 AND Not_Matched > 0)
            OR M.ISMATCHED = 1 AND SumAmounteur <> 0
            OR M.ISMATCHED = 0 AND SumAmounteur = 0
            OR (SumAmount = 0 AND SumAmounteur <> 0 AND Matched > 0)
            OR (SumAmount = 0 AND SumAmounteur = 0 AND Matched = 0)");
            // When the folder works only in euro, a group whose AMOUNT sum is nonzero while its
            // AMOUNTEUR sum is zero, and which has matched lines, is also reported. The appended
            // text starts directly with OR; this works because the previous AppendLine ended the
            // condition with a newline.
            if (isOnlyEUR)
            {
                sql.Append($@"OR (SumAmount <> 0 AND SumAmounteur = 0 AND Matched > 0)");
            }

            return ExeSqlInComDataTable(sql.ToString());
        }

        //TEST 5 GLOBAL
        public SqlComDataTable Test5_ACF_CSF(string bookyear)
        {
            // Finds non-zero lines of the book year whose account is blank or has no live
            // counterpart. DOCTYPE '3' lines are checked against type 3 ACF rows and tagged
            // MISS_ACF. DOCTYPE '1' and '2' lines are checked against CSF rows of the same TYPE
            // and tagged MISS_CSF. The second branch takes its column names from the first, so its
            // account column is read as ACCOUNT, and ORDER BY sorts the whole UNION.
            bookyear = SqlText(bookyear);
            string sql = $@"
            SELECT ACT.WB_RECNO, '3' AS DOCTYPE, ACCOUNTGL as ACCOUNT, DOCNUMBER, DBKCODE, PERIOD, 'MISS_ACF' as [ErrType]
            FROM ACT
            LEFT JOIN ACF ON ACCOUNTGL = ACF.NUMBER AND isnull(ACF.WB_DELETED,0) = 0 AND TYPE = '3'
            WHERE isnull(ACT.WB_DELETED,0) = 0 
                AND AMOUNTEUR <> 0
                AND BOOKYEAR = '{bookyear}'
                AND DOCTYPE = '3'
                AND 
                ( 
                    TRIM(ACCOUNTGL) = ''
                    OR ACF.WB_RECNO is null
                )
            UNION
            SELECT ACT.WB_RECNO, DOCTYPE, ACCOUNTRP, DOCNUMBER, DBKCODE, PERIOD, 'MISS_CSF'
            FROM ACT
            LEFT JOIN CSF ON ACCOUNTRP = CSF.NUMBER AND isnull(CSF.WB_DELETED,0) = 0 AND TYPE = DOCTYPE
            WHERE isnull(ACT.WB_DELETED,0) = 0 
                AND AMOUNTEUR <> 0
                AND BOOKYEAR = '{bookyear}'
                AND DOCTYPE IN ('1','2')
                AND 
                (
                    TRIM(ACCOUNTRP) = ''
                    OR CSF.WB_RECNO is null
                ) 
            ORDER BY WB_RECNO";
            return ExeSqlInComDataTable(sql);
        }

        //TEST 5 GLOBAL
        public SqlComDataTable Test5_ANF(string bookyear)
        {
            // The check is driven entirely by configuration: without a zone count in the folder
            // parameter dictionary, an empty table is returned and the database is not queried.
            // Parameter keys are stored padded to 25 characters and upper-cased, so
            // "SigAsParamZoneCount", which has 19 characters, is looked up as
            // "SIGASPARAMZONECOUNT" followed by six spaces.
            bookyear = SqlText(bookyear);
            Dictionary<string, SQLClass.Param> sqlparams = ((Obdalin.Database.Sql.SqlDatabase)folderDataBase.database).sqlClass.Params;
            SQLClass.Param param;
            int intSigAsParamZoneCount;

            if (!sqlparams.TryGetValue("SigAsParamZoneCount".PadRight(25, ' ').ToUpper(), out param) || !int.TryParse(param.value, out intSigAsParamZoneCount))
            {
                return new SqlComDataTable();
            }

            int tableRefIType = 0;
            // The ANT table handle is needed to ask the database layer for the type of each ZONANA
            // field below.
            folderDataBase.GetTableHandle("ANT", ref tableRefIType);

            StringBuilder sqlUnion = new StringBuilder();

            // Zone i is checked only when its parameter text contains ",USRTYP=AT," (commas on
            // both sides, so the marker cannot sit at the very start or end) and column ZONANA{i}
            // reports field type 4. Each qualifying zone adds one SELECT of live ANT lines of the
            // book year whose non-empty zone value is missing from the live ANF rows with TYPE
            // equal to i. Each row is labelled 'A{i}/' plus the value, so zone 2 with value X
            // reports 'A2/X'.
            for (int i = 1; i <= intSigAsParamZoneCount; i++)
            {
                if (sqlparams.TryGetValue($"SigAsParamZone{i}.Params".PadRight(25, ' ').ToUpper(), out param) && param.value.Contains(",USRTYP=AT,"))
                {
                    int fieldtype = 0;
                    if (folderDataBase.database.GetFieldType(tableRefIType, $"ZONANA{i}", ref fieldtype) == 0 && fieldtype == 4)
                    {
                        if (sqlUnion.Length > 0)
                        {
                            sqlUnion.AppendLine($"UNION");
                        }
                        sqlUnion.AppendLine($@"
                SELECT WB_RECNO, 'A{i}/'+ZONANA{i} as ZONANA, DOCNUMBER, DBKCODE, PERIOD
                FROM ANT
                WHERE ISNULL(WB_DELETED,0) = 0
                    AND BOOKYEAR = '{bookyear}'
                    AND (ZONANA{i} <> '' AND ZONANA{i} NOT IN (SELECT NUMBER FROM ANF WHERE ISNULL(WB_DELETED,0) = 0 AND TYPE = '{i}')) ");
                    }
                }

            }

            // With no qualifying zone there is no SELECT to run, so an empty table is returned
            // instead of sending an ORDER BY on its own.
            if (sqlUnion.Length == 0)
            {
                return new SqlComDataTable();
            }
            sqlUnion.Append("ORDER BY PERIOD,DBKCODE,DOCNUMBER,WB_RECNO");

            return ExeSqlInComDataTable(sqlUnion.ToString());
        }

        //TEST 6 GLOBAL
        public SqlComDataTable Test6(string bookyear)
        {
            // bookyear is copied into @BK, which is declared VARCHAR(1), so only its first
            // character takes part in the comparisons. The batch runs in a fixed order: drop the
            // leftovers of earlier runs, create a helper index on ACT, fill three temp tables,
            // collect breaks in #AllGaps, drop the index again, then return one summary row per
            // journal and period. COLLATE DATABASE_DEFAULT gives the temp-table text columns the
            // folder database's collation instead of tempdb's, so joins between temp tables and
            // ACT do not raise collation conflicts.
            bookyear = SqlText(bookyear);
            SqlComDataTable reader = new SqlComDataTable();
 
            // Three kinds of breaks go into #AllGaps, and sort_key sets their order in STRING_AGG.
            // A jump between consecutive numbers inside a period uses the lower number as key, so
            // 5, 6, 9 gives '6 - 9'. A period whose first number does not follow the previous
            // period's last number in the same journal uses key -1 and is listed first, so 12 then
            // 15 gives '12 - 15'. A blank or non-numeric document uses key 999999 and shows the
            // nearest numeric numbers before and after its first line. Non-numeric numbers count
            // as 0 in FIRST_DOC and LAST_DOC.
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand
            (
            $@"
            DECLARE @BK VARCHAR(1) = '{bookyear}'

            DROP TABLE IF EXISTS #RupStats
            DROP TABLE IF EXISTS #DocNums
            DROP TABLE IF EXISTS #InvalidDocs
            DROP TABLE IF EXISTS #AllGaps

            DROP INDEX IF EXISTS RUPTURE_DOCNUMBERSQL ON ACT
            CREATE NONCLUSTERED INDEX RUPTURE_DOCNUMBERSQL ON [ACT] ([DBKCODE],[BOOKYEAR],[PERIOD],[DOCNUMBER]) INCLUDE ([WB_DELETED],[WB_RECNO])
            
            SELECT
                DBKCODE  COLLATE DATABASE_DEFAULT as DBKCODE,
                PERIOD   COLLATE DATABASE_DEFAULT as PERIOD,
                MIN(ISNULL(TRY_CAST(DOCNUMBER as INT), 0)) as FirstDocPERIOD,
                MAX(ISNULL(TRY_CAST(DOCNUMBER as INT), 0)) as LastDocPERIOD,
                COUNT(DISTINCT DOCNUMBER) as CountDocPeriod
            INTO #RupStats
            FROM ACT
            WHERE ISNULL(WB_DELETED,0) = 0 AND BOOKYEAR = @BK AND DOCNUMBER <> ''
            GROUP BY DBKCODE, PERIOD
            
            SELECT DISTINCT
                DBKCODE  COLLATE DATABASE_DEFAULT as DBKCODE,
                PERIOD   COLLATE DATABASE_DEFAULT as PERIOD,
                TRY_CAST(DOCNUMBER as INT) as num
            INTO #DocNums
            FROM ACT
            WHERE ISNULL(WB_DELETED,0) = 0
                AND BOOKYEAR = @BK
                AND DOCNUMBER <> ''
                AND TRY_CAST(DOCNUMBER as INT) IS NOT NULL

            CREATE NONCLUSTERED INDEX IX_DocNums ON #DocNums(DBKCODE, PERIOD, num)
            
            SELECT
                DBKCODE  COLLATE DATABASE_DEFAULT as DBKCODE,
                PERIOD   COLLATE DATABASE_DEFAULT as PERIOD,
                DOCNUMBER COLLATE DATABASE_DEFAULT as DOCNUMBER,
                MIN(WB_RECNO) as min_recno
            INTO #InvalidDocs
            FROM ACT
            WHERE ISNULL(WB_DELETED,0) = 0
                AND BOOKYEAR = @BK
                AND (DOCNUMBER = '' OR TRY_CAST(DOCNUMBER as INT) IS NULL)
            GROUP BY DBKCODE, PERIOD, DOCNUMBER

            CREATE TABLE #AllGaps(
                DBKCODE  VARCHAR(8)  COLLATE DATABASE_DEFAULT,
                PERIOD   VARCHAR(2)  COLLATE DATABASE_DEFAULT,
                sort_key INT,
                gap_str  VARCHAR(50) COLLATE DATABASE_DEFAULT
            )
            
            INSERT INTO #AllGaps(DBKCODE, PERIOD, sort_key, gap_str)
            SELECT DBKCODE, PERIOD, num,
                CAST(num as VARCHAR(10)) + ' - ' + CAST(nxt as VARCHAR(10))
            FROM
            (
                SELECT DBKCODE, PERIOD, num,
                    LEAD(num) OVER (PARTITION BY DBKCODE, PERIOD ORDER BY num) as nxt
                FROM #DocNums
            ) as T
            WHERE nxt IS NOT NULL AND nxt > num + 1
            
            INSERT INTO #AllGaps(DBKCODE, PERIOD, sort_key, gap_str)
            SELECT DBKCODE, PERIOD, -1,
                CAST(prev_last as VARCHAR(10)) + ' - ' + CAST(FirstDocPERIOD as VARCHAR(10))
            FROM
            (
                SELECT DBKCODE, PERIOD, FirstDocPERIOD,
                    LAG(LastDocPERIOD) OVER (PARTITION BY DBKCODE ORDER BY PERIOD) as prev_last
                FROM #RupStats
            ) as T
            WHERE prev_last IS NOT NULL AND FirstDocPERIOD <> prev_last + 1
            
            INSERT INTO #AllGaps(DBKCODE, PERIOD, sort_key, gap_str)
            SELECT inv.DBKCODE, inv.PERIOD, 999999,
                ISNULL(CAST(nb.prev_num as VARCHAR(10)) + ' - ', '') + ISNULL(CAST(nb.next_num as VARCHAR(10)), '')
            FROM #InvalidDocs as inv
            CROSS APPLY
            (
                SELECT
                    (
                        SELECT MAX(TRY_CAST(d.DOCNUMBER as INT))
                        FROM ACT d
                        WHERE ISNULL(d.WB_DELETED,0) = 0
                            AND d.BOOKYEAR = @BK
                            AND d.DBKCODE COLLATE DATABASE_DEFAULT = inv.DBKCODE
                            AND d.PERIOD  COLLATE DATABASE_DEFAULT = inv.PERIOD
                            AND TRY_CAST(d.DOCNUMBER as INT) IS NOT NULL
                            AND d.WB_RECNO < inv.min_recno
                    ) as prev_num,
                    (
                        SELECT MIN(TRY_CAST(d.DOCNUMBER as INT))
                        FROM ACT d
                        WHERE ISNULL(d.WB_DELETED,0) = 0
                            AND d.BOOKYEAR = @BK
                            AND d.DBKCODE COLLATE DATABASE_DEFAULT = inv.DBKCODE
                            AND d.PERIOD  COLLATE DATABASE_DEFAULT = inv.PERIOD
                            AND TRY_CAST(d.DOCNUMBER as INT) IS NOT NULL
                            AND d.WB_RECNO > inv.min_recno
                    ) as next_num
            ) as nb
            WHERE nb.prev_num IS NOT NULL OR nb.next_num IS NOT NULL

            DROP INDEX IF EXISTS RUPTURE_DOCNUMBERSQL ON ACT

            SELECT s.DBKCODE, s.PERIOD,
                s.FirstDocPERIOD as FIRST_DOC,
                s.LastDocPERIOD  as LAST_DOC,
                s.CountDocPeriod as countdoc,
                g.rupture        as Rupture
            FROM #RupStats as s
            LEFT JOIN
            (
                SELECT DBKCODE, PERIOD,
                    STRING_AGG(gap_str, ' - ') WITHIN GROUP (ORDER BY sort_key) as rupture
                FROM #AllGaps
                GROUP BY DBKCODE, PERIOD
            ) as g ON s.DBKCODE = g.DBKCODE AND s.PERIOD = g.PERIOD
            ORDER BY s.DBKCODE, s.PERIOD"
            ,
            folderConnection, folderTransaction);
            // The DROP, CREATE, SELECT INTO and INSERT statements produce no result sets, so the
            // reader sees only the final summary; Rupture is NULL for journal periods without any
            // break.
            reader.FillData(cmd.ExecuteReader());
            return reader;
        }

        //TEST 14 GLOBAL
        private string IsSpecialCharSql(string fieldName)
        {
            // Returns a SQL predicate, not a result. It is true when the field's first character
            // is not in CHARINKEYFIELDPOST1, or when the trimmed text after that first character
            // contains anything outside space and CHARINKEYFIELD. For 'A-100' the '-' is outside
            // the allowed set, so the row is flagged, while 'A 10/2' passes. A leading space is
            // flagged too, because LEFT reads the untrimmed field. Callers pair the predicate with
            // a non-empty test, so empty values are reported separately.
            return $@"('{CHARINKEYFIELDPOST1}' NOT LIKE '%'+LEFT({fieldName},1)+'%'
                    OR PATINDEX('%[^ {CHARINKEYFIELD}]%', RIGHT(TRIM({fieldName}),LEN(TRIM({fieldName}))-1)) > 0 )";
        }

        /// <summary>
        /// The allowed first characters are upper-case letters and digits only.
        /// </summary>
        private const string CHARINKEYFIELDPOST1 = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        /// <summary>
        /// These are the allowed characters after the first one. They are placed inside a [^...]
        /// pattern, where '#', '(', ')', '*' and '/' stand for themselves.
        /// </summary>
        private const string CHARINKEYFIELD = "ABCDEFGHIJKLMNOPQRSTUVWXYZ #()*/0123456789";

        /// <summary>
        /// Counts rows of the table whose ISMAJOKIDX starts with either year code followed by
        /// MISSINGDOCORDER. The batch first looks the column up in the index properties view, so a
        /// table without that column answers -1 instead of failing. The method also returns -1 when
        /// the scalar is DBNull or not an integer and when the command throws, so callers cannot
        /// tell these cases apart from a missing column.
        /// </summary>
        public int FoundBlankDocOrder(string table, string firstYear, string secondYear)
        {
            table = SqlName(table);
            firstYear = SqlText(firstYear);
            secondYear = SqlText(secondYear);
            string strSql = $@"
            IF (SELECT COUNT(*) FROM Obdalin_Index_Properties_View WHERE [TABLE] = '{table}' AND [Column] = 'ISMAJOKIDX') > 0
            BEGIN 
	            SELECT COUNT(*) as nbrEmpty FROM [{table}] WHERE ISMAJOKIDX LIKE '{firstYear}MISSINGDOCORDER%' OR ISMAJOKIDX LIKE '{secondYear}MISSINGDOCORDER%'
            END
            ELSE
            BEGIN
	            SELECT -1 as nbrEmpty
            END";
            try
            {
                // ExecuteScalar reads the first column of the first row, which is nbrEmpty in both
                // branches of the batch.
                object cmdresult = new System.Data.SqlClient.SqlCommand(strSql, folderConnection, folderTransaction).ExecuteScalar();
                int mrows;
                if (cmdresult != DBNull.Value && System.Int32.TryParse(cmdresult.ToString(), out mrows))
                {
                    return mrows;
                }
            }
            catch (Exception) { }

            return -1;
        }

        // TEST 9 GLOBAL
        public SqlComDataTable Test9_CSF(string bookYearReopen, string bookYearEnd)
        {
            // For every customer and supplier account, the query sums AMOUNTEUR over the ACT lines
            // whose GLCUSTSUPPIDX starts with TYPE + NUMBER and whose BOOKYEAR lies between '0'
            // and bookYearEnd in string order. That sum is set against the REOPEN lines of
            // bookYearReopen, which are found by JNLIDX prefix. HAVING drops accounts with no
            // lines at all, so such accounts appear only through the REOPEN side.
            bookYearReopen = SqlText(bookYearReopen);
            bookYearEnd = SqlText(bookYearEnd);
            // The FULL OUTER JOIN keeps accounts that are present on one side only. A row is
            // returned when the amounts differ and reopen lines exist, when a reopen line has no
            // computed account, when a nonzero computed balance has no reopen line, or when an
            // account has more than one reopen line. ErrType names the first matching reason,
            // MULTI_REOPEN before DIFF_AMOUNT, and stays '' for rows returned for another reason
            // with equal amounts. DISTINCT folds repeated identical reopen lines.
            string sqlCommand = $@"
                SELECT DISTINCT
	            ISNULL(CSF_REOPEN_CALC.TYPE,REOPEN.type) as TYPE, 
	            ISNULL(CSF_REOPEN_CALC.NUMBER,REOPEN.number) as NUMBER, 
	            ISNULL(CSF_REOPEN_CALC.Amounteur,0) as CalcAmounteur,  
	            ISNULL(REOPEN.Amounteur,0) as ReopenAmount,
	            ISNULL(REOPEN_COUNT,0) as countreopen,
	            CASE 
		            WHEN REOPEN_COUNT > 1 THEN 'MULTI_REOPEN'
		            WHEN ISNULL(CSF_REOPEN_CALC.Amounteur,0) <> ISNULL(REOPEN.Amounteur,0) THEN 'DIFF_AMOUNT'
		            ELSE ''
	            END as ErrType
		
            FROM 
            (
	            SELECT TYPE, NUMBER, SUM(AMOUNTEUR) as Amounteur
	            FROM CSF 
	            LEFT JOIN ACT 
		            ON ISNULL(ACT.WB_DELETED,0) = 0 
			            AND ACT.GLCUSTSUPPIDX LIKE CSF.TYPE+CSF.NUMBER+'%'
			            AND BOOKYEAR BETWEEN '0' AND '{bookYearEnd}'
	            WHERE ISNULL(CSF.WB_DELETED,0) = 0
	            GROUP BY TYPE,NUMBER
	            HAVING not SUM(AMOUNTEUR) is null
            ) as CSF_REOPEN_CALC
            FULL OUTER JOIN 
            ( 
	            SELECT ACT.DOCTYPE as type, ACT.ACCOUNTRP as number, AMOUNTEUR , COUNT_REOPEN.COUNT as REOPEN_COUNT
	            FROM ACT 
	            LEFT JOIN 
	            (
		            SELECT DOCTYPE, ACCOUNTRP, COUNT(*) as COUNT
		            FROM ACT 
		            WHERE ISNULL(ACT.WB_DELETED,0) = 0 
			            AND JNLIDX LIKE 'REOPEN{bookYearReopen}%' 
			            AND DOCTYPE IN ('1','2') 
		            GROUP BY DOCTYPE, ACCOUNTRP
	            ) as COUNT_REOPEN 
	            ON ACT.DOCTYPE = COUNT_REOPEN.DOCTYPE AND ACT.ACCOUNTRP = COUNT_REOPEN.ACCOUNTRP
	            WHERE ISNULL(ACT.WB_DELETED,0) = 0 
	            AND JNLIDX LIKE 'REOPEN{bookYearReopen}%' 
	            AND ACT.DOCTYPE IN ('1','2')
            ) as REOPEN
            ON CSF_REOPEN_CALC.TYPE = REOPEN.type AND CSF_REOPEN_CALC.NUMBER = REOPEN.number
            WHERE ( ISNULL(CSF_REOPEN_CALC.Amounteur,0) <> ISNULL(REOPEN.Amounteur,0) AND REOPEN_COUNT <> 0 )
            OR CSF_REOPEN_CALC.NUMBER is null
            OR ( REOPEN.number is null and CSF_REOPEN_CALC.NUMBER is not null and ISNULL(CSF_REOPEN_CALC.Amounteur,0) <> 0)
            OR REOPEN_COUNT > 1";
            return ExeSqlInComDataTable(sqlCommand);
        }

        // TEST 9 GLOBAL
        public SqlComDataTable Test9_ACF(string bookYearReopen, string bookYearEnd)
        {
            // Runs the same comparison for general-ledger accounts flagged ISTOMATCH whose number
            // does not start with 6 or 7. SumVal totals the ACT lines whose GLIDX starts with the
            // account number, up to bookYearEnd. REOPEN_COUNT counts and sums, per ACCOUNTGL, the
            // REOPEN journal lines of period '00' in bookYearReopen. An account with two reopen
            // lines gives MULTI_REOPEN, and one with SumVal 500 against a reopen line of 450 gives
            // DIFF_AMOUNT.
            bookYearReopen = SqlText(bookYearReopen);
            bookYearEnd = SqlText(bookYearEnd);
            string sqlCommand = $@"
            SELECT ACF.TYPE, ACF.NUMBER, 
                   isnull(SumVal,0) as CalcAmounteur ,
                   isnull(REOPEN_COUNT.amounteur,0) as ReopenAmount,
                   isnull(REOPEN_COUNT.COUNT,0) as countReopen,
                   CASE 
	                    WHEN ISNULL(REOPEN_COUNT.COUNT,0) > 1 THEN 'MULTI_REOPEN'
	                    WHEN isnull(SumVal,0) <> isnull(REOPEN_COUNT.amounteur,0) THEN 'DIFF_AMOUNT'
	                    ELSE ''
                   END as ErrType
            FROM ACF
            LEFT JOIN 
	            (
	            SELECT TYPE, NUMBER, SUM(AMOUNTEUR) as SumVal
	            FROM ACF
	            LEFT JOIN ACT 
		            ON ISNULL(ACT.WB_DELETED,0) = 0 
			            AND ACT.GLIDX LIKE ACF.NUMBER+'%'
			            AND BOOKYEAR BETWEEN '0' AND '{bookYearEnd}'
	            WHERE ISNULL(ACF.WB_DELETED,0) = 0
	            AND LEFT(NUMBER,1) NOT IN ('6','7')
	            AND ISNULL(ISTOMATCH,0) = 1
	            GROUP BY TYPE,NUMBER
	            HAVING not SUM(AMOUNTEUR) is null
	            ) as SUM_REOPEN
	                ON SUM_REOPEN.TYPE = ACF.TYPE AND SUM_REOPEN.NUMBER = ACF.NUMBER
            LEFT JOIN 
            (
	            SELECT ACCOUNTGL, COUNT(*) as COUNT, SUM(AMOUNTEUR) as amounteur
	            FROM ACT 
	            WHERE ISNULL(ACT.WB_DELETED,0) = 0 
		            AND DBKCODE = 'REOPEN'
		            AND BOOKYEAR = '{bookYearReopen}'
		            AND PERIOD = '00'
	            GROUP BY ACCOUNTGL
            ) as REOPEN_COUNT
	            ON ACF.NUMBER = REOPEN_COUNT.ACCOUNTGL
            WHERE ISNULL(ACF.WB_DELETED,0) = 0
	            AND LEFT(ACF.NUMBER,1) NOT IN ('6','7')
	            AND ISNULL(ISTOMATCH,0) = 1
	            AND (ISNULL(REOPEN_COUNT.COUNT,0) > 1
	            OR isnull(SumVal,0) <> isnull(REOPEN_COUNT.amounteur,0) )";
            return ExeSqlInComDataTable(sqlCommand);
        }

        //TEST 10 GLOBAL
        public SqlComDataTable Test10()
        {
            // Reports live lines whose euro amount has more than two decimals, found by checking
            // whether the amount times 100 differs from its rounded value. 12.34 gives 1234 - 1234
            // = 0 and passes, while 12.345 gives 1234.5 - 1235 = -0.5 and is reported. No
            // book-year filter applies, so every year is scanned.
            string sqlCommand = $@"
            SELECT wb_recno, accountgl, dbkcode, docnumber, period, bookyear, amounteur
            FROM ACT
            WHERE isnull(wb_deleted,0) = 0
            AND (amounteur * 100) - ROUND(amounteur * 100 , 0) <> 0";
            return ExeSqlInComDataTable(sqlCommand);
        }

        //TEST 12 GLOBAL
        public SqlComDataTable Test12()
        {
            // The loop nests one REPLACE per separator, giving
            // REPLACE(REPLACE(REPLACE(DOCNUMBER,'-',''),',',''),'.',''), so the SQL strips
            // hyphens, commas and dots before it tests the document number.
            string[] SepPosition = { "-", ",", "." };
            string finalstr = string.Empty;

            foreach (string val in SepPosition)
            {
                if (string.IsNullOrEmpty(finalstr))
                {
                    finalstr = "REPLACE(DOCNUMBER,'" + val + "','')";
                }
                else
                {
                    finalstr = $"REPLACE({finalstr},'{val}','')";
                }
            }
            // BYPER rows have an empty book year or period, a period that does not convert to
            // numeric(3), or a book year that is not found inside the string of digits and
            // upper-case letters. DOCNUM rows have an empty number, a number that is not
            // numeric(10) after stripping, or a number that changes when stripped: '12-34' strips
            // to the numeric '1234' but differs from the stored text, so it is reported. No
            // book-year filter applies.
            string sqlCommand = $@"
            SELECT WB_RECNO, ACCOUNTGL, dbkcode, DOCNUMBER, AMOUNTEUR, period, BOOKYEAR, 'BYPER' as ErrType
            FROM ACT
            WHERE isnull(wb_deleted,0) = 0
            AND 
            ( 
                BOOKYEAR = '' 
                OR PERIOD = ''
                OR TRY_CONVERT(numeric(3),period) is null
                OR '0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ' NOT LIKE '%'+BOOKYEAR+'%'
            )   
                UNION
            SELECT WB_RECNO, ACCOUNTGL, dbkcode, DOCNUMBER, AMOUNTEUR, period, BOOKYEAR, 'DOCNUM'
            FROM ACT
            WHERE isnull(wb_deleted,0) = 0
            AND 
            ( 
                DOCNUMBER = ''
                OR TRY_CONVERT(numeric(10),TRIM({finalstr})) is null
                OR DOCNUMBER <> TRIM({finalstr})
            )";
            return ExeSqlInComDataTable(sqlCommand);
        }

        //TEST13 GLOBAL
        public SqlComDataTable Test13_VatMissing(string bookyear)
        {
            // Lists book-year lines whose VAT code has no live CODEVAT row. Lines with an empty
            // VATCODE are not checked here.
            bookyear = SqlText(bookyear);
            string sqlCommand = $@"
            SELECT WB_RECNO,ACCOUNTRP,DBKCODE,DOCNUMBER,DATEDOC,VATCODE
            FROM ACT 
            WHERE ISNULL(WB_DELETED,0) = 0 
                AND BOOKYEAR = '{bookyear}'
                AND VATCODE <> ''
                AND VATCODE NOT IN ( SELECT CODE FROM CODEVAT WHERE ISNULL(WB_DELETED,0) = 0 )
            ORDER BY DBKCODE, DOCNUMBER, DOCORDER, OPCODE
            ";
            return ExeSqlInComDataTable(sqlCommand);
        }

        //TEST13 GLOBAL
        public SqlComDataTable Test13_NoVatInDoc(string bookyear)
        {
            // Reports VAT lines (DOCORDER 'VAT', journal type below '4' in string order) with an
            // empty VATCODE, but only in documents that hold exactly one VAT line. Documents are
            // keyed by account, journal and document number. A document with two VAT lines, one
            // coded and one blank, has countVAT 2 and is not reported.
            bookyear = SqlText(bookyear);
            string sqlCommand = $@"
            SELECT WB_RECNO, ACT.ACCOUNTRP, ACT.DBKCODE, ACT.DOCNUMBER, DATEDOC
            FROM ACT 
            LEFT JOIN (
                SELECT ACCOUNTRP,DBKCODE,DOCNUMBER,COUNT(*) as countVAT
                FROM ACT
                WHERE ISNULL(WB_DELETED,0) = 0 
                AND BOOKYEAR = '{bookyear}'
                AND DOCORDER = 'VAT'
                AND DBKTYPE < '4'
                GROUP BY ACCOUNTRP,DBKCODE,DOCNUMBER
            ) AS V ON ACT.ACCOUNTRP = V.ACCOUNTRP AND ACT.DBKCODE = V.DBKCODE AND ACT.DOCNUMBER = V.DOCNUMBER
            WHERE ISNULL(ACT.WB_DELETED,0) = 0 
                AND BOOKYEAR = '{bookyear}'
                AND DOCORDER = 'VAT'
                AND DBKTYPE < '4'
                AND VATCODE = ''
                AND countVAT = 1
            ORDER BY DBKCODE, DOCNUMBER, DOCORDER, OPCODE
            ";
            return ExeSqlInComDataTable(sqlCommand);
        }

        // TEST14 GLOBAL
        public SqlComDataTable Test14_ACF(string year)
        {
            // year becomes part of the ISINBY column name, so only accounts flagged for that year
            // are checked. Three UNION branches tag a row TYPEERR when TYPE is neither 3 nor 9,
            // EMPTY when NUMBER is blank after trimming, and CHARERR when the number breaks the
            // character rules of IsSpecialCharSql. One account can appear under several tags.
            year = SqlName(year);
            string sqlCommand = $@"
            SELECT WB_RECNO, TYPE, NUMBER, 'TYPEERR' as [ErrType] 
            FROM ACF 
            WHERE ISNULL(WB_DELETED,0) = 0 
            AND ISNULL(ISINBY{year},0) = 1
            AND TYPE NOT IN (3,9)
            UNION
            SELECT WB_RECNO, TYPE, NUMBER, 'EMPTY' 
            FROM ACF 
            WHERE ISNULL(WB_DELETED,0) = 0 
            AND ISNULL(ISINBY{year},0) = 1
            AND TRIM(NUMBER) = ''
            UNION
            SELECT WB_RECNO, TYPE, NUMBER, 'CHARERR' 
            FROM ACF 
            WHERE ISNULL(WB_DELETED,0) = 0 
            AND ISNULL(ISINBY{year},0) = 1
            AND TRIM(NUMBER) != ''
            AND {IsSpecialCharSql("NUMBER")}";
            return ExeSqlInComDataTable(sqlCommand);
        }

        // TEST14 GLOBAL
        public SqlComDataTable Test14_CSF()
        {
            // Applies the same key checks to customers and suppliers, without a book-year flag:
            // blank numbers, numbers with disallowed characters, and types other than 1 or 2.
            string sqlCommand = $@"
            SELECT WB_RECNO,NUMBER,TYPE,'EMPTY' as [ErrType] 
            FROM CSF 
            WHERE ISNULL(WB_DELETED,0) = 0
            AND TRIM(NUMBER) = '' 
                UNION
            SELECT WB_RECNO,NUMBER,TYPE,'CHARERR' 
            FROM CSF
            WHERE ISNULL(WB_DELETED,0) = 0
            AND TRIM(NUMBER) != ''
            AND {IsSpecialCharSql("NUMBER")}
                UNION
            SELECT WB_RECNO,NUMBER,TYPE,'TYPEERR' 
            FROM CSF 
            WHERE ISNULL(WB_DELETED,0) = 0
            AND TYPE NOT IN (1,2)";
            return ExeSqlInComDataTable(sqlCommand);
        }

        // TEST14 GLOBAL
        public SqlComDataTable Test14_ACT(string bookyear)
        {
            // Each UNION branch tags one defect in the book year's lines: a blank GL account on
            // DOCTYPE below '4', a blank partner account on DOCTYPE below '3', disallowed
            // characters in either account, a missing or unknown DOCTYPE, a DATE or DATEDOC that
            // will not convert to DATETIME, or a bad DUEDATE outside DOCTYPE 4 in journals of type
            // below '4'. The EMPTY_ROW branch has no book-year filter and catches lines of any
            // year with both BOOKYEAR and DOCTYPE blank. The DOCTYPE and DBKTYPE comparisons are
            // string comparisons.
            bookyear = SqlText(bookyear);
            string sqlCommand = $@"
            SELECT WB_RECNO, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, ACCOUNTGL, 'EMPTY_GL' as ErrType
                FROM ACT
                WHERE ISNULL(WB_DELETED,0) = 0
                AND BOOKYEAR = '{bookyear}'
                AND DOCTYPE < '4'
                AND TRIM(ACCOUNTGL) = ''
            UNION 
            SELECT WB_RECNO , ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, ACCOUNTGL, 'CHARERR_GL'
                FROM ACT
                WHERE ISNULL(WB_DELETED,0) = 0
                AND BOOKYEAR = '{bookyear}'
                AND TRIM(ACCOUNTGL) != ''
                AND {IsSpecialCharSql("ACCOUNTGL")}
            UNION
            SELECT WB_RECNO, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, ACCOUNTGL, 'EMPTY_RP'
                FROM ACT
                WHERE ISNULL(WB_DELETED,0) = 0
                AND BOOKYEAR = '{bookyear}'
                AND DOCTYPE < '3'
                AND TRIM(ACCOUNTRP) = ''
            UNION 
            SELECT WB_RECNO, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, ACCOUNTGL, 'CHARERR_RP'
                FROM ACT
                WHERE ISNULL(WB_DELETED,0) = 0
                AND BOOKYEAR = '{bookyear}'
                AND TRIM(ACCOUNTRP) != ''
                AND {IsSpecialCharSql("ACCOUNTRP")}
            UNION
            SELECT WB_RECNO, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, ACCOUNTGL, IIF(DOCTYPE = '0' OR DOCTYPE = '','EMPTY_DOCTYPE' , 'DOCTYPEERR')
                FROM ACT
                WHERE ISNULL(WB_DELETED,0) = 0
                AND BOOKYEAR = '{bookyear}'
                AND ( DOCTYPE NOT IN('1','2','3','4','5')
                OR DOCTYPE = '0' 
                OR DOCTYPE = '' )
            UNION 
            SELECT WB_RECNO, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, ACCOUNTGL, 'EMPTY_DATE'
                FROM ACT
                WHERE ISNULL(WB_DELETED,0) = 0
                AND BOOKYEAR = '{bookyear}'
                AND TRY_CONVERT(DATETIME,DATE) is null
            UNION 
            SELECT WB_RECNO, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, ACCOUNTGL, 'EMPTY_DATEDOC'
                FROM ACT
                WHERE ISNULL(WB_DELETED,0) = 0
                AND BOOKYEAR = '{bookyear}'
                AND TRY_CONVERT(DATETIME,DATEDOC) is null
            UNION 
            SELECT WB_RECNO, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, ACCOUNTGL, 'EMPTY_DUEDATE'
                FROM ACT
                WHERE ISNULL(WB_DELETED,0) = 0
                AND BOOKYEAR = '{bookyear}'
                AND TRY_CONVERT(DATETIME,DUEDATE) is null
                AND DOCTYPE <> '4'
                AND DBKTYPE < '4'
            UNION
            SELECT WB_RECNO, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, ACCOUNTGL, 'EMPTY_ROW'
                FROM ACT
                WHERE ISNULL(WB_DELETED,0) = 0
                AND LEN(TRIM(BOOKYEAR)) = 0
                AND LEN(TRIM(DOCTYPE)) = 0";
            return ExeSqlInComDataTable(sqlCommand);
        }

        // TEST14 GLOBAL
        public SqlComDataTable Test14_CSF_IBAN(bool updateDB)
        {
            // All findings collect in #CSF_IBAN_CHECK. Every step after the first skips WB_RECNO
            // values already in the table, so a record is reported under the first rule it breaks,
            // in the order written here. The steps must stay in this order, and the optional BIC
            // update must run before the BIC checks so that codes it fills are judged after they
            // are filled.
            StringBuilder sqlCommand = new StringBuilder();
            // A temp table lives until the session ends or it is dropped, so this clears a table
            // left by an earlier call on the same connection.
            sqlCommand.AppendLine($"DROP TABLE IF EXISTS #CSF_IBAN_CHECK;");
            // SELECT INTO creates the table and sizes ErrType from this query's expressions.
            // 'LEN_IBAN' plus SPACE(20) makes the column 28 characters wide. Without the padding
            // it would be only as wide as 'CHECK_IBAN' (10), and the later 11-character labels
            // 'BAD_IBAN_BE' and 'IBAN_BE_ERR' would not fit. Live IBANs of 10 characters or fewer
            // are tagged LEN_IBAN; longer ones the validity function rejects are tagged
            // CHECK_IBAN, and '$OK' and '$NOT_CHECKED' count as accepted.
            sqlCommand.AppendLine($@"
            SELECT WB_RECNO, NUMBER, TYPE, 'LEN_IBAN'+SPACE(20) as ErrType INTO #CSF_IBAN_CHECK
                FROM CSF
                WHERE ISNULL(WB_DELETED,0) = 0
                AND TYPE IN ('1','2')
                AND IBANAUTO <> ''
                AND LEN(TRIM(IBANAUTO)) <= 10
            UNION
            SELECT WB_RECNO, NUMBER, TYPE, 'CHECK_IBAN'
                FROM CSF
                WHERE ISNULL(WB_DELETED,0) = 0
                AND TYPE IN ('1','2')
                AND IBANAUTO <> ''
                AND LEN(TRIM(IBANAUTO)) > 10
                AND [ObdalinClassicDB].[dbo].[IBAN_CheckValidity](IBANAUTO) NOT IN ('$OK','$NOT_CHECKED')
            ");

            // With updateDB the batch writes to CSF. BICAUTO is set to the BIC computed from the
            // IBAN's first two characters and the three characters starting at position 5 of the
            // cleaned IBAN. This happens only for records not yet flagged, whose computed BIC is
            // non-empty and whose stored BIC is empty or different. The update runs inside the
            // folder transaction, so it is committed or rolled back with that transaction.
            if (updateDB)
            {
                sqlCommand.AppendLine($@"
                UPDATE [CSF] SET BICAUTO = [ObdalinClassicDB].[dbo].[IBAN_CalculBic](LEFT(IBANAUTO,2),SUBSTRING([ObdalinClassicDB].[dbo].IBAN_CleanString(IBANAUTO),5,3))
                WHERE WB_RECNO IN 
                (
                    SELECT WB_RECNO
                    FROM [CSF]
	                WHERE ISNULL(WB_DELETED,0) = 0
	                AND TYPE IN ('1','2')
	                AND WB_RECNO NOT IN (SELECT WB_RECNO FROM #CSF_IBAN_CHECK)
                    AND IBANAUTO <> '' 
                    AND [ObdalinClassicDB].[dbo].[IBAN_CalculBic](LEFT(IBANAUTO,2),SUBSTRING([ObdalinClassicDB].[dbo].IBAN_CleanString(IBANAUTO),5,3)) <> ''
	                AND 
                    ( 
                        BICAUTO = '' 
                        OR BICAUTO <> [ObdalinClassicDB].[dbo].[IBAN_CalculBic](LEFT(IBANAUTO,2),SUBSTRING([ObdalinClassicDB].[dbo].IBAN_CleanString(IBANAUTO),5,3))
                    )   
                );");
            }


            // EMPTY_BIC: an IBAN is present but no BIC is stored.
            sqlCommand.AppendLine($@"INSERT INTO #CSF_IBAN_CHECK(WB_RECNO, NUMBER, TYPE, ERRTYPE)
                             SELECT WB_RECNO, NUMBER, TYPE, 'EMPTY_BIC'  
                                FROM [CSF]
                                WHERE ISNULL(WB_DELETED,0) = 0
                                AND TYPE IN ('1','2')
                                AND WB_RECNO NOT IN (SELECT WB_RECNO FROM #CSF_IBAN_CHECK)
                                AND BICAUTO = ''
                                AND IBANAUTO <> '';");

            // ERR_BIC: the BIC computed from the IBAN is non-empty and differs from the stored
            // one. A computed '' means no BIC could be derived and is not treated as a finding.
            sqlCommand.AppendLine($@"INSERT INTO #CSF_IBAN_CHECK(WB_RECNO, NUMBER, TYPE, ERRTYPE)
                             SELECT WB_RECNO, NUMBER, TYPE, 'ERR_BIC'
                                FROM [CSF]
                                WHERE ISNULL(WB_DELETED,0) = 0
                                AND TYPE IN('1','2')
                                AND WB_RECNO NOT IN(SELECT WB_RECNO FROM #CSF_IBAN_CHECK)
                                AND BICAUTO <> ''
                                AND IBANAUTO <> '' 
                                AND [ObdalinClassicDB].[dbo].[IBAN_CalculBic](LEFT(IBANAUTO,2),
                                    SUBSTRING([ObdalinClassicDB].[dbo].[IBAN_CleanString](IBANAUTO),5,3)) NOT IN ('',BICAUTO);");

            // A second ERR_BIC rule applies to the remaining records: the BIC-for-IBAN check
            // function returns 0 for the stored BIC.
            sqlCommand.AppendLine($@"INSERT INTO #CSF_IBAN_CHECK(WB_RECNO, NUMBER, TYPE, ERRTYPE)
                             SELECT WB_RECNO, NUMBER, TYPE, 'ERR_BIC'
                                FROM [CSF]
                                WHERE ISNULL(WB_DELETED,0) = 0
                                AND TYPE IN('1','2')
                                AND WB_RECNO NOT IN(SELECT WB_RECNO FROM #CSF_IBAN_CHECK)
                                AND BICAUTO <> ''
                                AND IBANAUTO <> ''
                                AND [ObdalinClassicDB].[dbo].[IBAN_CheckBICForIban](BICAUTO,IBANAUTO) = 0;");

            // EMPTY_IBAN: a BIC is stored without any IBAN.
            sqlCommand.AppendLine($@"INSERT INTO #CSF_IBAN_CHECK(WB_RECNO, NUMBER, TYPE, ERRTYPE)
                             SELECT WB_RECNO, NUMBER, TYPE, 'EMPTY_IBAN'
                                FROM [CSF]
                                WHERE ISNULL(WB_DELETED,0) = 0
                                AND TYPE IN('1','2')
                                AND WB_RECNO NOT IN(SELECT WB_RECNO FROM #CSF_IBAN_CHECK)
                                AND BICAUTO <> ''
                                AND IBANAUTO = '';");

            // BAD_IBAN_BE: the country is blank or BE, a domestic account number exists, and both
            // IBAN and BIC are empty.
            sqlCommand.AppendLine($@"INSERT INTO #CSF_IBAN_CHECK(WB_RECNO, NUMBER, TYPE, ERRTYPE)
                             SELECT WB_RECNO, NUMBER, TYPE, 'BAD_IBAN_BE'
                                FROM [CSF]
                                WHERE ISNULL(WB_DELETED,0) = 0
                                AND TYPE IN('1','2')
                                AND WB_RECNO NOT IN(SELECT WB_RECNO FROM #CSF_IBAN_CHECK)
                                AND BICAUTO = ''
                                AND IBANAUTO = ''
                                AND TRIM(COUNTRY) IN ('','BE')
                                AND BNKACCNT <> '';");
            // The last step inserts two rule sets in one statement. NOT_BBAN covers blank- or
            // BE-country records that hold an IBAN but no domestic account. IBAN_BE_ERR applies
            // when both the IBAN and the BIC differ from those derived from the domestic account.
            // The opposite BNKACCNT tests keep a record from matching both branches of the UNION.
            sqlCommand.AppendLine($@"
                INSERT INTO #CSF_IBAN_CHECK(WB_RECNO, NUMBER, TYPE, ERRTYPE)
	            SELECT WB_RECNO, NUMBER, TYPE, 'NOT_BBAN' 
                    FROM CSF
                    WHERE ISNULL(WB_DELETED,0) = 0
                    AND TYPE IN('1','2')
                    AND WB_RECNO NOT IN(SELECT WB_RECNO FROM #CSF_IBAN_CHECK)
                    AND TRIM(COUNTRY) IN ('','BE')
                    AND BNKACCNT = ''
                    AND IBANAUTO <> ''    
                UNION 
                SELECT WB_RECNO, NUMBER, TYPE, 'IBAN_BE_ERR' 
                    FROM CSF
                    WHERE ISNULL(WB_DELETED,0) = 0
                    AND TYPE IN('1','2')
                    AND WB_RECNO NOT IN(SELECT WB_RECNO FROM #CSF_IBAN_CHECK)
                    AND TRIM(COUNTRY) IN ('','BE')
                    AND BNKACCNT <> ''
                    AND IBANAUTO <> [ObdalinClassicDB].[dbo].[IBAN_FromBBAN_BE](BNKACCNT)
                    AND BICAUTO <> [ObdalinClassicDB].[dbo].[IBAN_CalculBic]('BE',SUBSTRING([ObdalinClassicDB].[dbo].[IBAN_FromBBAN_BE](BNKACCNT),3,3));");
            // The final SELECT is the only result set of the batch, and its rows are ordered by
            // account number, not by rule.
            sqlCommand.AppendLine($"SELECT * FROM #CSF_IBAN_CHECK ORDER BY NUMBER;");

            return ExeSqlInComDataTable(sqlCommand.ToString());
        }

        // TEST14 GLOBAL
        public SqlComDataTable Test14_BPAYBENEF_IBAN(bool updateDB)
        {
            // Beneficiary records have three account slots, NUMCPT1..3 with SWIFTCPT1..3, and
            // DISPLAYCPT tells which slot a record uses. Each rule is generated once per slot and
            // joined with UNION, and only type 2 records are checked. #BPAYBENEF_IBAN_CHECK
            // collects the findings, and each later step skips records already in it, so the first
            // failing rule wins.
            StringBuilder sqlCommand = new StringBuilder();
            sqlCommand.AppendLine($"DROP TABLE IF EXISTS #BPAYBENEF_IBAN_CHECK;");

            // INTO is added only when i is 1, because in a UNION the INTO clause belongs to the
            // first SELECT and creates the table for all branches. ErrType is sized from
            // 'EMPTY_NUMCPT' and 'FALSE_FORCPT', both 12 characters, and the longest later label,
            // 'ERR_BIC_CALC', also has 12. EMPTY_NUMCPT means a BIC without an account number.
            // FALSE_FORCPT means an account not starting with 'BE' whose FORCPT flag is 0 or NULL.
            for (int i = 1; i <= 3; i++)
            {
                sqlCommand.Append($@"
                    SELECT WB_RECNO, NUMBER, TYPE, 'EMPTY_NUMCPT' as ErrType {(i == 1 ? "INTO #BPAYBENEF_IBAN_CHECK" : "")}
                        FROM [BPAYBENEF]
                        WHERE ISNULL(WB_DELETED,0) = 0
                        AND TYPE = 2
                        AND DISPLAYCPT = {i}
                        AND NUMCPT{i} = '' 
                        AND SWIFTCPT{i} <> ''
                    UNION 
                    SELECT WB_RECNO, NUMBER, TYPE, 'FALSE_FORCPT'  
                        FROM [BPAYBENEF]
                        WHERE ISNULL(WB_DELETED,0) = 0
                        AND TYPE = 2
                        AND DISPLAYCPT = {i}
                        AND NUMCPT{i} <> '' 
                        AND SWIFTCPT{i} <> ''
                        AND ISNULL(FORCPT{i},0) = 0
                        AND LEFT(NUMCPT{i},2) <> 'BE'");
                if (i < 3)
                {
                    sqlCommand.AppendLine($"UNION");
                }
            }

            // ERR_IBAN: the account number in the displayed slot fails the validity function,
            // where '$OK' and '$NOT_CHECKED' count as accepted. The INSERT prefix is written once,
            // and the three SELECTs that follow are joined by UNION.
            sqlCommand.AppendLine($"INSERT INTO #BPAYBENEF_IBAN_CHECK(WB_RECNO, NUMBER, TYPE, ERRTYPE)");
            for (int i = 1; i <= 3; i++)
            {
                sqlCommand.AppendLine($@"SELECT WB_RECNO, NUMBER, TYPE, 'ERR_IBAN'
                                FROM [BPAYBENEF]
                                WHERE ISNULL(WB_DELETED,0) = 0
                                AND TYPE = 2
                                AND DISPLAYCPT = {i}
                                AND WB_RECNO NOT IN (SELECT WB_RECNO FROM #BPAYBENEF_IBAN_CHECK)
                                AND NUMCPT{i} <> '' 
                                AND [ObdalinClassicDB].[dbo].[IBAN_CheckValidity](NUMCPT{i}) NOT IN ('$OK', '$NOT_CHECKED')");
                if (i < 3)
                {
                    sqlCommand.AppendLine($"UNION");
                }
            }

            // With updateDB, each slot's SWIFTCPT is set to the BIC computed from its account
            // number. This applies to valid accounts with a derivable BIC whose stored value is
            // empty or different, and only to records not flagged so far. The update runs before
            // the BIC checks, so slots it fills are no longer EMPTY_BIC.
            if (updateDB)
            {
                for (int i = 1; i <= 3; i++)
                {
                    sqlCommand.AppendLine($@"
                    UPDATE [BPAYBENEF] SET SWIFTCPT{i} = [ObdalinClassicDB].[dbo].[IBAN_CalculBic](LEFT(NUMCPT{i},2),SUBSTRING([ObdalinClassicDB].[dbo].IBAN_CleanString(NUMCPT{i}),5,3))
                    WHERE WB_RECNO IN (
                    SELECT WB_RECNO
                    FROM [BPAYBENEF]
	                WHERE ISNULL(WB_DELETED,0) = 0
	                AND TYPE = 2
	                AND DISPLAYCPT = {i}
	                AND WB_RECNO NOT IN (SELECT WB_RECNO FROM #BPAYBENEF_IBAN_CHECK)
                    AND NUMCPT{i} <> '' 
                    AND [ObdalinClassicDB].[dbo].[IBAN_CheckValidity](NUMCPT{i}) IN ('$OK', '$NOT_CHECKED')
                    AND [ObdalinClassicDB].[dbo].[IBAN_CalculBic](LEFT(NUMCPT{i},2),SUBSTRING([ObdalinClassicDB].[dbo].IBAN_CleanString(NUMCPT{i}),5,3)) <> ''
	                AND 
                        ( 
                            SWIFTCPT{i} = '' 
                            OR SWIFTCPT{i} <> [ObdalinClassicDB].[dbo].[IBAN_CalculBic](LEFT(NUMCPT{i},2),SUBSTRING([ObdalinClassicDB].[dbo].IBAN_CleanString(NUMCPT{i}),5,3))
                        )   
                    );
                    ");
                }
            }

            // EMPTY_BIC: a valid account number in the displayed slot has no BIC.
            sqlCommand.Append($"INSERT INTO #BPAYBENEF_IBAN_CHECK(WB_RECNO, NUMBER, TYPE, ERRTYPE) ");
            for (int i = 1; i <= 3; i++)
            {
                sqlCommand.AppendLine($@"
                SELECT WB_RECNO, NUMBER, TYPE, 'EMPTY_BIC'  
                    FROM [BPAYBENEF]
                    WHERE ISNULL(WB_DELETED,0) = 0
                    AND TYPE = 2
                    AND DISPLAYCPT = {i}
                    AND WB_RECNO NOT IN (SELECT WB_RECNO FROM #BPAYBENEF_IBAN_CHECK)
                    AND [ObdalinClassicDB].[dbo].[IBAN_CheckValidity](NUMCPT{i}) IN ('$OK', '$NOT_CHECKED')
                    AND SWIFTCPT{i} = ''
                    AND NUMCPT{i} <> ''");
                if (i < 3)
                {
                    sqlCommand.AppendLine($"UNION");
                }
            }

            // ERR_BIC_CALC: both fields are filled, and either the account is invalid or its
            // computed BIC is non-empty and differs from the stored one.
            sqlCommand.Append($"INSERT INTO #BPAYBENEF_IBAN_CHECK(WB_RECNO, NUMBER, TYPE, ERRTYPE) ");
            for (int i = 1; i <= 3; i++)
            {
                sqlCommand.AppendLine($@"
                SELECT WB_RECNO, NUMBER, TYPE, 'ERR_BIC_CALC'
                    FROM [BPAYBENEF]
                    WHERE ISNULL(WB_DELETED,0) = 0
                    AND TYPE = 2
                    AND DISPLAYCPT = {i}
                    AND WB_RECNO NOT IN(SELECT WB_RECNO FROM #BPAYBENEF_IBAN_CHECK)
                    AND SWIFTCPT{i} <> ''
                    AND NUMCPT{i} <> ''
                    AND 
                    (
                        [ObdalinClassicDB].[dbo].[IBAN_CheckValidity](NUMCPT{i}) NOT IN ('$OK', '$NOT_CHECKED')
                        OR [ObdalinClassicDB].[dbo].[IBAN_CalculBic](LEFT(NUMCPT{i}, 2), SUBSTRING([ObdalinClassicDB].[dbo].IBAN_CleanString(NUMCPT{i}), 5, 3)) NOT IN ('',SWIFTCPT{i})
                    )");
                if (i < 3)
                {
                    sqlCommand.AppendLine($"UNION");
                }
            }

            // ERR_BIC: the account is invalid, the computed BIC is non-empty and differs from the
            // stored one, and the BIC-for-account function returns 1.
            sqlCommand.Append($"INSERT INTO #BPAYBENEF_IBAN_CHECK(WB_RECNO, NUMBER, TYPE, ERRTYPE) ");
            for (int i = 1; i <= 3; i++)
            {
                sqlCommand.AppendLine($@"
                SELECT WB_RECNO, NUMBER, TYPE, 'ERR_BIC'
                    FROM [BPAYBENEF]
                    WHERE ISNULL(WB_DELETED,0) = 0
                    AND TYPE = 2
                    AND DISPLAYCPT = {i}
                    AND WB_RECNO NOT IN(SELECT WB_RECNO FROM #BPAYBENEF_IBAN_CHECK)
                    AND SWIFTCPT{i} <> ''
                    AND NUMCPT{i} <> ''
                    AND [ObdalinClassicDB].[dbo].[IBAN_CheckValidity](NUMCPT{i}) NOT IN ('$OK', '$NOT_CHECKED')
                    AND [ObdalinClassicDB].[dbo].[IBAN_CalculBic](LEFT(NUMCPT{i}, 2), SUBSTRING([ObdalinClassicDB].[dbo].IBAN_CleanString(NUMCPT{i}), 5, 3)) NOT IN ('',SWIFTCPT{i})
                    AND [ObdalinClassicDB].[dbo].[IBAN_CheckBICForIban](SWIFTCPT{i},NUMCPT{i} ) = 1");
                if (i < 3)
                {
                    sqlCommand.AppendLine($"UNION");
                }
            }


            // The findings are returned ordered by beneficiary number.
            sqlCommand.Append($"SELECT * FROM #BPAYBENEF_IBAN_CHECK ORDER BY NUMBER");
            return ExeSqlInComDataTable(sqlCommand.ToString());
        }

        //TEST 17 GLOBAL
        public SqlComDataTable Test17_CheckVAT(string bookyear)
        {
            // Reports non-zero lines with DOCTYPE '4' in the book year, outside the REOPEN
            // journal.
            bookyear = SqlText(bookyear);
            string sqlCommand = $@"
            SELECT WB_RECNO, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, 'VAT' as ERRTYPE
            FROM ACT
            WHERE ISNULL(WB_DELETED,0) = 0
            AND BOOKYEAR = '{bookyear}'
            AND DBKCODE <> 'REOPEN'
            AND DOCTYPE = '4'
            AND AMOUNTEUR <> 0";
            return ExeSqlInComDataTable(sqlCommand);
        }

        //TEST 17 GLOBAL
        public SqlComDataTable Test17_CheckNumFields(string bookyear)
        {
            // For each listed numeric column, builds a CASE branch and a WHERE term that catch
            // values strictly between -0.00001 and 0.00001 but not zero. A line with AMOUNT
            // 0.000004 is reported as 'AMOUNT'. When several columns qualify, ERRTYPE names the
            // first one in array order, because CASE stops at its first true branch.
            bookyear = SqlText(bookyear);
            string[] fields = { "AMOUNT", "AMOUNTEUR", "VATBASE", "CURRAMOUNT", "CUREURBASE", "VATTAX" };
            StringBuilder sqlCondition = new StringBuilder();
            StringBuilder sqlWhere = new StringBuilder();
            foreach (string elem in fields)
            {
                // The separator depends on sqlCondition before this iteration appends to it, so
                // the first term gets no leading OR and the result reads (a) OR (b) and so on.
                if (sqlCondition.Length > 0)
                {
                    sqlWhere.Append(" OR ");
                }
                sqlCondition.AppendLine($"WHEN {elem} > -0.00001 AND {elem} < 0.00001 AND {elem} <> 0 THEN '{elem}'");
                sqlWhere.AppendLine($"({elem} > -0.00001 AND {elem} < 0.00001 AND {elem} <> 0)");
            }
            string sqlCommand = $@"
            SELECT WB_RECNO, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, 
                   CASE 
                    {sqlCondition.ToString()}
                   END as ERRTYPE
            FROM ACT
            WHERE ISNULL(WB_DELETED,0) = 0
            AND BOOKYEAR = '{bookyear}'
            AND ({sqlWhere.ToString()})";
            return ExeSqlInComDataTable(sqlCommand);
        }

        //TEST 17 (fixed) GLOBAL
        public SqlComDataTable Test17BIS(string bookyear, string yearField, decimal dRate)
        {
            //a) Calcul Vat dedductible comparé à l'écriture TVA. A noter que dans le cas d'un REOPEN avec paramètre mêmes sens VATNDED=% = 100%, l'algoritme peut produire un faux positif
            //(exemple: 120€ d'une note de crédit passés en débit au lieu d'en crédit, 20% de TVA, 120€ + TVADED 20% = 120€ au lieu de -12 € + TVADED -2.40 valant -120€ pour le test qui additionne les 2 TVA et obtient -144€).Pas d'impact sur le dossier comptable...

            //b) Calcul amounteur nul

            bookyear = SqlText(bookyear);
            // yearField picks the ACF index column GLNUMBER{yearField}IDX, which is matched
            // against '3' plus the line's GL account. dRate is written with the invariant culture,
            // so its SQL literal always uses a dot. Three row groups share one ORDER BY:
            // AMOUNTZERO for zero-euro GL lines on accounts whose CENTRALID does not start with
            // 'V', except VAT lines whose code has deduction type '1'; AMOUNTZERO for zero-euro
            // lines in journals of type 4 or 5 outside DOCTYPE 4; and AMOUNTEUR_INCONSISTENT for
            // non-deductible VAT lines.
            yearField = SqlName(yearField);
            // The inconsistency check rebuilds the expected non-deductible VAT per journal,
            // document and VAT code. Each base line's euro amount is multiplied by its MULTI
            // percentage from COMMENTEXT divided by 100, or by dRate when there is no MULTI item;
            // the products are summed, then multiplied by the code's RATE/100. Base 1000, no
            // MULTI, dRate 0.5 and RATE 21 give 105, so a VAT line of 105.02 passes and one of
            // 105.03 is reported. A VAT line with no matching base group gets a NULL expectation
            // and is never reported.
            string sql = $@"
            SELECT * 
            FROM
            (
                SELECT ACT.WB_RECNO ,ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, DOCORDER, 'AMOUNTZERO' as ErrType
                FROM ACT
                    JOIN ACF ON isnull(ACF.WB_DELETED,0) = 0 AND ACF.GLNUMBER{yearField}IDX = '3'+ACT.ACCOUNTGL
                WHERE isnull(ACT.WB_DELETED,0) = 0 
                AND BOOKYEAR = '{bookyear}'
                AND DBKCODE <> 'REOPEN'
                AND AMOUNTEUR = 0
                AND DOCTYPE = '3'
                AND LEFT(ACF.CENTRALID,1) <> 'V'
                AND (
		                DOCORDER <> 'VAT' 
		                OR ACT.VATCODE NOT IN (SELECT CODE
								                FROM CODEVAT
								                WHERE isnull(WB_DELETED,0) = 0 
								                AND TYPDED = '1')
	                )

                UNION

                SELECT ACT.WB_RECNO ,ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, DOCORDER, 'AMOUNTZERO' as ErrType
                FROM ACT
                WHERE isnull(ACT.WB_DELETED,0) = 0 
                AND BOOKYEAR = '{bookyear}'
                AND DBKCODE <> 'REOPEN'
                AND AMOUNTEUR = 0
                AND DBKTYPE IN ('4','5')
                AND DOCTYPE <> '4' 

                UNION 

                SELECT WB_RECNO ,ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, DOCORDER, 'AMOUNTEUR_INCONSISTENT' as ErrType 
                FROM
                (
	                SELECT V.WB_RECNO, ACCOUNTRP, DATEDOC, V.DBKCODE, V.DOCNUMBER, V.DOCORDER, V.VATCODE, V.AMOUNTEUR, M.amounteurCalc * (CODEVAT.RATE/100) as VatnDedcalc
	                FROM ACT as V
	                LEFT JOIN 
	                (
		                SELECT DBKCODE, 
		                DOCNUMBER, 
		                VATIMPUT, 
		                SUM(AMOUNTEUR * CASE
		                WHEN COMMENTEXT <> '' AND ObdalinClassicDB.dbo.GetItemValueInList(COMMENTEXT,'MULTI') <> ''
			                THEN  CONVERT(NUMERIC(17,3),ObdalinClassicDB.dbo.GetItemValueInList(COMMENTEXT,'MULTI')) / 100
			                ELSE  {dRate.ToString(System.Globalization.CultureInfo.InvariantCulture)}
		                END) as amounteurCalc
		                FROM ACT
		                WHERE ISNULL(WB_DELETED,0) = 0
		                AND BOOKYEAR = '{bookyear}'
		                AND DBKCODE <> 'REOPEN'
		                AND DOCTYPE <> '5'
		                AND VATIMPUT <> ''
		                GROUP BY DBKCODE, DOCNUMBER, VATIMPUT
	                ) as M
		                ON V.DOCNUMBER = M.DOCNUMBER
		                AND V.DBKCODE = M.DBKCODE
		                AND V.VATCODE = M.VATIMPUT
	                JOIN CODEVAT 
		                ON ISNULL(CODEVAT.WB_DELETED,0) = 0 
		                AND V.VATCODE = CODEVAT.CODE 
		                AND CODEVAT.TYPDED = '2'
	                WHERE ISNULL(V.WB_DELETED,0) = 0
		                AND V.BOOKYEAR = '{bookyear}'
		                AND V.DBKCODE <> 'REOPEN'
		                AND V.DOCTYPE <> '5'
		                AND V.DOCORDER = 'VAT'
		                AND V.COMMENTEXT <> ''
		                AND ObdalinClassicDB.dbo.GetItemValueInList(V.COMMENTEXT,'VATNDED') <> ''
		                AND V.VATCODE <> ''
                ) as CHECK_VAT_DED
                WHERE AMOUNTEUR <> VatnDedcalc 
                AND (AMOUNTEUR < VatnDedcalc - 0.02 OR AMOUNTEUR > VatnDedcalc + 0.02)
            ) as T
            ORDER BY DBKCODE,DOCNUMBER,DOCORDER
            ";
            return ExeSqlInComDataTable(sql);
        }

        // TEST 17 GLOBAL  
        public SqlComDataTable Test17_CheckDBKTYPE(string bookyear, string year)
        {
            // Delegates to Check_DBKTypeACT with journal types 4 and 5.
            return Check_DBKTypeACT(bookyear, year, new string[] { "4", "5" });
        }

        // TEST 18 GLOBAL
        public SqlComDataTable Test18_Customer(string bookyear)
        {
            // Checks customer documents: DOCTYPE '1' lines in journals of type 2 or 3.
            return GetSQlToCheckMultipleTransaction(bookyear, "1", new string[] { "2", "3" });
        }

        // TEST 18 GLOBAL
        public SqlComDataTable Test18_Supplier(string bookyear)
        {
            // Checks supplier documents: DOCTYPE '2' lines in journals of type 0 or 1.
            return GetSQlToCheckMultipleTransaction(bookyear, "2", new string[] { "0", "1" });
        }

        // TEST 18 GLOBAL
        private SqlComDataTable GetSQlToCheckMultipleTransaction(string bookyear, string docType, string[] dbkTypes)
        {
            // Reports documents, keyed by journal code and document number, that hold more than
            // one line of the given DOCTYPE within the given journal types, and shows the line
            // with the smallest WB_RECNO for each. The journal types are joined into a quoted
            // list, so { "2", "3" } becomes '2', '3' inside IN (...).
            bookyear = SqlText(bookyear);
            string dbkTypesAsString = string.Empty;
            foreach (string dbkType in dbkTypes)
            {
                if (!string.IsNullOrEmpty(dbkTypesAsString))
                {
                    dbkTypesAsString += ", ";
                }
                dbkTypesAsString = dbkTypesAsString + "'" + dbkType + "'";
            }
            string sqlCommand = $@"
                SELECT ACT.WB_RECNO,A.DBKCODE,A.DOCNUMBER,ACCOUNTRP,DATEDOC
                FROM 
                (
	                SELECT DBKCODE,DOCNUMBER,MIN(WB_RECNO) WB_RECNO,COUNT(*) as [countdoc]
	                FROM [ACT]
	                WHERE ISNULL(WB_DELETED,0) = 0 
	                AND DOCTYPE = '{docType}'
	                AND DBKTYPE IN ({dbkTypesAsString})
	                AND BOOKYEAR = '{bookyear}'
	                GROUP BY DBKCODE, DOCNUMBER
	                HAVING COUNT(*) > 1
                ) as A
                LEFT JOIN ACT ON A.WB_RECNO = ACT.WB_RECNO
                ORDER BY A.DBKCODE,A.DOCNUMBER";

            return ExeSqlInComDataTable(sqlCommand);
        }

        // TEST19 GLOBAL
        public SqlComDataTable Test19(string bookyear, string year)
        {
            // Reports customer and supplier lines in journals of type 0 to 3 whose GL account is
            // not a live ACF account of the year with the matching central kind. DOCTYPE '1' needs
            // a CENTRALID starting with 'C', and DOCTYPE '2' one starting with 'S'. ERRTYPE is
            // ERR_CUST for DOCTYPE '1' and ERR_SUPP otherwise.
            bookyear = SqlText(bookyear);
            year = SqlName(year);
            string sqlCommand = $@"
            SELECT WB_RECNO, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, ACCOUNTGL, IIF(DOCTYPE = '1','ERR_CUST','ERR_SUPP') as ERRTYPE
            FROM ACT
            WHERE ISNULL(WB_DELETED,0) = 0
            AND DBKTYPE IN ('0','1','2','3')
            AND BOOKYEAR = '{bookyear}'
            AND 
            ( 
	            (DOCTYPE = '1' AND	ACCOUNTGL NOT IN (SELECT NUMBER FROM ACF WHERE ISNULL(WB_DELETED,0) = 0 AND ISNULL(IsInBy{year},0) = 1 AND LEFT(CENTRALID,1) = 'C'))
              OR 
	            (DOCTYPE = '2' AND	ACCOUNTGL NOT IN (SELECT NUMBER FROM ACF WHERE ISNULL(WB_DELETED,0) = 0 AND ISNULL(IsInBy{year},0) = 1 AND LEFT(CENTRALID,1) = 'S'))
            )
            ORDER BY DBKCODE,DOCNUMBER";
            return ExeSqlInComDataTable(sqlCommand);
        }

        // TEST19 GLOBAL
        public SqlComDataTable Test19Next(string bookyear, string year)
        {
            // Works as the reverse of Test19. Lines booked on a customer central account ('C')
            // without DOCTYPE '1' give CLI_ERR, and lines on a supplier central account ('S')
            // without DOCTYPE '2' give SUP_ERR. No journal-type filter applies here.
            bookyear = SqlText(bookyear);
            year = SqlName(year);
            string sqlCommand = $@"
            SELECT ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, DOCTYPE, WB_RECNO, 'CLI_ERR' as ERRTYPE
            FROM ACT 
            WHERE ISNULL(WB_DELETED,0) = 0
	            AND BOOKYEAR = '{bookyear}'
	            AND DOCTYPE <> '1' 
	            AND ACCOUNTGL IN 
		            (
			            SELECT NUMBER 
			            FROM ACF 
			            WHERE ISNULL(WB_DELETED,0) = 0 
				            AND ISNULL(IsInBy{year},0) = 1 
				            AND LEFT(CENTRALID,1) = 'C'
		            )
            UNION
            SELECT ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, DOCTYPE, WB_RECNO, 'SUP_ERR' as ERRTYPE
            FROM ACT 
            WHERE ISNULL(WB_DELETED,0) = 0
	            AND BOOKYEAR = '{bookyear}'
	            AND DOCTYPE <> '2' 
	            AND ACCOUNTGL IN 
		            (
			            SELECT NUMBER 
			            FROM ACF 
			            WHERE ISNULL(WB_DELETED,0) = 0 
				            AND ISNULL(IsInBy{year},0) = 1 
				            AND LEFT(CENTRALID,1) = 'S'
		            )
            ORDER BY DBKCODE, DOCNUMBER";
            return ExeSqlInComDataTable(sqlCommand);
        }

        // TEST20 GLOBAL
        public SqlComDataTable Test19a(string bookyear, string year)
        {
            // The default customer and supplier central accounts are the ACF rows with the
            // smallest GLCENTRAL{year}IDX starting with 'C' and 'S'. A partner line is BAD_CENTRAL
            // when its CSF record has no central of its own and the GL account differs from the
            // default for its type, or when it has one and the GL account differs from it. With no
            // default the variable stays NULL and such lines are not reported. MISSING_CSF lists
            // non-zero, non-REOPEN partner lines whose account has no live CSF record.
            bookyear = SqlText(bookyear);
            year = SqlName(year);
            string sqlCommand = $@"
            DECLARE @CliCentral AS VARCHAR(8)
            DECLARE @SupCentral AS VARCHAR(8)

            SELECT TOP 1 @CliCentral = TRIM(isnull(NUMBER,''))
            FROM ACF 
            WHERE  ISNULL(WB_DELETED,0) = 0
            AND GLCENTRAL{year}IDX LIKE 'C%'
            ORDER BY GLCENTRAL{year}IDX

            SELECT TOP 1 @SupCentral = TRIM(isnull(NUMBER,''))
            FROM ACF 
            WHERE  ISNULL(WB_DELETED,0) = 0
            AND GLCENTRAL{year}IDX LIKE 'S%'
            ORDER BY GLCENTRAL{year}IDX

            SELECT DOCTYPE, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, ACCOUNTGL, NUMBER, NAME1, ACT.WB_RECNO as WB_RECNO, 'BAD_CENTRAL' as ERRTYPE
            FROM ACT
            JOIN CSF
                ON ISNULL(CSF.WB_DELETED,0) = 0 AND DOCTYPE = TYPE AND ACCOUNTRP = NUMBER
            WHERE ISNULL(ACT.WB_DELETED,0) = 0
                AND BOOKYEAR = '{bookyear}'
                AND DOCTYPE IN ('1','2')
                AND (
		                (CSF.CENTRAL = '' AND TRIM(ACCOUNTGL) <> IIF(CSF.TYPE = '1', @CliCentral, @SupCentral))
		                OR
		                (CSF.CENTRAL <> '' AND TRIM(ACCOUNTGL) <> TRIM(CSF.CENTRAL)) 
	                )
            UNION
            SELECT DOCTYPE, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, ACCOUNTGL, NUMBER, NAME1, ACT.WB_RECNO as WB_RECNO, 'MISSING_CSF'
            FROM ACT
            LEFT JOIN CSF
                ON ISNULL(CSF.WB_DELETED,0) = 0 AND DOCTYPE = TYPE AND ACCOUNTRP = NUMBER
            WHERE ISNULL(ACT.WB_DELETED,0) = 0
                AND BOOKYEAR = '{bookyear}'
                AND DOCTYPE IN ('1','2')
                AND DBKCODE <> 'REOPEN'
                AND AMOUNTEUR <> 0
                AND CSF.NUMBER IS NULL
            ORDER BY DOCTYPE,ACCOUNTGL,DOCNUMBER";
            return ExeSqlInComDataTable(sqlCommand);
        }

        // TEST 20 GLOBAL
        public SqlComDataTable Test20_ACF(string year)
        {
            // Checks the configured ACF zones against their input masks. GetFieldsMask supplies
            // zone, title and mask, and the table handle must resolve. Each zone that exists as a
            // field adds one SELECT of live accounts of the year whose non-empty zone value does
            // not match the LIKE pattern from GetSqlMask. Missing configuration, an unknown table,
            // or no existing zone returns an empty table without a query.
            year = SqlName(year);
            List<(string zone, string title, string mask)> fieldsMask = GetFieldsMask("SigGLParamZone");
            if (fieldsMask.Count == 0) return new SqlComDataTable();

            StringBuilder sqlCommand = new StringBuilder();

            int tableRefIType = 0;
            if (folderDataBase.GetTableHandle("ACF", ref tableRefIType) != 0) return new SqlComDataTable();
            int fieldType;

            foreach (var elem in fieldsMask)
            {
                fieldType = 0;
                // A zone is checked when the lookup returns 0 and the returned type is
                // positive. Otherwise the zone is skipped.
                if (folderDataBase.GetFieldNum(tableRefIType, elem.zone, ref fieldType) == 0 && fieldType > 0)
                {
                    if (sqlCommand.Length > 0)
                    {
                        sqlCommand.AppendLine($"UNION");
                    }
                    // The zone value is converted to varchar(max), so zones of different types can
                    // share the DATA column across the UNION branches.
                    sqlCommand.AppendLine($@"SELECT WB_RECNO, NUMBER, '{elem.zone}' as ZONE, convert(varchar(max),{elem.zone}) as DATA, '{elem.title}' as TITLE, '{elem.mask}' as MASK 
                                 FROM ACF 
                                 WHERE ISNULL(WB_DELETED,0) = 0
                                 AND GLNUMBER{year}IDX <> ''
                                 AND {elem.zone} <> ''
                                 AND {elem.zone} NOT LIKE '{GetSqlMask(elem.zone, elem.mask)}'");
                }
            }

            if (sqlCommand.Length == 0)
            {
                return new SqlComDataTable();
            }
            sqlCommand.AppendLine("ORDER BY NUMBER;");
            return ExeSqlInComDataTable(sqlCommand.ToString());
        }

        // TEST 20 GLOBAL
        public SqlComDataTable Test20_CSF()
        {
            // Runs the same mask check for CSF, with no year filter. TYPE is returned so that
            // customers and suppliers with the same number stay apart.
            List<(string zone, string title, string mask)> fieldsMask = GetFieldsMask("SigCSParamZone");
            if (fieldsMask.Count == 0) return new SqlComDataTable();

            StringBuilder sqlCommand = new StringBuilder();

            int tableRefIType = 0;
            if (folderDataBase.GetTableHandle("CSF", ref tableRefIType) != 0) return new SqlComDataTable();
            int fieldType;

            foreach (var elem in fieldsMask)
            {
                fieldType = 0;
                if (folderDataBase.GetFieldNum(tableRefIType, elem.zone, ref fieldType) == 0 && fieldType > 0)
                {
                    if (sqlCommand.Length > 0)
                    {
                        sqlCommand.AppendLine($"UNION");
                    }
                    sqlCommand.AppendLine($@"SELECT WB_RECNO, NUMBER, TYPE, '{elem.zone}' as ZONE, convert(varchar(max),{elem.zone}) as DATA, '{elem.title}' as TITLE, '{elem.mask}' as MASK 
                                 FROM CSF 
                                 WHERE ISNULL(WB_DELETED,0) = 0
                                 AND {elem.zone} <> ''
                                 AND {elem.zone} NOT LIKE '{GetSqlMask(elem.zone, elem.mask)}'");
                    // For BNKACCNT, the mask applies only to records with a blank or BE country,
                    // and a value that is just '--' once spaces are removed is accepted.
                    if (elem.zone.Equals("BNKACCNT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sqlCommand.AppendLine($"AND TRIM(COUNTRY) IN ('','BE') AND REPLACE(BNKACCNT,' ','') <> '--'");
                    }
                    sqlCommand.AppendLine($@"");
                }
            }

            if (sqlCommand.Length == 0)
            {
                return new SqlComDataTable();
            }
            sqlCommand.AppendLine("ORDER BY NUMBER, TYPE;");
            return ExeSqlInComDataTable(sqlCommand.ToString());
        }

        // TEST 20 GLOBAL
        public SqlComDataTable Test20_ART()
        {
            // Runs the same mask check for IART, keyed and sorted by AKEY.
            List<(string zone, string title, string mask)> fieldsMask = GetFieldsMask("SigARParamZone");
            if (fieldsMask.Count == 0) return new SqlComDataTable();

            StringBuilder sqlCommand = new StringBuilder();

            int tableRefIType = 0;
            if (folderDataBase.GetTableHandle("IART", ref tableRefIType) != 0) return new SqlComDataTable();
            int fieldType;

            foreach (var elem in fieldsMask)
            {
                fieldType = 0;
                if (folderDataBase.GetFieldNum(tableRefIType, elem.zone, ref fieldType) == 0 && fieldType > 0)
                {
                    if (sqlCommand.Length > 0)
                    {
                        sqlCommand.AppendLine($"UNION");
                    }
                    sqlCommand.AppendLine($@"SELECT WB_RECNO, AKEY, '{elem.zone}' as ZONE, convert(varchar(max),{elem.zone}) as DATA, '{elem.title}' as TITLE, '{elem.mask}' as MASK 
                                 FROM IART
                                 WHERE ISNULL(WB_DELETED,0) = 0
                                 AND {elem.zone} <> ''
                                 AND {elem.zone} NOT LIKE '{GetSqlMask(elem.zone, elem.mask)}'");
                }
            }

            if (sqlCommand.Length == 0)
            {
                return new SqlComDataTable();
            }
            sqlCommand.AppendLine("ORDER BY AKEY;");
            return ExeSqlInComDataTable(sqlCommand.ToString());
        }

        // TEST 20 GLOBAL
        public SqlComDataTable Test20_ASF()
        {
            // Runs the same mask check for ASF, keyed and sorted by NUMBER.
            List<(string zone, string title, string mask)> fieldsMask = GetFieldsMask("SigASParamZone");
            if (fieldsMask.Count == 0) return new SqlComDataTable();

            StringBuilder sqlCommand = new StringBuilder();

            int tableRefIType = 0;
            if (folderDataBase.GetTableHandle("ASF", ref tableRefIType) != 0) return new SqlComDataTable();
            int fieldType;

            foreach (var elem in fieldsMask)
            {
                fieldType = 0;
                if (folderDataBase.GetFieldNum(tableRefIType, elem.zone, ref fieldType) == 0 && fieldType > 0)
                {
                    if (sqlCommand.Length > 0)
                    {
                        sqlCommand.AppendLine($"UNION");
                    }
                    sqlCommand.AppendLine($@"SELECT WB_RECNO, NUMBER, '{elem.zone}' as ZONE, convert(varchar(max),{elem.zone}) as DATA, '{elem.title}' as TITLE, '{elem.mask}' as MASK 
                                 FROM ASF
                                 WHERE ISNULL(WB_DELETED,0) = 0
                                 AND {elem.zone} <> ''
                                 AND {elem.zone} NOT LIKE '{GetSqlMask(elem.zone, elem.mask)}'");
                }
            }

            if (sqlCommand.Length == 0)
            {
                return new SqlComDataTable();
            }
            sqlCommand.AppendLine("ORDER BY NUMBER;");
            return ExeSqlInComDataTable(sqlCommand.ToString());
        }

        /// <summary>
        /// Reads the zone definitions for one prefix. {id}Count gives the number of zones, and
        /// {id}{i}.Params holds a comma-separated list of KEY=value items; both keys are looked up
        /// upper-case and padded to 25 characters. A zone is kept only when it has a non-empty MSK
        /// item and OBJTYP equals MSKBOX in any case; NAME then gives the column and TIT1 the
        /// title. "NAME=ZIP,OBJTYP=MSKBOX,MSK=9999,TIT1=Zip" yields ("ZIP", "Zip", "9999"). A
        /// missing or non-numeric count returns an empty list.
        /// </summary>
        private List<(string zone, string title, string mask)> GetFieldsMask(string id)
        {
            List<(string zone, string title, string mask)> values = new List<(string zone, string title, string mask)>();
            Dictionary<string, SQLClass.Param> sqlparams = ((Obdalin.Database.Sql.SqlDatabase)folderDataBase.database).sqlClass.Params;
            SQLClass.Param param;
            int intFieldCount;

            if (!sqlparams.TryGetValue($"{id}Count".PadRight(25, ' ').ToUpper(), out param) || !int.TryParse(param.value, out intFieldCount))
            {
                return values;
            }

            for (int i = 1; i <= intFieldCount; i++)
            {
                SQLClass.Param param2;
                if (sqlparams.TryGetValue($"{id}{i}.Params".PadRight(25, ' ').ToUpper(), out param2))
                {
                    // Items are found by substring, not by exact key. Split('=')[1] takes the text
                    // between the first and second '=' of an item, so a value that contains '=' is
                    // cut at that point.
                    string[] vals = param2.value.Split(',');

                    var charpos = vals.FirstOrDefault(p => p.Contains("MSK="))?.Split('=')[1].Trim();
                    if (string.IsNullOrEmpty(charpos))
                    {
                        continue;
                    }
                    var reportId = vals.FirstOrDefault(p => p.Contains("OBJTYP="))?.Split('=')[1].Trim();
                    if (string.IsNullOrEmpty(reportId) || !reportId.Equals("MSKBOX", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    var zone = vals.FirstOrDefault(p => p.Contains("NAME="))?.Split('=')[1].Trim();
                    string title = vals.FirstOrDefault(p => p.Contains("TIT1="))?.Split('=')[1].Trim();
                    // zone goes through SqlName because it becomes a column name, while title and
                    // mask go through SqlText because they are placed in quoted literals.
                    values.Add((SqlName(zone), SqlText(title), SqlText(charpos)));
                }
            }

            return values;
        }

        /// <summary>
        /// Translates an input mask into a LIKE pattern, one position per character. 'A' allows a
        /// letter, digit or space, '#' and '9' allow a digit or space, '&amp;' allows any single
        /// character, and every other character must appear literally. The mask "99-AA" becomes
        /// "[0-9 ][0-9 ]-[a-zA-Z0-9 ][a-zA-Z0-9 ]".
        /// </summary>
        private string GetSqlMask(string field, string mask)
        {
            StringBuilder output = new StringBuilder();
            string strMask = mask;
            for (int i = 0; i < strMask.Length; i++)
            {
                char c = strMask[i];
                switch (c)
                {
                    case ('A'):
                        output.Append("[a-zA-Z0-9 ]");
                        break;
                    case ('#'):
                    case ('9'):
                        output.Append("[0-9 ]");
                        break;
                    case ('&'):
                        output.Append("_");
                        break;
                    default:
                        output.Append(c);
                        break;
                }
            }

            return output.ToString();
        }

        //TEST 20 GLOBAL
        public SqlComDataTable Test20bis()
        {
            // Validates the e-mail fields of CSF only when they exist. EMAIL and EREMINDERS are
            // each probed through GetFieldNum, and each present field adds a SELECT of live
            // records whose trimmed value is not empty and which the e-mail check function rejects
            // by returning 0. With neither field present, the method returns an empty table
            // without a query.
            int tableRefIType = 0;
            int fieldType = 0;
            if (folderDataBase.GetTableHandle("CSF", ref tableRefIType) != 0) return new SqlComDataTable();
            // fieldType is reused by the second probe, but the first result is already captured in
            // isFieldEmail, so the overwrite does not change it.
            bool isFieldEmail = folderDataBase.GetFieldNum(tableRefIType, "EMAIL", ref fieldType) == 0 && fieldType > 0;
            bool isFieldEReminders = folderDataBase.GetFieldNum(tableRefIType, "EREMINDERS", ref fieldType) == 0 && fieldType > 0;
            if (!isFieldEmail && !isFieldEReminders) return new SqlComDataTable();

            StringBuilder strCommand = new StringBuilder();
            if (isFieldEmail)
            {
                strCommand.AppendLine($@"
                SELECT wb_recno, number, Type, email as mail, 'EMAIL' as zone
                FROM CSF
                WHERE ISNULL(wb_deleted,0) = 0
                AND TRIM(email) <> ''
                AND ObdalinClassicDB.dbo.ChkEmail(email) = 0");
            }
            if (isFieldEReminders)
            {
                if (strCommand.Length > 0)
                {
                    strCommand.AppendLine($"UNION");
                }
                strCommand.AppendLine($@"
                SELECT wb_recno, number, Type, EREMINDERS as mail, 'EREMINDERS' as zone
                FROM CSF
                WHERE ISNULL(wb_deleted,0) = 0
                AND TRIM(EREMINDERS) <> ''
                AND ObdalinClassicDB.dbo.ChkEmail(EREMINDERS) = 0");
            }
            // ORDER BY is added only after at least one SELECT was built; the early return above
            // ensures that one was.
            if (strCommand.Length > 0)
            {
                strCommand.AppendLine($"ORDER BY Number, Type");
            }
            return ExeSqlInComDataTable(strCommand.ToString());
        }

        // TEST21 (Must never be run in incremental update dossier) GLOBAL
        public SqlComDataTable Test21(string year)
        {
            // Lists NUMBER and CENTRALID pairs that occur more than once among live ACF rows that
            // have a year index and a non-blank CENTRALID.
            year = SqlName(year);
            string sqlCommand = $@"
            SELECT NUMBER,CENTRALID,COUNT(*) as [COUNT]
            FROM ACF
            WHERE isnull(wb_deleted,0) = 0
	            AND GLNUMBER{year}IDX <> ''
	            AND TRIM(CENTRALID) <> ''
            GROUP BY CENTRALID, NUMBER
            HAVING count(*) > 1";
            return ExeSqlInComDataTable(sqlCommand);
        }

        //TEST 22 GLOBAL
        public SqlComDataTable Test22(string year)
        {
            // The parameter is used as the book-year literal. The query reports VAT-coded lines
            // whose code is non-deductible (TYPDED '2') but whose COMMENTEXT has no VATNDED= item.
            // Test17BIS requires that item before it includes a line in its VAT check.
            year = SqlText(year);
            string sqlCommand = $@"
            SELECT WB_RECNO, DBKCODE, DOCNUMBER, DATEDOC, ACCOUNTRP
            FROM ACT
            WHERE isnull(WB_DELETED,0) = 0
                AND BOOKYEAR = '{year}'
                AND VATCODE <> ''
                AND VATCODE IN (SELECT CODE FROM CODEVAT WHERE isnull(WB_DELETED,0) = 0 AND TYPDED = '2')
                AND COMMENTEXT NOT LIKE '%VATNDED=%'
            ORDER BY DBKCODE, DOCNUMBER";
            return ExeSqlInComDataTable(sqlCommand);
        }

        //TEST 23 GLOBAL
        public SqlComDataTable Test23(string bookyear, string year)
        {
            // Delegates to Check_DBKTypeACT with journal types 0 to 3.
            return Check_DBKTypeACT(bookyear, year, new string[] { "0", "1", "2", "3" });
        }

        // TEST24 (Must never be run in incremental update dossier) 
        public SqlComDataTable Test24()
        {
            // Reports ASF numbers that appear more than once among rows with BKYMODEND 'Z'.
            // Deleted rows are counted too, since no WB_DELETED filter is applied.
            string sqlCommand = $@"
            SELECT NUMBER,COUNT(*) as [COUNT]
            FROM [ASF]
            WHERE BKYMODEND = 'Z'
            GROUP BY NUMBER
            HAVING COUNT(*) > 1";
            return ExeSqlInComDataTable(sqlCommand);
        }

        // TEST25 GLOBAL
        public SqlComDataTable Test25_CSF_CheckBnkCheckSum(bool testBnk1, bool testBnk2)
        {
            // With both flags off there is nothing to check, and no query runs. Each flag adds two
            // branches for one bank field: a checksum stored without an account, or an account
            // whose stored checksum differs from the code computed over 'CSF' + TYPE + NUMBER +
            // account. TypeTst is '1C' for TYPE '1' and '1F' otherwise, followed by IBAN or BBAN.
            if (!testBnk1 && !testBnk2)
            {
                return new SqlComDataTable();
            }

            StringBuilder strFinal = new StringBuilder();

            if (testBnk1)
            {
                strFinal.Append($@"
                    SELECT WB_RECNO, NUMBER, IBANAUTO as TestBankNumber, BNKCHKSUM as TestChkSUm, IIF(TYPE = '1','1C','1F')+'IBAN' as TypeTst
                    FROM CSF
                    WHERE ISNULL(WB_DELETED,0) = 0 
                    AND IBANAUTO = ''
                    AND BNKCHKSUM <> ''
                UNION
                    SELECT WB_RECNO, NUMBER, IBANAUTO as TestBankNumber, BNKCHKSUM as TestChkSUm, IIF(TYPE = '1','1C','1F')+'IBAN' as TypeTst
                    FROM CSF
                    WHERE ISNULL(WB_DELETED,0) = 0 
                    AND IBANAUTO <> ''
                    AND BNKCHKSUM <> ObdalinClassicDB.dbo.ChkSumGetCode('CSF'+Type+Number+IBANAUTO)
                ");
            }

            if (testBnk2)
            {
                // UNION is inserted between the two field blocks only when both are requested.
                if (strFinal.Length > 0)
                {
                    strFinal.AppendLine("UNION");
                }
                strFinal.AppendLine($@"
                    SELECT WB_RECNO, NUMBER, BNKACCNT as TestBankNumber, BBANCHKSUM as TestChkSUm, IIF(TYPE = '1','1C','1F')+'BBAN' as TypeTst
                    FROM CSF
                    WHERE ISNULL(WB_DELETED,0) = 0 
                    AND BNKACCNT = ''
                    AND BBANCHKSUM <> ''
                UNION
                    SELECT WB_RECNO, NUMBER, BNKACCNT as TestBankNumber, BBANCHKSUM as TestChkSUm, IIF(TYPE = '1','1C','1F')+'BBAN' as TypeTst
                    FROM CSF
                    WHERE ISNULL(WB_DELETED,0) = 0 
                    AND BNKACCNT <> ''
                    AND BBANCHKSUM <> ObdalinClassicDB.dbo.ChkSumGetCode('CSF'+Type+Number+BNKACCNT)
                ");
            }

            return ExeSqlInComDataTable(strFinal.ToString());
        }

        // TEST25 GLOBAL
        public SqlComDataTable Test25_BPAYBENEF_CheckBnkCheckSum(bool testBnk1, bool testBnk2, bool testBnk3)
        {
            // Applies the same checksum test to the three beneficiary account slots, each enabled
            // by its own flag. Slot i reads NUMCPT{i} and BNKCHKSUM{i} and computes the code over
            // 'BPAYBENEF' + TYPE + NUMBER + account. TypeTst is '2C', '2F' or '2A' by type,
            // followed by CPT and the slot number, so slot 2 of a supplier gives '2FCPT2'.
            if (!testBnk1 && !testBnk2 && !testBnk3)
            {
                return new SqlComDataTable();
            }

            bool[] testBnkN = new bool[] { testBnk1, testBnk2, testBnk3 };
            StringBuilder strUnion = new StringBuilder();

            // i starts at 1 so the SQL column suffixes match the slot numbers, while the flag
            // array is read at i - 1.
            for (int i = 1; i <= testBnkN.Length; i++)
            {
                if (testBnkN[i - 1])
                {
                    if (strUnion.Length > 0)
                    {
                        strUnion.AppendLine("UNION");
                    }
                    strUnion.AppendLine($@"
                    SELECT WB_RECNO, NUMBER, 
                    CASE 
	                    WHEN [TYPE] = '1' THEN '2C' 
	                    WHEN [TYPE] = '2' THEN '2F' 
	                    ELSE '2A' 
                    END +'CPT{i}' as TypeTst, 
                    NUMCPT{i} as TestBankNumber,
                    BNKCHKSUM{i} as TestChkSUm
                    FROM BPAYBENEF
                    WHERE ISNULL(WB_DELETED,0) = 0 
                    AND NUMCPT{i} = ''
                    AND BNKCHKSUM{i} <> ''
                UNION 
                    SELECT WB_RECNO, NUMBER, 
                    CASE 
	                    WHEN [TYPE] = '1' THEN '2C' 
	                    WHEN [TYPE] = '2' THEN '2F' 
	                    ELSE '2A' 
                    END +'CPT{i}' as TypeTst, 
                    NUMCPT{i} as TestBankNumber,
                    BNKCHKSUM{i} as TestChkSUm
                    FROM BPAYBENEF
                    WHERE ISNULL(WB_DELETED,0) = 0 
                    AND NUMCPT{i} <> ''
                    AND BNKCHKSUM{i} <>  ObdalinClassicDB.dbo.ChkSumGetCode('BPAYBENEF'+Type+Number+NUMCPT{i})");
                }
            }

            return ExeSqlInComDataTable(strUnion.ToString());
        }


        /// <summary>
        /// Compares each line's journal type with the journal table of the year, restricted to the
        /// given journal types. Because of the LEFT JOIN, lines whose journal is missing or of
        /// another type get NULL there and the &lt;&gt; test is unknown, so they are returned only
        /// when position 35 of COMMENTEXT is '!'. BADDBK takes precedence over '!' in ERRTYPE.
        /// Results are grouped per account, journal, document, date and error type, with the
        /// smallest WB_RECNO.
        /// </summary>
        private SqlComDataTable Check_DBKTypeACT(string bookyear, string year, string[] dbkType)
        {
            bookyear = SqlText(bookyear);
            year = SqlName(year);
            StringBuilder strDbkType = new StringBuilder();
            foreach (string type in dbkType)
            {
                if (strDbkType.Length > 0)
                {
                    strDbkType.Append(", ");
                }
                strDbkType.Append($"'{type}'");
            }

            // The year is padded to two digits, so "3" reads table DBK_03.
            if (year.Length == 1)
            {
                year = "0" + year;
            }

            StringBuilder strSql = new StringBuilder();

            strSql.AppendLine($@"
            SELECT DISTINCT MIN(WB_RECNO) as WB_RECNO, ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, 
                CASE
	                WHEN ACT.DBKTYPE <> DBK.DBKTYPE THEN 'BADDBK' 
	                WHEN SUBSTRING(COMMENTEXT,35,1) = '!'  THEN '!'
                END AS ERRTYPE  
            FROM ACT 
            LEFT JOIN (
	            SELECT DBKID, DBKTYPE 
	            FROM DBK_{year}
	            WHERE ISNULL(WB_DELETED,0) = 0 
	            AND DBKTYPE IN ({strDbkType.ToString()})
            ) AS DBK ON ACT.DBKCODE = DBK.DBKID
            WHERE ISNULL(WB_DELETED,0) = 0
            AND BOOKYEAR = '{bookyear}'
            AND 
            (
	            ACT.DBKTYPE <> DBK.DBKTYPE
	            OR SUBSTRING(COMMENTEXT,35,1) = '!' 
            )
            GROUP BY ACCOUNTRP, DBKCODE, DOCNUMBER, DATEDOC, 
                CASE
	                WHEN ACT.DBKTYPE <> DBK.DBKTYPE THEN 'BADDBK' 
	                WHEN SUBSTRING(COMMENTEXT,35,1) = '!'  THEN '!'
                END ");
            return ExeSqlInComDataTable(strSql.ToString());
        }

        /// <summary>
        /// Checks that journal tables DBK_01 up to the count exist and that no higher-numbered one
        /// does. The loop builds a VALUES list, so a count of 3 gives ('01'),('02'),('03').
        /// Suffixes are compared as text, which orders correctly because both sides have two
        /// digits. With a count of 3, an existing DBK_05 is reported as BAD_TABLE and a missing
        /// DBK_02 as MISS_TABLE.
        /// </summary>
        public SqlComDataTable TestJournal_CheckDBK(int bookYearCount)
        {
            StringBuilder strCount = new StringBuilder();
            for (int i = 1; i <= bookYearCount; i++)
            {
                if (strCount.Length > 0)
                {
                    strCount.Append(',');
                }
                strCount.Append($"('{i.ToString("00")}')");
            }

            string strCommand = $@"
            SELECT DISTINCT tablename,'BAD_TABLE' as errType
                FROM [Obdalin_Table_Columns_View]
                WHERE LEFT(tablename,3) = 'DBK'
                AND LEN(tablename) = 6
                AND TRY_CONVERT(INT, RIGHT(tablename,2)) is not null
	            AND RIGHT(tablename,2) > '{bookYearCount.ToString("00")}'
            UNION
            SELECT 'DBK_' + countDBK.Number,'MISS_TABLE'
            FROM
            (
                VALUES{strCount.ToString()}
            ) countDBK(Number)
            LEFT JOIN
            (
                SELECT DISTINCT tablename
                FROM [Obdalin_Table_Columns_View]
                WHERE LEFT(tablename,3) = 'DBK'
                AND LEN(tablename) = 6
                AND TRY_CONVERT(INT, RIGHT(tablename,2)) is not null
                AND RIGHT(tablename,2) <= '{bookYearCount.ToString("00")}'
            ) as dbktable
            ON RIGHT(tablename,2) = (countDBK.Number)
            WHERE tablename is null";
            return ExeSqlInComDataTable(strCommand);
        }

        /// <summary>
        /// For each year from 1 to bookYearCount whose journal table exists, inserts a REOPEN
        /// journal (types '5' and '9', with reopenLib as description) when no live REOPEN row is
        /// present, and records the table name in #CHECK_DBK_REOPEN. A table whose check or insert
        /// raises an error is recorded too, by the CATCH block, so the returned list mixes created
        /// and failed tables. reopenLib has its quotes doubled and is held in a VARCHAR(40)
        /// variable, so longer text is cut. A null reopenLib throws before any SQL runs.
        /// </summary>
        public SqlComDataTable TestJournal_CreateMissingDBK_REOPEN(int bookYearCount, string reopenLib)
        {
            StringBuilder strCommand = new StringBuilder();
            strCommand.AppendLine($@"
                DECLARE @reopenLib VARCHAR(40) = '{reopenLib.Replace("'","''")}';
                DROP TABLE IF EXISTS #CHECK_DBK_REOPEN;
                CREATE TABLE #CHECK_DBK_REOPEN(DBK char(6));
            ");

            for (int i = 1; i <= bookYearCount; i++)
            {
                string tableDBK = "DBK_" + i.ToString("00");
                strCommand.AppendLine($@"
                IF (SELECT COUNT(*) FROM OBDALIN_TABLE_COLUMNS_VIEW WHERE tablename = '{tableDBK}') > 0
                BEGIN TRY
	                IF NOT EXISTS
	                (
		                SELECT 1 FROM {tableDBK} WHERE ISNULL(WB_DELETED,0) = 0 AND DBKID = 'REOPEN'
	                )
	                BEGIN
		                INSERT INTO {tableDBK}(DBKID, DBKTYPE, DBKTYPE2, DBKDESC) VALUES('REOPEN', '5', '9', @reopenLib)
		                INSERT INTO #CHECK_DBK_REOPEN VALUES ('{tableDBK}')
	                END
                END TRY
                BEGIN CATCH
	                INSERT INTO #CHECK_DBK_REOPEN VALUES ('{tableDBK}')
                END CATCH");
            }

            strCommand.AppendLine("SELECT * FROM #CHECK_DBK_REOPEN");
            return ExeSqlInComDataTable(strCommand.ToString());
        }

        /// <summary>
        /// Lists the journal codes used in ACT that have no live entry in the journal table of
        /// their book year, ignoring the MATCHG code. The existing DBK tables are read first, over
        /// the system connection and outside the folder transaction. A year without its table
        /// contributes all of its journal codes through a UNION. A year with a table adds a NOT IN
        /// term to the main OR list.
        /// </summary>
        public SqlComDataTable TestJournal_CheckACT(int bookYearCount)
        {
            DataTable dtDBK = new DataTable();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("SELECT DISTINCT tablename FROM OBDALIN_TABLE_COLUMNS_VIEW WHERE tablename like 'DBK_%'", folderSystemConnection);
            System.Data.SqlClient.SqlDataReader reader = cmd.ExecuteReader();
            dtDBK.Load(reader);
            // The primary key enables Rows.Contains on table names and requires them to be unique,
            // which the DISTINCT in the query provides.
            dtDBK.PrimaryKey = new DataColumn[] { dtDBK.Columns[0] };
            reader.Close();

            StringBuilder strUnion = new StringBuilder();
            string strTblDBK = "SELECT DISTINCT DBKCODE, BOOKYEAR\r\n                            FROM ACT \r\n                            WHERE ISNULL(WB_DELETED,0) = 0 AND DBKCODE <> 'MATCHG'\r\n                            AND ( ";
            StringBuilder strOrElse = new StringBuilder();
            for (int i = 1; i <= bookYearCount; i++)
            {
                // ValYear turns the year index into the code stored in BOOKYEAR, and both branches
                // below use that same code.
                string bookyear = SQLTools.ValYear(i);
                if (!dtDBK.Rows.Contains($"DBK_{i.ToString("00")}"))
                {
                    if (strUnion.Length > 0)
                    {
                        strUnion.AppendLine($"UNION");
                    }
                    strUnion.AppendLine($"SELECT DISTINCT DBKCODE, '{bookyear}' as BOOKYEAR FROM ACT WHERE ISNULL(WB_DELETED,0) = 0 AND DBKCODE <> 'MATCHG' AND BOOKYEAR = '{bookyear}'");
                }
                else
                {
                    if (strOrElse.Length > 0)
                    {
                        strOrElse.Append(" OR ");
                    }
                    strOrElse.AppendLine($"( BOOKYEAR = '{bookyear}' AND DBKCODE NOT IN (SELECT DBKID FROM DBK_{i.ToString("00")} WHERE ISNULL(WB_DELETED,0) = 0))");
                }
            }
            // When no year had a table, an always-false term keeps the parentheses valid.
            if (strOrElse.Length == 0)
            {
                strOrElse.Append("1 = 0 ");
            }
            strOrElse.AppendLine(")");
            if (strUnion.Length > 0)
            {
                strOrElse.AppendLine("UNION");
                strOrElse.AppendLine(strUnion.ToString());
            }
            strOrElse.AppendLine($"ORDER BY BOOKYEAR, DBKCODE");
            // The final text is the main SELECT with its parenthesised OR list, optionally a UNION
            // with the per-year selects for missing tables, and then one ORDER BY for the whole
            // result.
            return ExeSqlInComDataTable(strTblDBK + strOrElse.ToString());
        }

        /// <summary>
        /// Serves as the shared executor: it runs the SQL on the folder connection inside its
        /// transaction and fills a new SqlComDataTable from the reader. The timeout is ten times
        /// the connection's CommandTimeout() value, so 30 becomes 300.
        /// </summary>
        private SqlComDataTable ExeSqlInComDataTable(string sql)
        {
            SqlComDataTable reader = new SqlComDataTable();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sql, folderConnection, folderTransaction);
            cmd.CommandTimeout = folderConnection.CommandTimeout() * 10;
            reader.FillData(cmd.ExecuteReader());
            return reader;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal without ending
        /// it: d'or becomes d''or. A null value stays null, and interpolating it gives an empty
        /// literal.
        /// </summary>
        private static string SqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Removes every character except ASCII letters, digits and underscore, for values used as
        /// table names, column names or name suffixes. "Y1.a" becomes "Y1a" and "DBK 02" becomes
        /// "DBK02". A null value stays null.
        /// </summary>
        private static string SqlName(string value)
        {
            return value == null ? null : Regex.Replace(value, "[^A-Za-z0-9_]", "");
        }
    }
}
