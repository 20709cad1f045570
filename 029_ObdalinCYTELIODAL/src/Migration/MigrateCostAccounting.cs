/*
 * Migrates cost-accounting data from a source SQL Server database, reached through the connection
 * string given to the constructor, into the application's own model through DAO classes. Perform
 * runs four steps in a fixed order. First, journals of type AnalyticEndYear become Analytic. Then
 * GL transaction headers and lines are rebuilt per book year and period from [ant] rows. Next,
 * dimensions, categories, AL accounts and GL-account/dimension links are upserted from [param],
 * [table], [anf] and [acf]. Last, AL transactions and their dimension values are created and
 * matched to the GL transactions stored earlier. Batches are saved inside a DALTransaction, while
 * journals, headers, GL accounts and AL transactions are committed one by one as they are created.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.Beam;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;

namespace Obdalin.CYTELIO.DAL.Migration
{
    /// <summary>
    /// One-shot migration object; it keeps no state between steps apart from the connection string.
    /// </summary>
    public class MigrateCostAccounting
    {
        /// <summary>
        /// Connection string of the source database; every SqlConnection opened by the import
        /// methods uses it.
        /// </summary>
        private string TemporaryConnection;
        public MigrateCostAccounting(string temporaryConnection)
        {
            TemporaryConnection = temporaryConnection;
        }

        /// <summary>
        /// The order matters. The GL import looks journals up by type, so converting
        /// AnalyticEndYear journals first lets them match Analytic rows. The parameter import must
        /// store dimensions and AL accounts before ImportALTransaction, which returns early when
        /// BmALDimension or BmALAccount finds none. The AL import matches its rows against GL
        /// transactions, so the GL import must run before it.
        /// </summary>
        public void Perform()
        {
            UpdateJournalType();
            ImportGLTransaction();
            ImportParams();
            ImportALTransaction();
        }

        #region Process Journal Type

        /// <summary>
        /// Retypes every journal of type AnalyticEndYear as Analytic and saves the whole batch in
        /// one transaction.
        /// </summary>
        private void UpdateJournalType()
        {
            IList<Journal> listJournal = new JournalDAO().CreateCriteria().Add(Condition.Eq(Journal.Names.Type, JournalType.AnalyticEndYear)).List<Journal>();
            if (listJournal.IsNULLOrEmpty())
                return;
            
            // The single Commit runs after the loop, so if any save throws, the batch is not
            // committed.
            using (DALTransaction dalContext = new DALTransaction())
            {
                foreach (Journal journal in listJournal)
                {
                    if (journal == null)
                        continue;

                    journal.Type = JournalType.Analytic;
                    new JournalDAO().SaveOrUpdate(journal);
                }
                dalContext.Commit();
            }
        }

        #endregion

        #region Process GLTrans

        /// <summary>
        /// Entry point of the GL import; it does nothing when no book years are returned.
        /// </summary>
        private void ImportGLTransaction()
        {
            IList<BookYear> listBookYear = BmBookYear.GetIdNumber();
            if (listBookYear.IsNULLOrEmpty())
                return;

            MigrateBookYears(listBookYear);
        }

        /// <summary>
        /// Walks each book year and its periods. Book years or periods without journals are
        /// skipped.
        /// </summary>
        private void MigrateBookYears(IList<BookYear> bookyears)
        {
            // Threshold for full migration. With 5 book years, maxMigration is 3, so only years
            // numbered below 3 get every journal type; the others get Analytic only (see
            // MigratePeriod).
            int maxMigration = bookyears.Count - 2;
            foreach (BookYear bookYear in bookyears)
            {
                IList<BookPeriod> listBookPeriod = BmBookPeriod.GetIdNumber(bookYear.Id);
                if (listBookPeriod.IsNullOrEmpty())
                    continue;

                IList<Journal> listJournal = BmJournal.GetJournals(bookYear.Id);
                if (listJournal.IsNullOrEmpty())
                    continue;

                for (int i = 0; i < listBookPeriod.Count; i++)
                {
                    BookPeriod period = listBookPeriod[i];
                    // The last period of every book year other than number 0 is flagged as ended.
                    // GetPostingTransaction then reads it from source period 99 instead of its own
                    // number.
                    if (i == listBookPeriod.Count - 1 && bookYear.Number != 0)
                        period.IsEnded = true;
                    // The same listJournal instance is passed for every period and type, so
                    // journals created on the fly in GetPostingTransaction are reused afterwards.
                    MigratePeriod(maxMigration, bookYear, listJournal, period);
                }
            }
        }

        private void MigratePeriod(int maxMigration, BookYear bookYear, IList<Journal> listJournal, BookPeriod period)
        {
            // Financial, Generic and Sales entries (with their closing variants) are imported only
            // for book years below the threshold; each type is fetched and saved separately.
            if (bookYear.Number < maxMigration)
            {
                // Type Financial
                MigrateGLTransactions(JournalType.Financial, listJournal, bookYear, period);

                MigrateGLTransactions(JournalType.FinancialClosing, listJournal, bookYear, period);

                // Type Generic
                MigrateGLTransactions(JournalType.Generic, listJournal, bookYear, period);

                MigrateGLTransactions(JournalType.GenericClosing, listJournal, bookYear, period);

                // Type Sales
                MigrateGLTransactions(JournalType.Sales, listJournal, bookYear, period);

                MigrateGLTransactions(JournalType.SalesClosing, listJournal, bookYear, period);
            }
            // Analytic entries are imported for every book year and period, whatever the
            // threshold.
            MigrateGLTransactions(JournalType.Analytic, listJournal, bookYear, period);
        }

        /// <summary>
        /// Builds the GL lines for one journal type and period, then saves them together in one
        /// transaction.
        /// </summary>
        private void MigrateGLTransactions(JournalType type, IList<Journal> listJournal, BookYear bookYear, BookPeriod period)
        {
            IList<GLTrans> listGLtrans = GetPostingTransaction(type, listJournal, bookYear, period);
            if (listGLtrans.IsNullOrEmpty())
                return;

            GLTransDAO daoGLtrans = new GLTransDAO();

            using (DALTransaction dalContext = new DALTransaction())
            {
                foreach (GLTrans glTrans in listGLtrans)
                {
                    // Lines without a header cannot be stored and are skipped.
                    if (glTrans == null || glTrans.Header == null)
                        continue;

                    // Before saving, the Reference (the occurrence counter) is cleared and the
                    // Amount set to zero. The Amount == 0 checks in GetPostingTransaction and in
                    // the AL matching therefore look for exactly these stored lines.
                    glTrans.Reference = string.Empty;
                    glTrans.Amount = decimal.Zero;
                    daoGLtrans.SaveOrUpdate(glTrans);
                }
                dalContext.Commit();
            }
        }

        /// <summary>
        /// Turns the source rows for one journal type, book year and period into GLTrans objects
        /// without saving them. Missing journals, headers and GL accounts are created and committed
        /// along the way. It returns null when journalList is empty and an empty list when the
        /// source has no rows.
        /// </summary>
        IList<GLTrans> GetPostingTransaction(JournalType journalType, IList<Journal> journalList, BookYear bookYear, BookPeriod bookPeriod)
        {
            if (journalList.IsNullOrEmpty())
                return null;

            List<GLTrans> listgltrans = new List<GLTrans>();
            List<GLTransHeader> listglTransHeader = new List<GLTransHeader>();

            int bookYearNumber = bookYear.Number.Value;
            int periodNumber = bookPeriod.Number.Value;
            // Ended periods of years above 0 are stored in the source under period 99. For
            // example, a flagged period 12 is queried as period 99.
            if (bookYearNumber > 0 && bookPeriod.IsEnded)
                periodNumber = 99;

            DataTable dt = GetTransaction(journalType, bookYearNumber, periodNumber);
            if (dt.Rows.Count == 0)
                return listgltrans;

            // acc holds the key of the previous row, made from journal code, document number and
            // account. num counts how many consecutive rows share that key. Rows are ordered only
            // by DOCNUMBER, so only adjacent repeats count. For example, rows (J1,100,6000),
            // (J1,100,6000), (J1,100,7000) get 0, 1, 0.
            string acc = "";

            NumberFormatInfo info = null;
            int? num = 0;

            foreach (DataRow row in dt.Rows)
            {
                string journal_code = DbConverter.GetString(row["DBKCODE"]).Trim();
                string glaccount = DbConverter.GetString(row["ACCOUNTGL"]).Trim();
                long doc_number = DbConverter.ToInt64(row["DOCNUMBER"]);

                if (string.Compare(acc, journal_code + doc_number + glaccount) == 0)
                {
                    num++;
                }
                else
                    num = 0;

                acc = journal_code + doc_number + glaccount;

                // The counter is stored as text in Reference and is used to tell repeated lines
                // apart in the duplicate check below.
                string alTrans_Line_Order = num.Value.ToString();

                DateTime date = DbConverter.ToDateTime(row["DATE"]);
                int glTrans_Line_Order = DbConverter.ToInt32(row["DOCORDER"]);
                // A row whose DATE converts to DateTime.MinValue takes the first day of the period
                // instead.
                if (date == DateTime.MinValue)
                    date = bookPeriod.Begin;

                // The number format is built once from the first row's AMOUNTEUR text and reused
                // for every later row. The group separator is set to the opposite of the decimal
                // one, so "1.234,56" and "1,234.56" both parse.
                if (info == null)
                {
                    info = new NumberFormatInfo();
                    info.NumberDecimalSeparator = DbConverter.GetDecimalSeparator(row["AMOUNTEUR"]);
                    info.NumberGroupSeparator = info.NumberDecimalSeparator == "." ? "," : ".";
                }
                decimal amount = Convert.ToDecimal(DbConverter.GetString(row["AMOUNTEUR"]), info);
                // Line orders are put on the same scale the AL import uses for matching. For
                // Financial types, DOCORDER 3 becomes 3000. For other types, it becomes
                // zero-based: 3 becomes 2, and 0 or less becomes 0.
                if (journalType == JournalType.Financial || journalType == JournalType.FinancialClosing)
                {
                    glTrans_Line_Order = glTrans_Line_Order * 1000;
                }
                else
                {
                    glTrans_Line_Order = glTrans_Line_Order > 0 ? glTrans_Line_Order - 1 : 0;
                }

                //Get journal  
                Journal journal = journalList.FirstOrDefault(p => p.Code == journal_code && p.Type == journalType);
                // A journal code not yet known for this type is created for the book year,
                // committed at once so it has an Id, and added to journalList so later rows and
                // calls find it.
                if (journal == null)
                {
                    journal = new Journal() { Code = journal_code, Type = journalType, BookYear_Id = bookYear.Id };
                    new JournalDAO().SaveOrUpdateCommit(journal);
                    journalList.Add(journal);
                }

                //Get glTranheader
                GLTransHeader header = null;

                // listglTransHeader caches headers already handled in this call, keyed by journal,
                // period and document number, so repeated rows of one document skip the database
                // lookup.
                if (listglTransHeader.Count > 0)
                {
                    header = listglTransHeader.FirstOrDefault(p => p.Journal_Id == journal.Id && p.BookPeriod_Id == bookPeriod.Id 
                                                             && p.DocNumber == doc_number);

                }

                // A header not in the cache is looked up in the database and created when absent.
                // A new header is committed right away so its Id can be used in the line's header
                // reference.
                if (header == null)
                {
                    header = BmGLTransHeader.Get(journal.Id, bookPeriod.Id, doc_number);

                    if (header == null)
                    {
                        header = new GLTransHeader()
                        {
                            Journal_Id = journal.Id,
                            BookPeriod_Id = bookPeriod.Id,
                            DocNumber = doc_number,
                            BookDate = date
                        };
                        new GLTransHeaderDAO().SaveOrUpdateCommit(header);
                        listglTransHeader.Add(header);
                    }
                    else
                    {
                        // For an existing header, the stored lines for the same account are
                        // checked. The header is cached only if one of them has this line order
                        // and zero amount; after that, later rows of the document go through the
                        // in-memory duplicate check. The current row still produces a new line
                        // either way.
                        var checkLoaded = BmGLTrans.GetTrans(header.Id, bookPeriod.Id,journal.Id, glaccount);
                        if (!checkLoaded.IsNullOrEmpty())
                        {
                            var trans = checkLoaded.FirstOrDefault(p => p.LineOrder == glTrans_Line_Order && p.Amount == 0);

                            if (trans != null)
                            {
                                listglTransHeader.Add(header);
                            }
                        }
                        
                    }
                }
                else
                {
                    // For a cached header, a row is skipped when the lines built in this call
                    // already hold one for the same header, line order and Reference counter with
                    // amount zero. Analytic lines are compared without an account, other lines by
                    // account code.
                    if (journalType == JournalType.Analytic)
                    {
                        //check existing
                        if (listgltrans.FirstOrDefault(p => p.GLTransHeader_Id == header.Id && p.GLAccount == null && string.IsNullOrWhiteSpace(glaccount) &&
                                                        p.LineOrder == glTrans_Line_Order && p.Amount == 0 && p.Reference == alTrans_Line_Order) != null)
                        {
                            continue;
                        }

                    }
                    else
                    {
                        if (listgltrans.FirstOrDefault(p => p.GLTransHeader_Id == header.Id && p.GLAccount != null && p.GLAccount.Code == glaccount &&
                                                    p.LineOrder == glTrans_Line_Order && p.Amount == 0 && p.Reference == alTrans_Line_Order) != null)
                        {
                            continue;
                        }
                    }
 
                }


                // Analytic lines carry no GL account. Other lines resolve or create one through
                // GetGLAccount. The amount set here is overwritten with zero before saving in
                // MigrateGLTransactions.
                GLTrans trans1 = new GLTrans()
                {
                    Header = header,
                    BookPeriod_Id = bookPeriod.Id,
                    GLAccount = journalType == JournalType.Analytic ? null : GetGLAccount(bookYear, glaccount),
                    ValueDate = date,
                    Amount = amount,
                    LineOrder = glTrans_Line_Order,
                    Reference = alTrans_Line_Order
                };
                listgltrans.Add(trans1);
            }
            return listgltrans;
        }

        /// <summary>
        /// Reads the [ant] rows of one source journal type, book year and period, ordered by
        /// DOCNUMBER, into a DataTable.
        /// </summary>
        private DataTable GetTransaction(JournalType type, int bookYearNumber, int periodNumber)
        {
            DataTable dt = new DataTable();
            string sql = "SELECT [DBKCODE],[DBKTYPE],[DOCNUMBER],[BOOKYEAR],[PERIOD],[ACCOUNTGL],[DATE],";
            sql += "[COMMENT],[AMOUNT],[AMOUNTEUR],[MATCHNO],[OLDDATE],[ISMATCHED],[ISLOCKED],[ISIMPORTED],";
            sql += "[ISPOSITIVE],[ISTEMP],[MEMOTYPE],[ISDOC],[LINEORDER],[AMOUNTGL],[DOCORDER]";
            sql += " FROM [ant]";
            sql += " WHERE [DBKTYPE] = @p0 AND [BOOKYEAR] = @p1";
            sql += " AND [PERIOD] = @p2";
            sql += " ORDER BY [DOCNUMBER]";
            using (SqlConnection cn = new SqlConnection(TemporaryConnection))
            {
                cn.Open();
                using (SqlCommand cmd = new SqlCommand(sql, cn))
                {
                    // The journal type is turned into its source integer code, and the book year
                    // number goes through DALUtility.ConvertBookyear before being compared with
                    // BOOKYEAR.
                    cmd.Parameters.AddWithValue("p0", GetJournalType(type));
                    cmd.Parameters.AddWithValue("p1", DALUtility.ConvertBookyear(bookYearNumber));
                    cmd.Parameters.AddWithValue("p2", periodNumber);
                    // CloseConnection closes the connection once the reader is disposed after
                    // dt.Load.
                    using (SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                        dt.Load(dr);
                }
            }
            return dt;
        }

        /// <summary>
        /// Maps each journal type read from the source to the integer code used in its DBKTYPE
        /// column. Types without a code, AnalyticEndYear among them, yield null.
        /// </summary>
        private Object GetJournalType(JournalType type)
        {
            if (type == JournalType.Sales)
                return 0;
            if (type == JournalType.SalesClosing)
                return 1;
            if (type == JournalType.Generic)
                return 2;
            if (type == JournalType.GenericClosing)
                return 3;
            if (type == JournalType.Financial)
                return 4;
            if (type == JournalType.FinancialClosing)
                return 5;
            if (type == JournalType.Analytic)
                return 7;
            return null;
        }

        /// <summary>
        /// Returns the GL account with this code for the book year. If the code exists only outside
        /// the book year, a stub holding just the Id is returned. If the code is unknown, a new
        /// account is created with the code as its name. In both of these cases a
        /// GLAccount_BookYear link is committed first.
        /// </summary>
        private GLAccount GetGLAccount(BookYear bookYear, string glAccountCode)
        {
            GLAccount glAccount = BmGLAccount.Get(bookYear.Id, glAccountCode);
            if (glAccount != null)
                return glAccount;

            Guid gLAccountID = BmGLAccount.GetId(glAccountCode);
            if (gLAccountID.IsNotSet())
            {
                glAccount = new GLAccount() { Code = glAccountCode, Name = glAccountCode };
                new GLAccountDAO().SaveOrUpdateCommit(glAccount);
                gLAccountID = glAccount.Id;
            }
            else
            {
                // Only the Id is filled in; callers use the account as a reference, not for its
                // other fields.
                glAccount = new GLAccount() { Id = gLAccountID };
            }
            new GLAccount_BookYearDAO().SaveOrUpdateCommit(new GLAccount_BookYear()
            {
                BookYear_Id = bookYear.Id,
                GLAccount_Id = glAccount.Id
            });
            return glAccount;
        }

        #endregion
        #region Import Parameters
        /// <summary>
        /// Imports analytic parameters in four upsert stages, each in its own transaction:
        /// dimensions, categories, AL accounts, then GL-account/dimension links. Each record is
        /// matched to stored data by its natural key; a match is updated with its Id copied over,
        /// and anything else is inserted. The dimension objects updated here are the same instances
        /// the later stages point to, so they must be saved first.
        /// </summary>
        private void ImportParams()
        {
            IList<OM.Accounting.ALDimension>  listDimension = ProcessDimension();
            if (!listDimension.IsNULLOrEmpty())
            {
                ALDimensionDAO daoDimension = new ALDimensionDAO();
                using (DALTransaction dalContext = new DALTransaction())
                {
                    foreach (OM.Accounting.ALDimension dimension in listDimension)
                    {
                        OM.Accounting.ALDimension dimensionConvert =  daoDimension.LoadByCode(dimension.Code);
                        if (dimensionConvert != null)
                        {
                            // Copying the stored Id onto this instance matters later:
                            // ProcessALAccount places these same objects in ALAccount.Dimension,
                            // and the AL account lookup below reads Dimension.Id.
                            dimension.Id = dimensionConvert.Id;
                            daoDimension.UpdateFull(dimension);
                        }
                        else
                            daoDimension.Insert(dimension);
                    }
                    dalContext.Commit();
                }
            }

            // Categories are matched by code only. The resulting list is passed to
            // ProcessALAccount so accounts can reference these instances.
            IList<OM.ALCategory> listCategory = ProcessALAcategory();
            if (!listCategory.IsNULLOrEmpty())
            {
                ALCategoryDAO daoCategory = new ALCategoryDAO();
                using (DALTransaction dalContext = new DALTransaction())
                {
                    foreach (OM.ALCategory category in listCategory)
                    {
                        OM.ALCategory categoryConvert = daoCategory.LoadByCode(category.Code);
                        if (categoryConvert != null)
                        {
                            category.Id = categoryConvert.Id;
                            daoCategory.UpdateFull(category);
                        }
                        else
                            daoCategory.Insert(category);
                    }

                    dalContext.Commit();
                }
            }
            IList<OM.Accounting.ALAccount> listALAccount = ProcessALAccount(listDimension, listCategory);
            if (!listALAccount.IsNULLOrEmpty())
            {
                ALAccountDAO daoALAccount = new ALAccountDAO();
                using (DALTransaction dalContext = new DALTransaction())
                {
                    foreach (OM.Accounting.ALAccount alAccount in listALAccount)
                    {
                        // AL accounts are matched by dimension Id and code, so the same code may
                        // exist once per dimension.
                        OM.Accounting.ALAccount alAccountConvert = BmALAccount.Get(alAccount.Dimension.Id, alAccount.Code);
                        if (alAccountConvert != null)
                        {
                            alAccount.Id = alAccountConvert.Id;
                            daoALAccount.UpdateFull(alAccount);
                        }
                        else
                            daoALAccount.Insert(alAccount);
                    }
                    dalContext.Commit();
                }
            }

            // Links between GL accounts and dimensions, optionally with a default AL account. They
            // are matched on the pair (GL account Id, dimension Id).
            IList<OM.Accounting.GLAccountALDimension> listGLAccountALDimension = ProcessGLAccountALDimension(listDimension, listALAccount);
            if (!listGLAccountALDimension.IsNULLOrEmpty())
            {
                GLAccountALDimensionDAO daoGLAccountALDimension = new GLAccountALDimensionDAO();
                using (DALTransaction dalContext = new DALTransaction())
                {
                    foreach (OM.Accounting.GLAccountALDimension gLAccountALDimension in listGLAccountALDimension)
                    {
                        OM.Accounting.GLAccountALDimension gLAccountALDimensionConvert = daoGLAccountALDimension.CreateCriteria().Add(Condition.Eq(OM.Accounting.GLAccountALDimension.Names.GLAccount_Id, gLAccountALDimension.GLAccount_Id))
                            .Add(Condition.Eq(OM.Accounting.GLAccountALDimension.Names.ALDimension_Id, gLAccountALDimension.ALDimension_Id))
                            .UniqueResult<OM.Accounting.GLAccountALDimension>();
                        if (gLAccountALDimensionConvert != null)
                        {
                            gLAccountALDimension.Id = gLAccountALDimensionConvert.Id;
                            daoGLAccountALDimension.UpdateFull(gLAccountALDimension);
                        }
                        else
                            daoGLAccountALDimension.SaveOrUpdate(gLAccountALDimension);
                    }

                    dalContext.Commit();
                }
            }            
        }

        /// <summary>
        /// Builds dimensions from [param] VALUE strings, each a comma-separated list of KEY=value
        /// pairs. For example, "NAME=ZONANA2,TIT1=Cost Center,LEN=6" yields Name "Cost Center",
        /// Code "CostCenter" and Length 6, with Order taken from the trailing character of the NAME
        /// value. It returns null when no rows match.
        /// </summary>
        private IList<OM.Accounting.ALDimension> ProcessDimension()
        {
            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(TemporaryConnection))
            {
                cn.Open();
                using (SqlCommand cmd = new SqlCommand("SELECT [VALUE] FROM [param] WHERE [ID] LIKE @p0 AND [VALUE] LIKE @p1 ORDER BY [ID]", cn))
                {
                    cmd.Parameters.AddWithValue("p0", "SigGlParamZone%");
                    cmd.Parameters.AddWithValue("p1", "NAME=ZONANA%");
                    using (SqlDataReader dr = cmd.ExecuteReader())
                        dt.Load(dr);
                }
            }

            if (dt.Rows.IsNullOrEmpty())
                return null;

            List<OM.Accounting.ALDimension> listALDimension = new List<OM.Accounting.ALDimension>();
            foreach (DataRow row in dt.Rows)
            {
                string dicValue = (DbConverter.GetString(row["VALUE"])).TrimStart().TrimEnd();
                if (string.IsNullOrWhiteSpace(dicValue))
                    continue;

                // MinimumLength 1 and Length 10 are defaults, kept when no LEN pair is present.
                OM.Accounting.ALDimension dimension = new OM.Accounting.ALDimension() { MinimumLength = 1, Length = 10 };
                string name = string.Empty;
                foreach (string parts in dicValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (string.IsNullOrWhiteSpace(parts))
                        continue;

                    // Empty entries are dropped, so "KEY=" yields a single part and is skipped.
                    // Only the first two parts are read, so text after a second '=' is ignored.
                    string[] dicInfo = parts.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    if (dicInfo.Length < 2)
                        continue;

                    if (dicInfo[0].Replace(" ", string.Empty).Equals("NAME", StringComparison.InvariantCultureIgnoreCase))
                        name = dicInfo[1].Replace(" ", string.Empty);

                    if (dicInfo[0].Replace(" ", string.Empty).Equals("TIT1", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // An empty TIT1 stops parsing this value. With no Code set, the dimension
                        // is dropped by the check after the loop.
                        if (string.IsNullOrWhiteSpace(dicInfo[1].Replace(" ", string.Empty)))
                            break;

                        dimension.Name = dicInfo[1].TrimStart().TrimEnd();
                        dimension.Code = dimension.Name.Replace(" ", string.Empty);
                    }

                    if (dicInfo[0].Replace(" ", string.Empty).Equals("USRTYP", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (string.IsNullOrWhiteSpace(dicInfo[1].Replace(" ", string.Empty)))
                            continue;

                        // Every USRTYP value, listed or not, sets the type to Account.
                        switch (dicInfo[1].Replace(" ", string.Empty))
                        {
                            case "AT":
                                dimension.Type = ALDimensionType.Account;
                                break;
                            case "N":
                                dimension.Type = ALDimensionType.Account;
                                break;
                            case "AD":
                                dimension.Type = ALDimensionType.Account;
                                break;
                            default:
                                dimension.Type = ALDimensionType.Account;
                                break;
                        }
                    }

                    if (dicInfo[0].Replace(" ", string.Empty).Equals("LEN", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (string.IsNullOrWhiteSpace(dicInfo[1].Replace(" ", string.Empty)))
                            continue;

                        dimension.Length = DbConverter.GetInt32(dicInfo[1].Replace(" ", string.Empty));
                    }                    
                }

                // Only dimensions with a Code are kept. Order is set only when a NAME pair was
                // found, and ProcessALAccount and ProcessGLAccountALDimension need Order to attach
                // anything to the dimension.
                if (!string.IsNullOrEmpty(dimension.Code))
                {
                    if (!string.IsNullOrWhiteSpace(name))
                        dimension.Order = DbConverter.ToInt32(name.ElementAt(name.Length - 1));

                    listALDimension.Add(dimension);
                }
            }
            return listALDimension;                       
        }

        /// <summary>
        /// Reads [table] rows with TTYPE CATANA into categories. Spaces are stripped from the code,
        /// and rows with an empty code are skipped. It returns null when nothing is found.
        /// </summary>
        private IList<OM.ALCategory> ProcessALAcategory()
        {
            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(TemporaryConnection))
            {
                cn.Open();
                using (SqlCommand cmd = new SqlCommand("SELECT [TID], [TDESC] FROM [table] WHERE [TTYPE] = 'CATANA'", cn))
                {
                    using (SqlDataReader dr = cmd.ExecuteReader())
                        dt.Load(dr);
                }
            }

            if (dt.Rows.IsNullOrEmpty())
                return null;

            List<OM.ALCategory> listCategory = new List<OM.ALCategory>();
            foreach (DataRow row in dt.Rows)
            {
                string code = (DbConverter.GetString(row["TID"])).Replace(" ", string.Empty);
                if (string.IsNullOrEmpty(code))
                    continue;

                OM.ALCategory category = new OM.ALCategory()
                {
                    Code = code,
                    Name = (DbConverter.GetString(row["TDESC"])).Trim()
                };
                listCategory.Add(category);
            }
            return listCategory;
        }

        /// <summary>
        /// Builds AL accounts from all [anf] rows. TYPE selects the dimension whose Order equals
        /// it, and rows without such a dimension are skipped. Accounts without an EXPRESSION are
        /// plain. Accounts with one become parents that split over plain accounts. For each code
        /// and dimension order, the first row wins. Parents are appended after all plain accounts.
        /// It returns null when there are no dimensions or no rows.
        /// </summary>
        private IList<OM.Accounting.ALAccount> ProcessALAccount(IList<OM.Accounting.ALDimension> listDimension, IList<OM.ALCategory> listCategory)
        {
            if (listDimension.IsNullOrEmpty())
                return null;

            string alternateLanguageCode = GetAlternateLanguageCode();

            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(TemporaryConnection))
            {
                cn.Open();
                using (SqlCommand cmd = new SqlCommand("SELECT * FROM [anf] ORDER BY [NUMBER], [TYPE]", cn))
                {
                    using (SqlDataReader dr = cmd.ExecuteReader())
                        dt.Load(dr);
                }
            }

            if (dt.Rows.IsNullOrEmpty())
                return null;

            Dictionary<OM.Accounting.ALAccount, string> dicSubAccount = new Dictionary<OM.Accounting.ALAccount, string>();
            List<OM.Accounting.ALAccount> listAlAccount = new List<OM.Accounting.ALAccount>();
            List<OM.Accounting.ALAccount> listAlAccountParent = new List<OM.Accounting.ALAccount>();
            foreach (DataRow row in dt.Rows)
            {
                if (row["TYPE"] == null)
                    continue;

                int intType = DbConverter.GetInt32(row["TYPE"]);
                // Makeup trims the code and turns inner spaces into underscores, the same
                // normalisation later used on transaction dimension values so codes compare equal.
                string code = Makeup(DbConverter.GetString(row["NUMBER"]));
                if (string.IsNullOrEmpty(code))
                    continue;

                string description = (DbConverter.GetString(row["NAME1"])).TrimEnd();
                string descriptionAlternative = (DbConverter.GetString(row["NAME2"])).TrimEnd();
                string category = (DbConverter.GetString(row["CATEGORY"])).Replace(" ", string.Empty);
                bool locked = DbConverter.GetBool(row["ISLOCKED"]);
                string memotype = (DbConverter.GetString(row["MEMOTYPE"])).TrimStart().TrimEnd();
                string subAccountExpression = Makeup(DbConverter.GetString(row["EXPRESSION"]));

                OM.Accounting.ALDimension miCostAccountPlanDimension = listDimension.FirstOrDefault(p => p.Order.HasValue && p.Order.Value == intType);
                if (miCostAccountPlanDimension == null)
                    continue;

                // A fresh Id is generated here; ImportParams replaces it with the stored Id when
                // an account with the same dimension and code already exists.
                OM.Accounting.ALAccount alAccount = new OM.Accounting.ALAccount()
                {
                    Id = IdentifierGenerator.NewGuids(),
                    Dimension = miCostAccountPlanDimension,
                    Code = code,
                    Name = description,
                    IsLocked = locked,
                    MemoType = DbConverter.ToEnum<MemoType>(memotype)
                };
                // The second name is stored as a localized Name, and only when an alternate
                // reporting language exists.
                if (descriptionAlternative != string.Empty && !string.IsNullOrWhiteSpace(alternateLanguageCode))
                    alAccount.SetLocalized(alternateLanguageCode, "Name", descriptionAlternative);
                // A category code with no matching category leaves Category null.
                if (category != string.Empty && !listCategory.IsNullOrEmpty())
                    alAccount.Category = listCategory.FirstOrDefault(r => r.Code == category);

                if (string.IsNullOrEmpty(subAccountExpression))
                {
                    if (!listAlAccount.Any(r => r.Code == alAccount.Code && r.Dimension.Order == intType))
                        listAlAccount.Add(alAccount);
                }
                else
                {
                    if (!dicSubAccount.Keys.Any(r => r.Code == alAccount.Code && r.Dimension.Order == intType))
                        dicSubAccount.Add(alAccount, subAccountExpression);
                }
            }
            // Each parent expression is a comma-separated list of CODE=percentage. For example,
            // "A1=60,B2=40" adds sub-accounts for A1 at 60 and B2 at 40 when those plain accounts
            // exist, matched by code in any dimension. A parent is kept even if none of its parts
            // resolve; IsMultipleAccount is set only when at least one does.
            foreach (KeyValuePair<OM.Accounting.ALAccount, string> item in dicSubAccount)
            {
                string[] listDependentAccounts = item.Value.Replace(" ", string.Empty).Split(',');
                for (int i = 0; i < listDependentAccounts.Length; i++)
                {
                    string part = listDependentAccounts[i];
                    if (string.IsNullOrWhiteSpace(part))
                        continue;

                    string[] codeValue = part.Split('=');
                    if (codeValue.Length < 2 || string.IsNullOrWhiteSpace(codeValue[0]))
                        continue;

                    string subAccountCode = codeValue[0].Replace(" ", string.Empty);
                    OM.Accounting.ALSubAccount subAccount = new OM.Accounting.ALSubAccount()
                    {
                        ParentALAccount = item.Key,
                        ALAccount = listAlAccount.FirstOrDefault(p => p.Code == subAccountCode),
                        Percentage = DbConverter.ToInt32(codeValue[1])
                    };
                    if (subAccount.ALAccount != null)
                    {
                        item.Key.IsMultipleAccount = true;
                        item.Key.ALSubAccounts.Add(subAccount);
                    }
                }
                listAlAccountParent.Add(item.Key);
            }
            listAlAccount.AddRange(listAlAccountParent);
            return listAlAccount;
        }

        /// <summary>
        /// Returns the first reporting language that differs from the default language. For
        /// example, a default "en" with reporting codes ["en","fr"] gives "fr". It returns an empty
        /// string when there is no context, no reporting codes, or no default code.
        /// </summary>
        private string GetAlternateLanguageCode()
        {
            if (DALEngine.CurrentContext == null || DALEngine.CurrentContext.LanguageReportingCodes.IsNullOrEmpty())
                return string.Empty;

            string defCode = DALEngine.CurrentContext.LanguageDefault != null ? DALEngine.CurrentContext.LanguageDefault.Code : string.Empty;
            if (string.IsNullOrEmpty(defCode))
                return string.Empty;

            for (int i = 0; i < DALEngine.CurrentContext.LanguageReportingCodes.Length; i++)
            {
                string lang = DALEngine.CurrentContext.LanguageReportingCodes[i];
                if (!string.IsNullOrEmpty(lang) && lang != defCode)
                    return lang;
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads [acf] rows with a non-empty ISANALYT flag string. Each '1' at zero-based position
        /// i ties the GL account to the dimension with Order i+1. For example, "0101000000" gives
        /// orders 2 and 4. The matching ZONANAn column, when present, names a default AL account
        /// within that dimension.
        /// </summary>
        private IList<OM.Accounting.GLAccountALDimension> ProcessGLAccountALDimension(IList<OM.Accounting.ALDimension> listDimension, IList<OM.Accounting.ALAccount> listALAccount)
        {
            if (listDimension.IsNullOrEmpty())
                return null;

            // Default AL accounts are resolved only when there are AL accounts to search.
            bool alAccountExisted = !listALAccount.IsNullOrEmpty();

            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(TemporaryConnection))
            {
                cn.Open();
                // The ZONANA column list comes from GetDimensionFields, so only columns for known
                // dimension orders are selected.
                using (SqlCommand cmd = new SqlCommand("SELECT [NUMBER], [ISANALYT], " + GetDimensionFields(listDimension) + " FROM [acf] " +
                                                        "WHERE [ISANALYT] IS NOT NULL AND [ISANALYT] <> '' AND [ISANALYT] <> '0000000000'", cn))
                {
                    using (SqlDataReader dr = cmd.ExecuteReader())
                        dt.Load(dr);
                }
            }

            if (dt.Rows.IsNullOrEmpty())
                return null;

            List<OM.Accounting.GLAccountALDimension> listGLAccountALDimension = new List<OM.Accounting.GLAccountALDimension>();
            foreach (DataRow row in dt.Rows)
            {
                string glAccountCode = (DbConverter.GetString(row["NUMBER"])).Replace(" ", string.Empty);
                if (string.IsNullOrEmpty(glAccountCode))
                    continue;

                string isAnalyt = (DbConverter.GetString(row["ISANALYT"])).Replace(" ", string.Empty);
                if (string.IsNullOrEmpty(isAnalyt))
                    continue;

                // Only GL accounts already stored are linked; unknown account codes are skipped
                // rather than created.
                Guid gLAccountID = BmGLAccount.GetId(glAccountCode);
                if (gLAccountID.IsNotSet())
                    continue;

                for (int i = 0; i < isAnalyt.Length; i++)
                {
                    if (isAnalyt[i] != '1')
                        continue;

                    OM.Accounting.ALDimension dimension = listDimension.FirstOrDefault(p => p.Order.HasValue && p.Order.Value == (i + 1));
                    if (dimension == null)
                        continue;

                    OM.Accounting.GLAccountALDimension gLAccountALDimension = new OM.Accounting.GLAccountALDimension() { GLAccount_Id = gLAccountID, ALDimension = dimension };
                    string fieldName = string.Format("ZONANA{0}", i + 1);
                    if (row.Table.Columns.Contains(fieldName) && alAccountExisted)
                    {
                        string alCode = (DbConverter.GetString(row[fieldName])).Replace(" ", string.Empty);
                        if (!string.IsNullOrEmpty(alCode))
                            gLAccountALDimension.ALAccount = listALAccount.FirstOrDefault(p => p.Code == alCode && p.Dimension != null && p.Dimension.Code == dimension.Code);
                    }
                    listGLAccountALDimension.Add(gLAccountALDimension);
                }

            }
            return listGLAccountALDimension;
        }

        /// <summary>
        /// Builds the column list for the given dimensions, such as "ZONANA1,ZONANA3" for orders 1
        /// and 3. It returns an empty string for no dimensions.
        /// </summary>
        private string GetDimensionFields(IList<OM.Accounting.ALDimension> listDimension)
        {
            if (listDimension.IsNullOrEmpty())
                return string.Empty;

            string fields = string.Empty;
            foreach (OM.Accounting.ALDimension dimension in listDimension)
                fields += string.Format("ZONANA{0},", dimension.Order);

            return fields.TrimEnd(',');
        }
        #endregion

        #region Process ALTrans

        /// <summary>
        /// Imports AL transactions year by year, in ascending book year order. Within each year,
        /// journal types are processed in the fixed order Financial, Generic, Sales (each with its
        /// closing variant) and then Analytic. The import stops early when no book years,
        /// dimensions or AL accounts are stored; sub-accounts may be absent.
        /// </summary>
        private void ImportALTransaction()
        {
            List<int> bookYearNumbers = BmBookYear.GetBookYearNumbers().ToList();
            if (bookYearNumbers.IsNullOrEmpty())
                return;

            IList<OM.Accounting.ALDimension> listALDimension = BmALDimension.GetAll();
            if (listALDimension.IsNULLOrEmpty())
                return;

            IList<OM.Accounting.ALAccount> listALAccount = BmALAccount.GetAll();
            if (listALAccount.IsNULLOrEmpty())
                return;

            IList<OM.Accounting.ALSubAccount> listALSubAccount = BmALSubAccount.GetAll();

            bookYearNumbers.Sort();
            for (int i = 0; i < bookYearNumbers.Count; i++)
            {
                int bookYearNumber = bookYearNumbers[i];
                // Highest ended period number of the book year. GetPostingTransaction clamps
                // source periods to it, so the period-99 rows land in that period.
                int period_ended = BmBookPeriod.GetEndedNumber(bookYearNumber);
                IList<OM.Accounting.ALTrans> listALTran = GetPostingTransaction(JournalType.Financial, bookYearNumber, listALDimension, listALAccount, listALSubAccount,period_ended);
                SaveALTransDimension(listALTran);
                listALTran = GetPostingTransaction(JournalType.FinancialClosing, bookYearNumber, listALDimension, listALAccount, listALSubAccount,period_ended);
                SaveALTransDimension(listALTran);

                listALTran = GetPostingTransaction(JournalType.Generic, bookYearNumber, listALDimension, listALAccount, listALSubAccount,period_ended);
                SaveALTransDimension(listALTran);
                listALTran = GetPostingTransaction(JournalType.GenericClosing, bookYearNumber, listALDimension, listALAccount, listALSubAccount,period_ended);
                SaveALTransDimension(listALTran);

                listALTran = GetPostingTransaction(JournalType.Sales, bookYearNumber, listALDimension, listALAccount, listALSubAccount,period_ended);
                SaveALTransDimension(listALTran);
                listALTran = GetPostingTransaction(JournalType.SalesClosing, bookYearNumber, listALDimension, listALAccount, listALSubAccount,period_ended);
                SaveALTransDimension(listALTran);

                listALTran = GetPostingTransaction(JournalType.Analytic, bookYearNumber, listALDimension, listALAccount, listALSubAccount,period_ended);
                SaveALTransDimension(listALTran);
            }
        }

        /// <summary>
        /// Saves the dimension rows of already committed AL transactions in one transaction. Null
        /// or empty input does nothing.
        /// </summary>
        private void SaveALTransDimension(IList<OM.Accounting.ALTrans> listALTrans)
        {
            if (listALTrans.IsNULLOrEmpty())
                return;

            ALTransactionDimensionDAO altransdimdao = new ALTransactionDimensionDAO();

            using (DALTransaction dalContext = new DALTransaction())
            {
                foreach (OM.Accounting.ALTrans alTran in listALTrans)
                {

                    foreach (OM.Accounting.ALTransactionDimension altrans in alTran.ALTransactionDimensions)
                    {

                        altransdimdao.SaveOrUpdate(altrans);

                    }
                }
                dalContext.Commit();
            }
        }

        /// <summary>
        /// For one journal type and book year, reads every source row with its dimension columns.
        /// Each row is matched to a stored GL line of the same journal, period and document; rows
        /// without a match are skipped. For matched rows it creates and commits an ALTrans and
        /// attaches ALTransactionDimension objects, which are saved later by SaveALTransDimension.
        /// It returns null when there are no dimensions or no rows.
        /// </summary>
        IList<OM.Accounting.ALTrans> GetPostingTransaction(JournalType type, int bookYearNumber, IList<OM.Accounting.ALDimension> listALDimension, IList<OM.Accounting.ALAccount> listALAccount, IList<OM.Accounting.ALSubAccount> listALSubAccount,int period_ended)
        {
            if (listALDimension.IsNullOrEmpty())
                return null;

            string dimensionFields = GetDimensionFields(listALDimension);

            // This overload reads all periods of the book year at once. The caller has already
            // checked that at least one dimension, and so at least one dimension column, exists.
            DataTable dt = GetTransaction(type, bookYearNumber, dimensionFields);
            if (dt.Rows.IsNullOrEmpty())
                return null;

            List<OM.Accounting.ALTrans> listALTran = new List<OM.Accounting.ALTrans>();

            // Caches GL line lists per journal|period|document key, so the criteria query in
            // GetGLTrans runs once per document and not once per row.
            Dictionary<string, IList<GLAccountIdAndName>> dic = new Dictionary<string, IList<GLAccountIdAndName>>();

            NumberFormatInfo info = null;
            int? num = 0;
            string accountgl_code = "";
            foreach (DataRow row in dt.Rows)
            {
                string journalCode = DbConverter.GetString(row["DBKCODE"]).Replace(" ", string.Empty);
                if (string.IsNullOrEmpty(journalCode))
                    continue;

                int periodNumber = DbConverter.GetInt32(DbConverter.GetString(row["PERIOD"]).Replace(" ", string.Empty));
                // Source periods above the last ended period are clamped to it. For example, with
                // period_ended 12, PERIOD 99 becomes 12.
                if (periodNumber > period_ended)
                    periodNumber = period_ended;

                long docNumber = DbConverter.GetInt64(DbConverter.GetString(row["DOCNUMBER"]).Replace(" ", string.Empty));
                string glAccount = DbConverter.GetString(row["ACCOUNTGL"]).Replace(" ", string.Empty);

                // Same consecutive-row counter as in the GL import; it becomes the ALTrans
                // LineOrder. For example, three adjacent rows of one document and account get 0,
                // 1, 2.
                if (string.Compare(accountgl_code, journalCode + docNumber + glAccount) == 0)
                {
                    num++;
                }
                else
                    num = 0;

                accountgl_code = journalCode + docNumber + glAccount;
                int? alTrans_Line_Order = num;

                string commentOfBooking = (DbConverter.GetString(row["COMMENT"])).TrimEnd();
                if (info == null)
                {
                    info = new NumberFormatInfo();
                    info.NumberDecimalSeparator = DbConverter.GetDecimalSeparator(row["AMOUNTEUR"]);
                    info.NumberGroupSeparator = info.NumberDecimalSeparator == "." ? "," : ".";
                }
                decimal amount_eur = Convert.ToDecimal(DbConverter.GetString(row["AMOUNTEUR"]), info);
                bool isLocked = DbConverter.GetBool(row["ISLOCKED"]);
                bool isImported = DbConverter.GetBool(row["ISIMPORTED"]);
                bool isPositive = DbConverter.GetBool(row["ISPOSITIVE"]);
                bool isTemp = DbConverter.GetBool(row["ISTEMP"]);
                string memotype = (DbConverter.GetString(row["MEMOTYPE"])).TrimStart().TrimEnd();

                // DOCORDER is scaled exactly as in the GL import (×1000 for Financial types,
                // otherwise minus one with a floor of 0), so it can be compared with the stored GL
                // LineOrder.
                int glTrans_Line_Order = DbConverter.GetInt32(DbConverter.GetString(row["DOCORDER"]).Replace(" ", string.Empty));
                decimal amountgl = Convert.ToDecimal(DbConverter.GetString(row["AMOUNTGL"]), info);

                if (type == JournalType.Financial || type == JournalType.FinancialClosing)
                {
                    glTrans_Line_Order = glTrans_Line_Order * 1000;
                }
                else
                {
                    glTrans_Line_Order = glTrans_Line_Order > 0 ? glTrans_Line_Order - 1 : 0;
                }

                string key = journalCode + "|" + periodNumber + "|" + docNumber;

                IList<GLAccountIdAndName> listGlAccount = null;
                if (dic.ContainsKey(key))
                    listGlAccount = dic[key];
                else
                {
                    listGlAccount = GetGLTrans(type, journalCode, bookYearNumber, periodNumber, docNumber);
                    dic.Add(key, listGlAccount);
                }

                // Rows whose document has no stored GL lines are skipped.
                if (listGlAccount.IsNULLOrEmpty())
                    continue;
                GLAccountIdAndName glAccountIdAndName = null;

                // Candidate lines are tried in a fixed order, and the first that gives a match
                // wins: account and line order; account and equal amount; account where AMOUNTGL
                // equals the line amount plus AMOUNTEUR; account with zero amount; line order and
                // equal amount in any account; account with amount equal to AMOUNTGL. Reordering
                // these steps changes which GL line an AL row attaches to.
                if (!string.IsNullOrWhiteSpace(glAccount))
                {
                    glAccountIdAndName = listGlAccount.FirstOrDefault(p => p.GLAccount == glAccount
                                                                            && p.LineOrder == glTrans_Line_Order);

                    if (glAccountIdAndName == null)
                        glAccountIdAndName = listGlAccount.FirstOrDefault(p => p.GLAccount == glAccount
                                                                           && p.Amount == amount_eur);

                    if (glAccountIdAndName == null)
                        glAccountIdAndName = listGlAccount.FirstOrDefault(p => p.GLAccount == glAccount
                                                                            && amountgl == p.Amount + amount_eur);

                    if (glAccountIdAndName == null)
                        glAccountIdAndName = listGlAccount.FirstOrDefault(p => p.GLAccount == glAccount
                                                                            && p.Amount == 0);

                    if (glAccountIdAndName == null)
                        glAccountIdAndName = listGlAccount.FirstOrDefault(p => p.LineOrder == glTrans_Line_Order
                                                                           && p.Amount == amount_eur);

                    if (glAccountIdAndName == null)
                        glAccountIdAndName = listGlAccount.FirstOrDefault(p => p.GLAccount == glAccount
                                                                             && p.Amount == amountgl);
                }
                else if (type == JournalType.Analytic)
                {
                    // Analytic rows without an account match the first stored line that has no
                    // account and zero amount. Non-analytic rows without an account stay unmatched
                    // and are skipped below.
                    glAccountIdAndName = listGlAccount.FirstOrDefault(p => string.IsNullOrWhiteSpace(p.GLAccount)
                                                                             && string.IsNullOrWhiteSpace(glAccount)
                                                                             && p.Amount == 0);
                }

                if (glAccountIdAndName == null) continue;
            

                // The currency comes from the matched GL line's account. Amount and CurrencyAmount
                // both take AMOUNTEUR, and ISPOSITIVE is stored inverted as IsNegativeBooking. The
                // transaction is committed at once, before its dimension rows are built.
                OM.Accounting.ALTrans alTrans = new OM.Accounting.ALTrans()
                {
                    GLTrans_Id = glAccountIdAndName.Id ,
                    Currency_Id = glAccountIdAndName.CurrencyId,
                    Amount = amount_eur,
                    CurrencyAmount = amount_eur,
                    LineOrder = alTrans_Line_Order,
                    CommentBooking = commentOfBooking,
                    IsNegativeBooking = !isPositive,
                    IsImported = isImported,
                    IsLocked = isLocked,
                    IsTemp = isTemp,
                    MemoType = DbConverter.ToEnum<MemoType>(memotype)
                };

                //Save AlTrans
                new ALTransDAO().SaveOrUpdateCommit(alTrans);

                // The dimension column list is split back into column names so each row's ZONANA
                // values can be read.
                string[] dimensions = dimensionFields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string dimensionField in dimensions)
                {
                    string fiel = dimensionField.Replace(" ", string.Empty);
                    if (string.IsNullOrEmpty(fiel))
                        continue;

                    string valueOfAlTrans_ALAccount = Makeup(DbConverter.GetString(row[fiel]));
                    if (string.IsNullOrEmpty(valueOfAlTrans_ALAccount))
                        continue;
                    // The dimension order is taken from the last character of the column name,
                    // converted the same way as the NAME suffix in ProcessDimension, so both sides
                    // compare equal.
                    int orderDimension = DbConverter.ToInt32(fiel[fiel.Length - 1]);
                    OM.Accounting.ALDimension dimemsion = listALDimension.FirstOrDefault(p => p.Order.HasValue && p.Order.Value == orderDimension);

                    if (dimemsion == null)
                        continue;

                    OM.Accounting.ALTransactionDimension altransdim = new OM.Accounting.ALTransactionDimension()
                    {
                        ALDimension_Id = dimemsion.Id,
                        ALTrans = alTrans,
                    };

                    // For Account dimensions, the value is looked up as an AL account code within
                    // the same dimension. If that account appears as a sub-account, the first such
                    // entry supplies the parent, percentage and unit. Date values are converted
                    // with DbConverter, and Quantity values are parsed with the number format
                    // detected from AMOUNTEUR. An unmatched account code still keeps the dimension
                    // row, without an account.
                    if (dimemsion.Type == ALDimensionType.Account)
                    {
                        OM.Accounting.ALAccount alAccount = listALAccount.FirstOrDefault(p => p.Code == valueOfAlTrans_ALAccount && p.Dimension.Code == dimemsion.Code);
                        if (alAccount != null)
                            altransdim.ALAccount_Id = alAccount.Id;

                        if (alAccount != null && !listALSubAccount.IsNullOrEmpty())
                        {
                            OM.Accounting.ALSubAccount subAccount = listALSubAccount.FirstOrDefault(p => p.ALAccount_Id == alAccount.Id);
                            if (subAccount != null)
                            {
                                altransdim.ParentALAccount_Id = subAccount.ParentALAccount_Id;
                                altransdim.Percentage = subAccount.Percentage;
                                altransdim.Unit = subAccount.Unit;
                            }
                        }
                    }
                    else if (dimemsion.Type == ALDimensionType.Date)
                    {
                        altransdim.Date = DbConverter.ToDateTime(valueOfAlTrans_ALAccount);
                    }
                    else if (dimemsion.Type == ALDimensionType.Quantity)
                    {
                        altransdim.Quantity = Convert.ToDecimal(valueOfAlTrans_ALAccount, info);
                    }

                    // Dimension rows are only collected here; SaveALTransDimension persists them
                    // after this method returns.
                    alTrans.ALTransactionDimensions.Add(altransdim);
                }
                listALTran.Add(alTrans);
            }
            return listALTran;
        }

        /// <summary>
        /// Like the period-specific GetTransaction, but it covers every period of the book year and
        /// appends the dimension columns after DOCORDER. It returns rows ordered by DOCNUMBER.
        /// </summary>
        private DataTable GetTransaction(JournalType type, int bookYearNumber, string dimensionFields)
        {
            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(TemporaryConnection))
            {
                cn.Open();
                using (SqlCommand cmd = new SqlCommand("SELECT [DBKCODE],[DBKTYPE],[DOCNUMBER],[BOOKYEAR],[PERIOD],[ACCOUNTGL],[DATE],"
                    + "[COMMENT],[AMOUNT],[AMOUNTEUR],[MATCHNO],[OLDDATE],[ISMATCHED],[ISLOCKED],[ISIMPORTED],"
                    + "[ISPOSITIVE],[ISTEMP],[MEMOTYPE],[ISDOC],[LINEORDER],[AMOUNTGL],[DOCORDER]," + dimensionFields + " FROM [ant]"
                    + " WHERE [DBKTYPE] = @p0 AND [BOOKYEAR] = @p1"
                    + " ORDER BY [DOCNUMBER]", cn))
                {
                    cmd.Parameters.AddWithValue("p0", GetJournalType(type));
                    cmd.Parameters.AddWithValue("p1", DALUtility.ConvertBookyear(bookYearNumber));
                    using (SqlDataReader dr = cmd.ExecuteReader())
                        dt.Load(dr);
                }
            }
            return dt;
        }

        /// <summary>
        /// Loads the stored GL lines of one journal (by type and code), book year, period and
        /// document number, projected into GLAccountIdAndName and ordered by LineOrder. Analytic
        /// journals use a left outer join on the GL account, so lines without an account are
        /// included with an empty GLAccount.
        /// </summary>
        private IList<GLAccountIdAndName> GetGLTrans(JournalType type, string journalCode, int bookYearNumber, int periodNumber, long docNumber)
        {
            JoinType joinType = JoinType.InnerJoin;
            if (type == JournalType.Analytic)
                joinType = JoinType.LeftOuterJoin;

            return new GLTransDAO().CreateCriteria()
                .CreateAlias(joinType, "g", typeof(GLAccount), BaseGLAccount.Names.Id, GLTrans.Names.GLAccount_Id)
                .CreateAlias("h", typeof(GLTransHeader), GLTransHeader.Names.Id, GLTrans.Names.GLTransHeader_Id)
                .CreateAlias("h", "j", typeof(Journal), Journal.Names.Id, GLTransHeader.Names.Journal_Id)
                .CreateAlias("bp", typeof(BookPeriod), Period.Names.Id, GLTrans.Names.BookPeriod_Id)
                .CreateAlias("bp", "by", typeof(BookYear), Period.Names.Id, Period.Names.BookYear_Id)
                .Add(Condition.Eq("by." + Period.Names.Number, bookYearNumber))
                .Add(Condition.Eq("j." + Journal.Names.Type, type))
                .Add(Condition.Eq("j." + Journal.Names.Code, journalCode))
                .Add(Condition.Eq("bp." + Period.Names.Number, periodNumber))
                .Add(Condition.Eq("h." + GLTransHeader.Names.DocNumber, docNumber))
                .SetProjection(Projections.Property(GLTrans.Names.Id, "Id"),
                                Projections.Property("g." + BaseGLAccount.Names.Code, "GLAccount"),
                                Projections.Property(BaseGLAccount.Names.Currency_Id, "CurrencyId"),
                                Projections.Property(GLTrans.Names.LineOrder, "LineOrder"),
                                Projections.Property(GLTrans.Names.Amount, "Amount"))
                    .Order(new OrderBy(GLTrans.Names.LineOrder, true))
                .SetResultTransformer<GLAccountIdAndName>()
                  .List<GLAccountIdAndName>();
        }

        /// <summary>
        /// Projection target for GetGLTrans; its property names match the projection aliases, which
        /// the result transformer relies on.
        /// </summary>
        public class GLAccountIdAndName
        {
            public Guid Id { get; set; }
            public string GLAccount { get; set; }
            public Guid CurrencyId { get; set; }
            public int LineOrder { get; set; }
            public decimal Amount { get; set; }
        }
        /// <summary>
        /// Trims the text and turns inner spaces into underscores. For example, " AB 12 " becomes
        /// "AB_12". Account codes and transaction dimension values both go through it so they
        /// compare equal.
        /// </summary>
        private string Makeup(string code)
        {
            return code.TrimStart().TrimEnd().Replace(" ", "_");
        }
        #endregion
    }
}
