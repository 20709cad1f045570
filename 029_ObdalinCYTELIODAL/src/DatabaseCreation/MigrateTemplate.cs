/*
 * Turns the rows of the source dic table into general ledger templates and their bookings, then
 * saves them to the target database. ReadTemplateZALRINEX reads every row in DICORDER order.
 * Perform makes one GLTemplate per distinct code and one GLTemplateBooking per row, linked to the
 * template of that code. Save writes all templates and then all bookings in one DALTransaction on
 * the shared connection named by the ConnectionOM. Each template and booking gets the folder id
 * passed to the constructor.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.Beam;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.DTO;
using Obdalin.CYTELIO.OM.Accounting;
using System.Data.Common;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    class MigrateTemplate
    {
        /// <summary>
        /// Connection string of the source database, read by ReadTemplateZALRINEX.
        /// </summary>
        private string _tmp_conn_string;
        /// <summary>
        /// Supplies the target DatabaseName that Save sets as the shared connection.
        /// </summary>
        private ConnectionOM _connection;
        private ILog log = LogManager.GetLogger(typeof(MigrateTemplate));

        private Guid _folder_id;
        
        internal MigrateTemplate(ConnectionOM connection, string tempConnection, Guid folderId)
        {
            _connection = connection;
            _tmp_conn_string = tempConnection;
            _folder_id = folderId; 
        }

        #region DIC

        internal void Perform()
        {
            List<ZALRINEXTemplate> lstResult = ReadTemplateZALRINEX();

            // With no dic rows, Save is never called and nothing is written.
            if (lstResult.IsNullOrEmpty())
                return;

            List<GLTemplate> lstGLT = new List<GLTemplate>();
            List<GLTemplateBooking> lstGLTB = new List<GLTemplateBooking>();

            GLTemplate tpl = null;
            GLTemplateBooking tplBK = null;
            // Position of each new template in first-seen order: codes read as A, B, A give A
            // order 0 and B order 1.
            var Order = 0;
            Guid temId = Guid.Empty;

            foreach (var data in lstResult)
            {
                // A template is created only the first time a code is seen, so rows A, B, A yield
                // two templates and three bookings.
                if (!lstGLT.Any(r => r.Code == data.Code))
                {
                    tpl = new GLTemplate()
                    {
                        Id = IdentifierGenerator.NewGuids(),
                        Code = data.Code,
                        Name = data.Code,
                        JournalType = (int)data.Flag,
                        Order = Order,
                        MemoType = (MemoType)data.MemoType,
                        Folder_Id = _folder_id 
                    };

                    Order += 1;
                    // Each booking is linked to the template with its own code. Rows are sorted
                    // by DICORDER, not by code, so a code may come back after another code.
                    temId = tpl.Id;

                    lstGLT.Add(tpl);
                }

                tplBK = new GLTemplateBooking()
                {
                    GLTemplate_Id = lstGLT.First(r => r.Code == data.Code).Id,
                    Vat_Id = BmVat.GetVatId(data.VatCode),
                    Currency_Id = BmCurrency.GetId(data.CurrencyCode),
                    GLAccount_Id = BmGLAccount.GetId(data.GLAccount),
                    Amount = data.Amount,
                    CurrencyAmount = data.CurrencyAmount,
                    VatBaseAmount = data.VatBase,
                    VatTaxAmount = data.VatTax,
                    CommentBooking = data.Comment,
                    CommentBooking2 = data.Comment,
                    Folder_Id = _folder_id
                };

                lstGLTB.Add(tplBK);
            }
            
            this.Save(lstGLT, lstGLTB);
        }

        private List<ZALRINEXTemplate> ReadTemplateZALRINEX()
        {
            List<ZALRINEXTemplate> lstTemp = new List<ZALRINEXTemplate>();

            // Column positions in this SELECT are the indexes the reader uses below; for example
            // DBKTYPE is 2 and MEMOTYPE is 10.
            const string SQL_COMMAND = "SELECT [DICREF], [ACCOUNT], [DBKTYPE], [COMMENT], [AMOUNT], [CURRAMOUNT], [CURRENCY]" +
                                        ", [VATBASE], [VATCODE], [VATTAX], [MEMOTYPE] FROM [dic] ORDER BY [DICORDER]";

            using (SqlConnection sqlConnection = new SqlConnection(this._tmp_conn_string))
            {
                sqlConnection.Open();

                using (SqlCommand sqlCommand = new SqlCommand(SQL_COMMAND, sqlConnection))
                {
                    sqlCommand.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    sqlCommand.CommandType = System.Data.CommandType.Text;
                    SqlDataReader dr = sqlCommand.ExecuteReader();

                    if (dr.HasRows)
                    {
                        while (dr.Read())
                        {
                            ZALRINEXTemplate data = new ZALRINEXTemplate()
                            {
                                Code = dr.IsDBNull(0) ? string.Empty : dr.GetString(0).Trim(),
                                GLAccount = dr.IsDBNull(1) ? string.Empty : dr.GetString(1).Trim(),
                                Comment = dr.IsDBNull(3) ? string.Empty : dr.GetString(3).Trim(),

                                Amount = dr.IsDBNull(4) ? 0 : dr.GetDecimal(4),
                                CurrencyAmount = dr.IsDBNull(5) ? 0 : dr.GetDecimal(5),
                                CurrencyCode = dr.IsDBNull(6) ? string.Empty : dr.GetString(6).Trim(),
                                VatBase = dr.IsDBNull(7) ? 0 : dr.GetDecimal(7),
                                VatCode = dr.IsDBNull(8) ? string.Empty : dr.GetString(8).Trim(),
                                VatTax = dr.IsDBNull(9) ? 0 : dr.GetDecimal(9),
                                MemoType = dr.IsDBNull(10) ? 0 : DbConverter.GetInt32( dr.GetString(10))
                            };

                            // Flag is set only when DBKTYPE is not null; otherwise it keeps the
                            // value the property starts with.
                            if (!dr.IsDBNull(2))
                            {
                                data.Flag = this.ExchangeType(DbConverter.GetInt32(dr.GetString(2)));
                            }

                            lstTemp.Add(data);
                        }
                    }
                }
            }

            return lstTemp;
        }

        /// <summary>
        /// Maps a dic DBKTYPE number to a journal type. Values 0 to 5 each have their own case, and
        /// any other number, such as 9 or -1, becomes GJNormalGL.
        /// </summary>
        private JournalType ExchangeType(int type)
        {
            switch (type)
            {
                case 0:
                    return JournalType.Expenses;
                case 1:
                    return JournalType.Income;
                case 2:
                    return JournalType.Memorandum;
                case 3:
                    return JournalType.InternationalTransferCNAB;
                case 4:
                    return JournalType.DomesticTransferCNAB;
                case 5:
                    return JournalType.TreasurySimulation;
                default:
                    return JournalType.GJNormalGL;
            }
        }

        /// <summary>
        /// Templates are saved before bookings because every booking refers to a template id
        /// through GLTemplate_Id.
        /// </summary>
        private void Save(List<GLTemplate> lstGLT, List<GLTemplateBooking> lstGLTBK)
        {
            try
            {
                GLTemplateDAO glTemDAO = new GLTemplateDAO();
                GLTemplateBookingDAO glTemBookDAO = new GLTemplateBookingDAO();

                // Points the shared connection at the target database and turns it on, so the DAO
                // calls inside the transaction use it.
                DALEngine.CurrentContext.SetSharedConnection(_connection.DatabaseName);
                DALEngine.CurrentContext.ActiveSharedConnection(true);

                using (DALTransaction dalTrans = new DALTransaction())
                {
                    foreach (GLTemplate glt in lstGLT)
                    {
                        glTemDAO.SaveOrUpdate(glt);
                    }

                    foreach (GLTemplateBooking gltBK in lstGLTBK)
                    {
                        glTemBookDAO.SaveOrUpdate(gltBK);
                    }

                    // Commit is reached only when every SaveOrUpdate call has returned without
                    // throwing.
                    dalTrans.Commit();
                }
            }
            finally
            {
                // Turns the shared connection off whether the save succeeded or threw.
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        #endregion
    }
}
