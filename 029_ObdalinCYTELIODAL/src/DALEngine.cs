/*
 * Static data-access entry point that resolves connection strings, manages DAL sessions and
 * logins, and runs administrative work against a global database and per-folder local databases.
 * Configuration is read from the application config into static fields, and Connection,
 * ConnectionOM and GetConnection derive every connection string from it, caching per-folder
 * strings on the current session. Most public methods set UseDefaultSession to true inside try and
 * back to false in finally, so global queries can run even when no user session exists and the
 * temporary default session is removed afterwards. The remaining groups cover licence tokens and
 * checksums, custom assemblies and tables, database backup, restore and rename, synchronisation
 * packages, and client, key, nonce and token storage.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Security;
using log4net.Config;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.Beam;
using Obdalin.CYTELIO.DAL.Global;
using Obdalin.CYTELIO.DAL.ObdalinGeneralService;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Every member shown is static, so the fields below hold process-wide state shared by all
    /// callers; the class itself is never instantiated for its work.
    /// </summary>
    public sealed class DALEngine
    {
        /// <summary>
        /// Parsed configuration section. TryGetConfiguration sets it on first need, and
        /// LoginUser(byte[], byte[]) replaces it outright; it stays null until one of them
        /// succeeds.
        /// </summary>
        private static ConfigSection configuration;
        /// <summary>
        /// Parsed form of Connection, cached by the ConnectionOM property. It is cleared when
        /// Connection is blank, and a null parse result is retried on the next read.
        /// </summary>
        private static ConnectionOM _connectionOM;
        /// <summary>
        /// Latches to true once GetIsSetup reports that the global database exists. A false result
        /// is not cached, so the check repeats on every IsSettedUp read until it succeeds.
        /// </summary>
        private static bool _isSettedUp;

        /// <summary>
        /// Prefix mixed into every checksum built by CreateCheckSum. Changing it makes newly
        /// generated checksums differ from those already stored on tokens and held by clients, so
        /// IsCheckSumCorrect would stop matching until tokens are synchronised again.
        /// </summary>
        public const string PrivateKey = "<PRIVATE_KEY>";
        private const string PREFIX_EMPTY_BIOS = "VMBS";
        private const int NUMBER_OF_SUFFIX = 7;
        /// <summary>
        /// Binding built on the first read of GeneralServiceWSBinding and shared by every proxy
        /// this class creates, so settings changed on it affect all later proxies.
        /// </summary>
        private static BasicHttpBinding _generalServiceWSBinding;

        /// <summary>
        /// Configuration for DAL
        /// </summary>
        public static ConfigSection Configuration
        {
            get { return configuration; }
        }

        /// <summary>
        /// The connection object using to connect to Database
        /// </summary>
        public static ConnectionOM ConnectionOM
        {
            get
            {
                // Connection throws when configuration is missing, so this property can throw
                // rather than return null. A blank string clears the cached object and yields null
                // instead.
                if (string.IsNullOrEmpty(Connection.Trim()))
                {
                    _connectionOM = null;
                    return null;
                }
                // Parsed once and reused. Because Connection itself is cached, the same object is
                // returned from then on; only a null parse result causes a new attempt.
                if (_connectionOM == null)
                    _connectionOM = ConnectionSettings.FromString(Connection);
                return _connectionOM;
            }
        }

        /// <summary>
        /// The connection string using to connect to Database
        /// </summary>
        public static string Connection
        {
            get
            {
                // After the first successful resolution the string is served from _connection, so
                // later changes to configuration are not reflected in it.
                if (!string.IsNullOrEmpty(_connection))
                    return _connection;

                // Configuration is loaded lazily. TryGetConfiguration leaves it null when the
                // section is absent or lists no connections, and the checks below turn that into
                // an exception.
                if (configuration == null)
                    TryGetConfiguration();

                if (configuration == null)
                    throw new Exception("Config for obdalinDAL is missing. Go to https://wiki.example/wiki/display/SOW/Web.config for details");
                if (configuration.Setup == null)
                    throw new Exception("Config for setup is missing. Go to https://wiki.example/wiki/display/SOW/Web.config for details");
                if (string.IsNullOrWhiteSpace(configuration.Setup.UseConnection))
                    throw new Exception("Config for setup is missing. Go to https://wiki.example/wiki/display/SOW/Web.config for details");

                // Setup.UseConnection names the entry in Connections whose GlobalConnectionString
                // becomes the global connection; an unknown name is left to the collection
                // indexer.
                _connection = configuration.Connections[configuration.Setup.UseConnection].GlobalConnectionString;
                return _connection;
            }
        }

        /// <summary>
        /// Reads the named section from the application config. Only a section with at least one
        /// connection is stored; otherwise configuration keeps its previous value and false is
        /// returned.
        /// </summary>
        private static bool TryGetConfiguration()
        {
            var config = ConfigurationManager.GetSection("obdalinTDAL") as ConfigSection;
            if (config == null || config.Connections.IsNullOrEmpty())
                return false;
            configuration = config;
            return true;
        }

        private static bool _useDefaultSession;
        /// <summary>
        /// Switching on creates a default session only when no session is current, so code already
        /// running under a user session keeps that session. Switching off removes the current
        /// session only when it is flagged as default. This is why nested on/off pairs, such as
        /// LoginUser calling CreateSession, leave a user session created in between untouched.
        /// </summary>
        internal static bool UseDefaultSession
        {
            get { return _useDefaultSession; }
            set
            {
                if (value && CurrentContext == null)
                    CreateDefaultSession();
                else if (!value && CurrentContext != null && CurrentContext.IsDefaultSession)
                    TSessionManager.Instance.RemoveSession(CurrentContext);
                // The flag is stored after the session change, so an exception while creating or
                // removing the session leaves the previous value in place.
                _useDefaultSession = value;
            }
        }

        /// <summary>
        /// Shorthand that passes typeof(T) to the Type-based session overload.
        /// </summary>
        internal static string GetConnection<T>(TSession session)
        {
            return GetConnection(session, typeof(T));
        }

        /// <summary>
        /// Returns an empty string before the global database is set up or when no session is
        /// given. The session is activated first so its connection is refreshed; a default session
        /// then gets the global connection, while any other session resolves through its global
        /// folder.
        /// </summary>
        internal static string GetConnection(TSession session, Type entityType)
        {
            if (!IsSettedUp || session == null)
                return string.Empty;

            //activate the current session for refresh connection
            TSessionManager.Instance.Activate(session.Id);

            //get the default connection
            if (session.IsDefaultSession)
                return Connection;

            return GetConnection(session.GlobalFolder, entityType);
        }

        internal static string GetConnection<T>(Obdalin.CYTELIO.OM.Global.Folder folder)
        {
            return GetConnection(folder, typeof(T));
        }

        /// <summary>
        /// Resolution order: global entity types get the global string; otherwise the current
        /// session's active shared connection, then its cached string, then a new string built from
        /// the global one using the folder root's server and database name. Any missing piece
        /// (session, parse result, database or server name, or a database absent on that server)
        /// yields an empty string rather than an exception. The session used here is the session
        /// manager's current one, not a parameter.
        /// </summary>
        internal static string GetConnection(Obdalin.CYTELIO.OM.Global.Folder folder, Type entityType)
        {
            var globalConnection = Connection;
            //If the current entity is a global entity then return global connection string as defaut
            if (entityType == typeof(IObdalinGlobal))
                return globalConnection;

            //If the current entity is a global entity or the global connection is missing then return the global connection string
            if (entityType.GetInterface(typeof(IObdalinGlobal).FullName) != null || string.IsNullOrWhiteSpace(globalConnection))
                return globalConnection;

            var currentSession = TSessionManager.Instance.GetCurrentSession();
            if (currentSession == null)
                return string.Empty;

            // An active shared connection takes precedence over the session's own cached string.
            if (currentSession.IsActivedSharedConnection)
                return currentSession.SharedConnection.ConnectionString;

            //Return connection stored in current session
            if (!string.IsNullOrEmpty(currentSession.ConnectionString))
                return currentSession.ConnectionString;

            //Create a new local connection
            currentSession.ConnectionOM = ConnectionSettings.FromString(globalConnection);
            // The global string was just reparsed into a new object on the session, so the server
            // and database edits below leave the cached global ConnectionOM untouched. A parse
            // failure yields an empty string.
            if (currentSession.ConnectionOM == null)
                return string.Empty;

            // The database name comes from the folder's root; a null folder or root gives an empty
            // name and therefore an empty result.
            var databaseName = folder != null && folder.Root != null ? folder.Root.DBName : string.Empty;
            if (string.IsNullOrWhiteSpace(databaseName))
                return string.Empty;

            var serverName = folder != null && folder.Root != null && folder.Root.Server != null ? folder.Root.Server.Name : string.Empty;
            if (string.IsNullOrWhiteSpace(serverName))
                return string.Empty;

            // The server is switched before the existence check, so
            // DatabaseNeutralConnectionString points at the folder's server. Example: global
            // string on server A, folder root on server B with DBName D; the check asks server B
            // whether D exists.
            currentSession.ConnectionOM.ServerName = serverName;
            if (!DatabaseUtility.DatabaseExists(currentSession.ConnectionOM.DatabaseNeutralConnectionString, databaseName))
                return string.Empty;

            // Only after the check succeeds is the database name set and the finished string
            // cached on the session, so later calls take the cached-string return above.
            currentSession.ConnectionOM.DatabaseName = databaseName;
            currentSession.ConnectionString = currentSession.ConnectionOM.ConnectionString;
            return currentSession.ConnectionString;
        }

        /// <summary>
        /// Guarded so that a call while any session is current does nothing.
        /// </summary>
        internal static void CreateDefaultSession()
        {
            //Create a default context to performance
            if (CurrentContext == null)
            {
                TSessionManager.Instance.CreateDefaultSession();
            }
        }

        /// <summary>
        /// Uses the session manager's current session; with none, an empty string is returned.
        /// </summary>
        internal static string GetConnection<T>()
        {
            var session = TSessionManager.Instance.GetCurrentSession();
            return session == null ? string.Empty : GetConnection<T>(session);
        }

        /// <summary>
        /// Create global database and login super admin
        /// </summary>
        /// <param name="globalAdminLogin">The user name of the super admin</param>
        /// <param name="globalAdminPwd">The password of the super admin</param>
        public static void Setup(string globalAdminLogin, string globalAdminPwd)
        {
            //Create Global Database
            SetupGlobalDB(globalAdminLogin, globalAdminPwd);

            // Logging in straight after creation opens a session for the new global admin with the
            // same credentials, so the password must pass Verfify against what ConfigNewGlobal
            // stored.
            LoginUser(globalAdminLogin, globalAdminPwd);
        }

        /// <summary>
        /// Creates the global database, then seeds it with the admin account. If seeding fails
        /// after creation, the database is dropped and the exception rethrown; if creation itself
        /// fails, nothing is dropped because isGlobalDatabaseCreated is still false.
        /// </summary>
        private static void SetupGlobalDB(string globalAdminLogin, string globalAdminPwd)
        {
            var isGlobalDatabaseCreated = false;
            ConnectionOM connection = null;
            try
            {
                var conn = Connection;
                if (string.IsNullOrWhiteSpace(conn))
                    throw (new Exception("Connection string is empty"));

                connection = ConnectionSettings.FromString(conn);
                if (connection == null)
                    throw (new Exception("Connection string is incorrect format"));

                //Create New Database
                DatabaseUtility.CreateGlobal(connection);
                // Set only after CreateGlobal returns, so the rollback below never drops a
                // database this call did not create.
                isGlobalDatabaseCreated = true;

                //Import Data
                DatabaseUtility.ConfigNewGlobal(connection, globalAdminLogin, globalAdminPwd);
            }
            catch (Exception)
            {
                //rollback
                if (isGlobalDatabaseCreated)
                {
                    // connection is non-null here, because the flag is set only after parsing
                    // succeeded and the database was created from it.
                    DatabaseUtility.DropDatabase(connection.DatabaseNeutralConnectionString, connection.DatabaseName);
                }
                throw;
            }
        }

        internal static void ActiveDefaultSession(bool active)
        {
            UseDefaultSession = active;
        }

        /// <summary>
        /// The current context of session
        /// </summary>
        public static TSession CurrentContext
        {
            // Not cached: every read asks the session manager, so two reads can differ if the
            // current session changes in between.
            get { return TSessionManager.Instance.GetCurrentSession(); }
        }

        /// <summary>
        /// Update book year
        /// </summary>
        /// <param name="currentBookYear">New book year to change to</param>
        public static void ChangeContextValues(Obdalin.CYTELIO.OM.Accounting.BookYear currentBookYear)
        {
            //Cannot change the context if there is no active context
            if (CurrentContext == null)
                return;
            // The null check follows the session check, so a null book year with no active session
            // returns silently instead of throwing.
            if (currentBookYear == null)
            {
                throw new Exception("The BookYear can't empty");
            }
            CurrentContext.BookYear = currentBookYear;
        }

        public static void ChangeContextValues(Obdalin.CYTELIO.OM.Global.Folder folder)
        {
            //Cannot change the context if there is no active context
            if (CurrentContext == null)
                return;

            // Delegates to the session; like the other overloads, it does nothing when no session
            // is active.
            CurrentContext.ChangeContextValues(folder);
        }

        /// <summary>
        /// Change language for report and output of current session
        /// </summary>
        /// <param name="languageReporting">Language to set for report</param>
        /// <param name="languageThird">Language to set for third</param>
        public static void ChangeContextValues(OM.Language languageReporting, OM.Language languageThird)
        {
            //Cannot change the context if there is no active context
            if (CurrentContext == null)
                return;

            CurrentContext.ChangeContextValues(languageReporting, languageThird);
        }

        /// <summary>
        /// Change status of current session
        /// </summary>
        /// <param name="status">New session status</param>
        /// <param name="folder">Working folder</param>
        public static void ChangeContextStatus(SessionStatus status, Obdalin.CYTELIO.OM.Global.Folder folder = null)
        {
            // CurrentContext is dereferenced without a guard, so an active session is a
            // precondition; without one a NullReferenceException is raised.
            CurrentContext.ChangeContextStatus(status, folder);
        }

        /// <summary>
        /// Returns the current session, or throws NoActiveDALSessionException when none is active.
        /// </summary>
        public static TSession IsValidContext()
        {
            if (CurrentContext == null)
            {
                throw (new NoActiveDALSessionException());
            }
            return CurrentContext;
        }

        /// <summary>
        /// Looks up users by login in the global database under a default session. No match or a
        /// failed password check returns null, and more than one match throws. On success
        /// CreateSession opens and authenticates a user session; the finally only removes a session
        /// flagged as default, so that user session survives.
        /// </summary>
        public static User LoginUser(string loginName, string password)
        {
            try
            {
                UseDefaultSession = true;
                var users = BmGlobalUser.Get(loginName);
                if (users.IsNULLOrEmpty())
                {
                    return null;
                }
                // Duplicate logins are treated as a data error rather than picking one of them.
                if (users.Count > 1)
                {
                    throw new Exception(string.Format("There are multi users found with login {0}", loginName));
                }

                if (!Verfify(users[0], password))
                {
                    return null;
                }
                CreateSession(users[0]);
                return users[0];
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Restores a login from a context blob: the bytes are ASCII text of a Base64 string, whose
        /// decoded bytes are read as UTF-16 JSON, and only the GlobalUserId field is used. No
        /// password is checked; a user that cannot be loaded yields null.
        /// </summary>
        public static User LoginUser(byte[] DalContext)
        {
            try
            {
                //Convert from base64 to string
                var convertedContext = Convert.FromBase64String((Encoding.ASCII.GetString(DalContext)));
                //Convert from utf8 back to string
                var utf8Endcode = Encoding.Unicode.GetString(convertedContext);
                //Json back to object
                var global_user_id = JsonUtility.DeserializeField<Guid>("GlobalUserId", utf8Endcode);

                // Switched on only after decoding, so a malformed blob throws before any default
                // session is created.
                UseDefaultSession = true;
                var user = new UserDAO().Load(global_user_id);

                if (user == null)
                    return null;

                CreateSession(user);
                return user;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Invoked by exchange web service
        /// </summary>
        /// <param name="DalConfig"></param>
        /// <param name="DalContext"></param>
        public static void LoginUser(byte[] DalConfig, byte[] DalContext)
        {
            // The serialized configuration replaces the static configuration for the whole
            // process, and log4net is configured from the application config before the session is
            // rebuilt.
            var config = new ConfigSection();
            config.Deserialize(DalConfig);
            configuration = config;
            XmlConfigurator.Configure();
            // The deserialized session serves only as a source of ids and cached values; a new
            // session is created below and filled from it.
            var context = TSession.Deserialize(DalContext);

            // The user is loaded under a default session that is removed right away, before
            // CreateSession opens the real session.
            UseDefaultSession = true;
            context.GlobalUser = new UserDAO().Load(context.GlobalUserId);
            UseDefaultSession = false;

            // The assignments below write to CurrentContext, relying on CreateSession having made
            // the new session current.
            CreateSession(context.GlobalUser);
            CurrentContext.GlobalFolderId = context.GlobalFolderId;
            CurrentContext.FolderId = context.FolderId;
            CurrentContext.GlobalUserId = context.GlobalUserId;
            CurrentContext.LicenceId = context.LicenceId;
            CurrentContext.BookYearId = context.BookYearId;
            CurrentContext.LanguageDefaultId = context.LanguageDefaultId;
            CurrentContext.LanguageReportingId = context.LanguageReportingId;
            CurrentContext.LanguageThirdId = context.LanguageThirdId;

            // Related entities are reloaded by id from the databases instead of being taken from
            // the blob.
            CurrentContext.GlobalFolder = new Obdalin.CYTELIO.DAL.Global.FolderDAO().Load(context.GlobalFolderId);
            CurrentContext.LocalFolder = new FolderDAO().Load(context.FolderId);
            CurrentContext.GlobalUser = new UserDAO().Load(context.GlobalUserId);
            CurrentContext.Licence = new LicenceDAO().Load(context.LicenceId);
            CurrentContext.BookYear = new BookYearDAO().Load(context.BookYearId);
            CurrentContext.LanguageDefault = new LanguageDAO().Load(context.LanguageDefaultId);
            // Language ids are optional; Guid.Empty leaves the reporting or third language unset.
            if (CurrentContext.LanguageReportingId != Guid.Empty)
                CurrentContext.LanguageReporting = new LanguageDAO().Load(context.LanguageReportingId);

            if (CurrentContext.LanguageThirdId != Guid.Empty)
                CurrentContext.LanguageThird = new LanguageDAO().Load(context.LanguageThirdId);
            CurrentContext.CustomEntityMetas = context.CustomEntityMetas;
            CurrentContext.CustomizedClasses = context.CustomizedClasses;
            CurrentContext.LanguageReportingCodes = context.LanguageReportingCodes;
            CurrentContext.LanguageThirdCodes = context.LanguageThirdCodes;

            // For non-admin users the language objects carried in the blob are applied through
            // ChangeContextValues, and the book year is reloaded when its id is set.
            if (!context.GlobalUser.IsGlobalAdmin)
            {
                ChangeContextValues(context.LanguageReporting, context.LanguageThird);
                if (context.BookYearId.IsSet())
                {
                    var bookYear = new BookYearDAO().Load(context.BookYearId);
                    CurrentContext.BookYear = bookYear;
                }
            }
        }

        /// <summary>
        /// Login user on super mode
        /// </summary>
        /// <param name="user">Current user trying to login</param>
        private static void CreateSession(User user)
        {
            try
            {
                UseDefaultSession = true;
                var context = TSessionManager.Instance.CreateSession(user);
                log.Info("Load license without default filter");
                // The licence is matched by the user's Licence_Id using CreateCriteria(false), the
                // variant the log line describes as loading without the default filter.
                context.UserLicence =
                    new LicenceDAO().CreateCriteria(false).Add(Condition.Eq(Licence.Names.Id, user.Licence_Id)).
                        UniqueResult<Licence>();
                // Written through CurrentContext, so the new session must be current at this
                // point.
                CurrentContext.IsAuthenticated = true;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Verify the input of user
        /// </summary>
        /// <param name="user"></param>
        /// <param name="input"></param>
        /// <returns>true if success, false if failed</returns>
        private static bool Verfify(User user, string input)
        {
            if (user == null || string.IsNullOrWhiteSpace(input))
                return false;

            //secure encrypted password
            return DatabaseUtility.MatchesSha1Hash(user.Licence != null ? user.Licence.Code : string.Empty, input, user.Login, user.Password);
        }

        /// <summary>
        /// Encrypt the password of user with their credential information
        /// </summary>
        /// <param name="user"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        private static string Encrypt(User user, string input)
        {
            if (user == null)
                return string.Empty;

            var licenceCode = user.Licence != null ? user.Licence.Code : string.Empty;
            var password = string.IsNullOrEmpty(input) ? user.Password : input.ToUpper();
            return DatabaseUtility.HashSha1(licenceCode, password, user.Login);

        }

        /// <summary>
        /// Check login exists?
        /// </summary>
        /// <param name="loginName"></param>
        /// <returns></returns>
        public static bool LoginExists(string loginName)
        {
            try
            {
                UseDefaultSession = true;
                return new UserDAO().
                    CreateCriteria().
                    Add(Condition.Eq(User.Names.Login, loginName)).
                    SetProjection(Projections.Count(User.Names.Id)).
                    UniqueResult<int>() > 0;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Login user by login name and email
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="email"></param>
        /// <returns></returns>
        public static User LoginUserByEmail(string loginName, string email)
        {
            try
            {
                UseDefaultSession = true;
                var users = BmGlobalUser.Get(loginName, email);
                if (users.IsNULLOrEmpty())
                {
                    return null;
                }
                if (users.Count > 1)
                {
                    throw new Exception(string.Format("There are multi users found with login {0} and email {1}", loginName, email));
                }
                CreateSession(users[0]);
                // CreateSession has already set this flag; the assignment repeats it on the same
                // current session.
                CurrentContext.IsAuthenticated = true;
                return users[0];
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Destroy the current context of session
        /// </summary>
        public static void LogOff()
        {
            log.Info("Log off!");
            if (CurrentContext != null)
            {
                CurrentContext.IsAuthenticated = false;
            }

            TSessionManager.Instance.TerminateSession();
        }

        /// <summary>
        /// Destroy all context of session in current thread and reset to default context
        /// </summary>
        public static void LogOffFolder()
        {
            log.Info("Log off from folder");
            var user = CurrentContext.GlobalUser;
            LogOff();
            TSessionManager.Instance.CreateSession(user);
        }

        /// <summary>
        /// Create a new user for the licence
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static User CreateUser(Licence licence, string loginName, string password)
        {
            var user = new User
                        {
                            Licence = licence,
                            Login = loginName,
                            EmailAddress = loginName,
                            FullName = string.Empty
                        };
            user.Password = Encrypt(user, password);

            return user;
        }

        /// <summary>
        /// Loads a stored login record by id, checks its checksum, then runs the full LoginUser
        /// with the record's stored password value. A blank id, a missing record, an empty checksum
        /// or a mismatch returns null.
        /// </summary>
        public static User ValidateLogin(string loginId)
        {
            if (string.IsNullOrWhiteSpace(loginId))
                return null;
            try
            {
                User user = null;
                UseDefaultSession = true;
                Login login = BmGlobalLogin.Get(loginId);
                // The default session is released before LoginUser, which manages its own.
                UseDefaultSession = false;
                if (login != null && !string.IsNullOrWhiteSpace(login.CheckSum) && ValidateCheckSum(login))
                {
                    user = LoginUser(login.UserLogin, login.EncryptedPassword);
                }
                return user;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Recomputes the checksum from the stored password value, the upper-cased login and a
        /// stamp of the login time, then compares it ordinally with the stored value.
        /// LoginDateTime.Value throws when the time is missing.
        /// </summary>
        private static bool ValidateCheckSum(Login login)
        {
            if (login == null)
            {
                log.Warn("login is null");
                return false;
            }
            var password = login.EncryptedPassword;
            var userlogin = login.UserLogin.ToUpper();
            var date = login.LoginDateTime.Value;
            // Parts are concatenated without zero-padding, so the stamp varies in length; whatever
            // produced the stored checksum must build it the same way. Example: 9:05:07
            // contributes 957 at the end.
            var stamp = date.Year + "" + date.Month + "" + date.Day + "" + date.Hour + "" + date.Minute + "" + date.Second;
            var checksum = DatabaseUtility.HashSha1(password, userlogin, stamp);
            return string.Equals(checksum, login.CheckSum);
        }

        /// <summary>
        /// Runs the global upgrade scripts against the given connection string.
        /// </summary>
        internal static void RunGlobalUpdateScript(string conn)
        {
            log.Info("Run update script for Global");
            new UpgradeController(conn).RunUpdateScript(UpgradeTarget.Global);
        }

        /// <summary>
        /// Runs the root upgrade scripts for a folder's local database. GetConnection can return an
        /// empty string (see its checks), which is passed on unchanged.
        /// </summary>
        internal static void RunRootUpdateScript(Obdalin.CYTELIO.OM.Global.Folder folder)
        {
            log.Info("Run update script for Local folder");
            new UpgradeController(DALEngine.GetConnection<Obdalin.CYTELIO.OM.Folder>(folder)).RunUpdateScript(UpgradeTarget.Root);
        }

        internal static bool _check_update_script_global = true;

        /// <summary>
        /// The first read that finds the global database also runs the global upgrade scripts
        /// through GetIsSetup.
        /// </summary>
        public static bool IsSettedUp
        {
            get
            {
                if (!_isSettedUp)
                {
                    _isSettedUp = GetIsSetup();
                }
                return _isSettedUp;
            }
        }

        /// <summary>
        /// Returns false for a blank or unparseable connection string. Otherwise checks that the
        /// configured global database exists and, if so, runs the global update script before
        /// returning true. Any exception, including one from the upgrade, is wrapped with a
        /// GetIsSetup message.
        /// </summary>
        private static bool GetIsSetup()
        {
            try
            {
                var conn = Connection;
                if (string.IsNullOrWhiteSpace(conn))
                {
                    return false;
                }
                var connection = ConnectionSettings.FromString(conn);
                if (connection == null)
                {
                    return false;
                }
                var isExists = DatabaseUtility.DatabaseExists(connection.DatabaseNeutralConnectionString, connection.DatabaseName);
                if (isExists)
                {
                    RunGlobalUpdateScript(conn);
                }
                return isExists;
            }
            catch (Exception ex)
            {
                throw new Exception("GetIsSetup ", ex);
            }
        }

        /// <summary>
        /// Cache behind the Connection property; empty means not yet resolved.
        /// </summary>
        private static string _connection = string.Empty;

        /// <summary>
        /// Log and log resolve to the same logger name, since GetCurrentMethod in a static field
        /// initializer returns a member declared on DALEngine.
        /// </summary>
        private static log4net.ILog Log = log4net.LogManager.GetLogger(typeof(DALEngine));
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Does nothing without a session; otherwise the flag is handed to the session's own
        /// CleanCached.
        /// </summary>
        internal static void CleanCached(bool isGlobal)
        {
            var currentSession = CurrentContext;
            if (currentSession == null)
            {
                return;
            }
            if (isGlobal)
                currentSession.CleanCached(isGlobal);
            else
                currentSession.CleanCached(false);
        }

        /// <summary>
        /// Escapes a name for use between square brackets by doubling the closing bracket: a]b
        /// becomes a]]b, written as [a]]b]. Null passes through.
        /// </summary>
        private static string EscapeSqlIdentifier(string value)
        {
            return value == null ? null : value.Replace("]", "]]");
        }

        /// <summary>
        /// Escapes text for a single-quoted SQL literal by doubling quotes: it's becomes it''s.
        /// Null passes through.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Renames a folder's local database to licence code + _ + newCode and updates code and
        /// name in the global Root and Folder tables and in the local Folder table. Example:
        /// licence code 123 and new code F01 give database 123_F01. The current session's
        /// connection is then pointed at the renamed database, so later local queries reach it.
        /// </summary>
        public static void ChangeFolderCodeAndName(Obdalin.CYTELIO.OM.Global.Folder folder, string newCode,
                                                  string newName)
        {
            try
            {
                var connectionOm = ConnectionSettings.FromString(Connection);
                if (connectionOm == null)
                {
                    throw new ArgumentNullException("Connection cannot be null or empty");
                }
                // Validation runs after parsing the connection, so a configuration problem is
                // reported before bad arguments.
                if (string.IsNullOrWhiteSpace(newCode) || string.IsNullOrWhiteSpace(newName) || folder == null)
                {
                    throw new ArgumentNullException("Parameters cannot be null or empty");
                }
                // The old name is trimmed; a folder without a root, or with a blank DBName, is
                // rejected.
                string databaseName = folder.Root != null ? folder.Root.DBName.Trim() : string.Empty;
                if (string.IsNullOrWhiteSpace(databaseName))
                {
                    throw new ArgumentNullException("DatabaseName cannot be null or empty");
                }
                // Only the licence code is trimmed; newCode is used as given. Without a licence
                // the name is empty and rejected.
                string newDatabaseName = folder.Licence != null ? (folder.Licence.Code.Trim() + "_" + newCode) : string.Empty;
                if (string.IsNullOrWhiteSpace(newDatabaseName))
                {
                    throw new ArgumentNullException("New DatabaseName cannot be null or empty");
                }

                #region Network

                var sb = new StringBuilder();
                //Global
                sb.AppendLine(string.Format("IF EXISTS (SELECT name FROM sys.databases WHERE name = N'{0}')", EscapeSqlLiteral(databaseName)));
                sb.AppendLine("BEGIN");
                // SINGLE_USER WITH ROLLBACK IMMEDIATE rolls back and disconnects other connections
                // so the rename is not blocked; MULTI_USER is restored before MODIFY NAME.
                sb.AppendLine(string.Format("ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE", EscapeSqlIdentifier(databaseName)));
                sb.AppendLine(string.Format("ALTER DATABASE [{0}] SET MULTI_USER", EscapeSqlIdentifier(databaseName)));
                sb.AppendLine(string.Format("ALTER DATABASE [{0}] MODIFY NAME = [{1}]", EscapeSqlIdentifier(databaseName), EscapeSqlIdentifier(newDatabaseName)));
                sb.AppendLine("END");
                //Change Folder
                sb.AppendLine(string.Format("UPDATE [Root] SET [Code] = N'{0}', [Name] = N'{1}', [DBName] = N'{2}' WHERE [Id] = '{3}'", EscapeSqlLiteral(newCode), EscapeSqlLiteral(newName), EscapeSqlLiteral(newDatabaseName), folder.Root_Id));
                sb.AppendLine(string.Format("UPDATE [Folder] SET [Code] = N'{0}', [Name] = N'{1}' WHERE [Id] = '{2}'", EscapeSqlLiteral(newCode), EscapeSqlLiteral(newName), folder.Id));
                // The global batch renames the database and updates Root (code, name, DBName) and
                // Folder together; the ids are Guids formatted into the text, and the other values
                // are escaped as literals.
                DatabaseUtility.ExecuteFullBatchQuery(connectionOm.ConnectionString, sb.ToString(), "");

                //Local
                sb.Length = 0;
                sb.AppendLine(string.Format("UPDATE [Folder] SET [Code] = N'{0}', [Name] = N'{1}' WHERE [Id] = '{2}'", EscapeSqlLiteral(newCode), EscapeSqlLiteral(newName), folder.Id));
                // The same Folder update is sent to the renamed local database by passing
                // newDatabaseName as the target, so it must run after the global batch has renamed
                // it.
                DatabaseUtility.ExecuteFullBatchQuery(connectionOm.ConnectionString, sb.ToString(), newDatabaseName);

                #endregion Network

                // Reusing the parsed global connection with the new database name gives the local
                // connection string stored on the session.
                connectionOm.DatabaseName = newDatabaseName;

                var currentSession = CurrentContext;
                if (currentSession != null)
                {
                    currentSession.ConnectionOM = connectionOm;
                    currentSession.ConnectionString = connectionOm.ConnectionString;
                }
            }
            catch (Exception ex)
            {
                log.Error(ExceptionUtility.GetExceptionStackTrace(ex));
                throw;
            }
        }

        /// <summary>
        /// Runs one batch on the global database; the sys.databases lookup runs only when a Root
        /// row references localDatabaseName. ExecuteScalar then yields the name, or nothing when
        /// either check fails, so true means the database is both registered and present on the
        /// server. A null folder returns false before any query.
        /// </summary>
        public static bool IsExistLocalDatabase(Obdalin.CYTELIO.OM.Global.Folder folder, string localDatabaseName)
        {
            if (folder == null)
            {
                return false;
            }
            try
            {
                var connectionOm = ConnectionSettings.FromString(Connection);
                if (connectionOm == null)
                {
                    throw new ArgumentNullException("Connection cannot be null or empty");
                }
                if (string.IsNullOrWhiteSpace(connectionOm.DatabaseName))
                {
                    throw new ArgumentNullException("Global Database cannot be null or empty");
                }

                var sb = new StringBuilder();
                sb.AppendLine(string.Format("IF EXISTS (SELECT [Code] FROM [Root] WHERE [DBName] = N'{0}')", EscapeSqlLiteral(localDatabaseName)));
                sb.AppendLine("BEGIN");
                sb.AppendLine(string.Format("SELECT name FROM sys.databases WHERE name = N'{0}'", EscapeSqlLiteral(localDatabaseName)));
                sb.AppendLine("END");

                var obj = DatabaseUtility.ExecuteScalar(connectionOm.ConnectionString, sb.ToString(), string.Empty);
                // Null or a blank value counts as not found.
                if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
                {
                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
                log.Error(ExceptionUtility.GetExceptionStackTrace(ex));
                throw;
            }

        }

        /// <summary>
        /// Restores a backup file into localDatabaseName on the global server. An empty database is
        /// created first so SQL Server assigns it physical files; the backup's file list is read,
        /// each logical file is relocated onto the new database's file of the same kind, and
        /// REPLACE lets the restore overwrite the empty database. A null folder returns without
        /// doing anything.
        /// </summary>
        public static void RecoveryDatabase(Obdalin.CYTELIO.OM.Global.Folder folder, string localDatabaseName, string backupFilePath)
        {
            if (folder == null)
            {
                return;
            }
            try
            {
                var connectionOm = ConnectionSettings.FromString(Connection);
                if (connectionOm == null)
                {
                    throw new ArgumentNullException("Connection cannot be null or empty");
                }
                if (string.IsNullOrWhiteSpace(connectionOm.DatabaseName))
                {
                    throw new ArgumentNullException("Global Database cannot be null or empty");
                }
                if (string.IsNullOrWhiteSpace(backupFilePath))
                {
                    throw new ArgumentNullException("Backup FilePath cannot be null or empty");
                }
                // File.Exists checks the path on this process's machine, while RESTORE reads it on
                // the database server, so the path must be valid in both places.
                if (!File.Exists(backupFilePath))
                {
                    throw new ArgumentNullException("Backup FilePath doesn't exist");
                }

                DatabaseUtility.CreateDatabase(connectionOm.ConnectionString, localDatabaseName);

                var sql = new StringBuilder();
                // Opens the restore statement. MOVE clauses appended below each end in a comma and
                // space, and the fixed NOUNLOAD, REPLACE tail closes the list. Example: RESTORE
                // DATABASE [D] FROM disk='p' WITH FILE = 1, MOVE N'x' TO N'y', MOVE N'z' TO N'w',
                // NOUNLOAD, REPLACE.
                sql.AppendFormat("RESTORE DATABASE [{0}] FROM disk='{1}' WITH FILE = 1, ", EscapeSqlIdentifier(localDatabaseName), EscapeSqlLiteral(backupFilePath));

                // RESTORE FILELISTONLY returns one row per file in the backup, with Type D for
                // data files and L for log files.
                using (var command = new SqlCommand(String.Format("RESTORE FILELISTONLY FROM DISK = '{0}'", EscapeSqlLiteral(backupFilePath))))
                using (var reader = DatabaseUtility.ExecuteDataReader(connectionOm.ConnectionString, command))
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // A data file is moved to the physical path of the new database's type
                            // 0 (rows) file; log files below use its type 1 file.
                            if ((string)reader["Type"] == "D")
                            {
                                var tmp = (string)DatabaseUtility.ExecuteScalar(connectionOm.ConnectionString, String.Format("SELECT physical_name FROM [{0}].sys.database_files WHERE type=0", EscapeSqlIdentifier(localDatabaseName)), String.Empty);
                                if (tmp == null)
                                    throw new ArgumentNullException("Something is wrong on SQL, cannot read data file list");
                                sql.AppendFormat("MOVE N'{0}' TO N'{1}', ", EscapeSqlLiteral(reader["LogicalName"].ToString()), EscapeSqlLiteral(tmp));
                            }
                            else if ((string)reader["Type"] == "L")
                            {
                                var tmp = (string)DatabaseUtility.ExecuteScalar(connectionOm.ConnectionString, String.Format("SELECT physical_name FROM [{0}].sys.database_files WHERE type=1", EscapeSqlIdentifier(localDatabaseName)), String.Empty);
                                if (tmp == null)
                                    throw new ArgumentNullException("Something is wrong on SQL, cannot read data file list");
                                sql.AppendFormat("MOVE N'{0}' TO N'{1}', ", EscapeSqlLiteral(reader["LogicalName"].ToString()), EscapeSqlLiteral(tmp));
                            }
                        }
                    }
                }

                // REPLACE allows the restore to overwrite the database created above even though
                // the backup comes from a different database.
                sql.Append("NOUNLOAD, REPLACE");
                DatabaseUtility.ExecuteFullBatchQuery(connectionOm.ConnectionString, sql.ToString(), "");
            }
            catch (Exception ex)
            {
                log.Error(ExceptionUtility.GetExceptionStackTrace(ex));
                throw;
            }

        }

        /// <summary>
        /// Writes a full backup of localDatabaseName to backupFilePath through the global
        /// connection. WITH FORMAT starts a new media set at that path, overwriting any backup sets
        /// already there. The global database name is only checked for being present; a null folder
        /// returns without doing anything.
        /// </summary>
        public static void BackupDatabase(Obdalin.CYTELIO.OM.Global.Folder folder, string localDatabaseName, string backupFilePath)
        {
            if (folder == null)
            {
                return;
            }
            try
            {
                var connectionOm = ConnectionSettings.FromString(Connection);
                if (connectionOm == null)
                {
                    throw new ArgumentNullException("Connection cannot be null or empty");
                }
                if (string.IsNullOrWhiteSpace(connectionOm.DatabaseName))
                {
                    throw new ArgumentNullException("Global Database cannot be null or empty");
                }
                log.DebugFormat("Request to backup database '{0}' on server = {1}", localDatabaseName, connectionOm.ServerName);
                var cm = string.Format("BACKUP DATABASE [{0}] TO disk='{1}' WITH FORMAT", EscapeSqlIdentifier(localDatabaseName), EscapeSqlLiteral(backupFilePath));
                DatabaseUtility.ExecuteBatchQuery(
                    connectionOm.ConnectionString,
                    cm,
                    false,
                    "",
                    ""
                    );

            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
        }


        /// <summary>
        /// Downgrade version for current connection, the version the version which need for downgrade
        /// </summary>
        /// <param name="fromVersion">From version</param>
        /// <param name="toVersion">To version</param>
        public static void Downgrade(DALVersion fromVersion, DALVersion toVersion)
        {
            try
            {
                var currentSession = CurrentContext;
                if (currentSession == null)
                {
                    return;
                }
                currentSession.Downgrade(fromVersion, toVersion);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Built once and cached. Every message and reader limit is raised to Int32.MaxValue so
        /// large responses are accepted. TransportCredentialOnly with Basic client credentials
        /// pairs with the user name and password set on each proxy in CreateGeneralServiceProxy.
        /// </summary>
        internal static BasicHttpBinding GeneralServiceWSBinding
        {
            get
            {
                if (_generalServiceWSBinding == null)
                {
                    _generalServiceWSBinding = new BasicHttpBinding()
                    {
                        AllowCookies = false,
                        TransferMode = System.ServiceModel.TransferMode.Buffered,
                        MaxBufferPoolSize = Int32.MaxValue,
                        MaxBufferSize = Int32.MaxValue,
                        MaxReceivedMessageSize = Int32.MaxValue
                    };

                    _generalServiceWSBinding.ReaderQuotas.MaxDepth = Int32.MaxValue;
                    _generalServiceWSBinding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                    _generalServiceWSBinding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                    _generalServiceWSBinding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                    _generalServiceWSBinding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;


                    _generalServiceWSBinding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                    _generalServiceWSBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
                }

                return _generalServiceWSBinding;
            }
        }

        /// <summary>
        /// Throws unless GeneralServiceConnection.Enabled is explicitly true. Without an endpoint
        /// argument the address comes from configuration; with one it is used verbatim. Both paths
        /// share the cached binding and receive the configured login and password.
        /// </summary>
        public static GeneralServiceWSClient CreateGeneralServiceProxy(string endpointAddress = null)
        {
            if (!Configuration.GeneralServiceConnection.Enabled.HasValue || !Configuration.GeneralServiceConnection.Enabled.Value)
            {
                throw new GeneralServiceConnectionException("Connection to General Server is not enabled. Check your configuration.");
            }

            GeneralServiceWSClient proxy = null;
            if (string.IsNullOrEmpty(endpointAddress))
            {
                //by default get the endpoint from configuration
                proxy = CreateDefaultGSProxy();
            }
            else
            {
                //custom endpoint
                EndpointAddress endpoint = new EndpointAddress(endpointAddress);
                proxy = new GeneralServiceWSClient(GeneralServiceWSBinding, endpoint);
            }

            proxy.ClientCredentials.UserName.UserName = Configuration.GeneralServiceConnection.Login;
            proxy.ClientCredentials.UserName.Password = Configuration.GeneralServiceConnection.Password;
            return proxy;
        }


        private static GeneralServiceWSClient CreateDefaultGSProxy()
        {
            // Indirection to the configuration-based proxy; both names lead to the same
            // construction.
            return CreateGSProxyFromConfig();
        }


        private static GeneralServiceWSClient CreateGSProxyFromConfig()
        {
            EndpointAddress endpointAddres = CreateGSEndPointAddress(Configuration.GeneralServiceConnection.URL);
            return new GeneralServiceWSClient(GeneralServiceWSBinding, endpointAddres);
        }

        /// <summary>
        /// Appends a fixed service path to the configured host; a host ending in a slash therefore
        /// gives a doubled slash.
        /// </summary>
        private static EndpointAddress CreateGSEndPointAddress(string host)
        {
            return new EndpointAddress(string.Format("{0}/ObdalinGeneralServiceWS/Service/ObdalinGeneralServiceWS", host));
        }

        #region support for self-hosting

        /// <summary>
        /// Add a new user in the system
        /// </summary>
        /// <param name="user">new user</param>
        /// <returns>true or false</returns>
        public static bool AddUser(User user)
        {
            try
            {
                if (user == null)
                {
                    throw new Exception("User can't be empty");
                }
                if (user.Licence == null)
                {
                    throw new Exception("Licence can't be empty");
                }
                UseDefaultSession = true;

                new LicenceDAO().SaveOrUpdateCommit(user.Licence);
                user.Licence_Id = user.Licence.Id;
                new UserDAO().SaveOrUpdateCommit(user);

                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Activate an existing user
        /// </summary>
        /// <param name="user">user</param>
        /// <returns>true or false</returns>
        public static bool ActiveUser(User user)
        {
            try
            {
                if (user == null)
                {
                    throw new Exception("User can't be empty");
                }
                if (user.Licence_Id == Guid.Empty)
                {
                    throw new Exception("Licence can't be empty");
                }
                UseDefaultSession = true;
                user.IsActivated = true;
                new UserDAO().SaveOrUpdateCommit(user);

                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Deactivate an existing user
        /// </summary>
        /// <param name="user">user</param>
        /// <returns>true or false</returns>
        public static bool DeactiveUser(User user)
        {
            try
            {
                if (user == null)
                {
                    throw new Exception("User can't be empty");
                }
                if (user.Licence_Id == Guid.Empty)
                {                    
                    throw new Exception("Licence can't be empty");
                }
                UseDefaultSession = true;
                user.IsActivated = false;
                new UserDAO().SaveOrUpdateCommit(user);

                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Check if exist this user
        /// </summary>
        /// <param name="userId"></param>
        /// <returns>User or Null</returns>
        public static User ExistUser(Guid userId)
        {
            if (userId == Guid.Empty)
            {
                return null;
            }
            try
            {
                UseDefaultSession = true;
                return new UserDAO().Load(userId);
            }
            catch (Exception ex)
            {                
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }


        /// <summary>
        /// Return the number of free licence to create
        /// </summary>
        /// <returns></returns>
        public static int GenerateFreeLicenceCode(string freeVersionBegin, string freeVersionEnd, int freeVersionStart)
        {
            try
            {
                UseDefaultSession = true;

                int number = new LicenceDAO().CreateCriteria()
                .Add(Condition.Eq(Licence.Names.Edition, LicenceEdition.Free))
                .Add(Condition.Ge(Licence.Names.Code, freeVersionBegin))
                .Add(Condition.Le(Licence.Names.Code, freeVersionEnd))
                .Add(Condition.Eq(Licence.Names.Deleted, false))
                .SetProjection(Projections.Max(Licence.Names.Code))//j'ai besoin du max(ICode)
                .UniqueResult<int>();

                // This branch returns start + 1 directly; only the other branch probes LoadByCode
                // for taken codes.
                if (number <= freeVersionStart)
                {
                    number = freeVersionStart + 1;
                }
                else
                {
                    number++;
                    while (new LicenceDAO().LoadByCode(number.ToString()) != null)
                    {
                        number++;
                    }
                }
                return number;
            }
            catch (Exception ex)
            {                
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }


        /// <summary>
        /// Return the number of licence to create
        /// </summary>
        /// <returns></returns>
        public static int GenerateLicenceCode(int versionBegin, int versionEnd, int versionStart)
        {
            try
            {
                UseDefaultSession = true;

                // Inclusive code ranges mapped to order codes 1, 2, 3, 5, 6, 7 and 8; codes in
                // none of them fall into order code 9, and order code 4 has no range.
                var preritaireMin = 10000000;
                var preritaireMax = 19999999;
                var comptableMin = 20000000;
                var comptableMax = 29999999;
                var logisticMin = 30000000;
                var logisticMax = 39999999;
                var paieMin = 50000000;
                var paieMax = 59999999;
                var cashMin = 60000000;
                var cashMax = 69999999;
                var biMin = 70000000;
                var biMax = 79999999;
                var platisticMin = 80000000;
                var platisticMax = 89999999;

                //Prepare Codition to check code should not existed
                var criteria = new LicenceDAO().CreateCriteria()
                                    .Add(Condition.NotEq(Licence.Names.Edition, LicenceEdition.Free))
                                    .Add(Condition.IsNumeric(Licence.Names.Code));

                // The outer criteria alias lets the subquery refer to the outer row's Code, making
                // the check below a correlated NOT EXISTS.
                string alias = criteria.Alias;

                var subQuery = DetachedCriteria.For<Licence>("subLicence")
                            .SetProjection(Projections.Property(Licence.Names.Code))
                            .Add(Condition.IsNumeric(Licence.Names.Code))
                            .Add(Condition.IsNumeric(alias + "." + Licence.Names.Code))
                            .Add(Condition.Eq(Licence.Names.Code, Projections.Plus(Projections.Property(alias + "." + Licence.Names.Code), Projections.Constant(1, DataType.Int32))));

                // Keeps rows whose Code + 1 is at most 10000000 or at least 19999999, that is
                // outside the interior of the first range.
                criteria.Add(Condition.Or(Condition.Le(Projections.Plus(Projections.Property(Licence.Names.Code),
                                                           Projections.Constant(1, DataType.Int32)), preritaireMin),
                                          Condition.Ge(Projections.Plus(Projections.Property(Licence.Names.Code),
                                                                        Projections.Constant(1, DataType.Int32)),
                                                       preritaireMax)
                                          ));
                //ICode not in ( (select cast (Code as int) + 1 from licence where isnumeric(Code) = 1)
                criteria.Add(Condition.Not(Condition.Exists(Projections.SubQuery(subQuery))));

                //prepair projections
                var projections = new List<Projections>();
                // Nested conditionals are tested top to bottom: Code 25000000 falls in the second
                // range and gets order code 2, while Code 45000000 matches none and gets 9.
                projections.Add(Projections.GroupBy(Projections.Conditional(Condition.Between(Licence.Names.Code, preritaireMin, preritaireMax), Projections.Constant(1, DataType.Int32),
                                             Projections.Conditional(Condition.Between(Licence.Names.Code, comptableMin, comptableMax), Projections.Constant(2, DataType.Int32),
                                                                     Projections.Conditional(Condition.Between(Licence.Names.Code, logisticMin, logisticMax), Projections.Constant(3, DataType.Int32),
                                                                                              Projections.Conditional(Condition.Between(Licence.Names.Code, paieMin, paieMax), Projections.Constant(5, DataType.Int32),
                                                                                                                       Projections.Conditional(Condition.Between(Licence.Names.Code, cashMin, cashMax), Projections.Constant(6, DataType.Int32),
                                                                                                                                               Projections.Conditional(Condition.Between(Licence.Names.Code, biMin, biMax), Projections.Constant(7, DataType.Int32),
                                                                                                                                                                        Projections.Conditional(Condition.Between(Licence.Names.Code, platisticMin, platisticMax), Projections.Constant(8, DataType.Int32), Projections.Constant(9, DataType.Int32)))))))
                                             ), GroupByOption.None).As("OrderCode"));
                projections.Add(Projections.Max(Licence.Names.Code));


                criteria.SetProjection(projections);

                // SetFirstResult(0) and SetMaxResults(1) keep one grouped row, whose maximum Code
                // is read as an int.
                int code = criteria.SetFirstResult(0)
                    .SetMaxResults(1)
                    .UniqueResult<int>();

                // Example: versionStart 20000000 with a maximum of 20000123 gives 20000124; a
                // maximum of 15 gives 20000001.
                if (code <= versionStart)
                {
                    code = versionStart + 1;
                }
                else
                {
                    code++;
                }

                return code;

            }
            catch (Exception ex)
            {                
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Install or reinstall customer dll to folder folder
        /// </summary>
        /// <param name="assembly"></param>
        public static void InstallOrReinstallCustomAssembly(Assembly assembly, CustomAssemblyLevel level)
        {
            if (CurrentContext == null)
            {
                throw new NoActiveDALSessionException();
            }

            var partialName = assembly.GetPartialName();
            var fullName = assembly.FullName;

            //insert info of custom dll to database
            switch (level)
            {
                case CustomAssemblyLevel.Global:
                    InsertOrUpdateGlobalCustomAssembly(Guid.Empty, partialName, fullName);
                    break;
                case CustomAssemblyLevel.Licence:
                    InsertOrUpdateGlobalCustomAssembly(CurrentContext.LicenceId, partialName, fullName);
                    break;
                case CustomAssemblyLevel.Folder:
                    InsertOrUpdateLocalCustomAssembly(partialName, fullName);
                    break;
            }

            //insert custom tables
            var types = assembly.GetTypes();
            // An assembly with no types stops after registration and leaves CustomEntityMetas as
            // it was.
            if (types.IsNULLOrEmpty())
            {
                return;
            }

            if (CurrentContext.CustomEntityMetas == null)
            {
                CurrentContext.CustomEntityMetas = new Dictionary<Type, CustomEntityMeta>();
            }
            else
            {
                // Existing entries are cleared, so metas from assemblies installed earlier are
                // dropped and only this assembly's DAO types remain.
                CurrentContext.CustomEntityMetas.Clear();
            }
            Type baseType = null;
            Type genericTypeDefinition = null;
            foreach (var type in types)
            {
                baseType = type.BaseType;
                // The entity check comes first; a type that is a BaseCustom is handled only as an
                // entity, even if its base is generic.
                if (type.IsSubclassOf(typeof(BaseCustom)))
                {
                    //insert or update tables for custom entity
                    var tableName = CustomClassHelper.GetTableWithoutSchema(type);
                    InsertOrUpdateCustomTable(type, "x", tableName);
                }
                //if type is derived from BaseCustomDAO<T>
                //then add its entity type T to CurrentContext.CustomEntityMetas
                else if (baseType != null && baseType.IsGenericType)
                {
                    // Only the immediate base type is inspected, so a DAO reaching
                    // BaseCustomDAO<T> through an intermediate class is not registered.
                    genericTypeDefinition = baseType.GetGenericTypeDefinition();
                    var entityType = baseType.GetGenericArguments()[0];
                    if (entityType != null && entityType.IsSubclassOf(typeof(BaseCustom)) &&
                        genericTypeDefinition != null && genericTypeDefinition == typeof(BaseCustomDAO<>))
                    {
                        // Dictionary.Add throws ArgumentException if two DAO types in the assembly
                        // target the same entity type.
                        CurrentContext.CustomEntityMetas.Add(entityType, new CustomEntityMeta { EntityType = entityType, DAOType = type });
                    }
                }
            }
        }

        /// <summary>
        /// Install or update table for the type of BaseRoustesultItem
        /// </summary>
        /// <param name="type">Inherit from BaseResultsetItem</param>
        public static void InsertOrUpdateCustomResultset(Type type)
        {
            if (!type.IsSubclassOf(typeof(BaseResultsetItem)))
            {
                throw new InvalidOperationException("The paramter 'type' should be inherited from BaseResultsetItem");
            }
            var tableName = type.Name;
            InsertOrUpdateCustomTable(type, "r", tableName);
        }

        /// <summary>
        /// Drop table for the type of BaseRoustesultItem
        /// </summary>
        /// <param name="type">Inherit from BaseResultsetItem</param>
        public static void DropCustomResultset(Type type)
        {
            if (!type.IsSubclassOf(typeof(BaseResultsetItem)))
            {
                throw new InvalidOperationException("The parameter 'type' should be inherited from BaseResultsetItem");
            }
            var tableName = type.Name;
            var schemaName = "r";
            var connection = CurrentContext.ConnectionString;
            if (DatabaseUtility.TableExists(connection, tableName, schemaName))
            {
                var sbSql = CustomClassHelper.GenerateDropCustomTableScript(type, tableName, schemaName);
                DatabaseUtility.ExecuteBatchQuery(connection, sbSql, true, "", "");
            }
        }
        /// <summary>
        /// Insert or update custom table based on definitions by type
        /// </summary>
        /// <param name="type">Inherit from BaseCustom</param>
        /// <param name="schemaName">Schema name of table</param>
        /// <param name="tableName">Table name</param>
        private static void InsertOrUpdateCustomTable(Type type, string schemaName, string tableName)
        {
            var connection = CurrentContext.ConnectionString;
            string script;
            if (!DatabaseUtility.TableExists(connection, tableName, schemaName))
            {
                script = CustomClassHelper.GenerateAddCustomTableScript(type, tableName, schemaName);
                DatabaseUtility.ExecuteBatchQuery(connection, script, true, "", "");
            }
            else
            {

                #region Update custom table

                var sbSql = new StringBuilder();
                var sbRelation = new StringBuilder();
                var tableMetaData = DatabaseUtility.GetColumnsMetaData(connection, tableName, schemaName);
                var dicFK = new Dictionary<string, ColumnAttribute>();
                ColumnAttribute col = null;
                var properties = type.GetProperties();
                if (!properties.IsNULLOrEmpty())
                {
                    foreach (PropertyInfo property in properties)
                    {
                        if (property.Name == "Id")
                            continue;

                        col = property.GetAttribute<ColumnAttribute>();
                        if (col != null)
                        {
                            // Column names are compared with the property name using ordinal,
                            // case-sensitive string equality.
                            if (tableMetaData.FirstOrDefault(c => c.ColumnName == property.Name) != null)
                            {
                                //column existed > alter
                                sbSql.AppendFormat("ALTER TABLE [{0}].[{1}] ALTER COLUMN {2} {3} {4}", schemaName, tableName, property.Name, col.DbType, (col.AllowNull ? "NULL" : "NOT NULL"));
                            }
                            else
                            {
                                //column non-existed > add
                                sbSql.AppendFormat("ALTER TABLE [{0}].[{1}] ADD {2} {3} {4}", schemaName, tableName, property.Name, col.DbType, (col.AllowNull ? "NULL" : "NOT NULL"));
                            }
                            sbSql.AppendLine();
                            if (col.IsForeignKey)
                            {
                                sbRelation.AppendLine();
                                //find component by typename
                                var refTableName = MappingContext.Components.ContainsKey(col.FK_ReferenceTable.Name) ? MappingContext.Components[col.FK_ReferenceTable.Name].TableName : col.FK_ReferenceTable.Name;
                                // Constraint names follow table_refTable_property_FK, for example
                                // Orders_Customer_Customer_Id_FK; IF NOT EXISTS makes reruns skip
                                // constraints already added.
                                sbRelation.AppendFormat("IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS WHERE CONSTRAINT_NAME = '{0}_{1}_{2}_FK')", tableName, refTableName, property.Name);
                                sbRelation.AppendLine();
                                sbRelation.AppendFormat("ALTER TABLE [{0}].[{1}] ADD CONSTRAINT {2}_{3}_{4}_FK FOREIGN KEY ({4}) REFERENCES {5} ({6})", schemaName,
                                        tableName, tableName, refTableName, property.Name,
                                        refTableName, col.FK_ReferenceColumn);
                            }
                        }
                    }
                }
                // Relations go last and the whole text runs as one batch on the session's
                // connection.
                sbSql.Append(sbRelation.ToString());
                DatabaseUtility.ExecuteBatchQuery(connection, sbSql.ToString(), true, "", "");

                #endregion

            }
        }

        /// <summary>
        /// Insert or update custom dll in global database
        /// </summary>
        /// <param name="licenceId">The liction identifier</param>
        /// <param name="partialName">The partial name of dll</param>
        /// <param name="fullName">The full name of dll</param>
        /// <returns>The CustomAssemply object inserted or updated </returns>
        private static Obdalin.CYTELIO.OM.Global.CustomAssembly InsertOrUpdateGlobalCustomAssembly(Guid licenceId, string partialName, string fullName)
        {

            var criteria = new Obdalin.CYTELIO.DAL.Global.CustomAssemblyDAO().CreateCriteria().Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.CustomAssembly.Names.PartialName, partialName));
            if (licenceId != Guid.Empty)
            {
                criteria.Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.CustomAssembly.Names.Licence_Id, licenceId));
            }
            var entity = criteria.First<Obdalin.CYTELIO.OM.Global.CustomAssembly>();

            using (var ts = new DALGlobalTransaction())
            {
                if (entity != null)
                {
                    entity.Name = fullName;
                    // Clearing XmlMappings discards mappings stored for the previously registered
                    // build of the assembly.
                    entity.XmlMappings = null;
                }
                else
                {
                    entity = new Obdalin.CYTELIO.OM.Global.CustomAssembly()
                    {
                        Name = fullName,
                        PartialName = partialName
                    };
                }
                if (licenceId != Guid.Empty)
                {
                    entity.Licence_Id = licenceId;
                }
                new Obdalin.CYTELIO.DAL.Global.CustomAssemblyDAO().SaveOrUpdate(entity);
                ts.Commit();
            }
            return entity;
        }

        /// <summary>
        /// Insert or update custom dll in local database
        /// </summary>
        /// <param name="partialName">The partial name of dll</param>
        /// <param name="fullName">The full name of dll</param>
        /// <returns>The CustomAssemply object inserted or updated </returns>
        private static Obdalin.CYTELIO.OM.CustomAssembly InsertOrUpdateLocalCustomAssembly(string partialName, string fullName)
        {
            var entity =
                new CustomAssemblyDAO().CreateCriteria().
                    Add(Condition.Eq(Obdalin.CYTELIO.OM.CustomAssembly.Names.PartialName, partialName)).First<Obdalin.CYTELIO.OM.CustomAssembly>();

            using (var ts = new DALTransaction())
            {
                if (entity != null)
                {
                    entity.Name = fullName;
                    entity.XmlMappings = null;
                }
                else
                {
                    entity = new Obdalin.CYTELIO.OM.CustomAssembly()
                    {
                        Name = fullName,
                        PartialName = partialName
                    };
                }
                new CustomAssemblyDAO().SaveOrUpdate(entity);
                ts.Commit();
            }
            return entity;
        }

        /// <summary>
        /// True when a token with that id exists in the global database; errors are written to Log,
        /// the second logger.
        /// </summary>
        public static bool IsLicenceTokenExisted(Guid id)
        {
            try
            {
                UseDefaultSession = true;
                var dao = new LicenceTokenDAO();
                var token = dao.CreateCriteria().Add(Condition.Eq(LicenceToken.Names.Id, id)).UniqueResult<LicenceToken>();
                return token != null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Returns null for an unknown id; otherwise attaches the token's licence loaded by
        /// Licence_Id.
        /// </summary>
        public static LicenceToken GetLicenceToken(Guid id)
        {
            try
            {
                UseDefaultSession = true;
                var dao = new LicenceTokenDAO();
                var licenceToken = dao.CreateCriteria().Add(Condition.Eq(LicenceToken.Names.Id, id)).UniqueResult<LicenceToken>();

                if (licenceToken == null)
                {
                    return null;
                }
                licenceToken.Licence = new LicenceDAO().Load(licenceToken.Licence_Id);
                return licenceToken;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Returns a three-way code. 0: the licence requires synchronisation or is privately
        /// hosted, and this token has no checksum. 1: such a licence has at least one token with
        /// SynchronisationRequired false. 2: every other case, including any licence that neither
        /// requires synchronisation nor is privately hosted. A missing token or licence throws.
        /// </summary>
        public static int IsTokenUsed(Guid id)
        {
            try
            {
                UseDefaultSession = true;

                var dao = new LicenceTokenDAO();
                var token = dao.CreateCriteria().Add(Condition.Eq(LicenceToken.Names.Id, id)).UniqueResult<LicenceToken>();

                if (token == null)
                    throw new Exception("Token not found");

                var licence = new LicenceDAO().CreateCriteria().Add(Condition.Eq(Licence.Names.Id, token.Licence_Id)).UniqueResult<Licence>();
                if (licence == null)
                    throw new Exception("Related license to this Token not found");

                if (licence.SynchronisationRequired || licence.IsPrivateHosting)
                {
                    if (string.IsNullOrEmpty(token.Checksum))
                    {
                        return 0;
                    }
                }

                var tokens =
                    dao.CreateCriteria()
                       .Add(Condition.Eq(LicenceToken.Names.Licence_Id, licence.Id))
                       .List<LicenceToken>();
                if (tokens == null)
                    throw new Exception("No token found");
                // The default session is released early; the loop below works on tokens already
                // loaded.
                UseDefaultSession = false;

                var isUsed = false;
                if (licence.SynchronisationRequired || licence.IsPrivateHosting)
                {
                    foreach (LicenceToken _t in tokens)
                    {
                        if (!_t.SynchronisationRequired)
                        {
                            isUsed = true;
                            break;
                        }
                    }
                }
                return isUsed ? 1 : 2;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Counts tokens of the same licence as the given token whose ComputerCode is set; the
        /// given token counts too if it has one.
        /// </summary>
        public static int CountTokenUsedByTokenId(Guid id)
        {
            try
            {
                UseDefaultSession = true;
                var dao = new LicenceTokenDAO();

                var licenceToken = dao.Load(id);
                if (licenceToken == null)
                {
                    throw new Exception("Cannot retrieve token");
                }

                return new LicenceTokenDAO().CreateCriteria()
                    .Add(Condition.Eq(LicenceToken.Names.Licence_Id, licenceToken.Licence_Id))
                    .Add(Condition.IsNotEmpty(LicenceToken.Names.ComputerCode))
                    .SetProjection(Projections.Count(LicenceToken.Names.Id))
                    .UniqueResult<int>();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Same count as CountTokenUsedByTokenId, starting from a licence id.
        /// </summary>
        public static int CountTokenUsedByLicence(Guid licenceId)
        {
            try
            {
                UseDefaultSession = true;
                return new LicenceTokenDAO().CreateCriteria()
                    .Add(Condition.Eq(LicenceToken.Names.Licence_Id, licenceId))
                    .Add(Condition.IsNotEmpty(LicenceToken.Names.ComputerCode))
                    .SetProjection(Projections.Count(LicenceToken.Names.Id))
                    .UniqueResult<int>();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Counts every token assigned to the user, regardless of computer code.
        /// </summary>
        public static int CountTokenUsedByUserId(Guid userId)
        {
            try
            {
                UseDefaultSession = true;
                return new LicenceTokenDAO().CreateCriteria()
                    .Add(Condition.Eq(LicenceToken.Names.User_Id, userId))
                    .SetProjection(Projections.Count(LicenceToken.Names.Id))
                    .UniqueResult<int>();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Returns the login of the user assigned to the token, or an empty string when User_Id is
        /// not set; a missing token throws.
        /// </summary>
        public static string IsTokenRegistered(Guid id)
        {
            //return User Name or '' if token not registered
            var userName = string.Empty;
            try
            {
                UseDefaultSession = true;

                var licenceToken = new LicenceTokenDAO().Load(id);
                if (licenceToken == null)
                {
                    throw new Exception("Cannot retrieve token");
                }
                if (licenceToken.User_Id.IsSet())
                {
                    userName = new UserDAO().Load(licenceToken.User_Id).Login;
                }

                return userName;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// True when the token and the user belong to the same licence; a missing user gives false,
        /// and a missing token throws.
        /// </summary>
        public static bool IsSameUserLicense(Guid tokenId, Guid userId)
        {
            try
            {
                UseDefaultSession = true;
                var token = new LicenceTokenDAO().Load(tokenId);
                if (token == null)
                {
                    throw new Exception(string.Format("License token was not found with Id: {0}", tokenId));
                }

                var user = new UserDAO().Load(userId);
                UseDefaultSession = false;

                if (user == null)
                {
                    return false;
                }
                return token.Licence_Id.Equals(user.Licence_Id);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Registers a client's token: rejects a computer code that is empty or 0, reloads the
        /// stored token and its licence by id, and builds a checksum from token id, licence id,
        /// computer code, sync false, the current UTC time, the licence's maximum synchronisation
        /// delay and its private-hosting flag. The incoming object receives the checksum, licence
        /// id and timestamps and is committed; the licence's last synchronisation time is committed
        /// afterwards in a separate step.
        /// </summary>
        public static void RegisterLicenceToken(LicenceToken licenceToken)
        {
            try
            {
                UseDefaultSession = true;

                log.InfoFormat("Validate Computer code {0}", licenceToken.ComputerCode);
                if (string.IsNullOrEmpty(licenceToken.ComputerCode) || licenceToken.ComputerCode == "0")
                {
                    throw new Exception("Computer code could not be empty or zero");
                }

                var tokenDAO = new LicenceTokenDAO();
                var token = tokenDAO.Load(licenceToken.Id);
                var licence = new LicenceDAO().Load(token.Licence_Id);

                var now = DateTime.UtcNow;
                log.Info("Create Checksum");
                // Only the date part of now enters the checksum, as ddMMyyyy, so a checksum
                // rebuilt later the same UTC day from the same inputs is identical.
                licenceToken.Checksum = CreateCheckSum(token.Id, licence.Id, licenceToken.ComputerCode, false, now, licence.SynchronisationDelayMax, licence.IsPrivateHosting);

                log.Info("Set information to licence token");
                // Licence_Id is copied from the stored token, replacing whatever the incoming
                // object carried.
                licenceToken.Licence_Id = token.Licence_Id;
                licenceToken.Registered = now;
                licenceToken.SynchronisationRequired = true;
                licenceToken.LastCheck = now;

                log.Info("Save licence token");
                tokenDAO.UpdateCommit(licenceToken);

                log.Info("Save licence");
                licence.SynchronisationLastDone = now;
                new LicenceDAO().UpdateCommit(licence);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Moves a user onto a new token: the user's current token, if any, is stripped of user,
        /// computer details, registration and check times and checksum, then the new token is
        /// registered as in RegisterLicenceToken and assigned to the user. Both token updates and
        /// the licence update commit in one DALGlobalTransaction, so the release and the new
        /// registration succeed or fail together.
        /// </summary>
        public static void ReregisterLicenceToken(LicenceToken licenceToken, string login, string email)
        {
            try
            {
                UseDefaultSession = true;
                log.Info("Remove info for old token");
                var user = new UserDAO().LoadByLoginName(login, email);
                if (user == null)
                {
                    throw new Exception(string.Format("User with {0} and email address {1} was not found", login, email));
                }
                var oldToken = BmGlobalLicenceToken.GetTokenByUser(user.Id);
                if (oldToken == null)
                {
                    // A missing old token is logged as a warning and tolerated; registration
                    // continues.
                    Log.Warn(string.Format("Reregister license token but old license token not found for user {0} and email {1}", login, email));
                }
                else
                {
                    oldToken.User_Id = Guid.Empty;
                    oldToken.ComputerName = null;
                    oldToken.ComputerDescription = null;
                    oldToken.ComputerCode = null;
                    oldToken.Registered = null;
                    oldToken.SynchronisationRequired = false;
                    oldToken.LastCheck = null;
                    oldToken.Checksum = null;
                }

                log.Info("Register a new token");
                // This check runs after the old token was cleared in memory, but nothing is
                // written before the transaction below, so a rejection leaves the stored rows
                // unchanged.
                if (string.IsNullOrEmpty(licenceToken.ComputerCode) || licenceToken.ComputerCode == "0")
                {
                    throw new Exception("Computer code could not be empty or zero");
                }

                var tokenDAO = new LicenceTokenDAO();
                var token = tokenDAO.Load(licenceToken.Id);
                var licence = new LicenceDAO().Load(token.Licence_Id);

                var now = DateTime.UtcNow;
                log.Info("Create Checksum");
                licenceToken.Checksum = CreateCheckSum(token.Id, licence.Id, licenceToken.ComputerCode, false, now, licence.SynchronisationDelayMax, licence.IsPrivateHosting);

                log.Info("Set information to licence token");
                licenceToken.Licence_Id = token.Licence_Id;
                licenceToken.Registered = now;
                licenceToken.SynchronisationRequired = true;
                licenceToken.LastCheck = now;
                licenceToken.User_Id = user.Id;

                using (var ts = new DALGlobalTransaction())
                {
                    log.Info("Save token");
                    if (oldToken != null)
                        tokenDAO.Update(oldToken);
                    tokenDAO.Update(licenceToken);

                    log.Info("Save licence");
                    licence.SynchronisationLastDone = now;
                    new LicenceDAO().Update(licence);

                    ts.Commit();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Overwrites a stored token with client data: the id must match an existing token, whose
        /// Licence_Id is forced onto the incoming object, and a clone of that object is then
        /// committed.
        /// </summary>
        public static void UpdateTokenInformation(LicenceToken licenceToken, Guid tokenId)
        {
            try
            {
                UseDefaultSession = true;
                var dao = new LicenceTokenDAO();
                var token = dao.Load(tokenId);
                if (token == null)
                {
                    throw new Exception("Your token from client mismatch with server");
                }
                licenceToken.Licence_Id = token.Licence_Id;

                var clone = licenceToken.CloneObject();
                dao.UpdateCommit(clone);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Upsert of the token under a default session, with no checks.
        /// </summary>
        public static void UpdateToken(LicenceToken token)
        {
            try
            {
                UseDefaultSession = true;
                new LicenceTokenDAO().SaveOrUpdateCommit(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Strips everything except ASCII letters and digits from both the supplied and the stored
        /// checksum, then compares them upper-cased. Example: ab-12-cd matches AB12CD. An unknown
        /// token id returns false.
        /// </summary>
        public static bool IsCheckSumCorrect(Guid tokenId, string checksum)
        {
            try
            {
                UseDefaultSession = true;
                var token = new LicenceTokenDAO().Load(tokenId);
                UseDefaultSession = false;
                if (token == null)
                {
                    return false;
                }

                var pattern = Regex.Replace(checksum, "[^a-zA-Z0-9]", string.Empty);
                log.InfoFormat("Token checksum local {0}", pattern);

                var serverToken = Regex.Replace(token.Checksum, "[^a-zA-Z0-9]", string.Empty);
                log.InfoFormat("Token checksum server {0}", serverToken);

                return pattern.ToUpper().Equals(serverToken.ToUpper());
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Same token comparison as IsCheckSumCorrect plus a case-insensitive check of the licence
        /// checksum, which is compared without stripping separators. A missing token or licence
        /// returns false.
        /// </summary>
        public static bool IsCheckSumsCorrect(Guid tokenId, string tokenChecksum, string licenceChecksum)
        {
            try
            {
                UseDefaultSession = true;
                var token = new LicenceTokenDAO().Load(tokenId);
                if (token == null)
                {
                    UseDefaultSession = false;
                    return false;
                }

                var licence = new LicenceDAO().Load(token.Licence_Id);
                if (licence == null)
                {
                    UseDefaultSession = false;
                    return false;
                }

                UseDefaultSession = false;
                var pattern = Regex.Replace(tokenChecksum, "[^a-zA-Z0-9]", string.Empty);
                log.InfoFormat("Token checksum local {0}", pattern);

                var serverToken = Regex.Replace(token.Checksum, "[^a-zA-Z0-9]", string.Empty);
                log.InfoFormat("Token checksum server {0}", serverToken);

                return (pattern.ToUpper().Equals(serverToken.ToUpper()) && licence.Checksum.ToUpper().Equals(licenceChecksum.ToUpper()));
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Case-insensitive comparison of the stored computer code with the supplied one; an
        /// unknown token id gives false.
        /// </summary>
        public static bool IsComputerCodeCorrect(Guid tokenId, string code)
        {
            try
            {
                UseDefaultSession = true;
                var token = new LicenceTokenDAO().Load(tokenId);
                UseDefaultSession = false;
                if (token == null)
                {
                    return false;
                }
                return token.ComputerCode.ToUpper().Equals(code.ToUpper());
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Whole days elapsed since the token's LastCheck in UTC, truncated, so 50 hours gives 2. A
        /// null LastCheck converts to DateTime.MinValue, which produces a very large count.
        /// </summary>
        public static int GetDelaySyncDays(Guid tokenId)
        {
            try
            {
                UseDefaultSession = true;
                var token = new LicenceTokenDAO().Load(tokenId);
                UseDefaultSession = false;
                var day = DateTime.UtcNow - Convert.ToDateTime(token.LastCheck);
                return day.Days;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Refreshes the token's LastCheck and rebuilds its checksum with today's date, then stamps
        /// the licence's last synchronisation; token and licence commit separately. Returns true or
        /// throws.
        /// </summary>
        public static bool SynchronizeToken(Guid tokenId)
        {
            try
            {
                UseDefaultSession = true;
                var dao = new LicenceTokenDAO();
                var token = dao.Load(tokenId);
                var licence = new LicenceDAO().Load(token.Licence_Id);

                var now = DateTime.UtcNow;
                token.LastCheck = now;
                token.Checksum = CreateCheckSum(token.Id, licence.Id, token.ComputerCode, false, now, licence.SynchronisationDelayMax, licence.IsPrivateHosting);
                log.InfoFormat("Token checksum {0}", token.Checksum);
                dao.UpdateCommit(token);

                licence.SynchronisationLastDone = now;
                new LicenceDAO().UpdateCommit(licence);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Tokens of the licence that have no user assigned.
        /// </summary>
        public static IList<LicenceToken> GetTokensAvailable(Guid licenceId)
        {
            try
            {
                UseDefaultSession = true;

                var dao = new LicenceTokenDAO();
                var list = dao.CreateCriteria()
                    .Add(Condition.Eq(LicenceToken.Names.Licence_Id, licenceId))
                    .Add(Condition.IsNull(LicenceToken.Names.User_Id))
                    .List<LicenceToken>();
                return list;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Tokens assigned to the user, excluding tokenId.
        /// </summary>
        public static IList<LicenceToken> GetTokensUsedByUserId(Guid userId, Guid tokenId)
        {
            try
            {
                UseDefaultSession = true;
                var dao = new LicenceTokenDAO();
                var list = dao.CreateCriteria()
                    .Add(Condition.Eq(LicenceToken.Names.User_Id, userId))
                    .Add(Condition.NotEq(LicenceToken.Names.Id, tokenId))
                    .List<LicenceToken>();

                return list;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// True when the token table reached through the default session holds any row.
        /// </summary>
        public static bool IsTokenInLocal()
        {
            try
            {
                UseDefaultSession = true;
                var count = new LicenceTokenDAO().CreateCriteria()
                    .SetProjection(Projections.Count("Id")).UniqueResult<int>();

                return count > 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Expects exactly one token; zero or several raise an exception.
        /// </summary>
        public static LicenceToken GetLicenceToken()
        {
            try
            {
                UseDefaultSession = true;
                var tokens = new LicenceTokenDAO().GetAll();
                UseDefaultSession = false;
                if (tokens != null && tokens.Count == 1)
                {
                    return tokens[0];
                }
                //failed    
                throw new Exception("More than one token found");
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Looks up a user by login through CreateCriteria(false), the same variant CreateSession
        /// uses for licences.
        /// </summary>
        public static User GetUserByLogin(string login)
        {
            try
            {
                UseDefaultSession = true;
                var dao = new UserDAO();
                var user = dao.CreateCriteria(false)
                    .Add(Condition.Eq(User.Names.Login, login))
                    .UniqueResult<User>();

                return user;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Creates an administrator user for the token's licence and assigns the token to that
        /// user. The plain password is first MD5-hashed with FormsAuthentication into hex, then
        /// passed through Encrypt with the licence set, so the stored form is SHA-1 over licence
        /// code, MD5 hex and login. The user save and the token assignment share one
        /// DALGlobalTransaction.
        /// </summary>
        public static void CreateUser(User user, Guid tokenId)
        {
            try
            {
                if (user == null)
                {
                    throw new Exception("User cannot be null");
                }
                // GetLicenceByToken manages its own default session and throws for unknown tokens,
                // so this runs before the flag is set here.
                var licence = GetLicenceByToken(tokenId);
                if (licence == null)
                {
                    throw new Exception("Licence is null");
                }
                UseDefaultSession = true;
                user.Licence = licence;
                var encryptedPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(user.Password, "MD5");
                user.Password = Encrypt(user, encryptedPassword);
                user.IsActivated = true;
                user.AccountingLevel = UserAccountingLevel.Administrator;
                user.LogisticsLevel = UserLogisticsLevel.Administrator;
                user.Created = DateTime.Now;
                using (var ts = new DALGlobalTransaction())
                {
                    log.Info("Save user");
                    var userDAO = new UserDAO();
                    userDAO.SaveOrUpdate(user);
                    log.Info("Add user to token");
                    var tokenDAO = new LicenceTokenDAO();
                    var token = tokenDAO.Load(tokenId);
                    token.User_Id = user.Id;
                    tokenDAO.SaveOrUpdate(token);
                    ts.Commit();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Same two-step hash as CreateUser: user.Password must hold the plain new password on
        /// entry, and user.Licence must be loaded for Encrypt to include the licence code.
        /// </summary>
        public static void UpdateUserPwd(User user)
        {
            try
            {
                UseDefaultSession = true;
                var encryptedPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(user.Password, "MD5");
                user.Password = Encrypt(user, encryptedPassword);
                new UserDAO().SaveOrUpdateCommit(user);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Removes the user with the given login through Terminate, if one exists;
        /// SetupLocalDeploymentGlobalDB calls it for its deployer account.
        /// </summary>
        private static void DeleteDeployerUser(string login)
        {
            try
            {
                UseDefaultSession = true;
                var dao = new UserDAO();
                var user = dao.CreateCriteria()
                    .Add(Condition.Eq(User.Names.Login, login))
                    .UniqueResult<User>();

                if (user != null)
                {
                    dao.Terminate(user);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Looks up by login and email and terminates the user unless flagged as licence admin.
        /// </summary>
        public static void TerminateUser(string login, string email)
        {
            try
            {
                UseDefaultSession = true;

                var user = new UserDAO().CreateCriteria()
                    .Add(Condition.Eq(User.Names.Login, login))
                    .Add(Condition.Eq(User.Names.EmailAddress, email))
                    .UniqueResult<User>();

                if (user != null && !DbConverter.ToBool(user.IsLicenceAdmin))
                {
                    TerminateUser(user);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Removes a non-admin user and its dependent rows: client authorisations, file entries,
        /// group memberships, linked account entries, logins, preferences, sessions, support
        /// records and folder links are deleted, and tokens are released by clearing User_Id,
        /// before the user row itself. Each Delete is issued right after building a criteria on the
        /// same DAO instance, so keep each pair together. Runs in whatever session and transaction
        /// the caller set up.
        /// </summary>
        private static void TerminateUser(User user)
        {
            try
            {
                log.Info("User must not be a licence admin");
                if (!user.IsLicenceAdmin)
                {
                    log.Info("Delete Client Authentication");
                    var clientAuthorizationDAO = new ClientAuthorizationDAO();
                    clientAuthorizationDAO.CreateCriteria().Add(Condition.Eq(ClientAuthorization.Names.User_Id, user.Id));
                    clientAuthorizationDAO.Delete();

                    log.Info("Delete file entries");
                    DeleteFileEntries(user.Id);

                    log.Info("Delete Group_User");
                    var group_userDAO = new Group_UserDAO();
                    group_userDAO.CreateCriteria().Add(Condition.Eq(Group_User.Names.User_Id, user.Id));
                    group_userDAO.Delete();

                    log.Info("Update Null in LicenceToken");
                    var tokenDAO = new LicenceTokenDAO();
                    var tokens =
                        tokenDAO.CreateCriteria().Add(Condition.Eq(LicenceToken.Names.User_Id, user.Id)).List<LicenceToken>();
                    if (tokens != null && tokens.Count > 0)
                    {
                        // Tokens are kept but unassigned, so they can be handed to another user.
                        foreach (var token in tokens)
                        {
                            token.User_Id = Guid.Empty;
                            tokenDAO.SaveOrUpdate(token);
                        }
                    }

                    log.Info("Delete Linked Account Entry");
                    var linkedAccountEntryDAO = new LinkedAccountEntryDAO();
                    linkedAccountEntryDAO.CreateCriteria().Add(Condition.Eq(LinkedAccountEntry.Names.User_Id, user.Id));
                    linkedAccountEntryDAO.Delete();

                    log.Info("Delete login");
                    var loginDAO = new LoginDAO();
                    loginDAO.CreateCriteria().Add(Condition.Eq(Login.Names.User_Id, user.Id));
                    loginDAO.Delete();

                    log.Info("Delete Preferences");
                    var preferenceDAO = new PreferenceDAO();
                    preferenceDAO.CreateCriteria().Add(Condition.Eq(OM.Preference.Names.User_Id, user.Id));
                    preferenceDAO.Delete();

                    log.Info("Delete session");
                    var sessionDAO = new SessionDAO();
                    sessionDAO.CreateCriteria().Add(Condition.Eq(Session.Names.User_Id, user.Id));
                    sessionDAO.Delete();

                    log.Info("Delete Support");
                    var supportDAO = new SupportDAO();
                    supportDAO.CreateCriteria().Add(Condition.Eq(Support.Names.User_Id, user.Id));
                    supportDAO.Delete();

                    log.Info("Delete User_Folder");
                    var userFolderDAO = new User_FolderDAO();
                    userFolderDAO.CreateCriteria().Add(Condition.Eq(User_Folder.Names.User_Id, user.Id));
                    userFolderDAO.Delete();

                    log.Info("Delete User");
                    new UserDAO().Terminate(user);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Counts active, non-deleted users of the licence.
        /// </summary>
        public static int CountLicenceUsers(Guid licenceId)
        {
            try
            {
                UseDefaultSession = true;

                return new UserDAO().CreateCriteria()
                    .Add(Condition.Eq(User.Names.Licence_Id, licenceId))
                    .Add(Condition.Eq(User.Names.Deleted, false))
                    .Add(Condition.Eq(User.Names.IsActivated, true))
                    .SetProjection(Projections.Count(User.Names.Id))
                    .UniqueResult<int>();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Counts visible, non-deleted folders of type Standard, ECommerce or Professional. Errors
        /// are logged and yield 0 instead of propagating.
        /// </summary>
        public static int GetNumberOfStandardFolder(Guid licenceId)
        {
            int count = 0;
            try
            {
                UseDefaultSession = true;
                count = new Obdalin.CYTELIO.DAL.Global.FolderDAO().CreateCriteria()
                     .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Folder.Names.Licence_Id, licenceId))
                     .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Folder.Names.Deleted, false))
                     .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Folder.Names.IsHidden, false))
                     .Add(Condition.Or(Condition.Or(Condition.Eq(Obdalin.CYTELIO.OM.Global.Folder.Names.Type, FolderType.Standard),
                     Condition.Eq(Obdalin.CYTELIO.OM.Global.Folder.Names.Type, FolderType.ECommerce)),
                     Condition.Eq(Obdalin.CYTELIO.OM.Global.Folder.Names.Type, FolderType.Professional)))
                     .SetProjection(Projections.Count(Obdalin.CYTELIO.OM.Global.Folder.Names.Id))
                     .UniqueResult<int>();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            finally
            {
                UseDefaultSession = false;
            }
            return count;
        }

        /// <summary>
        /// Loads a licence by id under a default session.
        /// </summary>
        public static Licence GetLicence(Guid licenceId)
        {
            try
            {
                UseDefaultSession = true;
                return new LicenceDAO().Load(licenceId);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// this method go with forgot token
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static Licence GetLicence(string code)
        {
            try
            {
                UseDefaultSession = true;
                return new LicenceDAO().LoadByCode(code);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Loads a token's licence together with its dealer. Before returning, DebitNoteVat_Id and
        /// the two customer codes are blanked on the returned object, so callers receive it with
        /// those values empty.
        /// </summary>
        public static Licence GetLicenceByToken(Guid licenceTokenId)
        {
            try
            {
                UseDefaultSession = true;
                var token = new LicenceTokenDAO().Load(licenceTokenId);
                if (token == null)
                {
                    throw new Exception("Licence Token not found");
                }

                var licenceDAO = new LicenceDAO();
                var licence = licenceDAO.CreateCriteria()
                    .Add(Condition.Eq(Licence.Names.Id, token.Licence_Id))
                    .UniqueResult<Licence>();
                if (licence == null)
                {
                    throw new Exception(string.Format("Licence not found for token {0}", token.Licence_Id));
                }

                if (licence.Dealer_Id != Guid.Empty)
                {
                    licence.Dealer = new DealerDAO().Load(licence.Dealer_Id);
                }
                UseDefaultSession = false;

                licence.DebitNoteVat_Id = Guid.Empty;
                licence.CustomerCodeForDealer = string.Empty;
                licence.CustomerCodeForObdalin = string.Empty;
                return licence;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Commits the given licence as it is.
        /// </summary>
        public static void UpdateLicence(Licence licence)
        {
            try
            {
                UseDefaultSession = true;
                new LicenceDAO().UpdateCommit(licence);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Counts licences attached to the dealer.
        /// </summary>
        public static int CountLicences(Guid dealerId)
        {
            try
            {
                UseDefaultSession = true;
                return new LicenceDAO().CreateCriteria()
                    .Add(Condition.Eq(Licence.Names.Dealer_Id, dealerId))
                    .SetProjection(Projections.Count(Licence.Names.Id))
                    .UniqueResult<int>();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Loads the token's licence by Licence_Id; a null token throws.
        /// </summary>
        public static Licence GetLicenceByToken(LicenceToken token)
        {
            try
            {
                UseDefaultSession = true;
                return new LicenceDAO().Load(token.Licence_Id);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Total number of licences as reported by GetCount.
        /// </summary>
        public static int CountLicences()
        {
            try
            {
                UseDefaultSession = true;
                return new LicenceDAO().GetCount();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Counts folders of the licence, with no condition beyond the licence id.
        /// </summary>
        public static int CountLicenceFolders(Licence licence)
        {
            try
            {
                UseDefaultSession = true;
                return new Obdalin.CYTELIO.DAL.Global.FolderDAO().CreateCriteria()
                    .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Folder.Names.Licence_Id, licence.Id))
                    .SetProjection(Projections.Count(Obdalin.CYTELIO.OM.Global.Folder.Names.Id))
                    .UniqueResult<int>();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Counts users of the licence, without the active or deleted filters used by the Guid
        /// overload.
        /// </summary>
        public static int CountLicenceUsers(Licence licence)
        {
            try
            {
                UseDefaultSession = true;
                return new UserDAO().CreateCriteria()
                    .Add(Condition.Eq(User.Names.Licence_Id, licence.Id))
                    .SetProjection(Projections.Count(User.Names.Id))
                    .UniqueResult<int>();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// All licences under a default session.
        /// </summary>
        public static IList<Licence> GetLicences()
        {
            try
            {
                UseDefaultSession = true;
                return new LicenceDAO().GetAll();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// True unless exactly one licence exists and its last synchronisation lies between 0 and
        /// 24 hours before now. Example: a sync 5 hours ago gives false, 30 hours ago true, and a
        /// sync time in the future, giving a negative difference, true. Errors also return true.
        /// </summary>
        public static bool NeedValidated()
        {
            try
            {
                UseDefaultSession = true;
                var list = new LicenceDAO().GetAll();
                UseDefaultSession = false;

                if (list.IsNULLOrEmpty())
                {
                    return true;
                }
                //failed    
                if (list.Count > 1)
                {
                    return true;
                }

                var synchDate = list.First().SynchronisationLastDone;
                // success
                if (synchDate != null)
                {
                    var now = DateTime.UtcNow;
                    var different = now - list.First().SynchronisationLastDone;
                    return different != null ? different.Value.TotalHours < 0 || different.Value.TotalHours >= 24 : true;
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return true;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Loads modules by licence code and attaches the licence to each module through a separate
        /// load; an unknown code fails when licence.Id is read.
        /// </summary>
        public static IList<LicenceModule> GetLicenceModules(string licenceCode)
        {
            try
            {
                UseDefaultSession = true;

                var licence = new LicenceDAO().LoadByCode(licenceCode);
                var licenceModules =
                    new LicenceModuleDAO().CreateCriteria()
                                          .Add(Condition.Eq(LicenceModule.Names.Licence_Id, licence.Id))
                                          .List<LicenceModule>();

                if (licenceModules != null && licenceModules.Count > 0)
                {
                    foreach (var licenceModule in licenceModules)
                    {
                        licenceModule.Licence = new LicenceDAO().Load(licenceModule.Licence_Id);
                    }
                }
                return licenceModules;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Modules of the licence, without attaching the licence object.
        /// </summary>
        public static IList<LicenceModule> GetLicenceModules(Guid licenceId)
        {
            try
            {
                UseDefaultSession = true;

                var licenceModules =
                    new LicenceModuleDAO().CreateCriteria()
                                          .Add(Condition.Eq(LicenceModule.Names.Licence_Id, licenceId))
                                          .List<LicenceModule>();
                return licenceModules;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Loads a row by the given id and deletes it, so the argument must be the id Load expects
        /// for User_Folder.
        /// </summary>
        public static void DeleteUser_Folder(Guid userId)
        {
            try
            {
                UseDefaultSession = true;
                var dao = new User_FolderDAO();

                dao.DeleteCommit(dao.Load(userId));
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Detaches the user's file entries from their parents and saves them, then deletes all
        /// entries of the user. Clearing Parent_Id first means parent links between the user's own
        /// entries are gone before the delete. No default session is set, so the caller's session
        /// is used.
        /// </summary>
        public static void DeleteFileEntries(Guid userId)
        {
            try
            {
                log.Info("Get all file entries belong to user");
                var dao = new Obdalin.CYTELIO.DAL.Global.FileEntryDAO();
                var fileEntries = dao.CreateCriteria().Add(Condition.Eq(OM.Global.BaseEntry.Names.User_Id, userId)).List<OM.Global.FileEntry>();
                if (fileEntries != null && fileEntries.Count() > 0)
                {
                    log.Info("Remove parent and update file entry");
                    foreach (var fileEntry in fileEntries)
                    {
                        fileEntry.Parent_Id = Guid.Empty;

                        dao.SaveOrUpdate(fileEntry);
                    }
                    
                    log.Info("delete all file entries by user");
                    var daoDel = new FileEntryDAO();
                    daoDel.CreateCriteria().Add(Condition.Eq(OM.Global.BaseEntry.Names.User_Id, userId));
                    daoDel.Delete();
                } 

               
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Copies the token's computer code onto the installation token linked to it, when one
        /// exists. The flag is set before try, and the finally still resets it.
        /// </summary>
        public static void UpdateInstallationToken(LicenceToken token)
        {
            UseDefaultSession = true;
            try
            {
                var daoInstall = new InstallationTokenDAO();
                var installToken = daoInstall.CreateCriteria().Add(Condition.Eq(InstallationToken.Names.LicenceToken_Id, token.Id)).UniqueResult<InstallationToken>();
                if (installToken != null)
                {
                    installToken.ComputerCode = token.ComputerCode;
                    daoInstall.SaveOrUpdateCommit(installToken);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// When some params are named after the version, the group's Params list is cut down to
        /// those; otherwise all params are kept. The trimmed list replaces Params on the loaded
        /// object.
        /// </summary>
        public static GlobalParamGroup GetParamGroup(string code, string version)
        {
            try
            {
                UseDefaultSession = true;
                var paramGroup = new GlobalParamGroupDAO().LoadByCode(code);
                if (paramGroup == null)
                {
                    return null;
                }
                //select specifice version
                if (!paramGroup.Params.IsNULLOrEmpty() && paramGroup.Params.Any(r => r.Name.Equals(version)))
                {
                    paramGroup.Params = paramGroup.Params.Where(r => r.Name.Equals(version)).ToList();
                }
                return paramGroup;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Create checksum for the licence token with its private key
        /// </summary>
        /// <param name="tokenId">token identifier</param>
        /// <param name="licenceId">licence identifier</param>
        /// <param name="computerCode">computer code, using if only for this computer</param>
        /// <param name="sync">licence used on private hosting server?</param>
        /// <param name="laskCheck">licence and internet sync date, using if only for hoster private server</param>
        /// <returns>checksum value for this token</returns>
        public static string CreateCheckSum(Guid tokenId, Guid licenceId, string computerCode, bool sync, DateTime laskCheck, int? maxsynchday, bool isSelfHost)
        {
            return Encryptor.ToMD5ASCII(PrivateKey + tokenId + licenceId + computerCode + sync + laskCheck.ToString("ddMMyyyy") + DbConverter.GetInt32(maxsynchday) + DbConverter.ToBool(isSelfHost), true);
        }

        /// <summary>
        /// generate password
        /// </summary>
        /// <param name="characters">password length</param>
        /// <returns></returns>
        public static string GeneratePassword(int characters)
        {
            try
            {
                var pass = new StringBuilder();
                byte[] unicodeEncodedPassword = new byte[characters];

                //random string
                using (var rand = new RNGCryptoServiceProvider())
                {
                    rand.GetBytes(unicodeEncodedPassword);
                }
                for (var i = 0; i < unicodeEncodedPassword.Length; i++)
                {
                    // Folding examples: byte 200 masks to 72 (H); 5 becomes 53 (5); 60 becomes 77
                    // (M); 40 becomes 88 (X); 94 becomes 101 (e); 125 becomes 120 (x).
                    var value = unicodeEncodedPassword[i] & 127;

                    // The checks run in order. After the first the value is at least 48, and each
                    // later step moves one gap between the digit and letter ranges, or the tail
                    // above z, onto letters.
                    if (value < 48) value += 48;
                    if (value > 57 && value < 65) value = value + 17;
                    if (value > 90 && value < 97) value = value + 7;
                    if (value > 122) value = value - 5;

                    pass.Append((char)value);
                }
                return pass.ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Finds a REST API host for an app version. Params of the RestApiUrl group named after the
        /// version are read; each ValueLongString is split on | and, with more than two parts, part
        /// 1 is a candidate host. Example: a|host1|b gives host1, while a|host1 is skipped. Among
        /// active candidates the server ordered first by CurrentRequestHit is returned; otherwise
        /// an empty string.
        /// </summary>
        public static string GetRAPIUrlForInstallation(string appVersion)
        {
            try
            {
                UseDefaultSession = true;
                var restApi = new GlobalParamDAO().CreateCriteria()
                                                 .CreateAlias("globalParamGroup", typeof(GlobalParamGroup), GlobalParamGroup.Names.Id, GlobalParam.Names.GlobalParamGroup_Id)
                                                 .Add(Condition.Eq("globalParamGroup." + GlobalParamGroup.Names.Code, "RestApiUrl"))
                                                 .Add(Condition.Eq(GlobalParam.Names.Name, appVersion))
                                                 .List<GlobalParam>();
                if (restApi != null && restApi.Any() && restApi != null && restApi.Count >= 1)
                {
                    var lstUrl = new List<string>();
                    foreach (var param in restApi)
                    {
                        var restUrl = param.ValueLongString.Split('|');
                        if (restUrl.Length > 2)
                        {
                            var url = restUrl[1];
                            lstUrl.Add(url);
                        }
                    }

                    if (lstUrl.Count > 0)
                    {
                        var serverHost =
                                new ServerBalancingDAO().CreateCriteria()
                                                         .Add(Condition.In(ServerBalancing.Names.ServerHostName, lstUrl))
                                                         .Add(Condition.Eq(ServerBalancing.Names.IsActive, true))
                                                         .Order(new OrderBy(ServerBalancing.Names.CurrentRequestHit, true))
                                                         .SetMaxResults(1).SetFirstResult(0).UniqueResult<ServerBalancing>();
                        if (serverHost != null)
                        {
                            return serverHost.ServerHostName;
                        }
                    }
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Names of all params in the Version group.
        /// </summary>
        public static IList<string> GetAllAppVersion()
        {
            try
            {
                UseDefaultSession = true;
                return new GlobalParamDAO().CreateCriteria()
                                          .CreateAlias("globalParamGroup", typeof(GlobalParamGroup), GlobalParamGroup.Names.Id, GlobalParam.Names.GlobalParamGroup_Id)
                                          .Add(Condition.Eq("globalParamGroup." + GlobalParamGroup.Names.Code, "Version"))
                                          .SetProjection(Projections.Property(GlobalParam.Names.Name))
                                          .List<string>();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Creates the global database with a throw-away deployer account and removes that user
        /// afterwards; if creation fails nothing is removed.
        /// </summary>
        public static void SetupLocalDeploymentGlobalDB()
        {
            try
            {
                //Create Global Database
                SetupGlobalDB("LocalDeployer", "LocalDeployer");
                //Delete user
                DeleteDeployerUser("LocalDeployer");
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        ///     add or update group_module, licence(include token), user and update import
        ///     1. update or insert
        ///     2. remove group_module obsolete
        /// </summary>
        /// <param name="package"></param>
        /// <returns>integer value: 0 - normally, 1 - deactivated some users</returns>
        public static int SynchronizeDataToClient(SynchPackage package)
        {
            try
            {
                IList<LicenceModule> modulesOldVersion = null;
                // When the package carries no modules, the existing ones are read now, before the
                // transaction, so the US.USERFUL module count can still be updated at the end.
                if (package.LicenceModules.IsNULLOrEmpty())
                {
                    //will not update the count, get the old one to update the count
                    modulesOldVersion = GetLicenceModules(package.Licence.Id);
                }

                var val = 0;
                UseDefaultSession = true;

                using (var ts = new DALGlobalTransaction())
                {
                    Log.Info("Synch license");
                    package.Licence.Dealer_Id = Guid.Empty;
                    // The licence is saved with an empty Dealer_Id before existing dealer rows are
                    // deleted, and updated again with the new dealer's id after the insert.
                    new LicenceDAO().UpdateFull(package.Licence);

                    if (package.Dealer != null)
                    {
                        Log.Info("Synch dealer");
                        //Delete
                        Log.Info("Clear existing dealer");
                        var dealerDAO = new DealerDAO();
                        // A criteria with no condition is built before Delete; the log line
                        // describes this as clearing the existing dealer.
                        dealerDAO.CreateCriteria();
                        dealerDAO.Delete();
                        //Insert
                        Log.Info("Add new dealer");
                        dealerDAO.Insert(package.Dealer);

                        Log.Info("Add dealer to licence");
                        package.Licence.Dealer_Id = package.Dealer.Id;
                        new LicenceDAO().UpdateFull(package.Licence);
                    }

                    if (package.LicenceModules != null)
                    {
                        Log.Info("Synch license modules");
                        //insert
                        Log.Info("Add new modules");
                        var licenceMDAO = new LicenceModuleDAO();
                        foreach (var module in package.LicenceModules.ElementAt(0))
                        {
                            module.Licence_Id = package.Licence.Id;
                            // The module with code US.USERFUL takes its count from the package,
                            // overriding the value carried by the module.
                            if (module.ModuleCode == "US.USERFUL")
                            {
                                module.ModuleCount = package.ModuleCount;
                            }
                            licenceMDAO.Insert(module);
                        }
                        //update
                        Log.Info("Update info for existing modules");
                        foreach (var module in package.LicenceModules.ElementAt(1))
                        {
                            module.Licence_Id = package.Licence.Id;
                            if (module.ModuleCode == "US.USERFUL")
                            {
                                module.ModuleCount = package.ModuleCount;
                            }
                            licenceMDAO.UpdateFull(module);
                        }
                        //delete
                        Log.Info("Remove obsolete modules");
                        foreach (var module in package.LicenceModules.ElementAt(2))
                        {
                            licenceMDAO.Delete(module);
                        }
                    }

                    log.Info("Synch license token");
                    new LicenceTokenDAO().UpdateFull(package.LicenceToken);

                    if (!package.GlobalParamGroup.IsNULLOrEmpty())
                    {
                        Log.Info("Synch Global param groups");

                        var parGroupDao = new GlobalParamGroupDAO();
                        var parDao = new GlobalParamDAO();
                        foreach (var grp in package.GlobalParamGroup)
                        {
                            log.InfoFormat("Group {0}", grp.Code);
                            // Unknown groups are inserted with their params; known groups are
                            // updated, their obsolete params cleared, and the package's params
                            // inserted again.
                            if (parGroupDao.LoadByCode(grp.Code) == null)
                            {
                                log.InfoFormat("Group {0} does not exists, add this group", grp.Code);
                                parGroupDao.Insert(grp);

                                if (!grp.Params.IsNULLOrEmpty())
                                {
                                    log.InfoFormat("Add parameters of group {0}", grp.Code);
                                    foreach (var param in grp.Params)
                                    {
                                        param.GlobalParamGroup_Id = grp.Id;
                                        parDao.Insert(param);
                                    }
                                }
                            }
                            else
                            {
                                log.InfoFormat("Group {0} already exists, update this group", grp.Code);
                                parGroupDao.UpdateFull(grp);

                                log.InfoFormat("Clear all obsolete parameters of group {0}", grp.Code);
                                parDao.CreateCriteria();
                                parDao.Delete();

                                if (!grp.Params.IsNULLOrEmpty())
                                {
                                    log.InfoFormat("Add new parameters for group {0}", grp.Code);
                                    foreach (var param in grp.Params)
                                    {
                                        param.GlobalParamGroup_Id = grp.Id;
                                        parDao.Insert(param);
                                    }
                                }
                            }
                        }
                    }

                    Log.Info("Validate couting users, will deactivate if found illegal users");
                    // A negative ModuleCount is the signal to deactivate users; its absolute value
                    // is what gets stored as the module count below.
                    if (package.ModuleCount < 0)
                    {
                        DeactiveUsers(package.LicenceToken);
                        val = 1;
                    }

                    Log.Info("Update module count");
                    if (modulesOldVersion != null)
                    {
                        var usefulModule =
                            modulesOldVersion.SingleOrDefault(r => r.ModuleCode == "US.USERFUL");
                        if (usefulModule != null)
                        {
                            // Math.Abs turns a count of -5 into 5 before saving.
                            usefulModule.ModuleCount = Math.Abs(package.ModuleCount);
                            new LicenceModuleDAO().SaveOrUpdate(usefulModule);
                        }
                    }

                    ts.Commit();
                }
                return val;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }



        /// <summary>
        /// Deactivates every active, non-deleted user of the token's licence except the token's
        /// owner; logs and returns when none are found. Runs inside the caller's transaction.
        /// </summary>
        private static void DeactiveUsers(LicenceToken token)
        {
            try
            {
                //all users
                var userDAO = new UserDAO();
                var users =
                  userDAO.CreateCriteria()
                         .Add(Condition.Eq(User.Names.Licence_Id, token.Licence_Id))
                         .Add(Condition.Eq(User.Names.Deleted, false))
                         .Add(Condition.Eq(User.Names.IsActivated, true))
                         .List<User>();

                if (users.IsNULLOrEmpty())
                {
                    Log.Error("CANNOT GET USERS TO DEACTIVE");
                    return;
                }
                //except token user's ownership
                users = users.Except(users.Where(r => r.Id == token.User_Id)).ToList();

                foreach (var usr in users)
                {
                    usr.IsActivated = false;
                    userDAO.SaveOrUpdate(usr);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Inserts a new package in one transaction: optional dealer, licence, user, token and the
        /// non-null param groups, in that order. Params held inside the groups are not inserted
        /// here.
        /// </summary>
        public static void ImportData(SynchPackage package)
        {
            try
            {
                UseDefaultSession = true;

                using (var ts = new DALGlobalTransaction())
                {
                    log.Info("Insert Dealer");
                    if (package.Dealer != null)
                    {
                        new DealerDAO().Insert(package.Dealer);
                    }

                    log.Info("Insert license");
                    new LicenceDAO().Insert(package.Licence);

                    log.Info("Insert user login");
                    new UserDAO().Insert(package.User);

                    log.Info("Insert license token");
                    new LicenceTokenDAO().Insert(package.LicenceToken);

                    log.Info("Insert Global Param for  Dep and API");
                    if (!package.GlobalParamGroup.IsNULLOrEmpty())
                    {
                        foreach (var grp in package.GlobalParamGroup)
                        {
                            if (grp != null)
                            {
                                new GlobalParamGroupDAO().Insert(grp);
                            }
                        }
                    }
                    ts.Commit();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Re-registers a local installation on a package. Modules, module history and tokens of
        /// the old licence are deleted, its users terminated, and the DataExchangeUrl and
        /// ConnectApiUrl groups removed, then the package is imported. With delete_licence true the
        /// package licence is imported, folders move to it and the old licence is deleted; with
        /// false the old licence is kept and the package's token and user are attached to it. The
        /// package user is linked to every old folder, all in one transaction.
        /// </summary>
        public static void RegisterLocalExisted(Licence old_licence, bool delete_licence, SynchPackage package)
        {
            try
            {
                UseDefaultSession = true;
                using (var ts = new DALGlobalTransaction())
                {
                    log.Info("Delete License Modules of old license");
                    var licenceModuleDAO = new LicenceModuleDAO();
                    licenceModuleDAO.CreateCriteria().Add(Condition.Eq(LicenceModule.Names.Licence_Id, old_licence.Id));
                    licenceModuleDAO.Delete();

                    log.Info("Delete Licence Module History of old license");
                    var licenceModuleHistoryDAO = new LicenceModuleHistoryDAO();
                    licenceModuleHistoryDAO.CreateCriteria().Add(Condition.Eq(LicenceModuleHistory.Names.Licence_Id, old_licence.Id));
                    licenceModuleHistoryDAO.Delete();

                    log.Info("Delete tokens of old license");
                    var tokenDao = new LicenceTokenDAO();
                    tokenDao.CreateCriteria().Add(Condition.Eq(LicenceToken.Names.Licence_Id, old_licence.Id));
                    tokenDao.Delete();

                    log.Info("REMOVE ALL USERS LINKED TO OLD LICENSE");
                    var userDAO = new UserDAO();
                    var users =
                        userDAO.CreateCriteria()
                               .Add(Condition.Eq(User.Names.Licence_Id, old_licence.Id))
                               .List<User>();
                    if (users != null)
                    {
                        foreach (var user in users)
                        {
                            // TerminateUser skips licence admins, so such users stay attached to
                            // the old licence.
                            TerminateUser(user);
                        }
                    }

                    log.Info("Remove Global Param Group for Dep and Api");
                    var paramGDAO = new GlobalParamGroupDAO();
                    paramGDAO.CreateCriteria().Add(Condition.Or(Condition.Eq(GlobalParamGroup.Names.Code, "DataExchangeUrl"), Condition.Eq(GlobalParamGroup.Names.Code, "ConnectApiUrl")));
                    paramGDAO.Delete();

                    log.Info("Import new data to client");
                    if (delete_licence)
                    {
                        ImportDataNoTransaction(package);
                    }
                    else
                    {
                        package.Licence = null;
                        package.LicenceToken.Licence_Id = old_licence.Id;
                        package.User.Licence_Id = old_licence.Id;

                        ImportDataNoTransaction(package);
                    }

                    log.Info("MOVE ALL FOLDERS TO NEW LICENSE");
                    var folderDAO = new Obdalin.CYTELIO.DAL.Global.FolderDAO();
                    var folders =
                        folderDAO.CreateCriteria()
                                 .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Folder.Names.Licence_Id, old_licence.Id))
                                 .List<Obdalin.CYTELIO.OM.Global.Folder>();
                    // Folders move to the new licence only when the old one is deleted.
                    if (folders != null && delete_licence)
                    {
                        foreach (var folder in folders)
                        {
                            folder.Licence_Id = package.Licence.Id;
                            folderDAO.SaveOrUpdate(folder);
                        }
                    }

                    log.Info("ADD NEW LOGIN USER TO ALL FOLDERS");
                    // In both modes the package user is linked to every folder that belonged to
                    // the old licence.
                    if (folders != null)
                    {
                        foreach (var folder in folders)
                        {
                            var usFolder = new User_Folder
                                               {
                                                   User = package.User,
                                                   Folder = folder
                                               };
                            new User_FolderDAO().Insert(usFolder);
                        }
                    }

                    log.Info("REMOVE OLD LICENSE");
                    if (delete_licence)
                    {
                        DeleteOldLicence(old_licence);
                    }

                    ts.Commit();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Deletes every shown kind of row tied to the old licence, children before parents: folder
        /// backups before backups, custom assembly folder links before custom assemblies, debit
        /// note details before headers, group restriction and membership rows before groups,
        /// assembly status and plugin licence rows before installed assemblies, linked account
        /// entries before their providers, then attachments, statements, support and finally the
        /// licence. Runs inside the caller's transaction.
        /// </summary>
        private static void DeleteOldLicence(Licence old_licence)
        {
            log.Info("Delete Backup and Folder_Backup");
            var backupOldData = new BackupDAO();
            var backupsOld =
                backupOldData.CreateCriteria()
                             .Add(Condition.Eq(Backup.Names.Licence_Id, old_licence.Id))
                             .List<Backup>();
            if (backupsOld != null)
            {
                foreach (var backup in backupsOld)
                {
                    var folderBackupDAO = new Folder_BackupDAO();
                    folderBackupDAO.CreateCriteria()
                                   .Add(Condition.Eq(Folder_Backup.Names.Backup_Id, backup.Id));
                    folderBackupDAO.Delete();
                }
            }
            log.Info("Delete Backups");
            var backupHOldDAO = new BackupDAO();
            backupHOldDAO.CreateCriteria()
                         .Add(Condition.Eq(Backup.Names.Licence_Id, old_licence.Id));
            backupHOldDAO.Delete();

            log.Info("Delete Statement");
            var statementDAO = new StatementDAO();
            statementDAO.CreateCriteria()
                        .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Statement.Names.Licence_Id, old_licence.Id));
            statementDAO.Delete();

            log.Info("Delete BatchOfStatements");
            var bOfStatementsDAO = new BatchOfStatementsDAO();
            bOfStatementsDAO.CreateCriteria()
                            .Add(Condition.Eq(BatchOfStatements.Names.Licence_Id, old_licence.Id));
            bOfStatementsDAO.Delete();

            log.Info("Delete CustomAssembly");
            var customAssemblyDAO = new CustomAssemblyDAO();
            var customAssembly =
                customAssemblyDAO.CreateCriteria()
                                 .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.CustomAssembly.Names.Licence_Id, old_licence.Id))
                                 .List<Obdalin.CYTELIO.OM.Global.CustomAssembly>();
            if (customAssembly != null)
            {
                foreach (var assembly in customAssembly)
                {
                    var customAssemblyFDAO = new CustomAssembly_FolderDAO();
                    customAssemblyFDAO.CreateCriteria()
                                      .Add(Condition.Eq(CustomAssembly_Folder.Names.CustomAssembly_Id, assembly.Id));
                    customAssemblyFDAO.Delete();
                }
            }
            customAssemblyDAO.CreateCriteria()
                             .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.CustomAssembly.Names.Licence_Id, old_licence.Id));
            customAssemblyDAO.Delete();

            log.Info("Delete DebitNoteHeader and DebitNoteDetail");
            var debitH = new DebitNoteHeaderDAO();
            var debitHeader = debitH.CreateCriteria()
                                    .Add(Condition.Eq(DebitNoteHeader.Names.Licence_Id, old_licence.Id))
                                    .List<DebitNoteHeader>();
            if (debitHeader != null)
            {
                foreach (var debit in debitHeader)
                {
                    var debitDAO = new DebitNoteDetailDAO();
                    debitDAO.CreateCriteria()
                            .Add(Condition.Eq(DebitNoteDetail.Names.DebitNoteHeader_Id, debit.Id));
                    debitDAO.Delete();
                }
            }

            var debitHeaderDAO = new DebitNoteHeaderDAO();
            debitHeaderDAO.CreateCriteria()
                          .Add(Condition.Eq(DebitNoteHeader.Names.Licence_Id, old_licence.Id));
            debitHeaderDAO.Delete();

            log.Info("Delete Group and some related");
            var groupDAO = new GroupDAO();
            var groups =
                groupDAO.CreateCriteria()
                        .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Group.Names.Licence_Id, old_licence.Id))
                        .List<Obdalin.CYTELIO.OM.Global.Group>();
            if (groups != null)
            {
                foreach (var group in groups)
                {
                    log.Info("Delete Group_Component_Restrictions");
                    var gCompDAO = new Group_Component_RestrictionsDAO();
                    gCompDAO.CreateCriteria()
                            .Add(Condition.Eq(Group_Component_Restrictions.Names.Group_Id, group.Id));
                    gCompDAO.Delete();

                    log.Info("Delete Group_DomainType_Restrictions");
                    var gDomainTDAO = new Group_DomainType_RestrictionsDAO();
                    gDomainTDAO.CreateCriteria()
                               .Add(Condition.Eq(Group_DomainType_Restrictions.Names.Group_Id, group.Id));
                    gDomainTDAO.Delete();

                    log.Info("Delete Group_ObjectItem_Restrictions");
                    var gObjItemDAO = new Group_ObjectItem_RestrictionsDAO();
                    gObjItemDAO.CreateCriteria()
                               .Add(Condition.Eq(Group_ObjectItem_Restrictions.Names.Group_Id, group.Id));
                    gObjItemDAO.Delete();

                    log.Info("Delete Group_User");
                    var gUserDAO = new Group_UserDAO();
                    gUserDAO.CreateCriteria()
                            .Add(Condition.Eq(Group_User.Names.Group_Id, group.Id));
                    gUserDAO.Delete();
                }
            }
            log.Info("Delete Groups");
            var groupDelDAO = new GroupDAO();
            groupDelDAO.CreateCriteria()
                       .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Group.Names.Licence_Id, old_licence.Id));
            groupDelDAO.Delete();

            log.Info("Delete InstalledAssembly");
            var instAssemblyDAO = new InstalledAssemblyDAO();
            var instAssembly =
                instAssemblyDAO.CreateCriteria()
                               .Add(Condition.Eq(InstalledAssembly.Names.Licence_Id, old_licence.Id))
                               .List<InstalledAssembly>();
            if (instAssembly != null)
            {
                foreach (var instAssem in instAssembly)
                {
                    var instAssemblyStatusDAO = new InstalledAssemblyStatusDAO();
                    instAssemblyStatusDAO.CreateCriteria()
                                         .Add(Condition.Eq(InstalledAssemblyStatus.Names.InstalledAssembly_Id, instAssem.Id));
                    instAssemblyStatusDAO.Delete();

                    var pluginLicenceDAO = new PluginLicenceDAO();
                    pluginLicenceDAO.CreateCriteria()
                                    .Add(Condition.Eq(PluginLicence.Names.InstalledAssembly_Id, instAssem.Id));
                    pluginLicenceDAO.Delete();
                }
            }
            instAssemblyDAO.CreateCriteria()
                           .Add(Condition.Eq(InstalledAssembly.Names.Licence_Id, old_licence.Id));
            instAssemblyDAO.Delete();

            log.Info("Delete LicenceAttachment");
            var licAttachDAO = new LicenceAttachmentDAO();
            licAttachDAO.CreateCriteria()
                        .Add(Condition.Eq(LicenceAttachment.Names.Licence_Id, old_licence.Id));
            licAttachDAO.Delete();

            log.Info("Delete LinkedAccountProviderInLicence and LinkedAccountEntry");
            var laPInLDao = new LinkedAccountProvidersInLicenceDAO();
            var laPinLic =
                laPInLDao.CreateCriteria()
                         .Add(Condition.Eq(LinkedAccountProvidersInLicence.Names.Licence_Id, old_licence.Id))
                         .List<LinkedAccountProvidersInLicence>();
            if (laPinLic != null)
            {
                foreach (var laPinL in laPinLic)
                {
                    log.Info("Delete LinkedAccountEntry");
                    var laEntryDAO = new LinkedAccountEntryDAO();
                    laEntryDAO.CreateCriteria()
                              .Add(Condition.Eq(LinkedAccountEntry.Names.LinkedAccountProvidersInLicence_Id, laPinL.Id));
                    laEntryDAO.Delete();
                }
            }
            log.Info("Delete LinkedAccountProviderInLicence");
            var laPInLDelDAO = new LinkedAccountProvidersInLicenceDAO();
            laPInLDelDAO.CreateCriteria()
                        .Add(Condition.Eq(LinkedAccountProvidersInLicence.Names.Licence_Id, old_licence.Id));
            laPInLDelDAO.Delete();

            log.Info("Delete Support");

            var suppDAO = new SupportDAO();
            suppDAO.CreateCriteria()
                   .Add(Condition.Eq(Support.Names.Licence_Id, old_licence.Id));
            suppDAO.Delete();

            log.Info("Delete old license");
            new LicenceDAO().Delete(old_licence);
        }

        /// <summary>
        /// Same inserts as ImportData without a transaction of its own, for use inside
        /// RegisterLocalExisted. A null Licence skips the dealer and licence inserts, and here the
        /// token is inserted before the user.
        /// </summary>
        private static void ImportDataNoTransaction(SynchPackage package)
        {
            try
            {
                if (package.Licence != null)
                {
                    log.Info("Insert Dealer");
                    if (package.Dealer != null)
                    {
                        new DealerDAO().Insert(package.Dealer);
                    }

                    log.Info("Insert license");
                    new LicenceDAO().Insert(package.Licence);
                }

                log.Info("Insert license token");
                new LicenceTokenDAO().Insert(package.LicenceToken);

                log.Info("Insert user login");
                new UserDAO().Insert(package.User);

                log.Info("Insert Global Param for  Dep and API");
                if (!package.GlobalParamGroup.IsNULLOrEmpty())
                {
                    foreach (var grp in package.GlobalParamGroup)
                    {
                        if (grp != null)
                        {
                            new GlobalParamGroupDAO().Insert(grp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Drops the configured global database with no prior checks.
        /// </summary>
        public static void DropGlobalDatabase()
        {
            var connectionOM = ConnectionSettings.FromString(Connection);
            DatabaseUtility.DropDatabase(connectionOM.DatabaseNeutralConnectionString, connectionOM.DatabaseName);
        }

        /// <summary>
        /// Returns the non-deleted user joined through the Token alias to a licence token whose
        /// User_Id matches the user's Id.
        /// </summary>
        public static User GetUser()
        {
            try
            {
                UseDefaultSession = true;
                return new UserDAO().CreateCriteria()
                    .CreateAlias("Token", typeof(LicenceToken), LicenceToken.Names.User_Id, User.Names.Id)
                    .Add(Condition.Eq(User.Names.Deleted, false))
                    .UniqueResult<User>();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Commits the given user under a default session.
        /// </summary>
        public static void UpdateUser(User user)
        {
            try
            {
                UseDefaultSession = true;
                new UserDAO().UpdateCommit(user);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Replaces the token table's content with new_token in one transaction: a criteria without
        /// conditions is built and Delete issued, then the new token is inserted.
        /// </summary>
        public static void ChangeToken(LicenceToken new_token)
        {
            try
            {
                UseDefaultSession = true;

                using (var ts = new DALGlobalTransaction())
                {
                    var tokenDAO = new LicenceTokenDAO();
                    tokenDAO.CreateCriteria();
                    tokenDAO.Delete();
                    tokenDAO.Insert(new_token);
                    ts.Commit();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Loads a client by id under a default session.
        /// </summary>
        public static Obdalin.CYTELIO.OM.Global.Client GetClientByClientId(Guid ClientId)
        {
            try
            {
                UseDefaultSession = true;
                return new ClientDAO().Load(ClientId);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        public static User GetUserByUserId(Guid UserId)
        {
            try
            {
                UseDefaultSession = true;
                return new UserDAO().Load(UserId);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Checks an exchange token in four steps: the authorisation's client id must equal
        /// ClientId, the authorising user's licence id must equal the client's ClientIdentifier,
        /// and email must appear in the client's comma-separated Callback and equal the
        /// authorisation's Email, all case-insensitively. Any exception, including a missing
        /// authorisation or client, is logged and gives false.
        /// </summary>
        public static bool CheckValidExchangeToken(string ClientAuthorizationId, string ClientId, string email)
        {
            try
            {
                log.InfoFormat("GetClientAuthorization by Client AuthorizationId {0}", ClientAuthorizationId);
                var clientAuth = GetClientAuthorization(ClientAuthorizationId);
                log.InfoFormat("checking clientID {0}", (clientAuth.Client_Id.ToString().ToUpper().Equals(ClientId.ToUpper())));
                if (clientAuth.Client_Id.ToString().ToUpper().Equals(ClientId.ToUpper()))
                {
                    log.Info("GetClientByClientId");
                    var licenceClientId = GetClientByClientId(clientAuth.Client_Id).ClientIdentifier;
                    if (GetUserByUserId(clientAuth.User_Id).Licence_Id.ToString().ToUpper().Equals(licenceClientId.ToUpper()))
                    {
                        // Callback is split on commas without trimming, so an entry with a space
                        // after the comma does not match.
                        var emailClientId = GetClientByClientId(clientAuth.Client_Id).Callback.Split(Convert.ToChar(","));
                        if (emailClientId != null && emailClientId.Count() > 0)
                        {
                            foreach (var emailClient in emailClientId)
                            {
                                if (emailClient.ToUpper().Equals(email.ToUpper()) && clientAuth.Email.ToUpper().Equals(email.ToUpper()))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                return false;
            }
        }

        #region oauth2

        /// <summary>
        /// The key with the given bucket and handle, or whatever UniqueResult returns when none
        /// matches.
        /// </summary>
        public static SymmetricCryptoKey GetKey(string bucket, string handle)
        {
            try
            {
                UseDefaultSession = true;
                return new SymmetricCryptoKeyDAO().CreateCriteria()
                    .Add(Condition.Eq(SymmetricCryptoKey.Names.Bucket, bucket))
                    .Add(Condition.Eq(SymmetricCryptoKey.Names.Handle, handle))
                    .UniqueResult<SymmetricCryptoKey>();
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// All keys of a bucket, ordered by ExpiredUtc.
        /// </summary>
        public static IList<SymmetricCryptoKey> GetKeys(string bucket)
        {
            try
            {
                UseDefaultSession = true;
                return new SymmetricCryptoKeyDAO().CreateCriteria()
                    .Add(Condition.Eq(SymmetricCryptoKey.Names.Bucket, bucket))
                    .Order(SymmetricCryptoKey.Names.ExpiredUtc, false)
                    .List<SymmetricCryptoKey>();
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Deletes the key matching bucket and handle when present; a missing key is not an error.
        /// </summary>
        public static void RemoveKey(string bucket, string handle)
        {
            try
            {
                UseDefaultSession = true;
                var dao = new SymmetricCryptoKeyDAO();
                var key = dao.CreateCriteria()
                 .Add(Condition.Eq(SymmetricCryptoKey.Names.Bucket, bucket))
                 .Add(Condition.Eq(SymmetricCryptoKey.Names.Handle, handle))
                 .UniqueResult<SymmetricCryptoKey>();
                if (key != null)
                {
                    dao.DeleteCommit(key);
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Upsert of the key under a default session.
        /// </summary>
        public static void StoreKey(SymmetricCryptoKey key)
        {
            try
            {
                UseDefaultSession = true;
                new SymmetricCryptoKeyDAO().SaveOrUpdateCommit(key);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Public switch for the default session; unlike the wrapped methods there is no finally,
        /// so the caller must call DeactiveDefaultQuerryData afterwards.
        /// </summary>
        public static void ActiveDefaultQuerryData()
        {
            UseDefaultSession = true;
        }

        /// <summary>
        /// Counterpart of ActiveDefaultQuerryData; removes the default session if it is current.
        /// </summary>
        public static void DeactiveDefaultQuerryData()
        {
            UseDefaultSession = false;
        }

        /// <summary>
        /// Stores a nonce and timestamp for a given context.
        /// </summary>
        /// <param name="context">
        /// The authorization server url that is storing this nonce.
        /// This value should be present if allowStale is true.
        /// </param>
        /// <param name="nonce">The nonce's text data.  Case sensitive.</param>
        /// <param name="timestampUtc">he timestamp the nonce was created, in Universal time.</param>
        /// <returns>
        /// True if the signature was valid and the nonce has not been seen by this
        /// context/timestamp combo before.  False if either the signature was invalid
        /// or the nonce has been seen before in this context.
        /// </returns>
        public static bool StoreNonce(string context, string nonce, DateTime timestampUtc)
        {
            // Looks for the exact context, code and timestamp; a match returns false, otherwise
            // the nonce is stored and true returned.
            try
            {
                UseDefaultSession = true;
                var dao = new NonceDAO();
                var list = dao.CreateCriteria()
                    .Add(Condition.Eq(Nonce.Names.Context, context))
                    .Add(Condition.Eq(Nonce.Names.Code, nonce))
                    .Add(Condition.Eq(Nonce.Names.Timestamp, timestampUtc))
                    .List();
                if (!list.IsNullOrEmpty())
                    return false;

                var entity = new Nonce
                {
                    Context = context,
                    Code = nonce,
                    Timestamp = timestampUtc
                };
                new NonceDAO().SaveOrUpdateCommit(entity);
                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// First user with that login, limited to one row.
        /// </summary>
        public static User GetUserByUserLogin(string login)
        {
            try
            {
                UseDefaultSession = true;
                return new UserDAO().CreateCriteria()
                    .Add(Condition.Eq(User.Names.Login, login))
                    .SetFirstResult(0)
                    .SetMaxResults(1)
                    .UniqueResult<User>();
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// The id string is parsed with new Guid, which throws FormatException for malformed text;
        /// the exception is logged and rethrown.
        /// </summary>
        public static Obdalin.CYTELIO.OM.Global.Client GetClientByClientId(string ClientId)
        {
            try
            {
                UseDefaultSession = true;
                return new ClientDAO().Load(new Guid(ClientId));
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Matches Callback exactly against the given email, so a callback holding several
        /// comma-separated entries matches only when equal to the whole string.
        /// </summary>
        public static Obdalin.CYTELIO.OM.Global.Client GetClientByClientEmail(string email)
        {
            try
            {
                UseDefaultSession = true;
                var client = new ClientDAO().CreateCriteria()
                    .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Client.Names.Callback, email))
                    .SetFirstResult(0)
                    .SetMaxResults(1)
                    .UniqueResult<Obdalin.CYTELIO.OM.Global.Client>();
                return client;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }



        /// <summary>
        /// First client with exactly that name.
        /// </summary>
        public static Obdalin.CYTELIO.OM.Global.Client GetClientByClientName(string name)
        {
            try
            {
                UseDefaultSession = true;
                var client = new ClientDAO().CreateCriteria()
                    .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Client.Names.Name, name))
                    .SetFirstResult(0)
                    .SetMaxResults(1)
                    .UniqueResult<Obdalin.CYTELIO.OM.Global.Client>();
                return client;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// First folder with exactly that code.
        /// </summary>
        public static Obdalin.CYTELIO.OM.Global.Folder GetFolderByFolderCode(string folderCode)
        {
            try
            {
                UseDefaultSession = true;
                var folder = new FolderDAO().CreateCriteria()
                    .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Folder.Names.Code, folderCode))
                    .SetFirstResult(0)
                    .SetMaxResults(1)
                    .UniqueResult<Obdalin.CYTELIO.OM.Global.Folder>();
                return folder;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }



        /// <summary>
        /// Filters the Id column by the id as a string.
        /// </summary>
        public static ClientAuthorization GetClientAuthorization(string clienAuthorizationID)
        {
            try
            {
                UseDefaultSession = true;
                return new ClientAuthorizationDAO().CreateCriteria()
                    .Add(Condition.Eq(ClientAuthorization.Names.Id, clienAuthorizationID))
                    .UniqueResult<ClientAuthorization>();
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Authorisations of the client and user that have no expiry or expire at or after the
        /// current UTC time.
        /// </summary>
        public static List<ClientAuthorization> GetClientAuthorization(string clientId, string userId)
        {
            try
            {
                UseDefaultSession = true;
                var dao = new ClientAuthorizationDAO();
                return dao.CreateCriteria()
                    .Add(Condition.Eq(ClientAuthorization.Names.Client_Id, clientId))
                    .Add(Condition.Eq(ClientAuthorization.Names.User_Id, userId))
                    .Add(Condition.Or(
                            Condition.IsEmpty(ClientAuthorization.Names.ExpiredUtc),
                            Condition.Ge(ClientAuthorization.Names.ExpiredUtc, DateTime.UtcNow)))
                    .List<ClientAuthorization>().ToList();
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Revokes by setting ExpiredUtc to now, so GetClientAuthorization(clientId, userId) stops
        /// returning it. Returns false for an unknown id; otherwise the result reads
        /// UpdatedProperties after the commit and is true when it is empty.
        /// </summary>
        public static bool RevokeClientAuthorization(string clienAuthorizationID)
        {
            try
            {
                UseDefaultSession = true;
                var dao = new ClientAuthorizationDAO();
                var clienAuthorization = dao.CreateCriteria()
                    .Add(Condition.Eq(ClientAuthorization.Names.Id, clienAuthorizationID))
                    .UniqueResult<ClientAuthorization>();
                if (clienAuthorization == null)
                {
                    return false;
                }
                clienAuthorization.ExpiredUtc = DateTime.UtcNow;
                dao.SaveOrUpdateCommit(clienAuthorization);

                return clienAuthorization.UpdatedProperties.Count() == 0;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Deletes the given refresh token and commits.
        /// </summary>
        public static void DeleteRefreshToken(RefreshToken refreshToken)
        {
            try
            {
                UseDefaultSession = true;
                new RefreshTokenDAO().DeleteCommit(refreshToken);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Upsert of the refresh token and commit.
        /// </summary>
        public static void StoreRefreshToken(RefreshToken refreshToken)
        {
            try
            {
                UseDefaultSession = true;
                new RefreshTokenDAO().SaveOrUpdateCommit(refreshToken);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Finds a refresh token by its one-time value.
        /// </summary>
        public static RefreshToken GetOldRefreshToken(string old_refreshToken)
        {
            try
            {
                UseDefaultSession = true;
                return new RefreshTokenDAO().CreateCriteria()
                    .Add(Condition.Eq(RefreshToken.Names.RefreshTokenOneTime, old_refreshToken))
                    .UniqueResult<RefreshToken>();
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        #endregion oauth2

        #region storeInDB

        /// <summary>
        /// In one transaction, expires every other unexpired installation token of the same licence
        /// token, re-opens this one if it was expired, copies its computer code onto the licence
        /// token and saves it. A missing licence token throws and nothing is committed. The result
        /// reads UpdatedProperties after the commit and is true when it is empty.
        /// </summary>
        public static bool SaveInstallationToken(InstallationToken installation)
        {
            try
            {
                UseDefaultSession = true;
                using (var ts = new DALGlobalTransaction())
                {
                    var installDAO = new InstallationTokenDAO();
                    var installTokensOld = installDAO.CreateCriteria()
                                            .Add(Condition.Eq(InstallationToken.Names.LicenceToken_Id, installation.LicenceToken_Id))
                                            .List<InstallationToken>();
                    if (installTokensOld != null && installTokensOld.Any())
                    {
                        foreach (var installTokenOld in installTokensOld)
                        {
                            if (installTokenOld.Expired == null && installTokenOld.Id != installation.Id)
                            {
                                //expire all previous installation token
                                installTokenOld.Expired = DateTime.UtcNow;
                                installDAO.SaveOrUpdate(installTokenOld);
                            }
                            else if (installTokenOld.Id == installation.Id && installTokenOld.Expired != null)
                            {
                                installTokenOld.Expired = null;
                                installDAO.SaveOrUpdate(installTokenOld);
                            }
                        }
                    }

                    var tokenDAO = new LicenceTokenDAO();
                    var token = tokenDAO.Load(installation.LicenceToken_Id);
                    if (token == null)
                    {
                        throw new Exception("There's no LicenceToken associated with ");
                    }

                    token.ComputerCode = installation.ComputerCode;
                    tokenDAO.SaveOrUpdate(token);

                    installDAO.SaveOrUpdate(installation);

                    ts.Commit();
                }
                return installation.UpdatedProperties.Count() == 0;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// The installation token matching licence token, computer code and host exactly.
        /// </summary>
        public static Obdalin.CYTELIO.OM.Global.InstallationToken GetInstallationToken(string LicenceTokenId, string PcCode, string HostId)
        {
            try
            {
                UseDefaultSession = true;
                var installToken = new InstallationTokenDAO().CreateCriteria()
                            .Add(Condition.Eq(InstallationToken.Names.LicenceToken_Id, LicenceTokenId))
                            .Add(Condition.Eq(InstallationToken.Names.ComputerCode, PcCode))
                            .Add(Condition.Eq(InstallationToken.Names.Host_Id, HostId))
                            .UniqueResult<InstallationToken>();
                return installToken;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Parses the id with new Guid, so malformed text throws before the load.
        /// </summary>
        public static Obdalin.CYTELIO.OM.Global.InstallationToken GetInstallationTokenById(string Id)
        {
            try
            {
                UseDefaultSession = true;
                return new InstallationTokenDAO().Load(new Guid(Id));
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// True when the trace has an id after the commit.
        /// </summary>
        public static bool SaveIntallationTrace(InstallationTrace trace)
        {
            try
            {
                UseDefaultSession = true;
                new InstallationTraceDAO().SaveOrUpdateCommit(trace);
                return trace.Id != Guid.Empty;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Creates a web-server client whose ClientIdentifier is the licence id and whose secret is
        /// a new Guid string. Returns null when the commit leaves the id empty.
        /// </summary>
        public static Obdalin.CYTELIO.OM.Global.Client SaveClient(string clientAppName, string defautlCalbackUrl, string LicenceId)
        {
            try
            {
                UseDefaultSession = true;
                var client = new Obdalin.CYTELIO.OM.Global.Client()
                {
                    ClientIdentifier = LicenceId,
                    Callback = defautlCalbackUrl,
                    ClientSecret = Guid.NewGuid().ToString(),
                    ClientType = ClientType.WebServer,
                    Name = clientAppName,
                };
                new ClientDAO().SaveOrUpdateCommit(client);
                if (client.Id == Guid.Empty)
                {
                    return null;
                }
                return client;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Creates an authorisation with a fresh Authorization_Id and a Scope of the user id in
        /// lower case. UsernameAndPassword is Base64 of the UTF-8 text mail:mail, the form
        /// LoginByClienAuthorization decodes. Returns null when the commit leaves the id empty.
        /// </summary>
        public static ClientAuthorization SaveClientAuthorization(Guid userId, Guid clientId, string clientMail, string emailLangCode, DateTime createdUtc)
        {
            try
            {
                UseDefaultSession = true;
                var clientA = new ClientAuthorization()
                {
                    Client_Id = clientId,
                    Email = clientMail,
                    Language = emailLangCode,
                    CreatedUtc = createdUtc,
                    Authorization_Id = Guid.NewGuid(),
                    User_Id = userId,
                    Scope = userId.ToString().ToLower()
                };
                //Encoding username and password
                byte[] toEncodeAsBytes
                   = System.Text.Encoding.UTF8.GetBytes(clientMail + ":" + clientMail);
                clientA.UsernameAndPassword = System.Convert.ToBase64String(toEncodeAsBytes);
                new ClientAuthorizationDAO().SaveOrUpdateCommit(clientA);
                if (clientA.Id == Guid.Empty)
                {
                    return null;
                }
                return clientA;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Code is fixed to 1 for every licence created here.
        /// </summary>
        public static Obdalin.CYTELIO.OM.Global.Licence CreateLicence(string name)
        {
            try
            {
                UseDefaultSession = true;
                Obdalin.CYTELIO.OM.Global.Licence lic = new Obdalin.CYTELIO.OM.Global.Licence()
                {
                    Code = "1",
                    Name = name,
                };
                new LicenceDAO().SaveOrUpdateCommit(lic);
                return lic;
            }
            catch (Exception ex)
            {
                //gestion des erreurs
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Same password processing as CreateUser, but the licence is set by id only; Encrypt uses
        /// user.Licence, so when that is not loaded an empty licence code is hashed.
        /// </summary>
        public static User CreateUserToRegisterAPI(User user, Guid licenceId)
        {
            try
            {
                if (user == null)
                {
                    throw new Exception("User cannot be null");
                }
                UseDefaultSession = true;
                var encryptedPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(user.Password, "MD5");
                user.Password = Encrypt(user, encryptedPassword);
                user.IsActivated = true;
                user.Licence_Id = licenceId;
                user.AccountingLevel = UserAccountingLevel.Administrator;
                user.LogisticsLevel = UserLogisticsLevel.Administrator;
                user.Created = DateTime.Now;
                new UserDAO().SaveOrUpdateCommit(user);

                return user;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Upsert of the user-folder link; a null argument throws before the default session is
        /// set.
        /// </summary>
        public static User_Folder SaveUserFolder(User_Folder userFolder)
        {
            try
            {
                if (userFolder == null)
                {
                    throw new Exception("UserFolder cannot be null");
                }
                UseDefaultSession = true;
                new User_FolderDAO().SaveOrUpdateCommit(userFolder);
                return userFolder;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        #endregion storeInDB

        #region ControllerHelper

        /// <summary>
        /// True when the authorisation belongs to the client, has not expired, and the licence
        /// loaded from the client's ClientIdentifier has the same id as the licence of the user
        /// loaded from the authorisation's Scope. Malformed ids or missing rows end in false,
        /// either directly or through the catch.
        /// </summary>
        public static bool IsTrustAndValidApplication(string clientId, string clientAuthorizationId)
        {
            bool ret = false;
            try
            {
                UseDefaultSession = true;
                var clientAuthorization = new ClientAuthorizationDAO().Load(new Guid(clientAuthorizationId));
                if (clientAuthorization == null)
                {
                    return false;
                }
                var client = new ClientDAO().Load(new Guid(clientId));
                if (client == null)
                {
                    return false;
                }
                if (client.Id == clientAuthorization.Client_Id)
                {
                    if (clientAuthorization.ExpiredUtc == null ||
                       (clientAuthorization.ExpiredUtc != null && clientAuthorization.ExpiredUtc > DateTime.UtcNow))
                    {
                        //similarity licence
                        ret = new LicenceDAO().Load(new Guid(client.ClientIdentifier)).Id ==
                         new UserDAO().Load(new Guid(clientAuthorization.Scope)).Licence_Id;
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                return false;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Decodes UsernameAndPassword and logs in with its two halves as login and email through
        /// LoginUserByEmail. Example: x:x gives login x and email x. Text without exactly one
        /// colon, a missing authorisation or any error gives null.
        /// </summary>
        public static User LoginByClienAuthorization(string ClientAuthorizationId)
        {
            try
            {
                UseDefaultSession = true;
                var clientAuth = new ClientAuthorizationDAO().Load(new Guid(ClientAuthorizationId));
                if (clientAuth == null || string.IsNullOrEmpty(clientAuth.UsernameAndPassword))
                {
                    return null;
                }
                //login
                byte[] data = Convert.FromBase64String(clientAuth.UsernameAndPassword);
                string[] result = Encoding.UTF8.GetString(data).Split(':');
                if (result.Length == 2)
                {
                    return LoginUserByEmail(result[0], result[1]);
                }
                return null;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                return null;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Read-modify-write of the server's request counter; an unknown host does nothing.
        /// </summary>
        public static void IncreaseServerCounting(string serverHostname)
        {
            try
            {
                UseDefaultSession = true;
                var serverDAO = new ServerBalancingDAO();
                var server =
                    serverDAO.CreateCriteria()
                             .Add(Condition.Eq(ServerBalancing.Names.ServerHostName, serverHostname))
                             .UniqueResult<ServerBalancing>();
                if (server != null)
                {
                    server.CurrentRequestHit = server.CurrentRequestHit + 1;
                    new ServerBalancingDAO().SaveOrUpdateCommit(server);
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Decrements the counter, floored at 0, so a decrement without a matching increase stays
        /// at 0.
        /// </summary>
        public static void DecreaseServerCounting(string serverHostname)
        {
            try
            {
                UseDefaultSession = true;
                var serverDAO = new ServerBalancingDAO();
                var server =
                    serverDAO.CreateCriteria()
                             .Add(Condition.Eq(ServerBalancing.Names.ServerHostName, serverHostname))
                             .UniqueResult<ServerBalancing>();
                if (server != null)
                {
                    server.CurrentRequestHit = server.CurrentRequestHit - 1;
                    if (server.CurrentRequestHit < 0)
                    {
                        server.CurrentRequestHit = 0;
                    }
                    new ServerBalancingDAO().SaveOrUpdateCommit(server);
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                UseDefaultSession = false;
            }
        }

        /// <summary>
        /// Upper-cases the app name, replaces spaces with underscores and appends the licence id:
        /// My App and 42 give MY_APP-42.
        /// </summary>
        private static string GenerateClientID(string clientAppName, string LicenceId)
        {
            try
            {
                return clientAppName.ToUpper().Replace(" ", "_") + "-" + LicenceId;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Loads a dealer; the flag is reset both after the load and in the catch rather than in a
        /// finally.
        /// </summary>
        public static Obdalin.CYTELIO.OM.Global.Dealer SH_GetDealer(Guid dealerId)
        {
            try
            {
                UseDefaultSession = true;
                var dealer = new DealerDAO().Load(dealerId);
                UseDefaultSession = false;
                return dealer;
            }
            catch (Exception ex)
            {
                UseDefaultSession = false;
                Log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Stamps the licence's last synchronisation with the current UTC time and commits.
        /// </summary>
        public static void SH_UpdateLicenceSynchDate(Guid licenceId)
        {
            try
            {
                var dao = new LicenceDAO();
                UseDefaultSession = true;
                var licence = dao.Load(licenceId);
                licence.SynchronisationLastDone = DateTime.UtcNow;

                new LicenceDAO().SaveOrUpdateCommit(licence);
                UseDefaultSession = false;
            }
            catch (Exception ex)
            {
                UseDefaultSession = false;
                Log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Inserts or fully updates the licence, applies the three module lists (index 0 insert, 1
        /// update, 2 delete), and inserts users not found by id or updates the others, all in one
        /// transaction. No default session is set here, so the caller's session decides which
        /// database is written.
        /// </summary>
        public static void SH_SynchLicenceAndModules(List<List<LicenceModule>> group, Licence licence, List<User> users, bool isNew)
        {
            try
            {
                using (var ts = new DALGlobalTransaction())
                {
                    if (isNew)
                    {
                        new LicenceDAO().Insert(licence);
                    }
                    else
                    {
                        new LicenceDAO().UpdateFull(licence);
                    }

                    //insert
                    foreach (var module in group.ElementAt(0))
                    {
                        module.Licence_Id = licence.Id;
                        new LicenceModuleDAO().Insert(module);
                    }

                    //update
                    foreach (var module in group.ElementAt(1))
                    {
                        module.Licence_Id = licence.Id;
                        new LicenceModuleDAO().UpdateFull(module);
                    }

                    //delete
                    foreach (var module in group.ElementAt(2))
                    {
                        new LicenceModuleDAO().Delete(module);
                    }

                    //users
                    var userDAO = new UserDAO();
                    foreach (var user in users)
                    {
                        if (userDAO.Load(user.Id) == null)
                        {
                            userDAO.Insert(user);
                        }
                        else
                        {
                            userDAO.UpdateFull(user);
                        }
                    }
                    ts.Commit();
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// The licence flagged as private hosting, read through UniqueResult.
        /// </summary>
        public static Licence SH_GetPrimaryLicence()
        {
            try
            {
                UseDefaultSession = true;
                var licence = new LicenceDAO().CreateCriteria()
                                              .Add(Condition.Eq(Licence.Names.IsPrivateHosting, true))
                                              .UniqueResult<Licence>();
                UseDefaultSession = false;
                return licence;
            }
            catch (Exception ex)
            {
                UseDefaultSession = false;
                Log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Counts non-deleted licences of the same dealer as the given licence; after a first
        /// synchronisation only those created or modified since the licence's last synchronisation
        /// are counted.
        /// </summary>
        public static int CountLicenceSynchronize(Guid licenceId)
        {
            try
            {
                var count = 0;
                UseDefaultSession = true;
                var dao = new LicenceDAO();

                var licence = dao.Load(licenceId);
                if (licence.SynchronisationLastDone == null)
                {
                    count = dao.CreateCriteria()
                               .Add(Condition.Eq(Licence.Names.Dealer_Id, licence.Dealer_Id))
                               .Add(Condition.Eq(Licence.Names.Deleted, false))
                               .SetProjection(Projections.Count(Licence.Names.Id)).UniqueResult<int>();
                }
                else
                {
                    count = dao.CreateCriteria()
                          .Add(Condition.Eq(Licence.Names.Dealer_Id, licence.Dealer_Id))
                          .Add(Condition.Eq(Licence.Names.Deleted, false))
                          .Add(Condition.Or(
                              Condition.Gt(Licence.Names.Created, licence.SynchronisationLastDone),
                              Condition.Gt(Licence.Names.Modified, licence.SynchronisationLastDone)
                              ))
                          .SetProjection(Projections.Count(Licence.Names.Id)).UniqueResult<int>();
                }
                UseDefaultSession = false;
                return count;
            }
            catch (Exception ex)
            {
                UseDefaultSession = false;
                Log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Pages licence ids of a dealer ordered by Code, using start and total. When the dealer's
        /// private-hosting licence has been synchronised, only licences created or modified since
        /// then are returned; a missing primary licence throws when its date is read.
        /// </summary>
        public static IList<Guid> SH_GetAllLicenceDealer(Guid dealerId, int start, int total)
        {
            try
            {
                UseDefaultSession = true;
                var licenceDAO = new LicenceDAO();

                //primary license
                Log.Info("Get primary license to check synchronization date");
                var licPrimary = licenceDAO.CreateCriteria()
                                       .Add(Condition.Eq(Licence.Names.Dealer_Id, dealerId))
                                       .Add(Condition.Eq(Licence.Names.Deleted, false))
                                       .Add(Condition.Eq(Licence.Names.IsPrivateHosting, true))
                                       .UniqueResult<Licence>();


                IList<Guid> lic;
                Log.Info("Get all licenses that have created date and modified date after synchronization date of primary license");
                if (licPrimary.SynchronisationLastDone == null)
                {
                    lic = new LicenceDAO().CreateCriteria()
                                               .Add(Condition.Eq(Licence.Names.Dealer_Id, dealerId))
                                               .Add(Condition.Eq(Licence.Names.Deleted, false))
                                               .SetProjection(Projections.Property(Licence.Names.Id))
                                               .Order(Licence.Names.Code)
                                               .SetFirstResult(start).SetMaxResults(total)
                                               .List<Guid>();


                }
                else
                {
                    lic = new LicenceDAO().CreateCriteria()
                                               .Add(Condition.Eq(Licence.Names.Dealer_Id, dealerId))
                                               .Add(Condition.Eq(Licence.Names.Deleted, false))
                                               .Add(Condition.Or(
                                                 Condition.Gt(Licence.Names.Created, licPrimary.SynchronisationLastDone),
                                                 Condition.Gt(Licence.Names.Modified, licPrimary.SynchronisationLastDone)
                                              ))
                                               .SetProjection(Projections.Property(Licence.Names.Id))
                                               .Order(Licence.Names.Code)
                                               .SetFirstResult(start).SetMaxResults(total)
                                               .List<Guid>();
                }
                UseDefaultSession = false;
                return lic;
            }
            catch (Exception ex)
            {
                UseDefaultSession = false;
                Log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// The licence token flagged as private hosting, read through UniqueResult.
        /// </summary>
        public static Obdalin.CYTELIO.OM.Global.LicenceToken SH_GetLocalToken()
        {
            try
            {
                UseDefaultSession = true;
                var tokenLocal = new LicenceTokenDAO().CreateCriteria()
                                                 .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.LicenceToken.Names.IsPrivateHosting, true))
                                                 .UniqueResult<Obdalin.CYTELIO.OM.Global.LicenceToken>();
                UseDefaultSession = false;
                return tokenLocal;
            }
            catch (Exception ex)
            {
                UseDefaultSession = false;
                Log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Counts non-deleted users of the licence with that code; an unknown code throws.
        /// </summary>
        public static int SH_CountLicenceUsers(string licenceCode)
        {
            try
            {
                UseDefaultSession = true;
                var licence = new LicenceDAO().LoadByCode(licenceCode);
                if (licence == null)
                {
                    throw new Exception("Licence is not found");
                }
                var count =
                    new UserDAO().CreateCriteria()
                                 .Add(Condition.Eq(User.Names.Licence_Id, licence.Id))
                                 .Add(Condition.Eq(User.Names.Deleted, false))
                                 .SetProjection(Projections.Count(User.Names.Id))
                                 .UniqueResult<int>();
                UseDefaultSession = false;
                return count;
            }
            catch (Exception ex)
            {
                UseDefaultSession = false;
                Log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Pages non-deleted users of licenceId ordered by Login. The date filter comes from the
        /// primary licence: once it has synchronised, only users created or modified after its last
        /// synchronisation are returned.
        /// </summary>
        public static IList<User> SH_GetUsers(Guid primaryLicenceId, Guid licenceId, int start, int total)
        {
            try
            {
                UseDefaultSession = true;
                var licence = new LicenceDAO().Load(primaryLicenceId);
                if (licence == null)
                {
                    throw new Exception("Primary license is not found");
                }

                IList<User> users;
                if (licence.SynchronisationLastDone == null)
                {
                    users =
                        new UserDAO().CreateCriteria()
                                     .Add(Condition.Eq(User.Names.Licence_Id, licenceId))
                                     .Add(Condition.Eq(User.Names.Deleted, false))
                                     .Order(User.Names.Login)
                                     .SetFirstResult(start)
                                     .SetMaxResults(total)
                                     .List<User>();

                }
                else
                {
                    users =
                        new UserDAO().CreateCriteria()
                                     .Add(Condition.Eq(User.Names.Licence_Id, licenceId))
                                     .Add(Condition.Eq(User.Names.Deleted, false))
                                     .Add(Condition.Or(
                                          Condition.Gt(User.Names.Created, licence.SynchronisationLastDone),
                                          Condition.Gt(User.Names.Modified, licence.SynchronisationLastDone)
                                       ))
                                     .Order(User.Names.Login)
                                     .SetFirstResult(start).SetMaxResults(total)
                                     .List<User>();
                }

                UseDefaultSession = false;
                return users;
            }
            catch (Exception ex)
            {
                UseDefaultSession = false;
                Log.Error(ex.Message);
                throw;
            }
        }

        #endregion ControllerHelper

        #endregion
    }

}
