/*
 * Declares the main COM-visible entry point and the Application enum. Most operations come in
 * pairs. One returns a Result holding typed collections and an error code. The other, suffixed
 * SDK, returns a ConnectResponseCOM and often takes a COM-shaped argument object. Setters for
 * application, logging, client id and secret stand beside the token, login and company calls. The
 * remaining members cover documents, pages, folders, tasks, conversations, flags and uploads.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /* windows COM interface used for ComVisible interop */
    [ComVisible(true)]
    [Guid("179CD3E5-C028-4677-964B-9FECFAE75D46")]
    public enum Application
    {
        ObdaLinClassic = 0,
        VirtualInvoice = 1,
        ObdaLinOnWeb = 2
    }

    [ComVisible(true)]
    [Guid("b3c3d3e9-a207-4902-92c7-c06ccb09b524")]
    public interface IPrivoMex
    {
        /// <summary>
        /// COM binds these members by slot in declaration order, so new members belong at the end
        /// of the interface; inserting or reordering them breaks compiled clients.
        /// </summary>
        string DebugTraceCsharpObj(object obj);
        void SetApplication(int app);
        void UseLog(bool activeLog);
        void SetClientId(string clientId);
        void SetClientSecret(string clientSecret);
        /// <summary>
        /// SetAccessTokenAndBaseUrl and SetAccessToken both take the token, its type and
        /// expires_in; only the first also sets the base URL.
        /// </summary>
        Result SetAccessTokenAndBaseUrl(string access_token, string token_type, int expires_in, string sBaseUrl);
        Result SetAccessToken(string access_token, string token_type, int expires_in);
        /// <summary>
        /// status defaults to the empty string, so callers may omit it.
        /// </summary>
        Result GetDocuments(string status = "");
        /// <summary>
        /// GetDocumentsSDK and FindFolderIdSDK carry no PreserveSig. COM therefore sees them with
        /// an HRESULT return and the ConnectResponseCOM as a retval parameter, unlike the marked
        /// SDK methods that follow.
        /// </summary>
        ConnectResponseCOM GetDocumentsSDK(ListDocumentQueryCOM searchParam);
        Result FindFolderId(string folderPath, bool forceCreate, int folderType);
        ConnectResponseCOM FindFolderIdSDK(string folderPath, bool forceCreate, int folderType);
        Result Login(string username, string password);
        /// <summary>
        /// PreserveSig exports LoginSDK with its signature as declared, so it returns
        /// ConnectResponseCOM directly rather than through an HRESULT and an out parameter. The
        /// same holds for each SDK method marked this way.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM LoginSDK(string user, string password);
        Result Logout();
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM LogoutSDK();
        Result ConnectToCompany(string IdCompany);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM ConnectToCompanySDK(string idCompany);
        Result DownloadFile(string file_uuid, string filepath);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM DownloadFileSDK(string file_uuid, string filepath);
        Result GetDocument(string DocId);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM GetDocumentSDK(string DocId);
        Result GetCompanyId(string folderName);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM GetCompanyIdSDK(string folderName);
        Result GetUserId();
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM GetProfileSDK();
        /// <summary>
        /// UpdateDocument takes an int id and every field as a separate string or string array.
        /// UpdateDocumentSDK instead takes a string id and all the fields in one SetDocumentCOM.
        /// </summary>
        Result UpdateDocument(int idDoc, string newName, string newStatus, string newDueDate, string newPaymentStatus, string newType, string newNotes, string[] newKeywords, string newFolder, string newAmount, string newVatNo, string newCompany_name);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM UpdateDocumentSDK(string id, SetDocumentCOM doc);
        Result UpdateDocumentBasic(string idDoc, string newStatus, string newDueDate, string newAmount, string newVatNo, string newCompany_name);
        /// <summary>
        /// The ByQueryString variants take all their inputs packed into one string instead of
        /// separate parameters.
        /// </summary>
        Result UpdateDocumentByQueryString(string queryString);
        Result UpdatePayslipFileByQueryString(string queryString);
        Result UpdateBankStatementFileByQueryString(string queryString);
        Result UpdateReportFileByQueryString(string queryString);
        Result DeleteDocument(string idDoc);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM DeleteDocumentSDK(string DocId);
        /// <summary>
        /// listChildren is a single string, so the children ids arrive packed in one value.
        /// </summary>
        Result CombineDocuments(string idDoc, string listChildren);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM CombineDocumentsSDK(string idDoc, string combineArray);
        /// <summary>
        /// CombineDocumentsByPage takes a PostPage, whose document_id, position, ocr and file
        /// describe the page being added. Its SDK counterpart is CreatePageSDK, which takes a
        /// SetPageCOM.
        /// </summary>
        Result CombineDocumentsByPage(string mainDocument_Id, PostPage PageToAdd);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM CreatePageSDK(SetPageCOM pageToAdd);
        Result DecombineDocuments(string idDoc);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM DecombineDocumentsSDK(string idDoc);
        Result DocumentIdExists(string DocId);
        Result DocumentNameExists(string name, string filePath);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM DocumentNameExistsSDK(string name, string filePath);
        Result FileNameExists(string name, string filePath);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM FileNameExistsSDK(string name, string filePath);
        Result FileCRCExists(string crc);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM FileCRCExistsSDK(string crc);
        Result GetFolders(bool onlyReport);
        /// <summary>
        /// GetFoldersSDK filters by type, group, name and parent_id, and takes cursor and limit as
        /// plain ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM GetFoldersSDK(int type, string group, string name, int parent_id, int cursor, int limit);
        Result UploadDashboard(string filepath);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM UploadDashboardSDK(string filePath);
        Result UploadInvoiceFile(string queryString);
        Result UpdateInvoiceOcr(string idDoc, string idPage, string newOcr);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM UpdateInvoiceOcrSDK(string idDoc, string idPage, string newOcr);
        /// <summary>
        /// The four Upload*File methods share one parameter list; only UploadReportFile adds
        /// notify.
        /// </summary>
        Result UploadDocumentFile(string filepath, string filename, string filenotes, string filedirectory, string[] filekeywords);
        Result UploadReportFile(string filepath, string filename, string filenotes, string filedirectory, string[] filekeywords, bool notify);
        Result UploadPayslipFile(string filepath, string filename, string filenotes, string filedirectory, string[] filekeywords);
        Result UploadBankStatementFile(string filepath, string filename, string filenotes, string filedirectory, string[] filekeywords);
        Result UploadDocumentFileByQueryString(string queryString);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM UploadDocumentWithQueryObject(QueryStringCOM query);
        Result UploadReportFileByQueryString(string queryString);
        Result UploadPayslipFileByQueryString(string queryString);
        Result UploadBankStatementFileByQueryString(string queryString);
        Result SoftDeleteInvoice(string idDoc);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM SoftDeleteInvoiceSDK(string idDoc);
        Result DeletePage(string idPage);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM DeletePageSDK(string idPage);
        Result GetNumberConversationsNotRead(string idDoc);
        Result CreateBankAccount(string name, string iban, string bic);
        Result UploadInvoiceWithoutFile(string queryString);
        Result CreateTasks(string sName, string sDescritpion, string dDate, string iassign, string iDocId);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM CreateTaskSDK(SetTaskCOM taskCom);
        /// <summary>
        /// Takes the same task inputs as CreateTasks, plus replyTo and a list of missing invoices
        /// as strings.
        /// </summary>
        Result CreateTasksMissingInvoices(string sName, string sDescritpion, string dDate, string iassign, string iDocId, bool replyTo, string[] missingInvoices);
        Result DeleteTask(string sId);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM DeleteTaskSDK(string id);
        Result GetTasksByQueryString(string queryString);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM SearchTasksSDK(SearchTaskOptionsCOM param);
        Result UpdateTaskByQueryString(string queryString);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM UpdateTaskSDK(string id, SetTaskCOM taskCom);
        Result GetFoldersWithType(int folderType);
        Result CreateConversations(string[] sRecipients, string sSubject, string sContent, string sDocument_id);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM CreateConversationSDK(CreateConversationCOM conversation);
        Result UpdConversation(int sId, string sContent);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM UpdateConversationSDK(string conversation_id, UpdateConversationCOM conversation);
        /// <summary>
        /// GetConversations filters only by onlyUnread, while GetConversationsSDK also takes
        /// sender, document and body strings.
        /// </summary>
        Result GetConversations(bool onlyUnread);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM GetConversationsSDK(string senderId, string documentId, string body, bool onlyUnread);
        Result GetCompany(string folderName);
        Result GetCompanyWithUsers(string folderName);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM GetCompanyWithUsersSDK(string folderName);
        Result GetNotificationCount();
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM GetNotificationCountSDK();
        Result GetFlags(bool onlyFinished);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM GetFlagsSDK(bool onlyFinished);
        Result GetConnectVersion();
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM GetConnectVersionSDK();
        /// <summary>
        /// UploadPage takes a local file path, the target document id, an int position and OCR
        /// text.
        /// </summary>
        Result UploadPage(string filepath, string DocId, int position, string ocr);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM UploadPageSDK(string filepath, string DocId, int position, string ocr);
        /// <summary>
        /// Read-only from COM: clients can get the Globals object but cannot replace it.
        /// </summary>
        Globals Globals { get; }
        /// <summary>
        /// COM has no overloading, so type-library export gives this second CreateConversations,
        /// which adds bnotify, a decorated name such as CreateConversations_2.
        /// </summary>
        Result CreateConversations(string[] sRecipients, string sSubject, string sContent, string sDocument_id, bool bnotify);
        Result UpdateDocumentNotes(int idDoc, string newNotes);
        void SetWithLogTime(bool value);
        void SetLogTimeDirectory(string value);
        /// <summary>
        /// CreateDocumentSDK takes the document fields in one SetDocumentCOM, plus notify and split
        /// flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM CreateDocumentSDK(SetDocumentCOM doc, bool notify, bool split);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ConnectResponseCOM GetCompaniesSDK(string folderName);
    }
}
