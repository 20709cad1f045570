/*
 * Holds one user's session state for the data-access layer: the signed-in global user, the global
 * and local folder, licence, book year, languages, per-user key/value data, and the queues of
 * pending entity actions with their commit callbacks. ChangeContextValues switches the session to
 * a folder, checks access, picks the book year and languages, and clears per-folder state. Refresh
 * later compares stored version numbers with the cached objects and reloads any that changed.
 * Before a commit or rollback, InvokeBeforeCommitOrRollback settles the balance snapshots and the
 * lists of added book years, suppliers, customers, accounts and affected matches. Serialize and
 * Deserialize round-trip the session through JSON wrapped in base64, restoring the Guid ids
 * because the loaded objects themselves are not written out.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Obdalin.CYTELIO.DAL.Beam;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using Obdalin.CYTELIO.DAL.Accounting;
using System.Xml;
using System.Data.SqlTypes;

namespace Obdalin.CYTELIO.DAL
{
    using Language = Obdalin.CYTELIO.OM.Language;
    public class TSession : IDisposable, IContext
    {
        internal string ThreadId = string.Empty;

        /// <summary>
        /// Time of construction or of the last KeepAlive call; IsExpired measures the idle time
        /// from this value.
        /// </summary>
        private DateTime _lastAccessTime;
        private string _connectionString = string.Empty;
        /// <summary>
        /// Session timeout in minutes, compared by IsExpired. The constructor replaces this default
        /// of 30 with the user's SessionTimeOut when one is set.
        /// </summary>
        private int _timeOut = 30;
        //Key value to store the queues.
        [NonSerialized]
        private IDictionary<object, ActionQueue> _localEntityQueues;

        //Key value to store the queues.
        [NonSerialized]
        private IDictionary<object, ActionQueue> _globalEntityQueues;

        //Actions queues
        [NonSerialized]
        private HashSet<ActionQueue> _localActionQueues;

        /// <summary>
        /// Action queues registered through AddGlobalActionQueue. CleanGlobalCached empties this
        /// set together with _globalEntityQueues, so the two are always cleared as a pair.
        /// </summary>
        [NonSerialized]
        private HashSet<ActionQueue> _globalActionQueues;

        [NonSerialized]
        private ExecuteParams _executeParams;

        private string _id;

        /// <summary>
        /// GL match codes kept for the session. CleanCached clears this set on every call, whatever
        /// scope it is asked to clean.
        /// </summary>
        private HashSet<string> _glMatchCodes;

        /// <summary>
        /// Per-user key/value store behind the string indexer. The Data property creates it lazily,
        /// so reads through that property never see null.
        /// </summary>
        [NonSerialized]
        private IDictionary<string, object> _data;

        [JsonIgnore]
        internal IDictionary<object, ActionQueue> LocalEntityQueues
        {
            get { return _localEntityQueues; }
            set { _localEntityQueues = value; }
        }

        [JsonIgnore]
        internal IDictionary<object, ActionQueue> GlobalEntityQueues
        {
            get { return _globalEntityQueues; }
            set { _globalEntityQueues = value; }
        }

        [JsonIgnore]
        internal HashSet<ActionQueue> LocalActionQueues
        {
            get { return _localActionQueues; }
            set { _localActionQueues = value; }
        }

        [JsonIgnore]
        internal HashSet<ActionQueue> GlobalActionQueues
        {
            get { return _globalActionQueues; }
            set { _globalActionQueues = value; }
        }

        [JsonIgnore]
        internal ExecuteParams ExecuteParams
        {
            get { return _executeParams; }
            set { _executeParams = value; }
        }

        public string Id
        {
            get
            {
                return _id;
            }
        }

        internal HashSet<string> GlMatchCodes
        {
            get
            {
                return _glMatchCodes;
            }
            set
            {
                _glMatchCodes = value;
            }
        }

        [JsonIgnore]
        private IDictionary<string, object> Data
        {
            get
            {
                if (_data == null)
                {
                    _data = new Dictionary<string, object>();
                }
                return _data;
            }
        }

        /// <summary>
        /// Every read and write goes through GetContextKeyIncludeUserIdPrefix, so each signed-in
        /// user only reaches keys stored under their own id prefix. A missing key reads as null
        /// rather than throwing, and a write either adds the key or overwrites its value.
        /// </summary>
        [JsonIgnore]
        public object this[string key]
        {
            get
            {
                // Example: with GlobalUserId set, the key "Theme" becomes the upper-case Guid text
                // followed by "_Theme"; with no user id the key stays "Theme".
                key = GetContextKeyIncludeUserIdPrefix(key);

                if (Data.ContainsKey(key))
                {
                    return Data[key];
                }
                return null;
            }
            set
            {
                key = GetContextKeyIncludeUserIdPrefix(key);

                if (!Data.ContainsKey(key))
                {
                    Data.Add(key, value);
                }
                else
                {
                    Data[key] = value;
                }
            }
        }

        /// <summary>
        /// None of the cleanup methods in this class clear this cache, and Dispose leaves it in
        /// place too.
        /// </summary>
        [JsonIgnore]
        internal Dictionary<Guid, string> CustomCache = new Dictionary<Guid, string>();

        /// <summary>
        /// Connection string handed to DowngradeController by Downgrade.
        /// </summary>
        internal string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        private ConnectionOM _connectionOM;

        /// <summary>
        /// When set, SetSharedConnection copies these settings into the shared connection instead
        /// of parsing DALEngine.Connection.
        /// </summary>
        internal ConnectionOM ConnectionOM
        {
            get { return _connectionOM; }
            set { _connectionOM = value; }
        }

        private bool _isExpired = false;
        /// <summary>
        /// Once Terminate has set _isExpired the session stays expired. Otherwise the getter
        /// compares the Minutes component of the time since the last KeepAlive, or since
        /// construction, with _timeOut. It uses a strict greater-than, so a value equal to the
        /// timeout does not yet count as expired.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                if (_isExpired)
                    return _isExpired;


                TimeSpan timeElapsed = DateTime.Now.Subtract(this._lastAccessTime);
                return timeElapsed.Minutes > this._timeOut;
            }
        }

        public int TimeOut
        {
            get
            {
                return _timeOut;
            }
        }

        [NonSerialized]
        private IList<ClassMeta> _customizedClasses;

        /// <summary>
        /// Loaded lazily from CustomizationTools on first read. If that call returns null, an empty
        /// list is cached instead, so callers never get null. RefereshCustomizedClasses and
        /// ChangeContextValues replace the cached list.
        /// </summary>
        [JsonIgnore]
        public IList<ClassMeta> CustomizedClasses
        {
            get
            {
                if (_customizedClasses == null)
                    _customizedClasses = CustomizationTools.GetAllCustomizedClasses();

                if (_customizedClasses == null)
                    _customizedClasses = new List<ClassMeta>();

                return _customizedClasses;
            }
            internal set
            {
                _customizedClasses = value;
            }
        }

        [NonSerialized]
        private IList<ClassMetaAction> _customizedAction;
        /// <summary>
        /// Starts as an empty list on first read. ChangeContextValues clears it on the current
        /// context whenever the folder changes.
        /// </summary>
        [JsonIgnore]
        internal IList<ClassMetaAction> CustomizedAction
        {
            get
            {
                if (_customizedAction == null)
                    _customizedAction = new List<ClassMetaAction>();

                return _customizedAction;
            }
            set
            {
                _customizedAction = value;
            }
        }

        [NonSerialized]
        private bool _isAuthenticated;
        [JsonIgnore]
        public bool IsAuthenticated
        {
            get
            {
                return _isAuthenticated;
            }
            internal set
            {
                _isAuthenticated = value;
            }
        }

        private bool _isDefaultSession = false;
        internal bool IsDefaultSession
        {
            get
            {
                return _isDefaultSession;
            }
            set
            {
                _isDefaultSession = value;
            }
        }

        private Licence _licence;
        /// <summary>
        /// The global folder's licence wins whenever a global folder is set; otherwise the user's
        /// licence is used. The getter reassigns _licence on every read, so a value stored through
        /// the setter is replaced at the next read.
        /// </summary>
        [JsonIgnore]
        public Licence Licence
        {
            get
            {
                if (GlobalFolder != null)
                {
                    _licence = GlobalFolder.Licence;
                }
                else
                {
                    _licence = UserLicence;
                }
                return _licence;
            }
            internal set
            {
                _licence = value;
            }
        }

        /// <summary>
        /// Empty string rather than null when no licence can be found.
        /// </summary>
        public string LicenceCode
        {
            get
            {
                if (Licence == null)
                {
                    return "";
                }
                return Licence.Code;
            }
        }

        private Guid _licenceId;
        /// <summary>
        /// Pattern shared by the Id properties below: return the loaded object's Id when there is
        /// one, else the Guid kept in the backing field. After deserialization the objects are
        /// absent, so these backing fields are what Deserialize fills in and what Refresh queries
        /// with.
        /// </summary>
        public Guid LicenceId
        {
            get
            {
                if (Licence == null)
                {
                    return _licenceId;
                }
                return Licence.Id;
            }
            internal set
            {
                _licenceId = value;
            }
        }

        private Obdalin.CYTELIO.OM.Global.Folder _globalFolder;
        [JsonIgnore]
        public Obdalin.CYTELIO.OM.Global.Folder GlobalFolder
        {
            get { return _globalFolder; }
            internal set { _globalFolder = value; }
        }

        /// <summary>
        /// Empty string when no global folder is loaded.
        /// </summary>
        public string GlobalFolderCode
        {
            get
            {
                if (_globalFolder == null)
                    return string.Empty;

                return _globalFolder.Code;
            }
        }

        private Guid _globalFolderId;
        public Guid GlobalFolderId
        {
            get
            {
                if (_globalFolder == null)
                    return _globalFolderId;

                return _globalFolder.Id;
            }
            internal set
            {
                _globalFolderId = value;
            }
        }

        private User _globalUser;
        [JsonIgnore]
        public User GlobalUser
        {
            get { return _globalUser; }
            internal set { _globalUser = value; }
        }


        private Licence _userLicence;
        private bool _loadedUserLicence;
        /// <summary>
        /// Taken from the global user the first time it is read while still null, after which
        /// LoadedUserLicence reports true. Refresh sets _userLicence back to null, so the next read
        /// takes the licence again from the possibly reloaded user.
        /// </summary>
        [JsonIgnore]
        public Licence UserLicence
        {
            get
            {
                if (_userLicence == null && _globalUser != null)
                {
                    _userLicence = _globalUser.Licence;
                    _loadedUserLicence = true;
                }
                return _userLicence;
            }
            internal set
            {
                _userLicence = value;
            }
        }

        internal bool LoadedUserLicence
        {
            get { return _loadedUserLicence; }
        }

        /// <summary>
        /// Empty string when no global user is loaded; otherwise the user's Login.
        /// </summary>
        public string Username
        {
            get
            {
                if (_globalUser == null)
                    return string.Empty;

                return _globalUser.Login;
            }
        }

        private Guid _globalUserId;
        public Guid GlobalUserId
        {
            get
            {
                if (_globalUser == null)
                    return _globalUserId;

                return _globalUser.Id;
            }
            internal set
            {
                _globalUserId = value;
            }
        }

        public string FolderCode
        {
            get
            {
                if (_localFolder == null)
                    return string.Empty;

                return _localFolder.Code;
            }
        }

        private Guid _folderId;
        public Guid FolderId
        {
            get
            {
                if (_localFolder == null)
                    return _folderId;

                return _localFolder.Id;
            }
            internal set
            {
                _folderId = value;
            }
        }

        private Obdalin.CYTELIO.OM.Folder _localFolder;
        [JsonIgnore]
        public Obdalin.CYTELIO.OM.Folder LocalFolder
        {
            get
            {
                return _localFolder;
            }
            internal set
            {
                _localFolder = value;
            }
        }

        private Guid _bookYearId;
        public Guid BookYearId
        {
            get
            {
                if (BookYear == null)
                    return _bookYearId;

                return BookYear.Id;
            }
            internal set
            {
                _bookYearId = value;
            }
        }

        private BookYear _bookYear;
        [JsonIgnore]
        public BookYear BookYear
        {
            get
            {
                return _bookYear;
            }
            internal set
            {
                _bookYear = value;
            }
        }

        private Guid _languageDefaultId;
        public Guid LanguageDefaultId
        {
            get
            {
                if (LanguageDefault == null)
                    return _languageDefaultId;

                return LanguageDefault.Id;
            }
            internal set
            {
                _languageDefaultId = value;
            }
        }

        private Language _languageDefault;
        [JsonIgnore]
        public Language LanguageDefault
        {
            // Read from the local folder's DefaultLanguage rather than from _languageDefault. It
            // therefore follows whichever local folder is loaded and is null when none is.
            get
            {
                if (_localFolder == null)
                {
                    return null;
                }
                return _localFolder.DefaultLanguage;
            }
            internal set
            {
                _languageDefault = value;
            }
        }

        private Guid _languageReportingId;
        public Guid LanguageReportingId
        {
            get
            {
                if (LanguageReporting == null)
                    return _languageReportingId;

                return LanguageReporting.Id;
            }
            internal set
            {
                _languageReportingId = value;
            }
        }

        private Language _languageReporting;
        [JsonIgnore]
        public Language LanguageReporting
        {
            get
            {
                return _languageReporting;
            }
            internal set
            {
                _languageReporting = value;
            }
        }

        private Guid _languageThirdId;
        public Guid LanguageThirdId
        {
            get
            {
                if (LanguageThird == null)
                    return _languageThirdId;

                return LanguageThird.Id;
            }
            internal set
            {
                _languageThirdId = value;
            }
        }

        private Language _languageThird;
        [JsonIgnore]
        public Language LanguageThird
        {
            get
            {
                return _languageThird;
            }
            internal set
            {
                _languageThird = value;
            }
        }

        /// <summary>
        /// Number of reporting-language entries recorded when the codes were last set.
        /// ChangeContextValues counts null entries too, while RefreshReportingLanguages counts the
        /// codes it receives. Refresh compares this total with a stored count to decide whether to
        /// reload the codes.
        /// </summary>
        private int totalReportingCodes;
        private string[] _languageReportingCodes;
        public string[] LanguageReportingCodes
        {
            get
            {
                return _languageReportingCodes;
            }
            internal set
            {
                _languageReportingCodes = value;
            }
        }

        /// <summary>
        /// Third-language counterpart of totalReportingCodes, kept by the same rules and compared
        /// by Refresh in the same way.
        /// </summary>
        private int totalThirdCodes;
        private string[] _languageThirdCodes;
        public string[] LanguageThirdCodes
        {
            get
            {
                return _languageThirdCodes;
            }
            internal set
            {
                _languageThirdCodes = value;
            }
        }
        /// <summary>
        /// Switched only by ActiveSharedConnection. The connection settings themselves are built
        /// separately by SetSharedConnection and exposed through SharedConnection.
        /// </summary>
        private bool _isActivedSharedConnection;
        internal bool IsActivedSharedConnection
        {
            get { return _isActivedSharedConnection; }
        }

        private bool _isProcessActivate;

        internal bool IsProcessActivate
        {
            get
            {
                return _isProcessActivate;
            }
            set
            {
                _isProcessActivate = value;
            }
        }
        private ConnectionOM _sharedConnection;
        internal ConnectionOM SharedConnection
        {
            get
            {
                return _sharedConnection;
            }
        }

        private bool _disableBinding;
        internal bool DisableBinding
        {
            get { return _disableBinding; }
            set { _disableBinding = value; }
        }

        /// <summary>
        /// Set only by ChangeContextStatus. Refresh does nothing unless the current context has the
        /// status Context.
        /// </summary>
        private SessionStatus _status;
        public SessionStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Assigned only when ChangeContextStatus moves the session to the Context status.
        /// </summary>
        [NonSerialized]
        private Obdalin.CYTELIO.OM.Global.Folder _createdFolder;
        [JsonIgnore]
        public Obdalin.CYTELIO.OM.Global.Folder CreatedFolder
        {
            get { return _createdFolder; }
        }

        private bool _loggedToCreateFolder = false;
        public bool LoggedToCreateFolder
        {
            get { return _loggedToCreateFolder; }
            set { _loggedToCreateFolder = value; }
        }

        private IDictionary<Type, CustomEntityMeta> _customEntityMetas = null;
        /// <summary>
        /// Written with CustomEntityMetaJsonConverter. On load, Deserialize reads it back through
        /// GetCustomEntityMetas, which rebuilds the dictionary by hand when its Type keys cannot be
        /// read directly.
        /// </summary>
        [JsonConverter(typeof(CustomEntityMetaJsonConverter))]
        public IDictionary<Type, CustomEntityMeta> CustomEntityMetas
        {
            get
            {
                return _customEntityMetas;
            }
            internal set
            {
                _customEntityMetas = value;
            }
        }

        /// <summary>
        /// InvokeCallbacks runs these before the global callbacks; CleanLocalCallbacks empties the
        /// set.
        /// </summary>
        [JsonIgnore]
        internal HashSet<Action> LocalCommittedCallbacks
        {
            get
            {
                return _localCommittedCallbacks;
            }
            set
            {
                _localCommittedCallbacks = value;
            }
        }

        /// <summary>
        /// represents the list of action callbacks invoked when "Default" session action queues are committed.
        /// </summary>
        [JsonIgnore]
        public HashSet<Action> GlobalCommittedCallBacks
        {
            get
            {
                return _globalCommittedCallBacks;
            }
            set
            {
                _globalCommittedCallBacks = value;
            }
        }

        private HashSet<Action> _localCommittedCallbacks;

        private HashSet<Action> _globalCommittedCallBacks;
        /// <summary>
        /// Every queue, lookup and callback set is created here. The Add and GetActionQueue methods
        /// rely on this because they do not check these collections for null. The timeout falls
        /// back to 30 minutes when there is no user or the user has no SessionTimeOut value.
        /// </summary>
        public TSession(string id, User user, Obdalin.CYTELIO.OM.Global.Folder folder)
        {
            this._id = id;
            this._globalUser = user;
            this._globalFolder = folder;
            this._timeOut = user != null && user.SessionTimeOut.HasValue ? user.SessionTimeOut.Value : 30;

            this._lastAccessTime = DateTime.Now;
            this._executeParams = new ExecuteParams();

            this._localActionQueues = new HashSet<ActionQueue>();
            this._globalActionQueues = new HashSet<ActionQueue>();

            this._localEntityQueues = new Dictionary<object, ActionQueue>();
            this._globalEntityQueues = new Dictionary<object, ActionQueue>();

            this._localCommittedCallbacks = new HashSet<Action>();
            this._globalCommittedCallBacks = new HashSet<Action>();

            this._glMatchCodes = new HashSet<string>();
        }

        /// <summary>
        /// Expiry set here is permanent: IsExpired returns true from then on, and KeepAlive does
        /// not clear the flag.
        /// </summary>
        public void Terminate()
        {
            this._isExpired = true;
        }

        /// <summary>
        /// Restarts the idle time that IsExpired measures; it has no effect on a session already
        /// ended by Terminate.
        /// </summary>
        internal void KeepAlive()
        {
            this._lastAccessTime = DateTime.Now;
        }

        /// <summary>
        /// Null queues are ignored. The queue always goes into the local set, but AddEntityQueues
        /// looks at the entity itself to decide which per-entity lookup receives it.
        /// </summary>
        internal void AddLocalActionQueue(ActionQueue queue)
        {
            if (queue == null)
            {
                return;
            }

            _localActionQueues.Add(queue);

            AddEntityQueues(queue);
        }

        /// <summary>
        /// Null queues are ignored. The queue always goes into the global set, while its entity
        /// lookup is again chosen by the entity rather than by this method.
        /// </summary>
        internal void AddGlobalActionQueue(ActionQueue queue)
        {
            if (queue == null)
            {
                return;
            }

            _globalActionQueues.Add(queue);
            this.AddEntityQueues(queue);
        }

        /// <summary>
        /// Queues without an entity are left out of both lookups. The first queue registered for an
        /// entity is kept: a later queue for the same entity is not stored, so GetActionQueue keeps
        /// returning the first one. Keys are compared with the entity's own Equals and GetHashCode.
        /// </summary>
        internal void AddEntityQueues(ActionQueue queue)
        {
            if (queue.Entity == null)
            {
                return;
            }

            if (CriteriaUtility.IsGlobalEntity(queue.Entity))
            {
                if (!_globalEntityQueues.ContainsKey(queue.Entity))
                {
                    _globalEntityQueues.Add(queue.Entity, queue);
                }
            }
            else
            {
                if (!_localEntityQueues.ContainsKey(queue.Entity))
                {
                    _localEntityQueues.Add(queue.Entity, queue);
                }
            }
        }

        /// <summary>
        /// Null actions are ignored, and an action already in the set is not added twice. Delegate
        /// equality decides what counts as a duplicate, so the same method on the same target is
        /// stored once.
        /// </summary>
        internal void AddGlobalCommittedCallback(Action action)
        {
            if (action == null)
            {
                return;
            }

            if (!_globalCommittedCallBacks.Contains(action))
            {
                _globalCommittedCallBacks.Add(action);
            }
        }

        /// <summary>
        /// isGlobal picks the scope: true clears only the global queues and callbacks, false only
        /// the local ones, and null clears both. GL match codes are cleared in all three cases.
        /// Queues are cleared first, then the callbacks, through CleanActionCallbacks with the same
        /// scope.
        /// </summary>
        internal void CleanCached(bool? isGlobal)
        {
            if (_glMatchCodes != null)
                _glMatchCodes.Clear();

            if (isGlobal != null)
            {
                if (isGlobal.Value)
                {
                    CleanGlobalCached();
                }
                else
                {
                    CleanLocalCached();
                }
            }
            else
            {
                CleanGlobalCached();
                CleanLocalCached();
            }
            this.CleanActionCallbacks(isGlobal);
        }

        /// <summary>
        /// Applies the same three-way scope as CleanCached, but to the committed-callback sets
        /// only.
        /// </summary>
        internal void CleanActionCallbacks(bool? isGlobal)
        {
            if (isGlobal != null)
            {
                if (isGlobal.Value)
                {
                    CleanGlobalCallbacks();
                }
                else
                {
                    CleanLocalCallbacks();
                }
            }
            else
            {
                CleanGlobalCallbacks();
                CleanLocalCallbacks();
            }
        }

        /// <summary>
        /// The null checks let these methods run even where a setter has assigned null to one of
        /// the collections.
        /// </summary>
        internal void CleanLocalCached()
        {
            if (_localActionQueues != null)
            {
                _localActionQueues.Clear();
            }

            if (_localEntityQueues != null)
            {
                _localEntityQueues.Clear();
            }
        }

        internal void CleanGlobalCached()
        {
            if (_globalActionQueues != null)
            {
                _globalActionQueues.Clear();
            }
            if (_globalEntityQueues != null)
            {
                _globalEntityQueues.Clear();
            }
        }

        internal void CleanLocalCallbacks()
        {
            if (_localCommittedCallbacks != null)
            {
                _localCommittedCallbacks.Clear();
            }
        }

        internal void CleanGlobalCallbacks()
        {
            if (_globalCommittedCallBacks != null)
            {
                _globalCommittedCallBacks.Clear();
            }
        }

        /// <summary>
        /// Drops per-folder accounting state. The three balance snapshots are set to null, so their
        /// properties build fresh ones on next use. The tracking lists are emptied rather than
        /// replaced, and CleanCached(null) then empties every queue and callback set.
        /// ChangeContextValues calls this after switching folders.
        /// </summary>
        internal void ResetContextStatus()
        {
            // Clear the session status from the previous session
            _balanceDataSnapshot = null;
            _balanceDataSnapshot2 = null;
            _balanceDataSnapshotCurrency = null;

            if (_gLMatchAffected != null)
            {
                _gLMatchAffected.Clear();
            }

            if (_gLAccountsAdded != null)
            {
                _gLAccountsAdded.Clear();
            }

            if (_bookYearsAdded != null)
            {
                _bookYearsAdded.Clear();
            }

            if (_customersAdded != null)
            {
                _customersAdded.Clear();
            }

            if (_suppliersAdded != null)
            {
                _suppliersAdded.Clear();
            }

            CleanCached(null);
        }

        /// <summary>
        /// Runs the local callbacks first, then the global ones, in HashSet enumeration order,
        /// which does not have to follow insertion order. An exception from one callback stops the
        /// rest from running. A callback that adds to or removes from the set being enumerated
        /// makes the foreach throw. Nothing here clears the sets afterwards.
        /// </summary>
        internal void InvokeCallbacks()
        {
            if (!(_localCommittedCallbacks.IsNULLOrEmpty()))
            {
                foreach (Action action in _localCommittedCallbacks)
                {
                    action();
                }
            }

            if (!(_globalCommittedCallBacks.IsNULLOrEmpty()))
            {
                foreach (Action action in _globalCommittedCallBacks)
                {
                    action();
                }
            }
        }

        /// <summary>
        /// A blank database name clears the shared connection. Otherwise a new ConnectionOM, filled
        /// by CopyTo from the session's ConnectionOM, receives the shared database name, so
        /// DatabaseName on the session's own object stays unchanged. With no ConnectionOM, the
        /// settings are parsed from DALEngine.Connection instead. Whether the shared connection is
        /// used is decided separately through ActiveSharedConnection.
        /// </summary>
        internal void SetSharedConnection(string sharedDatabase)
        {
            if (string.IsNullOrWhiteSpace(sharedDatabase))
            {
                _sharedConnection = null;
            }
            else
            {
                if (this.ConnectionOM != null)
                {
                    var conn = new ConnectionOM();
                    this.ConnectionOM.CopyTo(conn);
                    conn.DatabaseName = sharedDatabase;
                    _sharedConnection = conn;
                }
                else
                {
                    _sharedConnection = ConnectionSettings.FromString(DALEngine.Connection);
                    _sharedConnection.DatabaseName = sharedDatabase;
                }
            }
        }

        internal void ActiveSharedConnection(bool blnActive)
        {
            _isActivedSharedConnection = blnActive;
        }


        /// <summary>
        /// Switches the session to a global folder and returns without any change for a null folder
        /// or one with no Root. The licence and global folder are assigned, and the root update
        /// script is run, before the access check. If that check throws, they keep the new values
        /// while _localFolder keeps its old one.
        /// </summary>
        internal void ChangeContextValues(Obdalin.CYTELIO.OM.Global.Folder folder)
        {
            if (folder == null)
                return;
            if (folder.Root == null)
                return;

            this._licence = folder.Licence;
            this._globalFolder = folder;
            DALEngine.RunRootUpdateScript(folder);

            Obdalin.CYTELIO.OM.Folder localFolder = null;
            if (folder != null)
            {
                // Loads the local folder that has the same Id as the global folder.
                localFolder = new FolderDAO().Load(folder.Id);
            }

            // UserHasRightToAccessFolder throws on its own when the folder did not load or no user
            // is set. A false result leads to this exception, which names the folder code.
            if (!UserHasRightToAccessFolder(localFolder))
            {
                throw new Exception(string.Format("User hasn't right to access folder {0}", localFolder.Code));
            }

            this._localFolder = localFolder;

            // Runs after the new local folder is in place and before the book year and languages
            // are chosen, so no queue, callback or snapshot from the previous folder carries over.
            ResetContextStatus();

            if (_localFolder != null)
            {
                // Prefers the folder's current book year; otherwise BmBookYear supplies the last
                // book year of this folder.
                if (_localFolder.BookYearCurrent != null)
                {
                    this._bookYear = _localFolder.BookYearCurrent;
                }
                else
                {
                    this._bookYear = Beam.BmBookYear.GetLastBookYear(_localFolder.Id);
                }

                // All three language slots start as the folder default.
                // ChangeContextValues(Language, Language) can change the reporting and third
                // languages later.
                Language defaultLanguage = _localFolder.DefaultLanguage;
                this.LanguageDefault = defaultLanguage;
                this.LanguageReporting = defaultLanguage;
                this.LanguageThird = defaultLanguage;

                if (_localFolder.LanguagesReporting != null)
                {
                    // Null entries are skipped for the codes but still counted in the total.
                    // Example: a list of three entries with one null gives two codes and a total
                    // of 3, and Refresh compares that total with a stored count.
                    this.LanguageReportingCodes = _localFolder.LanguagesReporting.Where(l => l != null).Select(l => l.Code).ToArray();
                    totalReportingCodes = _localFolder.LanguagesReporting.Count;
                }
                else
                {
                    totalReportingCodes = 0;
                    this.LanguageReportingCodes = null;
                }

                if (_localFolder.LanguagesThird != null)
                {
                    this.LanguageThirdCodes = _localFolder.LanguagesThird.Where(l => l != null).Select(l => l.Code).ToArray();
                    totalThirdCodes = _localFolder.LanguagesThird.Count;
                }
                else
                {
                    totalThirdCodes = 0;
                    this.LanguageThirdCodes = null;
                }

                // Customizations are reset on DALEngine.CurrentContext rather than on this
                // instance, then reloaded and refreshed for every session in the folder.
                DALEngine.CurrentContext.CustomizedAction.Clear();
                DALEngine.CurrentContext.CustomizedClasses = CustomizationTools.GetAllCustomizedClasses();
                CustomizationTools.RefreshCustomizationMetaAllSessionInFolder();
            }
        }

        /// <summary>
        /// A null argument leaves the matching language unchanged, so either language can be set on
        /// its own. The language code arrays are not touched.
        /// </summary>
        internal void ChangeContextValues(Language languageReporting, Language languageThird)
        {
            if (languageReporting != null)
                this._languageReporting = languageReporting;
            if (languageThird != null)
                this._languageThird = languageThird;
        }

        /// <summary>
        /// The status is always stored. The created folder is stored only when the new status is
        /// Context; otherwise its previous value stays.
        /// </summary>
        internal void ChangeContextStatus(SessionStatus status, Obdalin.CYTELIO.OM.Global.Folder folder)
        {
            this._status = status;
            if (_status == SessionStatus.Context)
            {
                _createdFolder = folder;
            }
        }

        /// <summary>
        /// Return the key that must be used to store session data.
        /// When a user is set, the key gets a prefix that is based on the current user ID.
        /// </summary>
        /// <param name="key">The session key.</param>
        /// <returns></returns>
        internal string GetContextKeyIncludeUserIdPrefix(string key)
        {
            string prefix = GetUserIdPrefix();
            if (string.IsNullOrEmpty(prefix))
            {
                return key;
            }
            return prefix + "_" + key;
        }

        /// <summary>
        /// Empty when no user id is known, which makes the indexer store keys without a prefix.
        /// </summary>
        internal string GetUserIdPrefix()
        {
            if (this.GlobalUserId != Guid.Empty)
            {
                return this.GlobalUserId.ToString().ToUpper();
            }
            return string.Empty;
        }

        /// <summary>
        /// Clear user context data by reseting the session object Data.
        /// </summary>
        internal void ClearUserContextData()
        {
            if (this.Data == null)
                return;

            // Only keys that start with the current user's prefix are removed. With no user id
            // nothing is removed, so keys stored without a prefix survive every call.
            string prefix = GetUserIdPrefix();

            if (string.IsNullOrEmpty(prefix))
                return;

            // Keys are collected first and removed in a second loop, because changing a Dictionary
            // while enumerating its keys throws.
            var keyToBeRemoved = new List<string>();

            foreach (var key in this.Data.Keys)
            {
                if (!string.IsNullOrEmpty(key)
                    && key.StartsWith(prefix))
                {
                    keyToBeRemoved.Add(key);
                }
            }

            foreach (var key in keyToBeRemoved)
            {
                this.Data.Remove(key);
            }
        }

        /// <summary>
        /// Throws for a missing folder or a missing user instead of returning false. Global admins,
        /// global support users, and support users whose licence is a dealer licence pass without a
        /// lookup. Anyone else needs at least one user-folder link counted by BmGlobalUser_Folder.
        /// </summary>
        internal bool UserHasRightToAccessFolder(Obdalin.CYTELIO.OM.Folder localFolder)
        {
            if (localFolder == null)
            {
                throw new Exception("No folder to access");
            }
            if (_globalUser == null)
            {
                throw new Exception("User must login using password to get access to Folders");
            }

            if (_globalUser.IsGlobalAdmin || _globalUser.IsGlobalSupport || (_globalUser.IsSupport && _globalUser.Licence != null && _globalUser.Licence.IsDealer))
                return true;

            int count = Beam.BmGlobalUser_Folder.Count(_globalUser.Id, localFolder.Id);

            if (count <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// Updates the common objects "GlobalFolder", "GlobalUser", "LocalFolder", "BookYear" by using the current database content.
        /// If there is version changes, reset the matching local variable to load it from DB (using variables above).
        /// Any update to load from database must be in this file.
        /// </summary>
        internal void Refresh()
        {
            // Checks DALEngine.CurrentContext, not this instance, and does nothing unless that
            // context exists, is not expired and has the status Context.
            if (DALEngine.CurrentContext == null || DALEngine.CurrentContext.IsExpired || DALEngine.CurrentContext.Status != SessionStatus.Context)
                return;

            // Clearing both licence fields makes Licence and UserLicence recompute from the folder
            // and user, which may be reloaded below.
            this._licence = null;
            this._userLicence = null;

            // One query on global folders returns the stored version numbers of the user and the
            // folder. Each id that is set adds its own filter and a projection aliased to the
            // matching ContextVersion property.
            ICriteria criteria = new Global.FolderDAO().CreateCriteria();
            var projections = new List<Projections>();

            if (GlobalUserId.IsSet())
            {
                criteria.IncludeAlias(typeof(User), "user");
                criteria.Add(Condition.Eq(("user." + User.Names.Id), GlobalUserId));
                projections.Add(Projections.Property(("user." + User.Names.Version), "GlobalUser"));
            }

            if (GlobalFolderId != Guid.Empty)
            {
                criteria.Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Folder.Names.Id, GlobalFolderId));
                projections.Add(Projections.Property(Obdalin.CYTELIO.OM.Global.Folder.Names.Version, "GlobalFolder"));
            }

            // With neither id set there is nothing to compare, and no query is run.
            if (!projections.IsNULLOrEmpty())
            {
                ContextVersion result = criteria.SetProjection(projections).SetResultTransformer<ContextVersion>().First<ContextVersion>();
                if (result != null)
                {
                    User gblUser = this.GlobalUser;
                    Obdalin.CYTELIO.OM.Global.Folder gblFolder = this.GlobalFolder;

                    // A missing object counts as version 0, so any other stored version leads to a
                    // refresh call. Example: a cached folder at version 4 and a stored version of
                    // 5 reloads the folder; 5 and 5 leaves it alone.
                    int globalUserVersion = gblUser != null ? gblUser.Version : 0;
                    int globalFolderVersion = gblFolder != null ? gblFolder.Version : 0;

                    // RefreshGlobalUser and RefreshGlobalFolder only reload an object already
                    // held. When the field is null they leave it null, so an id restored without
                    // its object is not loaded here.
                    if (GlobalUserId.IsSet() && globalUserVersion != result.GlobalUser)
                    {
                        RefreshGlobalUser();
                    }
                    if (GlobalFolderId.IsSet() && globalFolderVersion != result.GlobalFolder)
                    {
                        RefreshGlobalFolder();
                    }
                }
            }

            var localProjections = new List<Projections>();
            ICriteria localCriteria = new FolderDAO().CreateCriteria();

            // Count subqueries for the reporting and third languages are always added, so the
            // local query runs even when no folder or book year id is set.
            DetachedCriteria reportingLanguagesCrit = DetachedCriteria.For<Folder_LanguageReporting>("flr");
            reportingLanguagesCrit.SetProjection(
                Projections.Count(Folder_LanguageReporting.Names.Id));

            DetachedCriteria thirdLanguagesCrit = DetachedCriteria.For<Folder_LanguageThird>("flt");
            thirdLanguagesCrit.SetProjection(
                Projections.Count(Folder_LanguageThird.Names.Id));

            localProjections.Add(Projections.SubQuery(reportingLanguagesCrit).As("TotalReportingLanguage"));
            localProjections.Add(Projections.SubQuery(thirdLanguagesCrit).As("TotalThirdLanguage"));

            // The book-year join is filtered and projected with Period's Id and Version names.
            if (BookYearId != Guid.Empty)
            {
                localCriteria.IncludeAlias(typeof(BookYear), "bookYear");
                localCriteria.Add(Condition.Eq(("bookYear." + Period.Names.Id), BookYearId));
                localProjections.Add(Projections.Property(("bookYear." + Period.Names.Version), "BookYear"));
            }

            if (FolderId.IsSet())
            {
                localCriteria.Add(Condition.Eq(Obdalin.CYTELIO.OM.Folder.Names.Id, FolderId));
                localProjections.Add(Projections.Property(Obdalin.CYTELIO.OM.Folder.Names.Version, "LocalFolder"));
            }

            if (!localProjections.IsNULLOrEmpty())
            {
                ContextVersion result = localCriteria.SetProjection(localProjections).SetResultTransformer<ContextVersion>().First<ContextVersion>();
                if (result != null)
                {
                    Obdalin.CYTELIO.OM.Folder lFolder = this.LocalFolder;
                    BookYear bkYear = this.BookYear;

                    int localFolderVersion = lFolder != null ? lFolder.Version : 0;
                    int bookYearVersion = bkYear != null ? bkYear.Version : 0;

                    // Same version rule as for the global objects: a missing local folder or book
                    // year counts as 0.
                    if (FolderId.IsSet() && localFolderVersion != result.LocalFolder)
                    {
                        RefreshLocalFolder();
                    }
                    if (BookYearId.IsSet() && bookYearVersion != result.BookYear)
                    {
                        RefreshBookYear();
                    }

                    // The counts differ when languages were added or removed. The reload then
                    // reads the codes from the database and sets the total to the number of codes
                    // it receives.
                    if (totalReportingCodes != result.TotalReportingLanguage)
                    {
                        RefreshReportingLanguages(true);
                    }

                    if (totalThirdCodes != result.TotalThirdLanguage)
                    {
                        RefreshThirdLanguages(true);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads using the held object's Id. A null field or an unset Id leaves the field null.
        /// </summary>
        public void RefreshGlobalFolder()
        {
            if (this._globalFolder != null && this._globalFolder.Id.IsSet())
            {
                _globalFolder = new Global.FolderDAO().Load(_globalFolder.Id);
            }
            else
            {
                _globalFolder = null;
            }
        }

        /// <summary>
        /// Reloads the user using its held Id. A null field or an unset Id leaves the field null.
        /// </summary>
        public void RefreshGlobalUser()
        {
            if (this._globalUser != null && this._globalUser.Id.IsSet())
            {
                _globalUser = new Global.UserDAO().Load(_globalUser.Id);
            }
            else
            {
                _globalUser = null;
            }
        }

        /// <summary>
        /// Reloads the local folder using its held Id. A null field or an unset Id leaves the field
        /// null.
        /// </summary>
        public void RefreshLocalFolder()
        {
            if (this._localFolder != null && this._localFolder.Id.IsSet())
            {
                _localFolder = new FolderDAO().Load(this._localFolder.Id);
            }
            else
            {
                _localFolder = null;
            }
        }

        /// <summary>
        /// Reloads the book year using its held Id. A null field or an unset Id leaves the field
        /// null.
        /// </summary>
        public void RefreshBookYear()
        {
            if (this._bookYear != null && this._bookYear.Id.IsSet())
            {
                _bookYear = new BookYearDAO().Load(this._bookYear.Id);
            }
            else
            {
                _bookYear = null;
            }
        }

        /// <summary>
        /// Refresh language codes from deserialization or from database.
        /// </summary>
        /// <param name="fromDatabase">(For Both Folder and Third) Load data from Database. When deserializable is missing.</param>
        internal void RefreshReportingLanguages(bool fromDatabase = false)
        {
            // With fromDatabase, codes come from BmFolder_LanguageReporting and
            // totalReportingCodes is reset; otherwise codes come from the loaded local folder and
            // the total stays as it was. When no codes are found, the previous array and total are
            // kept rather than emptied. Example: the database returns three codes, so the array
            // holds three entries and the total becomes 3.
            IList<string> codes = null;

            if (fromDatabase)
            {
                codes = BmFolder_LanguageReporting.GetLanguageCodes();
            }
            else if (_localFolder != null && !_localFolder.LanguagesReporting.IsNullOrEmpty())
            {
                codes = _localFolder.LanguagesReporting.Select(l => l.Code).ToList();
            }

            if (!codes.IsNullOrEmpty())
            {
                _languageReportingCodes = codes.ToArray();

                if (fromDatabase)
                {
                    totalReportingCodes = _languageReportingCodes.Length;
                }
            }
        }

        internal void RefreshThirdLanguages(bool fromDatabase = false)
        {
            // Same rules as RefreshReportingLanguages, applied to the third-language codes and
            // totalThirdCodes.
            IList<string> codes = null;

            if (fromDatabase)
            {
                codes = BmFolder_LanguageThird.GetLanguageCodes();
            }
            else if (_localFolder != null && !_localFolder.LanguagesThird.IsNullOrEmpty())
            {
                codes = _localFolder.LanguagesThird.Select(l => l.Code).ToList();
            }

            if (!codes.IsNullOrEmpty())
            {
                _languageThirdCodes = codes.ToArray();

                if (fromDatabase)
                {
                    totalThirdCodes = _languageThirdCodes.Length;
                }
            }
        }

        public void RefereshCustomizedClasses()
        {
            // Unlike the CustomizedClasses getter, this keeps a null result as null; the getter
            // then turns it into an empty list on the next read.
            this._customizedClasses = CustomizationTools.GetAllCustomizedClasses();
        }

        /// <summary>
        /// The encoding chain is JSON text, then its UTF-16 bytes, then base64, then the ASCII
        /// bytes of that base64 text; Deserialize undoes these steps in reverse. Properties marked
        /// JsonIgnore, such as the loaded user, folders and book year, are not written, only their
        /// Ids and codes. ReferenceLoopHandling.Ignore skips properties that would point back to an
        /// object already being written instead of throwing.
        /// </summary>
        public byte[] Serialize()
        {
            //Serialize the object to a JSON string
            var jSetting = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };
            var myCtxData = JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented, jSetting);
            var base64Data = System.Convert.ToBase64String(Encoding.Unicode.GetBytes(myCtxData));

            //Convert the base64 string to a byte array
            return Encoding.ASCII.GetBytes(base64Data);
        }

        /// <summary>
        /// Reverses Serialize. The Id, language-code and metadata properties have internal setters,
        /// which Json.NET does not call by default, so each value is read from the JSON text by
        /// name and assigned here. A failure in the first DeserializeObject call happens before the
        /// try block and so skips the finally. Any later failure still turns
        /// DALEngine.UseDefaultSession off.
        /// </summary>
        internal static TSession Deserialize(byte[] serializedContext)
        {
            //Decode the base64 byte array into the JSON string
            var base64Data = Convert.FromBase64String(Encoding.ASCII.GetString(serializedContext));
            string xmlContext = Encoding.Unicode.GetString(base64Data);

            //Deserialize the JSON string into the session
            TSession tSessionContext = JsonConvert.DeserializeObject<TSession>(xmlContext);

            try
            {
                tSessionContext.GlobalFolderId = JsonUtility.DeserializeField<Guid>("GlobalFolderId", xmlContext);
                tSessionContext.FolderId = JsonUtility.DeserializeField<Guid>("FolderId", xmlContext);
                tSessionContext.GlobalUserId = JsonUtility.DeserializeField<Guid>("GlobalUserId", xmlContext);
                tSessionContext.LicenceId = JsonUtility.DeserializeField<Guid>("LicenceId", xmlContext);
                tSessionContext.BookYearId = JsonUtility.DeserializeField<Guid>("BookYearId", xmlContext);
                tSessionContext.LanguageDefaultId = JsonUtility.DeserializeField<Guid>("LanguageDefaultId", xmlContext);
                tSessionContext.LanguageReportingId = JsonUtility.DeserializeField<Guid>("LanguageReportingId", xmlContext);
                tSessionContext.LanguageThirdId = JsonUtility.DeserializeField<Guid>("LanguageThirdId", xmlContext);

                // The text is parsed again as a JObject so the arrays and the metadata can be
                // picked out by property name.
                JObject o = JObject.Parse(xmlContext);
                if (o != null)
                {
                    tSessionContext.LanguageReportingCodes = (string[])JsonConvert.DeserializeObject(o["LanguageReportingCodes"].ToString(), typeof(string[]));
                    tSessionContext.LanguageThirdCodes = (string[])JsonConvert.DeserializeObject(o["LanguageThirdCodes"].ToString(), typeof(string[]));
                    tSessionContext.CustomEntityMetas = GetCustomEntityMetas(o["CustomEntityMetas"]);
                }
                return tSessionContext;
            }
            finally
            {
                DALEngine.UseDefaultSession = false;
            }
        }
        /// <summary>
        /// Does nothing unless a user is logged into a folder, meaning the global user, global
        /// folder and local folder are all loaded. It then hands both versions to a
        /// DowngradeController built on the session's connection string.
        /// </summary>
        internal void Downgrade(DALVersion fromVersion, DALVersion toVersion)
        {
            if (this.GlobalUser == null || this.GlobalFolder == null || this.LocalFolder == null)//user not login to folder
            {
                return;
            }
            var downgrade = new DowngradeController(this.ConnectionString);
            downgrade.Downgrade(fromVersion, toVersion);
        }

        /// <summary>
        /// Returns the live set, not a copy, so changes made by the caller affect the session.
        /// </summary>
        internal HashSet<ActionQueue> GetActionQueues(bool isGlobal)
        {
            return isGlobal ? _globalActionQueues : _localActionQueues;
        }

        /// <summary>
        /// The lookup is chosen by the entity through IsGlobalEntity, the same rule AddEntityQueues
        /// uses when storing.
        /// </summary>
        internal ActionQueue GetActionQueue(object entity)
        {
            return GetActionQueue(entity, CriteriaUtility.IsGlobalEntity(entity));
        }

        /// <summary>
        /// True only when a queue exists for the entity and its state equals the requested one.
        /// </summary>
        internal bool ExistActionQueue(object entity, ActionState state)
        {
            var queue = GetActionQueue(entity);
            return queue != null && queue.State == state;
        }

        /// <summary>
        /// The caller chooses the lookup explicitly. An entity with no stored queue gives null.
        /// </summary>
        internal ActionQueue GetActionQueue(object entity, bool isGlobal)
        {
            ActionQueue queue = null;

            if (isGlobal)
            {
                if (_globalEntityQueues.ContainsKey(entity))
                {
                    queue = _globalEntityQueues[entity];
                }
            }
            else
            {
                if (_localEntityQueues.ContainsKey(entity))
                {
                    queue = _localEntityQueues[entity];
                }
            }
            return queue;
        }

        /// <summary>
        /// First tries a direct deserialization into a Type-keyed dictionary; a null input returns
        /// null. If that throws, the error is logged and the dictionary is rebuilt by hand from
        /// each child token's EntityType and DAOType strings.
        /// </summary>
        internal static Dictionary<Type, CustomEntityMeta> GetCustomEntityMetas(object objectValue)
        {
            try
            {
                if (objectValue != null)
                {
                    return (Dictionary<Type, CustomEntityMeta>)
                        (JsonConvert.DeserializeObject(objectValue.ToString(), typeof(Dictionary<Type, CustomEntityMeta>)));
                }
            }
            catch (Exception ex)
            {
                LOG.Print(LOG.GenerateExceptionString(ex), Level.ERROR, LOG.SessionLog);
                var metas = new Dictionary<Type, CustomEntityMeta>();
                var jValue = objectValue as JObject;
                if (!jValue.IsNullOrEmpty()
                    && !jValue.Children().IsNullOrEmpty())
                {
                    var jtokens = jValue.Children();
                    foreach (var token in jtokens)
                    {
                        //get entity type
                        if (token.Values().IsNullOrEmpty())
                            continue;
                        // Example: an EntityType of "Ns.Item, Ns.Lib" gives the type name
                        // "Ns.Item". Removing "Ns.Item," and trimming leaves "Ns.Lib", which is
                        // matched against the FullName of each loaded assembly.
                        string entityType = token.Values().Values("EntityType").Values().FirstOrDefault().ToString();
                        List<string> metaEntityType = entityType.Split(',').ToList();
                        if (metaEntityType.IsNullOrEmpty())
                            continue;

                        var eType = metaEntityType.FirstOrDefault();
                        var fullName = entityType.Replace(eType + ",", "").Trim();
                        var assembly = AppDomain.CurrentDomain.GetAssemblies()
                            .Where(x => x.FullName.Contains(fullName)).FirstOrDefault();
                        // An entry whose assembly is not loaded in the current AppDomain is
                        // skipped rather than failing the whole rebuild.
                        if (assembly == null)
                            continue;
                        var entityTypeClass = assembly.GetType(eType);

                        //get dao type
                        var daoType = token.Values().Values("DAOType").Values().FirstOrDefault().ToString().Replace("[", "").Replace("]", "").Replace("'", "").Split(',').ToList().FirstOrDefault();
                        var daoTypeClass = assembly.GetType(daoType);

                        var meta = new CustomEntityMeta() { EntityType = entityTypeClass, DAOType = daoTypeClass };
                        // Dictionary.Add throws on a second entry for the same entity type.
                        metas.Add(entityTypeClass, meta);
                    }
                }
                return metas;
            }
            return null;
        }

        /// <summary>
        /// Called before a commit (isRollback false) or a rollback (true). On rollback every
        /// snapshot is only zeroed and cleared. On commit, pending balance changes are processed
        /// first, then the added book years, suppliers, customers, accounts and affected matches
        /// are handed on in that order. GLTransOldState is emptied in both cases.
        /// </summary>
        internal void InvokeBeforeCommitOrRollback(bool isRollback)
        {
            // The snapshots are read from DALEngine.CurrentContext, not from this instance.
            var snapshot = DALEngine.CurrentContext.BalanceDataSnapshot;
            var snapshot2 = DALEngine.CurrentContext.BalanceDataSnapshot2;
            var snapshotCurrency = DALEngine.CurrentContext.BalanceDataSnapshotCurrency;

            var section = ConfigurationManager.GetSection("obdalinTDAL") as ConfigSection;

            if (snapshot != null)
            {
                if (!isRollback && snapshot.Count > 0)
                {
                    // A non-zero ChangeBalance throws unless the obdalinTDAL section sets
                    // IgnoreUnbalancedChange. The snapshot is zeroed and cleared before the throw,
                    // so the next transaction does not inherit it. Example: changes of +100 and
                    // -60 leave 40 and throw; +100 and -100 leave 0 and are processed.
                    if (snapshot.ChangeBalance != 0 && !section.Setup.IgnoreUnbalancedChange)
                    {
                        decimal change = snapshot.ChangeBalance;
                        snapshot.ChangeBalance = 0;
                        snapshot.Clear();

                        throw new Exception("Change of GLTransactions entities is unbalanced. Balance of changes = " + change);
                    }
                    else
                    {
                        snapshot.ProcessBalanceChangedSnapshot();
                    }
                }
                snapshot.ChangeBalance = 0;
                snapshot.Clear();
            }

            if (snapshot2 != null)
            {
                // The second snapshot has no balance check: on commit its changes are always
                // processed.
                if (!isRollback && snapshot2.Count > 0)
                {
                    snapshot2.ProcessBalanceChangedSnapshot();
                }

                snapshot2.ChangeBalance = 0;
                snapshot2.Clear();
            }

            if (snapshotCurrency != null)
            {
                if (!isRollback && snapshotCurrency.Count > 0)
                {
                    // Same balance rule as the first snapshot, applied to the currency amounts.
                    if (snapshotCurrency.ChangeBalance != 0 && !section.Setup.IgnoreUnbalancedChange)
                    {
                        decimal change = snapshotCurrency.ChangeBalance;
                        snapshotCurrency.ChangeBalance = 0;
                        snapshotCurrency.Clear();

                        throw new Exception("Change of GLTransactions entities is unbalanced for CurrencyAmount. Balance of changes = " + change);
                    }
                    else
                    {
                        snapshotCurrency.ProcessBalanceChangedSnapshot();
                    }
                }
                snapshotCurrency.ChangeBalance = 0;
                snapshotCurrency.Clear();
            }

            // Added entities are processed only on commit. After a rollback their lists stay
            // filled until ResetContextStatus empties them.
            if (BookYearsAdded != null && BookYearsAdded.Count > 0 && !isRollback)
            {
                ProcessAddedBookYears();
            }
            if (SuppliersAdded != null && SuppliersAdded.Count > 0 && !isRollback)
            {
                ProcessAddedSuppliers();
            }
            if (CustomersAdded != null && CustomersAdded.Count > 0 && !isRollback)
            {
                ProcessAddedCustomers();
            }
            if (GLAccountsAdded != null && GLAccountsAdded.Count > 0 && !isRollback)
            {
                ProcessAddedGLAccounts();
            }
            if (GLMatchAffected != null && GLMatchAffected.Count > 0 && !isRollback)
            {
                ProcessAffectedGLMatches();
            }
            if (!GLTransOldState.IsNULLOrEmpty())
            {
                GLTransOldState.Clear();
            }
        }

        /// <summary>
        /// The added list is passed to every snapshot that exists, then cleared so a later commit
        /// does not process it again.
        /// </summary>
        internal void ProcessAddedBookYears()
        {
            if (BookYearsAdded.IsNullOrEmpty())
                return;

            if (BalanceDataSnapshot != null)
            {
                BalanceDataSnapshot.ProcessAddedBookYears(BookYearsAdded);
            }
            if (BalanceDataSnapshot2 != null)
            {
                BalanceDataSnapshot2.ProcessAddedBookYears(BookYearsAdded);
            }
            if (BalanceDataSnapshotCurrency != null)
            {
                BalanceDataSnapshotCurrency.ProcessAddedBookYears(BookYearsAdded);
            }
            BookYearsAdded.Clear();
        }

        /// <summary>
        /// Same pattern as ProcessAddedBookYears, applied to the added customers.
        /// </summary>
        internal void ProcessAddedCustomers()
        {
            if (CustomersAdded.IsNullOrEmpty())
                return;

            if (BalanceDataSnapshot != null)
            {
                BalanceDataSnapshot.ProcessAddedCustomers(CustomersAdded);
            }
            if (BalanceDataSnapshot2 != null)
            {
                BalanceDataSnapshot2.ProcessAddedCustomers(CustomersAdded);
            }
            if (BalanceDataSnapshotCurrency != null)
            {
                BalanceDataSnapshotCurrency.ProcessAddedCustomers(CustomersAdded);
            }
            CustomersAdded.Clear();
        }

        /// <summary>
        /// Same pattern as ProcessAddedBookYears, applied to the added suppliers.
        /// </summary>
        internal void ProcessAddedSuppliers()
        {
            if (SuppliersAdded.IsNullOrEmpty())
                return;

            if (BalanceDataSnapshot != null)
            {
                BalanceDataSnapshot.ProcessAddedSuppliers(SuppliersAdded);
            }
            if (BalanceDataSnapshot2 != null)
            {
                BalanceDataSnapshot2.ProcessAddedSuppliers(SuppliersAdded);
            }
            if (BalanceDataSnapshotCurrency != null)
            {
                BalanceDataSnapshotCurrency.ProcessAddedSuppliers(SuppliersAdded);
            }
            SuppliersAdded.Clear();
        }

        /// <summary>
        /// Same pattern as ProcessAddedBookYears, applied to the added GL accounts.
        /// </summary>
        internal void ProcessAddedGLAccounts()
        {
            if (GLAccountsAdded.IsNullOrEmpty())
                return;

            if (BalanceDataSnapshot != null)
            {
                BalanceDataSnapshot.ProcessAddedGLAccounts(GLAccountsAdded);
            }
            if (BalanceDataSnapshot2 != null)
            {
                BalanceDataSnapshot2.ProcessAddedGLAccounts(GLAccountsAdded);
            }
            if (BalanceDataSnapshotCurrency != null)
            {
                BalanceDataSnapshotCurrency.ProcessAddedGLAccounts(GLAccountsAdded);
            }
            GLAccountsAdded.Clear();
        }

        /// <summary>
        /// Runs ProcessMatchLogic for each affected match and empties the list only after the loop,
        /// so an exception from one match leaves the whole list in place.
        /// </summary>
        void ProcessAffectedGLMatches()
        {
            if (GLMatchAffected.IsNullOrEmpty())
                return;

            foreach (var glMatch in GLMatchAffected)
            {
                ProcessMatchLogic(glMatch);
            }

            GLMatchAffected.Clear();
        }

        /// <summary>
        /// Skips null matches, matches without an Id and matches not yet committed. A match with no
        /// transactions is deleted. With exactly one transaction, that line is detached, its
        /// OldestMatchedDate is reset to its own ValueDate, it is saved, and the match is deleted.
        /// </summary>
        void ProcessMatchLogic(GLMatch glMatch)
        {
            if (glMatch == null || glMatch.Id.IsNotSet() || !(glMatch.IsCommitted))
                return;

            if (glMatch.GLTransactions.IsNullOrEmpty())
            {
                new GLMatchDAO().Delete(glMatch);
                return;
            }
            else if (glMatch.GLTransactions.Count < 2)
            {
                foreach (var glTran in glMatch.GLTransactions)
                {
                    glTran.GLMatch = null;
                    glTran.OldestMatchedDate = glTran.ValueDate;

                    new GLTransDAO().SaveOrUpdateWithoutValidate(glTran);
                }
                new GLMatchDAO().Delete(glMatch);
                return;
            }
            // With two or more transactions, every line gets the earliest ValueDate as its
            // OldestMatchedDate, is linked to this match and is saved.
            DateTime minDate = glMatch.GLTransactions.Min(p => p.ValueDate);

            decimal totalAmount = 0;

            foreach (var glTran in glMatch.GLTransactions)
            {
                glTran.OldestMatchedDate = minDate;
                glTran.GLMatch = glMatch;

                totalAmount += glTran.Amount;

                new GLTransDAO().SaveOrUpdateWithoutValidate(glTran);
            }

            // The match counts as matched only when the amounts sum to exactly zero. Example: 100
            // and -100 give 0 and IsMatched true; 100 and -60 give 40 and IsMatched false.
            if (totalAmount == 0)
            {
                glMatch.IsMatched = true;
            }
            else
            {
                glMatch.IsMatched = false;
            }
            glMatch.OldestMatchedDate = minDate;

            new GLMatchDAO().SaveOrUpdate(glMatch);
        }

        /// <summary>
        /// The three snapshots are created lazily on first read, so a null field only means none
        /// has been used since construction or the last ResetContextStatus.
        /// </summary>
        [NonSerialized]
        BalanceDataSnapshot _balanceDataSnapshot;
        internal BalanceDataSnapshot BalanceDataSnapshot
        {
            get
            {
                if (_balanceDataSnapshot == null)
                    _balanceDataSnapshot = new BalanceDataSnapshot();
                return _balanceDataSnapshot;
            }
            set
            {
                _balanceDataSnapshot = value;
            }
        }

        [NonSerialized]
        BalanceDataSnapshot2 _balanceDataSnapshot2;
        internal BalanceDataSnapshot2 BalanceDataSnapshot2
        {
            get
            {
                if (_balanceDataSnapshot2 == null)
                    _balanceDataSnapshot2 = new BalanceDataSnapshot2();
                return _balanceDataSnapshot2;
            }
            set
            {
                _balanceDataSnapshot2 = value;
            }
        }

        [NonSerialized]
        BalanceDataSnapshotCurrency _balanceDataSnapshotCurrency;
        internal BalanceDataSnapshotCurrency BalanceDataSnapshotCurrency
        {
            get
            {
                if (_balanceDataSnapshotCurrency == null)
                    _balanceDataSnapshotCurrency = new BalanceDataSnapshotCurrency();
                return _balanceDataSnapshotCurrency;
            }
            set
            {
                _balanceDataSnapshotCurrency = value;
            }
        }

        /// <summary>
        /// This class never creates the list; code that records affected matches must assign it. On
        /// commit, ProcessAffectedGLMatches processes the list and empties it.
        /// </summary>
        [NonSerialized]
        IList<GLMatch> _gLMatchAffected;
        internal IList<GLMatch> GLMatchAffected
        {
            get
            {
                return _gLMatchAffected;
            }
            set
            {
                _gLMatchAffected = value;
            }
        }

        /// <summary>
        /// Emptied at the end of every InvokeBeforeCommitOrRollback, whether the transaction
        /// commits or rolls back.
        /// </summary>
        IList<GLTrans> _gLTransOldState;
        internal IList<GLTrans> GLTransOldState
        {
            get
            {
                return _gLTransOldState;
            }
            set
            {
                _gLTransOldState = value;
            }
        }

        /// <summary>
        /// Emptied by ProcessAddedBookYears after a commit and by ResetContextStatus.
        /// </summary>
        [NonSerialized]
        IList<BookYear> _bookYearsAdded;
        internal IList<BookYear> BookYearsAdded
        {
            get
            {
                return _bookYearsAdded;
            }
            set
            {
                _bookYearsAdded = value;
            }
        }

        [NonSerialized]
        IList<Supplier> _suppliersAdded;
        /// <summary>
        /// Represent new added suppliers when save document, used for updating balance value.
        /// </summary>
        internal IList<Supplier> SuppliersAdded
        {
            get
            {
                return _suppliersAdded;
            }
            set
            {
                _suppliersAdded = value;
            }
        }

        [NonSerialized]
        IList<Customer> _customersAdded;
        /// <summary>
        /// Represent new added customers when save document, used for updating balance value.
        /// </summary>
        internal IList<Customer> CustomersAdded
        {
            get
            {
                return _customersAdded;
            }
            set
            {
                _customersAdded = value;
            }
        }


        [NonSerialized]
        IList<GLAccount> _gLAccountsAdded;
        /// <summary>
        /// Represent new added accounts when save document, used for updating balance value.
        /// </summary>
        internal IList<GLAccount> GLAccountsAdded
        {
            get
            {
                return _gLAccountsAdded;
            }
            set
            {
                _gLAccountsAdded = value;
            }
        }

        /// <summary>
        /// Drops only the licence, global user and global folder references. Queues, callbacks,
        /// data and the local folder are left as they are, and IsExpired does not change.
        /// </summary>
        public void Dispose()
        {
            _licence = null;
            _globalUser = null;
            _globalFolder = null;
        }
    }
}
