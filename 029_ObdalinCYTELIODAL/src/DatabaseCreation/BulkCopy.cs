/*
 * Copies lookup tables and master data from a source folder database into the target database of
 * the current DAL session, reading the source through a temporary copy of it. Perform backs the
 * source database up to a .bak file, restores it under a unique temporary name, runs the upgrade
 * SQL when the source schema version is older, and then CopyData reads each table from the
 * temporary database and inserts its rows into the target. Each Copy method fills a dictionary
 * from source id to target id, and later methods read these dictionaries to rewrite foreign keys,
 * so the call order in CopyData matters. Rows whose Code already exists in the target are mapped
 * to the existing row and not inserted again. Every source read sits between SetBinding(true) and
 * SetBinding(false), which switch the shared session between the temporary database and its normal
 * connection.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System.Reflection;
using System.Xml.Linq;
using Obdalin.CYTELIO.DAL.Beam;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    /// <summary>
    /// Holds all the state of one copy run: the import switches and languages given to the
    /// constructor, the connection and temporary database name used by Perform, and the id maps
    /// built during CopyData. The _third_*_copied flags are only ever set to true, and the maps are
    /// read across methods, so each instance serves a single Perform call.
    /// </summary>
    public class BulkCopy
    {
        /// <summary>
        /// Passed unchanged to BmGLAccount.ResizeAccounts when GL account codes have to change
        /// length. Nothing else in this class reads it.
        /// </summary>
        public string TemplatePath = string.Empty;

        private const string _backup_script_file = "Cfg.BackupFolder.sql";
        private const string _restore_script_file = "Cfg.RestoreFolder.sql";
        
        /// <summary>
        /// Folder code given to the constructor. BackupSourceFolder loads the folder with it and
        /// derives from it the name of the database that gets backed up.
        /// </summary>
        private string _source_folder_code = string.Empty;
        private string _sql_script = string.Empty;

        /// <summary>
        /// Set by BackupSourceFolder. RunUpdateScript reads its schema version, and both
        /// AddLanguageFolder branches read its legislation country, so both depend on the backup
        /// step having run first.
        /// </summary>
        private Obdalin.CYTELIO.OM.Global.Folder _source_folder;

        /// <summary>
        /// Code length that GL account codes are converted to. Every ResizeAccount call converts a
        /// code from its own length to this value, and the CopyGLAccounts overload resizes the
        /// whole account list when the source length differs. It stays 0 unless a caller sets it
        /// before Perform.
        /// </summary>
        public int SourceAccountLength = 0;
        /// <summary>
        /// Selects the branch taken in both CopyDifferentLanguage overloads. With the default,
        /// BaseData, names and descriptions are copied unchanged.
        /// </summary>
        public CopyFolderOption CopyOption = CopyFolderOption.BaseData;
        /// <summary>
        /// Language filter for every localized-row query. _language is always part of the filter.
        /// When _languageAlt is null or empty the queries match _language alone; otherwise they
        /// return rows in either language, and CopyDifferentLanguage relabels rows to _languageAlt.
        /// </summary>
        private string _language;
        private string _languageAlt;

        /// <summary>
        /// Import switches set by the constructor. CopyData checks each one to pick the groups of
        /// tables to copy, and a selected group also copies the lookups it depends on, such as
        /// currencies or countries, when no earlier group did so.
        /// </summary>
        private bool _import_customer = false;
        private bool _import_supplier = false;
        private bool _import_zip = false;
        private bool _import_category = false;
        private bool _import_payment_term = false;
        private bool _import_journal = false;
        private bool _import_glaccount = false;
        private bool _import_specific_account = false;

        /// <summary>
        /// Connection settings of the server that holds the source folder. BackupSourceFolder fills
        /// it, and the restore, upgrade and cleanup steps reuse it. Its DatabaseName stays the root
        /// database except while RunUpdateScript runs its batch.
        /// </summary>
        private ConnectionOM _connection_source;
        /// <summary>
        /// Record which artefacts exist, so the catch block in Perform drops the temporary database
        /// or deletes the backup file only after the step that created it has completed.
        /// </summary>
        private bool _db_created = false;
        private bool _bak_created = false;
        /// <summary>
        /// Unique name of the temporary database. It is also the base name of the .bak file, so the
        /// two can be matched during cleanup.
        /// </summary>
        private string _new_db_name;
        /// <summary>
        /// Session captured when the object is constructed. CopyData attaches the temporary
        /// database to it as a shared connection, and SetBinding switches it between that
        /// connection and its normal one. When it is null, CopyData copies nothing.
        /// </summary>
        private TSession _source_session = null;
        
        /// <summary>
        /// Set as soon as CopyThirdAddresses or CopyThirdContacts starts, so the link rows are
        /// copied only once when both customers and suppliers are imported. Unlike the id maps,
        /// these flags are set even when the source table is empty.
        /// </summary>
        private bool _third_addresses_copied = false;
        private bool _third_contacts_copied = false;

        /// <summary>
        /// Maps a source row id to the id of the matching or newly inserted target row. Each map
        /// stays null until its Copy method runs and finds at least one source row. That is why
        /// CopyData tests for null before calling a dependency, and why most readers check for null
        /// and fall back to Guid.Empty for ids that are not mapped.
        /// </summary>
        private Dictionary<Guid, System.Guid> DCurrencies = null;
        private Dictionary<Guid, System.Guid> DThirdCivilities = null;
        private Dictionary<Guid, System.Guid> DLanguages = null;
        private Dictionary<Guid, System.Guid> DCountries = null;
        private Dictionary<Guid, System.Guid> DCustomerCategories = null;
        private Dictionary<Guid, System.Guid> DPaymentTerms = null;
        private Dictionary<Guid, System.Guid> DThirds = null;
        private Dictionary<Guid, System.Guid> DAddresses = null;
        private Dictionary<Guid, System.Guid> DBankAccounts = null;
        private Dictionary<Guid, System.Guid> DJournals = null;
        private Dictionary<Guid, System.Guid> DContacts = null;
        private Dictionary<Guid, System.Guid> DEmailAddresses = null;
        private Dictionary<Guid, System.Guid> DIMAddresses = null;
        private Dictionary<Guid, System.Guid> DInternetAddresses = null;
        private Dictionary<Guid, System.Guid> DPhoneNumbers = null;
        private Dictionary<Guid, System.Guid> DSupplierCategories = null;
        private Dictionary<Guid, System.Guid> DSuppliers = null;
        private Dictionary<Guid, System.Guid> DZips = null;
        private Dictionary<Guid, System.Guid> DALCategories = null;
        private Dictionary<Guid, System.Guid> DGLCategories = null;
        private Dictionary<Guid, System.Guid> DAssetCategories = null;
        private Dictionary<Guid, System.Guid> DGLAccounts = null;
        private Dictionary<Guid, System.Guid> DCentralAccountTypes = null;

        private static ILog log = LogManager.GetLogger(typeof(BackupFolder));
        
        /// <summary>
        /// Stores the arguments and captures DALEngine.CurrentContext as the session that CopyData
        /// binds and writes through. No database work happens until Perform is called.
        /// </summary>
        public BulkCopy (string source_folder, bool importCustomer, bool importSupplier, bool importZip, bool importCategory, bool importPayment, bool importJournal, bool importGLAccount, bool importSpecificAcc,
                         string language, string languageAlt) 
        {
            this._source_session = DALEngine.CurrentContext;
            this._source_folder_code = source_folder;
            this._import_customer = importCustomer;
            this._import_supplier = importSupplier;
            this._import_zip = importZip;
            this._import_category = importCategory;
            this._import_payment_term = importPayment;
            this._import_journal = importJournal;
            this._import_glaccount = importGLAccount;
            this._import_specific_account = importSpecificAcc;
            // Empty connection object. BackupSourceFolder fills in server, database and
            // authentication before anything connects through it.
            this._connection_source = new ConnectionOM();
            this._language = language;
            this._languageAlt = languageAlt;
        }

        /// <summary>
        /// Runs the copy as a fixed sequence: backup, restore into a temporary database, schema
        /// upgrade, data copy, cleanup. Each step depends on the previous one: the restore reads
        /// the .bak that the backup wrote, and RunUpdateScript and CopyData work on the database
        /// the restore created. On any exception it removes only what the flags say was created,
        /// then rethrows.
        /// </summary>
        public void Perform()
        {
            string bakfilename = string.Empty;
            try
            {
                // A fresh name is generated for each run, so runs do not share a database or a
                // backup file. The .bak path is that name plus ".bak" under
                // ConfigUtility.DocumentTemporary.
                this._new_db_name = DatabaseUtility.GenerateTempDatabaseUniqueName("bulkcopy_temp");
                bakfilename = string.Format("{0}.bak", Path.Combine(ConfigUtility.DocumentTemporary, this._new_db_name));

                BackupSourceFolder(bakfilename);
                RestoreToTempDB(bakfilename);
                RunUpdateScript();
                CopyData();
                // Cleanup after success deletes the file before dropping the database. If either
                // call throws here, the catch block repeats whatever cleanup the flags still
                // allow.
                File.Delete(bakfilename);
                DatabaseUtility.DropDatabase(this._connection_source.ConnectionString, this._new_db_name);
            }
            catch
            {
                // If dropping the database or deleting the file fails, the inner throw rethrows
                // that cleanup exception instead of the one that triggered the catch. Otherwise
                // the final throw rethrows the original exception.
                try
                {
                    if (this._db_created)
                    {
                        DatabaseUtility.DropDatabase(this._connection_source.ConnectionString, this._new_db_name);
                    }

                    if (this._bak_created)
                    {
                        File.Delete(bakfilename);
                    }
                }
                catch
                {
                    throw;
                }
                throw;
            }
        }

        #region "Database Action"

        /// <summary>
        /// Loads the source folder by code and builds the connection from the server of the
        /// folder's Root. IntegratedSec chooses between Windows and SQL authentication. The
        /// database that is backed up is named by DatabaseUtility.CreateDbName from the folder
        /// code, while Root.DBName becomes the connection's database, so the two names can differ.
        /// </summary>
        private void BackupSourceFolder (string backupTempPath) 
        {
            this._source_folder = new Global.FolderDAO().LoadByCode(this._source_folder_code);
            string sourceDB = DatabaseUtility.CreateDbName(this._source_folder_code);

            this._connection_source.ServerName = this._source_folder.Root.Server.Name;
            this._connection_source.DatabaseName = this._source_folder.Root.DBName;
            this._connection_source.AuthenticationType = this._source_folder.Root.Server.IntegratedSec ? SqlAuthenticationType.WindowsAuth : SqlAuthenticationType.SqlAuthentication;
            // User name and password are set only for SQL authentication. With Windows
            // authentication they keep their previous values.
            if (this._connection_source.AuthenticationType == SqlAuthenticationType.SqlAuthentication)
            {
                this._connection_source.UserName = this._source_folder.Root.Server.UserId;
                this._connection_source.Password = this._source_folder.Root.Server.Pwd;
            }

            DatabaseUtility.BackupDatabase(this._connection_source.ConnectionString, sourceDB, backupTempPath);
            // Set only after BackupDatabase returns, so a failed backup does not ask the catch
            // block to delete a file that was never written.
            this._bak_created = true;
        }

        /// <summary>
        /// Drops any database already using the temporary name, creates it empty, restores the
        /// backup into it, and runs FixRestoreTempDatabase with the temporary name for both name
        /// arguments. _db_created is set only after all four calls succeed.
        /// </summary>
        private void RestoreToTempDB(string backupTempPath)
        {
            // Dropping first means the restore starts from a newly created database even if a
            // database with the generated name already exists.
            DatabaseUtility.DropDatabase(this._connection_source.ConnectionString, this._new_db_name);
            DatabaseUtility.CreateDatabase(this._connection_source.ConnectionString, this._new_db_name);
            DatabaseUtility.RestoreDatabase(this._connection_source.DatabaseNeutralConnectionString, this._new_db_name, backupTempPath);
            DatabaseUtility.FixRestoreTempDatabase(this._connection_source.ConnectionString, this._new_db_name, this._new_db_name);
            this._db_created = true;
        }

        /// <summary>
        /// Compares the schema version recorded for the source folder with the runtime DAL version.
        /// Versions equal for the Database target need no work. An older source gets the upgrade
        /// SQL for its version run against the temporary database. A newer source is left as it is,
        /// since no branch handles it.
        /// </summary>
        private void RunUpdateScript()
        {
            DALVersion currentVersion = ReflectionHelper.GetDALRuntimeVersion();
            DALVersion sourceVersion = DALVersion.Parse(this._source_folder.Root.DBCurrVersion);

            if (sourceVersion.Equals(currentVersion, UpgradeTarget.Database))
            {
                return;
            }

            if (sourceVersion.CompareTo(currentVersion) < 0)
            {
                string sql = ResourceUtility.GetUpgradeResources(sourceVersion, UpgradeTarget.Database);
                string rootDbName = this._connection_source.DatabaseName;
                // The connection points at the temporary database only for the batch. The finally
                // block restores the root database name even if the script throws, so the
                // DropDatabase calls in Perform, which pass the temporary name explicitly, connect
                // with the root database as before.
                this._connection_source.DatabaseName = this._new_db_name;
                try
                {
                    DatabaseUtility.ExecuteBatchQuery(this._connection_source.ConnectionString, sql, true, string.Empty, string.Empty);
                }
                finally
                {
                    this._connection_source.DatabaseName = rootDbName;
                }
            }
        }

        /// <summary>
        /// Replaces every $(key) placeholder in text with value.ToString(), treating a null value
        /// as an empty string. A null or empty key throws ArgumentException. Example: text "USE
        /// $(db)", key "db" and value "tmp1" give "USE tmp1".
        /// </summary>
        private string SetValue(string text, string key, object value)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("Invalid key.");
            }

            string newKey = string.Format("$({0})", key);
            if (value == null)
            {
                value = string.Empty;
            }
            return text.Replace(newKey, value.ToString());
        }

        #endregion

        #region "DataBase Customer module"

        /// <summary>
        /// Copies the table groups in dependency order. Categories come first, then GL accounts or
        /// central account types, then the customer graph, where currencies, civilities, languages,
        /// countries and thirds precede customers, and addresses, bank accounts and contacts
        /// precede the link tables and contact details. Suppliers, zips, payment terms and journals
        /// follow, calling a dependency only when its map is still null.
        /// </summary>
        private void CopyData()
        {
            if (this._source_session == null)
                return;

            try
            {
                // Points the session's shared connection at the temporary database. Each
                // SetBinding(true) inside the Copy methods reads through it, and the finally block
                // turns binding off again even when a copy throws.
                this._source_session.SetSharedConnection(this._new_db_name);
                
                if (this._import_category)
                {
                    // AL, GL and asset categories are copied before anything else because
                    // CopyGLAccounts reads DGLCategories to rewrite GLCategory_Id. Customer and
                    // supplier categories are copied only when their own group is also imported.
                    this.CopyALCategories();
                    this.CopyGLCategories();
                    this.CopyAssetCategories();
                    if (this._import_customer)
                    {
                        this.CopyCustomerCategories();
                    }
                    if (this._import_supplier)
                    {
                        this.CopySupplierCategories();
                    }
                }

                if (this._import_specific_account)
                {
                    // standalone GL relations are already handled in the copyglaccounts function
                    if (this._import_glaccount)
                    {
                        // check depends on currency
                        if (this.DCurrencies == null) { this.CopyCurrencies(); }

                        // When GL accounts are imported, the whole chart is copied, with
                        // currencies copied first because CopyGLAccounts rewrites Currency_Id
                        // through DCurrencies. Without GL accounts, only the central account types
                        // are copied.
                        this.CopyGLAccounts();
                    }
                    else
                    {
                        this.CopySpecificAccountsStandAlone();
                    }
                }

                if (this._import_customer)
                {
                    // The customer group calls each dependency unconditionally. If currencies were
                    // already copied for the GL accounts, this second run finds every source code
                    // in the target, inserts nothing, and rebuilds DCurrencies from the matches,
                    // so the map resolves the same source ids to the same target ids.
                    this.CopyCurrencies();
                    this.CopyThirdCivilities();
                    this.CopyLanguages();
                    this.CopyCountries();
                    // Thirds come after civilities, languages, countries and currencies because
                    // CopyThirds rewrites those four foreign keys. CopyCustomers then needs
                    // DThirds.
                    this.CopyThirds();
                    this.CopyCustomers();

                    // Addresses, bank accounts and contacts are copied before the link tables and
                    // contact details, which reference them through DAddresses and DContacts.
                    this.CopyAddresses();
                    this.CopyBankAccounts();
                    this.CopyContacts();

                    // The flags keep the supplier block from copying the third/address and
                    // third/contact links a second time after the customer block has copied them.
                    if (!this._third_addresses_copied) { this.CopyThirdAddresses(); }
                    if (!this._third_contacts_copied) { this.CopyThirdContacts(); }

                    this.CopyEmailAddresses();
                    this.CopyIMAddresses();
                    this.CopyInternetAddresses();
                    this.CopyPhoneNumbers();
                }

                if (this._import_supplier)
                {
                    // The supplier block fills only maps that are still null. A Copy method leaves
                    // its map null when its source table is empty, so such a method can be called
                    // again here and simply returns again.
                    if (this.DThirdCivilities == null) { this.CopyThirdCivilities(); }
                    if (this.DLanguages == null) { this.CopyLanguages(); }
                    if (this.DCountries == null) { this.CopyCountries(); }
                    if (this.DThirds == null) { this.CopyThirds(); }
                    this.CopySuppliers();

                    if (this.DAddresses == null) { this.CopyAddresses(); }
                    if (this.DBankAccounts == null) { this.CopyBankAccounts(); }
                    if (this.DContacts == null) { this.CopyContacts(); }

                    if (!this._third_addresses_copied) { this.CopyThirdAddresses(); }
                    if (!this._third_contacts_copied) { this.CopyThirdContacts(); }

                    if (this.DEmailAddresses == null) { this.CopyEmailAddresses(); }
                    if (this.DIMAddresses == null) { this.CopyIMAddresses(); }
                    if (this.DInternetAddresses == null) { this.CopyInternetAddresses(); }
                    if (this.DPhoneNumbers == null) { this.CopyPhoneNumbers(); }
                }

                if (this._import_zip)
                {
                    // Zips rewrite Country_Id through DCountries, so countries are copied here
                    // when neither the customer nor the supplier group did so.
                    if (this.DCountries == null) { this.CopyCountries(); }
                    this.CopyZips();
                }

                if (this._import_payment_term)
                {
                    // PayCode rows and their translations are copied only when this switch is on.
                    // CopyCustomers and CopySuppliers read DPaymentTerms only if it is already
                    // filled when they run.
                    if (this.DPaymentTerms == null) { this.CopyPaymentTerms(); }
                }

                if (this._import_journal)
                {
                    // Journals rewrite Currency_Id through DCurrencies and BankAccount_Id through
                    // DBankAccounts. Only currencies are ensured here, so bank account ids map
                    // only when the customer or supplier group copied bank accounts.
                    if (this.DCurrencies == null) { this.CopyCurrencies(); }
                    if (this.DJournals == null) { this.CopyJournals(); }
                }
            }
            finally
            {
                // Leaves the session on its normal connection however the copies ended.
                this.SetBinding(false);
            }
        }

        /// <summary>
        /// Reads all currencies from the temporary database, maps those whose Code already exists
        /// in the target to the existing id, and inserts the rest under new ids. Example: source
        /// {EUR:s1, USD:s2} and target {EUR:t1} give DCurrencies {s1→t1, s2→n}, with USD inserted
        /// under the new id n.
        /// </summary>
        private void CopyCurrencies()
        {
            this.SetBinding(true);
            // Reads the source while binding is on. The second DAO below is created after binding
            // is off, reads the target, and performs the inserts.
            IList<Obdalin.CYTELIO.OM.Currency> sourceCurrencies = new CurrencyDAO().GetAll();
            this.SetBinding(false);
            
            // An empty source returns before DCurrencies is created, so the map stays null and
            // later readers treat every currency id as unmapped.
            if (sourceCurrencies.IsNULLOrEmpty())
            {
                return;
            }

            CurrencyDAO currencyDao = new CurrencyDAO();
            IList<Obdalin.CYTELIO.OM.Currency> targetCurrencies = currencyDao.GetAll();
            this.DCurrencies = new Dictionary<Guid, Guid>();
            if (!targetCurrencies.IsNULLOrEmpty()) 
            {
                foreach (Obdalin.CYTELIO.OM.Currency iC in targetCurrencies)
                {
                    // SingleOrDefault throws InvalidOperationException if two source rows share
                    // the target's code. A matched source row is removed from the list, so the
                    // insert loop below sees only codes missing from the target.
                    Obdalin.CYTELIO.OM.Currency found = sourceCurrencies.SingleOrDefault(r => r.Code.Equals(iC.Code));
                    if (found != null)
                    {
                        DCurrencies.Add(found.Id, iC.Id);
                        sourceCurrencies.Remove(found);
                    }
                }
            }
            // All inserts of the method share one DALTransaction and are committed together. If an
            // insert throws, Commit is never reached and the using block disposes the transaction.
            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.Currency s in sourceCurrencies)
                {
                    // The source object itself is inserted: its id is replaced, its audit fields
                    // are reset and Version is set to 1. The map entry must be added before s.Id
                    // is overwritten, because the old id is its key.
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    DCurrencies.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    currencyDao.Insert(s);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Uses the same match-by-code and insert steps as CopyCurrencies, and also copies the
        /// civilities' localized rows in the chosen languages. GetThirdCivilityLocalized supplies
        /// both lists: the source rows while binding is on, the target rows after it is off.
        /// </summary>
        private void CopyThirdCivilities()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.ThirdCivility> sourceThirdCivility = new ThirdCivilityDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.ThirdCivility>();
            IList<Obdalin.CYTELIO.OM.LocData> sourceThirdCivilityLoc = this.GetThirdCivilityLocalized();
            this.SetBinding(false);
            
            if (sourceThirdCivility.IsNULLOrEmpty())
            {
                return;
            }
            
            ThirdCivilityDAO thirdCivilityDao = new ThirdCivilityDAO();
            LocDataDAO locDataDao = new LocDataDAO();
            IList<Obdalin.CYTELIO.OM.ThirdCivility> targetThirdCivility = thirdCivilityDao.GetAll();
            IList<Obdalin.CYTELIO.OM.LocData> targetThirdCivilityLoc = this.GetThirdCivilityLocalized();

            this.DThirdCivilities = new Dictionary<Guid, Guid>();
            if (!targetThirdCivility.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.ThirdCivility iC in targetThirdCivility)
                {
                    Obdalin.CYTELIO.OM.ThirdCivility found = sourceThirdCivility.SingleOrDefault(r => r.Code.Equals(iC.Code));
                    if (found != null)
                    {
                        this.DThirdCivilities.Add(found.Id, iC.Id);
                        sourceThirdCivility.Remove(found);
                    }
                }
            }
               
            // Drops the source localized rows of every civility that already has localized rows in
            // the target, so only civilities without target translations receive them. At this
            // point DThirdCivilities holds only code matches, so civilities inserted below are
            // never affected. Example: source s1 is matched to t1, and a target row with
            // Parent_Guid t1 removes every source row with Parent_Guid s1.
            if (!targetThirdCivilityLoc.IsNULLOrEmpty() && !sourceThirdCivilityLoc.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.LocData found in targetThirdCivilityLoc)
                {
                    // verify target code civ is present in sourcecurrencycode
                    if (this.DThirdCivilities.Values.Contains(found.Parent_Guid) &&
                        sourceThirdCivilityLoc.Where(r => r.Parent_Guid == DThirdCivilities.First(x => x.Value.Equals(found.Parent_Guid)).Key).Count() != 0)
                    {
                        sourceThirdCivilityLoc = sourceThirdCivilityLoc.Except<Obdalin.CYTELIO.OM.LocData>(sourceThirdCivilityLoc.Where(r => r.Parent_Guid == this.DThirdCivilities.First(x => x.Value.Equals(found.Parent_Guid)).Key)).ToList<Obdalin.CYTELIO.OM.LocData>();
                    }
                }
            }

            // Civilities are inserted before their localized rows so that their new ids are
            // already in DThirdCivilities when Parent_Guid is remapped. Everything commits
            // together.
            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.ThirdCivility s in sourceThirdCivility)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    DThirdCivilities.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    thirdCivilityDao.Insert(s);
                }
                if (!sourceThirdCivilityLoc.IsNULLOrEmpty())
                {
                    foreach (Obdalin.CYTELIO.OM.LocData d in sourceThirdCivilityLoc)
                    {
                        // Inserts only rows whose parent civility is in the map, with Parent_Guid
                        // rewritten to the target id. Rows of matched civilities that survived the
                        // filter above are attached to the existing target civility.
                        if (this.DThirdCivilities != null && this.DThirdCivilities.Keys.Contains(d.Parent_Guid))
                        {
                            d.Parent_Guid = this.DThirdCivilities[d.Parent_Guid];
                            locDataDao.Insert(d);
                        }
                    }
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Builds a LocData query joined to ThirdCivility on Parent_Guid = Id, so only localized
        /// rows that belong to civilities are returned, filtered on the language codes. Whether it
        /// reads the source or the target depends on the binding state at the time of the call.
        /// </summary>
        private IList<Obdalin.CYTELIO.OM.LocData> GetThirdCivilityLocalized()
        {
            if (string.IsNullOrEmpty(this._languageAlt))
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.ThirdCivility).Name, typeof(Obdalin.CYTELIO.OM.ThirdCivility), Obdalin.CYTELIO.OM.Civility.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language)).List<Obdalin.CYTELIO.OM.LocData>();
            }
            else
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.ThirdCivility).Name, typeof(Obdalin.CYTELIO.OM.ThirdCivility), Obdalin.CYTELIO.OM.Civility.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Or(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language), Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._languageAlt))).List<Obdalin.CYTELIO.OM.LocData>();
            }
        }

        /// <summary>
        /// Copies languages by matching Code, in the same steps as CopyCurrencies, and fills
        /// DLanguages, which CopyThirds and CopyContacts read to rewrite Language_Id. No localized
        /// rows are copied for languages.
        /// </summary>
        private void CopyLanguages()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.Language> sourceLanguages = new LanguageDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.Language>();
            this.SetBinding(false);
            
            if (sourceLanguages.IsNULLOrEmpty())
            {
                return;
            }
            
            LanguageDAO languageDao = new LanguageDAO();
            IList<Obdalin.CYTELIO.OM.Language> targetLanguages = languageDao.GetAll();
            this.DLanguages = new Dictionary<Guid, Guid>();
            if (!targetLanguages.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.Language iC in targetLanguages)
                {
                    Obdalin.CYTELIO.OM.Language found = sourceLanguages.SingleOrDefault(r => r.Code.Equals(iC.Code));
                    if (found != null)
                    {
                        this.DLanguages.Add(found.Id, iC.Id);
                        sourceLanguages.Remove(found);
                    }
                }
            }

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.Language s in sourceLanguages)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DLanguages.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    languageDao.Insert(s);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Copies countries by matching Code and fills DCountries. CopyThirds, CopyAddresses and
        /// CopyZips read it for VatCountry_Id and Country_Id and use Guid.Empty for unmapped ids.
        /// </summary>
        private void CopyCountries()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.Country> sourceCountries = new CountryDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.Country>();
            this.SetBinding(false);
           
            if (sourceCountries.IsNULLOrEmpty())
            {
                return;
            }
            
            CountryDAO countryDao = new CountryDAO();
            IList<Obdalin.CYTELIO.OM.Country> targetCountries = countryDao.GetAll();
            this.DCountries = new Dictionary<Guid, Guid>();
            if (!targetCountries.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.Country iC in targetCountries)
                {
                    Obdalin.CYTELIO.OM.Country found = sourceCountries.SingleOrDefault(r => r.Code.Equals(iC.Code));
                    if (found != null)
                    {
                        this.DCountries.Add(found.Id, iC.Id);
                        sourceCountries.Remove(found);
                    }
                }
            }

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.Country s in sourceCountries)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DCountries.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    countryDao.Insert(s);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Copies customer categories by matching Code, together with their translations, and fills
        /// DCustomerCategories for CopyCustomers. The translation filter and insert follow the same
        /// steps as in CopyThirdCivilities.
        /// </summary>
        private void CopyCustomerCategories()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.CustomerCategory> sourceCustCat = new CustomerCategoryDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.CustomerCategory>();
            IList<Obdalin.CYTELIO.OM.LocData> sourceCustCatLoc = this.GetCustomerCategoryLocalized();
            this.SetBinding(false);

            if (sourceCustCat.IsNULLOrEmpty())
            {
                return;
            }

            CustomerCategoryDAO customerCategoryDao = new CustomerCategoryDAO();
            LocDataDAO locDataDao = new LocDataDAO();
            IList<Obdalin.CYTELIO.OM.CustomerCategory> targetCustCat = customerCategoryDao.GetAll();
            IList<Obdalin.CYTELIO.OM.LocData> targetCustCatLoc = this.GetCustomerCategoryLocalized();

            this.DCustomerCategories = new Dictionary<Guid, Guid>();
            if (!targetCustCat.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.CustomerCategory iC in targetCustCat)
                {
                    Obdalin.CYTELIO.OM.CustomerCategory found = sourceCustCat.SingleOrDefault(r => r.Code.Equals(iC.Code));
                    if (found != null)
                    {
                        this.DCustomerCategories.Add(found.Id, iC.Id);
                        sourceCustCat.Remove(found);
                    }
                }
            }

            // Skips source translations of categories that already have translations in the
            // target. Only code-matched categories can be found in DCustomerCategories at this
            // point.
            if (!targetCustCatLoc.IsNULLOrEmpty() && !sourceCustCatLoc.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.LocData found in targetCustCatLoc)
                {
                    // verify target code civ is present in sourcecurrencycode
                    if (this.DCustomerCategories.Values.Contains(found.Parent_Guid) &&
                        sourceCustCatLoc.Where(r => r.Parent_Guid == DCustomerCategories.First(x => x.Value.Equals(found.Parent_Guid)).Key).Count() != 0)
                    {
                        sourceCustCatLoc = sourceCustCatLoc.Except<Obdalin.CYTELIO.OM.LocData>(
                            sourceCustCatLoc.Where(r => r.Parent_Guid == this.DCustomerCategories.First(x => x.Value.Equals(found.Parent_Guid)).Key)).ToList<Obdalin.CYTELIO.OM.LocData>();
                    }
                }
            }

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.CustomerCategory s in sourceCustCat)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DCustomerCategories.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    customerCategoryDao.Insert(s);
                }
                if (!sourceCustCatLoc.IsNULLOrEmpty())
                {
                    foreach (Obdalin.CYTELIO.OM.LocData d in sourceCustCatLoc)
                    {
                        // Inserts translations only for categories in the map, that is, newly
                        // inserted ones and matched ones that had no translation in the target.
                        if (this.DCustomerCategories != null && this.DCustomerCategories.Keys.Contains(d.Parent_Guid))
                        {
                            d.Parent_Guid = this.DCustomerCategories[d.Parent_Guid];
                            locDataDao.Insert(d);
                        }
                    }
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Works like GetThirdCivilityLocalized, joined to CustomerCategory, and also keeps only
        /// rows whose category has IType "C". The AL, GL, asset and supplier queries use other
        /// IType values on the same FolderCategory fields, so this keeps their translations out.
        /// </summary>
        private IList<Obdalin.CYTELIO.OM.LocData> GetCustomerCategoryLocalized()
        {
            if (string.IsNullOrEmpty(this._languageAlt))
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.CustomerCategory).Name, typeof(Obdalin.CYTELIO.OM.CustomerCategory), Obdalin.CYTELIO.OM.FolderCategory.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language))
                    .Add(Condition.Eq(typeof(Obdalin.CYTELIO.OM.CustomerCategory).Name + "." + Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "C")).List<Obdalin.CYTELIO.OM.LocData>();
            }
            else
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.CustomerCategory).Name, typeof(Obdalin.CYTELIO.OM.CustomerCategory), Obdalin.CYTELIO.OM.FolderCategory.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Or(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language), Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._languageAlt)))
                    .Add(Condition.Eq(typeof(Obdalin.CYTELIO.OM.CustomerCategory).Name + "." + Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "C")).List<Obdalin.CYTELIO.OM.LocData>();
            }
        }

        /// <summary>
        /// Copies PayCode rows and their translations by matching Code, with the same filter and
        /// insert steps as the category copies, and fills DPaymentTerms.
        /// </summary>
        private void CopyPaymentTerms()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.Accounting.PayCode> sourcePayCodes = new Obdalin.CYTELIO.DAL.Accounting.PayCodeDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.Accounting.PayCode>();
            IList<Obdalin.CYTELIO.OM.LocData> sourcePayCodesLoc = this.GetPaymentTermLocalized();
            this.SetBinding(false);

            if (sourcePayCodes.IsNULLOrEmpty())
            {
                return;
            }

            Obdalin.CYTELIO.DAL.Accounting.PayCodeDAO payCodeDao = new Obdalin.CYTELIO.DAL.Accounting.PayCodeDAO();
            LocDataDAO locDataDao = new LocDataDAO();
            IList<Obdalin.CYTELIO.OM.Accounting.PayCode> targetPayCodes = payCodeDao.GetAll();
            IList<Obdalin.CYTELIO.OM.LocData> targetPayCodesLoc = this.GetPaymentTermLocalized();

            this.DPaymentTerms = new Dictionary<Guid, Guid>();
            if (!targetPayCodes.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.Accounting.PayCode iC in targetPayCodes)
                {
                    Obdalin.CYTELIO.OM.Accounting.PayCode found = sourcePayCodes.SingleOrDefault(r => r.Code.Equals(iC.Code));
                    if (found != null)
                    {
                        this.DPaymentTerms.Add(found.Id, iC.Id);
                        sourcePayCodes.Remove(found);
                    }
                }
            }

            // Source translations of pay codes that already have target translations are dropped,
            // so an existing pay code keeps its target wording.
            if (!targetPayCodesLoc.IsNULLOrEmpty() && !sourcePayCodesLoc.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.LocData found in targetPayCodesLoc)
                {
                    // verify target code civ is present in sourcecurrencycode
                    if (this.DPaymentTerms.Values.Contains(found.Parent_Guid) &&
                        sourcePayCodesLoc.Where(r => r.Parent_Guid == DPaymentTerms.First(x => x.Value.Equals(found.Parent_Guid)).Key).Count() != 0)
                    {
                        sourcePayCodesLoc = sourcePayCodesLoc.Except<Obdalin.CYTELIO.OM.LocData>(
                            sourcePayCodesLoc.Where(r => r.Parent_Guid == this.DPaymentTerms.First(x => x.Value.Equals(found.Parent_Guid)).Key)).ToList<Obdalin.CYTELIO.OM.LocData>();
                    }
                }
            }

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.Accounting.PayCode s in sourcePayCodes)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DPaymentTerms.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    payCodeDao.Insert(s);
                }
                if (!sourcePayCodesLoc.IsNULLOrEmpty())
                {
                    foreach (Obdalin.CYTELIO.OM.LocData d in sourcePayCodesLoc)
                    {
                        if (this.DPaymentTerms != null && this.DPaymentTerms.Keys.Contains(d.Parent_Guid))
                        {
                            d.Parent_Guid = this.DPaymentTerms[d.Parent_Guid];
                            locDataDao.Insert(d);
                        }
                    }
                }
                session.Commit();
            }
        }

        /// <summary>
        /// LocData query joined to PayCode on Parent_Guid = Id, filtered on _language, or on either
        /// language when _languageAlt is set.
        /// </summary>
        private IList<Obdalin.CYTELIO.OM.LocData> GetPaymentTermLocalized()
        {
            if (string.IsNullOrEmpty(this._languageAlt))
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.Accounting.PayCode).Name, typeof(Obdalin.CYTELIO.OM.Accounting.PayCode), Obdalin.CYTELIO.OM.Accounting.PayCode.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language)).List<Obdalin.CYTELIO.OM.LocData>();
            }
            else
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.Accounting.PayCode).Name, typeof(Obdalin.CYTELIO.OM.Accounting.PayCode), Obdalin.CYTELIO.OM.Accounting.PayCode.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Or(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language), Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._languageAlt))).List<Obdalin.CYTELIO.OM.LocData>();
            }
        }

        /// <summary>
        /// Copies thirds with their translations. A matched code maps to the existing third, which
        /// is not updated. A new third gets its civility, VAT country, language and currency ids
        /// rewritten through the maps before it is inserted.
        /// </summary>
        private void CopyThirds()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.Third> sourceThirds = new ThirdDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.Third>();
            IList<Obdalin.CYTELIO.OM.LocData> sourceThirdsLoc = this.GetThirdLocalized();
            this.SetBinding(false);

            if (sourceThirds.IsNULLOrEmpty())
            {
                return;
            }

            ThirdDAO thirdDao = new ThirdDAO();
            LocDataDAO locDataDao = new LocDataDAO();
            IList<Obdalin.CYTELIO.OM.Third> targetThirds = thirdDao.GetAll();
            IList<Obdalin.CYTELIO.OM.LocData> targetThirdsLoc = this.GetThirdLocalized();

            this.DThirds = new Dictionary<Guid, Guid>();
            if (!targetThirds.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.Third iC in targetThirds)
                {
                    Obdalin.CYTELIO.OM.Third found = sourceThirds.SingleOrDefault(r => r.Code.Equals(iC.Code));
                    if (found != null)
                    {
                        this.DThirds.Add(found.Id, iC.Id);
                        sourceThirds.Remove(found);
                    }
                }
            }

            if (!targetThirdsLoc.IsNULLOrEmpty() && !sourceThirdsLoc.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.LocData found in targetThirdsLoc)
                {
                    // verify target code civ is present in sourcecurrencycode
                    if (this.DThirds.Values.Contains(found.Parent_Guid) &&
                        sourceThirdsLoc.Where(r => r.Parent_Guid == DThirds.First(x => x.Value.Equals(found.Parent_Guid)).Key).Count() != 0)
                    {
                        sourceThirdsLoc = sourceThirdsLoc.Except<Obdalin.CYTELIO.OM.LocData>(
                            sourceThirdsLoc.Where(r => r.Parent_Guid == this.DThirds.First(x => x.Value.Equals(found.Parent_Guid)).Key)).ToList<Obdalin.CYTELIO.OM.LocData>();
                    }
                }
            }

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.Third s in sourceThirds)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DThirds.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    // Each foreign key is looked up in its map. A null map and a missing id both
                    // give Guid.Empty, so a third whose civility was not copied loses that link
                    // instead of keeping a source id.
                    s.ThirdCivility_Id = (DThirdCivilities != null && DThirdCivilities.Keys.Contains(s.ThirdCivility_Id)) ? DThirdCivilities[s.ThirdCivility_Id] : Guid.Empty;
                    s.VatCountry_Id = (DCountries != null && DCountries.Keys.Contains(s.VatCountry_Id)) ? DCountries[s.VatCountry_Id] : Guid.Empty;
                    s.Language_Id = (DLanguages != null && DLanguages.Keys.Contains(s.Language_Id)) ? DLanguages[s.Language_Id] : Guid.Empty;
                    s.Currency_Id = (DCurrencies != null && DCurrencies.Keys.Contains(s.Currency_Id)) ? DCurrencies[s.Currency_Id] : Guid.Empty;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    thirdDao.Insert(s);
                }
                if (!sourceThirdsLoc.IsNULLOrEmpty())
                {
                    foreach (Obdalin.CYTELIO.OM.LocData d in sourceThirdsLoc)
                    {
                        if (this.DThirds != null && this.DThirds.Keys.Contains(d.Parent_Guid))
                        {
                            d.Parent_Guid = this.DThirds[d.Parent_Guid];
                            locDataDao.Insert(d);
                        }
                    }
                }
                session.Commit();
            }
        }

        /// <summary>
        /// LocData query joined to Third on Parent_Guid = Id, with the usual one- or two-language
        /// filter.
        /// </summary>
        private IList<Obdalin.CYTELIO.OM.LocData> GetThirdLocalized()
        {
            if (string.IsNullOrEmpty(this._languageAlt))
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.Third).Name, typeof(Obdalin.CYTELIO.OM.Third), Obdalin.CYTELIO.OM.Third.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language)).List<Obdalin.CYTELIO.OM.LocData>();
            }
            else
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.Third).Name, typeof(Obdalin.CYTELIO.OM.Third), Obdalin.CYTELIO.OM.Third.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Or(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language), Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._languageAlt))).List<Obdalin.CYTELIO.OM.LocData>();
            }
        }

        /// <summary>
        /// Copies customers as clones of the CopyCustomer rows returned by BmCustomer, rewriting
        /// the third, category, pay code and both GL account links. GL codes are first converted to
        /// SourceAccountLength. Any converted code missing from the target is fetched from the
        /// source and copied by AddMissingGLAccount before the inserts, so LoadByCode can resolve
        /// every code.
        /// </summary>
        private void CopyCustomers()
        {
            this.SetBinding(true);
            IList<CopyCustomer> sourceCustomers = BmCustomer.GetAllCustomer();
            this.SetBinding(false);

            if (sourceCustomers.IsNULLOrEmpty())
            {
                return;
            }

            // check if there are new glaccounts to add from the source import
            HashSet<string> tgldiff = new HashSet<string>();
            // length is the source code length: that of the first customer with a GLCode, or, if
            // no customer has one, of the first with a GLCode2. It stays 0 when neither is set.
            // Example: GLCodes null, "400100", "4001" give 6. AddMissingGLAccount uses it to turn
            // converted codes back into source codes.
            int length = 0;
            if (sourceCustomers.Any(r => !string.IsNullOrEmpty(r.GLCode)))
            {
                length = sourceCustomers.FirstOrDefault(r => !string.IsNullOrEmpty(r.GLCode)).GLCode.Length;
            }
            if (length == 0)
            {
                if (sourceCustomers.Any(r => !string.IsNullOrEmpty(r.GLCode2)))
                {
                    length = sourceCustomers.FirstOrDefault(r => !string.IsNullOrEmpty(r.GLCode2)).GLCode2.Length;
                }
            }

            /*
             * Check if the account isn't in list to be added already and if it doesn't exist. 
             * If true than add it to the list
             */
            foreach (CopyCustomer cus in sourceCustomers)
            {
                // Each GLCode is overwritten with its converted form, so the LoadByCode calls
                // below look up the converted code. A code is queued only if it is neither queued
                // already nor found in the target.
                if (!string.IsNullOrEmpty(cus.GLCode))
                {
                    cus.GLCode = BmGLAccount.ResizeAccount(cus.GLCode.Length, this.SourceAccountLength, cus.GLCode);
                    if (!tgldiff.Any(r => r == cus.GLCode) && !this.GLExists(cus.GLCode))
                    {
                        tgldiff.Add(cus.GLCode);
                    }
                }
                if (!string.IsNullOrEmpty(cus.GLCode2))
                {
                    cus.GLCode2 = BmGLAccount.ResizeAccount(cus.GLCode2.Length, this.SourceAccountLength, cus.GLCode2);
                    if (!tgldiff.Any(r => r == cus.GLCode2) && !this.GLExists(BmGLAccount.ResizeAccount(cus.GLCode2.Length, this.SourceAccountLength, cus.GLCode2)))
                    {
                        tgldiff.Add(cus.GLCode2);
                    }
                }
            }

            // Missing accounts are copied in their own transaction, which commits before the
            // customer transaction opens.
            if (!tgldiff.IsNULLOrEmpty())
            {
                this.AddMissingGLAccount(tgldiff, length);
            }

            CustomerDAO customerDao = new CustomerDAO();
            Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO glaccountDao = new Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO();

            Dictionary<Guid, Guid> customerIds = new Dictionary<Guid, Guid>();
            // Properties left out of the clone: identity and audit fields, and the foreign keys
            // that are set below from the maps or from GL codes, so no source id is carried across
            // unmapped.
            List<string> execludedips = new List<string>() {
                BaseCustomer.Names.Id,
                BaseCustomer.Names.Version,
                BaseCustomer.Names.Created,
                BaseCustomer.Names.CreatedBy,
                BaseCustomer.Names.Modified,
                BaseCustomer.Names.ModifiedBy,
                BaseCustomer.Names.Third_Id,
                BaseCustomer.Names.CustomerCategory_Id,
                BaseCustomer.Names.PayCode_Id,
                BaseCustomer.Names.GLAccount_Id,
                BaseCustomer.Names.GLAccount2_Id
            };

            using (DALTransaction session = new DALTransaction())
            {
                foreach (CopyCustomer s in sourceCustomers)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    customerIds.Add(s.Id, newOldId);

                    // Clone copies the public instance properties of the CopyCustomer row into a
                    // new Customer, skipping the excluded names.
                    Obdalin.CYTELIO.OM.Customer newCust = ReflectionHelper.Clone<Customer>(s, BindingFlags.Public | BindingFlags.Instance, execludedips.ToArray());
                    if (this.DThirds.Keys.Contains(s.Third_Id))
                    {
                        newCust.Third_Id = this.DThirds[s.Third_Id];
                    }
                    // Category and pay code ids are set only when their maps exist and contain the
                    // source id. Otherwise they keep the value the clone left for excluded
                    // properties.
                    if (DCustomerCategories != null && (DCustomerCategories.Keys.Contains(s.CustomerCategory_Id)))
                    {
                        newCust.CustomerCategory_Id = this.DCustomerCategories[s.CustomerCategory_Id];
                    }
                    if (DPaymentTerms != null && DPaymentTerms.Keys.Contains(s.PayCode_Id))
                    {
                        newCust.PayCode_Id = this.DPaymentTerms[s.PayCode_Id];
                    }
                    // Codes were converted above, and each one is now in the target, either
                    // because it was there already or because AddMissingGLAccount added it.
                    if (!string.IsNullOrEmpty(s.GLCode))
                    {
                        newCust.GLAccount_Id = glaccountDao.LoadByCode(s.GLCode).Id;
                    }
                    if (!string.IsNullOrEmpty(s.GLCode2))
                    {
                        newCust.GLAccount2_Id = glaccountDao.LoadByCode(s.GLCode2).Id;
                    }
                    customerDao.Insert(newCust);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Returns true when LoadByCode finds a GL account with exactly this code. The callers
        /// invoke it after binding is switched off, so it checks the target.
        /// </summary>
        private bool GLExists(string code)
        {
            if (new Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO().LoadByCode(code) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts each queued code back from its current length to length, reads those accounts,
        /// their names, translations and all central account types from the temporary database, and
        /// passes them to the CopyGLAccounts overload. targetAccountLevel is the code length of the
        /// first non-title account fetched. First throws InvalidOperationException if only title
        /// accounts come back.
        /// </summary>
        private void AddMissingGLAccount(HashSet<string> glcodes, int length)
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.Accounting.GLAccount> diffGlAccountAdd = BmGLAccount.GetGLAccounts(glcodes.Select(r => BmGLAccount.ResizeAccount(r.Length, length, r)).ToList<string>());
            int targetAccountLevel = diffGlAccountAdd.First(r => !r.IsTitle).Code.Length;

            IList<Obdalin.CYTELIO.OM.Accounting.GLAccount_Name> sourceglnameSub = BmGLAccountName.GetGLLocalizedName(this._language, this._languageAlt, diffGlAccountAdd.Select(r => r.Id).ToList<Guid>());
            IList<Obdalin.CYTELIO.OM.LocData> sourcelocdataSub = BmLocData.GetGLLocalizedLocData(this._language, this._languageAlt, diffGlAccountAdd.Select(r => r.Id).ToList<Guid>());

            IList<Obdalin.CYTELIO.OM.Accounting.CentralAccountType> sourceCatSub = new Obdalin.CYTELIO.DAL.Accounting.CentralAccountTypeDAO().GetAll();
            this.SetBinding(false);

            this.CopyGLAccounts(diffGlAccountAdd, targetAccountLevel, sourceglnameSub, sourcelocdataSub, sourceCatSub);
        }

        /// <summary>
        /// Copies every source address under a new id without matching by code, so every call
        /// inserts all addresses again. Only Country_Id is rewritten, through DCountries.
        /// </summary>
        private void CopyAddresses()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.Address> sourceAddress = new AddressDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.Address>();
            this.SetBinding(false);

            if (sourceAddress.IsNULLOrEmpty())
            {
                return;
            }

            AddressDAO addressDao = new AddressDAO();
            this.DAddresses = new Dictionary<Guid, Guid>();

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.Address s in sourceAddress)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    DAddresses.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Country_Id = (DCountries != null && DCountries.Keys.Contains(s.Country_Id)) ? DCountries[s.Country_Id] : Guid.Empty;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    addressDao.Insert(s);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Copies every source bank account under a new id, rewriting Third_Id through DThirds and
        /// clearing GLAccount_Id and BankAddress_Id. CopyJournals reads DBankAccounts later.
        /// </summary>
        private void CopyBankAccounts()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.BankAccount> sourceBankAccounts = new BankAccountDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.BankAccount>();
            this.SetBinding(false);

            if (sourceBankAccounts.IsNULLOrEmpty())
            {
                return;
            }

            BankAccountDAO bankAccountDao = new BankAccountDAO();
            this.DBankAccounts = new Dictionary<Guid, Guid>();

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.BankAccount s in sourceBankAccounts)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DBankAccounts.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Third_Id = (this.DThirds != null && this.DThirds.Keys.Contains(s.Third_Id)) ? this.DThirds[s.Third_Id] : Guid.Empty;
                    s.GLAccount_Id = Guid.Empty;
                    s.BankAddress_Id = Guid.Empty;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    bankAccountDao.Insert(s);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Copies the journals returned by BmJournal.GetJournalsMaxYear into one open book year of
        /// the target. Journals whose Code exists in the target are dropped without a map entry.
        /// Missing GL accounts are added first, CopyDifferentLanguage adjusts names according to
        /// CopyOption, and each remaining journal is cloned, remapped and inserted with its
        /// translations in one transaction.
        /// </summary>
        private void CopyJournals()
        {
            this.SetBinding(true);
            IList<CopyJournal> sourceJournals = BmJournal.GetJournalsMaxYear();
            IList<Obdalin.CYTELIO.OM.LocData> sourcelocdataSub = this.GetJournalLocalized();
            this.SetBinding(false);
            
            // An empty source returns before the target is queried, leaving DJournals null.
            if (sourceJournals.IsNULLOrEmpty())
            {
                return;
            }

            // Picks one target book year that is not closed: the first under the ordering on
            // Number. Every new journal is attached to it, so the target needs at least one open
            // book year, since openBookyear.Id is read without a check.
            Obdalin.CYTELIO.OM.Accounting.BookYear openBookyear = new Obdalin.CYTELIO.DAL.Accounting.BookYearDAO().CreateCriteria().Add(Condition.Eq(Obdalin.CYTELIO.OM.Accounting.Period.Names.IsClosed, false)).Order(Obdalin.CYTELIO.OM.Accounting.Period.Names.Number, false).SetFirstResult(0).SetMaxResults(1).UniqueResult<Obdalin.CYTELIO.OM.Accounting.BookYear>();
            
            IList<Obdalin.CYTELIO.OM.Accounting.Journal> targetJournals = new Obdalin.CYTELIO.DAL.Accounting.JournalDAO().GetAll();
            if (!targetJournals.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.Accounting.Journal t in targetJournals)
                {
                    // Each target journal removes only the first source journal with the same
                    // code. Matched journals get no DJournals entry, so their translations are not
                    // inserted either.
                    if (sourceJournals.Any(r => r.Code == t.Code))
                    {
                        sourceJournals.Remove(sourceJournals.First(r => r.Code == t.Code));
                    }
                }
            }

            // check if there are new glaccounts to add from the source import
            HashSet<string> tgldiff = new HashSet<string>();
            int length = 0;
            // Same length detection and code conversion as in CopyCustomers, on GLCode only.
            if (sourceJournals.Any(r => !string.IsNullOrEmpty(r.GLCode)))
            {
                length = sourceJournals.FirstOrDefault(r => !string.IsNullOrEmpty(r.GLCode)).GLCode.Length;
            }

            /*
             * Check if the account isn't in list to be added already and if it doesn't exist. 
             * If true than add it to the list
             */
            foreach (CopyJournal cus in sourceJournals)
            {
                if (!string.IsNullOrEmpty(cus.GLCode))
                {
                    cus.GLCode = BmGLAccount.ResizeAccount(cus.GLCode.Length, this.SourceAccountLength, cus.GLCode);
                    if (!tgldiff.Any(r => r == cus.GLCode) && !this.GLExists(cus.GLCode))
                    {
                        tgldiff.Add(cus.GLCode);
                    }
                }
            }

            if (!tgldiff.IsNULLOrEmpty())
            {
                this.AddMissingGLAccount(tgldiff, length);
            }

            Obdalin.CYTELIO.DAL.Accounting.JournalDAO journalDao = new Obdalin.CYTELIO.DAL.Accounting.JournalDAO();
            LocDataDAO locDataDao = new LocDataDAO();
            this.DJournals = new Dictionary<Guid, Guid>();
            Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO glaccountDao = new Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO();

            if (!sourcelocdataSub.IsNULLOrEmpty())
            {
                // Runs before the clone loop so that name changes made to the CopyJournal objects,
                // and the translation rows it removes or relabels in sourcelocdataSub, carry over
                // into the inserted journals and translations. ToList makes a new list of the same
                // objects.
                this.CopyDifferentLanguage<CopyJournal>(sourceJournals.ToList(), sourcelocdataSub);
            }

            List<string> execludedips = new List<string>() {
                Obdalin.CYTELIO.OM.Accounting.Journal.Names.Id,
                Obdalin.CYTELIO.OM.Accounting.Journal.Names.Version,
                Obdalin.CYTELIO.OM.Accounting.Journal.Names.Created,
                Obdalin.CYTELIO.OM.Accounting.Journal.Names.CreatedBy,
                Obdalin.CYTELIO.OM.Accounting.Journal.Names.Modified,
                Obdalin.CYTELIO.OM.Accounting.Journal.Names.ModifiedBy,
                Obdalin.CYTELIO.OM.Accounting.Journal.Names.BookYear_Id,
                Obdalin.CYTELIO.OM.Accounting.Journal.Names.JournalLog_Id,
                Obdalin.CYTELIO.OM.Accounting.Journal.Names.Currency_Id,
                Obdalin.CYTELIO.OM.Accounting.Journal.Names.BankAccount_Id,
                Obdalin.CYTELIO.OM.Accounting.Journal.Names.GLAccount_Id
            };

            using (DALTransaction session = new DALTransaction())
            {
                foreach (CopyJournal s in sourceJournals)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DJournals.Add(s.Id, newOldId);

                    // Book year, currency, bank account, GL account and journal log are excluded
                    // from the clone and set below. JournalLog_Id is always cleared.
                    Obdalin.CYTELIO.OM.Accounting.Journal newJournal = ReflectionHelper.Clone<Obdalin.CYTELIO.OM.Accounting.Journal>(s, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance, execludedips.ToArray());
                    newJournal.Id = newOldId;
                    newJournal.Version = 1;
                    newJournal.Modified = null;
                    newJournal.ModifiedBy = Guid.Empty;
                    // Every copied journal is attached to the same open book year, whatever year
                    // it belonged to in the source.
                    newJournal.BookYear_Id = openBookyear.Id;
                    newJournal.Currency_Id = (this.DCurrencies != null && this.DCurrencies.Keys.Contains(s.Currency_Id)) ? this.DCurrencies[s.Currency_Id] : Guid.Empty;
                    newJournal.JournalLog_Id = Guid.Empty;
                    newJournal.BankAccount_Id = (this.DBankAccounts != null && this.DBankAccounts.Keys.Contains(s.BankAccount_Id)) ? this.DBankAccounts[s.BankAccount_Id] : Guid.Empty;
                    if (!string.IsNullOrEmpty(s.GLCode))
                    {
                        newJournal.GLAccount_Id = glaccountDao.LoadByCode(s.GLCode).Id;
                    }
                    journalDao.Insert(newJournal);
                }
                if (!sourcelocdataSub.IsNULLOrEmpty())
                {
                    foreach (Obdalin.CYTELIO.OM.LocData d in sourcelocdataSub)
                    {
                        // Inserts translations only for journals inserted in this run, with
                        // Parent_Guid rewritten to the new journal id.
                        if (this.DJournals != null && this.DJournals.Keys.Contains(d.Parent_Guid))
                        {
                            d.Parent_Guid = this.DJournals[d.Parent_Guid];
                            locDataDao.Insert(d);
                        }
                    }
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Returns journal translations in the chosen languages, limited to journals whose book
        /// year Number equals the highest Number of all book years, found by the detached subquery
        /// s1. It is called while binding is on, so it reads the temporary database.
        /// </summary>
        private IList<Obdalin.CYTELIO.OM.LocData> GetJournalLocalized()
        {
            ICriteria s1 = DetachedCriteria.For<Obdalin.CYTELIO.OM.Accounting.BookYear>("BY")
                .SetProjection(Projections.Max("BY." + Obdalin.CYTELIO.OM.Accounting.Period.Names.Number));
            if (string.IsNullOrEmpty(this._languageAlt))
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.Accounting.Journal).Name, typeof(Obdalin.CYTELIO.OM.Accounting.Journal), Obdalin.CYTELIO.OM.Accounting.Journal.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.Accounting.Journal).Name, typeof(Obdalin.CYTELIO.OM.Accounting.BookYear).Name, typeof(Obdalin.CYTELIO.OM.Accounting.BookYear), Obdalin.CYTELIO.OM.Accounting.Period.Names.Id, Obdalin.CYTELIO.OM.Accounting.Journal.Names.BookYear_Id)
                    .Add(Condition.Eq(typeof(Obdalin.CYTELIO.OM.Accounting.BookYear).Name + "." + Obdalin.CYTELIO.OM.Accounting.Period.Names.Number, Projections.SubQuery(s1)))
                    .Add(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language)).List<Obdalin.CYTELIO.OM.LocData>();
            }
            else
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.Accounting.Journal).Name, typeof(Obdalin.CYTELIO.OM.Accounting.Journal), Obdalin.CYTELIO.OM.Accounting.Journal.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.Accounting.Journal).Name, typeof(Obdalin.CYTELIO.OM.Accounting.BookYear).Name, typeof(Obdalin.CYTELIO.OM.Accounting.BookYear), Obdalin.CYTELIO.OM.Accounting.Period.Names.Id, Obdalin.CYTELIO.OM.Accounting.Journal.Names.BookYear_Id)
                    .Add(Condition.Eq(typeof(Obdalin.CYTELIO.OM.Accounting.BookYear).Name + "." + Obdalin.CYTELIO.OM.Accounting.Period.Names.Number, Projections.SubQuery(s1)))
                    .Add(Condition.Or(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language), Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._languageAlt))).List<Obdalin.CYTELIO.OM.LocData>();
            }
        }

        /// <summary>
        /// Copies every source contact under a new id. ContactCivility_Id is cleared rather than
        /// mapped, and Language_Id goes through DLanguages. DContacts feeds the third/contact links
        /// and the four contact-detail copies.
        /// </summary>
        private void CopyContacts()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.Contact> sourceContacts = new ContactDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.Contact>();
            this.SetBinding(false);

            if (sourceContacts.IsNULLOrEmpty())
            {
                return;
            }

            ContactDAO contactDao = new ContactDAO();
            this.DContacts = new Dictionary<Guid, Guid>();

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.Contact s in sourceContacts)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    DContacts.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.ContactCivility_Id = Guid.Empty;
                    s.Language_Id = (DLanguages != null && DLanguages.Keys.Contains(s.Language_Id)) ? DLanguages[s.Language_Id] : Guid.Empty;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    contactDao.Insert(s);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Copies the third-to-address link rows under new ids, pointing them at the mapped third
        /// and address. The flag is set before reading, so a later call is skipped even if this one
        /// found nothing. No map is kept, since nothing in this class reads these links back.
        /// </summary>
        private void CopyThirdAddresses()
        {
            this._third_addresses_copied = true;

            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.Third_Address> sourceThirdAddresses = new Third_AddressDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.Third_Address>();
            this.SetBinding(false);

            if (sourceThirdAddresses.IsNULLOrEmpty())
            {
                return;
            }

            Third_AddressDAO thirdAddressDao = new Third_AddressDAO();
            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.Third_Address s in sourceThirdAddresses)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    s.Id = newOldId;
                    // IsNULLOrEmpty also covers a null map, so a missing or empty map gives
                    // Guid.Empty for the key.
                    s.Third_Id = (!(this.DThirds.IsNULLOrEmpty())) && (DThirds.Keys.Contains(s.Third_Id)) ? DThirds[s.Third_Id] : Guid.Empty;
                    s.Address_Id = (!(this.DAddresses.IsNULLOrEmpty())) && (DAddresses.Keys.Contains(s.Address_Id)) ? DAddresses[s.Address_Id] : Guid.Empty;
                    s.Version = 1;
                    thirdAddressDao.Insert(s);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Copies the third-to-contact link rows under new ids, remapping Third_Id and Contact_Id
        /// with Guid.Empty for unmapped ids. The flag is set first so the link rows are copied at
        /// most once per run.
        /// </summary>
        private void CopyThirdContacts()
        {
            this._third_contacts_copied = true;

            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.Third_Contact> sourceThirdContacts = new Third_ContactDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.Third_Contact>();
            this.SetBinding(false);

            if (sourceThirdContacts.IsNULLOrEmpty())
            {
                return;
            }

            Third_ContactDAO thirdContactDao = new Third_ContactDAO();

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.Third_Contact s in sourceThirdContacts)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    s.Id = newOldId;
                    s.Third_Id = (this.DThirds != null && this.DThirds.Keys.Contains(s.Third_Id)) ? this.DThirds[s.Third_Id] : Guid.Empty;
                    s.Contact_Id = (this.DContacts != null && this.DContacts.Keys.Contains(s.Contact_Id)) ? this.DContacts[s.Contact_Id] : Guid.Empty;
                    s.Version = 1;
                    thirdContactDao.Insert(s);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Copies every email address under a new id, with Contact_Id rewritten through DContacts,
        /// or Guid.Empty when the contact is unmapped. The IM address, internet address and phone
        /// number copies follow the same steps for their tables.
        /// </summary>
        private void CopyEmailAddresses()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.EmailAddress> sourceEmailAddress = new Obdalin.CYTELIO.DAL.EmailAddressDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.EmailAddress>();
            this.SetBinding(false);

            if (sourceEmailAddress.IsNULLOrEmpty())
            {
                return;
            }

            Obdalin.CYTELIO.DAL.EmailAddressDAO addressDao = new EmailAddressDAO();
            this.DEmailAddresses = new Dictionary<Guid, Guid>();

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.EmailAddress s in sourceEmailAddress)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    DEmailAddresses.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Contact_Id = (DContacts != null && DContacts.Keys.Contains(s.Contact_Id)) ? DContacts[s.Contact_Id] : Guid.Empty;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    addressDao.Insert(s);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// IM addresses: each source row is inserted under a new id, and its contact link is
        /// resolved through DContacts.
        /// </summary>
        private void CopyIMAddresses()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.IMAddress> sourceIMAddress = new Obdalin.CYTELIO.DAL.IMAddressDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.IMAddress>();
            this.SetBinding(false);

            if (sourceIMAddress.IsNULLOrEmpty())
            {
                return;
            }

            Obdalin.CYTELIO.DAL.IMAddressDAO addressDao = new IMAddressDAO();
            this.DIMAddresses = new Dictionary<Guid, Guid>();

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.IMAddress s in sourceIMAddress)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    DIMAddresses.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Contact_Id = (DContacts != null && DContacts.Keys.Contains(s.Contact_Id)) ? DContacts[s.Contact_Id] : Guid.Empty;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    addressDao.Insert(s);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Internet addresses: each source row is inserted under a new id, and its contact link is
        /// resolved through DContacts.
        /// </summary>
        private void CopyInternetAddresses()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.InternetAddress> sourceInternetAddress = new Obdalin.CYTELIO.DAL.InternetAddressDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.InternetAddress>();
            this.SetBinding(false);

            if (sourceInternetAddress.IsNULLOrEmpty())
            {
                return;
            }

            Obdalin.CYTELIO.DAL.InternetAddressDAO addressDao = new InternetAddressDAO();
            this.DInternetAddresses = new Dictionary<Guid, Guid>();

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.InternetAddress s in sourceInternetAddress)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    DInternetAddresses.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Contact_Id = (DContacts != null && DContacts.Keys.Contains(s.Contact_Id)) ? DContacts[s.Contact_Id] : Guid.Empty;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    addressDao.Insert(s);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Phone numbers: each source row is inserted under a new id, and its contact link is
        /// resolved through DContacts.
        /// </summary>
        private void CopyPhoneNumbers()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.PhoneNumber> sourcePhoneNumbers = new Obdalin.CYTELIO.DAL.PhoneNumberDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.PhoneNumber>();
            this.SetBinding(false);

            if (sourcePhoneNumbers.IsNULLOrEmpty())
            {
                return;
            }

            Obdalin.CYTELIO.DAL.PhoneNumberDAO addressDao = new PhoneNumberDAO();
            this.DPhoneNumbers = new Dictionary<Guid, Guid>();

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.PhoneNumber s in sourcePhoneNumbers)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    DPhoneNumbers.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Contact_Id = (DContacts != null && DContacts.Keys.Contains(s.Contact_Id)) ? DContacts[s.Contact_Id] : Guid.Empty;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    addressDao.Insert(s);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Copies supplier categories by matching Code, with their translations, using the same
        /// filter and insert steps as CopyCustomerCategories, and fills DSupplierCategories for
        /// CopySuppliers.
        /// </summary>
        private void CopySupplierCategories()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.SupplierCategory> sourceSupCat = new SupplierCategoryDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.SupplierCategory>();
            IList<Obdalin.CYTELIO.OM.LocData> sourceSupCatLoc = this.GetSupplierCategoryLocalized();
            this.SetBinding(false);

            if (sourceSupCat.IsNULLOrEmpty())
            {
                return;
            }

            SupplierCategoryDAO supplierCategoryDao = new SupplierCategoryDAO();
            LocDataDAO locDataDao = new LocDataDAO();
            IList<Obdalin.CYTELIO.OM.SupplierCategory> targetSupCat = supplierCategoryDao.GetAll();
            IList<Obdalin.CYTELIO.OM.LocData> targetSupCatLoc = this.GetSupplierCategoryLocalized();

            this.DSupplierCategories = new Dictionary<Guid, Guid>();
            if (!targetSupCat.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.SupplierCategory iC in targetSupCat)
                {
                    Obdalin.CYTELIO.OM.SupplierCategory found = sourceSupCat.SingleOrDefault(r => r.Code.Equals(iC.Code));
                    if (found != null)
                    {
                        this.DSupplierCategories.Add(found.Id, iC.Id);
                        sourceSupCat.Remove(found);
                    }
                }
            }
            // Source translations of categories that already have target translations are dropped
            // before the insert.
            if (!targetSupCatLoc.IsNULLOrEmpty() && !sourceSupCatLoc.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.LocData found in targetSupCatLoc)
                {
                    // verify target code civ is present in sourcecurrencycode
                    if (this.DSupplierCategories.Values.Contains(found.Parent_Guid) &&
                        sourceSupCatLoc.Where(r => r.Parent_Guid == DSupplierCategories.First(x => x.Value.Equals(found.Parent_Guid)).Key).Count() != 0)
                    {
                        sourceSupCatLoc = sourceSupCatLoc.Except<Obdalin.CYTELIO.OM.LocData>(
                            sourceSupCatLoc.Where(r => r.Parent_Guid == this.DSupplierCategories.First(x => x.Value.Equals(found.Parent_Guid)).Key)).ToList<Obdalin.CYTELIO.OM.LocData>();
                    }
                }
            }

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.SupplierCategory s in sourceSupCat)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DSupplierCategories.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    supplierCategoryDao.Insert(s);
                }
                if (!sourceSupCatLoc.IsNULLOrEmpty())
                {
                    foreach (Obdalin.CYTELIO.OM.LocData d in sourceSupCatLoc)
                    {
                        if (this.DSupplierCategories != null && this.DSupplierCategories.Keys.Contains(d.Parent_Guid))
                        {
                            d.Parent_Guid = this.DSupplierCategories[d.Parent_Guid];
                            locDataDao.Insert(d);
                        }
                    }
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Same query as the customer category one, but joined to SupplierCategory and restricted
        /// to IType "S".
        /// </summary>
        private IList<Obdalin.CYTELIO.OM.LocData> GetSupplierCategoryLocalized()
        {
            if (string.IsNullOrEmpty(this._languageAlt))
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.SupplierCategory).Name, typeof(Obdalin.CYTELIO.OM.SupplierCategory), Obdalin.CYTELIO.OM.FolderCategory.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language))
                    .Add(Condition.Eq(typeof(Obdalin.CYTELIO.OM.SupplierCategory).Name + "." + Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "S")).List<Obdalin.CYTELIO.OM.LocData>();
            }
            else
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.SupplierCategory).Name, typeof(Obdalin.CYTELIO.OM.SupplierCategory), Obdalin.CYTELIO.OM.FolderCategory.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Or(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language), Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._languageAlt)))
                    .Add(Condition.Eq(typeof(Obdalin.CYTELIO.OM.SupplierCategory).Name + "." + Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "S")).List<Obdalin.CYTELIO.OM.LocData>();
            }
        }

        /// <summary>
        /// Copies suppliers exactly as CopyCustomers copies customers: GL codes are converted and
        /// the missing accounts added, then each CopySupplier row is cloned without identity, audit
        /// and foreign-key properties, and the third, category, pay code and both GL account ids
        /// are set from the maps and codes.
        /// </summary>
        private void CopySuppliers()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.DAL.Models.CopySupplier> sourceSuppliers = BmSupplier.GetAllSupplier();
            this.SetBinding(false);

            if (sourceSuppliers.IsNULLOrEmpty())
            {
                return;
            }

            // check if there are new glaccounts to add from the source import
            HashSet<string> tgldiff = new HashSet<string>();
            // Takes the length of the first non-empty GLCode, or of the first GLCode2 if no
            // supplier has a GLCode, so the queued codes can be converted back to source codes.
            int length = 0;
            if (sourceSuppliers.Any(r => !string.IsNullOrEmpty(r.GLCode)))
            {
                length = sourceSuppliers.FirstOrDefault(r => !string.IsNullOrEmpty(r.GLCode)).GLCode.Length;
            }
            if (length == 0)
            {
                if (sourceSuppliers.Any(r => !string.IsNullOrEmpty(r.GLCode2)))
                {
                    length = sourceSuppliers.FirstOrDefault(r => !string.IsNullOrEmpty(r.GLCode2)).GLCode2.Length;
                }
            }

            /*
             * Check if the account isn't in list to be added already and if it doesn't exist. 
             * If true than add it to the list
             */
            foreach (Obdalin.CYTELIO.DAL.Models.CopySupplier cus in sourceSuppliers)
            {
                // Each code is replaced by its converted form and queued when it is not already
                // queued and the target has no account with it.
                if (!string.IsNullOrEmpty(cus.GLCode))
                {
                    cus.GLCode = BmGLAccount.ResizeAccount(cus.GLCode.Length, this.SourceAccountLength, cus.GLCode);
                    if (!tgldiff.Any(r => r == cus.GLCode) && !this.GLExists(cus.GLCode))
                    {
                        tgldiff.Add(cus.GLCode);
                    }
                }
                if (!string.IsNullOrEmpty(cus.GLCode2))
                {
                    cus.GLCode2 = BmGLAccount.ResizeAccount(cus.GLCode2.Length, this.SourceAccountLength, cus.GLCode2);
                    if (!tgldiff.Any(r => r == cus.GLCode2) && !this.GLExists(cus.GLCode2))
                    {
                        tgldiff.Add(cus.GLCode2);
                    }
                }
            }

            if (!tgldiff.IsNULLOrEmpty())
            {
                this.AddMissingGLAccount(tgldiff, length);
            }

            SupplierDAO supplierDao = new SupplierDAO();
            Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO glaccountDao = new Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO();
           
            this.DSuppliers = new Dictionary<Guid, Guid>();
            List<string> execludedips = new List<string>() {
                BaseSupplier.Names.Id,
                Obdalin.CYTELIO.OM.BaseSupplier.Names.Version,
                Obdalin.CYTELIO.OM.BaseSupplier.Names.Created,
                Obdalin.CYTELIO.OM.BaseSupplier.Names.CreatedBy,
                Obdalin.CYTELIO.OM.BaseSupplier.Names.Modified,
                Obdalin.CYTELIO.OM.BaseSupplier.Names.ModifiedBy,
                Obdalin.CYTELIO.OM.BaseSupplier.Names.Third_Id,
                Obdalin.CYTELIO.OM.BaseSupplier.Names.SupplierCategory_Id,
                Obdalin.CYTELIO.OM.BaseSupplier.Names.PayCode_Id,
                Obdalin.CYTELIO.OM.BaseSupplier.Names.GLAccount_Id,
                Obdalin.CYTELIO.OM.BaseSupplier.Names.GLAccount2_Id
            };

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.DAL.Models.CopySupplier s in sourceSuppliers)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DSuppliers.Add(s.Id, newOldId);
                    
                    // Clone skips the excluded properties. The supplier links below are set only
                    // when the source id is in the matching map, and GL ids come from the
                    // converted codes.
                    Obdalin.CYTELIO.OM.Supplier newSupp = ReflectionHelper.Clone<Supplier>(s, BindingFlags.Public | BindingFlags.Instance, execludedips.ToArray());
                    if (this.DThirds != null && this.DThirds.Keys.Contains(s.Third_Id))
                    {
                        newSupp.Third_Id = this.DThirds[s.Third_Id];
                    }
                    if (this.DSupplierCategories != null && (this.DSupplierCategories.Keys.Contains(s.SupplierCategory_Id)))
                    {
                        newSupp.SupplierCategory_Id = this.DSupplierCategories[s.SupplierCategory_Id];
                    }
                    if (this.DPaymentTerms != null && this.DPaymentTerms.Keys.Contains(s.PayCode_Id))
                    {
                        newSupp.PayCode_Id = this.DPaymentTerms[s.PayCode_Id];
                    }
                    if (!string.IsNullOrEmpty(s.GLCode))
                    {
                        newSupp.GLAccount_Id = glaccountDao.LoadByCode(s.GLCode).Id;
                    }
                    if (!string.IsNullOrEmpty(s.GLCode2))
                    {
                        newSupp.GLAccount2_Id = glaccountDao.LoadByCode(s.GLCode2).Id;
                    }
                    supplierDao.Insert(newSupp);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Copies zips by matching Code and inserts the rest under new ids with Country_Id
        /// rewritten through DCountries. CopyData makes sure countries are copied first.
        /// </summary>
        private void CopyZips()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.Zip> sourceZips = new ZipDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.Zip>();
            this.SetBinding(false);

            if (sourceZips.IsNULLOrEmpty())
            {
                return;
            }

            ZipDAO zipDao = new ZipDAO();
            IList<Obdalin.CYTELIO.OM.Zip> targetZips = zipDao.GetAll();
            this.DZips = new Dictionary<Guid, Guid>();
            if (!targetZips.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.Zip iC in targetZips)
                {
                    Obdalin.CYTELIO.OM.Zip found = sourceZips.SingleOrDefault(r => r.Code.Equals(iC.Code));
                    if (found != null)
                    {
                        this.DZips.Add(found.Id, iC.Id);
                        sourceZips.Remove(found);
                    }
                }
            }

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.Zip s in sourceZips)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DZips.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Country_Id = (this.DCountries != null && this.DCountries.Keys.Contains(s.Country_Id)) ? this.DCountries[s.Country_Id] : Guid.Empty;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    zipDao.Insert(s);
                }
                session.Commit();
            }
        }
        #endregion

        #region "Journals"

        /// <summary>
        /// Copies AL categories by matching Code, with their translations, using the same steps as
        /// the other category copies, and fills DALCategories.
        /// </summary>
        private void CopyALCategories()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.ALCategory> sourceALCat = new ALCategoryDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.ALCategory>();
            IList<Obdalin.CYTELIO.OM.LocData> sourceALCatLoc = this.GetALCategoryLocalized();
            this.SetBinding(false);

            if (sourceALCat.IsNULLOrEmpty())
            {
                return;
            }

            ALCategoryDAO aLCategoryDao = new ALCategoryDAO();
            LocDataDAO locDataDao = new LocDataDAO();
            IList<Obdalin.CYTELIO.OM.ALCategory> targetALCat = aLCategoryDao.GetAll();
            IList<Obdalin.CYTELIO.OM.LocData> targetALCatLoc = this.GetALCategoryLocalized();

            this.DALCategories = new Dictionary<Guid, Guid>();
            if (!targetALCat.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.ALCategory iC in targetALCat)
                {
                    Obdalin.CYTELIO.OM.ALCategory found = sourceALCat.SingleOrDefault(r => r.Code.Equals(iC.Code));
                    if (found != null)
                    {
                        this.DALCategories.Add(found.Id, iC.Id);
                        sourceALCat.Remove(found);
                    }
                }
            }
            // Source translations of AL categories that already have translations in the target
            // are left out.
            if (!targetALCatLoc.IsNULLOrEmpty() && !sourceALCatLoc.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.LocData found in targetALCatLoc)
                {
                    // verify target code civ is present in sourcecurrencycode
                    if (this.DALCategories.Values.Contains(found.Parent_Guid) &&
                        sourceALCatLoc.Where(r => r.Parent_Guid == DALCategories.First(x => x.Value.Equals(found.Parent_Guid)).Key).Count() != 0)
                    {
                        sourceALCatLoc = sourceALCatLoc.Except<Obdalin.CYTELIO.OM.LocData>(
                            sourceALCatLoc.Where(r => r.Parent_Guid == this.DALCategories.First(x => x.Value.Equals(found.Parent_Guid)).Key)).ToList<Obdalin.CYTELIO.OM.LocData>();
                    }
                }
            }

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.ALCategory s in sourceALCat)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DALCategories.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    aLCategoryDao.Insert(s);
                }
                if (!sourceALCatLoc.IsNULLOrEmpty())
                {
                    foreach (Obdalin.CYTELIO.OM.LocData d in sourceALCatLoc)
                    {
                        if (this.DALCategories != null && this.DALCategories.Keys.Contains(d.Parent_Guid))
                        {
                            d.Parent_Guid = this.DALCategories[d.Parent_Guid];
                            locDataDao.Insert(d);
                        }
                    }
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Category translation query joined to ALCategory, restricted to IType "A".
        /// </summary>
        private IList<Obdalin.CYTELIO.OM.LocData> GetALCategoryLocalized()
        {
            if (string.IsNullOrEmpty(this._languageAlt))
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.ALCategory).Name, typeof(Obdalin.CYTELIO.OM.ALCategory), Obdalin.CYTELIO.OM.FolderCategory.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language))
                    .Add(Condition.Eq(typeof(Obdalin.CYTELIO.OM.ALCategory).Name + "." + Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "A")).List<Obdalin.CYTELIO.OM.LocData>();
            }
            else
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.ALCategory).Name, typeof(Obdalin.CYTELIO.OM.ALCategory), Obdalin.CYTELIO.OM.FolderCategory.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Or(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language), Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._languageAlt)))
                    .Add(Condition.Eq(typeof(Obdalin.CYTELIO.OM.ALCategory).Name + "." + Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "A")).List<Obdalin.CYTELIO.OM.LocData>();
            }
        }

        /// <summary>
        /// Copies GL categories by matching Code, with their translations, and fills DGLCategories,
        /// which the CopyGLAccounts overload reads to rewrite GLCategory_Id. CopyData therefore
        /// runs this before any GL account copy.
        /// </summary>
        private void CopyGLCategories()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.GLCategory> sourceGLCat = new GLCategoryDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.GLCategory>();
            IList<Obdalin.CYTELIO.OM.LocData> sourceGLCatLoc = this.GetGLCategoryLocalized();
            this.SetBinding(false);

            if (sourceGLCat.IsNULLOrEmpty())
            {
                return;
            }

            GLCategoryDAO gLCategoryDao = new GLCategoryDAO();
            LocDataDAO locDataDao = new LocDataDAO();
            IList<Obdalin.CYTELIO.OM.GLCategory> targetGLCat = gLCategoryDao.GetAll();
            IList<Obdalin.CYTELIO.OM.LocData> targetGLCatLoc = this.GetGLCategoryLocalized();

            this.DGLCategories = new Dictionary<Guid, Guid>();
            if (!targetGLCat.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.GLCategory iC in targetGLCat)
                {
                    Obdalin.CYTELIO.OM.GLCategory found = sourceGLCat.SingleOrDefault(r => r.Code.Equals(iC.Code));
                    if (found != null)
                    {
                        this.DGLCategories.Add(found.Id, iC.Id);
                        sourceGLCat.Remove(found);
                    }
                }
            }
            // Source translations of GL categories that already have translations in the target
            // are left out.
            if (!targetGLCatLoc.IsNULLOrEmpty() && !sourceGLCatLoc.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.LocData found in targetGLCatLoc)
                {
                    // verify target code civ is present in sourcecurrencycode
                    if (this.DGLCategories.Values.Contains(found.Parent_Guid) &&
                        sourceGLCatLoc.Where(r => r.Parent_Guid == DGLCategories.First(x => x.Value.Equals(found.Parent_Guid)).Key).Count() != 0)
                    {
                        sourceGLCatLoc = sourceGLCatLoc.Except<Obdalin.CYTELIO.OM.LocData>(
                            sourceGLCatLoc.Where(r => r.Parent_Guid == this.DGLCategories.First(x => x.Value.Equals(found.Parent_Guid)).Key)).ToList<Obdalin.CYTELIO.OM.LocData>();
                    }
                }
            }

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.GLCategory s in sourceGLCat)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DGLCategories.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    gLCategoryDao.Insert(s);
                }
                if (!sourceGLCatLoc.IsNULLOrEmpty())
                {
                    foreach (Obdalin.CYTELIO.OM.LocData d in sourceGLCatLoc)
                    {
                        if (this.DGLCategories != null && this.DGLCategories.Keys.Contains(d.Parent_Guid))
                        {
                            d.Parent_Guid = this.DGLCategories[d.Parent_Guid];
                            locDataDao.Insert(d);
                        }
                    }
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Category translation query joined to GLCategory, restricted to IType "G".
        /// </summary>
        private IList<Obdalin.CYTELIO.OM.LocData> GetGLCategoryLocalized()
        {
            if (string.IsNullOrEmpty(this._languageAlt))
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.GLCategory).Name, typeof(Obdalin.CYTELIO.OM.GLCategory), Obdalin.CYTELIO.OM.FolderCategory.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language))
                    .Add(Condition.Eq(typeof(Obdalin.CYTELIO.OM.GLCategory).Name + "." + Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "G")).List<Obdalin.CYTELIO.OM.LocData>();
            }
            else
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.GLCategory).Name, typeof(Obdalin.CYTELIO.OM.GLCategory), Obdalin.CYTELIO.OM.FolderCategory.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Or(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language), Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._languageAlt)))
                    .Add(Condition.Eq(typeof(Obdalin.CYTELIO.OM.GLCategory).Name + "." + Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "G")).List<Obdalin.CYTELIO.OM.LocData>();
            }
        }

        /// <summary>
        /// Copies asset categories by matching Code, with their translations, and fills
        /// DAssetCategories.
        /// </summary>
        private void CopyAssetCategories()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.AssetCategory> sourceAsstCat = new AssetCategoryDAO().CreateCriteria().List<Obdalin.CYTELIO.OM.AssetCategory>();
            IList<Obdalin.CYTELIO.OM.LocData> sourceAsstCatLoc = this.GetAssetCategoryLocalized();
            this.SetBinding(false);

            if (sourceAsstCat.IsNULLOrEmpty())
            {
                return;
            }

            AssetCategoryDAO assetCategoryDao = new AssetCategoryDAO();
            LocDataDAO locDataDao = new LocDataDAO();
            IList<Obdalin.CYTELIO.OM.AssetCategory> targetAsstCat = assetCategoryDao.GetAll();
            IList<Obdalin.CYTELIO.OM.LocData> targetAsstCatLoc = this.GetAssetCategoryLocalized();

            this.DAssetCategories = new Dictionary<Guid, Guid>();
            if (!targetAsstCat.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.AssetCategory iC in targetAsstCat)
                {
                    Obdalin.CYTELIO.OM.AssetCategory found = sourceAsstCat.SingleOrDefault(r => r.Code.Equals(iC.Code));
                    if (found != null)
                    {
                        this.DAssetCategories.Add(found.Id, iC.Id);
                        sourceAsstCat.Remove(found);
                    }
                }
            }
            // Source translations of asset categories that already have translations in the target
            // are left out.
            if (!targetAsstCatLoc.IsNULLOrEmpty() && !sourceAsstCatLoc.IsNULLOrEmpty())
            {
                foreach (Obdalin.CYTELIO.OM.LocData found in targetAsstCatLoc)
                {
                    // verify target code civ is present in sourcecurrencycode
                    if (this.DAssetCategories.Values.Contains(found.Parent_Guid) &&
                        sourceAsstCatLoc.Where(r => r.Parent_Guid == DAssetCategories.First(x => x.Value.Equals(found.Parent_Guid)).Key).Count() != 0)
                    {
                        sourceAsstCatLoc = sourceAsstCatLoc.Except<Obdalin.CYTELIO.OM.LocData>(
                            sourceAsstCatLoc.Where(r => r.Parent_Guid == this.DAssetCategories.First(x => x.Value.Equals(found.Parent_Guid)).Key)).ToList<Obdalin.CYTELIO.OM.LocData>();
                    }
                }
            }

            using (DALTransaction session = new DALTransaction())
            {
                foreach (Obdalin.CYTELIO.OM.AssetCategory s in sourceAsstCat)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DAssetCategories.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    assetCategoryDao.Insert(s);
                }
                if (!sourceAsstCatLoc.IsNULLOrEmpty())
                {
                    foreach (Obdalin.CYTELIO.OM.LocData d in sourceAsstCatLoc)
                    {
                        if (this.DAssetCategories != null && this.DAssetCategories.Keys.Contains(d.Parent_Guid))
                        {
                            d.Parent_Guid = this.DAssetCategories[d.Parent_Guid];
                            locDataDao.Insert(d);
                        }
                    }
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Category translation query joined to AssetCategory, restricted to IType "T".
        /// </summary>
        private IList<Obdalin.CYTELIO.OM.LocData> GetAssetCategoryLocalized()
        {
            if (string.IsNullOrEmpty(this._languageAlt))
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.AssetCategory).Name, typeof(Obdalin.CYTELIO.OM.AssetCategory), Obdalin.CYTELIO.OM.FolderCategory.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language))
                    .Add(Condition.Eq(typeof(Obdalin.CYTELIO.OM.AssetCategory).Name + "." + Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "T")).List<Obdalin.CYTELIO.OM.LocData>();
            }
            else
            {
                return new LocDataDAO().CreateCriteria()
                    .CreateAlias(typeof(Obdalin.CYTELIO.OM.AssetCategory).Name, typeof(Obdalin.CYTELIO.OM.AssetCategory), Obdalin.CYTELIO.OM.FolderCategory.Names.Id, Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid)
                    .Add(Condition.Or(Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._language), Condition.Eq(Obdalin.CYTELIO.OM.LocData.Names.Language_Code, this._languageAlt)))
                    .Add(Condition.Eq(typeof(Obdalin.CYTELIO.OM.AssetCategory).Name + "." + Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "T")).List<Obdalin.CYTELIO.OM.LocData>();
            }
        }

        // GLAccounts and its family
        internal void CopyGLAccounts()
        {
            // Reads the whole source chart of accounts, its names, its translations in the chosen
            // languages and all central account types from the temporary database, then passes
            // them to the overload. accountLength is the code length of the first non-title
            // account. First throws when the source has none.
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.Accounting.GLAccount> sourceGLAccounts = new Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO().GetAll();
            int accountLength = sourceGLAccounts.First(r => !r.IsTitle).Code.Length;

            IList<Obdalin.CYTELIO.OM.Accounting.GLAccount_Name> sourceglname = BmGLAccountName.GetGLLocalizedName(this._language, this._languageAlt);

            IList<Obdalin.CYTELIO.OM.LocData> sourcelocdata = BmLocData.GetGLLocalizedLocData(this._language, this._languageAlt);

            IList<Obdalin.CYTELIO.OM.Accounting.CentralAccountType> sourceCat = new Obdalin.CYTELIO.DAL.Accounting.CentralAccountTypeDAO().GetAll();
            this.SetBinding(false);

            this.CopyGLAccounts(sourceGLAccounts, accountLength, sourceglname, sourcelocdata, sourceCat);
        }

        /// <summary>
        /// Writes a set of source GL accounts into the target. Codes are resized when accLength
        /// differs from SourceAccountLength, central account types are matched by code or inserted,
        /// names and translations are adjusted and remapped, and every account is linked to every
        /// book year. The collections passed in are changed in place: ids are replaced, matched
        /// central types are removed from catSource, and CopyDifferentLanguage may remove or
        /// relabel name and translation rows.
        /// </summary>
        private void CopyGLAccounts(IList<Obdalin.CYTELIO.OM.Accounting.GLAccount> glSource, int accLength,
            IList<Obdalin.CYTELIO.OM.Accounting.GLAccount_Name> glnameSource, IList<Obdalin.CYTELIO.OM.LocData> locdataSource, IList<Obdalin.CYTELIO.OM.Accounting.CentralAccountType> catSource)
        {
            Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO glAccountDao = new Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO();
            LocDataDAO locDataDao = new LocDataDAO();
            Obdalin.CYTELIO.DAL.Accounting.GLAccount_NameDAO glAccountNameDao = new Obdalin.CYTELIO.DAL.Accounting.GLAccount_NameDAO();
            Obdalin.CYTELIO.DAL.Accounting.CentralAccountTypeDAO cacDao = new Obdalin.CYTELIO.DAL.Accounting.CentralAccountTypeDAO();

            if (this.SourceAccountLength != accLength)
            {
                // Only non-title accounts are resized, and titles keep their codes. The list
                // passed holds the same objects as glSource, so any change the resize makes to
                // them shows in glSource.
                BmGLAccount.ResizeAccounts(accLength, this.SourceAccountLength, glSource.Where(r => !r.IsTitle).ToList<Obdalin.CYTELIO.OM.Accounting.GLAccount>(), this.TemplatePath);
            }

            IList<Obdalin.CYTELIO.OM.Accounting.CentralAccountType> targetCat = cacDao.GetAll();
            IList<Obdalin.CYTELIO.OM.LocData> targetLocal = locDataDao.GetAll();
            DCentralAccountTypes = new Dictionary<Guid, Guid>();
            DGLAccounts = new Dictionary<Guid, Guid>();

            // A target central type whose code appears more than once in the source stops the copy
            // with CopyGLAccountException. A single match is mapped to the target id and removed
            // from catSource, so only unmatched types are inserted.
            foreach (Obdalin.CYTELIO.OM.Accounting.CentralAccountType cat in targetCat)
            {
                IEnumerable<Obdalin.CYTELIO.OM.Accounting.CentralAccountType> foundcats = catSource.Where(r => r.Code.Equals(cat.Code));
                if (foundcats.Count() != 0)
                {
                    if (foundcats.Count() > 1)
                    {
                        throw new CopyGLAccountException();
                    }
                    DCentralAccountTypes.Add(foundcats.First().Id, cat.Id);
                    catSource.Remove(foundcats.First());
                }
            }

            // Translations of accounts that also have a GLAccount_Name row are dropped, so when
            // both exist the account's name comes from GLAccount_Name.
            if (!locdataSource.IsNULLOrEmpty())
            {
                if (!glnameSource.IsNULLOrEmpty())
                {
                    foreach (Obdalin.CYTELIO.OM.Accounting.GLAccount_Name item in glnameSource)
                    {
                        if (locdataSource.Any(r => r.Parent_Guid.Equals(item.GLAccount_Id)))
                        {
                            locdataSource = locdataSource.Except(locdataSource.Where(r => r.Parent_Guid.Equals(item.GLAccount_Id))).ToList<Obdalin.CYTELIO.OM.LocData>();
                        }
                    }
                }

                if (!targetLocal.IsNULLOrEmpty() && !locdataSource.IsNULLOrEmpty())
                {
                    foreach (Obdalin.CYTELIO.OM.LocData found in targetLocal)
                    {
                        if (DGLAccounts.Values.Contains(found.Parent_Guid) &&
                        locdataSource.Where(r => r.Parent_Guid == DGLAccounts.First(x => x.Value.Equals(found.Parent_Guid)).Key).Count() != 0)
                        {
                            locdataSource = locdataSource.Except(
                                locdataSource.Where(r => r.Parent_Guid == this.DGLAccounts.First(x => x.Value.Equals(found.Parent_Guid)).Key)).ToList<Obdalin.CYTELIO.OM.LocData>();
                        }
                    }
                }
            }

            // Book years are read after binding has been switched off, in the same state as the
            // other target reads of this method. The last one by Number receives the copied names,
            // and every one of them gets account links.
            IList<Obdalin.CYTELIO.OM.Accounting.BookYear> sourceBookyear = BmBookYear.GetAll();
            Obdalin.CYTELIO.DAL.Accounting.GLAccount_BookYearDAO glAccountBookyearDao = new Obdalin.CYTELIO.DAL.Accounting.GLAccount_BookYearDAO();

            using (DALTransaction session = new DALTransaction())
            {
                // Unmatched central types are inserted under new ids. They stay in catSource, so
                // the lookup in the account loop finds them under their new ids.
                foreach (Obdalin.CYTELIO.OM.Accounting.CentralAccountType s in catSource)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DCentralAccountTypes.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    cacDao.Insert(s);
                }

                // CopyDifferentLanguage runs before the ids are replaced, because it matches names
                // and translations to accounts by their source Id.
                if (!glnameSource.IsNULLOrEmpty())
                {
                    this.CopyDifferentLanguage<Obdalin.CYTELIO.OM.Accounting.GLAccount>(glSource.ToList<Obdalin.CYTELIO.OM.Accounting.GLAccount>(), glnameSource);
                }
                if (!locdataSource.IsNULLOrEmpty())
                {
                    this.CopyDifferentLanguage<Obdalin.CYTELIO.OM.Accounting.GLAccount>(glSource.ToList<Obdalin.CYTELIO.OM.Accounting.GLAccount>(), locdataSource);
                }

                foreach (Obdalin.CYTELIO.OM.Accounting.GLAccount s in glSource)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    this.DGLAccounts.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    // Links to the title, VAT, other accounts and deductibility rate are cleared
                    // rather than mapped, and IsToMatch, IsLocked and IsHidden are reset to false.
                    s.Title_Id = Guid.Empty;
                    s.GLCategory_Id = (this.DGLCategories != null && this.DGLCategories.Keys.Contains(s.GLCategory_Id)) ? this.DGLCategories[s.GLCategory_Id] : Guid.Empty;
                    s.Vat_Id = Guid.Empty;
                    s.CentralAccountType_Id = (this.DCentralAccountTypes != null && this.DCentralAccountTypes.Keys.Contains(s.CentralAccountType_Id)) ? this.DCentralAccountTypes[s.CentralAccountType_Id] : Guid.Empty;
                    // Looks up the central type by its already remapped id among the target types
                    // and the newly inserted ones, and adds the object to the account's
                    // CentralAccountTypes collection. Guid.Empty or an unknown id finds nothing,
                    // and nothing is added.
                    Obdalin.CYTELIO.OM.Accounting.CentralAccountType centralType = targetCat.Concat(catSource).FirstOrDefault(r => r.Id.Equals(s.CentralAccountType_Id));
                    if (centralType != null)
                    {
                        s.CentralAccountTypes.Add(centralType);
                    }
                    s.Currency_Id = (this.DCurrencies != null && this.DCurrencies.Keys.Contains(s.Currency_Id)) ? this.DCurrencies[s.Currency_Id] : Guid.Empty;
                    s.GLAccount_Id = Guid.Empty;
                    s.GLAccount2_Id = Guid.Empty;
                    s.GLAccount3_Id = Guid.Empty;
                    s.GLAccount4_Id = Guid.Empty;
                    s.DeductibilityRate_Id = Guid.Empty;
                    s.Modified = null;
                    s.ModifiedBy = Guid.Empty;
                    s.Version = 1;
                    s.IsToMatch = false;
                    s.IsLocked = false;
                    s.IsHidden = false;
                    glAccountDao.Insert(s);
                }
                // First throws InvalidOperationException when BmBookYear.GetAll returns no book
                // year, so Commit is never reached.
                Obdalin.CYTELIO.OM.Accounting.BookYear lastYear = sourceBookyear.OrderByDescending(r => r.Number).First();
                // Language
                if (!glnameSource.IsNULLOrEmpty())
                {
                    for (int i = 0; i < glnameSource.Count; i++)
                    {
                        Obdalin.CYTELIO.OM.Accounting.GLAccount_Name id = glnameSource[i];

                        // Name rows of accounts in DGLAccounts get a new id, the new account id
                        // and the last book year. Other rows are skipped. Names that
                        // CopyDifferentLanguage removed from the list are not inserted.
                        if (this.DGLAccounts != null && this.DGLAccounts.Keys.Contains(id.GLAccount_Id))
                        {
                            id.Id = IdentifierGenerator.NewGuids();
                            id.GLAccount_Id = this.DGLAccounts[id.GLAccount_Id];
                            id.BookYear_Id = lastYear.Id;
                            glAccountNameDao.Insert(id);
                        }
                    }
                }

                if (!locdataSource.IsNULLOrEmpty())
                {
                    foreach (Obdalin.CYTELIO.OM.LocData d in locdataSource)
                    {
                        // Inserts a translation only when its account was copied in this call,
                        // with Parent_Guid rewritten to the new account id.
                        if (this.DGLAccounts != null && this.DGLAccounts.Keys.Contains(d.Parent_Guid))
                        {
                            d.Parent_Guid = this.DGLAccounts[d.Parent_Guid];
                            locDataDao.Insert(d);
                        }
                    }
                }

                // link yearglaccounts
                foreach (Obdalin.CYTELIO.OM.Accounting.BookYear b in sourceBookyear)
                {
                    // Creates one GLAccount_BookYear row per book year and account, using the
                    // account ids replaced above. Example: 3 book years and 200 accounts insert
                    // 600 link rows.
                    Obdalin.CYTELIO.OM.Accounting.GLAccount_BookYear byglacc = null;
                    foreach (Obdalin.CYTELIO.OM.Accounting.GLAccount s in glSource)
                    {
                        byglacc = new Obdalin.CYTELIO.OM.Accounting.GLAccount_BookYear()
                        {
                            Id = IdentifierGenerator.NewGuids(),
                            BookYear_Id = b.Id,
                            GLAccount_Id = s.Id
                        };
                        glAccountBookyearDao.Insert(byglacc);
                    }
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Sets DisableBinding on the captured session and turns its shared connection on or off
        /// with the same value. With true, the DAO calls that follow read through the shared
        /// connection attached in CopyData. Every caller pairs a true with a false before touching
        /// the target.
        /// </summary>
        private void SetBinding(bool value)
        {
            this._source_session.DisableBinding = value;
            this._source_session.ActiveSharedConnection(value);
        }

        /// <summary>
        /// Copies only central account types, with the same code matching as the CopyGLAccounts
        /// overload: a target code found more than once in the source throws
        /// CopyGLAccountException, single matches are mapped, and the rest are inserted under new
        /// ids. DGLAccounts is reset to an empty map.
        /// </summary>
        private void CopySpecificAccountsStandAlone()
        {
            this.SetBinding(true);
            IList<Obdalin.CYTELIO.OM.Accounting.CentralAccountType> sourceCat = new Obdalin.CYTELIO.DAL.Accounting.CentralAccountTypeDAO().GetAll();
            this.SetBinding(false);

            Obdalin.CYTELIO.DAL.Accounting.CentralAccountTypeDAO cacDao = new Obdalin.CYTELIO.DAL.Accounting.CentralAccountTypeDAO();
            
            IList<Obdalin.CYTELIO.OM.Accounting.CentralAccountType> targetCat = cacDao.GetAll();
            this.DCentralAccountTypes = new Dictionary<Guid, Guid>();
            DGLAccounts = new Dictionary<Guid, Guid>();
            
            foreach (Obdalin.CYTELIO.OM.Accounting.CentralAccountType cat in targetCat)
            {
                IEnumerable<Obdalin.CYTELIO.OM.Accounting.CentralAccountType> foundcats = sourceCat.Where(r => r.Code.Equals(cat.Code));
                if (foundcats.Count() != 0)
                {
                    if (foundcats.Count() > 1)
                    {
                        throw new CopyGLAccountException();
                    }
                    this.DCentralAccountTypes.Add(foundcats.First().Id, cat.Id);
                    sourceCat.Remove(foundcats.First());
                }
            }

            using (DALTransaction session = new DALTransaction())
            { 
                foreach (Obdalin.CYTELIO.OM.Accounting.CentralAccountType s in sourceCat)
                {
                    Guid newOldId = IdentifierGenerator.NewGuids();
                    DCentralAccountTypes.Add(s.Id, newOldId);
                    s.Id = newOldId;
                    cacDao.Insert(s);
                }
                session.Commit();
            }
        }

        /// <summary>
        /// Adjusts the names of source objects before they are inserted, according to CopyOption,
        /// and may change the localized list that the caller inserts afterwards. BaseData changes
        /// nothing. DeleteNameAndDescription blanks Name and Description where the type has them.
        /// CorrespondLanguageFolder swaps each name with its translation. AddLanguageFolder blanks
        /// the names of objects whose Code appears in a template file.
        /// </summary>
        private void CopyDifferentLanguage<T>(List<T> objs, IList<Obdalin.CYTELIO.OM.LocData> localized)
        {
            // A null or empty list returns at once. objs[0] below needs at least one element, and
            // its runtime type decides which properties are checked.
            if (objs.IsNullOrEmpty())
            {
                return;
            }

            T obj0 = objs[0];
            Type type = obj0.GetType();

            switch (this.CopyOption)
            {
                case CopyFolderOption.BaseData:
                    break;
                case CopyFolderOption.DeleteNameAndDescription:
                    if (type.GetProperty("Name") != null)
                    {
                        foreach (T obj in objs)
                        {
                            obj.GetType().GetProperty("Name").SetValue(obj, string.Empty, null);
                        }
                    }
                    if (type.GetProperty("Description") != null)
                    {
                        foreach (T obj in objs)
                        {
                            obj.GetType().GetProperty("Description").SetValue(obj, string.Empty, null);
                        }
                    }
                    break;
                // Matches translations by the object's current Id, so this must run while the
                // objects still carry source ids. The object takes the translated name. With no
                // alternative language, the row is removed from the list so it is not inserted;
                // otherwise it is relabelled _languageAlt and keeps the old name. Example: Name
                // "A" with translation "B" gives the object "B" and an _languageAlt row named "A".
                case CopyFolderOption.CorrespondLanguageFolder:
                    foreach (T obj in objs)
                    {
                        PropertyInfo idProperty = obj.GetType().GetProperty("Id");
                        object idvalue = idProperty.GetValue(obj, null);

                        // Name is preferred. Description is used only when the type has no Name
                        // property, and a type with neither throws.
                        PropertyInfo namePropertyInfo = obj.GetType().GetProperty("Name") ?? obj.GetType().GetProperty("Description");
                        if (namePropertyInfo == null)
                        {
                            throw new Exception("Property Name and Description not found in object");
                        }

                        LocData locdata = localized.FirstOrDefault(r => r.Parent_Guid.Equals(idvalue));
                        if (locdata != null)
                        {
                            // GetValue(...).ToString() throws NullReferenceException when the
                            // current name is null.
                            string currentname = namePropertyInfo.GetValue(obj, null).ToString();
                            namePropertyInfo.SetValue(obj, locdata.Name, null);

                            if (string.IsNullOrEmpty(this._languageAlt))
                            {
                                localized.Remove(locdata);
                            }
                            else
                            {
                                // different language is chosen, just update the language and the name
                                locdata.Language_Code = this._languageAlt;
                                locdata.Name = currentname;
                            }
                        }
                    }
                    break;
                case CopyFolderOption.AddLanguageFolder:
                    // get the path to the template file
                    string filelang = !string.IsNullOrEmpty(this._source_folder.LegislationCountry.Code) ? this._source_folder.LegislationCountry.Code.ToLower() :"en";
                    // The template folder is the lower-cased legislation country code of the
                    // source folder, or "en" when that code is empty. Journal and CopyJournal use
                    // Tjournal.xml and GLAccount uses Tglaccount.xml. Any other type throws,
                    // because the path stays empty.
                    string templatepath = string.Empty;
                    if (type == typeof(Obdalin.CYTELIO.OM.Accounting.Journal) || type == typeof(CopyJournal))
                    {
                        // CopyJournal is treated as Journal, so the element name looked up in the
                        // template is Journal's full type name.
                        type = typeof(Obdalin.CYTELIO.OM.Accounting.Journal);
                        templatepath = Path.Combine(ConfigUtility.AppData, "localization", filelang, "resources", "default", "Tjournal.xml");
                    }
                    else if (type == typeof(Obdalin.CYTELIO.OM.Accounting.GLAccount))
                    {
                        templatepath = Path.Combine(ConfigUtility.AppData, "localization", filelang, "resources", "default", "Tglaccount.xml");
                    }

                    if (string.IsNullOrEmpty(templatepath))
                    {
                        throw new Exception("Template path is empty");
                    }
                    if (!File.Exists(templatepath))
                    {
                        throw new Exception(string.Format("{0} not found", templatepath));
                    }

                    XElement template = XElement.Load(templatepath);
                    if (template == null)
                    {
                        throw new Exception(string.Format("Could not read from file: {0}", templatepath));
                    }

                    // Items are the children of DataItems named after the type's full name. Each
                    // object is compared by its Code property, which must exist, or the
                    // GetProperty(...).GetValue call throws.
                    IEnumerable<XElement> xelements = template.Element("DataItems").Elements(type.FullName);
                    foreach (T obj in objs)
                    {
                        // get the object's code
                        string code = obj.GetType().GetProperty("Code").GetValue(obj, null).ToString();

                        foreach (XElement xe in xelements)
                        {
                            // Code is obligate in all localized classes, but not all has a name or a description
                            if (xe.Element("Code") != null && xe.Element("Code").Value == code)
                            {
                                string ogName = string.Empty;

                                if (xe.Element("Localized") != null && xe.Element("Localized").Element("Language") != null
                                    && xe.Element("Localized").Element("Language").Attribute("Code").Value == code)
                                {
                                    ogName = xe.Element("Localized").Element("Language").Element("Name").Value;
                                }
                                // Name and Description are each blanked inside their own try, so a
                                // type that lacks one of them still has the other cleared.
                                // GetProperty returns null for a missing property, and that
                                // failure is swallowed.
                                try
                                {
                                    obj.GetType().GetProperty("Name").SetValue(obj, string.Empty, null);
                                }
                                catch { }

                                try
                                {
                                    obj.GetType().GetProperty("Description").SetValue(obj, string.Empty, null);
                                }
                                catch { }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Offers the same options as the LocData overload, but for GLAccount_Name rows. In
        /// CorrespondLanguageFolder the object takes the name of the first row for its Id, and that
        /// row is always removed from glnames, so the name insert loop in CopyGLAccounts no longer
        /// sees it.
        /// </summary>
        private void CopyDifferentLanguage<T>(List<T> objs, IList<Obdalin.CYTELIO.OM.Accounting.GLAccount_Name> glnames)
        {
            if (objs.IsNullOrEmpty())
            {
                return;
            }

            T obj0 = objs[0];
            Type type = obj0.GetType();
            // Presence of Name and Description is checked once, on the first object's type, and
            // reused for every object in the list.
            bool isName = type.GetProperty("Name") != null;
            bool isDesc = type.GetProperty("Description") != null;

            switch (this.CopyOption)
            {
                case CopyFolderOption.BaseData:
                    break;
                case CopyFolderOption.DeleteNameAndDescription:
                    if (isName)
                    {
                        foreach (T obj in objs)
                        {
                            obj.GetType().GetProperty("Name").SetValue(obj, string.Empty, null);
                        }
                    }
                    if (isDesc)
                    {
                        foreach (T obj in objs)
                        {
                            obj.GetType().GetProperty("Description").SetValue(obj, string.Empty, null);
                        }
                    }
                    break;
                case CopyFolderOption.CorrespondLanguageFolder:
                    foreach (T obj in objs)
                    {
                        PropertyInfo idProperty = obj.GetType().GetProperty("Id");
                        object idvalue = idProperty.GetValue(obj, null);

                        PropertyInfo namePropertyInfo = obj.GetType().GetProperty("Name") ?? obj.GetType().GetProperty("Description");
                        if (namePropertyInfo == null)
                        {
                            throw new Exception("Property Name and Description not found in object");
                        }

                        // Compares the row's GLAccount_Id with the boxed source Id, so this too
                        // must run before the account ids are replaced.
                        Obdalin.CYTELIO.OM.Accounting.GLAccount_Name glname = glnames.FirstOrDefault(r => r.GLAccount_Id.Equals(idvalue));
                        if (glname != null)
                        {
                            namePropertyInfo.SetValue(obj, glname.Name, null);
                            glnames.Remove(glname);
                        }
                    }
                    break;
                case CopyFolderOption.AddLanguageFolder:
                    // get the path to the template file
                    string filelang = !string.IsNullOrEmpty(this._source_folder.LegislationCountry.Code) ? this._source_folder.LegislationCountry.Code.ToLower() : "en";
                    string templatepath = string.Empty;
                    // Unlike the LocData overload, this one maps no CopyJournal type: only Journal
                    // and GLAccount objects find a template, and any other type throws.
                    if (type == typeof(Obdalin.CYTELIO.OM.Accounting.Journal))
                    {
                        templatepath = Path.Combine(ConfigUtility.AppData, "localization", filelang, "resources", "default", "Tjournal.xml");
                    }
                    else if (type == typeof(Obdalin.CYTELIO.OM.Accounting.GLAccount))
                    {
                        templatepath = Path.Combine(ConfigUtility.AppData, "localization", filelang, "resources", "default", "Tglaccount.xml");
                    }

                    if (string.IsNullOrEmpty(templatepath))
                    {
                        throw new Exception("Template path is empty");
                    }
                    if (!File.Exists(templatepath))
                    {
                        throw new Exception(string.Format("{0} not found", templatepath));
                    }

                    XElement template = XElement.Load(templatepath);
                    if (template == null)
                    {
                        throw new Exception(string.Format("Could not read from file: {0}", templatepath));
                    }

                    // Same lookup as in the LocData overload: each object whose Code matches an
                    // item of its type in the template gets its Name and Description blanked, each
                    // inside its own try.
                    IEnumerable<XElement> xelements = template.Element("DataItems").Elements(type.FullName);
                    foreach (T obj in objs)
                    {
                        // get the object's code
                        string code = obj.GetType().GetProperty("Code").GetValue(obj, null).ToString();

                        foreach (XElement xe in xelements)
                        {
                            // Code is obligate in all localized classes, but not all has a name or a description
                            if (xe.Element("Code") != null && xe.Element("Code").Value == code)
                            {
                                string ogName = string.Empty;

                                if (xe.Element("Localized") != null && xe.Element("Localized").Element("Language") != null
                                    && xe.Element("Localized").Element("Language").Attribute("Code").Value == code)
                                {
                                    ogName = xe.Element("Localized").Element("Language").Element("Name").Value;
                                }
                                try
                                {
                                    obj.GetType().GetProperty("Name").SetValue(obj, string.Empty, null);
                                }
                                catch { }

                                try
                                {
                                    obj.GetType().GetProperty("Description").SetValue(obj, string.Empty, null);
                                }
                                catch { }
                            }
                        }
                    }
                    break;
            }
        }

        #endregion

    }
}
