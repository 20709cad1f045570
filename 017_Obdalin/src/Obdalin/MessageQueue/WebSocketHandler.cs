/*
 * Connects a WebSocket4Net client either straight to a given address or, when a login or token is
 * supplied, after signing in to the DEP service, which returns a session token and the socket
 * address. Connect stores its arguments so RetryToConnect can replay them, and runs Open either
 * inline or on a background thread. When the socket opens, the session token is sent as a
 * Connection message. Each incoming message is then checked for its action, formatted by
 * MessageHelperUser32DLL, and posted to the host window or written to the console. The shared
 * AutoResetEvent is set on an established or refused connection, an error, a close, or an open in
 * socket-test mode, so a caller waiting on it wakes on any of these outcomes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using Obdalin.MessageQueue.Logging;
using WebSocket4Net;

namespace Obdalin.MessageQueue
{
    /// <summary>
    /// Web socket to the DEP: signs in through the DEP web service (ZALRINEXDataExchange), asks it
    /// for the socket address, sends the session token on the socket and hands the actions
    /// pushed by the DEP to the host window
    /// </summary>
    public class WebSocketHandler
    {
        /// <summary>
        /// Kept as given and handed, with the tooltip list below, to FormatReceivedMessage for
        /// every received message.
        /// </summary>
        private readonly List<string> m_lstApplicationMessages;
        private readonly List<string> m_lstApplicationToolTipMessages;
        private readonly MessageQueueHandler m_handler;
        /// <summary>
        /// May be null, in which case no outcome is signalled to a waiting caller.
        /// </summary>
        private readonly AutoResetEvent m_eventConnection;
        private readonly string m_ApplicationName;
        /// <summary>
        /// IntPtr.Zero means formatted messages are written to the console instead of being posted.
        /// </summary>
        private readonly IntPtr m_hwndDestinationApplication;
        private readonly IntPtr m_WindowsMessageID;

        private WebSocket m_socket;
        private string m_strDEPHost;
        /// <summary>
        /// May be replaced by the token the DEP returns, which is the one later sent on the socket.
        /// </summary>
        private string m_strSessionToken;
        /// <summary>
        /// Keeps the caller's token unchanged so RetryToConnect starts from the same inputs.
        /// </summary>
        private string m_strSessionTokenGiven;
        private string m_strLogin;
        private string m_strPassword;
        private bool m_bAsynchronous;

        /// <summary>
        /// DEP web service session used by the socket (and by the dashboard calls of the handler)
        /// </summary>
        public Obdalin.DataExchange.DepService ZALRINEXDataExchange { get; private set; }

        /// <summary>
        /// Thread of an asynchronous connection
        /// </summary>
        public Thread ThreadInProgress { get; private set; }

        public string LastError { get; private set; }

        public bool LockSendinMessageToSoftware { get; set; }

        /// <summary>
        /// Id put in a diagnostic request, to recognise its answer
        /// </summary>
        public string GUIDSentToCheck { get; set; }

        /// <summary>
        /// LockSendinMessageToSoftware starts from the handler's value, and later changes on either
        /// side are not mirrored.
        /// </summary>
        public WebSocketHandler(List<string> lstApplicationMessages, List<string> lstApplicationToolTipMessages, MessageQueueHandler handler, AutoResetEvent eventConnection, string strApplicationName, IntPtr hwndDestinationApplication, IntPtr windowsMessageID)
        {
            m_lstApplicationMessages = lstApplicationMessages;
            m_lstApplicationToolTipMessages = lstApplicationToolTipMessages;
            m_handler = handler;
            m_eventConnection = eventConnection;
            m_ApplicationName = strApplicationName;
            m_hwndDestinationApplication = hwndDestinationApplication;
            m_WindowsMessageID = windowsMessageID;
            LastError = "";
            if (handler != null)
            {
                LockSendinMessageToSoftware = handler.LockSendinMessageToSoftware;
            }
        }

        /// <summary>
        /// Without login nor token, strDEPHost is the address of the socket itself (test of the
        /// socket). Otherwise the DEP at strDEPHost is signed in to and gives the socket address.
        /// Asynchronous: the whole connection runs in ThreadInProgress and true is returned at once.
        /// </summary>
        public bool Connect(string strDEPHost, string strSessionToken, string strLogin, string strPassword, bool bAsynchronous)
        {
            // All arguments are stored first so RetryToConnect can repeat this call exactly.
            m_strDEPHost = strDEPHost;
            m_strSessionTokenGiven = strSessionToken;
            m_strSessionToken = strSessionToken;
            m_strLogin = strLogin;
            m_strPassword = strPassword;
            m_bAsynchronous = bAsynchronous;
            if (bAsynchronous)
            {
                // A background thread does not keep the process alive. The result of Open is
                // dropped here, so failures show only through LastError and the event.
                ThreadInProgress = new Thread(() => Open()) { IsBackground = true };
                ThreadInProgress.Start();
                return true;
            }
            return Open();
        }

        private bool Open()
        {
            try
            {
                LastError = "";
                string strSocketHost = m_strDEPHost;
                // A login or a token selects the DEP path. A token without a login is rejected,
                // because signing in needs the login.
                if (!String.IsNullOrEmpty(m_strLogin) || !String.IsNullOrEmpty(m_strSessionToken))
                {
                    if (String.IsNullOrEmpty(m_strLogin))
                    {
                        return SetError("No DEP login");
                    }
                    Obdalin.DataExchange.DepService dexchange = new Obdalin.DataExchange.DepService();
                    dexchange.SetEndPoint(m_strDEPHost);
                    dexchange.SetApplication(m_ApplicationName);
                    // The sign-in happens even when a token was given. Its token is used only when
                    // the caller gave none.
                    Obdalin.DataExchange.Result res = dexchange.GetTokenSession(m_strLogin, m_strPassword);
                    if (res == null || !res.IsSuccess || String.IsNullOrEmpty(res.TokenSession))
                    {
                        return SetError("No DEP token " + (res == null ? "" : res.ErrorMessage));
                    }
                    if (String.IsNullOrEmpty(m_strSessionToken))
                    {
                        m_strSessionToken = res.TokenSession;
                    }
                    // The socket address comes from the DEP's WebSocket record, not from
                    // strDEPHost.
                    ObdaLin.DEP.SDK.DotNet.Client.OM.WebSocket info = dexchange._DepFactory.Get<WebSocketDAO>().Get();
                    if (info == null || String.IsNullOrEmpty(info.host))
                    {
                        return SetError("No web socket address from the DEP");
                    }
                    strSocketHost = info.host;
                    // Assigned only after every check passes, so a failed attempt leaves any
                    // earlier session object in place.
                    ZALRINEXDataExchange = dexchange;
                }
                // Handlers are attached before Open, and true means only that no exception
                // occurred. The session is confirmed later in Socket_MessageReceived.
                m_socket = new WebSocket(strSocketHost);
                m_socket.Opened += Socket_Opened;
                m_socket.MessageReceived += Socket_MessageReceived;
                m_socket.Error += Socket_Error;
                m_socket.Closed += Socket_Closed;
                m_socket.Open();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(m_handler, ex);
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Always returns false, so callers can write return SetError(...).
        /// </summary>
        private bool SetError(string strError)
        {
            LastError = strError;
            if (m_handler != null)
            {
                m_handler.LastErrorMessage = strError;
            }
            return false;
        }

        private void Socket_Opened(object sender, EventArgs e)
        {
            // An empty token happens only in the no-login, no-token socket test, where a
            // successful open is the whole check.
            if (String.IsNullOrEmpty(m_strSessionToken))
            {
                // Socket test: being open is the answer
                if (m_eventConnection != null)
                {
                    m_eventConnection.Set();
                }
                return;
            }
            m_socket.Send(JsonConvert.SerializeObject(new ObdaLin.DEP.SDK.DotNet.Client.WebSocket.OM.Connection(m_strSessionToken)));
        }

        private void Socket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                string action = "";
                try
                {
                    // Text that does not parse as a JSON object leaves action empty, and the
                    // message still goes on to the handler below.
                    action = (string)JObject.Parse(e.Message)["action"] ?? "";
                }
                catch (JsonException)
                {
                }
                // The refusal is recorded before the event is set, so a waiting caller already
                // sees LastError filled.
                if (action == "socket.connection.refused")
                {
                    SetError("Connexion refused");
                }
                if ((action == "socket.connection.established" || action == "socket.connection.refused") && m_eventConnection != null)
                {
                    m_eventConnection.Set();
                }
                // Without a handler, only the connection signals above are processed.
                if (m_handler == null)
                {
                    return;
                }
                string strTrayIconInformations;
                // strTrayIconInformations carries text for the tray popup, and message is what
                // goes to the host application. Either may be empty.
                string message = MessageHelperUser32DLL.FormatReceivedMessage(e.Message, m_handler.Language, m_ApplicationName, m_lstApplicationMessages, m_lstApplicationToolTipMessages, this, m_handler, out strTrayIconInformations, GUIDSentToCheck);
                if (!String.IsNullOrEmpty(strTrayIconInformations))
                {
                    m_handler.PopMessage(strTrayIconInformations);
                }
                if (String.IsNullOrEmpty(message))
                {
                    return;
                }
                // When sending is locked or there is no target window, the message is written to
                // the console instead.
                if (!LockSendinMessageToSoftware && m_hwndDestinationApplication != IntPtr.Zero)
                {
                    MessageHelperUser32DLL.PostMessageToCopyDataStruct(m_hwndDestinationApplication, m_WindowsMessageID, message);
                }
                else
                {
                    Console.WriteLine(message);
                }
            }
            catch (Exception ex)
            {
                Log.Error(m_handler, ex);
            }
        }

        private void Socket_Error(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            // e.Exception may be null, in which case a fixed text is stored.
            LastError = e.Exception != null ? e.Exception.Message : "Web socket error";
            Log.Error(m_handler, e.Exception);
            if (m_eventConnection != null)
            {
                m_eventConnection.Set();
            }
        }

        private void Socket_Closed(object sender, EventArgs e)
        {
            if (m_eventConnection != null)
            {
                m_eventConnection.Set();
            }
        }

        /// <summary>
        /// Returns None before any Open and after Disconnect.
        /// </summary>
        public WebSocketState GetState()
        {
            return m_socket == null ? WebSocketState.None : m_socket.State;
        }

        /// <summary>
        /// Handlers are detached first so that closing does not set the event or overwrite
        /// LastError.
        /// </summary>
        public void Disconnect()
        {
            if (m_socket != null)
            {
                m_socket.Opened -= Socket_Opened;
                m_socket.MessageReceived -= Socket_MessageReceived;
                m_socket.Error -= Socket_Error;
                m_socket.Closed -= Socket_Closed;
                // Close is called only while the socket is open or still connecting.
                if (m_socket.State == WebSocketState.Open || m_socket.State == WebSocketState.Connecting)
                {
                    m_socket.Close();
                }
                m_socket = null;
            }
        }

        /// <summary>
        /// Connects again with the values of the last Connect
        /// </summary>
        public bool RetryToConnect()
        {
            // Passes the caller's original token, not one obtained from the DEP, so a retry signs
            // in again.
            return Connect(m_strDEPHost, m_strSessionTokenGiven, m_strLogin, m_strPassword, m_bAsynchronous);
        }

        /// <summary>
        /// The dashboard of the user, as stored in the user's DEP setting
        /// </summary>
        public string UserGetObdaLinDashBoard(string strLogin)
        {
            // ZALRINEXDataExchange is set only by a successful DEP connection in Open. Before one,
            // this call throws on the null reference.
            Obdalin.DataExchange.Result res = ZALRINEXDataExchange.GetUserId("", strLogin);
            if (res == null || !res.IsSuccess || String.IsNullOrEmpty(res.Id))
            {
                SetError("No User id found " + (res == null ? "" : res.ErrorMessage));
                return "";
            }
            // Reads the user's setting under the DataDashBoard key. A missing setting yields "".
            ObdaLin.DEP.SDK.DotNet.Client.OM.Setting setting = ZALRINEXDataExchange._DepFactory.Get<SettingsDAO>().Get(res.Id, null, ZALRINEXDataExchange.DataDashBoard);
            return setting == null ? "" : setting.value;
        }
    }
}
