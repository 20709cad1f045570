/*
 * Bridges a host application to a RabbitMQ broker, to a web socket handler for the DEP, and to a
 * Windows tray icon. The host first calls Initialize to set the application name, exchange, target
 * window and message id, then a Connect variant, then SendMessage or SubscribeToMessage. Those
 * calls share one list of channels: one sender entry keyed by the exchange name, plus receive
 * entries keyed by queue name. Closed channels in that list are reopened on the next call.
 * Received or formatted messages are posted to the host window, or written to the console when
 * posting is locked, and may also raise a tray balloon. Most methods report failure through
 * LastErrorMessage and the optional log4net logger instead of throwing.
 */
using System;
using SYS = System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using System.Runtime.InteropServices;
using RMC = RabbitMQ.Client;
using RabbitMQ.Client.Exceptions;
using Obdalin;
using Obdalin.MessageQueue.TrayIcon;
using System.Drawing;
using SD = System.Drawing;
using System.Windows.Forms;
using System.Configuration;
using Obdalin.MessageQueue.JSonClass;
using Newtonsoft.Json;
using WebSocket4Net;
using log4net;

namespace Obdalin.MessageQueue
{
    /// <summary>
    /// This class contain the main methods to connect, send message to a message queue rabbitMQ,
    /// subscribe to event and  display notification in the tray icon
    /// This class contain some extra methods allowing to communicate with the DEP
    /// </summary>        
    [Guid("a3511761-294d-4fa6-a013-473db2817925")]
    [ComVisible(true)]
    public class MessageQueueHandler : IMessageQueueHandler
    {
        /// <summary>
        /// Built fresh by every Connect variant. The asynchronous variants return before using it
        /// and leave it for their background thread, which reads it to open the connection.
        /// </summary>
        private RabbitMQ.Client.ConnectionFactory m_connectionFac;
        /// <summary>
        /// Null until a Connect variant or its thread succeeds. Every channel in
        /// m_listReceiveChannel is created from it, so SendMessage and SubscribeToMessage need it
        /// set first. Disconnect closes it and sets it back to null.
        /// </summary>
        private IConnection m_connection;

        /// <summary>
        /// class MessageQueueChannel store name of channel and the corresponding channel
        /// </summary>
        public class MessageQueueChannel
        {
            /// <summary>
            /// AMQP channel for this entry. SendMessage, ReceiveMessage and SubscribeToMessage
            /// replace it with a new one from m_connection when they find it closed.
            /// </summary>
            public IModel m_channel;
            /// <summary>
            /// True only for the entry SendMessage creates for the exchange. Every lookup filters
            /// on this flag, so a receive queue whose name happens to equal the exchange name never
            /// shares the publishing channel.
            /// </summary>
            public bool m_bSenderChannel = false;
            /// <summary>
            /// For a sender entry this holds the exchange name; for a receive entry it holds the
            /// queue name. Lookups compare it ordinal and case-insensitively, so "Queue" and
            /// "queue" find the same entry.
            /// </summary>
            public string m_strQueueName = "";
        }

        /// <summary>
        /// needed to sent plugin message to receive refresh token if connexin is invalid (during sending batch to dep over socket)
        /// </summary>
        private Messagejson m_DocsToSendToPlugin = null;

        /// <summary>
        /// Set by InitTrayToolTip from the Explorer policy value NoTrayItemsDisplay. When it is
        /// true, TrayIconProcessMessage returns false without handing the message to the tray icon.
        /// </summary>
        private Boolean m_bNoTrayItemsDisplay = false;
        // TrayIcon component.
        private TrayIcon.TrayIcon m_trayIcon;

        /// <summary>
        /// The custom hint window we apply to the component.
        /// </summary>
        private TrayIcon.CustomHint customHint;

        /// <summary>
        /// Base container required to make the context menu display correctly.
        /// </summary>
        private System.ComponentModel.IContainer m_components;

        /// <summary>
        /// Menu that will be associated with this TrayIcon.
        /// </summary>
        private ContextMenuStrip m_contextMenuStrip;

        /// <summary>
        /// Holds exactly two items: index 0 is the coloured header and index 1 is the retry entry.
        /// The header's Name string is what MenuColorTableRenderer tests in order to skip painting
        /// its background.
        /// </summary>
        ToolStripItem[] m_ToolStripMenuItem;

        /// <summary>
        /// Are the trayIcon items are initialized
        /// </summary>
        bool m_bTrayIconInitialized = false;

        /// <summary>
        /// Timeout value in millisec to wait for connexion to avoid entering in a wait loop
        /// </summary>
        private const int _REQUESTTIMEOUT = 500;

        /// <summary>
        /// Icon to display in notification and tooltip
        /// </summary>        
        Icon m_ApplicationIcon;

        /// <summary>
        /// the color used for background header of context menu associate with the trayicon
        /// </summary>
        static Color mHeaderColor = System.Drawing.Color.FromArgb(160, 160, 160);

        /// <summary>
        /// channels opened on the rabbitMQ connection
        /// </summary>
        private List<MessageQueueChannel> m_listReceiveChannel;

        /// <summary>
        /// Normalised in Initialize. It picks the tray icon resource, the tray GUID, the menu
        /// header text and the allowed DEP message lists. Several methods call ToUpper on it, so
        /// Initialize must run before InitTrayToolTip or any socket initialisation.
        /// </summary>
        private string m_ApplicationName;

        /// <summary>
        /// Target exchange for every BasicPublish, and also the lookup key of the sender channel.
        /// The Connect variants need it to be non-null, but they accept an empty string.
        /// </summary>
        private string m_Exchange;

        /// <summary>
        /// Stays null unless the assembly configuration sets UseLogFile to "true". For that reason
        /// every logging call in the class is wrapped in a null check.
        /// </summary>
        private ILog m_log;

        /// <summary>
        /// When true, messages meant for the host are written to the console instead of being
        /// posted to its window.
        /// </summary>
        private bool m_bLockSendinMessageToSoftware;

        /// <summary>
        /// The window that receives posted messages. When it is zero, SubscribeToMessage and
        /// SendMessageToApplication write to the console instead. Initialize always overwrites it,
        /// but the socket and test methods fill it only while it is still zero.
        /// </summary>
        private IntPtr m_hwndDestinationApplication = IntPtr.Zero;

        /// <summary>
        /// Message id sent with every PostMessageToCopyDataStruct call. It is kept as an IntPtr
        /// because that is how MessageHelperUser32DLL receives it.
        /// </summary>
        private IntPtr m_WindowsMessageID = IntPtr.Zero;

        /// <summary>
        /// Language code used by MessageHelperUser32DLL.TranslateMessageForTrayIconToolTip for
        /// every balloon and menu text. InitTrayToolTip overwrites it with its own argument.
        /// </summary>
        private string m_strLanguage = "EN";

        #region const ids of plugins and actions sent to the dep

        /// <summary>
        /// Plugin identifiers are fixed strings that callers use as routing keys and idPlugin
        /// values. Several of them hold the same value as private m_strId fields below, so messages
        /// a caller builds and messages this class builds reach the same plugin queue.
        /// </summary>
        public String SalesInjectionPlugin
        {
            get
            {
                return "f40f5662-e6f9-4e5f-9590-5dcb65871495";
            }
        }

        public String CodaInjectionPlugin
        {
            get
            {
                return "99d45434-e553-4650-ac27-9ba325586385";
            }
        }

        public String PayrollInjectionPlugin
        {
            get
            {
                return "a928ae3f-bad0-4b90-94ab-db835a18e68c";
            }
        }

        public String UpToViewInjectionPlugin // to display a tobecorrect doc
        {
            get
            {
                return "3bbc3c96-8b13-4953-a0c6-4baeb0acc49d";
            }
        }

        public String BackupInjectionPlugin
        {
            get
            {
                return "";
            }
        }

        public String DownloadDocInjectionPlugin
        {
            get
            {
                return "ab6b2d45-6993-4d21-8717-f8b7d7d4d626";
            }
        }

        /// <summary>
        /// Properties whose values look like dotted words are action names placed in a message's
        /// action field. The GUID-like values are plugin ids instead. For example,
        /// FolderInsertAction feeds AddFolderToAutoDownloadFromDEP.
        /// </summary>
        public String LicenseSubscribeAction
        {
            get
            {
                return "license.subscribe";
            }
        }

        public String CommunicationDEPPlugIn
        {
            get
            {
                return "ec634d24-7174-41ea-bba5-ab96d44a6ec9";
            }
        }

        /// <summary>
        /// Returns the same identifier as DownloadDocInjectionPlugin, m_strIdAutoDEPPlugIn and
        /// m_strIdManualDownloadDEPPlugIn.
        /// </summary>
        public String DownloadDocPlugIn
        {
            get
            {
                return "ab6b2d45-6993-4d21-8717-f8b7d7d4d626";
            }
        }

        public String FolderInsertAction
        {
            get
            {
                return "folder.insert";
            }
        }

        public String FolderRemoveAction
        {
            get
            {
                return "folder.remove";
            }
        }

        public String FolderIndex
        {
            get
            {
                return "index.document.directory";
            }
        }

        public String DocumentIndex
        {
            get
            {
                return "index.document";
            }
        }

        public String FileDelete
        {
            get
            {
                return "delete.file";
            }
        }

        /// <summary>
        /// Reads m_strIdIndexingFiles instead of a literal, so it always matches the routing key
        /// that RemoveFoldersFromIndexing publishes to.
        /// </summary>
        public String IndexingFilesPlugin
        {
            get
            {
                return m_strIdIndexingFiles;
            }
        }

        public String DirectoryDelete
        {
            get
            {
                return "delete.directory";
            }
        }

        public String IndexDeleteCatalog
        {
            get
            {
                return "delete.index";
            }
        }

        public String CheckOffloadRunning
        {
            get
            {
                return "tool.diagnostic.queue.link";
            }
        }

        public String CodaInjectionOnDemand
        {
            get
            {
                return "coda.inject.folder.on_demand";
            }
        }

        public String LicenseUnsubscribeAction
        {
            get
            {
                return "license.unsubscribe";
            }
        }

        /// <summary>
        /// Routing key and idPlugin of the batch that SendDocumentToDEP collects and
        /// SendLastBatchToDEP publishes.
        /// </summary>
        private String m_strIdAutoDEPPlugIn = "ab6b2d45-6993-4d21-8717-f8b7d7d4d626";

        /// <summary>
        /// Second routing key used by AddFolderToAutoDownloadFromDEP. The same folder-insert
        /// message is published to it after the communication plugin.
        /// </summary>
        private String m_strIdAddAutoDownloadDEPPlugIn = "ab6b2d45-6993-4d21-8717-f8b7d7d4d626";

        /// <summary>
        /// Routing key used by RemoveFoldersToAutoDownloadFromDEP. It holds the same value as
        /// m_strIdAutoDownloadCommunicationDEPPlugIn, so removals go only to that plugin.
        /// </summary>
        private String m_strIdRemoveAutoDownloadDEPPlugIn = "ec634d24-7174-41ea-bba5-ab96d44a6ec9";

        /// <summary>
        /// First of the two routing keys used by AddFolderToAutoDownloadFromDEP.
        /// </summary>
        private String m_strIdAutoDownloadCommunicationDEPPlugIn = "ec634d24-7174-41ea-bba5-ab96d44a6ec9";

        /// <summary>
        /// Routing key and idPlugin used by DownloadBatchFromDEP.
        /// </summary>
        private String m_strIdManualDownloadDEPPlugIn = "ab6b2d45-6993-4d21-8717-f8b7d7d4d626";

        /// <summary>
        /// Routing key of the folder-compute message built by DashboardRefreshFolder. It holds the
        /// same value as m_strIDDashBoardComputeUser, so folder and user requests reach one plugin
        /// and are told apart by their action field.
        /// </summary>
        private String m_strIDDashBoardComputeFolder = "bdc253c5-1561-4a4f-b8af-e473acbffdd2";

        /// <summary>
        /// Routing key of the user-compute message built by DashboardRefreshForUser.
        /// </summary>
        private String m_strIDDashBoardComputeUser = "bdc253c5-1561-4a4f-b8af-e473acbffdd2";

        /// <summary>
        /// Routing key used by RemoveFoldersFromIndexing, and the value returned by
        /// IndexingFilesPlugin.
        /// </summary>
        private String m_strIdIndexingFiles = "90d8ab92-6a0e-4c42-83fa-5aa86717eacd";

        /// <summary>
        /// Public field rather than a property, so a caller can replace the identifier at run time.
        /// </summary>
        public String m_strIDCheckOffloadRunning = "244ac9aa-0b55-4675-bdd4-0502115c2802";

        public String DashBoardComputeLicense
        {
            get
            {
                return m_strIdDashBoardComputeLicense;
            }
        }

        /// <summary>
        /// Public field that backs DashBoardComputeLicense. Assigning a new value to it changes
        /// what the property returns.
        /// </summary>
        public String m_strIdDashBoardComputeLicense = "7530614c-6b60-4fba-9b74-88ebdea9e4d4";

        public String UserUnsubscribeAction
        {
            get
            {
                return "user.unsubscribe";
            }
        }

        /// <summary>
        /// DownloadBatchFromDEP places this action in its message and passes the same string to
        /// IncrementSendedMessage.
        /// </summary>
        public String DonwloadBatchAction
        {
            get
            {
                return "download.folder.batches.processed";
            }
        }

        #endregion

        #region Access to the socket handler

        /// <summary>
        /// Null until InitializeDEPSocket, InitializeDEPSocketAsynchronous or a TestSocket overload
        /// creates a WebSocketHandler. Each of those calls replaces it. Disconnect and
        /// DisconnectWebSocket disconnect it and set it back to null.
        /// </summary>
        private WebSocketHandler m_DEPSocket = null;

        /// <summary>
        /// The setter lets a caller supply its own handler. SendMessageToApplication(string) reads
        /// DEPSocket.GUIDSentToCheck, so it needs this to be non-null.
        /// </summary>
        public WebSocketHandler DEPSocket
        {
            get
            {
                return m_DEPSocket;
            }
            set
            {
                m_DEPSocket = value;
            }
        }

        #endregion

        #region access to language member

        public string Language
        {
            get
            {
                return m_strLanguage;
            }
            set
            {
                m_strLanguage = value;
            }
        }

        #endregion

        #region return last error message

        private string m_LastErrorMessage = "";
        /// <summary>
        /// Most methods report failure here instead of throwing. Only some clear it when they
        /// start, so read it just after a call has returned false. InitializeDEPSocket also checks
        /// it after Connect, because the socket handler receives this instance.
        /// </summary>
        public string LastErrorMessage
        {
            get
            {
                return m_LastErrorMessage;
            }
            set
            {
                m_LastErrorMessage = value;
            }
        }

        #endregion

        #region Set to true to lock the sending of message to the application

        public bool LockSendinMessageToSoftware
        {
            get
            {
                return m_bLockSendinMessageToSoftware;
            }
            // The new value is passed on to the current socket handler too, so messages coming
            // from the DEP socket and from RabbitMQ follow the same lock.
            set
            {
                m_bLockSendinMessageToSoftware = value;
                if (m_DEPSocket != null)
                {
                    m_DEPSocket.LockSendinMessageToSoftware = value;
                }
            }
        }

        #endregion

        /*---- members functions ----*/

        #region Contructor

        public MessageQueueHandler()
        {
            // Only the logger is prepared here. Initialize still has to supply the application
            // name and exchange before any Connect variant will succeed.
            InitializeLogFile();
        }

        /// <summary>
        /// Sets the identity used by every later call. An application name whose upper-case form
        /// starts with the VIRTUAL INVOICE prefix is collapsed to exactly that string. For example,
        /// "Virtual Invoice Pro" becomes "VIRTUAL INVOICE". A null name throws at ToUpper.
        /// </summary>
        public void Initialize(string _ApplicationName, string _Exchange, IntPtr _hwndDestinationApplication, int _WindowsMessageID)
        {
            m_ApplicationName = _ApplicationName;
            if (m_ApplicationName.ToUpper().StartsWith("VIRTUAL INVOICE"))
            {
                m_ApplicationName = "VIRTUAL INVOICE";
            }
            m_Exchange = _Exchange;
            // Both of these are overwritten unconditionally. The socket and test methods only fill
            // them when they are still zero, so values set here take priority over theirs.
            m_hwndDestinationApplication = _hwndDestinationApplication;
            m_WindowsMessageID = new IntPtr(_WindowsMessageID);
        }

        /// <summary>
        /// Overload for callers such as COM clients that pass the window handle as a 32-bit
        /// integer. It widens the value into an IntPtr and forwards to the main overload.
        /// </summary>
        public void Initialize(string _ApplicationName, string _Exchange, int _hwndDestinationApplication, int _WindowsMessageID)
        {
            Initialize(_ApplicationName, _Exchange, new IntPtr(_hwndDestinationApplication), _WindowsMessageID);
        }

        /// <summary>
        /// /// Create DEP Socket for sending messages.  If _hwndDestinationApplication and _WindowsMessageID are passled in parameter over their member value an exception is raised
        /// </summary>
        /// <param name="_Host">The URI of the websocket</param>
        /// <param name="_DEPHost">The host name of the DEP</param>
        /// <param name="_DEPLogin">DEP login</param>
        /// <param name="_DEPPassword">DEP encoded password</param>
        /// <param name="_SessionToken">Token previously retreived</param>
        /// <param name="_Port">java emulation RabitMq port to send message over socket</param>        
        /// <param name="_hwndDestinationApplication">Handle of the destination application to receive notification about dep messages</param>        
        /// <param name="_WindowsMessageID">Windows message id associated with each message to send to the application</param>        
        /// <returns>true is ok see member LastErrorMessage otherwise</returns>
        public bool InitializeDEPSocket(string _Host, String _DEPHost, String _DEPLogin, string _DEPPassword, string _SessionToken, String _Port, IntPtr _hwndDestinationApplication = new IntPtr(), int _WindowsMessageID = 0)
        {
            // Only _DEPHost, _SessionToken, _DEPLogin and _DEPPassword reach the socket. Success
            // requires three things: Connect returns true, LastErrorMessage stays empty, and the
            // socket state is Open or Connecting afterwards.
            try
            {
                // A value passed in is only adopted while the member is still zero. For example,
                // if Initialize already stored handle 0x1234, a later argument 0x5678 is ignored.
                if (_hwndDestinationApplication != IntPtr.Zero && m_hwndDestinationApplication == IntPtr.Zero)
                {
                    m_hwndDestinationApplication = _hwndDestinationApplication;
                }
                if (_WindowsMessageID != 0 && m_WindowsMessageID == IntPtr.Zero)
                {
                    m_WindowsMessageID = new IntPtr(_WindowsMessageID);
                }
                // The call fails only when both the message id and the handle are zero. With just
                // one of them set, initialisation continues.
                if ((m_WindowsMessageID == IntPtr.Zero && m_hwndDestinationApplication == IntPtr.Zero))
                {
                    LastErrorMessage = "No windows message ID or no application handle";
                    return false;
                }
                // Cleared right before Connect, so the check that follows only sees errors
                // recorded during this connection attempt.
                LastErrorMessage = "";
                // Passes the per-application lists from GetApplicationMessages and
                // GetApplicationToolTipMessage, which are null for most names, plus this instance
                // and no connection event.
                m_DEPSocket = new WebSocketHandler(GetApplicationMessages(), GetApplicationToolTipMessage(), this, null, m_ApplicationName, m_hwndDestinationApplication, m_WindowsMessageID);
                // The final false is the one argument that differs from
                // InitializeDEPSocketAsynchronous, which passes true.
                if (!m_DEPSocket.Connect(_DEPHost, _SessionToken, _DEPLogin, _DEPPassword, false))
                {
                    return false;
                }
                if (!String.IsNullOrEmpty(LastErrorMessage))
                {
                    return false;
                }

                // Maps the socket state to a result. Open and Connecting count as success; None,
                // Closing, Closed and any other state fall through to return false.
                switch (m_DEPSocket.GetState())
                {
                    case WebSocket4Net.WebSocketState.None:
                        break;
                    case WebSocket4Net.WebSocketState.Open:
                    case WebSocket4Net.WebSocketState.Connecting:
                        return true;
                    case WebSocket4Net.WebSocketState.Closing:
                        break;
                    case WebSocket4Net.WebSocketState.Closed:
                        break;
                    default:
                        break;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any exception is turned into LastErrorMessage and a log entry, and the method
                // returns false.
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }

        public bool InitializeDEPSocket(String _DEPHost, String _DEPLogin, string _DEPPassword, IntPtr _hwndDestinationApplication = new IntPtr(), int _WindowsMessageID = 0)
        {
            // Convenience overload without a token or port. It passes empty strings for the
            // websocket host, session token and port.
            return InitializeDEPSocket("", _DEPHost, _DEPLogin, _DEPPassword, "", "", _hwndDestinationApplication, _WindowsMessageID);
        }

        /// <summary>
        /// Integer-handle variant of the overload above, for callers that cannot pass an IntPtr.
        /// </summary>
        public bool InitializeDEPSocket(String _DEPHost, String _DEPLogin, string _DEPPassword, int _hwndDestinationApplication = 0, int _WindowsMessageID = 0)
        {
            return InitializeDEPSocket("", _DEPHost, _DEPLogin, _DEPPassword, "", "", new IntPtr(_hwndDestinationApplication), _WindowsMessageID);
        }

        /// <summary>
        /// Same handle and message-id rules as InitializeDEPSocket, but Connect is called with true
        /// and the socket state is not inspected. It returns true as soon as Connect succeeds and
        /// no error text was recorded.
        /// </summary>
        public bool InitializeDEPSocketAsynchronous(String _DEPHost, String _DEPLogin, string _DEPPassword, IntPtr _hwndDestinationApplication = new IntPtr(), int _WindowsMessageID = 0)
        {
            try
            {
                if (_hwndDestinationApplication != IntPtr.Zero && m_hwndDestinationApplication == IntPtr.Zero)
                {
                    m_hwndDestinationApplication = _hwndDestinationApplication;
                }
                if (_WindowsMessageID != 0 && m_WindowsMessageID == IntPtr.Zero)
                {
                    m_WindowsMessageID = new IntPtr(_WindowsMessageID);
                }
                if ((m_WindowsMessageID == IntPtr.Zero && m_hwndDestinationApplication == IntPtr.Zero))
                {
                    LastErrorMessage = "No windows message ID or no application handle";
                    return false;
                }
                LastErrorMessage = "";
                m_DEPSocket = new WebSocketHandler(GetApplicationMessages(), GetApplicationToolTipMessage(), this, null, m_ApplicationName, m_hwndDestinationApplication, m_WindowsMessageID);
                if (!m_DEPSocket.Connect(_DEPHost, "", _DEPLogin, _DEPPassword, true))
                {
                    if (!String.IsNullOrEmpty(LastErrorMessage))
                    {
                        // Failures are also shown as a tray balloon, built by inserting
                        // LastErrorMessage into the translated ERROR template. PopMessage shows
                        // nothing until InitTrayToolTip has built the tray icon.
                        PopMessage(string.Format(MessageHelperUser32DLL.TranslateMessageForTrayIconToolTip("ERROR", m_strLanguage), LastErrorMessage));
                    }
                    return false;
                }
                if (!String.IsNullOrEmpty(LastErrorMessage))
                {
                    PopMessage(string.Format(MessageHelperUser32DLL.TranslateMessageForTrayIconToolTip("ERROR", m_strLanguage), LastErrorMessage));
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Integer-handle form that widens the handle and forwards.
        /// </summary>
        public bool InitializeDEPSocketAsynchronous(String _DEPHost, String _DEPLogin, string _DEPPassword, int _hwndDestinationApplication = 0, int _WindowsMessageID = 0)
        {
            return InitializeDEPSocketAsynchronous(_DEPHost, _DEPLogin, _DEPPassword, new IntPtr(_hwndDestinationApplication), _WindowsMessageID);
        }

        /// <summary>
        /// Test socket connection without session Token or connexion
        /// </summary>
        /// <returns></returns>
        public bool TestSocket(String _Host, String _Port, int _hwndDestinationApplication, int _WindowsMessageID)
        {
            // Integer-handle form of the credential-less test. It forwards to the IntPtr overload.
            return TestSocket(_Host, _Port, new IntPtr(_hwndDestinationApplication), _WindowsMessageID);
        }

        /// <summary>
        /// Test socket connection without session Token or connexion and effective identification
        /// </summary>
        /// <returns></returns>
        public bool TestSocket(String _Host, String _Port, int _hwndDestinationApplication, int _WindowsMessageID, string _DEPHost, string _DEPLogin, string _DEPPassword)
        {
            // Integer-handle form of the credential test. It forwards to the IntPtr overload.
            return TestSocket(_Host, _Port, new IntPtr(_hwndDestinationApplication), _WindowsMessageID, _DEPHost, _DEPLogin, _DEPPassword);
        }
        /// <summary>
        /// Opens a test socket with no message lists and an AutoResetEvent the handler can signal.
        /// It then waits and judges success from the socket state and the handler's LastError. Only
        /// _DEPHost and the credentials reach Connect.
        /// </summary>
        public bool TestSocket(String _Host, String _Port, IntPtr _hwndDestinationApplication, int _WindowsMessageID, string _DEPHost, string _DEPLogin, string _DEPPassword)
        {
            try
            {
                if (_hwndDestinationApplication != IntPtr.Zero && m_hwndDestinationApplication == IntPtr.Zero)
                {
                    m_hwndDestinationApplication = _hwndDestinationApplication;
                }
                if (_WindowsMessageID != 0 && m_WindowsMessageID == IntPtr.Zero)
                {
                    m_WindowsMessageID = new IntPtr(_WindowsMessageID);
                }
                if ((m_WindowsMessageID == IntPtr.Zero && m_hwndDestinationApplication == IntPtr.Zero))
                {
                    LastErrorMessage = "No windows message ID or no application handle";
                    return false;
                }
                // The event is handed to the WebSocketHandler so it can end the wait below early.
                AutoResetEvent eventconnection = new System.Threading.AutoResetEvent(false);
                m_DEPSocket = new WebSocketHandler(null, null, this, eventconnection, m_ApplicationName, m_hwndDestinationApplication, m_WindowsMessageID);
                if (!m_DEPSocket.Connect(_DEPHost, "", _DEPLogin, _DEPPassword, false))
                {
                    return false;
                }

                // Reset clears any signal given before this point, so only a Set after it ends the
                // wait early. Otherwise WaitOne returns after 10000 ms, and the state is read in
                // either case.
                eventconnection.Reset();
                eventconnection.WaitOne(10000); // wait 10sec for socket created

                // Replaces whatever LastErrorMessage held with the handler's own error text. Open
                // and Connecting therefore count as success only when that text is empty.
                LastErrorMessage = m_DEPSocket.LastError;
                WebSocketState state = m_DEPSocket.GetState();
                switch (state)
                {
                    case WebSocketState.None:
                        // A state of None after the wait is reported as having no connection.
                        LastErrorMessage = "No connexion";
                        return false;
                    case WebSocketState.Open:
                    case WebSocketState.Connecting:
                        return String.IsNullOrEmpty(LastErrorMessage);
                    case WebSocketState.Closing:
                        return false;
                    case WebSocketState.Closed:
                        // A Closed socket gets a fixed message that replaces any handler error
                        // copied above.
                        LastErrorMessage = "Connexion was closed";
                        return false;
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Test socket connection without session Token or connexion
        /// </summary>        
        /// <returns></returns>
        public bool TestSocket(String _Host, String _Port, IntPtr _hwndDestinationApplication, int _WindowsMessageID)
        {
            // Same sequence as the credential overload, except Connect receives _Host with empty
            // token, login and password. It only checks that a socket can be opened.
            try
            {
                if (_hwndDestinationApplication != IntPtr.Zero && m_hwndDestinationApplication == IntPtr.Zero)
                {
                    m_hwndDestinationApplication = _hwndDestinationApplication;
                }
                if (_WindowsMessageID != 0 && m_WindowsMessageID == IntPtr.Zero)
                {
                    m_WindowsMessageID = new IntPtr(_WindowsMessageID);
                }
                if ((m_WindowsMessageID == IntPtr.Zero && m_hwndDestinationApplication == IntPtr.Zero))
                {
                    LastErrorMessage = "No windows message ID or no application handle";
                    return false;
                }
                AutoResetEvent eventconnection = new System.Threading.AutoResetEvent(false);
                m_DEPSocket = new WebSocketHandler(null, null, this, eventconnection, m_ApplicationName, m_hwndDestinationApplication, m_WindowsMessageID);
                // Unlike the credential overload, this one connects to _Host instead of a DEP host
                // name.
                if (!m_DEPSocket.Connect(_Host, "", "", "", false))
                {
                    return false;
                }

                eventconnection.Reset();
                eventconnection.WaitOne(10000); // wait 10sec for socket created

                LastErrorMessage = m_DEPSocket.LastError;
                WebSocketState state = m_DEPSocket.GetState();
                switch (state)
                {
                    case WebSocketState.None:
                        LastErrorMessage = "No connexion";
                        return false;
                    case WebSocketState.Open:
                    case WebSocketState.Connecting:
                        return String.IsNullOrEmpty(LastErrorMessage);
                    case WebSocketState.Closing:
                        return false;
                    case WebSocketState.Closed:
                        LastErrorMessage = "Connexion was closed";
                        return false;
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }

        #endregion

        #region RABBIT MQ Connection

        /// <summary>
        /// Create Rabbit MQ connection and create message queue for sending message
        /// </summary>
        /// <param name="_HostName"></param>
        /// <param name="_UserName"></param>
        /// <param name="_PassWord"></param>
        /// <returns></returns>
        public bool Connect(string _HostName, int _Port, string _UserName, string _PassWord)
        {
            // Builds a ConnectionFactory and opens the connection on the calling thread. Returns
            // true only when CreateConnection succeeded and the four connection events were wired.
            try
            {
                // A port of 0 selects 5672, the standard AMQP port.
                if (_Port == 0)
                {
                    _Port = 5672;
                }
                // Requires a non-empty application name and a non-null exchange, both from
                // Initialize. An empty exchange string passes this check.
                if (!String.IsNullOrEmpty(m_ApplicationName) && m_Exchange != null)
                {
         
                    // Automatic recovery retries every 0.1 s (100 ms). I/O runs on background
                    // threads, and a connection attempt is given 500 ms, the value of
                    // _REQUESTTIMEOUT.
                    m_connectionFac = new RabbitMQ.Client.ConnectionFactory
                    {
                        HostName = _HostName,
                        Port = _Port,
                        AutomaticRecoveryEnabled = true,
                        NetworkRecoveryInterval = TimeSpan.FromSeconds(.1),
                        UseBackgroundThreadsForIO = true,
                        RequestedConnectionTimeout = _REQUESTTIMEOUT

                    };
                    // The user name and password are set only when non-empty, so empty arguments
                    // leave the client library's defaults in place.
                    if (!String.IsNullOrEmpty(_UserName))
                    {
                        m_connectionFac.UserName = _UserName;
                    }
                    if (!String.IsNullOrEmpty(_PassWord))
                    {
                        m_connectionFac.Password = _PassWord;
                    }

                    m_connection = m_connectionFac.CreateConnection();
                    // The blocked, unblocked and shutdown handlers raise tray balloons. Callback
                    // exceptions arrive at an empty handler.
                    m_connection.CallbackException += _callbackfct;
                    m_connection.ConnectionBlocked += _connectionBlockedftc;
                    m_connection.ConnectionShutdown += _ConnectionShutdownfct;
                    m_connection.ConnectionUnblocked += _ConnectionUnblockedfct;
                    

                    return true;
                }
                else
                {
                    LastErrorMessage = "No Application name or no exchange name";
                    return false;
                }
            }
            catch (ArgumentException ex)
            {
                // The three catch blocks do the same thing: store the message, log the exception
                // when a logger exists, and fall through to return false.
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            catch (ConnectFailureException ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Create Rabbit MQ connection and create message queue for sending message
        /// </summary>
        /// <param name="_HostName"></param>
        /// <param name="_UserName"></param>
        /// <param name="_PassWord"></param>
        /// <returns></returns>
        public bool ConnectAsynchronous(string _HostName, int _Port, string _UserName, string _PassWord)
        {
            // Same factory set-up as Connect, but CreateConnection runs on a new thread. A true
            // result only means the thread started. A connection failure appears later, in
            // LastErrorMessage and as a tray balloon from ThreadConnect.
            try
            {
                if (_Port == 0)
                {
                    _Port = 5672;
                }
                if (!String.IsNullOrEmpty(m_ApplicationName) && m_Exchange != null)
                {
                    m_connectionFac = new RabbitMQ.Client.ConnectionFactory
                    {
                        HostName = _HostName,
                        Port = _Port,
                        AutomaticRecoveryEnabled = true,
                        NetworkRecoveryInterval = TimeSpan.FromSeconds(.1),
                        UseBackgroundThreadsForIO = true,
                        RequestedConnectionTimeout = _REQUESTTIMEOUT

                    };
                    if (!String.IsNullOrEmpty(_UserName))
                    {
                        m_connectionFac.UserName = _UserName;
                    }
                    if (!String.IsNullOrEmpty(_PassWord))
                    {
                        m_connectionFac.Password = _PassWord;
                    }
                    // A default Thread is a foreground thread, so the process stays alive until
                    // the connection attempt has finished.
                    Thread m_pThreadConnect = new Thread(new ThreadStart(ThreadConnect));
                    m_pThreadConnect.Start();
                    return true;
                }
                else
                {
                    LastErrorMessage = "No Application name or no exchange name";
                    return false;
                }
            }
            catch (ArgumentException ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            catch (ConnectFailureException ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }
        
        /// <summary>
        /// Body of the thread started by ConnectAsynchronous. It reads the factory that
        /// ConnectAsynchronous stored, so it must not start before that assignment.
        /// </summary>
        private void ThreadConnect()
        {
            try
            {
                // Cleared first so that the check at the end only reacts to an error from this
                // attempt.
                LastErrorMessage = "";
                m_connection = m_connectionFac.CreateConnection();
                m_connection.CallbackException += _callbackfct;
                m_connection.ConnectionBlocked += _connectionBlockedftc;
                m_connection.ConnectionShutdown += _ConnectionShutdownfct;
                m_connection.ConnectionUnblocked += _ConnectionUnblockedfct;
            }
            catch (ArgumentException ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            catch (ConnectFailureException ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            // The balloon appears only when an error was recorded and the tray icon is
            // initialised; see PopMessage.
            if (!String.IsNullOrEmpty(LastErrorMessage))
            {
                PopMessage(string.Format(MessageHelperUser32DLL.TranslateMessageForTrayIconToolTip("ERROR", m_strLanguage), LastErrorMessage));
            }
        }

        protected void _callbackfct(object sender, RabbitMQ.Client.Events.CallbackExceptionEventArgs e)
        {

        }
        /// <summary>
        /// Shows the translated CONNECTIONBLOCKED template filled with the event arguments'
        /// ToString text.
        /// </summary>
        protected void _connectionBlockedftc(object sender, RabbitMQ.Client.Events.ConnectionBlockedEventArgs e)
        {
            if (e != null)
            {
                PopMessage(string.Format(MessageHelperUser32DLL.TranslateMessageForTrayIconToolTip("CONNECTIONBLOCKED", m_strLanguage), e.ToString()));
            }

        }
        /// <summary>
        /// Builds "CLOSED text", a line break, then the broker's reply text in parentheses. With
        /// automatic recovery on, this can fire on every connection drop.
        /// </summary>
        protected void _ConnectionShutdownfct(object sender, RabbitMQ.Client.ShutdownEventArgs e)
        {
            if (e != null)
            {
                PopMessage(MessageHelperUser32DLL.TranslateMessageForTrayIconToolTip("CLOSED", m_strLanguage) + "\r\n(" + e.ReplyText + ")");
            }
        }

        /// <summary>
        /// Shows the translated CONNECTIONUNBLOCKED template filled with the event arguments'
        /// ToString text.
        /// </summary>
        protected void _ConnectionUnblockedfct(object sender, EventArgs e)
        {
            if (e != null)
            {
                PopMessage(string.Format(MessageHelperUser32DLL.TranslateMessageForTrayIconToolTip("CONNECTIONUNBLOCKED", m_strLanguage), e.ToString()));
            }
        }

        /// <summary>
        /// Allow to catch windows message
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="msg"></param>
        /// <param name="wparam"></param>
        /// <param name="lparam"></param>
        /// <returns></returns>
        public bool TrayIconProcessMessage(int hWnd, int msg, int wparam, int lparam)
        {
            // Builds a WinForms Message from raw integers so hosts without WinForms types can
            // forward window messages.
            return TrayIconProcessMessage(System.Windows.Forms.Message.Create(new IntPtr(hWnd), msg, new IntPtr(wparam), new IntPtr(lparam)));
        }

        /// <summary>
        /// The host forwards its window messages here so the tray icon can handle them. The result
        /// is the tray's own WndProc result. It is false when there is no tray icon, when tray
        /// items are hidden by policy, or when WndProc throws.
        /// </summary>
        public bool TrayIconProcessMessage(System.Windows.Forms.Message m)
        {
            if (m_trayIcon != null && !m_bNoTrayItemsDisplay)
            {
                try
                {
                    return m_trayIcon.WndProc(ref m);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Create Rabbit MQ connection and create message queue for sending message
        /// </summary>
        /// <param name="_HostName"></param>
        /// <param name="_UserName"></param>
        /// <param name="_PassWord"></param>
        /// <param name="_SSLserverName"></param>
        /// <param name="_SSLcertificatePath"></param>
        /// <param name="_SSLIsenabled"></param>
        /// <returns></returns>
        public bool ConnectSSL(string _HostName, int _Port, string _UserName, string _PassWord, string _SSLserverName, string _SSLcertificatePath = "", bool _SSLIsenabled = false)
        {
            // Like Connect, but TLS can be configured. The SSL option is attached only when both
            // the server name and the certificate path are non-empty. Even then it is enabled only
            // if _SSLIsenabled is true, and that defaults to false.
            try
            {
                if (!String.IsNullOrEmpty(m_ApplicationName) && m_Exchange != null)
                {
                    // An unset port still becomes 5672, the same default as the plain connection.
                    if (_Port == 0)
                    {
                        _Port = 5672;
                    }
                    m_connectionFac = new RabbitMQ.Client.ConnectionFactory
                    {
                        HostName = _HostName,
                        Port = _Port,
                        AutomaticRecoveryEnabled = true,
                        NetworkRecoveryInterval = TimeSpan.FromSeconds(.1),
                        UseBackgroundThreadsForIO = true,
                        RequestedConnectionTimeout = _REQUESTTIMEOUT

                    };
                    if (!String.IsNullOrEmpty(_UserName))
                    {
                        m_connectionFac.UserName = _UserName;
                    }
                    if (!String.IsNullOrEmpty(_PassWord))
                    {
                        m_connectionFac.Password = _PassWord;
                    }
                    // With either SSL string empty, the factory keeps its default SSL settings.
                    if (!String.IsNullOrEmpty(_SSLserverName) && !String.IsNullOrEmpty(_SSLcertificatePath))
                    {
                        SslOption o_SSLOption = new RMC.SslOption
                        {
                            ServerName = _SSLserverName,
                            CertPath = _SSLcertificatePath,
                            Enabled = _SSLIsenabled
                        };
                        m_connectionFac.Ssl = o_SSLOption;
                    }

                    m_connection = m_connectionFac.CreateConnection();
                    m_connection.CallbackException += _callbackfct;
                    m_connection.ConnectionBlocked += _connectionBlockedftc;
                    m_connection.ConnectionShutdown += _ConnectionShutdownfct;
                    m_connection.ConnectionUnblocked += _ConnectionUnblockedfct;
                    return true;
                }
                else
                {
                    LastErrorMessage = "No Application name or no exchange name";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // This variant has one generic catch. Every failure becomes LastErrorMessage and a
                // false result.
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Asynchronous form of ConnectSSL. It prepares the same factory and returns true once
        /// ThreadConnectSLL has been started.
        /// </summary>
        public bool ConnectSSLAsynchronous(string _HostName, int _Port, string _UserName, string _PassWord, string _SSLserverName, string _SSLcertificatePath = "", bool _SSLIsenabled = false)
        {
            try
            {
                if (!String.IsNullOrEmpty(m_ApplicationName) && m_Exchange != null)
                {
                    if (_Port == 0)
                    {
                        _Port = 5672;
                    }
                    m_connectionFac = new RabbitMQ.Client.ConnectionFactory
                    {
                        HostName = _HostName,
                        Port = _Port,
                        AutomaticRecoveryEnabled = true,
                        NetworkRecoveryInterval = TimeSpan.FromSeconds(.1),
                        UseBackgroundThreadsForIO = true,
                        RequestedConnectionTimeout = _REQUESTTIMEOUT

                    };
                    if (!String.IsNullOrEmpty(_UserName))
                    {
                        m_connectionFac.UserName = _UserName;
                    }
                    if (!String.IsNullOrEmpty(_PassWord))
                    {
                        m_connectionFac.Password = _PassWord;
                    }
                    if (!String.IsNullOrEmpty(_SSLserverName) && !String.IsNullOrEmpty(_SSLcertificatePath))
                    {
                        SslOption o_SSLOption = new RMC.SslOption
                        {
                            ServerName = _SSLserverName,
                            CertPath = _SSLcertificatePath,
                            Enabled = _SSLIsenabled
                        };
                        m_connectionFac.Ssl = o_SSLOption;
                    }
                    Thread m_pThreadConnect = new Thread(new ThreadStart(ThreadConnectSLL));
                    m_pThreadConnect.Start();
                    return true;
                }
                else
                {
                    LastErrorMessage = "No Application name or no exchange name";
                    return false;
                }
            }
            catch (ArgumentException ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            catch (ConnectFailureException ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Background body for ConnectSSLAsynchronous. Unlike ThreadConnect, it does not clear
        /// LastErrorMessage and shows no balloon. A failure is visible only through
        /// LastErrorMessage and the log.
        /// </summary>
        private void ThreadConnectSLL()
        {
            try
            {
                m_connection = m_connectionFac.CreateConnection();
                m_connection.CallbackException += _callbackfct;
                m_connection.ConnectionBlocked += _connectionBlockedftc;
                m_connection.ConnectionShutdown += _ConnectionShutdownfct;
                m_connection.ConnectionUnblocked += _ConnectionUnblockedfct;
            }
            catch (ArgumentException ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            catch (ConnectFailureException ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
        }

        #endregion

        #region Tray icon infos

        /// <summary>
        /// Initialize the trayicon with an icon from an exe
        /// </summary>
        /// <param name="strExePathContainIcon"></param>
        /// <returns></returns>
        public bool InitTrayToolTip(string strExePathContainIcon)
        {
            // Uses "EN" as the language.
            return InitTrayToolTip(strExePathContainIcon, "EN");
        }

        public bool InitTrayToolTip(string strExePathContainIcon, string strLanguage)
        {
            try
            {
                // The policy value is read again on every initialisation. A missing key or missing
                // value leaves the flag false.
                m_bNoTrayItemsDisplay = false;
                try
                {
                    using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer"))
                    {
                        if (key != null)
                        {
                            var oNoTrayItemsDisplay = key.GetValue("NoTrayItemsDisplay");
                            if (oNoTrayItemsDisplay != null)
                            {
                                // Only a value equal to 1 hides tray interaction. For example, 0
                                // or 2 leaves it enabled.
                                m_bNoTrayItemsDisplay = Convert.ToInt32(oNoTrayItemsDisplay) == 1;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                m_strLanguage = strLanguage;
                // Create the custom hint window, we need this later to pass the context menu styling to the trayicon size measurements
                if (customHint == null)
                {
                    // The hint window is created once and reused. Its InnerPadding drives the
                    // tooltip measuring and painting below.
                    customHint = new TrayIcon.CustomHint();
                }
                // The tray icon object is created once. Disconnect sets it back to null;
                // DisconnectWebSocket keeps it, so a later call here reuses it.
                if (m_trayIcon == null)
                {
                    m_bTrayIconInitialized = false;
                    m_trayIcon = new TrayIcon.TrayIcon();
                }
                // Cleared first, so when no icon source applies the tray is left without an icon.
                m_trayIcon.Icon = null;
                // The two built-in application names load an embedded resource at 48x48. Any other
                // name takes its icon from the executable path passed in.
                if (m_ApplicationName.ToUpper() == "OBDALIN" || m_ApplicationName.ToUpper().StartsWith("VIRTUAL INVOICE"))
                {
                    byte[] bytICoResource;
                    if (m_ApplicationName.ToUpper() == "OBDALIN")
                    {
                        bytICoResource = Properties.Resource.wb_compta_256px;
                    }
                    else
                    {
                        bytICoResource = Properties.Resource.wb_digit_256px;
                    }
                    m_ApplicationIcon = new Icon(new System.IO.MemoryStream(bytICoResource), new Size(48, 48));
                    // With 16-pixel small icons, the icon is shrunk to the small size unless
                    // RunningOnVista is true. In that case the 48x48 icon is used as it is, with
                    // shrinking as the fallback if that throws. Other small-icon sizes always use
                    // the full icon.
                    if (SystemInformation.SmallIconSize.Width == 16)
                    {
                        try
                        {
                            if (!WindowsVersionDetector.RunningOnVista)
                            {
                                m_trayIcon.Icon = new Icon(m_ApplicationIcon, SystemInformation.SmallIconSize);
                            }
                            else
                            {
                                m_trayIcon.Icon = m_ApplicationIcon;
                            }
                        }
                        catch
                        {
                            m_trayIcon.Icon = new Icon(m_ApplicationIcon, SystemInformation.SmallIconSize);

                        }
                    }
                    else
                    {
                        m_trayIcon.Icon = m_ApplicationIcon;
                    }
                }
                else
                {
                    // With an empty path, m_ApplicationIcon keeps its earlier value and the tray
                    // has no icon.
                    if (!String.IsNullOrEmpty(strExePathContainIcon))
                    {
                        try
                        {
                            m_ApplicationIcon = ShellIcon.GetLargeIcon(strExePathContainIcon);
                        }
                        catch (Exception ex)
                        {
                            // Failure to load the large icon is recorded but does not stop
                            // initialisation. The tray then tries the small or large shell icon
                            // directly.
                            m_LastErrorMessage = ex.Message;
                            if (m_log != null)
                            {
                                m_log.Error(ex);
                            }
                        }

                        if (SystemInformation.SmallIconSize.Width == 16)
                        {
                            m_trayIcon.Icon = ShellIcon.GetSmallIcon(strExePathContainIcon);
                        }
                        else
                        {
                            if (m_ApplicationIcon == null)
                            {
                                m_trayIcon.Icon = ShellIcon.GetLargeIcon(strExePathContainIcon);
                            }
                            else
                            {
                                m_trayIcon.Icon = m_ApplicationIcon;
                            }
                        }
                    }
                }
                // This is simply the hWnd of the main window to which the icon will be associated
                m_trayIcon.Handle = m_hwndDestinationApplication;
                // Runs on the calling thread. It sets m_bTrayIconInitialized to true only at its
                // end, so PopMessage stays silent until the menu exists.
                ThreadCreateTrayToolTip();
            }
            catch (ArgumentException ex)
            {
                m_LastErrorMessage = ex.Message;
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
                // A failure anywhere in the set-up returns false, with the message stored in
                // m_LastErrorMessage.
                return false;
            }
            catch (Exception ex)
            {
                m_LastErrorMessage = ex.Message;
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Initialize the member m_log
        /// </summary>
        public void InitializeLogFile()
        {
            // Runs at most once per instance. It reads the .config file that belongs to this
            // assembly's own location, not the host executable's configuration.
            if (m_log == null)
            {
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(this.GetType().Assembly.Location);
                if (System.IO.File.Exists(configuration.FilePath))
                {
                    AppSettingsSection app = (AppSettingsSection)configuration.GetSection("appSettings");
                    if (app != null)
                    {
                        if (app.Settings["UseLogFile"] != null)
                        {
                            // The comparison is exact, so "True" or "1" leaves logging off.
                            if (app.Settings["UseLogFile"].Value == "true")
                            {
                                // The logger is named after the declaring type,
                                // MessageQueueHandler.
                                m_log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retreive the value of the "TimeCheckingServiceStatus" in setting
        /// </summary>
        public int TimeCheckingServiceStatus
        {
            get
            {
                // Reads the assembly configuration again on every access. A missing file, missing
                // key, empty value or non-numeric text all give 0. For example, "30000" gives
                // 30000 and "abc" gives 0.
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(this.GetType().Assembly.Location);
                if (System.IO.File.Exists(configuration.FilePath))
                {
                    AppSettingsSection app = (AppSettingsSection)configuration.GetSection("appSettings");
                    if (app != null)
                    {
                        if (app.Settings["TimeCheckingServiceStatus"] != null)
                        {
                            try
                            {
                                String strTimeCheckingServiceStatus = app.Settings["TimeCheckingServiceStatus"].Value;
                                if (!String.IsNullOrEmpty(strTimeCheckingServiceStatus))
                                {
                                    return Convert.ToInt32(strTimeCheckingServiceStatus);
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Retreive the value of the "CanCheckingServiceStatus" in setting
        /// </summary>
        public bool CanCheckingServiceStatus
        {
            get
            {
                // Reads the configuration again on every access. Only the exact text "true" gives
                // true; "True", "1" or a missing key give false.
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(this.GetType().Assembly.Location);
                if (System.IO.File.Exists(configuration.FilePath))
                {
                    AppSettingsSection app = (AppSettingsSection)configuration.GetSection("appSettings");
                    if (app != null)
                    {
                        if (app.Settings["CanCheckingServiceStatus"] != null)
                        {
                            try
                            {
                                String strCanCheckingServiceStatus = app.Settings["CanCheckingServiceStatus"].Value;
                                if (!String.IsNullOrEmpty(strCanCheckingServiceStatus))
                                {
                                    return strCanCheckingServiceStatus == "true";
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Lets callers write to the same logger as this class. It does nothing when logging is
        /// off.
        /// </summary>
        public void WriteErrorToLog(Exception ex)
        {
            if (m_log != null)
            {
                m_log.Error(ex);
            }
        }

        /// <summary>
        /// Builds the tray identity, tooltip handlers and context menu. InitTrayToolTip calls it
        /// after m_trayIcon and customHint have been created.
        /// </summary>
        private void ThreadCreateTrayToolTip()
        {
            // Keeps PopMessage silent while the menu is being rebuilt.
            m_bTrayIconInitialized = false;

            m_trayIcon.Enabled = true;
            // Known application names get fixed GUIDs. An unlisted name gets a new random GUID on
            // each call, so its identity differs from one run to the next.
            switch(m_ApplicationName.ToUpper())
            {
                case "OBDALIN":
                    m_trayIcon.Guid = System.Guid.Parse("8f712a46-1328-4604-af1f-d7ebda1aac9a");
                    break;
                case "LOGISTICS":
                    m_trayIcon.Guid = System.Guid.Parse("6cdecb32-cc2d-477d-8815-eed28f03926c");
                    break;
                case "VERSION MANAGER":
                    m_trayIcon.Guid = System.Guid.Parse("7e666225-4664-4a4f-aeb9-54ddcbce6c41");
                    break;
                case "OBDALINONWEB":
                    m_trayIcon.Guid = System.Guid.Parse("eb671f34-effe-4c74-b4e7-a5cdac0f6e0b");
                    break;
                case "SCANSEND":
                    m_trayIcon.Guid = System.Guid.Parse("d4fe9cad-98c9-40c3-ba56-ae769b3ba43d");
                    break;
                default:
                    if(m_ApplicationName.ToUpper().StartsWith("VIRTUAL INVOICE"))
                    {
                        m_trayIcon.Guid = System.Guid.Parse("b1bd0bff-a27e-48a5-a344-47deeef8ee80");
                    }
                    else
                    {
                        m_trayIcon.Guid = System.Guid.NewGuid();
                    }
                    break;
            }
            // For example, an application named "LOGISTICS" gets the hint "LOGISTICS
            // Notifications".
            m_trayIcon.HintText = m_ApplicationName + " Notifications";
            m_trayIcon.LongHintText = "";
            m_trayIcon.ShowDefaultTips = false;
            m_trayIcon.ShowOwnerUI = false;
            m_trayIcon.TrimLongText = true;

            // Handle the measure event to pass styling information to the component tooltips.
            m_trayIcon.TooltipMeasure += new EventHandler<HintMeasureEventArgs>(customHint_OnMeasure);
            // Handle the paint event to paint the custom hints.
            m_trayIcon.TooltipPaint += new EventHandler<HintPaintEventArgs>(myTrayIcon_TooltipPaint);
            //
            //allocate resource
            m_components = new System.ComponentModel.Container();
            // The menu is registered in the container created on the line above. Both are created
            // again on every call.
            m_contextMenuStrip = new ContextMenuStrip(m_components);
            // Two slots: index 0 is the header and index 1 is retry. The renderer relies on the
            // header's Name string.
            m_ToolStripMenuItem = new ToolStripItem[2];
            m_ToolStripMenuItem[0] = new System.Windows.Forms.ToolStripMenuItem();
            m_ToolStripMenuItem[1] = new System.Windows.Forms.ToolStripMenuItem();
            // 
            // contextMenuStrip
            // 
            this.m_contextMenuStrip.SuspendLayout();
            this.m_contextMenuStrip.Items.AddRange(m_ToolStripMenuItem);
            this.m_contextMenuStrip.Name = "contextMenuStrip";
            // Starting size of 153x48 before AutoSize on the items adjusts the layout.
            this.m_contextMenuStrip.Size = new System.Drawing.Size(153, 48);
           

            // 
            // ToolStripMenu Header
            //
            this.m_ToolStripMenuItem[0].Name = "m_ToolStripMenuItemHeader.Name";
            
            // The header shows "Offload Service (" followed by the application name and ")",
            // centred in white 10-point text. Its background is left unpainted, so the grey menu
            // BackColor shows through.
            this.m_ToolStripMenuItem[0].AutoSize = true; 
            this.m_ToolStripMenuItem[0].Text = "Offload Service (" + m_ApplicationName + ")";
            this.m_ToolStripMenuItem[0].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.m_ToolStripMenuItem[0].Font = new Font(this.m_ToolStripMenuItem[0].Font.FontFamily, 10.0f);
            this.m_ToolStripMenuItem[0].ForeColor = Color.White;
            // 
            // ToolStripMenu
            //
            this.m_ToolStripMenuItem[1].Name = "m_ToolStripMenuItemRetry.Name";
            
            // The retry item sets its own white background, which stands out from the grey header.
            this.m_ToolStripMenuItem[1].BackColor = System.Drawing.Color.White;

            this.m_ToolStripMenuItem[1].AutoSize = true;
            // Text comes from the MENUITEMRETYCONNECTION translation key in the current language.
            this.m_ToolStripMenuItem[1].Text = MessageHelperUser32DLL.TranslateMessageForTrayIconToolTip("MENUITEMRETYCONNECTION", Language);
            // Clicking retry reconnects the DEP socket through menuItemRetry_Click.
            this.m_ToolStripMenuItem[1].Click += new EventHandler(menuItemRetry_Click);
            //
            this.m_contextMenuStrip.Renderer = new MenuColorTableRenderer();
            // A grey of RGB 160,160,160. MenuColorTable also uses it for the image margin, so the
            // margin and header blend.
            this.m_contextMenuStrip.BackColor = mHeaderColor;
            



            // Resumes layout without forcing an immediate layout pass.
            this.m_contextMenuStrip.ResumeLayout(false);

            // Set menu as context menu of the trayicon.
            m_trayIcon.ContextMenu = m_contextMenuStrip;
                        
            // From this point PopMessage can show balloons.
            m_bTrayIconInitialized = true;         
        }

        /// <summary>
        /// MenuColorTableRenderer  colors for the trayicon ContextMenu.
        /// </summary>
        private class MenuColorTableRenderer : ToolStripProfessionalRenderer
        {
            /// <summary>
            /// Uses the custom colour table and square corners.
            /// </summary>
            public MenuColorTableRenderer()         : base(new MenuColorTable())
            {
                RoundedEdges = false;
            }

            /// <summary>
            /// Skips background painting only for the header item, identified by the Name string
            /// set in ThreadCreateTrayToolTip. Every other item keeps the professional renderer's
            /// background, including the selection highlight.
            /// </summary>
            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                if (e.Item.Name != "m_ToolStripMenuItemHeader.Name")
                {
                    base.OnRenderMenuItemBackground(e);
                }
            }
        }

        /// <summary>
        /// MenuColorTable returned colors for the trayicon ContextMenu.
        /// </summary>
        public class MenuColorTable : ProfessionalColorTable
        {
            /// <summary>
            /// Highlight colour for the item under the pointer, RGB 203,201,255.
            /// </summary>
            private static Color mSelectedColor = Color.FromArgb(203, 201, 255);


            public override Color GripDark
            {
                get
                {
                    return Color.White;
                }
            }

            public override Color GripLight
            {
                get
                {
                    return Color.White;
                }
            }

            /// <summary>
            /// The three image-margin gradient stops all return the header grey, so the margin
            /// paints as one flat band.
            /// </summary>
            public override Color ImageMarginGradientBegin
            {
                get
                {
                    return mHeaderColor;
                }
            }


            public override Color ImageMarginGradientEnd
            {
                get
                {
                    return mHeaderColor;
                }
            }

            public override Color ImageMarginGradientMiddle
            {
                get
                {
                    return mHeaderColor;
                }
            }

            public override Color MenuItemSelected
            {
                get
                {
                    return mSelectedColor;
                }
            }

            public override Color MenuBorder
            {
                get
                {
                    return Color.Gray;
                }
            }
        }

        /// <summary>
        /// Sequential layout for native shell calls. The two strings are marshalled inline as fixed
        /// buffers of 256 and 80 characters.
        /// </summary>
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// Event called when clicking on the tray icon menu
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="e"></param>
        void menuItemRetry_Click(object Sender, System.EventArgs e)
        {
            // Only acts when a DEP socket exists. It disconnects and then calls RetryToConnect. If
            // an offload status object exists, it is stopped and, when m_threadCheck is set,
            // handed to that thread's Start.
            if (m_DEPSocket != null)
            {
                m_DEPSocket.Disconnect();
                m_DEPSocket.RetryToConnect();
                if (m_WORunThread != null)
                {
                    m_WORunThread.Stop();
                    if (m_threadCheck != null)
                    {
                        m_threadCheck.Start(m_WORunThread);
                    }
                }
            }
        }

        /// <summary>
        /// Lets the host release the memory behind a posted copy-data message once it has read it.
        /// </summary>
        public void FreeCopyDataStruct(IntPtr iPtrMessageToDelete)
        {
            MessageHelperUser32DLL.FreeCopyDataStruct(iPtrMessageToDelete);
        }

        /// <summary>
        /// Overload for callers that hold the pointer as a 64-bit integer.
        /// </summary>
        public void FreeCopyDataStruct(Int64 lMessageToDelete)
        {
            FreeCopyDataStruct(new IntPtr(lMessageToDelete));
        }

        /// <summary>
        /// Responds to the TooltipPaint event whenever the component wants to paint a tooltip.
        /// </summary>
        private void myTrayIcon_TooltipPaint(object sender, HintPaintEventArgs e)
        {
            // LongHintText is drawn as the main line and HintText as the grey second line.
            DrawHintWithPicture(e, m_trayIcon.LongHintText, m_trayIcon.HintText);
        }

        #region custom tooltip

        /// <summary>
        /// Responds to the TooltipMeasure event, whenever the component wants to know how big the tooltip should be.
        /// </summary>
        private void customHint_OnMeasure(object sender, HintMeasureEventArgs e)
        {
            // Width grows by 16 plus the hint's left padding, and the height is fixed at 16. For
            // example, a measured width of 120 with left padding 4 becomes 140.
            e.Size = new Size(e.Size.Width + 16 + (customHint.InnerPadding.Left), 16);
        }

        /// <summary>
        /// Use this method for custom painting the contents of the tooltip using GDI+ drawing.
        /// The e.Graphics object is a simple scratchpad the same size as the tooltip that is blted onto the screen by Windows.
        /// </summary>
        private void DrawHintWithPicture(HintPaintEventArgs e, string text, string subText)
        {
            // Fill the window.

            if (e.Renderer != null)
            {
                // Uses the visual style background when a renderer is supplied. Otherwise it fills
                // with the system Info colour.
                e.Renderer.DrawBackground(e.Graphics, new SD.Rectangle(Point.Empty, e.Size));
            }
            else
            {
                using (SD.Brush brush = new SolidBrush(SystemColors.Info))
                {
                    e.Graphics.FillRectangle(brush, new SD.Rectangle(Point.Empty, e.Size));
                }
            }

            //Draw the ApplicationIcon in the hint
            e.Graphics.DrawIcon(m_ApplicationIcon, new Rectangle(customHint.InnerPadding.Left, customHint.InnerPadding.Top, 32, 32));

            if (e.Renderer != null)
            {
                // Text starts at twice the left padding plus 32, to clear the 32x32 icon; with
                // padding 4 that is x = 40. The second line is shifted down by h, the measured
                // height of the sub text.
                Rectangle r = e.Renderer.GetTextExtent(e.Graphics, subText, TextFormatFlags.TextBoxControl);
                int h = r.Height;
                e.Renderer.DrawText(e.Graphics, new Rectangle(customHint.InnerPadding.Left * 2 + 32, customHint.InnerPadding.Top, e.Size.Width - customHint.InnerPadding.Right, e.Size.Height - customHint.InnerPadding.Bottom), text,
                    false, TextFormatFlags.TextBoxControl);
                // The second line is drawn with the boolean argument set to true, while the first
                // uses false.
                e.Renderer.DrawText(e.Graphics, new Rectangle(customHint.InnerPadding.Left * 2 + 32, customHint.InnerPadding.Top + h, e.Size.Width - customHint.InnerPadding.Right, e.Size.Height - customHint.InnerPadding.Bottom - h), subText,
                    true, TextFormatFlags.TextBoxControl);
            }
            else
            {
                // Without a renderer, GDI+ draws the main text in dark blue and the sub text in
                // grey, using the same offsets as the renderer branch.
                int h = (int)e.Graphics.MeasureString(subText, System.Drawing.SystemFonts.DefaultFont).Height;
                using (SD.Brush brush = new SolidBrush(SD.Color.DarkBlue))
                {
                    e.Graphics.DrawString(text, System.Drawing.SystemFonts.DefaultFont,
                        brush, new RectangleF(customHint.InnerPadding.Left * 2 + 32, customHint.InnerPadding.Top, e.Size.Width - customHint.InnerPadding.Right, e.Size.Height - customHint.InnerPadding.Bottom), System.Drawing.StringFormat.GenericDefault);
                                            
                }
                using (SD.Brush brush = new SolidBrush(SD.Color.Gray))
                {
                    e.Graphics.DrawString(subText, System.Drawing.SystemFonts.DefaultFont,
                        brush, new RectangleF(customHint.InnerPadding.Left * 2 + 32, customHint.InnerPadding.Top + h, e.Size.Width - customHint.InnerPadding.Right, e.Size.Height - customHint.InnerPadding.Bottom - h), System.Drawing.StringFormat.GenericDefault);
                }
            }
        }
        #endregion

        #region  Popup Text for trayicon
        /// <summary>
        /// Popup text in the trayicon
        /// </summary>
        /// <param name="message"></param>
        public void PopMessage(string message)
        {
            // Shows nothing until InitTrayToolTip has finished building the menu. Empty messages
            // are skipped, and exceptions from the balloon are only logged.
            if (m_trayIcon != null && m_bTrayIconInitialized)
            {
                try
                {
                    if (!String.IsNullOrEmpty(message))
                    {
                        // The balloon uses the application name as its title and the application
                        // icon.
                        m_trayIcon.ShowBalloonTip(m_ApplicationName, message, m_ApplicationIcon, NotifyIconIcons.Info, false, false);
                    }
                }
                catch (Exception ex)
                {
                    if (m_log != null)
                    {
                        m_log.Error(ex);
                    }
                }
            }
        }
        #endregion

        #region Disconnect from message queue

        /// <summary>
        /// Disconnect from rabbit MQ
        /// </summary>
        public void Disconnect()
        {
            try
            {
                // Each receive and sender channel is closed with reply code 200 and "Goodbye"
                // before the connection itself is closed. Then the list is emptied and set to
                // null, so the next Send or Receive starts a fresh list.
                if (m_listReceiveChannel != null)
                {
                    for (int i = 0; i < m_listReceiveChannel.Count(); i++)
                    {
                        if (m_listReceiveChannel.ElementAt(i) != null && m_listReceiveChannel.ElementAt(i).m_channel != null)
                        {
                            m_listReceiveChannel.ElementAt(i).m_channel.Close(200, "Goodbye");
                            m_listReceiveChannel.ElementAt(i).m_channel = null;
                            m_listReceiveChannel.ElementAt(i).m_strQueueName = "";
                        }
                    }
                    m_listReceiveChannel.Clear();
                    m_listReceiveChannel = null;
                }
                if (m_trayIcon != null)
                {
                    // The tray object is dropped completely here, so a later InitTrayToolTip
                    // creates a new one.
                    m_trayIcon.UnInitialize(true);
                    m_trayIcon = null;
                }
                if (customHint != null)
                {
                    customHint.Dispose();
                    customHint = null;
                }
                if (m_ApplicationIcon != null)
                {
                    m_ApplicationIcon.Dispose();
                }
                // Closing the connection comes after the channels, which were opened on it.
                if (m_connection != null)
                {
                    m_connection.Close();
                    m_connection = null;
                }
                if (m_DEPSocket != null)
                {
                    m_DEPSocket.Disconnect();
                    m_DEPSocket = null;
                }
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
        }

        public void DisconnectWebSocket()
        {
            // Tears down only the DEP side. It clears the sent-message counters, stops the offload
            // status object, hides the tray while keeping the object for reuse, and disconnects
            // the socket. The RabbitMQ connection and channels stay open.
            MessageHelperUser32DLL.ClearSendedMessage();

            if (m_WORunThread != null)
            {
                m_WORunThread.Stop();
                m_WORunThread = null;
            }
            if (m_trayIcon != null)
            {
                m_trayIcon.UnInitialize(true);
                // Marking the tray uninitialised makes PopMessage silent until InitTrayToolTip
                // runs again.
                m_bTrayIconInitialized = false;
            }
            if (m_ApplicationIcon != null)
            {
                m_ApplicationIcon.Dispose();
            }
            if (m_DEPSocket != null)
            {
                m_DEPSocket.Disconnect();
                m_DEPSocket = null;
            }
        }

        #endregion

        #region Channel free function

        /// <summary>
        /// sending messages on rabbitMQ
        /// </summary>
        /// <param name="_inscription"></param>
        /// <returns></returns>
        public bool SendInscription(JsonMessage _inscription)
        {
            // Serialises the message and publishes it with its own idPlugin as the routing key and
            // no delay.
            string strMessageToSend = JsonConvert.SerializeObject(_inscription);
            return SendMessage(strMessageToSend, _inscription.idPlugin, 0);
        }

        public bool SendMessage(string _message, string _rootingkey, int _delay)
        {
            try
            {
                // Finds or creates the single sender channel for m_Exchange, publishes the UTF-8
                // body, and returns true. Any exception, including one caused by m_connection
                // being null, is stored in LastErrorMessage and gives false.
                MessageQueueChannel  _msgQueue = null;
                if (m_listReceiveChannel == null)
                {
                    m_listReceiveChannel = new List<MessageQueueChannel>();
                }
                else
                {
                    // The match picks a sender channel whose queue name equals the exchange name,
                    // ignoring case.
                    // When nothing matches, a new sender channel is created and appended below.
                    _msgQueue = m_listReceiveChannel.Find(delegate(MessageQueueChannel _msg) { return String.Equals(_msg.m_strQueueName, m_Exchange, StringComparison.OrdinalIgnoreCase) && _msg.m_bSenderChannel == true; });
                    if (_msgQueue != null && _msgQueue.m_channel != null)
                    {
                        // A closed channel is replaced with a new one, and the entry is moved to
                        // the end of the list.
                        if (_msgQueue.m_channel.IsClosed)
                        {
                            _msgQueue.m_channel = m_connection.CreateModel();
                            m_listReceiveChannel.Remove(_msgQueue);
                            m_listReceiveChannel.Add(_msgQueue);
                        }
                    }
                }
                // Reached on the first send, or when no sender entry exists yet. The new entry is
                // keyed by the exchange name.
                if (_msgQueue == null)
                {
                    _msgQueue = new MessageQueueChannel();
                    _msgQueue.m_strQueueName = m_Exchange;
                    _msgQueue.m_channel = m_connection.CreateModel(); 
                    _msgQueue.m_bSenderChannel = true;
                    m_listReceiveChannel.Add(_msgQueue);
                }
                var properties = new RabbitMQ.Client.Framing.BasicProperties();
                properties.Headers = new Dictionary<string, object>();

                // A positive delay is attached as the x-delay header. With zero or a negative
                // value the header table is sent empty.
                if (_delay > 0)
                {
                    properties.Headers.Add("x-delay", _delay);
                }

                byte[] messageBodyBytes = System.Text.Encoding.UTF8.GetBytes(_message);
                // A null or empty routing key is sent as "".
                _msgQueue.m_channel.BasicPublish(m_Exchange, String.IsNullOrEmpty(_rootingkey) ? "" : _rootingkey, properties, messageBodyBytes);
                // Any body containing one of the three substrings is counted under
                // "multiservice.dashboard.computed". For example, "folder.compute.link" from
                // DashboardRefreshFolder matches "folder.compute", and "user.compute" matches
                // directly.
                if (_message.IndexOf("compute.all") != -1 || _message.IndexOf("folder.compute") != -1 || _message.IndexOf("user.compute") != -1)
                {
                    MessageHelperUser32DLL.IncrementSendedMessage("multiservice.dashboard.computed");
                }
                return true;
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// receiving message on rabbitMQ
        /// </summary>
        /// <param name="_Queue"></param>
        /// <param name="bRemove"></param>
        /// <returns></returns>
        public string ReceiveMessage(string _Queue, bool bRemove)
        {
            string message = "";
            try
            {
                // Returns "" when there is no connection, when no channel can be made, when the
                // queue is empty, or after an exception. LastErrorMessage tells these cases apart.
                if (m_connection == null)
                {
                    LastErrorMessage = "No connection retry to connect";
                    return "";
                }
                IModel m_channel = null;
                MessageQueueChannel m_msgQueue = null;
                if (m_listReceiveChannel != null)
                {
                    // An entry is reused when its stored name equals _Queue, ignoring case.
                    // Otherwise a fresh channel entry is added.
                    m_msgQueue = m_listReceiveChannel.Find(delegate(MessageQueueChannel _msg) { return String.Equals(_msg.m_strQueueName, _Queue, StringComparison.OrdinalIgnoreCase) && _msg.m_bSenderChannel == false; });
                    // Reuses the receive entry for this queue. When its channel has closed, for
                    // example after an error from the broker, the entry gets a new channel and
                    // moves to the end of the list.
                    if (m_msgQueue != null && m_msgQueue.m_channel != null)
                    {
                        if (m_msgQueue.m_channel.IsClosed)
                        {
                            m_msgQueue.m_channel = m_connection.CreateModel();
                            m_listReceiveChannel.Remove(m_msgQueue);
                            m_listReceiveChannel.Add(m_msgQueue);
                        }
                    }
                }
                else
                {
                    m_listReceiveChannel = new List<MessageQueueChannel>();
                }
                // A missing entry is created with a new channel. Unlike SubscribeToMessage, the
                // queue is not declared here.
                if (m_msgQueue == null)
                {
                    m_msgQueue = new MessageQueueChannel();
                    m_msgQueue.m_strQueueName = _Queue;
                    if (m_connection != null)
                    {
                        m_msgQueue.m_channel = m_connection.CreateModel();
                    }
                    m_listReceiveChannel.Add(m_msgQueue);
                    m_channel = m_msgQueue.m_channel;
                }
                else
                {
                    m_channel = m_msgQueue.m_channel;
                }

                if (m_channel == null)
                {
                    LastErrorMessage = "No valid channel";
                    return "";
                }
                bool bRemoveMessage = false;
                // The message is always fetched without automatic acknowledgement. With bRemove
                // false it stays unacknowledged on this channel, and the broker requeues it when
                // the channel closes.
                BasicGetResult props = m_channel.BasicGet(_Queue, bRemoveMessage);
                        if (props != null)
                        {
                            var bp = props.BasicProperties;
                            byte[] m_messageBodyBytes = props.Body;
                            message = System.Text.Encoding.UTF8.GetString(m_messageBodyBytes);
                            // Only here is the message acknowledged, which removes it from the
                            // queue.
                            if (bRemove)
                            {
                                m_channel.BasicAck(props.DeliveryTag, false);
                            }
                        }

            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return message;
        }

        /// <summary>
        /// receiving message on rabbitMQ
        /// </summary>
        /// <param name="_Queue"></param>
        /// <param name="bRemove"></param>
        /// <returns></returns>
        public void SubscribeToMessage(string _Queue, bool bRemove)
        {
            // Finds or creates a receive channel for the queue, declares the queue as durable,
            // non-exclusive and not auto-deleted, then starts a consumer. Channel creation and
            // QueueDeclare sit outside the try block, so their exceptions reach the caller.
            if (m_connection == null)
            {
                LastErrorMessage = "No connection";
                return;
            }
            MessageQueueChannel _msgQueue = null;
            if (m_listReceiveChannel == null)
            {
                m_listReceiveChannel = new List<MessageQueueChannel>();
            }
            else
            {
                // The same match as in ReceiveMessage applies here. A reopened
                // closed channel gets its durable queue declared again before it is consumed.
                _msgQueue = m_listReceiveChannel.Find(delegate(MessageQueueChannel _msg) { return String.Equals(_msg.m_strQueueName, _Queue, StringComparison.OrdinalIgnoreCase) && _msg.m_bSenderChannel == false; });
                // A closed channel is reopened and the queue declared again before consuming. An
                // entry whose channel is still open is reused without declaring.
                if (_msgQueue != null && _msgQueue.m_channel != null)
                {
                    if (_msgQueue.m_channel.IsClosed)
                    {
                        _msgQueue.m_channel = m_connection.CreateModel();
                        _msgQueue.m_channel.QueueDeclare(_Queue, true, false, false, null);
                        m_listReceiveChannel.Remove(_msgQueue);
                        m_listReceiveChannel.Add(_msgQueue);
                    }
                }
            }
            if (_msgQueue == null)
            {
                _msgQueue = new MessageQueueChannel();
                _msgQueue.m_strQueueName = _Queue;
                _msgQueue.m_channel = m_connection.CreateModel();
                _msgQueue.m_channel.QueueDeclare(_Queue, true, false, false, null);
                m_listReceiveChannel.Add(_msgQueue);
            }

            try
            {
                // Calling this method again for the same queue reuses its channel and adds another
                // consumer to it.
                var consumer = new RabbitMQ.Client.Events.EventingBasicConsumer(_msgQueue.m_channel);
                // This handler runs on a RabbitMQ client thread, not on the host's UI thread.
                // PopMessage and the post to the window are therefore called from that thread.
                consumer.Received += (ch, message) =>
                 {
                     var body = message.Body;
                     if (body != null)
                     {
                         string m_strTrayIconInformations = "";
                         // MessageHelperUser32DLL formats the raw body for the host and also
                         // returns optional tray text through its out parameter.
                         string strBody = MessageHelperUser32DLL.FormatReceivedMessage(System.Text.Encoding.UTF8.GetString(body), Language, m_ApplicationName, null, null, null, this, out m_strTrayIconInformations, null);
                         if (!String.IsNullOrEmpty(m_strTrayIconInformations))
                         {
                             PopMessage(m_strTrayIconInformations);
                         }
                         if (!LockSendinMessageToSoftware && m_hwndDestinationApplication != IntPtr.Zero)
                         {
                             MessageHelperUser32DLL.PostMessageToCopyDataStruct(m_hwndDestinationApplication, this.m_WindowsMessageID, strBody);
                         }
                         else
                         {
                             Console.WriteLine(strBody);
                         }
                     }
                     // Consumption uses manual acknowledgement. With bRemove false, deliveries are
                     // never acknowledged and stay unacknowledged on the channel.
                     if (bRemove)
                     {
                         _msgQueue.m_channel.BasicAck(message.DeliveryTag, false);
                     }
                 };
                _msgQueue.m_channel.BasicConsume(_Queue, false, consumer);
            }
            catch (RabbitMQ.Client.Exceptions.OperationInterruptedException ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message.ToString();
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
        }

        /// <summary>
        /// names of methods of plugins
        /// </summary>
        /// <returns></returns>
        public string[] GetAvailablePlugin()
        {
            // Returns the same three fixed names on every call.
            List<string> a_List = new List<string>();
            a_List.Add("MsgQueuePluginAutoSendToDEP");
            a_List.Add("MsgQueuePluginAutoDownloadFromDEP");
            a_List.Add("MsgQueuePluginIndexing");
            return a_List.ToArray();
        }
        #endregion

        #region Cryptographie methods
        /// <summary>
        /// encrypt a password
        /// </summary>
        /// <param name="plainText"></param>
        /// <param name="PasswordHash"></param>
        /// <returns></returns>
        public String Encrypt(String plainText, String PasswordHash)
        {
            // Passes both strings unchanged to the Rijndael helper. The dashboard methods use it
            // to build the epassword field.
            return ZalreDor.Tools.CryptoTools.Rijndael.Encrypt(plainText, PasswordHash);
        }
        #endregion

        #region  methods to communicate with the application

        public void TestSendinMessageToApplication(String strMessage)
        {
            // For example, "hello" gives a balloon from the TEST template and posts the text
            // "[#ACTION#]:TEST,[#MESSAGE#]:hello" to the host.
            string popupMessage = String.Format(MessageHelperUser32DLL.TranslateMessageForTrayIconToolTip("TEST", Language), strMessage);
            String message = "[#ACTION#]:TEST,[#MESSAGE#]:" + strMessage;
            if (!String.IsNullOrEmpty(popupMessage))
            {
                PopMessage(popupMessage);
            }
            // Posting follows the same rule as received messages: the host window only when it is
            // set and unlocked, otherwise the console.
            if (!LockSendinMessageToSoftware && m_hwndDestinationApplication != IntPtr.Zero)
            {
                MessageHelperUser32DLL.PostMessageToCopyDataStruct(m_hwndDestinationApplication, this.m_WindowsMessageID, message);
            }
            else
            {
                Console.WriteLine(message);
            }            
        }

        /// <summary>
        /// Send a message to the application host
        /// </summary>
        /// <param name="msg"></param>
        public void SendMessageToApplication(Messagejson msg)
        {
            // Serialises the message and forwards it. Any exception, from serialisation or from
            // the string overload, is discarded.
            try
            {
                SendMessageToApplication(JsonConvert.SerializeObject(msg));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Send a message to the application
        /// </summary>
        /// <param name="String"></param>
        /// <returns></returns>
        public void SendMessageToApplication(string Message)
        {
            string m_strTrayIconInformations = "";
            // Formats the text the same way as queue messages, but also passes
            // DEPSocket.GUIDSentToCheck. Without a socket this throws to the caller.
            String message = MessageHelperUser32DLL.FormatReceivedMessage(Message, m_strLanguage, m_ApplicationName, null, null, null, this, out m_strTrayIconInformations, DEPSocket.GUIDSentToCheck);
            if (!String.IsNullOrEmpty(m_strTrayIconInformations))
            {
                PopMessage(m_strTrayIconInformations);
            }
            if (!LockSendinMessageToSoftware && m_hwndDestinationApplication != IntPtr.Zero)
            {
                MessageHelperUser32DLL.PostMessageToCopyDataStruct(m_hwndDestinationApplication, this.m_WindowsMessageID, message);
            }
            else
            {
                Console.WriteLine(message);
            }
        }

        
        #endregion

        #region send message to DEP

        /// <summary>
        /// Lists the DEP message kinds the socket handler forwards to the host. OBDALIN gets two
        /// kinds and names with the VIRTUAL INVOICE prefix get three. Every other name, listed or
        /// not, gets null.
        /// </summary>
        private List<string> GetApplicationMessages()
        {
            List<string> lstApplicationAllowedDEPMessage = null;
            switch (m_ApplicationName.ToUpper())
            {
                case "OBDALIN":
                    lstApplicationAllowedDEPMessage = new List<string>(new string[] { "DASHBOARDCOMPUTED", "OFFLOADSTATUS" });
                    break;
                case "LOGISTICS":
                    break;
                case "VERSION MANAGER":
                    break;
                case "OBDALINONWEB":
                    break;
                case "SCANSEND":
                    break;
                default:
                    if (m_ApplicationName.ToUpper().StartsWith("VIRTUAL INVOICE"))
                    {
                        lstApplicationAllowedDEPMessage = new List<string>(new string[] { "BATCHDOWNLOADED", "DASHBOARDCOMPUTED", "OFFLOADSTATUS" });
                    }
                    break;
            }
            return lstApplicationAllowedDEPMessage;
        }

        /// <summary>
        /// Same pattern for the kinds that may raise a tray balloon. These lists add ESTABLISHED
        /// and ERROR to the ones above.
        /// </summary>
        private List<string> GetApplicationToolTipMessage()
        {
            List<string> lstApplicationAllowedPopupDEPMessage = null;
            switch (m_ApplicationName.ToUpper())
            {
                case "OBDALIN":
                    lstApplicationAllowedPopupDEPMessage = new List<string>(new string[] { "ESTABLISHED", "DASHBOARDCOMPUTED", "ERROR", "OFFLOADSTATUS" });
                    break;
                case "LOGISTICS":
                    break;
                case "VERSION MANAGER":
                    break;
                case "OBDALINONWEB":
                    break;
                case "SCANSEND":
                    break;
                default:
                    if (m_ApplicationName.ToUpper().StartsWith("VIRTUAL INVOICE"))
                    {
                        lstApplicationAllowedPopupDEPMessage = new List<string>(new string[] { "ESTABLISHED", "BATCHDOWNLOADED", "DASHBOARDCOMPUTED", "ERROR", "OFFLOADSTATUS" });
                    }
                    break;
            }
            return lstApplicationAllowedPopupDEPMessage;
        }

        #region Sending a message to Autodownload DEP plugin
        /// <summary>
        /// Create or add document to the current loppip To PLugin
        /// </summary>
        /// <param name="strOriginalDirectory"></param>
        /// <param name="strDEPHost"></param>
        /// <param name="strDEPLogin"></param>
        /// <param name="strDEPPwd"></param>
        /// <param name="strDEPFolderId"></param>
        /// <param name="strJournalId">can be null</param>
        /// <param name="strJournalName"></param>
        /// <param name="strDEPAction"></param>
        /// <param name="strFile"></param>
        /// <returns></returns>
        public bool SendDocumentToDEP(string strOriginalDirectory, string strDEPHost, string strDEPLogin, string strDEPPwd, string strDEPFolderId, string strJournalId, string strJournalName, string strDEPAction, string strDEPCustomType, string strFile, String[] batchOptionName, String[] batchOptionValue, String strSocket)
        {
            // Collects files into one pending upload message. Only the first call after a send
            // builds the message from its arguments; later calls just append strFile. Their
            // folder, journal, action and socket arguments are therefore not read until
            // SendLastBatchToDEP resets the batch.
            try
            {
                if (m_DocsToSendToPlugin == null)
                {
                    // The batch action defaults to 256 and is replaced only by a value that parses
                    // as an integer. For example, "12" gives 12, while "" or "x" give 256.
                    int batchaction = 256;
                    try
                    {
                        if (!String.IsNullOrEmpty(strDEPAction))
                        {
                            batchaction = Convert.ToInt32(strDEPAction);
                        }
                    }
                    catch { }
                    m_DocsToSendToPlugin = new Messagejson()
                    {
                        idPlugin = m_strIdAutoDEPPlugIn,
                        action = "batch.upload.files",
                        batch_action = batchaction,
                        message = null,
                        name = "",
                        batch_id = null,
                        folder_id = strDEPFolderId,
                        journal_id = strJournalId,
                        custom_type = strDEPCustomType,
                        callback = null,
                        do_not_close = false,
                        delete_directory = true
                    };
                    m_DocsToSendToPlugin.Connection = new DEPConnection()
                    {
                        username = strDEPLogin,
                        epassword = strDEPPwd
                    };
                    m_DocsToSendToPlugin.Connection.storage = new KeyStorage() { socket = strSocket };
                }
                if (m_DocsToSendToPlugin.files == null)
                {
                    m_DocsToSendToPlugin.files = new List<string>();
                }
                // Duplicate paths are not filtered out, so adding the same file twice lists it
                // twice.
                m_DocsToSendToPlugin.files.Add(strFile);
                return true;
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// send a completed batch to autodownload DEP plugin
        /// </summary>
        /// <returns></returns>
        public bool SendLastBatchToDEP()
        {
            try
            {
                // Publishes the pending batch to the auto plugin. With nothing collected, the
                // serialised value is JSON null.
                bool bReturn = SendMessage(JsonConvert.SerializeObject(m_DocsToSendToPlugin), m_strIdAutoDEPPlugIn, 0);
                // The pending batch is discarded whether the send succeeded or not, so the next
                // SendDocumentToDEP starts a new batch.
                m_DocsToSendToPlugin = null;
                return bReturn;
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return true;
        }
        #endregion

        #region Sending a message to Autodownload and indexing from DEP
        /// <summary>
        ///     Subscribe processing of the Automatic download from plugin DEP plugin in server mode
        /// </summary>
        /// <param name="strDEPHost"></param>
        /// <param name="strLogin"></param>
        /// <param name="strPwd"></param>
        /// <param name="bActivate"></param>
        /// <returns></returns>
        public Boolean SubscribeAutoDownloadFromDEP(string strDEPHost, string strLogin, string strPwd, String strSocket, bool bActivate)
        {
            return SubscribeAutoDownloadFromDEP(strDEPHost, strLogin, strPwd, strSocket, bActivate, null);
        }

        /// <summary>
        ///     Subscribe processing of the Automatic download from plugin DEP plugin in client mode
        /// </summary>
        /// <param name="strDEPHost"></param>
        /// <param name="strLogin"></param>
        /// <param name="strPwd"></param>
        /// <param name="strSocket"></param>
        /// <param name="bActivate"></param>
        /// <param name="strCustomType"></param>
        /// <returns></returns>
        public Boolean SubscribeAutoDownloadFromDEP(string strDEPHost, string strLogin, string strPwd, String strSocket, bool bActivate, String strCustomType)
        {
            // Sends nothing. It only sets LastErrorMessage to "obsoleteFct" and reports success.
            LastErrorMessage = "obsoleteFct";
            return true;
        }

        /// <summary>
        ///     Subscribe folders for the autodownload from plugin DEP
        /// 
        /// 
        /// </summary>
        public Boolean AddFolderToAutoDownloadFromDEP(string strDEPHost, string strLogin, string strPwd, String strSocket, DepFolder[] folders)
        {
            // Builds one folder-insert message and publishes it twice, first to the communication
            // plugin and then to the add plugin, changing idPlugin before each send.
            Messagejson oMessage = new Messagejson();

            oMessage.action = FolderInsertAction;

            oMessage.Connection = new DEPConnection()
            {
                username = strLogin,
                epassword = strPwd
            };

            // The socket storage block is attached only when a socket value is given.
            if (!String.IsNullOrEmpty(strSocket))
            {
                oMessage.Connection.storage = new KeyStorage() { socket = strSocket };  
            }

            if (folders != null)
            {               
                // The array is copied before assignment.
                oMessage.folders = folders.ToArray();
            }
            try
            {
                oMessage.idPlugin = m_strIdAutoDownloadCommunicationDEPPlugIn;
                bool bSend1 = SendMessage(JsonConvert.SerializeObject(oMessage), m_strIdAutoDownloadCommunicationDEPPlugIn, 0);

                oMessage.idPlugin = m_strIdAddAutoDownloadDEPPlugIn;
                bool bSend = SendMessage(JsonConvert.SerializeObject(oMessage), m_strIdAddAutoDownloadDEPPlugIn, 0);
                // Succeeds if either publish succeeded. For example, a failed first send with a
                // successful second still returns true.
                return bSend1  || bSend;
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }

        /// <summary>
        ///     Remove subscribe folders for the autodownload from plugin DEP
        /// </summary>
        /// <param name="strDEPHost"></param>
        /// <param name="strLogin"></param>
        /// <param name="strPwd"></param>
        /// <param name="strSocket"></param>
        /// <param name="folders"></param>
        /// <returns></returns>
        public Boolean RemoveFoldersToAutoDownloadFromDEP(string strDEPHost, string strLogin, string strPwd, String strSocket, DepFolder[] folders)
        {
            // Single folder-remove message, published once to the removal plugin. The login and
            // encoded password travel inside the message.
            Messagejson oMessage = new Messagejson();

            oMessage.action = FolderRemoveAction;
            oMessage.idPlugin = m_strIdRemoveAutoDownloadDEPPlugIn;

            oMessage.Connection = new DEPConnection()
            {
                username = strLogin,
                epassword = strPwd
            };

            if (!String.IsNullOrEmpty(strSocket))
            {
                oMessage.Connection.storage = new KeyStorage() { socket = strSocket };
            }

            if (folders != null)
            {
                oMessage.folders = folders.ToArray();
            }
            try
            {
                return SendMessage(JsonConvert.SerializeObject(oMessage), m_strIdRemoveAutoDownloadDEPPlugIn, 0);
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }

        /// <summary>
        ///     Remove subscribe folders for the automatic indexing from plugin DEP
        /// </summary>
        /// <param name="strDEPHost"></param>
        /// <param name="strLogin"></param>
        /// <param name="strPwd"></param>
        /// <param name="strSocket"></param>
        /// <param name="folders"></param>
        /// <returns></returns>
        public bool RemoveFoldersFromIndexing(string strDEPHost, string strLogin, string strPwd, String strSocket, DepFolder[] folders)
        {
            // Same folder-remove message as above, but sent to the indexing plugin.
            Messagejson oMessage = new Messagejson();

            oMessage.action = FolderRemoveAction;
            oMessage.idPlugin = m_strIdIndexingFiles;

            oMessage.Connection = new DEPConnection()
            {
                username = strLogin,
                epassword = strPwd
            };

            if (!String.IsNullOrEmpty(strSocket))
            {
                oMessage.Connection.storage = new KeyStorage() { socket = strSocket };
            }

            if (folders != null)
            {
                oMessage.folders = folders.ToArray();
            }
            try
            {
                return SendMessage(JsonConvert.SerializeObject(oMessage), m_strIdIndexingFiles, 0);
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }
#endregion

        #region Sending a message to Manual download DEP plugin
        /// <summary>
        ///     Retreive a processed or original batch from the DEP
        /// </summary>
        /// <param name="strDEPHost"></param>
        /// <param name="strLogin"></param>
        /// <param name="strPwd"></param>
        /// <param name="strSocket"></param>
        /// <param name="strPathProcessed"></param>
        /// <param name="strPathOriginal"></param>
        /// <param name="oFolder"></param>
        /// <returns></returns>
        public Boolean DownloadBatchFromDEP(string strDEPHost, string strLogin, string strPwd, String strSocket, string stridFolder, string strPathProcessed, string strPathOriginal)
        {
            return DownloadBatchFromDEP(strDEPHost, strLogin, strPwd, strSocket, stridFolder, strPathProcessed, strPathOriginal, null);
        }

        /// <summary>
        ///     Retreive a processed or original batch from the DEP
        /// </summary>
        /// <param name="strDEPHost"></param>
        /// <param name="strLogin"></param>
        /// <param name="strPwd"></param>
        /// <param name="strSocket"></param>
        /// <param name="strPathProcessed"></param>
        /// <param name="strPathOriginal"></param>
        /// <param name="oFolder"></param>
        /// <param name="strCustomType"></param>
        /// <returns></returns>
        public Boolean DownloadBatchFromDEP(string strDEPHost, string strLogin, string strPwd, String strSocket, string stridFolder, string strPathProcessed, string strPathOriginal, String strCustomType)
        {
            // Builds a processed-batch download request for one folder with an empty refresh token
            // and publishes it to the manual download plugin. The host and path arguments are not
            // placed in the message.
            LastErrorMessage = "";
            MessageDownload m_xmldocDownload = new MessageDownload()
            {
                action = DonwloadBatchAction,
                idPlugin = m_strIdManualDownloadDEPPlugIn,
                folder_id = stridFolder,
                custom_type = strCustomType
            };

            m_xmldocDownload.connection = new DEPConnection()
            {
                username = strLogin,
                epassword = strPwd,
                refresh_token = ""
            };

            if (!String.IsNullOrEmpty(strSocket))
            {
                m_xmldocDownload.connection.storage = new KeyStorage() { socket = strSocket };
            }
            try
            {
                bool bOk = SendMessage(JsonConvert.SerializeObject(m_xmldocDownload), m_strIdManualDownloadDEPPlugIn, 0);
                // The counter for this action is incremented even when the publish failed.
                MessageHelperUser32DLL.IncrementSendedMessage("download.folder.batches.processed");
                return bOk;
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }
        #endregion

        #region Sending a message to DashboardCompute plugin
        /// <summary>
        /// Returns the dashboard JSON from the socket's data exchange, or "" with LastErrorMessage
        /// set. When the data exchange is not ready but the socket's worker thread is still alive,
        /// it waits up to 2000 ms for that thread first.
        /// </summary>
        public String GetDashBoardForUser(String _DEPLogin)
        {
            string strJsonDashboard = "";
            try
            {
                if (this.m_DEPSocket != null)
                {
                    if (this.m_DEPSocket.ZALRINEXDataExchange == null && m_DEPSocket.ThreadInProgress != null && m_DEPSocket.ThreadInProgress.IsAlive)
                    {
                        m_DEPSocket.ThreadInProgress.Join(2000);
                    }
                    if (this.m_DEPSocket.ZALRINEXDataExchange != null)
                    {
                        return this.m_DEPSocket.UserGetObdaLinDashBoard(_DEPLogin);
                    }
                    LastErrorMessage = "No DataExchange initialized";
                    if (m_log != null)
                    {
                        m_log.Error(LastErrorMessage);
                    }
                }
                else
                {
                    LastErrorMessage = "No web socket initialized";
                    if (m_log != null)
                    {
                        m_log.Error(LastErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return strJsonDashboard;
        }



        public bool DashboardRefreshFolder(String _DEPLogin, String _DEPPwd, String _DEPFolderId, String _DEPFolderName, String _DEPVatNumber, String _DashboardPath, String _DEPhost, String _PasswordHash)
        {
            try
            {
                // A missing folder id is looked up by name. The socket's data exchange is used
                // when it is ready; otherwise a temporary DepService session is opened with the
                // caller's credentials and closed again in both outcomes.
                if (String.IsNullOrEmpty(_DEPFolderId))
                {
                    if (String.IsNullOrEmpty(_DEPFolderName))
                    {
                        LastErrorMessage = "No folder id or folder name";
                        return false;
                    }
                    Obdalin.DataExchange.Result folder;
                    if (this.m_DEPSocket != null && this.m_DEPSocket.ZALRINEXDataExchange != null)
                    {
                        folder = this.m_DEPSocket.ZALRINEXDataExchange.FolderExist("", "", _DEPFolderName);
                        // The folder must exist with a non-empty id before GetFolderId is asked
                        // for the id with the login and VAT number.
                        if (folder.IsSuccess && !String.IsNullOrEmpty(folder.Id))
                        {
                            folder = this.m_DEPSocket.ZALRINEXDataExchange.GetFolderId("", _DEPLogin, "", _DEPFolderName, _DEPVatNumber);
                            _DEPFolderId = folder.Id;
                        }
                        else
                        {
                            LastErrorMessage = "folder doesn't exist";
                            return false;
                        }
                    }
                    else
                    {
                        Obdalin.DataExchange.DepService dexchange = new Obdalin.DataExchange.DepService();
                        dexchange.SetEndPoint(_DEPhost);
                        dexchange.SetApplication(m_ApplicationName);
                        Obdalin.DataExchange.Result res = dexchange.GetTokenSession(_DEPLogin, _DEPPwd);
                        // Without a session token the refresh stops here, returning false with any
                        // service error text appended.
                        if (res == null || !res.IsSuccess || String.IsNullOrEmpty(res.TokenSession))
                        {
                            LastErrorMessage = "No DEP token " + (res == null ? "" : res.ErrorMessage);
                            return false;
                        }
                        folder = dexchange.FolderExist("", "", _DEPFolderName);
                        if (folder.IsSuccess && !String.IsNullOrEmpty(folder.Id))
                        {
                            folder = dexchange.GetFolderId("", _DEPLogin, "", _DEPFolderName, _DEPVatNumber);
                            dexchange.CloseSession("");
                            _DEPFolderId = folder.Id;
                        }
                        else
                        {
                            LastErrorMessage = "folder doesn't exist";
                            dexchange.CloseSession("");
                            return false;
                        }
                    }
                }

                // The compute request carries the folder id and the password encrypted with
                // _PasswordHash. Its action text also makes SendMessage count it as a dashboard
                // computation.
                Obdalin.MessageQueue.JSonClass.DashBoard.UpdateFolder dash = new Obdalin.MessageQueue.JSonClass.DashBoard.UpdateFolder()
                {
                    dashboard_path = _DashboardPath,
                    action = "folder.compute.link",
                    folder_id = _DEPFolderId,
                    idPlugin = m_strIDDashBoardComputeFolder,
                    connection = new Obdalin.MessageQueue.JSonClass.DEPConnection()
                    {
                        username = _DEPLogin,
                        epassword = Encrypt(_DEPPwd, _PasswordHash),
                        refresh_token = ""
                    }
                };
                return SendMessage(JsonConvert.SerializeObject(dash), m_strIDDashBoardComputeFolder, 0);
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }

        public bool DashboardRefreshForUser(String _DEPLogin, String _DEPPassword, String _DashboardPath, String _DEPhost, String _PasswordHash)
        {
            try
            {
                String strUserId = "";
                // With a ready socket data exchange, a failed user lookup leaves strUserId empty,
                // and the request is still sent with an empty user_id.
                if (this.m_DEPSocket != null && this.m_DEPSocket.ZALRINEXDataExchange != null)
                {
                    Obdalin.DataExchange.Result res = this.m_DEPSocket.ZALRINEXDataExchange.GetUserId("", _DEPLogin);
                    if (res.IsSuccess && !String.IsNullOrEmpty(res.Id))
                    {
                        strUserId = res.Id;
                    }
                }
                else
                {
                    // Without the socket, a temporary DepService session resolves the user id. It
                    // is closed after the lookup, and a missing id ends the call with false.
                    Obdalin.DataExchange.DepService dexchange = new Obdalin.DataExchange.DepService();
                    dexchange.SetEndPoint(_DEPhost);
                    dexchange.SetApplication(m_ApplicationName);
                    Obdalin.DataExchange.Result res = dexchange.GetTokenSession(_DEPLogin, _DEPPassword);
                    if (res == null || !res.IsSuccess || String.IsNullOrEmpty(res.TokenSession))
                    {
                        LastErrorMessage = "No DEP token " + (res == null ? "" : res.ErrorMessage);
                        return false;
                    }


                    Obdalin.DataExchange.Result result = dexchange.GetUserId("", _DEPLogin);
                    if (result == null || !result.IsSuccess || String.IsNullOrEmpty(result.Id))
                    {
                        LastErrorMessage = "No User id found " + (result == null ? "" : result.ErrorMessage);
                        dexchange.CloseSession("");
                        return false;
                    }
                    strUserId = result.Id;
                    dexchange.CloseSession("");
                }
                // The user-compute request carries the resolved id and the encrypted password, and
                // goes to the dashboard plugin.
                Obdalin.MessageQueue.JSonClass.DashBoard.UpdateForUser dash = new Obdalin.MessageQueue.JSonClass.DashBoard.UpdateForUser()
                {
                    dashboard_path = _DashboardPath,
                    action = "user.compute",
                    user_id = strUserId,
                    idPlugin = m_strIDDashBoardComputeUser,
                    connection = new Obdalin.MessageQueue.JSonClass.DEPConnection()
                    {
                        username = _DEPLogin,
                        epassword = Encrypt(_DEPPassword, _PasswordHash),
                        refresh_token = ""
                    }
                };
                return SendMessage(JsonConvert.SerializeObject(dash), m_strIDDashBoardComputeUser, 0);
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                if (m_log != null)
                {
                    m_log.Error(ex);
                }
            }
            return false;
        }

        #region Offload status

        /// <summary>
        /// Stopped by DisconnectWebSocket and by the retry menu item. The retry item also hands it
        /// to m_threadCheck.
        /// </summary>
        private ObdalinOffloadRunningThread m_WORunThread;
        public static void RunWaitKeepContext(Object parm)
        {
        }
        /// <summary>
        /// Thread that the retry menu item starts with m_WORunThread as its argument, when it is
        /// set.
        /// </summary>
        Thread m_threadCheck = null;

        public void ObdalinOffloadStatusStart(string _DEPLogin, string _DEPPwd, String _PasswordHash)
        {
            
        }

        public void ObdalinOffloadStatusStop()
        {
            
        }
        #endregion

        #endregion

        #endregion

        #endregion
    }

}
