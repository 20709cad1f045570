/*
 * Copies bank-statement import configuration from a source database, reached through the second
 * connection, into the current folder: keys, cards, operation codes, settings and bank accounts.
 * Perform runs five steps in a fixed order. Each reader checks that its source table exists and
 * returns null when it does not. It reads rows over a plain SqlConnection and turns customer,
 * supplier and general-account codes into target ids through LoadByCode. The matching migrate step
 * then saves every built item inside one DALTransaction and commits. The settings step instead
 * splices a JSON section inside the folder's Settings string and saves the folder.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.FolderSettings;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Migration
{
    internal class MigrateCoda
	{
        private ConnectionOM _connection;
        /// <summary>
        /// Source database; every table read below goes through this connection string, while
        /// lookups and saves go through the DAOs.
        /// </summary>
        private ConnectionOM _tempConnection;

        #region Const

        /// <summary>
        /// Internal key that GetParams writes for the CODA_WAITIMPUT row and that SaveCodaSettings
        /// looks up case-sensitively; the other four are compared against upper-cased names from
        /// the CODA_PARAM pairs.
        /// </summary>
        const string WAITTING_ACCOUNT = "WaittingAccount";
        const string KEYWORD = "KEYWORD";
        const string CREDITCARD = "CREDCARD";
        const string VCS = "ONLYVCS";
        const string CREDCARD_TERMINAL = "CREDCARDTERM";

        #endregion

        #region Constructor

        internal MigrateCoda(ConnectionOM connection, ConnectionOM tempConn)
        {
            _connection = connection;
            _tempConnection = tempConn;
        }	

        #endregion

        #region Methods 

        /// <summary>
        /// Keys, cards, operations and bank accounts resolve codes against customers, suppliers and
        /// GL accounts already in the target, so those must be present before this runs. Each step
        /// commits on its own.
        /// </summary>
        internal void Perform()
        {
            MigrateCodaKeys();
            MigrateCodaCards();
            MigrateCodaOperations();
            SaveCodaSettings();
            MigrateBankAccounts();
        }

        /// <summary>
        /// A missing table (null) or an empty result skips the step. If any SaveOrUpdate throws,
        /// Commit is not reached and the using block disposes the uncommitted transaction.
        /// </summary>
        void MigrateCodaKeys()
        {
            List<Obdalin.CYTELIO.OM.Accounting.CodaKey> items = GetCodaKeys();
            if (items.IsNullOrEmpty())
                return;
            CodaKeyDAO dao = new CodaKeyDAO();
            using (DALTransaction tran = new DALTransaction())
            {
                foreach (CodaKey item in items)
                    dao.SaveOrUpdate(item);
                tran.Commit();
            }
        }

        /// <summary>
        /// Reads every row of bnkskey. Null text columns become empty strings and a null USEIT
        /// becomes false. GetString and GetBoolean expect text and bit columns.
        /// </summary>
        List<CodaKey> GetCodaKeys()
        {
            if (!DatabaseUtility.ExistsTable("bnkskey", string.Empty, _tempConnection.DatabaseName))
                return null;
            string sql = @"SELECT [TYPE], [NUMBER], [USERKEY], [USEIT] FROM [bnkskey]";
            List<CodaKey> codakeys = new List<CodaKey>();
            using (SqlConnection conn = new SqlConnection(_tempConnection.ConnectionString))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    cmd.CommandType = System.Data.CommandType.Text;
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader != null)
                        {
                            if (reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    string type = (reader.IsDBNull(0) ? string.Empty : reader.GetString(0).Trim());
                                    string number = (reader.IsDBNull(1) ? string.Empty : reader.GetString(1).Trim());
                                    string key = (reader.IsDBNull(2) ? string.Empty : reader.GetString(2).Trim());
                                    bool used = (reader.IsDBNull(3) ? false : reader.GetBoolean(3));
                                    codakeys.Add(CreateCodaKey(type, number, key, used));
                                }
                            }
                        }
                    }
                }
            }
            return codakeys;
        }

        #region Enum

        /// <summary>
        /// TYPE values are parsed into this enum. Any value other than the three named ones leaves
        /// the key without an owner id.
        /// </summary>
        enum CodaKeyType
        {
            Unknown = 0,
            Customer = 1,
            Supplier = 2,
            GeneralAccount = 3
        }

        /// <summary>
        /// Kept separate from CodaKeyType for bank account rows, with the same values; it decides
        /// which owner lookup CreateBankAccount performs.
        /// </summary>
        enum BankType
        {
            Unknown = 0,
            Customer = 1,
            Supplier = 2,
            GeneralAccount = 3
        }

        #endregion

        /// <summary>
        /// Builds the key with its text and used flag, then sets at most one owner id chosen by
        /// type. An unknown type, or a code with no matching record, still returns a key and it is
        /// saved with no owner.
        /// </summary>
        Obdalin.CYTELIO.OM.Accounting.CodaKey CreateCodaKey(string type, string code, string key, bool used)
        {
            CodaKeyType keyType = type.ToEnum<CodaKeyType>();
            CodaKey codaKey = new CodaKey() { Key = key, IsUsed = used };
            switch (keyType)
            {
                case CodaKeyType.Customer:
                    {
                        Customer customer = new CustomerDAO().LoadByCode(code);
                        if (customer != null)
                            codaKey.Customer_Id = customer.Id;
                    }
                    break;
                case CodaKeyType.Supplier:
                    {
                        Supplier supplier = new SupplierDAO().LoadByCode(code);
                        if (supplier != null)
                            codaKey.Supplier_Id = supplier.Id;
                    }
                    break;
                case CodaKeyType.GeneralAccount:
                    {
                        GLAccount glAccount = new GLAccountDAO().LoadByCode(code);
                        if (glAccount != null)
                            codaKey.GLAccount_Id = glAccount.Id;
                    }
                    break;
            }
            return codaKey;
        }

        void MigrateCodaCards()
        {
            List<CodaCard> items = GetCodaCards();
            if (items.IsNullOrEmpty())
                return;
            CodaCardDAO dao = new CodaCardDAO();
            using (DALTransaction tran = new DALTransaction())
            {
                foreach (CodaCard item in items)
                    dao.SaveOrUpdate(item);
                tran.Commit();
            }
        }

        /// <summary>
        /// Each card takes its type from ROWTYPE, stored as the short value of CodaCardType.
        /// CPTBRUT resolves to GLAccount_Id and CPTCOM to GLAccount2_Id.
        /// </summary>
        List<CodaCard> GetCodaCards()
        {
            if (!DatabaseUtility.ExistsTable("bnkcards", string.Empty, _tempConnection.DatabaseName))
                return null;
            string sql = @"SELECT [ROWTYPE], [CARDCODE], [CARDNAME], [CPTBRUT], [CPTCOM] FROM [bnkcards]";
            List<CodaCard> cards = new List<CodaCard>();
            using (SqlConnection conn = new SqlConnection(_tempConnection.ConnectionString))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader != null)
                        {
                            if (reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    string type = (reader.IsDBNull(0) ? string.Empty : reader.GetString(0).Trim());
                                    string code = (reader.IsDBNull(1) ? string.Empty : reader.GetString(1).Trim()); 
                                    string name = (reader.IsDBNull(2) ? string.Empty : reader.GetString(2).Trim()) ;
                                    string grossAccount = (reader.IsDBNull(3) ? string.Empty : reader.GetString(3).Trim());
                                    string commAccount = (reader.IsDBNull(4) ? string.Empty : reader.GetString(4).Trim());
                                    CodaCard card = new CodaCard()
                                    {
                                        Type = (short)DbConverter.ToEnum<CodaCardType>(type),
                                        Code = code,
                                        Name = name
                                    };

                                    // An empty account code, including a null column, skips the
                                    // DAO lookup and leaves the id unset.
                                    if (!String.IsNullOrEmpty(grossAccount))
                                    {
                                        GLAccount account = new GLAccountDAO().LoadByCode(grossAccount);
                                        if (account != null)
                                            card.GLAccount_Id = account.Id;
                                    }

                                    if (!String.IsNullOrEmpty(commAccount))
                                    {
                                        GLAccount account = new GLAccountDAO().LoadByCode(commAccount);
                                        if (account != null)
                                            card.GLAccount2_Id = account.Id;
                                    }

                                    cards.Add(card);
                                }
                            }
                        }
                    }
                }
            }
            return cards;
        }

        void MigrateCodaOperations()
        {
            List<CodaOperation> items = GetCodaOperations();
            if (items.IsNullOrEmpty())
                return;
            CodaOperationDAO dao = new CodaOperationDAO();
            using (DALTransaction tran = new DALTransaction())
            {
                foreach (CodaOperation item in items)
                    dao.SaveOrUpdate(item);
                tran.Commit();
            }
        }

        /// <summary>
        /// Each opcoda row becomes one operation. OPCODE must carry at least two characters,
        /// because CreateCodaOperation splits it.
        /// </summary>
        List<CodaOperation> GetCodaOperations()
        {
            if (!DatabaseUtility.ExistsTable("opcoda", string.Empty, _tempConnection.DatabaseName))
                return null;
            string sql = @"SELECT [OPCODE], [F_DESC], [N_DESC], [ACCOUNTGL] FROM [opcoda]";
            List<CodaOperation> operations = new List<CodaOperation>();
            using (SqlConnection conn = new SqlConnection(_tempConnection.ConnectionString))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader != null)
                        {
                            if (reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    string code = (reader.IsDBNull(0) ? string.Empty : reader.GetString(0).Trim());
                                    string frdesc = (reader.IsDBNull(1) ? string.Empty : reader.GetString(1).Trim());
                                    string nldesc = (reader.IsDBNull(2) ? string.Empty : reader.GetString(2).Trim());
                                    string glaccount = (reader.IsDBNull(3) ? string.Empty : reader.GetString(3).Trim());
                                    operations.Add(CreateCodaOperation(code, frdesc, nldesc, glaccount));
                                }
                            }
                        }
                    }
                }
            }
            return operations;
        }

        /// <summary>
        /// The first two characters of code become Family and the rest become Operation, so "0150"
        /// gives Family "01" and Operation "50". A code of exactly two characters gives an empty
        /// Operation. A shorter one, including the empty string from a null column, makes Substring
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        Obdalin.CYTELIO.OM.Accounting.CodaOperation CreateCodaOperation(string code, string frDesc, string nlDesc,  string glaccount)
        {
            string family = code.Substring(0, 2);
            string operation = code.Substring(2);
            // The French description is the base name, and detail display is switched on for every
            // migrated operation.
            CodaOperation op = new CodaOperation()
            {
                Family = family,
                Operation = operation,
                Name = frDesc,
                ShowDetail = true
            };
            if (!String.IsNullOrEmpty(glaccount))
            {
                GLAccount account = new GLAccountDAO().LoadByCode(glaccount);
                if (account != null)
                    op.GLAccount_Id = account.Id;
            }
            // The Dutch text is stored as a localized name only when the folder's second reporting
            // language has code "nl". The Count check keeps index 1 in range.
            if (DALEngine.CurrentContext.LocalFolder.LanguagesReporting.Count>1 && 
                DALEngine.CurrentContext.LocalFolder.LanguagesReporting[1].Code.ToLower() == "nl")
                op.SetLocalized("nl", CodaOperation.Names.Name, nlDesc);
            return op;
        }

        /// <summary>
        /// Replaces only the CodaSettings section of the folder's Settings JSON by splicing text.
        /// Keys present in the source override their fields, and absent keys keep what the folder
        /// already had. Example: {"A":1,"CodaSettings":{"X":false},"B":2} splits into start {"A":1,
        /// then section {"X":false}, then end "B":2}, and is rebuilt as start +
        /// "CodaSettings":{...}, + end.
        /// </summary>
        void SaveCodaSettings()
        {
            Dictionary<string, string> param = GetParams();
            if (param.IsNullOrEmpty())
                return;

            // Settings must contain "CodaSettings" after a leading quote. The section's object
            // must hold no nested braces, because the first '}' is taken as its end. It must also
            // be followed by a comma and a further property, because end skips exactly two
            // characters past that brace.
            int startIndex = DALEngine.CurrentContext.LocalFolder.Settings.IndexOf("CodaSettings", StringComparison.InvariantCultureIgnoreCase);
            // startIndex - 1 drops the opening quote of the property name, so start ends just
            // before it.
            string start = DALEngine.CurrentContext.LocalFolder.Settings.Substring(0, startIndex - 1);

            string until = DALEngine.CurrentContext.LocalFolder.Settings.Substring(startIndex - 1);
            // The +2 skips the section's closing brace and the comma after it; the rebuilt section
            // supplies its own comma.
            string end = until.Substring(until.IndexOf('}') + 2);

            // Keeps only the object text, from the first '{' to the first '}', for
            // deserialization.
            until = until.Substring(until.IndexOf('{'));
            until = until.Substring(0, until.IndexOf('}') + 1);

            // With Replace, Json.NET replaces objects and collections already set by the
            // CodaSettings constructor instead of merging into them.
            JsonSerializerSettings deserializationsettings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };
            CodaSettings settings = JsonConvert.DeserializeObject<CodaSettings>(until, deserializationsettings);
            // WaitAccount changes only when the stored code resolves to a GL account; otherwise
            // the folder's existing value stays.
            if (param.Any(r => r.Key == WAITTING_ACCOUNT))
            {
                GLAccount account = new GLAccountDAO().LoadByCode(param.Where(r => r.Key == WAITTING_ACCOUNT).SingleOrDefault().Value);
                if (account != null)
                    settings.WaitAccount = account.Id;
            }

            // Flag values go through DbConverter.GetBool, and a flag absent from CODA_PARAM keeps
            // its current value.
            if (param.Any(r => r.Key.ToUpper() == VCS))
            {
                settings.ManageVCS = DbConverter.GetBool(param.Where(r => r.Key.ToUpper() == VCS).SingleOrDefault().Value);
            }
            if (param.Any(r => r.Key.ToUpper() == KEYWORD))
            {
                settings.ManageKeys = DbConverter.GetBool(param.Where(r => r.Key.ToUpper() == KEYWORD).SingleOrDefault().Value);
            }
            if (param.Any(r => r.Key.ToUpper() == CREDITCARD))
            {
                settings.ManageCreditCard = DbConverter.GetBool(param.Where(r => r.Key.ToUpper() == CREDITCARD).SingleOrDefault().Value);
            }
            if (param.Any(r => r.Key.ToUpper() == CREDCARD_TERMINAL))
            {
                settings.ManageTerminal = DbConverter.GetBool(param.Where(r => r.Key.ToUpper() == CREDCARD_TERMINAL).SingleOrDefault().Value);
            }
            // Wrapping in Coda makes the output read {"CodaSettings":{...}}, so the property name
            // is regenerated rather than copied.
            until = JsonConvert.SerializeObject(new Coda { CodaSettings = settings }, deserializationsettings);
            if (String.IsNullOrEmpty(until))
                throw new MigrationProcessException("Could not serialize settings for coda");
            // Removing the first and last characters strips the wrapper's braces. The appended
            // comma replaces the one that end skipped.
            until = until.Substring(1, until.Length - 2);
            until = until + ",";
            string set = start + until + end;
            // The spliced string is written back to the current folder and saved with its own
            // commit.
            DALEngine.CurrentContext.LocalFolder.Settings = set;
            FolderDAO folderDAO = new FolderDAO();
            folderDAO.SaveOrUpdateCommit(DALEngine.CurrentContext.LocalFolder);

        }

        /// <summary>
        /// Only param rows whose ID starts with Coda are read. CODA_WAITIMPUT is stored under
        /// WaittingAccount, and CODA_PARAM is expanded into name=value pairs. Other IDs are
        /// ignored.
        /// </summary>
        Dictionary<string, string> GetParams()
        {
            if (!DatabaseUtility.ExistsTable("param",string.Empty, _tempConnection.DatabaseName))
                return null;
            string sql = "SELECT [ID], [VALUE] FROM [param] WHERE [ID] LIKE 'Coda%'";
            Dictionary<string, string> param = new Dictionary<string, string>();
            using (SqlConnection conn = new SqlConnection(_tempConnection.ConnectionString))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader != null)
                        {
                            if (reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    string id = (reader.IsDBNull(0) ? string.Empty : reader.GetString(0).Trim());
                                    string value = (reader.IsDBNull(1) ? string.Empty : reader.GetString(1).Trim());
                                    switch (id)
                                    {
                                        case "CODA_WAITIMPUT":
                                            param.Add(WAITTING_ACCOUNT, value);
                                            break;
                                        case "CODA_PARAM":
                                            {
                                                // "ONLYVCS=1,KEYWORD=0" becomes entries ONLYVCS→"1"
                                                // and KEYWORD→"0". A piece with no '=' or with more
                                                // than one is dropped. Pieces are not trimmed, so "
                                                // KEYWORD=1" is stored with a leading space and
                                                // matches no flag.
                                                string[] values = value.Split(',');

                                                for (int i = 0; i < values.Length; i++)
                                                {
                                                    string[] result = values[i].Split('=');
                                                    // Dictionary.Add throws ArgumentException when the
                                                    // same name appears twice, including a name equal to
                                                    // WaittingAccount.
                                                    if (result.Length == 2)
                                                       param.Add(result[0], result[1]);
                                                }
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return param;
        }

        /// <summary>
        /// Same save pattern as the other steps: one transaction for all accounts, committed only
        /// after every SaveOrUpdate succeeds.
        /// </summary>
        void MigrateBankAccounts()
        {
            List<BankAccount> items = GetBankAccounts();
            if (items.IsNullOrEmpty())
                return;
            BankAccountDAO dao = new BankAccountDAO();
            using (DALTransaction tran = new DALTransaction())
            {
                foreach (BankAccount item in items)
                    dao.SaveOrUpdate(item);
                tran.Commit();
            }
        }

        /// <summary>
        /// Only bnkcoda rows with USEIT = 1 are read. The left join brings up to three IBAN/BIC
        /// pairs from the beneficiary with the same NUMBER; when none exists, those columns are
        /// null and read as empty strings. Several beneficiary rows for one NUMBER produce one
        /// account per joined row.
        /// </summary>
        List<BankAccount> GetBankAccounts()
        {
            if (!DatabaseUtility.ExistsTable("bnkcoda", string.Empty, _tempConnection.DatabaseName))
                return null;
            string sql = @"SELECT C.[BNKACCNT], C.[TYPE], C.[NUMBER], B.[NUMCPT1], B.[SWIFTCPT1], B.[NUMCPT2], B.[SWIFTCPT2], B.[NUMCPT3], B.[SWIFTCPT3] ";
            sql += "FROM [bnkcoda] AS C LEFT JOIN [bpaybenef] AS B ON B.[NUMBER]=C.[NUMBER] WHERE C.[USEIT]=1";
            List<BankAccount> accouts = new List<BankAccount>();
            using (SqlConnection conn = new SqlConnection(_tempConnection.ConnectionString))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader != null)
                        {
                            if (reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    string iban = (reader.IsDBNull(0) ? string.Empty : reader.GetString(0).Trim());
                                    string type = (reader.IsDBNull(1) ? string.Empty : reader.GetString(1).Trim());
                                    string code = (reader.IsDBNull(2) ? string.Empty : reader.GetString(2).Trim());
                                    // The ordinals follow the SELECT order: NUMCPT1..3 sit at 3, 5
                                    // and 7, and SWIFTCPT1..3 at 4, 6 and 8.
                                    string iban1 = (reader.IsDBNull(3) ? string.Empty : reader.GetString(3).Trim());
                                    string iban2 = (reader.IsDBNull(5) ? string.Empty : reader.GetString(5).Trim());
                                    string iban3 = (reader.IsDBNull(7) ? string.Empty : reader.GetString(7).Trim());
                                    string bic1 = (reader.IsDBNull(4) ? string.Empty : reader.GetString(4).Trim());
                                    string bic2 = (reader.IsDBNull(6) ? string.Empty : reader.GetString(6).Trim());
                                    string bic3 = (reader.IsDBNull(8) ? string.Empty : reader.GetString(8).Trim());
                                    BankType bankType = type.ToEnum<BankType>();
                                    string bic = string.Empty;
                                    // For customer and supplier rows, BIC comes from the first
                                    // beneficiary pair whose number equals BNKACCNT exactly after
                                    // trimming; the comparison is ordinal and case-sensitive.
                                    // General-account rows, and rows with no match, keep an empty
                                    // BIC.
                                    if (bankType == BankType.Customer || bankType == BankType.Supplier)
                                    {
                                        if (iban.Equals(iban1))
                                            bic = bic1;
                                        else if (iban.Equals(iban2))
                                            bic = bic2;
                                        else if (iban.Equals(iban3))
                                            bic = bic3;
                                    }
                                    accouts.Add(CreateBankAccount(bankType, code, iban, bic));
                                }
                            }
                        }
                    }
                }
            }
            return accouts;
        }

        /// <summary>
        /// Customers and suppliers are linked through their Third_Id and general accounts through
        /// GLAccount_Id. An unknown type, or an unmatched code, returns an account holding only
        /// IBAN and BIC.
        /// </summary>
        Obdalin.CYTELIO.OM.BankAccount CreateBankAccount(BankType type, string code, string iban, string bic)
        {
            BankAccount account = new BankAccount() { IBAN = iban, CodeBic = bic };
            switch (type)
            {
                case BankType.Customer:
                    {
                        Customer customer = new CustomerDAO().LoadByCode(code);
                        if (customer != null)
                            account.Third_Id = customer.Third_Id;
                    }
                    break;
                case BankType.Supplier:
                    {
                        Supplier supplier = new SupplierDAO().LoadByCode(code);
                        if (supplier != null)
                            account.Third_Id = supplier.Third_Id;
                    }
                    break;
                case BankType.GeneralAccount:
                    {
                        GLAccount gl = new GLAccountDAO().LoadByCode(code);
                        if (gl != null)
                            account.GLAccount_Id = gl.Id;
                    }
                    break;
            }
            return account;
        }
        #endregion
    }
}
