/*
 * Copies intrastat data from a temporary SQL Server database into the target database through the
 * DAL layer. Perform runs three stages in a fixed order: commodity codes, then flagging journals
 * as intrastat, then intrastat headers with their detail rows. Each stage reads the source rows it
 * needs with plain SqlCommand readers on the temporary connection string. It then points
 * DALEngine's current context at a shared connection on the target database and saves everything
 * inside one DALTransaction. It turns the shared connection off in a finally block. The detail
 * stage also queries the temporary database once per header while its target transaction is still
 * open.
 */
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.Beam;
using Obdalin.CYTELIO.DAL.Global;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GLOM = Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Migration
{
    internal class MigrateIntrastat
    {
        private ILog log = LogManager.GetLogger(typeof(MigrateIntrastat));
        /// <summary>
        /// Connection string of the temporary source database; every reader method opens its own
        /// SqlConnection with it and disposes it before returning.
        /// </summary>
        private string _tmp_conn_string = null;
        /// <summary>
        /// Only DatabaseName is read from this, to name the shared connection each stage activates
        /// on the target side.
        /// </summary>
        private ConnectionOM _connection = null;

        internal MigrateIntrastat(ConnectionOM connection, string tempConnection)
        {
            _connection = connection;
            this._tmp_conn_string = tempConnection;
        }

        /// <summary>
        /// Each stage commits its own transaction, so an exception in a later stage leaves the
        /// commits of earlier stages in place. The catch logs only the message and rethrows with
        /// the original stack.
        /// </summary>
        internal void Perform()
        {
            try
            {
                MigrateIntrastatCommodity();

                UpdateJournals();

                MigrateIntrastatDetail();
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }

        }

        /// <summary>
        /// For each source code/year pair, looks up the global commodity by code and year. When one
        /// is found, its names, unit, weight flag, years and new code are copied and its BeginYear
        /// is used. When none is found, a bare record is built whose BeginYear and UntilYear both
        /// equal the source year.
        /// </summary>
        private void MigrateIntrastatCommodity()
        {
            log.Info("Get all commodity code from ZALRINEX");
            // The whole source list is read before the shared connection is activated, so the
            // temporary database is not queried inside the transaction.
            List<IntrastatZALRINEXCommodity> intrastats = GetZALRINEXIntrastatCommodity();

            try
            {
                // The shared connection is set and then activated; the finally block deactivates
                // it even when the load, a save or the commit throws.
                DALEngine.CurrentContext.SetSharedConnection(_connection.DatabaseName);
                DALEngine.CurrentContext.ActiveSharedConnection(true);

                OM.IntrastatCommodity intrastatCommodity = null;
                var intrastatCommodityDAO = new IntrastatCommodityDAO();

                GLOM.IntrastatCommodity comm = null;
                // Keys already saved in this run, formed by concatenating code and begin year,
                // e.g. code "8471" with year 2019 gives "84712019".
                List<string> added = new List<string>();

                log.Info("Migrate intrastat commodity code to WOW, local folder");
                using (DALTransaction dALTransaction = new DALTransaction())
                {
                    foreach (var intra in intrastats)
                    {
                        // Codes were trimmed when read, so whitespace-only codes arrive empty here
                        // and are skipped.
                        if (!string.IsNullOrEmpty(intra.Code))
                        {
                            comm = BmGlobalIntrastatCommodity.Load(intra.Code, intra.BeginYear);
                            if (comm == null)
                            {
                                string searchkey = string.Format("{0}{1}", intra.Code, intra.BeginYear);
                                // Source pairs that produce the same key are saved once; the first
                                // one wins.
                                if (added.Where(r => r == searchkey).Any())
                                    continue;

                                intrastatCommodity = new OM.IntrastatCommodity()
                                {
                                    Code = intra.Code,
                                    UntilYear = intra.BeginYear,
                                    BeginYear= intra.BeginYear
                                };
                                added.Add(searchkey);
                            }
                            else
                            {
                                // The key uses the global record's BeginYear rather than the
                                // source year. Two source years that resolve to the same global
                                // record therefore collapse into one saved commodity.
                                string searchkey = string.Format("{0}{1}", intra.Code, comm.BeginYear);
                                if (added.Where(r => r == searchkey).Any())
                                    continue;

                                intrastatCommodity = new OM.IntrastatCommodity()
                                {
                                    Code = intra.Code,
                                    NameEn = comm.NameEn,
                                    NameFr = comm.NameFr,
                                    NameDe = comm.NameDe,
                                    NameNl = comm.NameNl,
                                    Unit = comm.Unit,
                                    WeightOptional = comm.WeightOptional,
                                    BeginYear = comm.BeginYear,
                                    UntilYear = comm.UntilYear,
                                    NewCode = comm.NewCode
                                };
                                added.Add(searchkey);
                            }
                            
                            intrastatCommodityDAO.SaveOrUpdate(intrastatCommodity);
                        }
                    }
                    // Commit runs only after every save; an exception in the loop skips it.
                    dALTransaction.Commit();
                }
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }

        }

        /// <summary>
        /// Reads each distinct STATID/BOOKYEAR pair from docdet, skipping rows whose STATID is
        /// null. BOOKYEAR is a text column that is trimmed and converted to an integer, which is
        /// used to load a Period through BookYearDAO. The period's RelatedYear becomes the pair's
        /// BeginYear, so the result carries calendar years, not book-year identifiers.
        /// </summary>
        private List<IntrastatZALRINEXCommodity> GetZALRINEXIntrastatCommodity()
        {
            List<IntrastatZALRINEXCommodity> intrastats = new List<IntrastatZALRINEXCommodity>();
            string selectActSql = "SELECT DISTINCT [STATID], [BOOKYEAR] FROM [docdet]";

            using (SqlConnection connection = new SqlConnection(_tmp_conn_string))
            {
                connection.Open();

                using (SqlCommand cmd = new SqlCommand(selectActSql, connection))
                {
                    cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    cmd.CommandType = CommandType.Text;
                    SqlDataReader myReader = cmd.ExecuteReader();
                    if (myReader.HasRows)
                    {
                        while (myReader.Read())
                        {
                            if (!myReader.IsDBNull(0))
                            {
                                // This DAL call runs for every row while the reader is open.
                                // RelatedYear.Value throws if the period has no related year, and
                                // the cast fails if Get returns another type.
                                var period = (OM.Accounting.Period)new BookYearDAO().Get(DbConverter.GetInt32(myReader.GetString(1).Trim()));
                                var intra = new IntrastatZALRINEXCommodity()
                                {
                                    Code = myReader.GetString(0).Trim(),
                                    BeginYear = period.RelatedYear.Value
                                };

                                intrastats.Add(intra);
                            }
                        }
                    }
                }
            }
            return intrastats;
        }

        //Many intrastat header shared the same journal code ==> update is as bool
        private void UpdateJournals()
        {
            // One journal code can appear in many intrastat documents, so only distinct
            // code/book-year pairs are read and each matching journal gets a boolean flag.
            log.Info("Update Journals.IsIntrastat = true if Journal has used intrastat");
            List<IntrastatZALRINEXHeader> intras = GetIntrastatJournals();

            try
            {
                DALEngine.CurrentContext.SetSharedConnection(_connection.DatabaseName);
                DALEngine.CurrentContext.ActiveSharedConnection(true);

                using (DALTransaction dALTransaction = new DALTransaction())
                {
                    foreach (var intra in intras)
                    {
                        // The whole header record is passed to GetJournal; pairs with no matching
                        // journal are skipped. A journal code present in several book years is set
                        // and saved once per pair.
                        var j = BmJournal.GetJournal(intra);
                        if (j != null)
                        {
                            j.IsIntrastat = true;
                            new JournalDAO().SaveOrUpdate(j);
                        }
                    }
                    // All journal updates are committed together after the loop.
                    dALTransaction.Commit();
                }
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }

        }

        /// <summary>
        /// Returns distinct DBKCODE/BOOKYEAR pairs from dochead ordered by book year, then journal
        /// code. Rows with a null journal code are skipped, and the trimmed BOOKYEAR text is
        /// converted to an integer.
        /// </summary>
        private List<IntrastatZALRINEXHeader> GetIntrastatJournals()
        {
            log.Info("Get journals code that have intrastat from ZALRINEX");
            List<IntrastatZALRINEXHeader> intrastats = new List<IntrastatZALRINEXHeader>();
            string selectActSql = "SELECT DISTINCT [DBKCODE], [BOOKYEAR] FROM [dochead] ORDER BY BOOKYEAR, [DBKCODE]";

            using (SqlConnection connection = new SqlConnection(_tmp_conn_string))
            {
                connection.Open();

                using (SqlCommand cmd = new SqlCommand(selectActSql, connection))
                {
                    cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    cmd.CommandType = CommandType.Text;
                    SqlDataReader myReader = cmd.ExecuteReader();
                    if (myReader.HasRows)
                    {
                        while (myReader.Read())
                        {
                            if (!myReader.IsDBNull(0))
                            {
                                var intra = new IntrastatZALRINEXHeader()
                                {
                                    JournalCode = myReader.GetString(0).Trim(),
                                    Bookyear = DbConverter.GetInt32(myReader.GetString(1).Trim())
                                };

                                intrastats.Add(intra);
                            }
                        }
                    }
                }
            }
            return intrastats;
        }

        /// <summary>
        /// Each dochead row is matched to a ledger transaction header through the act table. When
        /// that header loads, an intrastat header is saved with flow "A" and the period of the
        /// ledger header, followed by one detail row per docdet line of the same document.
        /// </summary>
        private void MigrateIntrastatDetail()
        {
            log.Info("Migrate intrastat information: Create Intrastat header and intrastat detail for WOW");
            List<IntrastatZALRINEXHeader> intrastats = GetIntrastatJournalsDetail();

            try
            {
                DALEngine.CurrentContext.SetSharedConnection(_connection.DatabaseName);
                DALEngine.CurrentContext.ActiveSharedConnection(true);

                using (DALTransaction dALTransaction = new DALTransaction())
                {
                    IntrastatHeaderDAO intrastatHeaderDAO = new IntrastatHeaderDAO();
                    IntrastatDetailDAO intrastatDetailDAO = new IntrastatDetailDAO();

                    OM.IntrastatHeader intrastatHeader;
                    OM.IntrastatDetail intrastatDetail;
                    foreach (var intra in intrastats)
                    {
                        // The found id is stored back on the source record; Guid.Empty means no
                        // matching act row.
                        intra.Header_Id = GetGLTransHeaderId(intra);
                        var gltrhdr = new GLTransHeaderDAO().Load(intra.Header_Id);
                        // Documents whose ledger header does not load are skipped entirely,
                        // including their detail lines.
                        if (gltrhdr != null)
                        {
                            // Year and Month come from the ledger header's book period rather than
                            // from the source BOOKYEAR, and the third-party code is looked up from
                            // the ledger header id.
                            intrastatHeader = new OM.IntrastatHeader()
                            {
                                GLTransHeader = gltrhdr,
                                Flow = "A",
                                Year = gltrhdr.BookPeriod.RelatedYear.Value,
                                Month = gltrhdr.BookPeriod.RelatedMonth.Value,
                                Journal = intra.JournalCode,
                                Number = intra.DocNumber,
                                ThirdPartyCode = BmGLTrans.GetThirdCode(gltrhdr.Id),
                                CountryCode = intra.Country,
                                Region = intra.Region,
                                Transaction = intra.Transaction
                            };

                            // The header is saved before its details because every detail
                            // references it.
                            intrastatHeaderDAO.SaveOrUpdate(intrastatHeader);
                            // This opens another connection to the temporary database for each
                            // header while the target transaction is open.
                            var dets = GetIntrastatDetail(intra);

                            // Row numbers step by 1000, so three lines get 1000, 2000 and 3000;
                            // the counter restarts for every header.
                            int rownumber = 0;
                            foreach (var det in dets)
                            {
                                rownumber = rownumber + 1000;
                                intrastatDetail = new OM.IntrastatDetail()
                                {
                                    IntrastatHeader = intrastatHeader,
                                    RowNumber = rownumber,
                                    CommodityCode = det.CommodityCode,
                                    Weight = det.Weight,
                                    Quantity = det.Quantity,
                                    Value = det.Amount
                                };

                                intrastatDetailDAO.SaveOrUpdate(intrastatDetail);
                            }
                        }
                    }
                    dALTransaction.Commit();
                }
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }

        }

        /// <summary>
        /// Reads every dochead row, not distinct pairs, ordered by DOCNUMBER. Only a null DBKCODE
        /// skips a row. Every column is read with GetString, so a null in any other column throws.
        /// Document number and book year are converted to Int32, and transaction and region are
        /// converted to Int16.
        /// </summary>
        private List<IntrastatZALRINEXHeader> GetIntrastatJournalsDetail()
        {
            log.Info("Get, from ZALRINEX, journals that using intrastat");
            List<IntrastatZALRINEXHeader> intrastats = new List<IntrastatZALRINEXHeader>();
            string selectActSql = "SELECT [DBKCODE], [DOCNUMBER], [COUNTRY], [TRANSACT], [REGIO], [BOOKYEAR] FROM [dochead] ORDER BY [DOCNUMBER]";

            using (SqlConnection connection = new SqlConnection(_tmp_conn_string))
            {
                connection.Open();

                using (SqlCommand cmd = new SqlCommand(selectActSql, connection))
                {
                    cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    cmd.CommandType = CommandType.Text;
                    SqlDataReader myReader = cmd.ExecuteReader();
                    if (myReader.HasRows)
                    {
                        while (myReader.Read())
                        {
                            if (!myReader.IsDBNull(0))
                            {
                                var intra = new IntrastatZALRINEXHeader()
                                {
                                    JournalCode = myReader.GetString(0).Trim(),
                                    DocNumber = DbConverter.GetInt32(myReader.GetString(1).Trim()),
                                    Country = myReader.GetString(2).Trim(),
                                    Transaction = DbConverter.GetInt16(myReader.GetString(3).Trim()),
                                    Region = DbConverter.GetInt16(myReader.GetString(4).Trim()),
                                    Bookyear = DbConverter.GetInt32(myReader.GetString(5))
                                };

                                intrastats.Add(intra);
                            }
                        }
                    }
                }
            }
            return intrastats;
        }

        /// <summary>
        /// Looks up the act row for the document's journal, number and book year, excluding rows
        /// whose DOCORDER is 'VAT'. It returns the hdr_id of the first row read, or Guid.Empty when
        /// nothing matches.
        /// </summary>
        private Guid GetGLTransHeaderId(IntrastatZALRINEXHeader intramig)
        {
            var result = Guid.Empty;
            string selectActSql = "SELECT [hdr_id] FROM act WHERE [DBKCODE]=@p0 and [DOCNUMBER]=@p1 and [BOOKYEAR]=@p2 and DOCORDER<>'VAT'";
            using (SqlConnection connection = new SqlConnection(_tmp_conn_string))
            {
                connection.Open();
                using (SqlCommand cmd = new SqlCommand(selectActSql, connection))
                {
                    cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    cmd.CommandType = CommandType.Text;

                    cmd.Parameters.AddWithValue("p0", intramig.JournalCode);
                    cmd.Parameters.AddWithValue("p1", intramig.DocNumber);
                    cmd.Parameters.AddWithValue("p2", intramig.Bookyear);
                    SqlDataReader myReader = cmd.ExecuteReader();
                    if (myReader.HasRows)
                    {
                        myReader.Read();
                        // GetGuid requires hdr_id to be a uniqueidentifier column and throws if
                        // the value is null.
                        result = myReader.GetGuid(0);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the docdet lines of one document, matched on journal, document number and book
        /// year. Lines with a null STATID are skipped, and the commodity code is trimmed. Weight,
        /// quantity and both amounts are read as decimals, so a null in any of them throws. The
        /// caller maps Amount to the detail's Value.
        /// </summary>
        private List<IntrastatZALRINEXDetail> GetIntrastatDetail(IntrastatZALRINEXHeader intramig)
        {
            List<IntrastatZALRINEXDetail> details = new List<IntrastatZALRINEXDetail>();
            string selectActSql = "select [STATID], [WEIGHT], [QTY], [AMOUNT], [AMOUNTCUR] from docdet where DBKCODE=@p0 and DOCNUMBER=@p1 and BOOKYEAR = @p2";

            using (SqlConnection connection = new SqlConnection(_tmp_conn_string))
            {
                connection.Open();
                using (SqlCommand cmd = new SqlCommand(selectActSql, connection))
                {
                    cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    cmd.CommandType = CommandType.Text;

                    cmd.Parameters.AddWithValue("p0", intramig.JournalCode);
                    cmd.Parameters.AddWithValue("p1", intramig.DocNumber);
                    cmd.Parameters.AddWithValue("p2", intramig.Bookyear);
                    SqlDataReader myReader = cmd.ExecuteReader();
                    if (myReader.HasRows)
                    {
                        while (myReader.Read())
                        {
                            if (!myReader.IsDBNull(0))
                            {
                                IntrastatZALRINEXDetail detail = new IntrastatZALRINEXDetail()
                                {
                                    CommodityCode = myReader.GetString(0).Trim(),
                                    Weight = myReader.GetDecimal(1),
                                    Quantity = myReader.GetDecimal(2),
                                    Amount = myReader.GetDecimal(3),
                                    AmountCurrency = myReader.GetDecimal(4)
                                };

                                details.Add(detail);
                            }
                        }
                    }
                }
            }
            return details;
        }
    }
}
