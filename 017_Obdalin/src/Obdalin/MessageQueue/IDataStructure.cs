/*
 * Declares the COM-visible contracts of the message-queue component. IMessageQueueHandler covers
 * the client-facing operations: broker connection in plain, SSL and asynchronous forms, sending
 * and receiving messages, DEP transfers, auto-download and indexing subscriptions, web-socket
 * setup, tray icon and dashboard calls, and a set of read-only action-name strings. IDepData and
 * IDepFolder describe folder records, and CallBackFunction gives a string-message delegate shape.
 * Each interface pins its identity with a Guid and ComVisible, so COM clients bind by that ID
 * rather than by name. These declarations impose no call order; any sequencing lives in the
 * implementing classes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Obdalin.MessageQueue
{
    /// <summary>
    /// Delegate shape for a handler that receives a single string message.
    /// </summary>
    public delegate void CallBackFunction(string strMessage);

    /// <summary>
    /// The Guid is the interface ID COM clients compile against; changing it, or reordering or
    /// removing members, breaks clients already bound to the old layout.
    /// </summary>
    [Guid("6933b3a2-3e29-41e5-a6ce-da4987d3ed3f")]
    [ComVisible(true)]
    public interface IDepData
    {
        /// <summary>
        /// Both paths are plain read-write strings with no validation at this level; their names
        /// match the processing_path_processed and processing_path_originals members of the
        /// JSonClass inscription interfaces.
        /// </summary>
        string processing_path_processed { get; set; }
        string processing_path_originals { get; set; }
    };

    /// <summary>
    /// COM clients rely on member positions in this interface, so new members go after the existing
    /// ones rather than beside related overloads.
    /// </summary>
    [Guid("7e1e4f71-d7fe-4096-ae29-f02010c857ea")]
    [ComVisible(true)]
    public interface IMessageQueueHandler
    {
        //--- IMessageQueue
        //Retourne la dernière erreur levée au niveau du Manager sous forme de message
        String LastErrorMessage { get; }

        //Initialisation
        void Initialize(String _ApplicationName, String _Exchange, IntPtr _hwndDestinationApplication, int _WindowsMessageID);

        //Connexion/Déconnexion
        Boolean Connect(String _HostName, int _Port, String _UserName, String _PassWord);

        /// <summary>
        /// Takes the same host, port and credential parameters as Connect, followed by the SSL
        /// server name, the certificate path and an enable flag.
        /// </summary>
        Boolean ConnectSSL(String _HostName, int _Port, String _UserName, String _PassWord, String _SSLserverName, String _SSLcertificatePath, Boolean _SSLIsenabled);

        void Disconnect();

        //Envoi/Reception d'un message
        Boolean SendMessage(String _message, String _rootingkey, int _delay);

        String ReceiveMessage(String _Queue, Boolean bRemove);

        void SubscribeToMessage(String _Queue, Boolean bRemove);

        /// <summary>
        /// A string array crosses to COM clients as a SAFEARRAY of BSTR under default interop
        /// marshaling.
        /// </summary>
        String[] GetAvailablePlugin();

        string Encrypt(String plainText, String PasswordHash);

        /// <summary>
        /// Takes thirteen positional parameters, all strings except the two string arrays for batch
        /// option names and values, so a COM caller must keep this exact order.
        /// </summary>
        Boolean SendDocumentToDEP(String strOriginalDirectory, String strDEPHost, String strDEPLogin, String strDEPPwd, String strDEPFolderId, String strJournalId, String strJournalName, String strDEPAction, String strDEPCustomType, String strFile, String[] batchOptionName, String[] batchOptionValue, String strSocket);

        Boolean SendLastBatchToDEP();

        Boolean SubscribeAutoDownloadFromDEP(String strDEPHost, String strLogin, String strPwd, String strSocket, Boolean bActivate);

        /// <summary>
        /// Folders arrive as an array of the concrete DepFolder type, so clients create DepFolder
        /// instances to fill it.
        /// </summary>
        Boolean AddFolderToAutoDownloadFromDEP(String strDEPHost, String strLogin, String strPwd, String strSocket, DepFolder[] folders);

        Boolean DownloadBatchFromDEP(String strDEPHost, String strLogin, String strPwd, String strSocket, String idFolder, String strPathProcessed, String strPathOriginal);

        /// <summary>
        /// This overload takes a web-socket host, a string port and a session token on top of the
        /// DEP credentials; the later InitializeDEPSocket overloads drop all three.
        /// </summary>
        Boolean InitializeDEPSocket(String _Host, String _DEPHost, String _DEPLogin, String _DEPPassword, String _SessionToken, String _Port, IntPtr _hwndDestinationApplication, int _WindowsMessageID);

        //Test la connexion web socket
        Boolean TestSocket(String _Host, String _Port, IntPtr _hwndDestinationApplication, int _WindowsMessageID);

        Boolean InitTrayToolTip(String strExePathContainIcon);

        Boolean RemoveFoldersToAutoDownloadFromDEP(String strDEPHost, String strLogin, String strPwd, String strSocket, DepFolder[] folders);

        /// <summary>
        /// COM has no overloading, so type-library export gives this and the other repeated method
        /// names suffixed names such as _2, and COM clients call them by those names.
        /// </summary>
        Boolean SubscribeAutoDownloadFromDEP(String strDEPHost, String strLogin, String strPwd, String strSocket, Boolean bActivate, string strCustomType);

        Boolean DownloadBatchFromDEP(String strDEPHost, String strLogin, String strPwd, String strSocket, String idFolder, String strPathProcessed, String strPathOriginal, string strCustomType);

        /// <summary>
        /// Same parameters as the first Initialize except that the destination handle is a 32-bit
        /// Int32 instead of an IntPtr.
        /// </summary>
        void Initialize(String _ApplicationName, String _Exchange, Int32 _hwndDestinationApplication, int _WindowsMessageID);

        Boolean TestSocket(String _Host, String _Port, Int32 _hwndDestinationApplication, int _WindowsMessageID);

        void TestSendinMessageToApplication(String strMessage);

        void DisconnectWebSocket();

        Boolean InitTrayToolTip(String strExePathContainIcon, String strLanguage);

        //To set the interface language
        string Language { set; }

        /// <summary>
        /// TestSocket overload that also carries the DEP host, login and password; the next line is
        /// its IntPtr twin.
        /// </summary>
        Boolean TestSocket(String _Host, String _Port, Int32 _hwndDestinationApplication, int _WindowsMessageID, String _DEPHost, String _DEPLogin, String _DEPPassword);

        Boolean TestSocket(String _Host, String _Port, IntPtr _hwndDestinationApplication, int _WindowsMessageID, String _DEPHost, String _DEPLogin, String _DEPPassword);

        Boolean InitializeDEPSocket(String _DEPHost, String _DEPLogin, String _DEPPassword, IntPtr _hwndDestinationApplication, int _WindowsMessageID);

        Boolean InitializeDEPSocket(String _DEPHost, String _DEPLogin, String _DEPPassword, Int32 _hwndDestinationApplication, int _WindowsMessageID);

        /// <summary>
        /// Two forms of the same release call: the pointer arrives either as an IntPtr or as a
        /// 64-bit long.
        /// </summary>
        void FreeCopyDataStruct(IntPtr iPtrMessageToDelete);

        void FreeCopyDataStruct(long lMessageToDelete);

        //To send data inverse to dotnet (the TestSendinMessageToApplication function)
        Boolean LockSendinMessageToSoftware { get; set; }

        /// <summary>
        /// String and string are the same System.String type, so the mixed casing in this parameter
        /// list does not change the COM signature.
        /// </summary>
        Boolean DashboardRefreshFolder(String _DEPLogin, string _DEPPwd, string _DEPFolderId, string _DEPFolderName, string _DEPVatNumber, String _DashboardPath, String _DEPhost, String _PasswordHash);

        Boolean DashboardRefreshForUser(String _DEPLogin, string _DEPPassword, String _DashboardPath, String _DEPhost, String _PasswordHash);

        //Asynchronous process connection
        Boolean ConnectAsynchronous(String _HostName, int _Port, String _UserName, String _PassWord);

        /// <summary>
        /// Same parameter list as ConnectSSL.
        /// </summary>
        Boolean ConnectSSLAsynchronous(String _HostName, int _Port, String _UserName, String _PassWord, String _SSLserverName, String _SSLcertificatePath, Boolean _SSLIsenabled);

        Boolean InitializeDEPSocketAsynchronous(String _DEPHost, String _DEPLogin, String _DEPPassword, IntPtr _hwndDestinationApplication, int _WindowsMessageID);

        Boolean InitializeDEPSocketAsynchronous(String _DEPHost, String _DEPLogin, String _DEPPassword, Int32 _hwndDestinationApplication, int _WindowsMessageID);

        String GetDashBoardForUser(String _DEPLogin);

        /// <summary>
        /// JSonClass resolves to Obdalin.MessageQueue.JSonClass because this interface sits in
        /// Obdalin.MessageQueue; the parameter is the concrete JsonMessage type, not the
        /// IJsonMessage interface.
        /// </summary>
        Boolean SendInscription(JSonClass.JsonMessage _inscription);

        /// <summary>
        ///     Action de souscription au téléchargement
        /// </summary>
        string DownloadDocInjectionPlugin { get; }

        /// <summary>
        ///     Action d'inscription en dur sur le dossier
        /// </summary>
        string FolderInsertAction { get; }

        /// <summary>
        ///     Action de désinscription en dur
        /// </summary>
        string FolderRemoveAction { get; }

        /// <summary>
        ///     Nom du plugin de communication avec la DEP
        /// </summary>
        string CommunicationDEPPlugIn { get; }

        /// <summary>
        ///     Action d'affichage d'un résultat de recherche
        /// </summary>
        string FolderIndex { get; }

        /// <summary>
        ///     Action pour ajouter un document
        /// </summary>
        string DocumentIndex { get; }

        /// <summary>
        ///     Action pour supprimer un fichier après le téléchargment
        /// </summary>
        string FileDelete { get; }

        /// <summary>
        ///     Action pour demander l'indexage automatique d'un répertoire
        /// </summary>
        string IndexingFilesPlugin { get; }

        /// <summary>
        /// Has the same parameter list as RemoveFoldersToAutoDownloadFromDEP and differs only in
        /// name.
        /// </summary>
        Boolean RemoveFoldersFromIndexing(String strDEPHost, String strLogin, String strPwd, String strSocket, DepFolder[] folders);

        /// <summary>
        ///     Action pour supprimer le répertoire après le téléchargment
        /// </summary>
        string DirectoryDelete { get; }

        /// <summary>
        ///     Action pour supprimer un catalogue
        /// </summary>
        string IndexDeleteCatalog { get; }

        /// <summary>
        /// Start takes the DEP login, password and _PasswordHash, while Stop takes nothing, so a
        /// caller passes no state to stop.
        /// </summary>
        void ObdalinOffloadStatusStart(string _DEPLogin, string _DEPPwd, string _PasswordHash);
        void ObdalinOffloadStatusStop();
        /// <summary>
        /// The window message arrives as four 32-bit ints, so COM clients pass hWnd, msg, wparam
        /// and lparam without pointer-sized types.
        /// </summary>
        Boolean TrayIconProcessMessage(int hWnd, int msg, int wparam, int lparam);

        /// <summary>
        ///     Action pour unsubscribe from license
        /// </summary>
        string LicenseUnsubscribeAction { get; }

        string DashBoardComputeLicense { get; }

        /// <summary>
        ///     Action pour unsubscribe from user
        /// </summary>
        string UserUnsubscribeAction { get; }

        /// <summary>
        ///     Action to download batch
        /// </summary>
        string DonwloadBatchAction { get; }

        /// <summary>
        ///     Action de souscription au téléchargement
        /// </summary>
        string DownloadDocPlugIn { get; }
    };

    /// <summary>
    /// Folder record contract with id and name, plus a DepData payload that can be set through the
    /// data property or through SetDepdata.
    /// </summary>
    [Guid("6dda12fb-a32d-4c58-80dc-11b9366b758a")]
    [ComVisible(true)]
    public interface IDepFolder
    {
        string id { get; set; }
        string name { get; set; }

        void SetDepdata(DepData _data);

        DepData data { get; set; }
    };

}
