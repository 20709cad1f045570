/*
 * Migrates fixed-asset data from a temporary SQL Server database, reached through a connection
 * string, into the application's data layer. Perform runs four stages in a fixed order: it sets
 * SubType 1 on REOPEN journals, rewrites asset properties in the local folder's JSON settings text
 * from one comma-separated row, rebuilds the AssetAccount table from the asacc rows, and imports
 * asf rows as Assets with their settings, transactions and linked ledger lines. Each new asset's
 * settings are kept with their book-year and period range in AssetBookYear records, so every later
 * source row can pick the setting in force for its period. New assets that end up with more than
 * one setting get transfer postings once all assets are imported. ImportAsset caches the folder
 * currency and a decimal count in fields, and the cession and summing helpers it calls read them.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.Beam;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Migration
{
    /// <summary>
    /// Built with the temporary connection string and driven through Perform; every query against
    /// the source tables opens its own SqlConnection from that string, while saved entities go
    /// through the DAO classes of the current DAL context.
    /// </summary>
    class MigrateAsset
    {
        /// <summary>
        /// The logger is named after the declaring type, found by reflection on the current method;
        /// all progress, skip and duplicate messages of the import go to it.
        /// </summary>
        private static ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Pairs an AssetSetting with the book-year and period range it covers; ImportAssetSetting
        /// fills one per asf row and GetAssetSettings scans the list to pick the setting for a
        /// transaction's period.
        /// </summary>
        private class AssetBookYear
        {
            public AssetSetting AssetSetting { get; set; } = null;

            /// <summary>
            /// Book-year number from GetBookYearNumber: 0 makes the start period come from the
            /// depreciation start date, and -1 comes from an empty value or "z".
            /// </summary>
            public int BeginYear { get; set; } = 0;

            public int BeginPeriod { get; set; } = 0;

            /// <summary>
            /// -1 marks an open-ended range; GetAssetSettings then checks only the start bound for
            /// this entry.
            /// </summary>
            public int EndYear { get; set; } = 0;

            public int EndPeriod { get; set; } = 0;
        }

        #region Properties
        /// <summary>
        /// Source connection string; set once by the constructor and used to open a new connection
        /// for each read from param, asacc, asf and ast.
        /// </summary>
        private string _tempConnection = null;

        /// <summary>
        /// WBA Line order created according to date and amount
        /// </summary>
        private const int START_LINE_ORDER = 1_000;

        /// <summary>
        /// Decimal places used by ProcessCessions and SumAmount when rounding disposal amounts;
        /// stays 0 until ImportAsset reads BmCurrency.DefaultDecimalNumber at its start.
        /// </summary>
        private int _defaultDecimalNumber = 0;

        /// <summary>
        /// Local folder currency, set by ImportAsset; passed to GetTransaction only for each new
        /// asset's creation line, whose currency then serves all the asset's later lines.
        /// </summary>
        private Currency _defaultCurrency = null;
        #endregion
        
        #region Constructor
        /// <summary>
        /// Only stores the string; no connection is opened until a stage of Perform runs.
        /// </summary>
        internal MigrateAsset(string tempConnection)
        {
            this._tempConnection = tempConnection;
        }
        #endregion
        // corrige les donnees de compta
        private void CorrectJournal()
        {
            // Bulk update inside a DALTransaction that sets SubType to 1 on every journal whose
            // Code is REOPEN, the same subtype GetOrCreateJournal gives newly created REOPEN and
            // OLDTOTAL journals; Commit is the last step, so an exception in Update leaves it
            // uncommitted.
            using (DALTransaction transaction = new DALTransaction())
            {
                Dictionary<string, Projections> values = new Dictionary<string, Projections>();
                // Maps the SubType column to a constant Int32 1; the dictionary supplies the SET
                // part of the update.
                values.Add(Journal.Names.SubType, Projections.Constant(1, DataType.Int32));

                JournalDAO dao = new JournalDAO();
                // The criteria limit the update to journals with Code REOPEN; SetUpdateProjections
                // attaches the new values to the same criteria that Update then runs.
                dao.CreateCriteria().Add(Condition.Eq(Journal.Names.Code, "REOPEN"))
                                    .SetUpdateProjections(values);
                dao.Update();
                transaction.Commit();
            }
        }

        /// <summary>
        /// No stage catches exceptions, so a throw stops every later stage; a stage that finds no
        /// source rows only logs and returns, and the stages after it still run.
        /// </summary>
        public void Perform()
        {
            log.Info("Update SubType is 1 for Journals REOPEN");
            CorrectJournal();
            log.Info("Read Asset settings from Zalrinex and update to Folder Settings");
            // copie/migre les parametres
            ImportParams();

            log.Info("Migrating Asset Account");
            this.ImportAssetAccount();
            this.ImportAsset();
        }

        #region Import param (Folder Settings: Asset)
        /// <summary>
        /// Reads the ASSETPARAMS row of [param], whose VALUE holds comma-separated name=value
        /// pairs, and rewrites matching JSON properties in the folder's Settings text. For example
        /// "MAXRATE=33*33,MODE=1" writes ReducingBalanceRate 33.33 and DefaultMethod 1. The whole
        /// edited string is saved back to the folder at the end; names not in the switch are
        /// skipped.
        /// </summary>
        private void ImportParams()
        {
            using (SqlConnection conn_w = new SqlConnection(this._tempConnection))
            {
                conn_w.Open();

                // The ID filter is an equality, so ORDER BY does not change which row comes first;
                // only the first row is used below.
                SqlCommand cmd = new SqlCommand("SELECT [VALUE] FROM [param] WHERE [ID] = @p0 ORDER BY [ID]", conn_w);               
                cmd.Parameters.AddWithValue("p0", "ASSETPARAMS");

                // CloseConnection ties the connection's lifetime to the reader; the surrounding
                // using disposes the connection in any case.
                SqlDataReader zalrinex_reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                DataTable dataTable = new DataTable();
                dataTable.Load(zalrinex_reader);

                if (dataTable.Rows.IsNullOrEmpty())
                {
                    log.Error("Could not get data from ZALRINEX table [param]");
                    return;
                }

                if (dataTable.Rows.Count == 0)
                {
                    log.Error("There's no row in ZALRINEX table [param]");
                    return;
                }

                // Only the first row is read; any further ASSETPARAMS rows are ignored.
                DataRow row = dataTable.Rows[0];
                if (row["VALUE"] == null)
                {
                    log.Error("Could not get data from ZALRINEX for Asset Settings, Column VALUE is null");
                    return;
                }

                // DbConverter turns the cell into text; a blank or whitespace VALUE ends the
                // import of parameters without touching the folder.
                string asset_settings_zalrinex = DbConverter.ToString(row["VALUE"]);
                if (string.IsNullOrWhiteSpace(asset_settings_zalrinex))
                {
                    log.Error("Could not get data from ZALRINEX for Asset Settings, Column VALUE is empty");
                    return;
                }

                // The settings are handled as plain text, not parsed as JSON: every edit is a
                // search for an exact property name followed by a splice.
                string folderSettings = DALEngine.CurrentContext.LocalFolder.Settings;
                if (string.IsNullOrWhiteSpace(folderSettings))
                {
                    log.Error("Could not get folder settings");
                    return;
                }

                // Case-insensitive last occurrence of AssetSettings; every FindAndReplace search
                // starts here so that a same-named property in an earlier section is not the one
                // edited. Replacements change text only after this index, so it stays valid for
                // the whole loop.
                int goodPostion = folderSettings.LastIndexOf("AssetSettings", StringComparison.InvariantCultureIgnoreCase);

                // Commas separate the pairs and empty entries are dropped; the rate cases below
                // turn '*' into '.' to get a JSON decimal.
                string[] fieldArray = asset_settings_zalrinex.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string field in fieldArray)
                {
                    // Only the text before the first '=' and between the first and second '=' is
                    // used, so "COMMENT=a=b" yields "a"; a field with no '=' is ignored.
                    string[] nameValueArray = field.Split('=');
                    if (nameValueArray.Length >= 2)
                    {
                        string strname = nameValueArray[0].Trim();
                        string strvalue = DbConverter.ToString(nameValueArray[1]).Trim();

                        string replaceVal = string.Empty;
                        // Each case builds a JSON literal for one property: booleans as lowercase
                        // true or false from DbConverter.GetBool, numbers as given with "0" for
                        // blank, ACCASSETS as a quoted string or null, and account codes as the
                        // quoted Id of the account found by code or Guid.Empty.
                        switch (strname)
                        {
                            case "MCA"://checkbox CA Dépréciation accélérée
                                log.Info("MCA");
                                // bool.ToString gives "True" or "False"; lowering it gives the
                                // JSON literals true and false.
                                replaceVal = DbConverter.GetBool(strvalue).ToString().ToLower();
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"UseAlternativeComputationMethodForFirstYear\": ", replaceVal);
                                break;
                            case "AUTOLIN": // AUTOLIN
                                log.Info("AUTOLIN");
                                replaceVal = DbConverter.GetBool(strvalue).ToString().ToLower().ToLower();
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"CreateAssetDuringPurchaseInput\": ", replaceVal);
                                break;
                            case "AUTOCESSION": //checkbox Enregistrer automatiquement les cessions partielles et totales
                                log.Info("AUTOCESSION");
                                replaceVal = DbConverter.GetBool(strvalue).ToString().ToLower();
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"ProposeDisposalDuringSaleInput\": ", replaceVal);
                                break;
                            case "MAXRATE": // MAXRATE: taux Valeur maxi à amortir
                                log.Info("MAXRATE");
                                // A source value "33*33" becomes "33.33"; the value is written
                                // without quotes, as a JSON number.
                                replaceVal = strvalue.Replace("*", ".");
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"ReducingBalanceRate\": ", replaceVal);
                                break;
                            case "MODE1": //MODE1: montant Valeur maxi à amortir
                                log.Info("MODE1");
                                // A blank amount becomes "0" so the property never ends up without
                                // a value.
                                replaceVal = string.IsNullOrWhiteSpace(strvalue) ? "0" : strvalue;
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"ReducingBalanceValue\": ", replaceVal);
                                break;
                            case "MINRATE": //MINRATE: taux VAR minimum à amortir
                                log.Info("MINRATE");
                                replaceVal = strvalue.Replace("*", ".");
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"RemainingBalanceToDepreciateRate\": ", replaceVal);
                                break;
                            case "MODE2": // MODE2: montant VAR minimum à amortir
                                log.Info("MODE2");
                                replaceVal = string.IsNullOrWhiteSpace(strvalue) ? "0" : strvalue;
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"RemainingBalanceToDepreciateValue\": ", replaceVal);
                                break;
                            case "ACCASSETS": // ACCASSETS
                                log.Info("ACCASSETS");
                                // Empty becomes the JSON literal null; otherwise the text is
                                // wrapped in double quotes, so 6 is written as "6".
                                replaceVal = string.IsNullOrEmpty(strvalue) ? "null" : string.Format("\"{0}\"", strvalue);
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"AssetSubClasses\": ", replaceVal);
                                break;
                            case "MODE": // MODE
                                log.Info("MODE");
                                replaceVal = string.IsNullOrWhiteSpace(strvalue) ? "0" : strvalue;
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"DefaultMethod\": ", replaceVal);
                                break;
                            case "FREQUENCY": // FREQUENCY
                                log.Info("FREQUENCY");
                                replaceVal = string.IsNullOrWhiteSpace(strvalue) ? "0" : strvalue;
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"DefaultFrequency\": ", replaceVal);
                                break;
                            case "AUTOPRORATA": // AUTOPRORATA
                                log.Info("AUTOPRORATA");
                                replaceVal = DbConverter.GetBool(strvalue).ToString().ToLower();
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"UseProrataFirstYear\": ", replaceVal);
                                break;
                            case "AUTOADDCPT": // AUTOADDCPT
                                log.Info("AUTOADDCPT");
                                replaceVal = DbConverter.GetBool(strvalue).ToString().ToLower();
                                // Writes the same ProposeDisposalDuringSaleInput property as
                                // AUTOCESSION, so whichever of the two names comes later in VALUE
                                // sets the stored value.
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"ProposeDisposalDuringSaleInput\": ", replaceVal);
                                break;
                            case "AUTO": // AUTO
                                log.Info("AUTO");
                                replaceVal = DbConverter.GetBool(strvalue).ToString().ToLower();
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"UseAutomaticConversionReducingBalanceToStraightLine\": ", replaceVal);
                                break;
                            case "CPTDOT": // CPTDOT
                                log.Info("CPTDOT");
                                // A blank code skips the lookup; an unknown or blank code is
                                // written as the quoted empty Guid, a found one as its quoted Id.
                                GLAccount glacc_CPT = string.IsNullOrWhiteSpace(strvalue) ? null : new GLAccountDAO().LoadByCode(strvalue);
                                replaceVal = glacc_CPT == null ? string.Format("\"{0}\"", Guid.Empty) : string.Format("\"{0}\"", glacc_CPT.Id.ToString());
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"DefaultAllocationAccountId\": ", replaceVal);
                                break;
                            case "COMMENT": // COMMENT
                                log.Info("COMMENT");
                                // A blank comment becomes 0; a non-blank comment is written as
                                // given, without quotes.
                                replaceVal = string.IsNullOrWhiteSpace(strvalue) ? "0" : strvalue;
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"DefaultComment\": ", replaceVal);
                                break;
                            case "CPTPV": // CPTPV
                                log.Info("CPTPV");
                                GLAccount glacc_CPTPV = string.IsNullOrWhiteSpace(strvalue) ? null : new GLAccountDAO().LoadByCode(strvalue);
                                replaceVal = glacc_CPTPV == null ? string.Format("\"{0}\"", Guid.Empty) : string.Format("\"{0}\"", glacc_CPTPV.Id.ToString());
                                folderSettings = FindAndReplace(folderSettings, goodPostion, "\"DefaultRevaluationSurplusAccountId\": ", replaceVal);
                                break;
                            // continue goes straight to the next field; with nothing after the
                            // switch it acts like break.
                            default:
                                continue;
                        }
                    }
                }

                // All edits were made on a local copy, so the in-memory folder changes only here,
                // once the loop has finished, and SaveOrUpdateCommit then persists it.
                DALEngine.CurrentContext.LocalFolder.Settings = folderSettings;
                new FolderDAO().SaveOrUpdateCommit(DALEngine.CurrentContext.LocalFolder);
            }
        }

        /// <summary>
        /// Function find and replace folder settings and return right JSON string folder settings
        /// </summary>
        /// <param name="settings">String of content folder settings</param>
        /// <param name="beginIndex">Begin index from folder setting</param>
        /// <param name="value">Value of fields need replace</param>
        /// <param name="replaceVal">Value need replace for fields</param>
        /// <returns></returns>
        private string FindAndReplace(string settings, int beginIndex, string value, string replaceVal)
        {
            // Blank settings come back unchanged, so callers never splice into an empty string.
            if (string.IsNullOrWhiteSpace(settings))
            {
                return settings;
            }

            // Splices a new value after a property name: text up to the name is kept, the name and
            // replaceVal are written, and the old value is dropped up to the next comma. For
            // settings `"DefaultMethod": 1, "X": 0` and value `"DefaultMethod": ` with "2", the
            // result is `"DefaultMethod": 2, "X": 0`. The name must match the stored spacing
            // exactly, including the space after the colon.
            int pos = settings.IndexOf(value, beginIndex);
            int pos2 = settings.IndexOf(",", pos);
            // When the comma follows a closing brace, the property is the last one in its object;
            // stepping back keeps the brace, so `"X": 5},` becomes `"X": 7},`.
            if (settings[pos2 - 1] == '}')
            {
                pos2--;
            }
            // str1 ends just before the property name and str2 starts at the comma or brace, so
            // the old value between them is left out of the result.
            string str1 = settings.Substring(0, pos);
            string str2 = settings.Substring(pos2, settings.Length - pos2);

            StringBuilder string_section3 = new StringBuilder();
            string_section3.Append(str1);
            string_section3.Append(value);
            string_section3.Append(replaceVal);
            string_section3.Append(str2);

            return string_section3.ToString();
        }

        #endregion

        #region Import Asset Account
        /// <summary>
        /// Rebuilds AssetAccount from all [asacc] rows: each row's four account codes are resolved
        /// with LoadByCode, one AssetAccount is kept per distinct fixed-asset account and later
        /// rows for that account are logged as duplicates. Rows whose fixed-asset account cannot be
        /// resolved are dropped without a message.
        /// </summary>
        private void ImportAssetAccount()
        {
            GLAccountDAO glAccDAO = new GLAccountDAO();

            using (SqlConnection conn_w = new SqlConnection(this._tempConnection))
            {
                conn_w.Open();

                SqlCommand cmd = new SqlCommand("SELECT * FROM [asacc]", conn_w);
                // CloseConnection closes the connection with the reader; the using disposes it in
                // any case.
                SqlDataReader zalrinex_reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                DataTable dataTable = new DataTable();
                dataTable.Load(zalrinex_reader);
                if (dataTable.Rows.IsNullOrEmpty())
                {
                    log.Error("Could not get data from ZALRINEX table asacc");
                    return;
                }

                if (dataTable.Rows.Count == 0)
                {
                    log.Error("There's no row in ZALRINEX table asacc");
                    return;
                }

                log.Info("Starting collect Asset Account from ZALRINEX");
                List<AssetAccount> lstAssetAcc = new List<AssetAccount>();
                List<object[]> lstDuplicate = new List<object[]>();

                foreach (DataRow row in dataTable.Rows)
                {
                    string accfix = DbConverter.ToString(row["ACCIMO"]);
                    string accdep = DbConverter.ToString(row["ACCAMO"]);
                    string accrev = DbConverter.ToString(row["ACCASSET"]);
                    string acccharge = DbConverter.ToString(row["ACCDOT"]);

                    // Only an exactly empty code skips the lookup; whitespace-only codes are still
                    // passed to LoadByCode.
                    GLAccount gl_fix = accfix.Equals(string.Empty) ? null : glAccDAO.LoadByCode(accfix);
                    GLAccount gl_dep = accdep.Equals(string.Empty) ? null : glAccDAO.LoadByCode(accdep);
                    GLAccount gl_rev = accrev.Equals(string.Empty) ? null : glAccDAO.LoadByCode(accrev);
                    GLAccount gl_charge = acccharge.Equals(string.Empty) ? null : glAccDAO.LoadByCode(acccharge);

                    if (gl_fix != null)
                    {
                        // Compares by Id against the accounts collected so far, so the first row
                        // for a fixed-asset account wins and its other three accounts are the ones
                        // stored.
                        var existGl = lstAssetAcc.Where(acc => acc.FixedAssetAccount.Id == gl_fix.Id).Count();
                        if (existGl == 0)
                        {
                            AssetAccount assetAcc = new AssetAccount()
                            {
                                FixedAssetAccount = gl_fix,
                                DepreciationAccount = gl_dep,
                                RevaluationAllocationAccount = gl_rev,
                                DepreciationAllocationAccount = gl_charge
                            };
                            lstAssetAcc.Add(assetAcc);
                        }
                        else
                        {
                            // Raw source codes are kept, not the resolved accounts, so the log
                            // shows what the duplicate row held.
                            lstDuplicate.Add(new object[] { accfix, accdep, accrev, acccharge });
                        }
                    }
                }

                log.InfoFormat("Total Asset Account found from ZALRINEX: {0}", lstAssetAcc.Count);
                // When no row resolved, the existing AssetAccount rows are left as they are; the
                // delete below runs only when there is data to replace them.
                if (lstAssetAcc.Count > 0)
                {
                    log.Info("Starting insert into table AssetAccount");
                    // The delete and all inserts run in one DALTransaction that commits only after
                    // the last SaveOrUpdate.
                    using (DALTransaction transaction = new DALTransaction())
                    {
                        AssetAccountDAO dao = new AssetAccountDAO();
                        dao.CreateCriteria();
                        dao.Delete();
                        foreach (AssetAccount acc in lstAssetAcc)
                        {
                            dao.SaveOrUpdate(acc);
                        }
                        transaction.Commit();
                    }
                }

                if (!lstDuplicate.IsNullOrEmpty())
                {
                    log.InfoFormat("Total duplicate Asset Account: {0}", lstDuplicate.Count);
                    foreach (var obj in lstDuplicate)
                    {
                        // The object array fills the four placeholders in order: fixed asset,
                        // depreciation, revaluation and charge codes.
                        log.InfoFormat("Fixed asset: {0}\tDepreciation: {1}\tRevaluation surplus: {2}\tDepreciation charge: {3}", obj);
                    }
                }
            }
        }
        #endregion

        #region Import Asset, AssetBookYear, AssetTransaction, AssetTransaction_GLTrans,
        /// <summary>
        /// Imports each asf row whose NUMBER is not yet a saved asset: creates the Asset, its
        /// AssetSettings, a Creation transaction with its ledger line, then every matching [ast]
        /// row as a typed AssetTransaction with ledger links. Cession rows are held back and posted
        /// together by ProcessCessions, and assets with several settings get transfer postings
        /// after the loop. Rows with an empty code are logged and skipped.
        /// </summary>
        private void ImportAsset()
        {
            // With no local folder the default currency stays null and the creation lines get no
            // currency.
            this._defaultCurrency = DALEngine.CurrentContext.LocalFolder != null ? DALEngine.CurrentContext.LocalFolder.Currency : null;
            this._defaultDecimalNumber = BmCurrency.DefaultDecimalNumber();

            string defaultLanguage = DALEngine.CurrentContext.LocalFolder != null
                                   ? DALEngine.CurrentContext.LocalFolder.DefaultLanguage.Code
                                   : string.Empty;

            // So FRA
            string otherLanguage = defaultLanguage;
            // A second reporting language, when one exists, becomes otherLanguage; the asset's
            // NAME2 text is then stored as its localized Name in that language.
            if (DALEngine.CurrentContext.LocalFolder.LanguagesReporting.Count > 1)
            {
                otherLanguage = DALEngine.CurrentContext.LocalFolder.LanguagesReporting[1].Code;
            }

            // query order by name except wbfr because wbfr is sorted number
            // Query Asset from Obdalin DB 4.0
            string query = "SELECT * FROM [asf] ORDER BY RTRIM(LTRIM([GLOBALASS])), [NUMBER]";
            // Rows with a blank or NULL GLOBALASS sort ahead of rows that name one, so an asset
            // with no parent of its own is saved before its children look it up by code.
            DataTable dtAssets = new DataTable();
            using (SqlConnection conn_w = new SqlConnection(this._tempConnection))
            {
                conn_w.Open();

                using (SqlCommand cmd = new SqlCommand(query, conn_w))
                using (SqlDataReader zalrinex_reader = cmd.ExecuteReader())
                {
                    // The reader is opened without CloseConnection and disposed by its using, so
                    // the connection stays open for the per-asset [ast] queries inside the loop.
                    dtAssets.Load(zalrinex_reader);
                }

                if (dtAssets.Rows.IsNullOrEmpty())
                {
                    log.Error("Could not load data from Zalrinex table asf");
                    return;
                }

                // Collects new assets that end up with more than one setting; transfers run after
                // the loop, so every ledger link they sum has already been saved.
                List<Asset> assetTransfer = new List<Asset>();

                AssetDAO assetDAO = new AssetDAO();
                BookYearDAO byDAO = new BookYearDAO();

                // Convert Num yy,yyy,yyy.zzz in Wbfr/US to yy.yyy,yyy,zzz in Wbfr/Be
                NumberFormatInfo provider = new NumberFormatInfo();
                // The decimal separator is taken from the first row's AMOUNTEND and the group
                // separator is set to the other symbol; with "." the text "1,234.50" parses as
                // 1234.50. Only NetValue is parsed with this provider.
                provider.NumberDecimalSeparator = DbConverter.GetDecimalSeparator(dtAssets.Rows[0]["AMOUNTEND"]);
                provider.NumberGroupSeparator = (provider.NumberDecimalSeparator == ".") ? "," : ".";

                foreach (DataRow row_asset in dtAssets.Rows)
                {
                    // Filled by ImportAssetSetting for this asset only and passed to every setting
                    // lookup for its transactions.
                    List<AssetBookYear> assetBookYearList = new List<AssetBookYear>();

                    string assetCode = DbConverter.ToString(row_asset["NUMBER"]).Trim();                    
                    if (string.IsNullOrEmpty(assetCode))
                    {
                        log.Error("Asset Code is empty");
                        continue;
                    }
                   
                    // An asset already saved under this code is skipped entirely, so only rows for
                    // codes not yet saved are migrated.
                    Asset asset = assetDAO.LoadByCode(assetCode);
                    if (asset == null)
                    {
                        // TPRORATA and TYPE have all spaces removed before integer conversion; a
                        // TYPE of 9 marks the asset as a title, and IsHidden always starts false.
                        asset = new Asset()
                        {
                            Code = assetCode,
                            Type = AssetType.Component, // Obdalin 4.0 always Component
                            AssetCategory = GetOrCreateAssetCategory(row_asset["CATEGORY"]),
                            Name = DbConverter.GetString(row_asset["NAME1"]).Trim(),                            
                            Description = DbConverter.GetString(row_asset["NAME2"]).Trim(),
                            DepreciationStartDate = DbConverter.ToDateTime(row_asset["PERBEGIN"]),
                            DepreciationFrequency = GetAssetDepreciationFrequency(row_asset["FREQUENCY"]),
                            ProrataDays = DbConverter.GetInt32(DbConverter.GetString(row_asset["TPRORATA"]).Replace(" ", string.Empty)),
                            NetValue = Convert.ToDecimal(DbConverter.GetString(row_asset["AMOUNTEND"]), provider),
                            IsFullAnnualCharge = DbConverter.GetBool(row_asset["FULLYEAR"]),
                            IsDepreciable = DbConverter.GetBool(row_asset["ISAMO"]),
                            IsLocked = DbConverter.GetBool(row_asset["ISLOCKED"]),
                            IsHidden = false,
                            IsTitle = DbConverter.GetInt32(DbConverter.GetString(row_asset["TYPE"]).Replace(" ", string.Empty)) == 9,                            
                        };

                        // Set parent
                        string parent = DbConverter.GetString(row_asset["GLOBALASS"]).Replace(" ", string.Empty);
                        // GLOBALASS has all spaces removed, not only trimmed, before the parent is
                        // looked up by code.
                        if (!string.IsNullOrEmpty(parent))
                        {
                            asset.Parent = assetDAO.LoadByCode(parent);
                        }

                        // So FRA
                        if (otherLanguage != defaultLanguage)
                        {
                            // The localized Name gets the Description text, that is NAME2, not
                            // NAME1.
                            asset.SetLocalized(otherLanguage, "Name", asset.Description);
                        }
                        // The asset is committed before its settings are created, because each
                        // AssetSetting references it.
                        assetDAO.SaveOrUpdateCommit(asset);

                        // Create AssetSetting to AssetBookYear default
                        this.ImportAssetSetting(asset, ref assetBookYearList);

                        // Check when asset settings greater than 1 will add to list for transfer settings
                        if (!asset.AssetSettings.IsNullOrEmpty() && asset.AssetSettings.Count > 1)
                        {
                            // Only assets created in this run can reach this list.
                            assetTransfer.Add(asset);
                        }

                        // Create AssetTransaction default
                        int gre = GetBookYearNumber(row_asset["BKYMODBEG"]);

                        GetBookYearNumber(row_asset["BKYMODEND"]);

                        // A start year of 0 picks the book year containing the depreciation start
                        // date; any other number, -1 included, is looked up by number, with the
                        // first book year as fallback.
                        BookYear book_year = gre == 0 ? byDAO.Get(asset.DepreciationStartDate) : byDAO.Get(gre);
                        if (book_year == null)
                        {
                            book_year = byDAO.GetFirst();
                        }

                        // A start date before the chosen year's begin moves the creation to book
                        // year 0 when that year exists.
                        if (asset.DepreciationStartDate < book_year.Begin)
                        {
                            BookYear undefinedBookYear = byDAO.Get(0);
                            if (undefinedBookYear != null)
                            {
                                book_year = undefinedBookYear;
                            }
                        }
                        // With a start year of 0 the period comes from the start date; otherwise,
                        // or when no period matches, it is the first period of the chosen year.
                        BookPeriod bookPeriod = gre == 0 ? new BookPeriodDAO().Get(asset.DepreciationStartDate) : book_year.BookPeriods[0];
                        if (bookPeriod == null)
                        {
                            bookPeriod = book_year.BookPeriods[0];
                        }

                        // ImportAssetSetting re-reads asf for this code, so the list holds one
                        // entry per matching row; the first one is the setting used for the
                        // creation and for the default ledger path below.
                        AssetSetting setting = assetBookYearList[0].AssetSetting;
                        
                        // create tran for all asset
                        AssetTransaction newAssetTrans = new AssetTransaction
                        {
                            Asset = asset,
                            OperationType = AssetOperationType.Creation,
                            AssetSetting = setting
                        };
                        // Committed before its ledger link so AssetTransaction_GLTrans can
                        // reference it.
                        new AssetTransactionDAO().SaveOrUpdateCommit(newAssetTrans);
                       
                        // The acquisition amount is reused below: its sign steers ConvertAmount,
                        // and ProcessCessions scales it by the disposal rate.
                        decimal acq_amnt = DbConverter.ToDecimal(row_asset["AMOUNTACQ"]);
                        // Invoice supplier, journal, document number and acquisition date lead
                        // GetTransaction to an existing accounting line when one matches, or to a
                        // new zero-amount line; the amount itself is stored on this link.
                        AssetTransaction_GLTrans assetGLTrans = new AssetTransaction_GLTrans
                        {
                            AssetTransaction = newAssetTrans,
                            GLTrans = GetTransaction(book_year, bookPeriod, row_asset["INVSUP"], row_asset["INVDBK"],
                                                    row_asset["INVDOC"], row_asset["DATEACQ"], row_asset["DATEACQ"],
                                                    row_asset["AMOUNTACQ"], setting, null,
                                                    AssetOperationType.Creation, this._defaultCurrency),
                            Amount = acq_amnt
                        };
                        new AssetTransaction_GLTransDAO().SaveOrUpdateCommit(assetGLTrans);

                        // The currency of the creation line becomes the currency of all later
                        // ledger lines made for this asset.
                        Currency acq_Currency = assetGLTrans.GLTrans.Currency;

                        // When the matched ledger line carries an account code that differs from
                        // the setting's fixed-asset account, the setting takes the ledger's
                        // account and is saved again.
                        if (assetGLTrans.GLTrans.GLAccount != null
                            && !string.IsNullOrEmpty(assetGLTrans.GLTrans.GLAccount.Code))
                        {
                            if (setting.FixedAssetAccount == null
                                || setting.FixedAssetAccount.Code != assetGLTrans.GLTrans.GLAccount.Code)
                            {
                                setting.FixedAssetAccount = assetGLTrans.GLTrans.GLAccount;
                                new AssetSettingDAO().SaveOrUpdateCommit(setting);
                            }
                        }

                        // Filled while the [ast] rows are walked and saved once after them, so it
                        // records the transactions found in period 0.
                        Asset_AssetTransaction assetTran = new Asset_AssetTransaction()
                        {
                            Asset = asset,
                            AcquisitionTransaction = newAssetTrans
                        };

                        // Import AssetTransaction
                        query = "SELECT * FROM [ast] WHERE [REF] = @p0 ORDER BY [Date]";
                        // The [ast] rows for this asset, ordered by date, are read on the same
                        // open connection.
                        DataTable dtTrans = new DataTable();
                        using (SqlCommand cmd = new SqlCommand(query, conn_w))
                        {
                            cmd.Parameters.AddWithValue("p0", assetCode);
                            using (SqlDataReader zalrinex_reader = cmd.ExecuteReader())
                            {
                                dtTrans.Load(zalrinex_reader);
                            }
                        }

                        // Without [ast] rows the asset is not saved again, but its
                        // Asset_AssetTransaction link still is.
                        if (!dtTrans.Rows.IsNullOrEmpty())
                        {
                            // Cession rows are collected here and posted as groups by
                            // ProcessCessions once every other row is done.
                            List<DataRow> saleRows = new List<DataRow>();
                            // Cession rows are held back only when this account exists; otherwise
                            // they go through the same handling as every other row.
                            GLAccount transferAcc = BmGLAccount.GetAccount("A06");

                            // A row whose journal, book year, period or journal creation cannot be
                            // resolved is logged with its index and skipped.
                            for (int count = 0; count < dtTrans.Rows.Count; count++)
                            {
                                DataRow tran_row = dtTrans.Rows[count];

                                string jounalCode = DbConverter.ToString(tran_row["DBKCODE"]).Trim();
                                if (string.IsNullOrEmpty(jounalCode))
                                {
                                    log.ErrorFormat("Journal Code of transaction is empty, iterator number {0}", count);
                                    continue;
                                }

                                int byNumber = this.GetBookYearNumber(tran_row["BOOKYEAR"]);
                                // Book year 0 maps to the first book year; any other number, -1
                                // included, is looked up directly.
                                BookYear by = byNumber == 0 ? byDAO.GetFirst() : byDAO.Get(byNumber);
                                if (by == null)
                                {
                                    log.ErrorFormat("Book year transaction not detected, iterator number {0}", count);
                                    continue;
                                }

                                // A period of 99 is replaced by the highest period number of the
                                // book year.
                                int bpNumber = this.GetBookPeriodNumber(tran_row["PERIOD"], byNumber);
                                // The period is searched by number inside the resolved book year's
                                // Id.
                                BookPeriod bp = new BookPeriodDAO().Get(bpNumber, by.Id);
                                if (bp == null)
                                {
                                    log.ErrorFormat("Book period transaction not detected, iterator number {0}", count);
                                    continue;
                                }
                                Journal journal = this.GetOrCreateJournal(jounalCode, JournalType.Other, by);

                                if (journal == null)
                                {
                                    log.ErrorFormat("Could not create Journal for Code {0}, Type {1}, iterator number {2}", jounalCode, JournalType.Other, count);
                                    continue;
                                }

                                // DBKTYPE decides the operation; an OLDTOTAL journal with SubType
                                // 1 and type 0 yields Creation.
                                AssetOperationType otype = GetAssetOperationType(tran_row["DBKTYPE"], journal);
                                // correct missing B09 for cession lines
                                if (transferAcc != null && otype == AssetOperationType.CAssetC)
                                {
                                    saleRows.Add(tran_row);
                                    // The asset is marked sold only when the cession is the last
                                    // [ast] row; the |= keeps an earlier true.
                                    asset.IsSold |= (count == dtTrans.Rows.Count - 1);
                                    continue;
                                }
                                // The setting is chosen for this row's period and may be null when
                                // no range contains it.
                                AssetTransaction tran = new AssetTransaction
                                {
                                    AssetSetting = this.GetAssetSettings(assetBookYearList, bp),
                                    Asset = asset,
                                    OperationType = otype,
                                    DepreciationNoOfPeriod = DbConverter.ToInt32(tran_row["NUMPER"]),
                                    CommentBooking = DbConverter.ToString(tran_row["COMMENT"]).Trim()
                                };
                                new AssetTransactionDAO().SaveOrUpdateCommit(tran);
                                // Raw source amount; the default path passes it through
                                // ConvertAmount before storing it.
                                decimal invPurAmnt = DbConverter.ToDecimal(tran_row["AMOUNT"]);
                                // Each special handler runs only for its own operation type,
                                // because && stops before the call otherwise; a handler that
                                // returns false, because inputs are missing or no header is found,
                                // lets the row fall through to the default posting below.
                                if (!(tran.OperationType == AssetOperationType.DepExceptional && this.ProcessExceptionalDepreciation(tran, tran_row, by, bp, journal.Id, acq_amnt)))
                                {
                                    if (!(tran.OperationType == AssetOperationType.CAmorLin && this.ProcessDepreciationRecovering(tran, setting, tran_row, bp, journal, acq_amnt, acq_Currency)))
                                    {
                                        if (!(tran.OperationType == AssetOperationType.Revaluation && this.ProcessRevaluationSurplus(tran, setting, tran_row, bp, journal, acq_amnt, acq_Currency)))
                                        {
                                            // Default posting: the sign of Amount follows
                                            // ConvertAmount, so most types are stored as negative.
                                            AssetTransaction_GLTrans assetTran_GLTrans = new AssetTransaction_GLTrans
                                            {
                                                AssetTransaction = tran,
                                                Amount = ConvertAmount(tran.OperationType, acq_amnt, invPurAmnt)
                                            };
                                            // No supplier and no book date are passed, so a newly
                                            // created header dates from the period start; the line
                                            // is matched and posted against the creation setting
                                            // and its depreciation account, not the setting chosen
                                            // for the row's period.
                                            assetTran_GLTrans.GLTrans = GetTransaction(by, bp, string.Empty, jounalCode, tran_row["DOCNUMBER"],
                                                                  DateTime.MinValue, tran_row["DATE"],
                                                                  assetTran_GLTrans.Amount, setting, setting.DepreciationAccount,
                                                                  tran.OperationType, acq_Currency);
                                            new AssetTransaction_GLTransDAO().SaveOrUpdateCommit(assetTran_GLTrans);
                                            decimal counterPartAmount;
                                            GLTrans acc_trans;
                                            AssetTransaction_GLTrans trans_acctrans;

                                            // Create counter part transaction for not archived bookperiod
                                            if (!bp.Archived)
                                            {
                                                // The counterpart is sought only in periods that are
                                                // not archived, with the opposite sign: an amount of
                                                // -250 looks for +250.
                                                counterPartAmount = assetTran_GLTrans.Amount * -1;

                                                // Finds an existing line on the setting's allocation
                                                // account, in the same header, whose comment is the
                                                // asset code and whose amount matches; nothing is
                                                // created when none matches.
                                                acc_trans = this.GetCounterPartTransaction(assetTran_GLTrans.GLTrans.Header, setting, counterPartAmount, asset.Code);
                                                if (acc_trans != null)
                                                {
                                                    trans_acctrans = new AssetTransaction_GLTrans();
                                                    trans_acctrans.AssetTransaction = tran;
                                                    trans_acctrans.Amount = counterPartAmount;
                                                    trans_acctrans.GLTrans = acc_trans;
                                                    new AssetTransaction_GLTransDAO().SaveOrUpdateCommit(trans_acctrans);
                                                }
                                            }

                                            // Rows in period 0 are recorded on the
                                            // Asset_AssetTransaction link; a later row of the same
                                            // type in period 0 replaces an earlier one.
                                            switch (tran.OperationType)
                                            {
                                                case AssetOperationType.Acquisition:
                                                    if (bp.Number == 0)
                                                    {
                                                        assetTran.DepreciationOnAcquisitionTransaction = tran;
                                                    }
                                                    break;
                                                case AssetOperationType.Revaluation:
                                                    if (bp.Number == 0)
                                                    {
                                                        assetTran.RevaluationSurplusTransaction = tran;
                                                    }
                                                    break;
                                                case AssetOperationType.CVaramor:
                                                    if (bp.Number == 0)
                                                    {
                                                        assetTran.DepreciationOnRevaluationSurplusTransaction = tran;
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }

                                            // Rows come ordered by date, so after the loop this
                                            // holds the date of the last Acquisition row
                                            // processed.
                                            if (tran.OperationType == AssetOperationType.Acquisition)
                                            {
                                                asset.LastDepreciationDate = DbConverter.ToDateTime(tran_row["DATE"]);
                                            }
                                        }
                                    }
                                }
                            }
                            // correct missing B09 for cession lines
                            ProcessCessions(dtTrans.Rows, saleRows, transferAcc,
                                                asset, assetBookYearList, 
                                                acq_Currency, acq_amnt);
                            // Saved again so IsSold and LastDepreciationDate set during the loop
                            // are persisted.
                            assetDAO.SaveOrUpdateCommit(asset);
                        }
                        new Asset_AssetTransactionDAO().SaveOrUpdateCommit(assetTran);
                    }
                }

                // Runs after every asset is imported, so the sums read by the transfer postings
                // include all saved links.
                if (!assetTransfer.IsNullOrEmpty())
                {
                    this.ProcessTransferTransactions(assetTransfer);
                }

                // Close connection
            }
        }

        /// <summary>
        /// Sets the sign of a source amount. Acquisition with both amounts negative turns positive:
        /// acquisition -100 and amount -50 give 50. Revaluation and CAmorLin keep the value as
        /// given. Every other case becomes minus its absolute value: 30 and -30 both give -30.
        /// </summary>
        private decimal ConvertAmount(AssetOperationType otype, decimal acqAmount, decimal amount)
        {
            if (otype == AssetOperationType.Acquisition
                    && acqAmount < 0
                    && amount < 0)
            {
                return amount = amount * -1;
            }

            if (otype == AssetOperationType.Revaluation
                    || otype == AssetOperationType.CAmorLin)
            {
                return amount;
            }

            return Math.Abs(DbConverter.ToDecimal(amount)) * -1;
        }

        /// <summary>
        /// 99 stands for the book year's last period and is replaced by the highest period number
        /// found for that year; other values pass through.
        /// </summary>
        private int GetBookPeriodNumber(object objBookPeriod, int byNumber)
        {
            int bpNumber = DbConverter.ToInt32(objBookPeriod);
            if (bpNumber == 99)
            {
                return new BookPeriodDAO().GetMaxNumber(byNumber);
            }
            return bpNumber;
        }

        /// <summary>
        /// Empty input and "z", in any case, give -1; any other text goes to
        /// DALUtility.ConvertBookyear. Callers treat 0 as the first book year or a lookup by date,
        /// and -1 as no end year.
        /// </summary>
        private int GetBookYearNumber(object objBookYear)
        {
            string bkYear = objBookYear == null ? string.Empty : DbConverter.ToString(objBookYear).Trim();
            if (string.IsNullOrEmpty(bkYear) || bkYear.Trim().ToLower() == "z")
            {
                return -1;
            }

            return DALUtility.ConvertBookyear(bkYear);
        }
        
        /// <summary>
        /// Finds or creates the ledger line an asset posting links to. With a numeric document
        /// number and a journal code, it looks for a header and a line already in the accounting
        /// data and reuses a line whose amount and account fit; otherwise it adds a zero-amount
        /// line. Without them it uses a shared OLDTOTAL or ODAMO header. Returns null when the
        /// document path has no book year.
        /// </summary>
        private GLTrans GetTransaction(BookYear by, BookPeriod bp, object invSupp, object invJrnal, object invDocNr,
                                       object invDate, object valDate, object invPurAmnt, AssetSetting settings,
                                       GLAccount acc, AssetOperationType AOT, Currency currency, string comment = "")
        {
            GLTrans tran = null;

            string accSupp = DbConverter.ToString(invSupp).Trim();
            string jrnCmbn = DbConverter.ToString(invJrnal).Trim();
            DateTime bookDate = DbConverter.ToDateTime(invDate);
            DateTime valueDate = DbConverter.ToDateTime(valDate);
            decimal preciselyAmnt = DbConverter.ToDecimal(invPurAmnt);
            string docNumber = DbConverter.ToString(invDocNr).Trim();

            // IsNumeric must accept the text, since it is converted to a long document number for
            // the queries below.
            if (!string.IsNullOrEmpty(docNumber) && docNumber.IsNumeric() && !string.IsNullOrEmpty(jrnCmbn))
            {
                long inClStr = DbConverter.ToInt64(docNumber);
                // First header with this document number in the given period whose journal has
                // this code.
                GLTransHeader header = new GLTransHeaderDAO()
                                                   .CreateCriteria()
                                                   .CreateAlias("J", typeof(Journal), Journal.Names.Id, GLTransHeader.Names.Journal_Id)
                                                   .Add(Condition.Eq(GLTransHeader.Names.DocNumber, inClStr))
                                                   .Add(Condition.Eq(GLTransHeader.Names.BookPeriod_Id, bp.Id))
                                                   .Add(Condition.Eq("J." + Journal.Names.Code, jrnCmbn))
                                                   .SetFirstResult(0)
                                                   .SetMaxResults(1)
                                                   .UniqueResult<GLTransHeader>();

                // Only an exact book-date match switches period, year and journal code to the
                // header's; a header with another date is still kept and searched below.
                if (header != null && header.BookDate == bookDate)
                {
                    bp = header.BookPeriod;
                    by = bp.BookYear;
                    // Keep old journal code for existing transaction in zalrinex
                    if (header.Journal != null)
                    {
                        jrnCmbn = header.Journal.Code;
                    }
                }

                if (by != null)
                {
                    // Rows with a supplier get an Income journal, others an Other journal, with
                    // the same code.
                    Journal jrn = string.IsNullOrEmpty(accSupp)
                                    ? this.GetOrCreateJournal(jrnCmbn, JournalType.Other, by)
                                    : this.GetOrCreateJournal(jrnCmbn, JournalType.Income, by);

                    // Second search: a line whose header has this document number in any period,
                    // narrowed by supplier code and journal when those are known.
                    ICriteria criteria = new GLTransDAO().CreateCriteria()
                                    .CreateAlias("header", typeof(GLTransHeader), GLTransHeader.Names.Id, GLTrans.Names.GLTransHeader_Id)
                                    .Add(Condition.Eq("header." + GLTransHeader.Names.DocNumber, inClStr));
                    if (!string.IsNullOrEmpty(accSupp))
                    {
                        criteria.CreateAlias("supplier", typeof(Supplier), BaseSupplier.Names.Id, GLTrans.Names.Supplier_Id);
                        criteria.Add(Condition.Eq("supplier."+BaseSupplier.Names.Code, accSupp));
                    }
                    if (jrn != null)
                    {
                        criteria.Add(Condition.Eq("header." + GLTransHeader.Names.Journal_Id, jrn.Id));
                    }

                    GLTrans pureTran = criteria.SetFirstResult(0)
                                        .SetMaxResults(1)
                                        .UniqueResult<GLTrans>();

                    if (pureTran != null)
                    {
                        // When the first search found no header, the header of the line found here
                        // is scanned instead.
                        if (header == null)
                        {
                            header = pureTran.Header;
                        }

                        // 30/7/2013: add assert that transaction found has aligned information to aim to reduce creating new transaction missing an amount (during compta integ)
                        // Warning: this may cause lines to go missing!
                        if (!header.GLTransactions.IsNullOrEmpty())
                        {
                            for (int jj = 0; jj < header.GLTransactions.Count; jj++)
                            {
                                GLTrans pureTranj = header.GLTransactions[jj];
                                // A line is reused only when its amount equals the source amount
                                // exactly and HasAccount confirms its account for this operation
                                // type; the first such line wins.
                                if (pureTranj != null
                                    && pureTranj.Amount == preciselyAmnt
                                    && this.HasAccount(pureTranj, settings, AOT, comment))
                                {
                                    tran = pureTranj;
                                    // The supplier is reloaded by code, so an empty supplier code
                                    // gives whatever LoadByCode returns for it.
                                    tran.Supplier = new SupplierDAO().LoadByCode(accSupp);
                                    
                                    // journal code keeping
                                    // info - check if integrated Obdalin tran (has journal 'OLDTOTAL') and remove LineOrder
                                    if (jrnCmbn == "OLDTOTAL")
                                    {
                                        // Lines of the integrated OLDTOTAL journal keep line order
                                        // 0.
                                        tran.LineOrder = 0;
                                    }
                                    else if (AOT == AssetOperationType.Acquisition)
                                    {
                                        // An acquisition line is placed after the existing lines:
                                        // with 3 lines in the header it gets order 4.
                                        tran.LineOrder = header.GLTransactions.IsNullOrEmpty()
                                                ? 1
                                                : header.GLTransactions.Count + 1; // keep AMOUNT in Acquisition starting at 1
                                    }
                                    else if (AOT != AssetOperationType.Creation)
                                    {
                                        // try to match WBA line order if integrated (based on date and amount)
                                        if (header.GLTransactions.IsNullOrEmpty())
                                        {
                                            tran.LineOrder = START_LINE_ORDER;
                                        }
                                        else
                                        {
                                            // Moves to the next block of 1000 above the current
                                            // maximum: a maximum of 2003 gives 3003 - 3 + 1000 =
                                            // 3000, and a maximum of exactly 1000 gives 2000.
                                            int? maxLineOrder = header.GLTransactions.Max(r => r.LineOrder);
                                            int? subv = maxLineOrder % START_LINE_ORDER;
                                            int? att1Lg = maxLineOrder - subv;
                                            maxLineOrder = att1Lg + START_LINE_ORDER;
                                            tran.LineOrder = maxLineOrder;
                                        }
                                    }

                                    // The reused line is saved with its new supplier and line
                                    // order before the loop stops.
                                    new GLTransDAO().SaveOrUpdateCommit(tran);
                                    break;
                                }
                            }
                        }
                    }

                    // No line matched: a new zero-amount line is made, on the found header or on a
                    // new one; the amount lives only on the AssetTransaction_GLTrans that links to
                    // it.
                    if (tran == null)
                    {
                        if (header == null) {

                            // quick fix of the issue but probably cause data error (bookDate = bp.Begin)
                            // Use CreateNewTransaction which return the right gltransheader - but BE CARFUL the counterpart of this transaction must be created

                            header = new GLTransHeader
                            {
                                Journal = jrn,
                                BookDate = bookDate == DateTime.MinValue ? bp.Begin : bookDate,
                                BookPeriod = bp,
                                DocNumber = inClStr
                            };
                            // The new header takes the period start as its book date when no date
                            // was passed.
                            new GLTransHeaderDAO().SaveOrUpdateCommit(header);
                        }
                        // acc becomes the line's main account, with no contra account.
                        tran = this.CreateNewGLTransaction(header, bp, valueDate, acc, null, new SupplierDAO().LoadByCode(accSupp),
                                        jrnCmbn, AOT, currency);
                        // create new transaction if necessary
                        new GLTransDAO().SaveOrUpdateCommit(tran);
                    }
                }
            }
            else
            {
                // One shared header per journal: OLDTOTAL for Creation, ODAMO for every other
                // type.
                GLTransHeader header = this.GetOrCreateHeader(by, bp, AOT);
                jrnCmbn = header.Journal.Code;
                // A zero-amount line with the same period and value date is reused, so repeated
                // postings on one date share a line.
                if (!header.GLTransactions.IsNullOrEmpty())
                {
                    for (int j = 0; j < header.GLTransactions.Count; j++)
                    {
                        GLTrans pureTran = header.GLTransactions[j];
                        if (pureTran != null
                            && pureTran.BookPeriod_Id == bp.Id
                            && pureTran.ValueDate == valueDate
                            && pureTran.Amount == 0)
                        {
                            tran = pureTran;
                            tran.Supplier = new SupplierDAO().LoadByCode(accSupp);
                            break;
                        }
                    }
                }

                if (tran == null)
                {
                    tran = this.CreateNewGLTransaction(header, bp, valueDate, acc, null, new SupplierDAO().LoadByCode(accSupp),
                                    jrnCmbn, AOT, currency);
                    new GLTransDAO().SaveOrUpdateCommit(tran);
                }
            }

            // Null only when the document path ran with a null book year.
            return tran;
        }

        /// <summary>
        /// Looks up, without ever creating, the line in the same header that books the counterpart
        /// on the setting's allocation account with the given comment and exact amount. A found
        /// line gets the next line order after the header's existing lines and is saved. Missing
        /// setting, allocation account or header gives null.
        /// </summary>
        private GLTrans GetCounterPartTransaction(GLTransHeader header, AssetSetting settings, decimal amount, string comment)
        {
            if (settings == null || settings.DepreciationAllocationAccount == null || header == null)
            {
                return null;
            }

            GLTrans glTrans = new GLTransDAO().CreateCriteria()
                                .CreateAlias("glAccount", typeof(GLAccount), BaseGLAccount.Names.Id, GLTrans.Names.GLAccount_Id)
                                .Add(Condition.Eq(GLTrans.Names.GLTransHeader_Id, header.Id))
                                .Add(Condition.Eq("glAccount."+ BaseGLAccount.Names.Code, settings.DepreciationAllocationAccount.Code))
                                .Add(Condition.Eq(GLTrans.Names.CommentBooking, comment))
                                .Add(Condition.Eq(GLTrans.Names.Amount, amount))
                                .SetFirstResult(0)
                                .SetMaxResults(1)
                                .UniqueResult<GLTrans>();
            
            // counterpart transaction can't be created because 
            // do not know which account was changed (amount moved from old to new account)
            if (glTrans != null)
            {
                // With 4 lines in the header the found line gets order 5.
                glTrans.LineOrder = header.GLTransactions.IsNullOrEmpty() ? 1 : header.GLTransactions.Count + 1;
                new GLTransDAO().SaveOrUpdateCommit(glTrans);
            }

            return glTrans;
        }

        /// <summary>
        /// Builds an unsaved line with amount 0; callers save it and carry the real amount on
        /// AssetTransaction_GLTrans. The line order depends on the journal and operation type.
        /// </summary>
        private GLTrans CreateNewGLTransaction(GLTransHeader header, BookPeriod bp, DateTime valueDate, GLAccount transferAcc,
                                            GLAccount contraAcc, Supplier supplier, string journalCode, AssetOperationType AOT, Currency currency)
        {
            GLTrans tran = new GLTrans
            {
                Header = header,
                BookPeriod = bp,
                ValueDate = valueDate,
                Amount = 0.0m,
                GLAccount = transferAcc,
                GLAccount2 = contraAcc,
                Supplier = supplier,
                Currency = currency                
            };

            // OLDTOTAL lines always get order 0, whatever the operation type.
            if (journalCode == "OLDTOTAL")
            {
                tran.LineOrder = 0;
            }
            else if (AOT == AssetOperationType.Creation)
            {
                // Creation lines take the current line count, so an empty header gives 0 and a
                // header with two lines gives 2.
                tran.LineOrder = header.GLTransactions.Count;
            }
            else if (AOT == AssetOperationType.Acquisition)
            {
                // Acquisition lines follow the existing ones: 3 lines give order 4, an empty
                // header gives 1.
                tran.LineOrder = header.GLTransactions.IsNullOrEmpty()
                                ? 1
                                : header.GLTransactions.Count + 1; // keep AMOUNT in Acquisition starting at 1
            }
            else
            {
                // try to match WBA line order if integrated (based on date and amount)
                if (header.GLTransactions.IsNullOrEmpty())
                {
                    // Other types start at 1000 in an empty header.
                    tran.LineOrder = START_LINE_ORDER;
                }
                else
                {
                    // Otherwise the next block of 1000 above the maximum: orders 1, 2 and 1005
                    // give 1005 - 5 + 1000 = 2000.
                    int? maxLineOrder = header.GLTransactions.Max(r => r.LineOrder);
                    int? subv = (maxLineOrder % START_LINE_ORDER);
                    int? att1Lg = maxLineOrder - subv;
                    maxLineOrder = att1Lg + START_LINE_ORDER;
                    tran.LineOrder = maxLineOrder;
                }
            }

            return tran;
        }

        /// <summary>
        /// Tells GetTransaction whether an existing line belongs to this posting. Acquisition
        /// matches on the setting's depreciation account code, plus the booking comment when one is
        /// given; Creation matches on the fixed-asset account code. Any other type, a missing
        /// setting or a line without an account code never matches, so GetTransaction then creates
        /// a new line.
        /// </summary>
        private bool HasAccount(GLTrans glTrans, AssetSetting assetSetting, AssetOperationType AOT, string comment)
        {
            if (glTrans == null || assetSetting == null)
            {
                return false;
            }

            string accCode = glTrans.GLAccount != null ? glTrans.GLAccount.Code : string.Empty;
            if (string.IsNullOrWhiteSpace(accCode))
            {
                return false;
            }

            if (AOT == AssetOperationType.Acquisition)
            {
                if (!String.IsNullOrEmpty(comment))
                {
                    return assetSetting.DepreciationAccount != null
                        && assetSetting.DepreciationAccount.Code == accCode
                        && glTrans.CommentBooking == comment;
                }
                else
                    return assetSetting.DepreciationAccount != null
                && assetSetting.DepreciationAccount.Code == accCode;
            }
            if (AOT == AssetOperationType.Creation)
            {
                return assetSetting.FixedAssetAccount != null
                    && assetSetting.FixedAssetAccount.Code == accCode;
            }

            return false;
        }

        /// <summary>
        /// Returns the category with this trimmed code, or a new one carrying only the code; a new
        /// category is not saved here, only attached to the asset. Null or blank input gives no
        /// category.
        /// </summary>
        private AssetCategory GetOrCreateAssetCategory(object objValue)
        {
            if (objValue == null)
            {
                return null;
            }

            string assetCatCode = DbConverter.ToString(objValue).Trim();
            if (string.IsNullOrWhiteSpace(assetCatCode))
            {
                return null;
            }

            AssetCategoryDAO dao = new AssetCategoryDAO();
            AssetCategory cat = dao.LoadByCode(assetCatCode);
            if (cat == null)
            {
                cat = new AssetCategory() { Code = assetCatCode };
            }

            return cat;
        }

        /// <summary>
        /// Returns the first header of the OLDTOTAL journal for Creation, or of ODAMO otherwise, in
        /// the given book year, whatever its period; when none exists it creates one in the given
        /// period with document number 1 dated at the period start. Null book year or journal gives
        /// null.
        /// </summary>
        private GLTransHeader GetOrCreateHeader(BookYear bookYear, BookPeriod bookPeriod, AssetOperationType AOT)
        {
            if (bookYear == null)
            {
                return null;
            }

            // Journals are per book year, so each year ends up with at most these two shared
            // headers.
            string jrnCmbn = AOT == AssetOperationType.Creation ? "OLDTOTAL" : "ODAMO";
            Journal jrn = this.GetOrCreateJournal(jrnCmbn, JournalType.Other, bookYear);
            if (jrn == null)
            {
                return null;
            }

            GLTransHeader header = new GLTransHeaderDAO().CreateCriteria()
                                        .Add(Condition.Eq(GLTransHeader.Names.Journal_Id, jrn.Id))
                                        .SetFirstResult(0)
                                        .SetMaxResults(1)
                                        .UniqueResult<GLTransHeader>();

            if (header == null)
            {
                header = new GLTransHeader()
                {
                    Journal = jrn,
                    BookPeriod = bookPeriod,
                    DocNumber = 1,
                    BookDate = bookPeriod.Begin
                };
                new GLTransHeaderDAO().SaveOrUpdateCommit(header);
            }

            return header;
        }

        /// <summary>
        /// Finds the journal with this code and type in the book year, creating and committing it
        /// when absent. Blank code or null year gives null.
        /// </summary>
        private Journal GetOrCreateJournal(string journalCode, JournalType type, BookYear bookYear)
        {
            if (bookYear == null || string.IsNullOrWhiteSpace(journalCode))
            {
                return null;
            }

            Journal jrn = null;
            // filter with subType attribute for new type OLDTOTAL
            if (journalCode == "OLDTOTAL")
            {
                jrn = new JournalDAO().Get(bookYear.Id, journalCode, (short)type, 1);
            } else
                jrn = new JournalDAO().Get(bookYear.Id, journalCode, (short)type, null);

            // A new journal uses the code as its name; OLDTOTAL and REOPEN get SubType 1 so later
            // lookups and GetAssetOperationType recognise them.
            if (jrn == null)
            {
                jrn = new Journal()
                {
                    Code = journalCode,
                    Name = journalCode,
                    Type = type,
                    BookYear_Id = bookYear.Id
                };
                if (journalCode == "OLDTOTAL" || journalCode == "REOPEN")
                {
                    jrn.SubType = 1;
                }
                    new JournalDAO().SaveOrUpdateCommit(jrn);
            }

            return jrn;
        }

        /// <summary>
        /// Returns the account with this code linked to the book year, reading only Id and Code.
        /// When none is linked, it takes any account with the code, or creates and commits one
        /// named after the code, and links it to the year, so a second call for the same year finds
        /// the link. Blank code gives null.
        /// </summary>
        private GLAccount GetGLAccount(Guid bookYearId, object objValue)
        {
            string glAccountCode = DbConverter.ToString(objValue).Trim();

            if (string.IsNullOrEmpty(glAccountCode))
            {
                return null;
            }

            GLAccountDAO dao = new GLAccountDAO();
            GLAccount glAccount = dao.CreateCriteria()
                                    .CreateAlias("by", typeof(GLAccount_BookYear), GLAccount_BookYear.Names.GLAccount_Id, BaseGLAccount.Names.Id)
                                    .Add(Condition.Eq("by." + GLAccount_BookYear.Names.BookYear_Id, bookYearId))
                                    .Add(Condition.Eq(BaseGLAccount.Names.Code, glAccountCode))
                                    .SetProjection(
                                            Projections.Property(BaseGLAccount.Names.Id),
                                            Projections.Property(BaseGLAccount.Names.Code)
                                       )
                                    .SetResultTransformer<GLAccount>()
                                    .SetFirstResult(0)
                                    .SetMaxResults(1)
                                    .UniqueResult<GLAccount>();
            if (glAccount == null)
            {
                // An empty Guid from this lookup means no account with the code exists at all.
                Guid id = dao.CreateCriteria()
                             .Add(Condition.Eq(BaseGLAccount.Names.Code, glAccountCode))
                             .SetProjection(Projections.Property(BaseGLAccount.Names.Id))
                             .SetFirstResult(0)
                             .SetMaxResults(1)
                             .UniqueResult<Guid>();
                if (id == Guid.Empty)
                {
                    glAccount = new GLAccount()
                    {
                        Code = glAccountCode,
                        Name = glAccountCode,
                    };
                    dao.SaveOrUpdateCommit(glAccount);

                    id = glAccount.Id;
                }
                else
                {
                    // Only the Id and Code are set on this instance; Name stays unset.
                    glAccount = new GLAccount { Id = id, Code = glAccountCode };
                }

                // The link is saved in both branches, whether the account was just created or
                // already existed.
                new GLAccount_BookYearDAO().SaveOrUpdateCommit(
                                new GLAccount_BookYear()
                                {
                                    BookYear_Id = bookYearId,
                                    GLAccount_Id = id
                                });
            }

            return glAccount;
        }

        /// <summary>
        /// Maps DBKTYPE: 1 Revaluation, 2 DepExceptional, 3 CVaramor, 4 CAssetC, 5 CAmorLin, 6
        /// Transfer.
        /// </summary>
        private AssetOperationType GetAssetOperationType(object objValue, Journal journal)
        {
            int fossResult = DbConverter.ToInt32(objValue);
            if (fossResult == 1)
            {
                return AssetOperationType.Revaluation;
            }
            if (fossResult == 2)
            {
                return AssetOperationType.DepExceptional;
            }
            if (fossResult == 3)
            {
                return AssetOperationType.CVaramor;
            }
            if (fossResult == 4)
            {
                return AssetOperationType.CAssetC;
            }
            if (fossResult == 5)
            {
                return AssetOperationType.CAmorLin;
            }
            if (fossResult == 6)
            {
                return AssetOperationType.Transfer;
            }
            // Type 0 is Creation only in the OLDTOTAL journal of type Other with SubType 1; in any
            // other journal it falls to Acquisition.
            if (fossResult == 0 && journal.Type == JournalType.Other && journal.SubType == 1 && journal.Code == "OLDTOTAL")
            {
                return AssetOperationType.Creation;
            }

            // Every other value, including 0 outside that journal, gives Acquisition.
            return AssetOperationType.Acquisition;
        }

        /// <summary>
        /// Maps the asf METHOD value: 0 Linear, 1 ReducingBalance, 2 RemainingBalanceToDepreciate;
        /// null or any other number gives Subject.
        /// </summary>
        private AssetDepreciationMethod GetAssetDepreciationMethod(object objValue)
        {
            if (objValue == null)
            {
                return AssetDepreciationMethod.Subject;
            }

            switch (DbConverter.ToInt32(objValue))
            {
                case 0:
                    return AssetDepreciationMethod.Linear;
                case 1:
                    return AssetDepreciationMethod.ReducingBalance;
                case 2:
                    return AssetDepreciationMethod.RemainingBalanceToDepreciate;
                default:
                    return AssetDepreciationMethod.Subject;
            }
        }

        /// <summary>
        /// Maps FREQUENCY: 1 BiAnnual, 2 Trimester; 0, blank and any other value give Annual.
        /// </summary>
        private AssetDepreciationFrequency GetAssetDepreciationFrequency(object objValue)
        {
            int wbFreq = DbConverter.ToInt32(objValue);
            if (wbFreq == 1) { return AssetDepreciationFrequency.BiAnnual; }
            if (wbFreq == 2) { return AssetDepreciationFrequency.Trimester; }
            return AssetDepreciationFrequency.Annual;
        }

        /// <summary>
        /// process ENTIRE list of asset-trans and extracts cessions and AMO from compta to avoid losing amortization tran
        /// that don't have cession corresponding on same book period and book year
        /// </summary>
        private void ProcessCessions(DataRowCollection allRows, List<DataRow> cessionRow, GLAccount transferAcc,
                                    Asset asset, List<AssetBookYear> assetBookYears, Currency acq_currency, decimal acq_amount)
        {
            // Group by period & bookyear
            if (cessionRow.IsNullOrEmpty() || assetBookYears.IsNullOrEmpty())
            {
                // With no cession rows or no settings there is nothing to post.
                return;
            }

            // Cession rows are grouped by their PERIOD and BOOKYEAR text; Field<string> requires
            // both columns to be string-typed.
            var query = cessionRow.GroupBy(c => new { PERIOD = c.Field<string>("PERIOD"), BOOKYEAR = c.Field<string>("BOOKYEAR") });

            if (query != null && query.Count() > 0)
            {
                // The four result accounts are read once, before the groups; a missing one makes
                // ProcessCessionTransaction skip the pair that needs it.
                GLAccount acc_A02 = BmGLAccount.GetAccount("A02"); // asset reducing sale
                GLAccount acc_A03 = BmGLAccount.GetAccount("A03"); // asset applieds to goods outside sale
                GLAccount acc_A04 = BmGLAccount.GetAccount("A04"); // decr. revaluation surplus sale
                GLAccount acc_A05 = BmGLAccount.GetAccount("A05"); // decr. revaluation surplus out 215/217 or 227/237

                foreach (var groups in query)
                {
                    // Each group becomes one CAssetC transaction posted in one header, with up to
                    // four balanced pairs of ledger lines.
                    if (groups != null && groups.Count() > 0)
                    {
                        DataRow firstRow = groups.ElementAt(0);
                        if (firstRow == null)
                        {
                            return;
                        }

                        // The first row with a positive RATE gives the disposal rate, sale amount,
                        // period count and comment; a group without one is skipped.
                        DataRow rateRow = groups.FirstOrDefault(r => DbConverter.ToDecimal(r["RATE"]) > 0);
                        if (rateRow == null)
                        {
                            continue;
                        }
                        decimal disposalRate = DbConverter.ToDecimal(rateRow["RATE"]);
                        // Only the first character of BOOKYEAR is kept; SumAmount compares book
                        // years by this character.
                        char booKYear = DbConverter.ToChar(firstRow["BOOKYEAR"]);
                        int byNumber = this.GetBookYearNumber(firstRow["BOOKYEAR"]);
                        // Book year 0 maps to the first book year, as in ImportAsset.
                        BookYear by = byNumber == 0 ? new BookYearDAO().GetFirst() : new BookYearDAO().Get(byNumber);
                        int bpNumber = this.GetBookPeriodNumber(firstRow["PERIOD"], byNumber);
                        BookPeriod bp = new BookPeriodDAO().Get(bpNumber, by.Id);
                        DateTime valueDate = DbConverter.ToDateTime(firstRow["DATE"]);
                        // A missing setting ends the processing of this and all remaining groups.
                        AssetSetting setting = GetAssetSettings(assetBookYears, bp);
                        if (setting == null)
                        {
                            return;
                        }

                        // Create AssetTransaction
                        string jrnCmbn = DbConverter.ToString(firstRow["DBKCODE"]).Trim();
                        // The journal comes from the first row's DBKCODE, created in the book year
                        // when absent.
                        Journal jrn = this.GetOrCreateJournal(jrnCmbn, JournalType.Other, by);
                        AssetTransaction assetTrans = new AssetTransaction
                        {
                            AssetSetting = setting,
                            Asset = asset,
                            OperationType = AssetOperationType.CAssetC,
                            DepreciationNoOfPeriod = DbConverter.ToInt32(rateRow["NUMPER"]),
                            CommentBooking = DbConverter.ToString(rateRow["COMMENT"]).Trim()
                        };
                        new AssetTransactionDAO().SaveOrUpdateCommit(assetTrans);

                        // Create counter part for group
                        long docNumber = DbConverter.ToInt64(firstRow["DOCNUMBER"]);
                        // The header is found or created by period, journal and the first row's
                        // document number.
                        GLTransHeader header = this.GetOrCreateGLTransHeader(bp, jrn, docNumber);

                        // Sum amount and create/update glTrans
                        decimal cumAmt = this.SumAmount(allRows, booKYear, DbConverter.GetInt64(firstRow["DOCNUMBER"]),
                                                 DbConverter.GetInt32(firstRow["PERIOD"]), disposalRate, true);
                        // First pair: depreciation earlier in the same year and before this
                        // document, scaled by the rate, from the depreciation account against the
                        // allocation account.
                        if (cumAmt != 0)
                        {
                            this.ProcessCessionTransaction(assetTrans, header, setting.DepreciationAccount, setting.DepreciationAllocationAccount,
                                                            bp, valueDate, cumAmt, acq_currency);
                        }
                        decimal cumAmt2 = this.SumAmount(allRows, booKYear, DbConverter.GetInt64(firstRow["DOCNUMBER"]),
                                                 DbConverter.GetInt32(firstRow["PERIOD"]), disposalRate, false);
                        // Second pair: depreciation of earlier book years, scaled by the rate,
                        // from the depreciation account against the fixed-asset account.
                        if (cumAmt2 != 0)
                        {
                            this.ProcessCessionTransaction(assetTrans, header, setting.DepreciationAccount, setting.FixedAssetAccount,
                                                            bp, valueDate, cumAmt2, acq_currency);
                        }
                        // Third pair: the sale amount from the row with the rate, from transferAcc
                        // against the fixed-asset account.
                        decimal sale_amount = DbConverter.ToDecimal(rateRow["AMOUNT"]);
                        if (sale_amount != 0)
                        {
                            this.ProcessCessionTransaction(assetTrans, header, transferAcc, setting.FixedAssetAccount,
                                                            bp, valueDate, sale_amount, acq_currency);
                        }
                        // Disposed net value: acquisition times rate minus the scaled earlier-year
                        // depreciation. With acquisition 10000, rate 50 and cumAmt2 2000 this
                        // gives 5000 - 2000 = 3000.
                        decimal amo_diff = System.Decimal.Round(acq_amount * (disposalRate / 100), _defaultDecimalNumber, MidpointRounding.AwayFromZero) - cumAmt2;
                        // Sale amount minus disposed net value: a sale of 3500 gives 500 and takes
                        // the positive branch, a sale of 2500 gives -500 and the negative one.
                        decimal amount_diff = sale_amount - amo_diff;
                        if (amount_diff != 0)
                        {
                            if (amount_diff < 0)
                            {
                                GLAccount acc_A03_t = acc_A03;
                                // A fixed-asset account code starting with "21" swaps A03 for A05
                                // here, and A02 for A04 in the positive branch.
                                if (setting.FixedAssetAccount != null && setting.FixedAssetAccount.Code.StartsWith("21"))
                                {
                                    acc_A03_t = acc_A05;
                                }
                                this.ProcessCessionTransaction(assetTrans, header, setting.FixedAssetAccount, acc_A03_t,
                                                               bp, valueDate, amount_diff, acq_currency);
                            } else
                            {
                                GLAccount acc_A02_t = acc_A02;
                                if (setting.FixedAssetAccount != null && setting.FixedAssetAccount.Code.StartsWith("21"))
                                {
                                    acc_A02_t = acc_A04;
                                }
                                this.ProcessCessionTransaction(assetTrans, header, setting.FixedAssetAccount, acc_A02_t,
                                                               bp, valueDate, amount_diff, acq_currency);
                            }
                        }
                        // The rate is stored as the asset's disposal percent with the date of the
                        // row that carried it.
                        BmParamGroup.SaveAssetDisposalPercent(asset, disposalRate, DbConverter.ToDateTime(rateRow["DATE"]));
                    }
                }
            }
        }

        /// <summary>
        /// Posts a balanced pair in one header: a line on transferAcc with contraAcc as second
        /// account, linked at +amount, and a line on contraAcc with transferAcc, linked at -amount.
        /// An existing line with the same account and exact amount is reused; otherwise a new
        /// zero-amount line is made. Any null argument posts nothing. These saves use SaveOrUpdate
        /// without commit.
        /// </summary>
        private void ProcessCessionTransaction(AssetTransaction assetTran, GLTransHeader header, GLAccount transferAcc,
                                               GLAccount contraAcc, BookPeriod period, DateTime valueDate, decimal amount,
                                               Currency acq_Currency)
        {
            if (header == null || assetTran == null || transferAcc == null || contraAcc == null)
            {
                return;
            }

            // Only lines already in the header's collection are searched; the new lines built here
            // start at amount 0.
            GLTrans glTrans = !header.GLTransactions.IsNullOrEmpty()
                                ? header.GLTransactions.Where(gl => gl != null && gl.Amount == amount && gl.GLAccount_Id == transferAcc.Id).FirstOrDefault()
                                : null;
            if (glTrans == null)
            {
                glTrans = this.CreateNewGLTransaction(header, period, valueDate, transferAcc, contraAcc, null,
                                                        header.Journal.Code, assetTran.OperationType, acq_Currency);
            }
            else
            {
                glTrans.GLAccount2 = contraAcc;
            }
            // A reused line gets the contra account set before saving; a new one already has it.
            new GLTransDAO().SaveOrUpdate(glTrans);

            AssetTransaction_GLTrans assetTrans_GlTrans = new AssetTransaction_GLTrans();
            assetTrans_GlTrans.AssetTransaction = assetTran;
            assetTrans_GlTrans.Amount = amount;
            assetTrans_GlTrans.GLTrans = glTrans;
            new AssetTransaction_GLTransDAO().SaveOrUpdate(assetTrans_GlTrans);

            // Reverse debit-credit account and amount
            GLTrans contraGlTrans = !header.GLTransactions.IsNullOrEmpty()
                                    ? header.GLTransactions.Where(gl => gl != null && gl.Amount == -amount && gl.GLAccount_Id == contraAcc.Id).FirstOrDefault()
                                    : null;
            // The contra line is sought at -amount on the contra account, so a pair booked earlier
            // in the source data is matched from both sides.
            if (contraGlTrans == null)
            {
                contraGlTrans = this.CreateNewGLTransaction(header, period, valueDate, contraAcc, transferAcc, null,
                                                            header.Journal.Code, assetTran.OperationType, acq_Currency);
            }
            else
                contraGlTrans.GLAccount2 = transferAcc;
            new GLTransDAO().SaveOrUpdate(contraGlTrans);

            // The second link carries the negated amount, so the two links of one pair add up to
            // zero.
            AssetTransaction_GLTrans assetTrans_contraGlTrans = new AssetTransaction_GLTrans();
            assetTrans_contraGlTrans.AssetTransaction = assetTran;
            assetTrans_contraGlTrans.Amount = -amount;
            assetTrans_contraGlTrans.GLTrans = contraGlTrans;
            new AssetTransaction_GLTransDAO().SaveOrUpdate(assetTrans_contraGlTrans);   
        }   

        /// <summary>
        /// Sums AMOUNT over all of the asset's non-cession rows and scales the sum by the disposal
        /// rate. With equal true it takes rows of the same book-year character, a period not after
        /// the given one and a smaller document number; with equal false, rows whose book-year
        /// character sorts before the given one. Type 5 rows are subtracted, all others added.
        /// </summary>
        private decimal SumAmount(DataRowCollection collection, char year, long docNumber, int period, decimal disposalRate, bool equal = true)
        {
            decimal cumAmt;
            cumAmt = default(decimal);

            for (int i = 0; i < collection.Count; i++)
            {
                if (equal == true)
                {
                    // Example: year 'B', period 3, document 105 takes 'B' rows from periods 1 to 3
                    // with document numbers up to 104.
                    if (DbConverter.GetInt32(collection[i]["DBKTYPE"]) != 4 // Exclude CESSIONS
                        && DbConverter.ToChar(collection[i]["BOOKYEAR"]) == year
                        && DbConverter.ToInt32(collection[i]["PERIOD"]) <= period
                        && DbConverter.ToInt64(collection[i]["DOCNUMBER"]) < docNumber)
                    {
                        // Type 5 amounts lower the total: rows of 1000 and a type 5 row of 200 sum
                        // to 800.
                        if (DbConverter.GetInt32(collection[i]["DBKTYPE"]) == 5) // CAMOR = decr AMO
                            cumAmt -= DbConverter.ToDecimal(collection[i]["AMOUNT"]);
                        else
                            cumAmt += DbConverter.ToDecimal(collection[i]["AMOUNT"]);
                    }
                }
                else
                {
                    // Book years are compared as single characters, so 'A' counts as earlier than
                    // 'B'.
                    if (DbConverter.GetInt32(collection[i]["DBKTYPE"]) != 4
                        && DbConverter.ToChar(collection[i]["BOOKYEAR"]) < year)
                    {
                        if (DbConverter.GetInt32(collection[i]["DBKTYPE"]) == 5) // CAMOR = decr AMO
                            cumAmt -= DbConverter.ToDecimal(collection[i]["AMOUNT"]);
                        else
                            cumAmt += DbConverter.ToDecimal(collection[i]["AMOUNT"]);
                    }
                }

            }

            // Rounded away from zero to the folder's decimals: a sum of 1234.5 at rate 40 gives
            // 493.8, which is 493.80 with two decimals and 494 with none.
            cumAmt = System.Decimal.Round(cumAmt * (disposalRate / 100), _defaultDecimalNumber, MidpointRounding.AwayFromZero);

            return cumAmt;
        }

        /// <summary>
        /// Creates and commits one AssetSetting per asf row with the asset's code, reading on its
        /// own connection, and appends each with its year and period range to assetBookYears. The
        /// start period comes from the start year, or from the depreciation date when that year is
        /// 0; the end is the last period of the end year, or open when the end year is -1. Accounts
        /// are resolved in the start year.
        /// </summary>
        private void ImportAssetSetting(Asset asset, ref List<AssetBookYear> assetBookYears)
        {
            if (asset == null)
            {
                return;
            }

            using (SqlConnection conn_w = new SqlConnection(this._tempConnection))
            {
                conn_w.Open();

                // The same code can appear on several asf rows; each row gives one setting, in the
                // order the query returns them.
                string query = "SELECT * FROM [asf] WHERE [NUMBER] = @p0 ORDER BY [NUMBER]";
                SqlCommand cmd = new SqlCommand(query, conn_w);
                cmd.Parameters.AddWithValue("p0", asset.Code);

                SqlDataReader zalrinex_reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                DataTable dataTable = new DataTable();
                dataTable.Load(zalrinex_reader);

                if (dataTable.Rows.IsNullOrEmpty())
                {
                    log.Error("Could not load data from Zalrinex table asf");
                    return;
                }

                // Copy current setting to new setting
                foreach (DataRow data in dataTable.Rows)
                {
                    int byBegin = GetBookYearNumber(data["BKYMODBEG"]);
                    int byEnd = GetBookYearNumber(data["BKYMODEND"]);
                    // A start year of 0 uses the year containing the depreciation start date; any
                    // year not found falls back to the first book year.
                    BookYear bookYear = byBegin == 0 ? new BookYearDAO().Get(asset.DepreciationStartDate) : new BookYearDAO().Get(byBegin);
                    if (bookYear == null)
                    {
                        bookYear = new BookYearDAO().GetFirst();
                    }
                    BookPeriod bookPeriod = byBegin == 0 ? new BookPeriodDAO().Get(asset.DepreciationStartDate) : bookYear.BookPeriods[0];
                    if (bookPeriod == null)
                    {
                            bookPeriod = bookYear.BookPeriods[0];
                    }
                    // Any end year of 0 or more is looked up, while -1 leaves the range open; a
                    // year with no periods also gives no end period.
                    BookYear endBy = byEnd >= 0 ? new BookYearDAO().Get(byEnd) : null;
                    BookPeriod endBp = endBy != null && !endBy.BookPeriods.IsNullOrEmpty()
                                        ? endBy.BookPeriods[endBy.BookPeriods.Count - 1]
                                        : null;

                    // All four accounts are resolved in the start book year and linked to it by
                    // GetGLAccount when needed.
                    AssetSetting setting = new AssetSetting()
                    {
                        Asset = asset,
                        BookPeriodStart = bookPeriod,
                        BookPeriodEnd = endBp,
                        FixedAssetAccount = GetGLAccount(bookYear.Id, data["ACCIMO"]),
                        DepreciationAccount = GetGLAccount(bookYear.Id, data["ACCAMO"]),
                        RevaluationAccount = GetGLAccount(bookYear.Id, data["ACCASSET"]),
                        DepreciationAllocationAccount = GetGLAccount(bookYear.Id, data["ACCDOT"]),
                        DepreciationMethod = this.GetAssetDepreciationMethod(data["METHOD"]),
                        DepreciationRate = DbConverter.ToDecimal(data["RATE"])
                    };
                    new AssetSettingDAO().SaveOrUpdateCommit(setting);

                    if (assetBookYears != null)
                    {
                        // A period without a number is stored as -1, like a missing period.
                        int bpBegin = bookPeriod == null ? -1 : bookPeriod.Number ?? -1;
                        int bpEnd = endBp == null ? -1 : endBp.Number ?? -1;
                        assetBookYears.Add(new AssetBookYear() { AssetSetting = setting, BeginYear = byBegin, BeginPeriod = bpBegin, EndYear = byEnd, EndPeriod = bpEnd });
                    }
                }

                // Close connection
            }
        }

        /// <summary>
        /// Picks the setting whose range contains the period's book year and period number. Empty
        /// list gives null; one entry, a null period or a year without a number gives the first
        /// setting. Otherwise the list is scanned in order and the first match wins. With A from
        /// year 1 period 1 to year 2 period 12 and B open from year 3 period 1, year 2 period 5
        /// gives A and year 4 period 2 gives B.
        /// </summary>
        private AssetSetting GetAssetSettings(List<AssetBookYear> assetBookYear, BookPeriod period)
        {
            if (assetBookYear.IsNullOrEmpty())
            {
                return null;
            }

            // With a single setting there is no choice to make, so no book year is loaded.
            if (assetBookYear.Count == 1 || period == null)
            {
                return assetBookYear[0].AssetSetting;
            }

            int by = new BookYearDAO().Load(period.BookYear_Id).Number ?? -1;
            if (by == -1)
            {
                return assetBookYear[0].AssetSetting;
            }

            for (int i = 0; i < assetBookYear.Count; i++)
            {
                if (assetBookYear[i] != null)
                {
                    // An open-ended entry matches every period from its start onward, so it also
                    // catches periods that a later entry in the list would cover.
                    if (assetBookYear[i].EndYear == -1)
                    {
                        if (by > assetBookYear[i].BeginYear
                            || (by == assetBookYear[i].BeginYear && period.Number >= assetBookYear[i].BeginPeriod))
                        {
                            return assetBookYear[i].AssetSetting;
                        }
                        continue;
                    }

                    // A closed range needs the period on or after its start and on or before its
                    // end, with periods compared only within the boundary years.
                    if (by > assetBookYear[i].BeginYear
                        || (by == assetBookYear[i].BeginYear && period.Number >= assetBookYear[i].BeginPeriod))
                    {
                        if (by < assetBookYear[i].EndYear
                            || (by == assetBookYear[i].EndYear && period.Number <= assetBookYear[i].EndPeriod))
                        {
                            return assetBookYear[i].AssetSetting;
                        }
                    }
                }
            }

            // Null when no range covers the period; the caller stores the transaction without a
            // setting.
            return null;
        }

        /// <summary>
        /// True when any of the fixed-asset, depreciation, revaluation or allocation account codes
        /// differ, a missing account counting as an empty code; false when either setting is null.
        /// string.Compare is case-sensitive and follows the current culture.
        /// </summary>
        private bool CompareAssetSettingsToTransfer(AssetSetting oldSetting, AssetSetting newSetting)
        {
            if (oldSetting != null && newSetting != null)
            {
                // Asset account
                string oldAcc = oldSetting.FixedAssetAccount != null ? oldSetting.FixedAssetAccount.Code : "";
                string newAcc = newSetting.FixedAssetAccount != null ? newSetting.FixedAssetAccount.Code : "";
                if (string.Compare(oldAcc, newAcc) != 0)
                {
                    return true;
                }

                // Depreciation account
                oldAcc = oldSetting.DepreciationAccount != null ? oldSetting.DepreciationAccount.Code : "";
                newAcc = newSetting.DepreciationAccount != null ? newSetting.DepreciationAccount.Code : "";
                if (string.Compare(oldAcc, newAcc) != 0)
                {
                    return true;
                }

                // Revaluation account
                oldAcc = oldSetting.RevaluationAccount != null ? oldSetting.RevaluationAccount.Code : "";
                newAcc = newSetting.RevaluationAccount != null ? newSetting.RevaluationAccount.Code : "";
                if (string.Compare(oldAcc, newAcc) != 0)
                {
                    return true;
                }

                // Depreciation allocation account
                oldAcc = oldSetting.DepreciationAllocationAccount != null ? oldSetting.DepreciationAllocationAccount.Code : "";
                newAcc = newSetting.DepreciationAllocationAccount != null ? newSetting.DepreciationAllocationAccount.Code : "";
                if (string.Compare(oldAcc, newAcc) != 0)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Asset transfer transactions
        /// <summary>
        /// Runs the per-asset transfer processing for every collected asset; an empty or null list
        /// does nothing.
        /// </summary>
        private void ProcessTransferTransactions(List<Asset> lstAssetTransfer)
        {
            if (lstAssetTransfer.IsNullOrEmpty())
            {
                return;
            }

            foreach (Asset asset in lstAssetTransfer)
            {
                this.ProcessTransferTransactions(asset);
            }
        }

        /// <summary>
        /// Compares each setting with the one before it in AssetSettings and posts transfers for
        /// every pair whose accounts differ. The acquisition currency is read once and used for
        /// every posting of the asset. A null setting is skipped as the newer side only.
        /// </summary>
        private void ProcessTransferTransactions(Asset asset)
        {
            if (asset == null)
            {
                return;
            }

            // Don't need this case
            if (asset.AssetSettings.IsNullOrEmpty())
            {
                return;
            }

            Currency acq_Currency = this.GetAcquisitionCurrency(asset.Id);

            for (int i = 1; i < asset.AssetSettings.Count; i++)
            {
                if (asset.AssetSettings[i] != null)
                {
                    this.ProcessTransferTransactions(asset, asset.AssetSettings[i - 1], asset.AssetSettings[i], acq_Currency);
                }
            }
        }

        /// <summary>
        /// Posts one Transfer transaction under the new setting, in an ODAMO header of the new
        /// setting's start period. For each account kind whose old and new codes are both present
        /// and differ, it sums what the old account carried in earlier book years and moves it:
        /// +amount on the new account and -amount on the old one. A change to or from a missing
        /// account creates the transaction but no lines.
        /// </summary>
        private void ProcessTransferTransactions(Asset asset, AssetSetting oldAssetSetting, AssetSetting newAssetSetting, Currency acq_Currency)
        {
            if (asset == null || !CompareAssetSettingsToTransfer(oldAssetSetting, newAssetSetting))
            {
                return;
            }

            BookPeriod acq_bookPeriod = newAssetSetting.BookPeriodStart as BookPeriod;

            AssetTransaction assetTran = new AssetTransaction()
            {
                Asset = asset,
                OperationType = AssetOperationType.Transfer,
                AssetSetting = newAssetSetting
            };
            new AssetTransactionDAO().SaveOrUpdateCommit(assetTran);

            Journal jrn = this.GetOrCreateJournal("ODAMO", JournalType.Other, acq_bookPeriod.BookYear);
            // The document number is built from the start period, so transfers in the same period
            // share one header.
            long docNum = AutoGenerateDocNumber(acq_bookPeriod);
            // Earlier book years are those numbered below the start year; a year without a number
            // gives 0.
            int acq_byNumber = acq_bookPeriod.BookYear != null && acq_bookPeriod.BookYear.Number.HasValue
                                ? acq_bookPeriod.BookYear.Number.Value : 0;
            GLTransHeader header = GetOrCreateGLTransHeader(acq_bookPeriod, jrn, docNum);

            decimal amount = 0.0m;
            // Shared across all pairs of this transfer, so successive lines get orders 1000, 2000,
            // 3000 and so on.
            int line_order = 0;

            if (oldAssetSetting.FixedAssetAccount != null && newAssetSetting.FixedAssetAccount != null
                && oldAssetSetting.FixedAssetAccount.Code != newAssetSetting.FixedAssetAccount.Code)
            {
                // The fixed-asset balance is the sum of the Creation links on the old account in
                // earlier years.
                amount = this.CalculatedAmountBySettingAccount(asset.Id, oldAssetSetting.FixedAssetAccount.Code,
                                                AssetOperationType.Creation, acq_byNumber);
                if (amount != 0)
                {
                    this.ProcessTransferTransactionByAccount(assetTran, header, jrn.Code,
                                                            newAssetSetting.FixedAssetAccount, oldAssetSetting.FixedAssetAccount,
                                                            acq_bookPeriod, amount, acq_Currency, ref line_order);
                    // AT1 = -AT2 transfer
                    this.ProcessTransferTransactionByAccount(assetTran, header, jrn.Code,
                                                            oldAssetSetting.FixedAssetAccount, newAssetSetting.FixedAssetAccount,
                                                            acq_bookPeriod, amount*-1, acq_Currency, ref line_order);
                }
            }

            if (oldAssetSetting.RevaluationAccount != null && newAssetSetting.RevaluationAccount != null &&
                oldAssetSetting.RevaluationAccount.Code != newAssetSetting.RevaluationAccount.Code)
            {
                // The revaluation balance sums the Revaluation links on the old revaluation
                // account.
                amount = CalculatedAmountBySettingAccount(asset.Id, oldAssetSetting.RevaluationAccount.Code,
                                                    AssetOperationType.Revaluation, acq_byNumber);
                if (amount != 0)
                {
                    this.ProcessTransferTransactionByAccount(assetTran, header, jrn.Code,
                                                                newAssetSetting.RevaluationAccount, oldAssetSetting.RevaluationAccount,
                                                                acq_bookPeriod, amount, acq_Currency, ref line_order);
                    // AT1 = -AT2 transfer
                    this.ProcessTransferTransactionByAccount(assetTran, header, jrn.Code,
                                                                oldAssetSetting.RevaluationAccount, newAssetSetting.RevaluationAccount,
                                                                acq_bookPeriod, amount * -1, acq_Currency, ref line_order);
                }
            }

            if (oldAssetSetting.DepreciationAccount != null && newAssetSetting.DepreciationAccount != null
                && oldAssetSetting.DepreciationAccount.Code != newAssetSetting.DepreciationAccount.Code)
            {
                // The depreciation and allocation balances both sum Acquisition links, each on its
                // own old account.
                amount = CalculatedAmountBySettingAccount(asset.Id, oldAssetSetting.DepreciationAccount.Code,
                                                        AssetOperationType.Acquisition, acq_byNumber);
                if (amount != 0)
                {
                    this.ProcessTransferTransactionByAccount(assetTran, header, jrn.Code, 
                                                        newAssetSetting.DepreciationAccount, oldAssetSetting.DepreciationAccount,
                                                        acq_bookPeriod, amount, acq_Currency, ref line_order);
                    // AT1 = -AT2 transfer
                    this.ProcessTransferTransactionByAccount(assetTran, header, jrn.Code,
                                                        oldAssetSetting.DepreciationAccount, newAssetSetting.DepreciationAccount, 
                                                        acq_bookPeriod, amount * -1, acq_Currency, ref line_order);
                }
            }

            if (oldAssetSetting.DepreciationAllocationAccount != null && newAssetSetting.DepreciationAllocationAccount != null
                && oldAssetSetting.DepreciationAllocationAccount.Code != newAssetSetting.DepreciationAllocationAccount.Code)
            {
                amount = CalculatedAmountBySettingAccount(asset.Id, oldAssetSetting.DepreciationAllocationAccount.Code,
                                                            AssetOperationType.Acquisition, acq_byNumber);
                if (amount != 0)
                {
                    this.ProcessTransferTransactionByAccount(assetTran, header, jrn.Code,
                                                        newAssetSetting.DepreciationAllocationAccount, oldAssetSetting.DepreciationAllocationAccount,
                                                        acq_bookPeriod, amount, acq_Currency, ref line_order);
                    this.ProcessTransferTransactionByAccount(assetTran, header, jrn.Code,
                                                        oldAssetSetting.DepreciationAllocationAccount, newAssetSetting.DepreciationAllocationAccount,
                                                        acq_bookPeriod, amount * -1, acq_Currency, ref line_order);
                }
            }
        }

        /// <summary>
        /// Adds 1000 to the shared line order, creates a line dated at the period start on
        /// mainAccount with contraAccount as second account, overrides its computed order with the
        /// shared one, commits it and links it to the transfer at the given amount.
        /// </summary>
        private void ProcessTransferTransactionByAccount(AssetTransaction assetTrans, GLTransHeader header, string journalCode, GLAccount mainAccount,
                                                        GLAccount contraAccount, BookPeriod bp, decimal amount, Currency acq_Currency, ref int lineOrder)
        {
            lineOrder = lineOrder + START_LINE_ORDER;

            GLTrans transfer_trans = this.CreateNewGLTransaction(header, bp, bp.Begin, mainAccount, contraAccount, null, journalCode,
                                                                AssetOperationType.Transfer, acq_Currency);

            transfer_trans.LineOrder = lineOrder;
            new GLTransDAO().SaveOrUpdateCommit(transfer_trans);

            AssetTransaction_GLTrans assetTransfer = new AssetTransaction_GLTrans()
            {
                AssetTransaction = assetTrans,
                Amount = amount,
                GLTrans = transfer_trans
            };
            new AssetTransaction_GLTransDAO().SaveOrUpdateCommit(assetTransfer);
        }

        /// <summary>
        /// Sums the amounts of this asset's AssetTransaction_GLTrans links of one operation type
        /// whose ledger line sits in a book year numbered below bookYearNr and either uses the
        /// given account code or has no account. The left join lets lines without an account count.
        /// </summary>
        private decimal CalculatedAmountBySettingAccount(Guid assetID, string accountCode, AssetOperationType operationType, int bookYearNr)
        {
            decimal result = new AssetTransaction_GLTransDAO().CreateCriteria()
                                    .CreateAlias("assetTrans", typeof(AssetTransaction), AssetTransaction.Names.Id, AssetTransaction_GLTrans.Names.AssetTransaction_Id)
                                    .CreateAlias("glTrans", typeof(GLTrans), GLTrans.Names.Id, AssetTransaction_GLTrans.Names.GLTrans_Id)
                                    .CreateAlias("glTrans", "period", typeof(BookPeriod), Period.Names.Id, GLTrans.Names.BookPeriod_Id)
                                    .CreateAlias("period", "year", typeof(BookYear), Period.Names.Id, Period.Names.BookYear_Id)
                                    .CreateAlias(JoinType.LeftOuterJoin, "glTrans", "glAccount", typeof(GLAccount), BaseGLAccount.Names.Id, GLTrans.Names.GLAccount_Id)
                                    .Add(Condition.Eq("assetTrans." + AssetTransaction.Names.Asset_Id, assetID))
                                    .Add(Condition.Eq("assetTrans." + AssetTransaction.Names.OperationType, operationType))
                                    .Add(Condition.Or(
                                            Condition.Eq("glAccount." + BaseGLAccount.Names.Code, accountCode),
                                            Condition.IsNull("glAccount." + BaseGLAccount.Names.Code))
                                    )
                                    .Add(Condition.Lt("year." + Period.Names.Number, bookYearNr))
                                    .SetProjection(
                                        Projections.Sum(AssetTransaction_GLTrans.Names.Amount)
                                    )
                                    .UniqueResult<decimal>();

            return result;
        }

        /// <summary>
        /// Follows the asset's Asset_AssetTransaction record to the ledger lines linked to its
        /// acquisition transaction and loads the currency of the first one.
        /// </summary>
        private Currency GetAcquisitionCurrency(Guid assetId)
        {
            Guid currencyId = new Asset_AssetTransactionDAO()
                                    .CreateCriteria()
                                    .CreateAlias("assetTrans_GLTrans", typeof(AssetTransaction_GLTrans), AssetTransaction_GLTrans.Names.AssetTransaction_Id, Asset_AssetTransaction.Names.AssetTransaction_Id)
                                    .CreateAlias("assetTrans_GLTrans", "glTrans", typeof(GLTrans), GLTrans.Names.Id, AssetTransaction_GLTrans.Names.GLTrans_Id)
                                    .Add(Condition.Eq(Asset_AssetTransaction.Names.Asset_Id, assetId))
                                    .SetProjection(
                                        Projections.Property("glTrans." + GLTrans.Names.Currency_Id)
                                    )
                                    .SetFirstResult(0)
                                    .SetMaxResults(1)
                                    .UniqueResult<Guid>();

            return new CurrencyDAO().Load(currencyId);
        }

        /// <summary>
        /// Concatenates the period's related year, its number as two digits and "0001": related
        /// year 2021 with period 3 gives 2021030001. A null period gives 0 and a missing number
        /// counts as 0.
        /// </summary>
        private long AutoGenerateDocNumber(BookPeriod period)
        {
            if (period == null)
            {
                return 0;
            }
            int pNum = period.Number ?? 0;
            return Convert.ToInt64(period.RelatedYear.ToString() + pNum.ToString("00") + "0001");
        }

        /// <summary>
        /// Returns the header matching period, journal and document number, or creates and commits
        /// one dated at the period start. A null period or journal gives null.
        /// </summary>
        private GLTransHeader GetOrCreateGLTransHeader(BookPeriod bookPeriod, Journal journal, long docNr)
        {
            if (bookPeriod == null || journal == null)
            {
                return null;
            }

            GLTransHeader header = GetGLTransHeader(bookPeriod, journal.Id, docNr);
            if (header == null)
            {
                header = new GLTransHeader()
                {
                    Journal = journal,
                    BookPeriod = bookPeriod,
                    DocNumber = docNr,
                    BookDate = bookPeriod.Begin
                };
                new GLTransHeaderDAO().SaveOrUpdateCommit(header);
            }

            return header;
        }

        /// <summary>
        /// First header in the period for this journal and document number, or null.
        /// </summary>
        private GLTransHeader GetGLTransHeader(BookPeriod bookPeriod, Guid journalId, long docNr)
        {
            return new GLTransHeaderDAO().CreateCriteria()
                            .Add(Condition.Eq(GLTransHeader.Names.BookPeriod_Id, bookPeriod.Id))
                            .Add(Condition.Eq(GLTransHeader.Names.Journal_Id, journalId))
                            .Add(Condition.Eq(GLTransHeader.Names.DocNumber, docNr))
                            .SetFirstResult(0)
                            .SetMaxResults(1)
                            .UniqueResult<GLTransHeader>();
        }
       
        /// <summary>
        /// For a DepExceptional row, finds the header already booked under the row's document
        /// number in this period and journal and links every one of its lines to the asset
        /// transaction at the line's own amount. Lines are renumbered into successive blocks of
        /// 1000 above the header's maximum: orders 1 and 2 become 1000 and 2000. Returns false when
        /// no such header or no lines exist, so the caller posts the row by default.
        /// </summary>
        private bool ProcessExceptionalDepreciation(AssetTransaction assetTran, DataRow trans_row, 
                                                    BookYear by, BookPeriod bp, Guid journalId, decimal acq_amount)
        {
            if (assetTran == null || trans_row == null || by == null || bp == null)
            {
                return false;
            }

            long docNr = DbConverter.ToInt64(DbConverter.ToString(trans_row["DOCNUMBER"]).Trim());
            GLTransHeader header = GetGLTransHeader(bp, journalId, docNr);
            if (header != null && !header.GLTransactions.IsNullOrEmpty())
            {
                // The maximum is read once and then raised on each step, so each line gets the
                // next block.
                int? maxLineOrder = header.GLTransactions.Max(r => r.LineOrder);
                foreach (GLTrans tran in header.GLTransactions)
                {
                    int? subv = (maxLineOrder % START_LINE_ORDER);
                    int? att1Lg = maxLineOrder - subv;
                    maxLineOrder = att1Lg + START_LINE_ORDER;
                    tran.LineOrder = maxLineOrder;

                    new GLTransDAO().SaveOrUpdateCommit(tran);

                    AssetTransaction_GLTrans assetTrans_GlTrans = new AssetTransaction_GLTrans();
                    assetTrans_GlTrans.AssetTransaction = assetTran;
                    assetTrans_GlTrans.Amount = tran.Amount;
                    assetTrans_GlTrans.GLTrans = tran;
                    new AssetTransaction_GLTransDAO().SaveOrUpdateCommit(assetTrans_GlTrans); 
                }
                return true;
            }
            return false;
        }
        
        // compute AMO CAmorLin
        private bool ProcessDepreciationRecovering(AssetTransaction assetTran, AssetSetting setting, DataRow trans_row, 
                                                    BookPeriod bp, Journal journal, decimal acq_amount, Currency acq_currency)
        {
            // For a CAmorLin row, posts the unconverted amount as a pair in the header for the
            // row's document number: the setting's depreciation account against A08 at +amount,
            // and A08 against it at -amount. Existing lines with the same account and exact amount
            // are reused. Returns true whenever its inputs are present, which stops the default
            // posting and the counterpart lookup; saves are not committed here.
            if (assetTran == null || setting == null || setting.DepreciationAccount == null 
                || trans_row == null || bp == null || journal == null)
            {
                return false;
            }

            // When A08 does not exist, only the depreciation line is posted and its second account
            // stays empty.
            GLAccount acc_a08 = BmGLAccount.GetAccount("A08");

            long docNr = DbConverter.ToInt64(DbConverter.ToString(trans_row["DOCNUMBER"]).Trim());
            DateTime valueDate = DbConverter.ToDateTime(trans_row["DATE"]);
            // ConvertAmount leaves CAmorLin unchanged, so the source sign is kept.
            decimal amount = this.ConvertAmount(assetTran.OperationType, acq_amount, DbConverter.ToDecimal(trans_row["AMOUNT"]));
            // The header is created when missing, unlike ProcessExceptionalDepreciation, which
            // needs an existing one.
            GLTransHeader header = GetOrCreateGLTransHeader(bp, journal, docNr);
            GLTrans glTrans = !header.GLTransactions.IsNullOrEmpty()
                                ? header.GLTransactions.Where(gl => gl != null && gl.Amount == amount && gl.GLAccount_Id == setting.DepreciationAccount.Id).FirstOrDefault()
                                : null;
            if (glTrans == null)
            {
                glTrans = this.CreateNewGLTransaction(header, bp, valueDate, setting.DepreciationAccount, acc_a08, null,
                                                        header.Journal.Code, assetTran.OperationType, acq_currency);
            } else
            {
                glTrans.GLAccount2 = acc_a08;
            }
            new GLTransDAO().SaveOrUpdate(glTrans);

            AssetTransaction_GLTrans assetTrans_GlTrans = new AssetTransaction_GLTrans();
            assetTrans_GlTrans.AssetTransaction = assetTran;
            assetTrans_GlTrans.Amount = amount;
            assetTrans_GlTrans.GLTrans = glTrans;
            new AssetTransaction_GLTransDAO().SaveOrUpdate(assetTrans_GlTrans);
            // Reverse debit-credit account and amount
            if (acc_a08 != null)
            {
                // The contra line is matched at -amount on A08.
                GLTrans contraGlTrans = !header.GLTransactions.IsNullOrEmpty()
                                    ? header.GLTransactions.Where(gl => gl != null && gl.Amount == -amount && gl.GLAccount_Id == acc_a08.Id).FirstOrDefault()
                                    : null;
                if (contraGlTrans == null)
                {
                    contraGlTrans = this.CreateNewGLTransaction(header, bp, valueDate, acc_a08, setting.DepreciationAccount, null,
                                                                header.Journal.Code, assetTran.OperationType, acq_currency);
                } else
                {
                    contraGlTrans.GLAccount2 = setting.DepreciationAccount;
                }                
                new GLTransDAO().SaveOrUpdate(contraGlTrans);

                AssetTransaction_GLTrans contraAssetTrans_GlTrans = new AssetTransaction_GLTrans();
                contraAssetTrans_GlTrans.AssetTransaction = assetTran;
                contraAssetTrans_GlTrans.Amount = -amount;
                contraAssetTrans_GlTrans.GLTrans = contraGlTrans;
                new AssetTransaction_GLTransDAO().SaveOrUpdate(contraAssetTrans_GlTrans);  
            }
            return true;
        }

        // compute AMO BASIC revaluation surplus
        private bool ProcessRevaluationSurplus(AssetTransaction assetTran, AssetSetting setting, DataRow trans_row,
                                                    BookPeriod bp, Journal journal, decimal acq_amount, Currency acq_currency)
        {
            // For a Revaluation row, posts the same kind of pair as ProcessDepreciationRecovering,
            // with the setting's revaluation account against A01. Without a revaluation account it
            // returns false and the row takes the default posting.
            if (assetTran == null || setting == null || setting.RevaluationAccount == null
                || trans_row == null || bp == null || journal == null)
            {
                return false;
            }

            GLAccount acc_a01 = BmGLAccount.GetAccount("A01");

            long docNr = DbConverter.ToInt64(DbConverter.ToString(trans_row["DOCNUMBER"]).Trim());
            DateTime valueDate = DbConverter.ToDateTime(trans_row["DATE"]);
            // Revaluation amounts keep their source sign through ConvertAmount.
            decimal amount = this.ConvertAmount(assetTran.OperationType, acq_amount, DbConverter.ToDecimal(trans_row["AMOUNT"]));
            GLTransHeader header = GetOrCreateGLTransHeader(bp, journal, docNr);
            // A line on the revaluation account with exactly this amount is reused; otherwise a
            // new zero-amount line is made.
            GLTrans glTrans = !header.GLTransactions.IsNullOrEmpty()
                                ? header.GLTransactions.Where(gl => gl != null && gl.Amount == amount && gl.GLAccount_Id == setting.RevaluationAccount.Id).FirstOrDefault()
                                : null;
            if (glTrans == null)
            {
                glTrans = this.CreateNewGLTransaction(header, bp, valueDate, setting.RevaluationAccount, acc_a01, null,
                                                        header.Journal.Code, assetTran.OperationType, acq_currency);
            }
            else
            {
                glTrans.GLAccount2 = acc_a01;
            }
            new GLTransDAO().SaveOrUpdate(glTrans);

            AssetTransaction_GLTrans assetTrans_GlTrans = new AssetTransaction_GLTrans();
            assetTrans_GlTrans.AssetTransaction = assetTran;
            assetTrans_GlTrans.Amount = amount;
            assetTrans_GlTrans.GLTrans = glTrans;
            new AssetTransaction_GLTransDAO().SaveOrUpdate(assetTrans_GlTrans);
            // Reverse debit-credit account and amount
            if (acc_a01 != null)
            {
                GLTrans contraGlTrans = !header.GLTransactions.IsNullOrEmpty()
                                    ? header.GLTransactions.Where(gl => gl != null && gl.Amount == -amount && gl.GLAccount_Id == acc_a01.Id).FirstOrDefault()
                                    : null;
                if (contraGlTrans == null)
                {
                    contraGlTrans = this.CreateNewGLTransaction(header, bp, valueDate, acc_a01, setting.RevaluationAccount, null,
                                                                header.Journal.Code, assetTran.OperationType, acq_currency);
                }
                else
                {
                    contraGlTrans.GLAccount2 = setting.RevaluationAccount;
                }
                
                new GLTransDAO().SaveOrUpdate(contraGlTrans);

                AssetTransaction_GLTrans contraAssetTrans_GlTrans = new AssetTransaction_GLTrans();
                contraAssetTrans_GlTrans.AssetTransaction = assetTran;
                contraAssetTrans_GlTrans.Amount = -amount;
                contraAssetTrans_GlTrans.GLTrans = contraGlTrans;
                new AssetTransaction_GLTransDAO().SaveOrUpdate(contraAssetTrans_GlTrans);
            }
            // True stops the caller's default posting and counterpart lookup for this row.
            return true;
        }
        #endregion
    }
}
