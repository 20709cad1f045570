using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

/// <summary>
/// This namespace corresponds to the module PrivoMex from WELDABEX Project.
/// The goal is to give you examples of the use of the library ObdaLin.Connect.SDK.Client
/// </summary>
namespace PrivoMex
{
    /// <summary>
    /// Object that encapsulate the reply of Connect.
    /// The reply can be a success or a failure
    /// If it is a success, this object will contain an object that is an OM.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("A56A9C43-1A96-4A76-9442-01F8A07FABEC")]
    public class ConnectResponseCOM
    {
        /// <summary>
        /// Public setters are internal, so only this library decides the outcome; scripts can read
        /// it but cannot change it.
        /// </summary>
        private Boolean _IsSuccess;
        /// <summary>
        /// Status of the query. True if SUCCESS, false if FAILURE
        /// </summary>
        public Boolean IsSuccess
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _IsSuccess; }
            internal set { _IsSuccess = value; }
        }
        private int _httpCode;
        /// <summary>
        /// Http code of the reply of Connect
        /// </summary>
        public int httpCode
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _httpCode; }
            internal set { _httpCode = value; }
        }
        private String _message;
        /// <summary>
        /// A message linked to the reply
        /// </summary>
        public String message
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _message; }
            internal set { _message = value; }
        }
        /// <summary>
        /// Object received from the query
        /// Null if it is a failure.
        /// </summary>
        public Object connectObj
        {
            // Unlike the other properties, this setter is public and has no PreserveSig, so a
            // script may replace the payload. That also changes what the typed getters return.
            get;
            set;
        }
        /// <summary>
        /// Constructor of the object ConnectResponce
        /// </summary>
        /// <param name="isSuccess">Indicate if the query is a success or a failure</param>
        /// <param name="httpCode">Http code of the Connect query</param>
        /// <param name="message">A message to associate with the query</param>
        /// <param name="connectObj">Reply from the query. Expected Null if query is a failure</param>
        internal ConnectResponseCOM(Boolean isSuccess, int httpCode, String message, object connectObj)
        {
            // The caller is trusted to keep isSuccess and connectObj consistent; a failure is
            // expected to pass null here.
            this.IsSuccess = isSuccess;
            this.httpCode = httpCode;
            this.message = message;
            this.connectObj = connectObj;
        }
        /// <summary>
        /// Constructor of the object ConnectResponce when it is a Success
        /// </summary>
        /// <param name="obj">Reply from the query.</param>
        internal ConnectResponseCOM(Object obj) :
            this(true, (int)System.Net.HttpStatusCode.OK, "", obj)
        {
        }
        /// <summary>
        /// Constructor of the object ConnectResponce when it is a Failure
        /// </summary>
        /// <param name="error">Http code of the Connect query</param>
        internal ConnectResponseCOM(ErrorType error)
             : this(false, Convert.ToInt16(error), Tools.GetErrorMessage(error), null)
        {
        }
        /// <summary>
        /// Constructor of the object ConnectResponce when it is a Failure
        /// </summary>
        /// <param name="error">Error return by connect</param>
        internal ConnectResponseCOM(ObdaLin.Connect.SDK.Client.OM.Error error)
        {
            // When error is null, httpCode stays 0 and message stays null; only IsSuccess is set.
            this.IsSuccess = false;
            if (error != null)
            {
                httpCode = (int)error.status_code;
                // An empty or missing message falls back to the status code's text, so a failure
                // always carries some message when error is given.
                message = String.IsNullOrEmpty(error.message) ? error.status_code.ToString() : error.message;
                connectObj = null;
            }
        }

        ~ConnectResponseCOM()
        {
            connectObj = null;
        }

        #region general usage
        /// <summary>
        /// Returns default(T) both when the payload is null and when it has another type, so a
        /// script cannot tell "no result" from "wrong getter". For example, GetCompany on a reply
        /// holding CompanyCOM[] gives null.
        /// </summary>
        internal T GetTypeObject<T>()
        {
            if (connectObj is T)
            {
                return (T)connectObj;
            }
            return default(T);
        }
        /// <summary>
        /// Name of the type of connectObject  (for task script)
        /// </summary>
        /// <returns>Name of the type</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public String GetobjType()
        {
            // A null payload is reported as "Nullable", the name of the static helper type,
            // because it has no runtime type of its own. Scripts compare against that string.
            return connectObj == null ? typeof(Nullable).Name : connectObj.GetType().Name;
        }
        #endregion

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public PageCOM GetPage()
        {
            return GetTypeObject<PageCOM>();
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM GetPages()
        {
            // A wrong or missing payload yields null here, which is still wrapped in a new
            // ArrayCOM rather than returned as null. The same applies to every array getter below.
            return new ArrayCOM(GetTypeObject<PageCOM[]>());
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public FolderCOM GetFolder()
        {
            return GetTypeObject<FolderCOM>();
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public TaskCountCOM GetTaskCount()
        {
            return GetTypeObject<TaskCountCOM>();
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM GetFolders()
        {
            return new ArrayCOM(GetTypeObject<FolderCOM[]>());
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public AuthResponseCOM GetAuthReponse()
        {
            return GetTypeObject<AuthResponseCOM>();
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM GetCompanies()
        {
            // The CompanyCOM[] is seen as object[] through array covariance; the elements are not
            // copied.
            return new ArrayCOM(GetTypeObject<CompanyCOM[]>());
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public CompanyCOM GetCompany()
        {
            return GetTypeObject<CompanyCOM>();
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public CountersCOM GetStatistics_Count()
        {
            return GetTypeObject<CountersCOM>();
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM GetFlags()
        {
            return new ArrayCOM(GetTypeObject<FlagCOM[]>());
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ProfileCOM GetProfile()
        {
            return GetTypeObject<ProfileCOM>();
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public DocumentCOM GetDocument()
        {
            return GetTypeObject<DocumentCOM>();
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM GetDocuments()
        {
            return new ArrayCOM(GetTypeObject<DocumentCOM[]>());
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM GetConversations()
        {
            return new ArrayCOM(GetTypeObject<ConversationElementCOM[]>());
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ConversationMessagesCOM GetConversation()
        {
            return GetTypeObject<ConversationMessagesCOM>();
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM GetTasks()
        {
            return new ArrayCOM(GetTypeObject<TaskCOM[]>());
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public TaskCOM GetTask()
        {
            return GetTypeObject<TaskCOM>();
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public NotificationCount GetNotificationCount()
        {
            // The only typed getter whose return type has no COM suffix.
            return GetTypeObject<NotificationCount>();
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM GetBankAccounts()
        {
            return new ArrayCOM(GetTypeObject<BankAccountCOM[]>());
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public BankAccountCOM GetBankAccount()
        {
            return GetTypeObject<BankAccountCOM>();
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public UploadResultCOM GetUploadResult()
        {
            return GetTypeObject<UploadResultCOM>();
        }

        /// <summary>
        /// Version of the api (for task script)
        /// </summary>
        /// <returns>Api version, empty if the reply holds no version</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public String GetVersion()
        {
            // A null result covers both a failed reply and a payload of another type.
            VersionCOM version = GetTypeObject<VersionCOM>();
            if (version == null)
            {
                // An empty string instead of null, so scripts can concatenate or compare the
                // result without a null check.
                return "";
            }
            // This can still be null if the VersionCOM itself carries no api value.
            return version.api;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM GetDecombineInfos()
        {
            return new ArrayCOM(GetTypeObject<DecombineInfoCOM[]>());
        }
    }
}
