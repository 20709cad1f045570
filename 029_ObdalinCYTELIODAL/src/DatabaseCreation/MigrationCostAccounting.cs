/*
 * Moves cost-accounting data from a temporary SQL Server database, reached through the connection
 * string given to the constructor, into the application's own store through the DAO classes.
 * Perform runs four steps in a fixed order: retyping MiscellaneousOperation journals to
 * CostAchievement, ImportGLTransaction, importing the analytic parameters (dimensions, categories,
 * accounts and their links to ledger accounts), and importing the analytic transactions. Each read
 * from the temporary database opens its own connection, loads the whole result into a DataTable
 * and then works on it in memory. Later steps look up what earlier steps stored, matching rows by
 * code, journal type, period, document number and line order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.DatabaseCreation;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    public partial class MigrationCostAccounting
    {
        /// <summary>
        /// Connection string of the temporary source database. Every reading method opens and
        /// disposes its own SqlConnection with it, so no connection stays open between calls.
        /// </summary>
        private String TemporaryConnection;
        /// <summary>
        /// Holds one ledger line returned by GetGLTrans, filled through a result transformer.
        /// GetPostingTransaction reads Id, GLAccount, CurrencyId, LineOrder and Amount from it to
        /// tie an analytic line to its ledger line.
        /// </summary>
        public class GLAccountIdAndName
        {
            #region Methods
            public GLAccountIdAndName() { }
            #endregion

            #region Properties
            public Guid Id { get; set; }
            public String GLAccount { get; set; }
            public Guid CurrencyId { get; set; }
            public Int32 LineOrder { get; set; }
            public decimal Amount { get; set; }
            #endregion
        }
        #region Methods
        /// <summary>
        /// Only stores the connection string; nothing is opened or read until Perform runs.
        /// </summary>
        public MigrationCostAccounting(String temporaryConnection)
        {
            this.TemporaryConnection = temporaryConnection;

        }
        /// <summary>
        /// The order matters: journals are retyped before anything reads journals by type.
        /// Parameters are imported before transactions because ImportTransaction reloads the stored
        /// dimensions and analytic accounts and returns early when either list is empty.
        /// </summary>
        public void Perform()
        {
            this.UpdateJournalType();
            this.ImportGLTransaction();
            this.ImportParams();
            this.ImportTransaction();
        }
        /// <summary>
        /// Changes the type of every journal of type MiscellaneousOperation to CostAchievement and
        /// saves each one. When no such journal exists, no DALTransaction is opened at all.
        /// </summary>
        private void UpdateJournalType()
        {
            IList<Journal> jourList = new JournalDAO().CreateCriteria().Add(Condition.Eq(Journal.Names.Type, JournalType.MiscellaneousOperation)).List<Journal>();
            if (jourList != null && jourList.Count > 0)
            {
                using (DALTransaction ts = new DALTransaction())
                {
                    foreach (Journal jou in jourList)
                    {
                        if (jou == null)
                        {
                            continue;
                        }

                        jou.Type = JournalType.CostAchievement;
                        new JournalDAO().SaveOrUpdate(jou);
                    }
                    // Committed once after the loop, so all retyped journals are committed
                    // together; if a save throws, the commit is not reached.
                    ts.Commit();
                }
            }
        }
        /// <summary>
        /// Builds ledger lines (GLTrans) for one journal type, book year and period from the
        /// temporary database, creating missing document headers along the way. Returns null when
        /// no journals are given, otherwise a list that may be empty. The lines are returned
        /// unsaved with Amount 0, while headers that did not exist yet are saved here. A row whose
        /// journal code has no journal of the given type in journalList is skipped.
        /// </summary>
        private IList<GLTrans> GetPostingTransaction(JournalType journalType, IList<Journal> journalList, BookYear bookYear, BookPeriod bookPeriod)
        {
            if (journalList == null || journalList.Count == 0)
                return null;
            // glTransHeaderList caches the headers handled in this call, so later rows of the same
            // document find their header without another query.
            IList<GLTrans> glTransList = new List<GLTrans>();
            IList<GLTransHeader> glTransHeaderList = new List<GLTransHeader>();
            // Both Number values are read with .Value, so the book year and the period must carry
            // a number.
            int bookYearNumber = bookYear.Number.Value;
            int periodNumber = bookPeriod.Number.Value;
            // Period numbers above 12 are queried as period 12, for example period 13 or 14 reads
            // period 12 of the source.
            if (periodNumber > 12)
                periodNumber = 12;
            DataTable tab = GetTransaction(journalType, bookYearNumber, periodNumber);
            if (tab != null)
            {
                int rowCount = tab.Rows.Count;
                for (int index = 0; index < rowCount; index++)
                {
                    DataRow currentRow = tab.Rows[index];
                    if (currentRow == null)
                        continue;
                    Object oJournalCode = currentRow[CYTELIO.OM.Constants.JOURNALCODE];
                    Object oDocNumber = currentRow[CYTELIO.OM.Constants.DOCUMENTNUMBER];
                    Object oBookdate = currentRow[CYTELIO.OM.Constants.BOOKDATE];
                    Object oGLAccountCode = currentRow[CYTELIO.OM.Constants.GLACCOUNTCODE];
                    Object oDocLine = currentRow[CYTELIO.OM.Constants.DOCUMENTLINE];
                    Object oDocOrder = currentRow[CYTELIO.OM.Constants.DOCUMENTORDER];

                    // Codes are trimmed and every occurrence of STR_CHAR32 is removed before they
                    // are compared with stored journal and account codes.
                    String journalCode = oJournalCode != null ? oJournalCode.ToString().Trim().Replace(CYTELIO.OM.Constants.STR_CHAR32, "") : "";
                    long docNumber = DbConverter.ToInt64(oDocNumber);
                    DateTime dtBookDate = DbConverter.ToDateTime(oBookdate);
                    String glAccountCode = oGLAccountCode != null ? oGLAccountCode.ToString().Trim().Replace(CYTELIO.OM.Constants.STR_CHAR32, "") : "";
                    int docLine = DbConverter.ToInt32(oDocLine);
                    int docOrder = DbConverter.ToInt32(oDocOrder);
                    // Line order rule, also applied by the analytic import so both sides compare
                    // the same values: PurchasePrice orders are multiplied by 10 (3 becomes 30);
                    // other types are shifted down by one (3 becomes 2), and 0 or less becomes 0.
                    if (journalType == JournalType.PurchasePrice)
                        docOrder = docOrder * 10;
                    else
                        docOrder = docOrder > 0 ? docOrder - 1 : 0;
                    // The journal must match both the code and the requested type; the first match
                    // is used.
                    Journal journal = journalList.Where(p => p.Code == journalCode && p.Type == journalType).FirstOrDefault();
                    if (journal == null)
                        continue;
                    // Headers are first looked up among those already handled in this call, by
                    // journal, period and document number.
                    GLTransHeader header = null;
                    if (glTransHeaderList.Count > 0)
                        header = glTransHeaderList.Where(p => p.Journal_Id == journal.Id && p.BookPeriod_Id == bookPeriod.Id && p.DocNumber == docNumber).FirstOrDefault();
                    if (header == null)
                    {
                        // Not handled yet in this call: look up a stored header with the same
                        // journal, period and document number, reading only its Id, Journal_Id,
                        // BookPeriod_Id and DocNumber.
                        header = new GLTransHeaderDAO().CreateCriteria()
                            .Add(Condition.Eq(GLTransHeader.Names.Journal_Id, journal.Id))
                            .Add(Condition.Eq(GLTransHeader.Names.BookPeriod_Id, bookPeriod.Id))
                            .Add(Condition.Eq(GLTransHeader.Names.DocNumber, docNumber))
                            .SetProjection(Projections.Property(GLTransHeader.Names.Id), Projections.Property(GLTransHeader.Names.Journal_Id), 
                                Projections.Property(GLTransHeader.Names.BookPeriod_Id), Projections.Property(GLTransHeader.Names.DocNumber))
                            .SetResultTransformer<GLTransHeader>()
                            .SetFirstResult(0).SetMaxResults(1)
                            .UniqueResult<GLTransHeader>();
                        // No stored header: one is created from the first row of the document, so
                        // its BookDate comes from that row, and it is saved at once so the lines
                        // built below can point to it.
                        if (header == null)
                        {
                            header = new GLTransHeader();
                            header.Journal_Id = journal.Id;
                            header.BookPeriod_Id = bookPeriod.Id;
                            header.DocNumber = docNumber;
                            header.BookDate = dtBookDate;
                            new GLTransHeaderDAO().SaveOrUpdate(header);
                        }
                        else
                        {
                            // Stored header: if a stored line with the same account code already
                            // has this line order, the row counts as imported and is skipped, but
                            // the header is still cached so later rows of the document are found
                            // in memory.
                            IList<GLTrans> existTransaction = this.ExistTransaction(header.Id, bookPeriod.Id, journal.Id, glAccountCode);
                            if (existTransaction != null && existTransaction.Count > 0)
                            {
                                GLTrans tras = existTransaction.Where(p => p.LineOrder == docOrder).FirstOrDefault();
                                if (tras != null)
                                {
                                    glTransHeaderList.Add(header);
                                    continue;
                                }
                            }
                        }
                        // Reached both for a new header and for a stored header whose line is not
                        // imported yet.
                        glTransHeaderList.Add(header);
                    }
                    else
                    {
                        // Header already met in this call: for every journal type the row is
                        // skipped when a line with the same header and line order was built
                        // earlier in this call. Stored lines are queried only on the first row of
                        // each header, not here.
                        if (journalType != JournalType.CostAchievement)
                        {
                            if (glTransList.Where(p => p.Header == header && p.LineOrder == docOrder).FirstOrDefault() != null)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (glTransList.Where(p => p.Header == header && p.LineOrder == docOrder).FirstOrDefault() != null)
                            {
                                continue;
                            }
                        }
                    }

                    // New lines carry Amount 0. MiscellaneousOperation lines get no ledger
                    // account; the others resolve it through GetGLAccount, which returns null when
                    // no account has the code.
                    GLTrans glTrans = new GLTrans();
                    glTrans.Header = header;
                    glTrans.BookPeriod_Id = bookPeriod.Id;
                    glTrans.GLAccount = journalType == JournalType.MiscellaneousOperation ? null : this.GetGLAccount(bookYear.Id, glAccountCode);
                    glTrans.ValueDate = dtBookDate;
                    glTrans.Amount = 0;
                    glTrans.LineOrder = docOrder;
                    glTransList.Add(glTrans);

                }
            }
            return glTransList;
        }

        /// <summary>
        /// Runs the period-level query on the temporary database: six SQL fragments joined in a
        /// fixed order, with the entry type, the formatted book year and the period number as
        /// parameters. The whole result is loaded into a DataTable before the connection is
        /// disposed, so the caller reads rows after the connection is gone.
        /// </summary>
        private DataTable GetTransaction(JournalType type, int bookYearNumber, int periodNumber)
        {
            using (SqlConnection con = new SqlConnection(this.TemporaryConnection))
            {
                con.Open();
                String sql = OM.Constants.IMPORT_RESULTSET_CREATION_COSTACCOUNTING;
                sql += OM.Constants.IMPORT_RESULTSET_CREATION_COMMONCOST;
                sql += OM.Constants.IMPORT_RESULTSET_CREATION_TRANSRESULTSET;
                sql += OM.Constants.IMPORT_RESULTSET_SELECT_TRANS;
                sql += OM.Constants.IMPORT_RESULTSET_CREATION_PERIODRESULTSET;
                sql += OM.Constants.IMPORT_RESULTSET_SELECT_PERIODRESULTSET;

                SqlCommand cmd = new SqlCommand(sql, con);
                SqlParameter paraEntryType = cmd.Parameters.AddWithValue(OM.Constants.ENTRY_TYPE, this.GetJournalType(type));
                SqlParameter paraBookYear = cmd.Parameters.AddWithValue(OM.Constants.BOOK_YEAR, this.BookyearName(bookYearNumber));
                SqlParameter paraPeriodNumber = cmd.Parameters.AddWithValue(OM.Constants.PARA_PERIOD_NUMBER, periodNumber);
                // Sequential access is enough here because DataTable.Load reads every row once, in
                // order.
                SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.SequentialAccess);

                DataTable dt = new DataTable();
                dt.Load(dr);
                return dt;
            }
        }
        /// <summary>
        /// Formats the book year number with the format string STR_CHAR51; both GetTransaction
        /// overloads pass the result as the BOOK_YEAR parameter.
        /// </summary>
        private Object BookyearName(int bookYearNumber)
        {
            return bookYearNumber.ToString(CYTELIO.OM.Constants.STR_CHAR51);
        }
        /// <summary>
        /// Maps a journal type to the entry type code passed to the source query. The seven types
        /// that ImportTransaction processes each have a code; any other type yields null.
        /// </summary>
        private Object GetJournalType(JournalType type)
        {
            if (type == JournalType.CostAchievement)
                return CYTELIO.OM.Constants.TYP005;
            else if (type == JournalType.CostOutcoming)
                return CYTELIO.OM.Constants.TYP007;
            else if (type == JournalType.PurchasePrice)
                return CYTELIO.OM.Constants.TYP004;
            else if (type == JournalType.ResultDistribution)
                return CYTELIO.OM.Constants.TYP011;
            else if (type == JournalType.MiscellaneousOperation)
                return CYTELIO.OM.Constants.TYP008;
            else if (type == JournalType.IncomeDistribution)
                return CYTELIO.OM.Constants.TYP012;
            else if (type == JournalType.CostIncoming)
                return CYTELIO.OM.Constants.TYP006;

            return null;
        }
        /// <summary>
        /// Returns the stored ledger lines of one header, period and journal whose ledger account
        /// has the given code. The projection fills only Id, Amount, LineOrder and GLAccount_Id on
        /// each result, and GetPostingTransaction uses only LineOrder from them.
        /// </summary>
        private IList<GLTrans> ExistTransaction(Guid headerId, Guid periodId, Guid journalId, String glAccount)
        {
            IList<GLTrans> glTransList = new GLTransDAO()
                .CreateCriteria()
                .CreateAlias(CYTELIO.OM.Accounting.Constants.GLACCOUNT_FIELDNAME, typeof(CYTELIO.OM.Accounting.GLAccount), CYTELIO.OM.Accounting.BaseGLAccount.Names.Id, GLTrans.Names.GLAccount_Id, Condition.Eq(CYTELIO.OM.Constants.GLACCOUNT + BaseGLAccount.Names.Code, glAccount))
                .CreateAlias(CYTELIO.OM.Accounting.Constants.GLTRANSHEADER_FIELDNAME, typeof(GLTransHeader), GLTransHeader.Names.Id, GLTrans.Names.GLTransHeader_Id, Condition.Eq(CYTELIO.OM.Constants.GLTRANSHEADER + GLTransHeader.Names.Id, headerId))
                .CreateAlias(CYTELIO.OM.Accounting.Constants.GLTRANSHEADER_FIELDNAME, CYTELIO.OM.Accounting.Constants.JOURNAL_FIELDNAME, typeof(Journal), Journal.Names.Id, GLTransHeader.Names.Journal_Id, Condition.Eq(CYTELIO.OM.Constants.JOURNAL + Journal.Names.Id, journalId))
                .Add(Condition.Eq(GLTrans.Names.BookPeriod_Id, periodId))
                .SetProjection(Projections.Property(GLTrans.Names.Id), Projections.Property(GLTrans.Names.Amount), Projections.Property(GLTrans.Names.LineOrder), Projections.Property(GLTrans.Names.GLAccount_Id))
                .SetResultTransformer<GLTrans>()
                .List<GLTrans>();
            return glTransList;
        }
        /// <summary>
        /// Finds the ledger account with the given code that is linked to the book year through
        /// GLAccount_BookYear, filling only its Id and Code. When no linked account exists but an
        /// account with that code does, a link for this book year is created and a GLAccount
        /// holding only that Id is returned. Returns null when no account has the code.
        /// </summary>
        private CYTELIO.OM.Accounting.GLAccount GetGLAccount(Guid bookYearId, String glAccountCode)
        {
            CYTELIO.OM.Accounting.GLAccount account = new GLAccountDAO()
                    .CreateCriteria()
                        .CreateAlias(CYTELIO.OM.Accounting.Constants.GLACCOUNT_CURRENCY_FIELDNAME, typeof(CYTELIO.OM.Accounting.GLAccount_BookYear), CYTELIO.OM.Accounting.GLAccount_BookYear.Names.GLAccount_Id, CYTELIO.OM.Accounting.BaseGLAccount.Names.Id)
                    .Add(Condition.Eq(CYTELIO.OM.Constants.GLACCOUNT_CURRENCY + CYTELIO.OM.Accounting.GLAccount_BookYear.Names.BookYear_Id, bookYearId))
                    .Add(Condition.Eq(CYTELIO.OM.Accounting.BaseGLAccount.Names.Code, glAccountCode))
                    .SetProjection(Projections.Property(CYTELIO.OM.Accounting.BaseGLAccount.Names.Id), Projections.Property(CYTELIO.OM.Accounting.BaseGLAccount.Names.Code))
                    .SetResultTransformer<CYTELIO.OM.Accounting.GLAccount>()
                    .SetFirstResult(0).SetMaxResults(1)
                .UniqueResult<CYTELIO.OM.Accounting.GLAccount>();
            if (account == null)
            {
                CYTELIO.OM.Accounting.GLAccount_BookYear glContent = new CYTELIO.OM.Accounting.GLAccount_BookYear();
                glContent.BookYear_Id = bookYearId;
                glContent.GLAccount_Id = new GLAccountDAO().CreateCriteria()
                    .Add(Condition.Eq(CYTELIO.OM.Accounting.BaseGLAccount.Names.Code, glAccountCode))
                    .SetProjection(Projections.Property(CYTELIO.OM.Accounting.BaseGLAccount.Names.Id))
                    .UniqueResult<Guid>();
                // Guid.Empty means the code matched no ledger account at all, so no link is
                // created.
                if (glContent.GLAccount_Id == Guid.Empty)
                    return null;
                // The link is saved and committed through SaveOrUpdateCommit rather than through
                // an enclosing DALTransaction.
                new GLAccount_BookYearDAO().SaveOrUpdateCommit(glContent);
                account = new CYTELIO.OM.Accounting.GLAccount();
                account.Id = glContent.GLAccount_Id;
            }
            return account;

        }
        /// <summary>
        /// Imports the analytic parameters inside one DALTransaction, in dependency order:
        /// dimensions, then categories, then analytic accounts, which refer to dimensions and
        /// categories, then the links between ledger accounts and dimensions, which refer to
        /// dimensions and accounts. For each parsed record, the stored Id with the same code is
        /// reused; only unmatched records are saved. The commit runs after all four lists, and an
        /// exception is rethrown, so on any failure the commit is not reached.
        /// </summary>
        private void ImportParams()
        {
            using (DALTransaction ts = new DALTransaction())
            {
                try
                {
                    IList<ALDimension> aldimensionList = this.ProcessDimension();

                    if (aldimensionList != null)
                        for (int i = 0; i < aldimensionList.Count; i++)
                        {
                            var dimension = aldimensionList[i];
                            if (dimension == null)
                            {
                                continue;
                            }
                            // Copying the stored Id onto the parsed object keeps a second
                            // dimension with the same code from being saved.
                            Guid id = new ALDimensionDAO().CreateCriteria().Add(Condition.Eq(CYTELIO.OM.Constants.CODE, dimension.Code)).SetProjection(Projections.Property(ALDimension.Names.Id)).UniqueResult<Guid>();
                            if (id != Guid.Empty)
                                dimension.Id = id;
                            else
                                new ALDimensionDAO().SaveOrUpdate(dimension);
                        }

                    IList<ALCategory> categoryList = this.ProcessALAcategory();

                    if (categoryList != null)
                        for (int i = 0; i < categoryList.Count; i++)
                        {
                            var category = categoryList[i];
                            if (category == null)
                            {
                                continue;
                            }
                            // Categories are matched by code like dimensions; a stored Id is
                            // copied onto the parsed category instead of saving it again.
                            Guid id = new ALCategoryDAO().CreateCriteria().Add(Condition.Eq(CYTELIO.OM.Constants.CODE, category.Code)).SetProjection(Projections.Property(CYTELIO.OM.FolderCategory.Names.Id)).UniqueResult<Guid>();
                            if (id != Guid.Empty)
                                category.Id = id;
                            else
                                new ALCategoryDAO().SaveOrUpdate(category);
                        }

                    // ProcessALAccount already saves accounts whose code it does not find while
                    // parsing; this loop checks the code again before saving.
                    IList<ALAccount> listAccount = this.ProcessALAccount(aldimensionList, categoryList);

                    if (listAccount != null)
                        for (int i = 0; i < listAccount.Count; i++)
                        {
                            var account = listAccount[i];
                            if (account == null)
                            {
                                continue;
                            }
                            Guid id = new ALAccountDAO().CreateCriteria().Add(Condition.Eq(CYTELIO.OM.Constants.CODE, account.Code)).SetProjection(Projections.Property(ALAccount.Names.Id)).UniqueResult<Guid>();
                            if (id != Guid.Empty)
                                account.Id = id;
                            else
                                new ALAccountDAO().SaveOrUpdate(account);
                        }
                    // Links are matched on the pair of ledger account and dimension, not on a
                    // code.
                    IList<GLAccountALDimension> listGLAccData = this.ProcessGLAccountALDimension(aldimensionList, listAccount);
                    if (listGLAccData != null)
                        for (int i = 0; i < listGLAccData.Count; i++)
                        {
                            GLAccountALDimension glAccData = listGLAccData[i];
                            if (glAccData == null)
                            {
                                continue;
                            }
                            Guid id = new GLAccountALDimensionDAO().CreateCriteria()
                                .Add(Condition.Eq(GLAccountALDimension.Names.GLAccount_Id, glAccData.GLAccount_Id))
                                .Add(Condition.Eq(GLAccountALDimension.Names.ALDimension_Id, glAccData.ALDimension_Id))
                                .SetProjection(Projections.Property(GLAccountALDimension.Names.Id)).UniqueResult<Guid>();
                            if (id != Guid.Empty)
                                glAccData.Id = id;
                            else
                                new GLAccountALDimensionDAO().SaveOrUpdate(glAccData);
                        }

                    // Commits dimensions, categories, accounts and links together.
                    ts.Commit();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Reads the dimension definitions from the temporary database and turns each row's CSVDATA
        /// text into an ALDimension. Returns null when the query gives no rows, otherwise only the
        /// dimensions that got a code. The Order comes from the end of the alternative name found
        /// in an ALDISPLAYONLYFIELDNAME entry, or else from the row index, and later steps match
        /// accounts and transaction columns to dimensions by that Order.
        /// </summary>
        private IList<ALDimension> ProcessDimension()
        {
            using (SqlConnection con = new SqlConnection(this.TemporaryConnection))
            {
                con.Open();
                String sql = OM.Constants.IMPORT_RESULTSET_QUERY_DATA_PARAMETER_DIMENSION;
                SqlCommand cmd = new SqlCommand(sql, con);
                // Binds RESULT_SET_VARIABLE_NAME to ANALYTICDEF and COLUMN_NAME to DIMENSION for
                // the definition query.
                SqlParameter paraEntryType = cmd.Parameters.AddWithValue(OM.Constants.RESULT_SET_VARIABLE_NAME, OM.Constants.ANALYTICDEF);
                SqlParameter paraBookYear = cmd.Parameters.AddWithValue(CYTELIO.OM.Constants.COLUMN_NAME, OM.Constants.DIMENSION);
                SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.SequentialAccess);
                DataTable tab = new DataTable();
                tab.Load(dr);

                if (tab.Rows == null)
                    return null;
                int index = tab.Rows.Count;
                if (index == 0)
                    return null;
                IList<ALDimension> result = new List<ALDimension>();
                for (int i = 0; i < index; i++)
                {
                    DataRow currentRow = tab.Rows[i];
                    if (currentRow == null)
                        continue;
                    Object csvData = currentRow[CYTELIO.OM.Constants.CSVDATA];
                    if (csvData == null || String.IsNullOrWhiteSpace(csvData.ToString()))
                        continue;
                    ALDimension dimension = new ALDimension();
                    // Defaults kept when the text sets no length or type: MinimumLength N0005,
                    // Length INT010, and IsLocked true when INT002 is non-zero.
                    dimension.MinimumLength = CYTELIO.OM.Constants.N0005;
                    dimension.Length = CYTELIO.OM.Constants.INT010;
                    dimension.IsLocked = CYTELIO.OM.Constants.INT002 != 0 ? true : false;
                    String alternativeName = String.Empty;

                    // The text is split twice: first into entries on the first character of
                    // STR_CHAR33, then each entry into positional fields on the first character of
                    // STR_CHAR34. Entries with fewer than INT005 fields are ignored.
                    String[] strValues = csvData.ToString().Split(CYTELIO.OM.Constants.STR_CHAR33[0]);
                    for (int j = 0; j < strValues.Length; j++)
                    {
                        String val = strValues[j];
                        if (String.IsNullOrWhiteSpace(val))
                            continue;
                        String[] tmpData = val.Split(CYTELIO.OM.Constants.STR_CHAR34[0]);
                        if (tmpData.Length < CYTELIO.OM.Constants.INT005)
                            continue;
                        // An entry whose first field is ALDISPLAYONLYFIELDNAME and that has more
                        // than INT005 fields supplies the alternative name used for the order
                        // below.
                        if (tmpData.Length > CYTELIO.OM.Constants.INT005 && tmpData[CYTELIO.OM.Constants.INT000] == CYTELIO.OM.Constants.ALDISPLAYONLYFIELDNAME)
                            alternativeName = tmpData[CYTELIO.OM.Constants.INT005];

                        // The DIMENSION_CODE entry gives the code at INT004 and, when there are
                        // enough fields, the name at INT006. A blank code ends parsing of this
                        // row, so the dimension is dropped unless an earlier entry already set a
                        // code.
                        if (tmpData[CYTELIO.OM.Constants.INT003] == CYTELIO.OM.Constants.DIMENSION_CODE)
                        {
                            if (String.IsNullOrWhiteSpace(tmpData[CYTELIO.OM.Constants.INT004]))
                                break;
                            dimension.Code = tmpData[CYTELIO.OM.Constants.INT004].Trim().Replace(CYTELIO.OM.Constants.STR_CHAR32, "");
                            if (tmpData.Length > CYTELIO.OM.Constants.INT006)
                                dimension.Name = tmpData[CYTELIO.OM.Constants.INT006];
                        }


                        // An ALABLE marker at INT007 sets the type from the field at INT010: STRR1
                        // gives Integer, STRD0 Decimal and STR_CHAR35 Date; any other value leaves
                        // the type unchanged. A blank field at INT008 skips the rest of this
                        // entry.
                        if (tmpData.Length > CYTELIO.OM.Constants.INT010 && tmpData[CYTELIO.OM.Constants.INT007] == CYTELIO.OM.Constants.ALABLE)
                        {
                            if (String.IsNullOrWhiteSpace(tmpData[CYTELIO.OM.Constants.INT008]))
                                continue;
                            if (tmpData[CYTELIO.OM.Constants.INT010] == CYTELIO.OM.Constants.STRR1) dimension.Type = ALDimensionType.Integer;
                            else if (tmpData[CYTELIO.OM.Constants.INT010] == CYTELIO.OM.Constants.STRD0) dimension.Type = ALDimensionType.Decimal;
                            else if (tmpData[CYTELIO.OM.Constants.INT010] == CYTELIO.OM.Constants.STR_CHAR35) dimension.Type = ALDimensionType.Date;
                        }
                        // A FIELDLENGTH marker at INT011 replaces the default length with the
                        // number at INT012; a blank value skips the rest of this entry.
                        if (tmpData.Length > CYTELIO.OM.Constants.INT012 && tmpData[CYTELIO.OM.Constants.INT011] == CYTELIO.OM.Constants.FIELDLENGTH)
                        {
                            if (String.IsNullOrWhiteSpace(tmpData[CYTELIO.OM.Constants.INT012]))
                                continue;
                            dimension.Length = DbConverter.ToInt32(tmpData[CYTELIO.OM.Constants.INT012]);
                        }
                    }
                    // Rows that never got a code are not added, so the result can be shorter than
                    // the row count.
                    if (!String.IsNullOrWhiteSpace(dimension.Code))
                    {
                        // Order falls back to the row index i. With an alternative name, the
                        // ALTERNATIVENAMEINDEXEND characters starting INT001 characters before its
                        // end are read as the order number instead.
                        Int32 order = i;
                        if (!String.IsNullOrWhiteSpace(alternativeName))
                        {
                            String orderInStr = alternativeName.Substring(alternativeName.Length - CYTELIO.OM.Constants.INT001, CYTELIO.OM.Constants.ALTERNATIVENAMEINDEXEND);
                            order = DbConverter.ToInt32(orderInStr);
                        }
                        dimension.Order = order;
                        result.Add(dimension);
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// Reads the analytic categories: the code comes from ALCATEGORYFIELD, trimmed and with
        /// STR_CHAR32 removed, and the name from LABELFIELD. Rows with a blank category field are
        /// skipped, and null is returned when the query gives no rows.
        /// </summary>
        private IList<ALCategory> ProcessALAcategory()
        {
            using (SqlConnection con = new SqlConnection(this.TemporaryConnection))
            {
                con.Open();
                String sql = OM.Constants.IMPORT_RESULTSET_QUERY_DATA_ALCATEGORIES;
                SqlCommand cmd = new SqlCommand(sql, con);
                SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.SequentialAccess);
                DataTable tab = new DataTable();
                tab.Load(dr);

                if (tab.Rows == null)
                {
                    return null;
                }
                int index = tab.Rows.Count;
                if (index == 0) return null;

                IList<ALCategory> result = new List<ALCategory>();
                for (int i = 0; i < index; i++)
                {
                    DataRow currentRow = tab.Rows[i];
                    if (currentRow == null)
                        continue;
                    Object csvData = currentRow[CYTELIO.OM.Constants.ALCATEGORYFIELD];
                    if (csvData == null || String.IsNullOrWhiteSpace(csvData.ToString()))
                        continue;
                    ALCategory category = new ALCategory();


                    category.Code = csvData.ToString().Trim().Replace(CYTELIO.OM.Constants.STR_CHAR32, "");
                    Object obj = currentRow[CYTELIO.OM.Constants.LABELFIELD];
                    if (obj != null)
                        category.Name = obj.ToString();
                    result.Add(category);
                }
                return result;
            }
        }
        /// <summary>
        /// Gives the first reporting language code that is not empty and differs from the default
        /// language code; ProcessALAccount stores the third account title under it. For example,
        /// with default "fr" and reporting codes "fr", "", "nl", the result is "nl". Returns
        /// String.Empty when there is no current context, no default language, no reporting codes
        /// or no other code.
        /// </summary>
        private String GetAlternateLanguageCode()
        {
            if (DALEngine.CurrentContext == null)
                return String.Empty;
            String defaultLangCode = DALEngine.CurrentContext.LanguageDefault != null ? DALEngine.CurrentContext.LanguageDefault.Code : String.Empty;
            if (String.IsNullOrWhiteSpace(defaultLangCode))
                return String.Empty;
            if (DALEngine.CurrentContext.LanguageReportingCodes == null)
                return String.Empty;
            for (int index = 0; index < DALEngine.CurrentContext.LanguageReportingCodes.Length; index++)
            {
                String langCode = DALEngine.CurrentContext.LanguageReportingCodes[index];
                if (String.IsNullOrEmpty(langCode))
                    continue;
                if (langCode != defaultLangCode)
                    return langCode;
            }
            return String.Empty;
        }
        /// <summary>
        /// Reads the analytic account rows and builds one ALAccount per row, tied to the dimension
        /// whose Order equals the row's field type. Returns null when no dimensions are given or
        /// the query returns no rows. Categories are attached only when listCategory has entries.
        /// Sub-accounts named in a row are resolved only against accounts built from earlier rows,
        /// so a reference to a later row is dropped.
        /// </summary>
        private IList<ALAccount> ProcessALAccount(IList<ALDimension> listDimension, IList<ALCategory> listCategory)
        {
            if (listDimension == null || listDimension.Count == 0)
                return null;
            bool hasAutoDimension = false;
            if (listCategory != null && listCategory.Count > 0)
                hasAutoDimension = true;
            string alternativeLangCode = this.GetAlternateLanguageCode();
            using (SqlConnection con = new SqlConnection(this.TemporaryConnection))
            {
                con.Open();
                String sql = OM.Constants.IMPORT_RESULTSET_QUERY_DATA_ALDATA;
                SqlCommand cmd = new SqlCommand(sql, con);
                SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.SequentialAccess);
                DataTable tab = new DataTable();
                tab.Load(dr);

                if (tab.Rows == null)
                {
                    return null;
                }
                int index = tab.Rows.Count;
                if (index == 0) return null;

                IList<ALAccount> result = new List<ALAccount>();
                for (int i = 0; i < index; i++)
                {
                    DataRow currentRow = tab.Rows[i];
                    if (currentRow == null)
                        continue;
                    int intType = CYTELIO.OM.Constants.INT999;

                    Object iType = currentRow[OM.Constants.IMP_RSLTSETFLD_FIELDTYPE];
                    Object fieldTitle = currentRow[OM.Constants.IMP_RSLTSETFLD_FIELDTITLE];
                    Object fieldTitle2 = currentRow[OM.Constants.IMP_RSLTSETFLD_FIELDTITLE2];
                    Object fieldTitle3 = currentRow[OM.Constants.IMP_RSLTSETFLD_FIELDTITLE3];
                    Object memoType = currentRow[OM.Constants.IMP_RSLTSETFLD_MEMOTYPE];
                    Object lockField = currentRow[OM.Constants.IMP_RSLTSETFLD_LOCKFIELD];
                    Object memoTypeField = currentRow[OM.Constants.MEMOTYPE];
                    Object listField = currentRow[OM.Constants.IMP_RSLTSETFLD_LISTFIELD];
                    // A row with no type, no dimension of that Order, or a blank title ends the
                    // whole loop with break, so no later row is read and the accounts built so far
                    // are returned.
                    if (iType == null)
                        break;
                    intType = DbConverter.ToInt32(iType);
                    // Only dimensions with an Order can match; ProcessDimension sets one on every
                    // dimension it returns.
                    ALDimension dimension = listDimension.Where(p => p.Order.HasValue && p.Order.Value == intType).FirstOrDefault();
                    if (dimension == null)
                        break;
                    String fieldTitleValue = fieldTitle != null ? fieldTitle.ToString().Trim().Replace(CYTELIO.OM.Constants.STR_CHAR32, "") : String.Empty;
                    if (String.IsNullOrWhiteSpace(fieldTitleValue))
                        break;
                    ALAccount account = new ALAccount();
                    account.Dimension = dimension;
                    account.Code = fieldTitleValue;
                    // The account is saved here when no stored account has this code, before its
                    // name, category, lock flag, memo type and sub-accounts are set below.
                    if (new ALAccountDAO().CreateCriteria().Add(Condition.Eq(CYTELIO.OM.Constants.CODE, account.Code)).SetProjection(Projections.Property(ALAccount.Names.Id)).UniqueResult<Guid>() == Guid.Empty)
                        new ALAccountDAO().SaveOrUpdate(account);
                    
                    if (fieldTitle2 != null)
                        account.Name = fieldTitle2.ToString();

                    // The third title becomes the localized NAME only when
                    // GetAlternateLanguageCode found another language.
                    if (fieldTitle3 != null && !String.IsNullOrWhiteSpace(alternativeLangCode))
                        account.SetLocalized(alternativeLangCode, CYTELIO.OM.Constants.NAME, fieldTitle3.ToString());

                    // The category code comes from the IMP_RSLTSETFLD_MEMOTYPE column, while the
                    // MemoType itself is read from the separate MEMOTYPE column; an unknown
                    // category code leaves Category null.
                    if (memoType != null && hasAutoDimension)
                    {
                        String alCategoryCode = memoType.ToString().Trim().Replace(CYTELIO.OM.Constants.STR_CHAR32, "");
                        account.Category = listCategory.Where(r => r.Code == alCategoryCode).FirstOrDefault();
                    }
                    account.IsLocked = DbConverter.ToBool(lockField);
                    account.MemoType = GetMemoType(memoTypeField);
                    // The list field holds sub-account entries separated by the first character of
                    // STR_CHAR42. Each entry is split on the first character of STR_CHAR63, with
                    // the child account code at INT001 and the percentage, read as an integer, at
                    // INT002. Entries with fewer than INT002 parts or a blank code are skipped.
                    if (listField != null)
                    {
                        String strList = listField.ToString().Trim();
                        var subVal = strList.Split(CYTELIO.OM.Constants.STR_CHAR42[0]);
                        for (int subIndex = 0; subIndex < subVal.Length; subIndex++)
                        {
                            var item = subVal[subIndex];
                            if (String.IsNullOrWhiteSpace(item))
                                continue;
                            String[] nameAndValue = item.Split(CYTELIO.OM.Constants.STR_CHAR63[0]);
                            if (nameAndValue.Length < CYTELIO.OM.Constants.INT002)
                                continue;
                            if (String.IsNullOrWhiteSpace(nameAndValue[CYTELIO.OM.Constants.INT001]))
                                continue;
                            ALSubAccount subAccount = new ALSubAccount();
                            subAccount.ParentALAccount = account;
                            subAccount.ALAccount = result.Where(p => p.Code == nameAndValue[CYTELIO.OM.Constants.INT001].Trim().Replace(CYTELIO.OM.Constants.STR_CHAR32, "")).FirstOrDefault();
                            subAccount.Percentage = DbConverter.ToInt32(nameAndValue[CYTELIO.OM.Constants.INT002]);
                            // ParentALAccount was just set, so a sub-account is kept only when its
                            // child code matched an earlier account, and keeping one marks the
                            // parent IsMultipleAccount.
                            if (subAccount.ParentALAccount != null && subAccount.ALAccount != null)
                            {
                                account.IsMultipleAccount = true;
                                account.ALSubAccounts.Add(subAccount);
                            }
                        }
                    }
                    if (!String.IsNullOrWhiteSpace(account.Code))
                        result.Add(account);
                }
                return result;
            }
        }
        /// <summary>
        /// Builds the list of dimension column names put into the SQL text: STR_ACCOUNTFIELD
        /// followed by each dimension's Order, with STR_CHAR43 between entries. For example, orders
        /// 1, 2 and 4 give STR_ACCOUNTFIELD1, STR_ACCOUNTFIELD2 and STR_ACCOUNTFIELD4 joined by
        /// STR_CHAR43. Returns null for a null or empty list, and skips null entries.
        /// </summary>
        private String GetDimensionFields(IList<ALDimension> listDimension)
        {
            if (listDimension == null || listDimension.Count == 0)
                return null;
            String resultSet = String.Empty;
            for (int i = 0; i < listDimension.Count; i++)
            {
                ALDimension dim = listDimension[i];
                if (dim == null)
                    continue;
                resultSet = resultSet + OM.Constants.STR_ACCOUNTFIELD + dim.Order;
                if (i != listDimension.Count - 1)
                    resultSet = resultSet + CYTELIO.OM.Constants.STR_CHAR43;
            }
            return resultSet;
        }
        /// <summary>
        /// Reads which dimensions apply to each ledger account and builds one GLAccountALDimension
        /// per ledger account and applicable dimension. The SQL is the two ILLACCGROUPLIST
        /// fragments with the dimension column list between them. Analytic accounts are attached
        /// only when listALAccount has entries. Returns null when no dimensions are given or the
        /// query returns no rows.
        /// </summary>
        private IList<GLAccountALDimension> ProcessGLAccountALDimension(IList<ALDimension> listDimension, IList<ALAccount> listALAccount)
        {
            if (listDimension == null || listDimension.Count == 0)
                return null;
            bool hasAutoDimension = false;
            if (listALAccount != null && listALAccount.Count > 0)
                hasAutoDimension = true;
            using (SqlConnection con = new SqlConnection(this.TemporaryConnection))
            {
                con.Open();
                String sql = OM.Constants.IMPORT_RESULTSET_QUERY_ILLACCGROUPLIST + GetDimensionFields(listDimension) + OM.Constants.IMPORT_RESULTSET_QUERY_ILLACCGROUPLIST_PART2;
                SqlCommand cmd = new SqlCommand(sql, con);
                SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.SequentialAccess);
                DataTable tab = new DataTable();
                tab.Load(dr);

                if (tab.Rows == null)
                {
                    return null;
                }
                int index = tab.Rows.Count;
                if (index == 0) return null;

                IList<GLAccountALDimension> result = new List<GLAccountALDimension>();
                for (int i = 0; i < index; i++)
                {
                    DataRow currentRow = tab.Rows[i];
                    if (currentRow == null)
                        continue;
                    Object oGLAccountCode = currentRow[OM.Constants.IMP_RSLTSETFLD_FIELDTITLE];
                    Object oDimensionsCode = currentRow[OM.Constants.VARIABLELIST];

                    if (oGLAccountCode == null)
                        continue;
                    // The ledger account is looked up by its cleaned code; rows whose code matches
                    // no stored account are skipped.
                    Guid glAccountId = new GLAccountDAO().CreateCriteria().Add(Condition.Eq(CYTELIO.OM.Constants.CODE, oGLAccountCode.ToString().Trim().Replace(CYTELIO.OM.Constants.STR_CHAR32, ""))).SetProjection(Projections.Property(BaseGLAccount.Names.Id)).UniqueResult<Guid>();
                    if (glAccountId == Guid.Empty)
                        continue;
                    String dimensions = oDimensionsCode != null ? oDimensionsCode.ToString() : String.Empty;
                    if (String.IsNullOrWhiteSpace(dimensions))
                        continue;
                    // VARIABLELIST is scanned character by character: each CHAR042 at position
                    // chrIndex selects the dimension with Order chrIndex + INT001, so a marker at
                    // position 2 selects Order 2 + INT001. Positions with no dimension of that
                    // Order are skipped.
                    for (int chrIndex = 0; chrIndex < dimensions.Length; chrIndex++)
                    {
                        char sepChr = dimensions[chrIndex];
                        if (sepChr != CYTELIO.OM.Constants.CHAR042)
                            continue;

                        int order = chrIndex + CYTELIO.OM.Constants.INT001;
                        ALDimension dimension = listDimension.Where(p => p.Order == order).FirstOrDefault();
                        if (dimension == null)
                            continue;
                        GLAccountALDimension glALDim = new GLAccountALDimension();
                        glALDim.GLAccount_Id = glAccountId;
                        glALDim.ALDimension = dimension;
                        // When the row has the column named for this order and analytic accounts
                        // exist, the account whose code equals the column's cleaned value is
                        // attached to the link; an unknown code leaves ALAccount null.
                        String fieldName = CYTELIO.OM.Constants.STR_ACCOUNTFIELD + order.ToString();
                        if (currentRow.Table.Columns.Contains(fieldName) && hasAutoDimension)
                        {
                            Object oALAccountCode = currentRow[fieldName];
                            if (oALAccountCode != null)
                            {
                                String alCode = oALAccountCode.ToString().Trim().Replace(CYTELIO.OM.Constants.STR_CHAR32, "");
                                glALDim.ALAccount = listALAccount.Where(p => p.Code == alCode).FirstOrDefault();
                            }
                        }
                        result.Add(glALDim);
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// Imports analytic transactions year by year, with one DALTransaction per book year
        /// committed at the end of that year. Stored dimensions and analytic accounts must both
        /// exist, or nothing is imported; sub-accounts may be missing. Within a year the seven
        /// journal types run in a fixed order; GetPostingTransaction saves each ALTrans and this
        /// loop saves its dimension rows. An exception is rethrown and stops the loop, leaving the
        /// years committed before it in place.
        /// </summary>
        private void ImportTransaction()
        {
            // Book year numbers are projected from BookYear and ordered by Number, in the
            // direction given by BOOL001.
            IList<int> listBookYear = new BookYearDAO().CreateCriteria().Order(new OrderBy(Obdalin.CYTELIO.OM.Accounting.Period.Names.Number, CYTELIO.OM.Constants.BOOL001))
                .SetProjection(Projections.Property(CYTELIO.OM.Accounting.Period.Names.Number)).List<Int32>();
            if (listBookYear == null || listBookYear.Count == 0)
                return;
            IList<ALDimension> listDimension = this.GetAllDimension();
            if (listDimension == null || listDimension.Count == 0)
                return;
            IList<ALAccount> listALAccount = this.GetAllALAccount();
            if (listALAccount == null || listALAccount.Count == 0)
                return;
            // Sub-accounts are loaded once for all years; GetPostingTransaction copies parent,
            // percentage and unit from them.
            IList<ALSubAccount> listALSubAccount = this.GetAllALSubAccount();
            for (int i = 0; i < listBookYear.Count; i++)
            {
                int bookYear = listBookYear[i];
                using (DALTransaction ts = new DALTransaction())
                {
                    try
                    {
                        IList<ALTrans> alTransList = this.GetPostingTransaction(JournalType.CostAchievement, bookYear, listDimension, listALAccount, listALSubAccount);
                        if (alTransList != null)
                        {
                            foreach (ALTrans trans in alTransList)
                            {
                                foreach (ALTransactionDimension transDim in trans.ALTransactionDimensions)
                                {
                                    new ALTransactionDimensionDAO().SaveOrUpdate(transDim);
                                }
                            }
                        }
                        alTransList = this.GetPostingTransaction(JournalType.CostIncoming, bookYear, listDimension, listALAccount, listALSubAccount);
                        if (alTransList != null)
                        {
                            foreach (ALTrans trans in alTransList)
                            {
                                foreach (ALTransactionDimension transDim in trans.ALTransactionDimensions)
                                {
                                    new ALTransactionDimensionDAO().SaveOrUpdate(transDim);
                                }
                            }
                        }

                        alTransList = this.GetPostingTransaction(JournalType.CostOutcoming, bookYear, listDimension, listALAccount, listALSubAccount);
                        if (alTransList != null)
                        {
                            foreach (ALTrans trans in alTransList)
                            {
                                foreach (ALTransactionDimension transDim in trans.ALTransactionDimensions)
                                {
                                    new ALTransactionDimensionDAO().SaveOrUpdate(transDim);
                                }
                            }
                        }

                        alTransList = this.GetPostingTransaction(JournalType.ResultDistribution, bookYear, listDimension, listALAccount, listALSubAccount);
                        if (alTransList != null)
                        {
                            foreach (ALTrans trans in alTransList)
                            {
                                foreach (ALTransactionDimension transDim in trans.ALTransactionDimensions)
                                {
                                    new ALTransactionDimensionDAO().SaveOrUpdate(transDim);
                                }
                            }
                        }

                        alTransList = this.GetPostingTransaction(JournalType.MiscellaneousOperation, bookYear, listDimension, listALAccount, listALSubAccount);
                        if (alTransList != null)
                        {
                            foreach (ALTrans trans in alTransList)
                            {
                                foreach (ALTransactionDimension transDim in trans.ALTransactionDimensions)
                                {
                                    new ALTransactionDimensionDAO().SaveOrUpdate(transDim);
                                }
                            }
                        }
                        alTransList = this.GetPostingTransaction(JournalType.PurchasePrice, bookYear, listDimension, listALAccount, listALSubAccount);
                        if (alTransList != null)
                        {
                            foreach (ALTrans trans in alTransList)
                            {
                                foreach (ALTransactionDimension transDim in trans.ALTransactionDimensions)
                                {
                                    new ALTransactionDimensionDAO().SaveOrUpdate(transDim);
                                }
                            }
                        }

                        alTransList = this.GetPostingTransaction(JournalType.IncomeDistribution, bookYear, listDimension, listALAccount, listALSubAccount);
                        if (alTransList != null)
                        {
                            foreach (ALTrans trans in alTransList)
                            {
                                foreach (ALTransactionDimension transDim in trans.ALTransactionDimensions)
                                {
                                    new ALTransactionDimensionDAO().SaveOrUpdate(transDim);
                                }
                            }
                        }

                        // All seven journal types of the year are committed together.
                        ts.Commit();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }
        /// <summary>
        /// Builds analytic lines (ALTrans) for one journal type and book year. Each source row is
        /// tied through GetGLTrans to a stored ledger line with the same journal, period, document
        /// number and book year, and gets one ALTransactionDimension for each dimension column with
        /// a value. Each ALTrans is saved here; its dimension rows stay attached for the caller to
        /// save. Returns null when no dimensions are given, otherwise a list that may be empty.
        /// </summary>
        private IList<ALTrans> GetPostingTransaction(JournalType type, int bookYearNumber, IList<ALDimension> listALDimension, IList<ALAccount> listALAccount, IList<ALSubAccount> listALSubAccount)
        {
            if (listALDimension == null || listALDimension.Count == 0)
                return null;

            String dimensionResultSet = this.GetDimensionFields(listALDimension);
            DataTable tab = this.GetTransaction(type, bookYearNumber, dimensionResultSet);

            IList<ALTrans> result = new List<ALTrans>();
            if (tab != null)
            {
                int rowCount = tab.Rows.Count;
                Dictionary<string, IList<GLAccountIdAndName>> glAccountList = new Dictionary<string, IList<GLAccountIdAndName>>();
                for (int index = 0; index < rowCount; index++)
                {
                    DataRow currentRow = tab.Rows[index];
                    if (currentRow == null)
                        continue;
                    Object oJournalCode = currentRow[CYTELIO.OM.Constants.JOURNALCODE];
                    Object oDocNumber = currentRow[CYTELIO.OM.Constants.DOCUMENTNUMBER];
                    Object oYearPeriod = currentRow[OM.Constants.YEAR_PERIOD];
                    Object oGLAccountCode = currentRow[CYTELIO.OM.Constants.GLACCOUNTCODE];
                    Object oDocOrder = currentRow[CYTELIO.OM.Constants.DOCUMENTORDER];
                    Object oDocLine = currentRow[CYTELIO.OM.Constants.DOCUMENTLINE];
                    Object oCurrencyAmount = currentRow[OM.Constants.CURRENCYAMOUNT];
                    Object oAmount = currentRow[OM.Constants.AMOUNt];
                    Object oComment = currentRow[OM.Constants.COMMENT];
                    Object oIsNegativeBooking = currentRow[OM.Constants.ISNEGATIVEBOOKING];
                    Object oIsImported = currentRow[OM.Constants.ISIMPORTED];
                    Object oIsLocked = currentRow[OM.Constants.ISLOCKED];
                    Object oIsTemp = currentRow[OM.Constants.ISTEMP];
                    Object oMemoType = currentRow[OM.Constants.MEMOTYPE];
                    Object oAmountGL = currentRow[OM.Constants.MONTANT_DIGISOC];

                    String journalCode = oJournalCode != null ? oJournalCode.ToString().Trim().Replace(CYTELIO.OM.Constants.STR_CHAR32, "") : String.Empty;
                    long docNumber = DbConverter.ToInt64(oDocNumber);
                    // Periods above 12 are read as period 12, the same cap the ledger-side
                    // GetPostingTransaction uses.
                    int yearPeriod = DbConverter.ToInt32(oYearPeriod);
                    if (yearPeriod > 12)
                        yearPeriod = 12;
                    // Unlike the journal code, the account code is only trimmed; STR_CHAR32 is not
                    // removed before it is compared with the ledger account code.
                    String glAccountCode = oGLAccountCode != null ? oGLAccountCode.ToString().Trim() : String.Empty;
                    int docOrder = DbConverter.ToInt32(oDocOrder);
                    // Rows without a journal code are skipped before any ledger query.
                    if (String.IsNullOrWhiteSpace(journalCode))
                        continue;
                    Decimal amount = DbConverter.ToDecimal(oAmount);
                    Decimal amountGL = DbConverter.ToDecimal(oAmountGL);
                    // Same line order rule as the ledger side, so analytic rows compare with the
                    // LineOrder stored on ledger lines: PurchasePrice multiplies by 10, the others
                    // subtract one with a floor of 0.
                    if (type == JournalType.PurchasePrice)
                        docOrder = docOrder * 10;
                    else
                        docOrder = docOrder > 0 ? docOrder - 1 : 0;
                    // Ledger lines are cached per journal, period and document, so each document
                    // is queried only once per call. For example, journal "AB", period 3 and
                    // document 45 give the key "AB|3|45". An empty result is cached too, so later
                    // rows of that document are skipped without another query.
                    String key = journalCode + "|" + yearPeriod + "|" + docNumber;
                    IList<GLAccountIdAndName> glTransList = null;
                    if (glAccountList.ContainsKey(key))
                        glTransList = glAccountList[key];
                    else
                    {
                        glTransList = this.GetGLTrans(type, journalCode, bookYearNumber, yearPeriod, docNumber);
                        glAccountList.Add(key, glTransList);
                    }
                    if (glTransList == null || glTransList.Count == 0)
                        continue;

                    // Ledger line choice, where the first hit wins: same account and line order,
                    // then same line order, then same account, then same line order and amount. A
                    // row with a blank account code is matched only for CostAchievement, with the
                    // account-and-line-order test; for other types it is skipped, as is any row
                    // that finds no ledger line.
                    GLAccountIdAndName glAccIdAndName = null;
                    if (!String.IsNullOrWhiteSpace(glAccountCode))
                    {
                        glAccIdAndName = glTransList.Where(p => p.GLAccount == glAccountCode && p.LineOrder == docOrder).FirstOrDefault();
                        if (glAccIdAndName == null)
                            glAccIdAndName = glTransList.Where(p => p.LineOrder == docOrder).FirstOrDefault();
                        if (glAccIdAndName == null)
                            glAccIdAndName = glTransList.Where(p => p.GLAccount == glAccountCode).FirstOrDefault();
                        if (glAccIdAndName == null)
                            glAccIdAndName = glTransList.Where(p => p.LineOrder == docOrder && p.Amount == amount).FirstOrDefault();
                    }
                    else
                    {
                        if (type == JournalType.CostAchievement)
                            glAccIdAndName = glTransList.Where(p => p.GLAccount == glAccountCode && p.LineOrder == docOrder).FirstOrDefault();
                    }
                    if (glAccIdAndName == null)
                        continue;
                    ALTrans alTrans = new ALTrans();
                    alTrans.GLTrans_Id = glAccIdAndName.Id;
                    alTrans.Currency_Id = glAccIdAndName.CurrencyId;
                    alTrans.Amount = amount;
                    alTrans.CurrencyAmount = alTrans.Amount;
                    alTrans.LineOrder = DbConverter.ToInt32(oDocLine) - 1;
                    alTrans.CommentBooking = oComment != null ? oComment.ToString() : "";
                    alTrans.IsNegativeBooking = oIsNegativeBooking != null ? DbConverter.ToBool(oIsNegativeBooking) == true : false;
                    alTrans.IsImported = DbConverter.ToBool(oIsImported);
                    alTrans.IsLocked = DbConverter.ToBool(oIsLocked);
                    alTrans.IsTemp = DbConverter.ToBool(oIsTemp);
                    alTrans.MemoType = this.GetMemoType(oMemoType);
                    // Saved here; the dimension rows built below point to this object and are
                    // saved by ImportTransaction.
                    new ALTransDAO().SaveOrUpdate(alTrans);

                    // The dimension column list is split on CHAR042, and each trimmed piece is
                    // read as a column of the row. The order number is taken from the end of the
                    // piece the same way ProcessDimension reads alternative names; pieces whose
                    // order matches no dimension are skipped.
                    var subVal = dimensionResultSet.Split(CYTELIO.OM.Constants.CHAR042);
                    for (int j = 0; j < subVal.Length; j++)
                    {
                        var dim = subVal[j];
                        if (String.IsNullOrWhiteSpace(dim))
                            continue;
                        Object oValue = currentRow[dim.Trim()];
                        if (oValue == null)
                            continue;
                        String orderInStr = dim.Substring(dim.Length - CYTELIO.OM.Constants.INT001, CYTELIO.OM.Constants.ALTERNATIVENAMEINDEXEND);
                        int orderDimension = DbConverter.ToInt32(orderInStr);
                        ALDimension alDimension = listALDimension.Where(p => p.Order == orderDimension).FirstOrDefault();
                        if (alDimension == null)
                            continue;
                        ALTransactionDimension alTransDim = new ALTransactionDimension();
                        alTransDim.ALDimension_Id = alDimension.Id;
                        alTransDim.ALTrans = alTrans;
                        // String dimensions look up the analytic account by cleaned code; if that
                        // account is the child of a stored sub-account, the first such sub-account
                        // supplies ParentALAccount_Id, Percentage and Unit. Date dimensions store
                        // the value as Date and Decimal ones as Quantity; any other type keeps
                        // only the dimension and transaction references.
                        if (alDimension.Type == ALDimensionType.String && oValue != null)
                        {
                            String alCode = oValue.ToString().Trim().Replace(CYTELIO.OM.Constants.STR_CHAR32, "");
                            ALAccount alAccount = listALAccount.Where(p => p.Code == alCode).FirstOrDefault();
                            if (alAccount != null)
                                alTransDim.ALAccount_Id = alAccount.Id;
                            if (alAccount != null && listALSubAccount != null)
                            {
                                ALSubAccount subAccount = listALSubAccount.Where(p => p.ALAccount_Id == alAccount.Id).FirstOrDefault();
                                if (subAccount != null)
                                {
                                    alTransDim.ParentALAccount_Id = subAccount.ParentALAccount_Id;
                                    alTransDim.Percentage = subAccount.Percentage;
                                    alTransDim.Unit = subAccount.Unit;
                                }
                            }
                        }
                        else if (alDimension.Type == ALDimensionType.Date)
                        {
                            alTransDim.Date = DbConverter.ToDateTime(oValue);
                        }
                        else if (alDimension.Type == ALDimensionType.Decimal)
                        {
                            alTransDim.Quantity = DbConverter.ToDecimal(oValue);
                        }
                        alTrans.ALTransactionDimensions.Add(alTransDim);
                    }

                    result.Add(alTrans);
                }
            }
            return result;
        }
        /// <summary>
        /// Loads every stored dimension with only Id, Code, Order and Type filled, the fields the
        /// analytic transaction import reads.
        /// </summary>
        private IList<ALDimension> GetAllDimension()
        {
            IList<ALDimension> aldimensionList = new ALDimensionDAO().CreateCriteria()
                .SetProjection(Projections.Property(ALDimension.Names.Id), Projections.Property(ALDimension.Names.Code), Projections.Property(ALDimension.Names.Order), Projections.Property(ALDimension.Names.Type))
                .SetResultTransformer<ALDimension>()
                .List<ALDimension>();
            return aldimensionList;
        }
        /// <summary>
        /// Loads every stored analytic account with only Id and Code filled; transaction rows find
        /// accounts by code and store the Id.
        /// </summary>
        private IList<ALAccount> GetAllALAccount()
        {
            IList<ALAccount> aldimensionList = new ALAccountDAO().CreateCriteria()
                .SetProjection(Projections.Property(ALAccount.Names.Id), Projections.Property(ALAccount.Names.Code))
                .SetResultTransformer<ALAccount>()
                .List<ALAccount>();
            return aldimensionList;
        }
        /// <summary>
        /// Loads every stored sub-account with only Id, ALAccount_Id, ParentALAccount_Id,
        /// Percentage and Unit filled, the fields copied onto transaction dimension rows.
        /// </summary>
        private IList<ALSubAccount> GetAllALSubAccount()
        {
            IList<ALSubAccount> aldimensionList = new ALSubAccountDAO().CreateCriteria()
                .SetProjection(Projections.Property(ALSubAccount.Names.Id), Projections.Property(ALSubAccount.Names.ALAccount_Id), Projections.Property(ALSubAccount.Names.ParentALAccount_Id), Projections.Property(ALSubAccount.Names.Percentage), Projections.Property(ALSubAccount.Names.Unit))
                .SetResultTransformer<ALSubAccount>()
                .List<ALSubAccount>();
            return aldimensionList;
        }
        /// <summary>
        /// Analytic variant of the transaction query. The dimension column list is placed straight
        /// into the SQL text after IMPORT_RESULTSET_CREATION_OTHERSALFIELDS, and a check on
        /// RESULT_SET_VARIABLE_NAME closes the text. Only the entry type and book year are
        /// parameters; no period is passed, and the caller takes the period from each row's
        /// YEAR_PERIOD column.
        /// </summary>
        private DataTable GetTransaction(JournalType type, int bookYearNumber, String dimensionFields)
        {
            using (SqlConnection con = new SqlConnection(this.TemporaryConnection))
            {
                con.Open();
                String sql = OM.Constants.IMPORT_RESULTSET_CREATION_COSTACCOUNTING;
                sql += OM.Constants.IMPORT_RESULTSET_CREATION_COMMONCOST;
                sql += OM.Constants.IMPORT_RESULTSET_CREATION_OTHERSALFIELDS + dimensionFields;
                sql += OM.Constants.IMPORT_RESULTSET_SELECT_TRANS;

                sql += OM.Constants.IMPORT_RESULTSET_SELECT_TRANS_CHECK_START + OM.Constants.RESULT_SET_VARIABLE_NAME + OM.Constants.IMPORT_RESULTSET_SELECT_TRANS_CHECK_END;
                SqlCommand cmd = new SqlCommand(sql, con);
                cmd.Parameters.AddWithValue(OM.Constants.ENTRY_TYPE, this.GetJournalType(type));
                SqlParameter paraBookYear = cmd.Parameters.AddWithValue(OM.Constants.BOOK_YEAR, this.BookyearName(bookYearNumber));
                SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.SequentialAccess);
                DataTable tab = new DataTable();
                tab.Load(dr);
                return tab;
            }
        }
        /// <summary>
        /// Returns the stored ledger lines of one document, selected by book year number, journal
        /// type, journal code, period number and document number, ordered by LineOrder.
        /// MiscellaneousOperation joins the ledger account with a left outer join, so lines without
        /// an account are included; every other type uses an inner join and returns only lines that
        /// have an account.
        /// </summary>
        private IList<GLAccountIdAndName> GetGLTrans(JournalType type, String journalCode, int bookYearNumber, int periodNumber, long docNumber)
        {
            JoinType joinType = JoinType.InnerJoin;
            if (type == JournalType.MiscellaneousOperation)
                joinType = JoinType.LeftOuterJoin;

            IList<GLAccountIdAndName> glTransList = new GLTransDAO()
                .CreateCriteria()
                .CreateAlias(joinType, CYTELIO.OM.Accounting.Constants.GLACCOUNT_FIELDNAME, typeof(CYTELIO.OM.Accounting.GLAccount), CYTELIO.OM.Accounting.BaseGLAccount.Names.Id, GLTrans.Names.GLAccount_Id)
                .CreateAlias(CYTELIO.OM.Accounting.Constants.GLTRANSHEADER_FIELDNAME, typeof(GLTransHeader), GLTransHeader.Names.Id, GLTrans.Names.GLTransHeader_Id)
                .CreateAlias(CYTELIO.OM.Accounting.Constants.GLTRANSHEADER_FIELDNAME, CYTELIO.OM.Accounting.Constants.JOURNAL_FIELDNAME, typeof(Journal), Journal.Names.Id, GLTransHeader.Names.Journal_Id)
                .CreateAlias(CYTELIO.OM.Accounting.Constants.TRANSACTION_PERIOD_FIELDNAME, typeof(BookPeriod), CYTELIO.OM.Accounting.Period.Names.Id, GLTrans.Names.BookPeriod_Id)
                .CreateAlias(CYTELIO.OM.Accounting.Constants.TRANSACTION_PERIOD_FIELDNAME, CYTELIO.OM.Accounting.Constants.BOOKYEAR_FIELDNAME, typeof(BookYear), CYTELIO.OM.Accounting.Period.Names.Id, CYTELIO.OM.Accounting.Period.Names.BookYear_Id)
                .Add(Condition.Eq(CYTELIO.OM.Constants.BOOKYEAR + CYTELIO.OM.Accounting.Period.Names.Number, bookYearNumber))
                .Add(Condition.Eq(CYTELIO.OM.Constants.JOURNAL + CYTELIO.OM.Accounting.Journal.Names.Type, type))
                .Add(Condition.Eq(CYTELIO.OM.Constants.JOURNAL + CYTELIO.OM.Accounting.Journal.Names.Code, journalCode))
                .Add(Condition.Eq(CYTELIO.OM.Constants.PERIODRESULT + CYTELIO.OM.Accounting.Period.Names.Number, periodNumber))
                .Add(Condition.Eq(CYTELIO.OM.Constants.GLTRANSHEADER + CYTELIO.OM.Accounting.GLTransHeader.Names.DocNumber, docNumber))
                .SetProjection(Projections.Property(GLTrans.Names.Id, CYTELIO.OM.Constants.HEADERID),
                    Projections.Property(CYTELIO.OM.Constants.GLACCOUNT + CYTELIO.OM.Accounting.BaseGLAccount.Names.Code, CYTELIO.OM.Constants.ACCCODE),
                    Projections.Property(CYTELIO.OM.Accounting.BaseGLAccount.Names.Currency_Id, CYTELIO.OM.Constants.CURRENTID),
                    Projections.Property(GLTrans.Names.LineOrder, CYTELIO.OM.Constants.LINEORDER),
                    Projections.Property(GLTrans.Names.Amount, CYTELIO.OM.Constants.AMOUNT))
                .Order(new OrderBy(GLTrans.Names.LineOrder, CYTELIO.OM.Constants.BOOL001))
                .SetResultTransformer<GLAccountIdAndName>()
                .List<GLAccountIdAndName>();
            return glTransList;
        }
        /// <summary>
        /// Maps the stored memo number to MemoType: INT005 gives DefaultAccountMemo, INT006
        /// TransactionMemo and INT007 AckTransMemo; null and any other number give NoMemo.
        /// </summary>
        private CYTELIO.OM.MemoType GetMemoType(Object objValue)
        {
            if (objValue == null)
                return CYTELIO.OM.MemoType.NoMemo;
            int iValue = DbConverter.ToInt32(objValue);
            if (iValue == CYTELIO.OM.Constants.INT005)
                return CYTELIO.OM.MemoType.DefaultAccountMemo;
            else if (iValue == CYTELIO.OM.Constants.INT006)
                return CYTELIO.OM.MemoType.TransactionMemo;
            else if (iValue == CYTELIO.OM.Constants.INT007)
                return CYTELIO.OM.MemoType.AckTransMemo;
            else
                return CYTELIO.OM.MemoType.NoMemo;
        }
        #endregion
    }
}
