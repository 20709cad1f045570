using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Newtonsoft.Json.Linq;
using Obdalin.MessageQueue.Logging;

namespace Obdalin.MessageQueue
{
    /// <summary>
    /// Hands the messages to the host window (WM_COPYDATA through user32), turns the messages
    /// received from the broker or the DEP socket into the host's "[#ACTION#]:..,[#MESSAGE#]:.."
    /// form, and gives the texts of the tray icon
    /// </summary>
    public static class MessageHelperUser32DLL
    {
        private const int WM_COPYDATA = 0x004A;

        [StructLayout(LayoutKind.Sequential)]
        private struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Messages handed to the host, kept until the host frees them with FreeCopyDataStruct
        /// </summary>
        private static readonly List<IntPtr> m_lstCopyData = new List<IntPtr>();

        /// <summary>
        /// Number of requests sent per reply action, to know that a reply answers our request
        /// </summary>
        private static readonly Dictionary<string, int> m_dicSendedMessage = new Dictionary<string, int>();

        private static readonly Dictionary<string, string[]> m_dicToolTip = new Dictionary<string, string[]>
        {
            // key: EN, FR
            { "ERROR", new[] { "Error: {0}", "Erreur : {0}" } },
            { "CLOSED", new[] { "Connection closed", "Connexion fermée" } },
            { "CONNECTIONBLOCKED", new[] { "Connection blocked ({0})", "Connexion bloquée ({0})" } },
            { "CONNECTIONUNBLOCKED", new[] { "Connection unblocked ({0})", "Connexion débloquée ({0})" } },
            { "MENUITEMRETYCONNECTION", new[] { "Retry to connect", "Se reconnecter" } },
            { "TEST", new[] { "Test message: {0}", "Message de test : {0}" } },
            { "ESTABLISHED", new[] { "Connected to the DEP", "Connecté à la DEP" } },
            { "DASHBOARDCOMPUTED", new[] { "Dashboard updated", "Tableau de bord mis à jour" } },
            { "BATCHDOWNLOADED", new[] { "Documents downloaded", "Documents téléchargés" } },
            { "OFFLOADSTATUS", new[] { "Offload service status received", "Statut du service reçu" } },
        };

        public static string TranslateMessageForTrayIconToolTip(string strKey, string strLanguage)
        {
            string[] texts;
            if (!m_dicToolTip.TryGetValue(strKey, out texts))
            {
                return strKey;
            }
            return (strLanguage ?? "").ToUpper() == "FR" ? texts[1] : texts[0];
        }

        /// <summary>
        /// Sends the text to the host window as WM_COPYDATA, dwData holding the host's message id
        /// </summary>
        public static void PostMessageToCopyDataStruct(IntPtr hwnd, IntPtr windowsMessageID, string strMessage)
        {
            if (String.IsNullOrEmpty(strMessage))
            {
                return;
            }
            byte[] data = Encoding.UTF8.GetBytes(strMessage);
            COPYDATASTRUCT cds = new COPYDATASTRUCT { dwData = windowsMessageID, cbData = data.Length, lpData = Marshal.AllocHGlobal(data.Length) };
            Marshal.Copy(data, 0, cds.lpData, data.Length);
            IntPtr pCds = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(COPYDATASTRUCT)));
            Marshal.StructureToPtr(cds, pCds, false);
            lock (m_lstCopyData)
            {
                m_lstCopyData.Add(pCds);
            }
            SendMessage(hwnd, WM_COPYDATA, IntPtr.Zero, pCds);
        }

        /// <summary>
        /// Frees a message handed to the host (the lParam it received)
        /// </summary>
        public static void FreeCopyDataStruct(IntPtr iPtrMessageToDelete)
        {
            lock (m_lstCopyData)
            {
                if (!m_lstCopyData.Remove(iPtrMessageToDelete))
                {
                    return;
                }
            }
            COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(iPtrMessageToDelete, typeof(COPYDATASTRUCT));
            Marshal.FreeHGlobal(cds.lpData);
            Marshal.FreeHGlobal(iPtrMessageToDelete);
        }

        public static void IncrementSendedMessage(string strAction)
        {
            lock (m_dicSendedMessage)
            {
                int n;
                m_dicSendedMessage.TryGetValue(strAction, out n);
                m_dicSendedMessage[strAction] = n + 1;
            }
        }

        public static void ClearSendedMessage()
        {
            lock (m_dicSendedMessage)
            {
                m_dicSendedMessage.Clear();
            }
        }

        /// <summary>
        /// True when a request waits for this reply action; the reply takes it
        /// </summary>
        private static bool DecrementSendedMessage(string strAction)
        {
            lock (m_dicSendedMessage)
            {
                int n;
                if (!m_dicSendedMessage.TryGetValue(strAction, out n) || n <= 0)
                {
                    return false;
                }
                m_dicSendedMessage[strAction] = n - 1;
                return true;
            }
        }

        /// <summary>
        /// Turns a received message into the host's form. A null list lets every message type
        /// through; a message whose type is not in lstApplicationMessages gives "" (not for the
        /// host). strTrayIconInformations gets the popup text when the type is in
        /// lstApplicationToolTipMessages.
        /// </summary>
        public static string FormatReceivedMessage(string strMessage, string strLanguage, string strApplicationName, List<string> lstApplicationMessages, List<string> lstApplicationToolTipMessages, WebSocketHandler socket, MessageQueueHandler handler, out string strTrayIconInformations, string strGUIDSentToCheck)
        {
            strTrayIconInformations = "";
            string strAction = "MESSAGE";
            bool bAnswer = true;
            try
            {
                JObject json = JObject.Parse(strMessage);
                string action = (string)json["action"] ?? "";
                switch (action)
                {
                    case "socket.connection.established":
                        strAction = "ESTABLISHED";
                        break;
                    case "socket.connection.refused":
                    case "socket.connection.error":
                        strAction = "ERROR";
                        break;
                    case "multiservice.dashboard.computed":
                        strAction = "DASHBOARDCOMPUTED";
                        bAnswer = DecrementSendedMessage(action);
                        break;
                    case "download.folder.batches.processed":
                        strAction = "BATCHDOWNLOADED";
                        bAnswer = DecrementSendedMessage(action);
                        break;
                    case "tool.diagnostic.queue.link":
                        strAction = "OFFLOADSTATUS";
                        bAnswer = String.IsNullOrEmpty(strGUIDSentToCheck) || strMessage.Contains(strGUIDSentToCheck);
                        break;
                    default:
                        if (!String.IsNullOrEmpty(action))
                        {
                            strAction = action.ToUpper();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Not JSON: handed on as a plain message
                Log.Error(handler, ex);
            }
            if (bAnswer && (lstApplicationToolTipMessages == null || lstApplicationToolTipMessages.Contains(strAction)))
            {
                string strText = TranslateMessageForTrayIconToolTip(strAction, strLanguage);
                strTrayIconInformations = strText == strAction ? "" : String.Format(strText, strMessage);
            }
            if (lstApplicationMessages != null && !lstApplicationMessages.Contains(strAction))
            {
                return "";
            }
            return "[#ACTION#]:" + strAction + ",[#MESSAGE#]:" + strMessage;
        }
    }
}
