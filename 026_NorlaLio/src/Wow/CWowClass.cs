/*
 * Connects to a remote accounting folder service, fetches a customer's general-ledger transactions
 * and delegates other customer reads and updates to WowCustomer, exposed to COM under a fixed GUID
 * and ProgId. Login must run first: it fills userCredential, folder and isCredentialOk, and the
 * transaction queries return null while isCredentialOk is false. The customer wrappers each build
 * a fresh WowCustomer and hand it this instance through init, so the connection state set by Login
 * is shared with it. Diagnostic messages go to a text file only when lLogNorlaLio is true, while
 * query timings go to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Obdalin.Apis.Services;
using Obdalin;
using Obdalin.Apis.Services.v2;
using System.Diagnostics;
using Obdalin.Apis.Services.ServicesModel;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM;
using System.IO;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL.Accounting;

namespace NorlaLio.Wow
{
    /// <summary>
    /// Classe
    /// </summary>
    [Guid("3396FCB8-9CA6-4B90-9C2C-A645A647A6C7")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("NorlaLio.WowClass")]
    public class WowClass
    {
        public Obdalin.Apis.Services.UserCredential userCredential;
        public EntitiesServices folder;
        /// <summary>
        /// Set only by Login from CheckingAccess; GetOpenDocument, GetOpenDocumentWithDetails and
        /// GetOpenDocumentHeader return null while it is false.
        /// </summary>
        public bool isCredentialOk;
        /// <summary>
        /// Service base address read by Login when it builds the credential, so a caller that needs
        /// another server must change it before calling Login.
        /// </summary>
        public string pcUrl = "https://beta-rapi.obdalinonweb.be";
        public string cTempDir = "";
        public bool lLogNorlaLio;

        /// <summary>
        /// Returns false when creating EntitiesServices throws or when CheckingAccess reports no
        /// access, otherwise true; both steps are timed and the elapsed times are logged.
        /// </summary>
        public bool Login(string pcEmail, string pcToken, string pcFolder)
        {
            userCredential = new Obdalin.Apis.Services.UserCredential(pcUrl, pcEmail, pcToken);
            log("Getting the access to folder");
            object o = JsonConvert.DeserializeObject("{'1':'1'}");
            Stopwatch swOK = new Stopwatch();
            swOK.Start();

            try
            {
                folder = new Obdalin.Apis.Services.v2.EntitiesServices(userCredential, pcFolder); // Create the service object
            }
            catch (Exception ex)
            {
                log("Authentication is not success " + ex.Message);
                return false;
            }

            swOK.Stop();
            log($@"Login EntitiesServices: {swOK.Elapsed}");
            // A new Stopwatch is started so the second logged time covers only CheckingAccess, not
            // the service construction.
            swOK = new Stopwatch(); swOK.Start();
            isCredentialOk = folder.CheckingAccess(); // Checking access,it is not mandatory to do it in v2 version
            swOK.Stop();
            log($@"Login CheckingAccess: {swOK.Elapsed}");
            if (!isCredentialOk)
            {
                log("Getting the access to folder : FAIL");
                return false;
            }
            else
            {
                log("Getting the access to folder : OK");
                return isCredentialOk;
            }
        }

        #region Get All GLTrx

        public Array GetOpenDocument(string pcCode)
        {
            if (!isCredentialOk)
            {
                return null;
            }
            // Joins each GLTrans to its Customer under the alias "customer" (Customer.Id =
            // GLTrans.Customer_Id) so the code filter can address the customer's columns.
            ICriteria cr = (new GLTransDAO()).CreateCriteria();
            cr.CreateAlias("customer", typeof(Customer), Customer.Names.Id, GLTrans.Names.Customer_Id);
            cr.Add(Condition.Eq("customer." + Customer.Names.Code, pcCode));
            // Keeps only transactions that are linked to a GLMatch record.
            cr.Add(Condition.IsNotNull(GLTrans.Names.GLMatch_Id));
            // Caps the result at the first 140 rows, starting at row 0.
            cr.SetMaxResults(140);
            cr.SetFirstResult(0);
            var Gtrx = folder.GetFilterAll<GLTrans>(cr);

            // The typed list is turned into a plain Array for the COM caller.
            return Gtrx.ToArray();
        }

        public Array GetOpenDocumentWithDetails(string pcCode)
        {
            if (!isCredentialOk)
            {
                return null;
            }

            ICriteria cr = (new GLTransDAO()).CreateCriteria();
            cr.CreateAlias("customer", typeof(Customer), Customer.Names.Id, GLTrans.Names.Customer_Id);
            cr.CreateAlias("glmatch", typeof(GLMatch), GLMatch.Names.Id, GLTrans.Names.GLMatch_Id);
            cr.Add(Condition.Eq("customer." + Customer.Names.Code, pcCode));
            // A row passes when it has no GLMatch link, or when it has one whose IsMatched is
            // false.
            cr.Add(Condition.Or(Condition.IsNull(GLTrans.Names.GLMatch_Id), Condition.And(Condition.IsNotNull(GLTrans.Names.GLMatch_Id), Condition.Eq("glmatch." + GLMatch.Names.IsMatched, false))));

            cr.SetMaxResults(140);
            cr.SetFirstResult(0);
            var Gtrx = folder.GetFilterAll<GLTrans>(cr, 2);

            return Gtrx.ToArray();
        }

        /// <summary>
        // Get All the Open item for a customer account : GLTransaction
        /// </summary>
        /// <param name="pcCode"></param>
        /// <returns></returns>
        public List GetOpenDocumentHeader(string pcCode)
        {
            if (!isCredentialOk)
            {
                return null;
            }

            Stopwatch sw = new Stopwatch();
            sw.Start();
            // Looks the code up through WowCustomer and returns null when no customer is found,
            // before any transaction query runs.
            if (!CustomerExist(pcCode))
                return null;
            List<Condition> condi = new List<Condition>();
            condi.Add(Condition.NotEq("journal." + Journal.Names.Type, JournalType.Auto));
            condi.Add(Condition.NotEq("journal." + Journal.Names.Type, JournalType.Forecast));
            condi.Add(Condition.NotEq("journal." + Journal.Names.Type, JournalType.CashRegister));
            condi.Add(Condition.NotEq("journal." + Journal.Names.Type, JournalType.Reversed));
            condi.Add(Condition.NotEq("gltrans." + GLTrans.Names.LineOrder, 0));
            ICriteria cr = (new GLTransHeaderDAO()).CreateCriteria();
            cr.CreateAlias("gltrans", typeof(GLTrans), GLTrans.Names.GLTransHeader_Id, GLTransHeader.Names.Id);
            cr.CreateAlias("gltrans", "customer_gltrans", typeof(Customer), Customer.Names.Id, GLTrans.Names.Customer_Id);
            cr.CreateAlias(JoinType.LeftOuterJoin, "gltrans", "glmatch_gltrans", typeof(GLMatch), GLMatch.Names.Id, GLTrans.Names.GLMatch_Id);
            cr.CreateAlias("journal", typeof(Journal), Journal.Names.Id, GLTransHeader.Names.Journal_Id);
            cr.Add(Condition.Or(Condition.IsNull("gltrans." + GLTrans.Names.GLMatch_Id), Condition.Eq("glmatch_gltrans." + GLMatch.Names.IsMatched, false)));
            cr.Add(Condition.Or(Condition.Eq("gltrans." + GLTrans.Names.LineOrder, 0), Condition.And(condi)));
            cr.Add(Condition.Eq("customer_gltrans." + Customer.Names.Code, pcCode));
            cr.Order(GLTransHeader.Names.Id);
            cr.SetMaxResults(140);
            cr.SetFirstResult(0);
            // Results are ordered by header Id and capped at 140 headers.
            IList<GLTransHeader> lstGLTransHeader = folder.GetFilterAll<GLTransHeader>(cr, 3);
            sw.Stop();
            Console.WriteLine("GetOpenDocumentHeader 1: {0}", sw.Elapsed);

            List<decimal> lstSumGLTrans = new List<decimal>();
            for (int i = 0; i < lstGLTransHeader.Count; i++)
            {
                List<GLTrans> lstGLTrans = new List<GLTrans>();
                foreach (GLTrans item in lstGLTransHeader[i].GLTransactions)
                {
                    if (item.Customer != null && item.Customer.Code == pcCode)
                    {
                        // The GLMatch navigation is read only when GLMatch_Id is not Guid.Empty,
                        // because the || stops evaluating once the first test is true.
                        if (item.GLMatch_Id == Guid.Empty || !item.GLMatch.IsMatched)
                        {
                            if (lstGLTransHeader[i].Journal.Type == JournalType.Auto || lstGLTransHeader[i].Journal.Type == JournalType.Forecast || lstGLTransHeader[i].Journal.Type == JournalType.CashRegister || lstGLTransHeader[i].Journal.Type == JournalType.Reversed)
                            {
                                if (item.LineOrder == 0)
                                {
                                    lstGLTrans.Add(item);
                                }
                            }
                            else
                            {
                                lstGLTrans.Add(item);
                            }

                        }
                    }
                }
                lstGLTransHeader[i].GLTransactions = lstGLTrans;
                lstSumGLTrans.Add(lstGLTrans.Sum(prop => prop.Amount));
            }





            sw = new Stopwatch();
            sw.Start();
            List listRes = new List();
            // Builds one RowWow for each header that still has at least one kept line; headers
            // left empty are skipped.
            for (int i = 0; i < lstGLTransHeader.Count; i++)
            {
                if (lstGLTransHeader[i].GLTransactions.Count == 0)
                {
                    continue;
                }
                RowWow row = new RowWow();

                row.Jnl = lstGLTransHeader[i].Journal.Code;
                // DocNumber is narrowed with an int cast.
                row.NUMBER = (int)lstGLTransHeader[i].DocNumber;
                row.Date = lstGLTransHeader[i].BookDate;
                if (lstGLTransHeader[i].DueDate.HasValue)
                {
                    // DueDate stays at default(DateTime) when the header has no due date.
                    row.DueDate = lstGLTransHeader[i].DueDate.Value;
                }
                row.Comment = "";
                // Comment, amounts, currency and reminder level all come from the first kept line,
                // GLTransactions[0], not from a total over the header.
                if (lstGLTransHeader[i].GLTransactions[0].CommentBooking != null)
                {
                    row.Comment = lstGLTransHeader[i].GLTransactions[0].CommentBooking;
                }

                row.Amount = lstGLTransHeader[i].GLTransactions[0].Amount;
                // CurrencyAmount is cast to decimal for the row.
                row.CurAmount = (decimal)lstGLTransHeader[i].GLTransactions[0].CurrencyAmount;
                row.Currency = lstGLTransHeader[i].GLTransactions[0].Currency.CodeISO;



                // Defaults to 0 when the line's header has no ReminderLevel.
                row.remindlvl = 0;
                if (lstGLTransHeader[i].GLTransactions[0].Header.ReminderLevel.HasValue)
                {
                    row.remindlvl = lstGLTransHeader[i].GLTransactions[0].Header.ReminderLevel.Value;
                }

                listRes.AddValue(row);

            }

            sw.Stop();
            Console.WriteLine("GetOpenDocumentHeader2: {0}", sw.Elapsed);
            return listRes;


        }

        #region log
        /// <summary>
        /// Logging is a no-op unless lLogNorlaLio is set. cTempDir is concatenated directly with
        /// the file name, so it needs a trailing separator, for example "C:\\temp\\" gives
        /// C:\\temp\\logWow.txt.
        /// </summary>
        public void log(string pcMessage)
        {
            if (this.lLogNorlaLio)
            {
                System.IO.File.AppendAllText(cTempDir + "logWow.txt", pcMessage + Environment.NewLine);
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Always returns null.
        /// </summary>
        public List GetAct()
        {
            return null;
        }

        /// <summary>
        /// Builds a WowCustomer tied to this instance through init and returns its balance for
        /// pcCode, which defaults to the empty string.
        /// </summary>
        public decimal GetBalance(string pcCode = "")
        {
            var wow = new WowCustomer();
            wow.init(this);
            return wow.GetBalance(pcCode);
        }

        /// <summary>
        /// True when WowCustomer.GetCustomerByCode returns a non-null result for pcCode, called
        /// with 1 as its second argument.
        /// </summary>
        public bool CustomerExist(string pcCode = "")
        {
            var wow = new WowCustomer();
            wow.init(this);
            return (wow.GetCustomerByCode(pcCode, 1) != null);
        }

        #region CUSTOMER



        /// <summary>
        /// Delegates to WowCustomer.UpdateCustByCode with null as the third argument and returns
        /// its short result unchanged.
        /// </summary>
        public short UpdateCustByCode(string pcCode, List poListStruct)
        {
            var wow = new WowCustomer();
            wow.init(this);
            return wow.UpdateCustByCode(pcCode, poListStruct, null);
        }

        public List GetCustomerModifiedFields(string pcCode, DateTime pdCustModifiedDate)
        {
            var wow = new WowCustomer();
            wow.init(this);
            return wow.GetCustomerModifiedFields(pcCode, pdCustModifiedDate);
        }
        public List getAllCustomerCode(DateTime pdLastScan)
        {
            var wow = new WowCustomer();
            wow.init(this);
            return wow.getAllCustomerCode(pdLastScan);
        }
        public List GetCustomerFieldsListByCode(string pcCode)
        {
            var wow = new WowCustomer();
            wow.init(this);
            return wow.GetCustomerFieldsListByCode(pcCode);
        }
        public List getAllThirdCode(DateTime pdLastScan)
        {
            var wow = new WowCustomer();
            wow.init(this);
            return wow.getAllThirdCode(pdLastScan);
        }
        public short UpdateThirdByCode(string pcCode, List poListStruct)
        {
            var wow = new WowCustomer();
            wow.init(this);
            return wow.UpdateThirdByCode(pcCode, poListStruct);
        }
        #endregion
    }

    /// <summary>
    /// One output row per open-document header from GetOpenDocumentHeader; string and number fields
    /// start as empty strings and zero so unset values reach the caller in a defined state.
    /// </summary>
    public class RowWow
    {
        public string Jnl = "";
        public int NUMBER = 0;
        public DateTime Date;
        /// <summary>
        /// Left at DateTime.MinValue when the header has no due date.
        /// </summary>
        public DateTime DueDate;
        public string Comment = "";
        public decimal Amount = 0.0M;
        public decimal CurAmount = 0.0M;
        public string Currency = "";
        /// <summary>
        /// Reminder level copied from the header, 0 when it has none.
        /// </summary>
        public int remindlvl = 0;
    }

    /// <summary>
    /// Describes one field by table and field name, with its value and type both held as strings.
    /// </summary>
    public class StructField
    {
        public string Table;
        public string Field;
        public string Value;
        public string Type;
    };



}
