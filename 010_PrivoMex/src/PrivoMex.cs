/*
 * Acts as a COM-facing facade over the Connect SDK. SetClientId and SetClientSecret must come
 * before Login or SetAccessToken, because those calls build the Authentication, then the
 * Connection and CachedFolders shared by every later call. Each ...SDK method creates a new DAO on
 * that connection and wraps the DAO's result in a ConnectResponseCOM. When the DAO returns null or
 * false, the response wraps dao.Error instead; where noted, a null result with no error becomes a
 * specific ErrorType. ConnectToCompany sets the company on the service and in the folder cache,
 * and folder lookups fill that cache. The multipart upload path instead sends its own HTTP
 * requests, using the base URL, token and timeout kept in Globals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using Newtonsoft.Json;
using ObdaLin.Connect.SDK.Client;
using ObdaLin.Connect.SDK.Client.DAO;
using File = System.IO.File;
using OM = ObdaLin.Connect.SDK.Client.OM;

namespace PrivoMex
{
    /// <summary>
    /// The object the host creates (ProgId PrivoMex.PrivoMex). Each job has an older form returning a
    /// Result and a newer ...SDK form returning a ConnectResponseCOM; the older forms are built on the
    /// newer ones through Result.GetResultFromConnectResponseCOM, except the file uploads, which keep
    /// the older multipart form (Files/FormUpload) and document post (ConnectResponse).
    /// </summary>
    [ComVisible(true)]
    [Guid("592AB118-EB01-4C49-903A-8864578B21DB")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PrivoMex : IPrivoMex
    {
        private Application application = Application.ObdaLinClassic;
        /// <summary>
        /// clientId and clientSecret are read only when an Authentication is built, so changing
        /// them affects only the next Login or SetAccessToken.
        /// </summary>
        private string clientId;
        private string clientSecret;
        /// <summary>
        /// connection is null until a login, and every DAO below is built on it. Each login
        /// replaces it.
        /// </summary>
        private Connection connection;
        /// <summary>
        /// cachedFolders is recreated with each connection. Folder lookups and lists add to it,
        /// ConnectToCompanySDK sets its company, and LogoutSDK clears it.
        /// </summary>
        internal CachedFolders cachedFolders;
        /// <summary>
        /// Decides whether timing is wanted and which file it goes to; SyncLogTime copies that
        /// choice into Globals.
        /// </summary>
        private LogFile logFile = new LogFile();

        /// <summary>
        /// The upload path's Files and CreateRequest read their URL, token and timeout from here,
        /// so Login or SetAccessToken must have stored a token first.
        /// </summary>
        public Globals Globals { get; private set; } = new Globals();

        #region session and setup
        public string DebugTraceCsharpObj(object obj)
        {
            return Debug.TraceObj(obj);
        }

        public void SetApplication(int app)
        {
            // The host passes the enum's number. Casting an int to an enum stores the value
            // whether or not it has a name.
            application = (Application)app;
        }

        public void UseLog(bool activeLog)
        {
            // Switches the general log in Globals. This is separate from the timing log handled by
            // SetWithLogTime.
            Globals.SetWithLog(activeLog);
        }

        public void SetClientId(string clientId)
        {
            this.clientId = clientId;
        }

        public void SetClientSecret(string clientSecret)
        {
            this.clientSecret = clientSecret;
        }

        public void SetWithLogTime(bool value)
        {
            logFile.SetUseLog(value);
            // Both timing setters resync, because timing is on only when LogFile allows it and has
            // also found a file name.
            SyncLogTime();
        }

        public void SetLogTimeDirectory(string value)
        {
            logFile.SetLogTimeDirectory(value);
            SyncLogTime();
        }

        /// <summary>
        /// LogFile finds the timing file (setting WithLog/LogTimeFolder beside the assembly or the folder
        /// set here); Globals writes the steps into it.
        /// </summary>
        private void SyncLogTime()
        {
            // For example, useLog true with an empty file name turns timing off in Globals.
            Globals.SetWithLogTime(logFile.useLog && !string.IsNullOrEmpty(logFile.logFile));
            // The file name is written only while timing is on; turning timing off leaves the
            // previous name in Globals.
            if (Globals.bWithLogTime) Globals.logTimeFileName = Path.Combine(logFile.logPath, logFile.logFile);
        }

        public Result SetAccessTokenAndBaseUrl(string access_token, string token_type, int expires_in, string sBaseUrl)
        {
            // The base URL is stored before SetAccessToken, so its GetBaseUrlForSDK call already
            // sees the new value.
            Globals.SetBaseUrl(sBaseUrl);
            return SetAccessToken(access_token, token_type, expires_in);
        }

        public Result SetAccessToken(string access_token, string token_type, int expires_in)
        {
            // The expiry is local time now plus expires_in seconds; 3600 means one hour after this
            // call. No Refresh is called here, unlike LoginSDK.
            Authentication auth = new Authentication(Globals.GetBaseUrlForSDK(), clientId, clientSecret).SetAccessToken(access_token, DateTime.Now.AddSeconds(expires_in));
            StartSession(auth);
            // Globals also keeps the token, because CreateRequest builds the upload path's
            // Authorization header from it.
            Globals.setToken(new AuthToken { access_token = access_token, token_type = token_type, expires_in = expires_in });
            // This form reports success whenever the calls above return, with the token as Id.
            return new Result { IsSuccess = true, Id = access_token };
        }

        public Result Login(string username, string password)
        {
            return Result.GetResultFromConnectResponseCOM(LoginSDK(username, password));
        }

        public ConnectResponseCOM LoginSDK(string user, string password)
        {
            // the login start also chooses the phrase of the older calls' timing log
            Globals.WriteLogTime(nameof(Login), LogTimeConst.Start);
            // The user and password join the client id and secret already set, so those setters
            // must have run before this call.
            Authentication auth = new Authentication(Globals.GetBaseUrlForSDK(), clientId, clientSecret, user, password);
            // The session objects are replaced before the check below, so a failed login still
            // leaves the new connection and an empty cache in place.
            StartSession(auth);
            // Refresh is what contacts the service. When it fails, the caller gets 401 with the
            // bad-login message, and the timing log records an error end.
            if (!connection.Refresh())
            {
                Globals.WriteLogTime(nameof(Login), LogTimeConst.EndError);
                return new ConnectResponseCOM(false, (int)HttpStatusCode.Unauthorized, Tools.GetErrorMessage(ErrorType.BadLoginPassword), null);
            }
            AuthResponseCOM authCom = new AuthResponseCOM(auth);
            // Storing the token in Globals lets the upload path authenticate with it after an SDK
            // login.
            Globals.setToken(authCom.GetAuthTokenObj());
            Globals.WriteLogTime(nameof(Login), LogTimeConst.End);
            return new ConnectResponseCOM(authCom);
        }

        private void StartSession(Authentication auth)
        {
            connection = new Connection(auth);
            // The cache is tied to the new connection, so folders cached under a previous session
            // are dropped with it.
            cachedFolders = new CachedFolders(connection);
        }

        public Result Logout()
        {
            return Result.GetResultFromConnectResponseCOM(LogoutSDK());
        }

        public ConnectResponseCOM LogoutSDK()
        {
            // Both a missing session and a failed Close report an expired token. The cache is
            // cleared only after a Close that succeeded.
            if (connection == null || !connection.Close())
                return new ConnectResponseCOM(ErrorType.TokenExpired);
            cachedFolders.Clear();
            return Success();
        }

        public Result ConnectToCompany(string IdCompany)
        {
            Result result = Result.GetResultFromConnectResponseCOM(ConnectToCompanySDK(IdCompany));
            // On success the Result form returns the requested company id as Id.
            if (result.IsSuccess) result.Id = IdCompany;
            return result;
        }

        public ConnectResponseCOM ConnectToCompanySDK(string idCompany)
        {
            // A non-numeric id fails with InvalidParameters before any request is sent.
            if (!int.TryParse(idCompany, out int id)) return new ConnectResponseCOM(ErrorType.InvalidParameters);
            CompanyDAO dao = new CompanyDAO(connection);
            if (!dao.Set(id)) return new ConnectResponseCOM(dao.Error);
            // The cache's company changes only after the service accepted the company. On failure
            // the previous company stays.
            cachedFolders.SetCompagny(id);
            return Success();
        }

        public Result GetUserId()
        {
            return Result.GetResultFromConnectResponseCOM(GetProfileSDK());
        }

        public ConnectResponseCOM GetProfileSDK()
        {
            ProfileDAO dao = new ProfileDAO(connection);
            OM.Profile profile = dao.Get();
            // A null profile means the DAO failed, so its Error is returned.
            return profile == null ? new ConnectResponseCOM(dao.Error) : new ConnectResponseCOM(new ProfileCOM(profile));
        }

        public Result GetConnectVersion()
        {
            return Result.GetResultFromConnectResponseCOM(GetConnectVersionSDK());
        }

        public ConnectResponseCOM GetConnectVersionSDK()
        {
            HelperDAO dao = new HelperDAO(connection);
            OM.Version version = dao.GetVersion();
            return version == null ? new ConnectResponseCOM(dao.Error) : new ConnectResponseCOM(new VersionCOM(version));
        }
        #endregion

        #region companies
        public Result GetCompanyId(string folderName)
        {
            return Result.GetResultFromConnectResponseCOM(GetCompanyIdSDK(folderName));
        }

        public ConnectResponseCOM GetCompanyIdSDK(string folderName)
        {
            CompanyDAO dao = new CompanyDAO(connection);
            OM.Company company = dao.Get(folderName);
            if (company == null)
                return dao.Error == null ? new ConnectResponseCOM(ErrorType.CompanyDoesntExists) : new ConnectResponseCOM(dao.Error);
            return new ConnectResponseCOM(new CompanyCOM(company));
        }

        public Result GetCompany(string folderName)
        {
            // GetCompany returns exactly what GetCompanyId returns.
            return Result.GetResultFromConnectResponseCOM(GetCompanyIdSDK(folderName));
        }

        public Result GetCompanyWithUsers(string folderName)
        {
            return Result.GetResultFromConnectResponseCOM(GetCompanyWithUsersSDK(folderName));
        }

        public ConnectResponseCOM GetCompanyWithUsersSDK(string folderName)
        {
            // Gives the same answer as GetCompanyIdSDK; no separate user list is fetched.
            return GetCompanyIdSDK(folderName);
        }

        public ConnectResponseCOM GetCompaniesSDK(string folderName)
        {
            CompanyDAO dao = new CompanyDAO(connection);
            // A null filter becomes an empty string before the list call.
            List<OM.Company> companies = dao.List(folderName ?? "");
            if (companies == null) return new ConnectResponseCOM(dao.Error);
            return new ConnectResponseCOM(companies.Select(x => new CompanyCOM(x)).ToArray());
        }

        public Result CreateBankAccount(string name, string iban, string bic)
        {
            BankAccountDAO dao = new BankAccountDAO(connection);
            // The DAO takes iban, bic, name in that order, unlike this method's parameters.
            OM.BankAccount account = dao.Create(iban, bic, name);
            // This job has no SDK form. A failure gives CreationBankAccount rather than the DAO's
            // error.
            if (account == null) return Tools.SetError(ErrorType.CreationBankAccount);
            return Result.GetResultFromConnectResponseCOM(new ConnectResponseCOM(new BankAccountCOM(account)));
        }
        #endregion

        #region documents
        public Result GetDocuments(string status = "")
        {
            ListDocumentQueryCOM query = new ListDocumentQueryCOM();
            if (!string.IsNullOrEmpty(status))
            {
                // An empty status lists every status. Text that isn't a number, such as "open",
                // fails with BadUpdateFormatStatus before any request.
                if (!int.TryParse(status, out int iStatus)) return Tools.SetError(ErrorType.BadUpdateFormatStatus);
                query.status = iStatus;
            }
            return Result.GetResultFromConnectResponseCOM(GetDocumentsSDK(query));
        }

        public ConnectResponseCOM GetDocumentsSDK(ListDocumentQueryCOM searchParam)
        {
            DocumentDAO dao = new DocumentDAO(connection);
            DocumentDAO.ListDocumentQuery query = searchParam.GetOmObj();
            // minimal chooses ListLight. The ?. operator keeps null when the DAO fails, and null
            // selects the error response below.
            DocumentCOM[] documents = searchParam.minimal
                ? dao.ListLight(query)?.Select(x => new DocumentCOM(x)).ToArray()
                : dao.List(query)?.Select(x => new DocumentCOM(x)).ToArray();
            return documents == null ? new ConnectResponseCOM(dao.Error) : new ConnectResponseCOM(documents);
        }

        public Result GetDocument(string DocId)
        {
            return Result.GetResultFromConnectResponseCOM(GetDocumentSDK(DocId));
        }

        public ConnectResponseCOM GetDocumentSDK(string DocId)
        {
            // A non-numeric id is reported as DocumentIdDoesntExists, as in DeleteDocumentSDK,
            // DecombineDocumentsSDK and UploadPageSDK.
            if (!int.TryParse(DocId, out int id)) return new ConnectResponseCOM(ErrorType.DocumentIdDoesntExists);
            return GetDocumentSDK(id);
        }

        /// <summary>
        /// This int overload is also used after a combine or an OCR update, to return the
        /// document's current state.
        /// </summary>
        internal ConnectResponseCOM GetDocumentSDK(int id)
        {
            DocumentDAO dao = new DocumentDAO(connection);
            OM.Document document = dao.Get(id);
            return document == null ? new ConnectResponseCOM(dao.Error) : new ConnectResponseCOM(new DocumentCOM(document));
        }

        public Result DocumentIdExists(string DocId)
        {
            Result result = GetDocument(DocId);
            // Any failure, including a session or network error, is reported as
            // DocumentIdDoesntExists.
            return result.IsSuccess ? result : Tools.SetError(ErrorType.DocumentIdDoesntExists);
        }

        public ConnectResponseCOM CreateDocumentSDK(SetDocumentCOM doc, bool notify, bool split)
        {
            // Validation runs before any request. Its failure comes back as status 400, with the
            // validation log as the message.
            if (!ValidateDocument.Create(this, doc, out string errorLog))
                return new ConnectResponseCOM(false, (int)HttpStatusCode.BadRequest, errorLog, null);
            DocumentDAO dao = new DocumentDAO(connection);
            OM.Document document = dao.Create(doc.GetOmObj(), notify, split);
            return document == null ? new ConnectResponseCOM(dao.Error) : new ConnectResponseCOM(new DocumentCOM(document));
        }

        public ConnectResponseCOM UpdateDocumentSDK(string id, SetDocumentCOM doc)
        {
            int.TryParse(id, out int idDoc);
            if (!ValidateDocument.Update(this, doc, idDoc, out string errorLog))
                return new ConnectResponseCOM(false, (int)HttpStatusCode.BadRequest, errorLog, null);
            DocumentDAO dao = new DocumentDAO(connection);
            OM.Document document = dao.Update(idDoc, doc.GetOmObj());
            return document == null ? new ConnectResponseCOM(dao.Error) : new ConnectResponseCOM(new DocumentCOM(document));
        }

        public Result UpdateDocument(int idDoc, string newName, string newStatus, string newDueDate, string newPaymentStatus, string newType, string newNotes, string[] newKeywords, string newFolder, string newAmount, string newVatNo, string newCompany_name)
        {
            SetDocumentCOM doc = new SetDocumentCOM();
            // Empty arguments leave their fields unset, so the update sends only what was given.
            if (!string.IsNullOrEmpty(newName)) doc.name = newName;
            if (!string.IsNullOrEmpty(newNotes)) doc.notes = newNotes;
            if (newKeywords != null && newKeywords.Length > 0) doc.keywords = newKeywords;
            if (!string.IsNullOrEmpty(newPaymentStatus))
            {
                // Each numeric text is checked in order; the first one that doesn't parse returns
                // its own error before any request.
                if (!int.TryParse(newPaymentStatus, out int paymentStatus)) return Tools.SetError(ErrorType.BadUpdateFormatPayment);
                doc.GetInvoiceToAdd().payment_status = paymentStatus;
            }
            if (!string.IsNullOrEmpty(newType))
            {
                if (!int.TryParse(newType, out int type)) return Tools.SetError(ErrorType.BadUpdateFormatType);
                doc.type = type;
            }
            if (!string.IsNullOrEmpty(newFolder))
            {
                if (!int.TryParse(newFolder, out int folder)) return Tools.SetError(ErrorType.BadUpdateFormatFolderId);
                doc.folder_id = folder;
            }
            // The id goes on as text and is parsed again in UpdateDocumentSDK.
            return UpdateDocumentBasic(doc, idDoc.ToString(), newStatus, newDueDate, newAmount, newVatNo, newCompany_name);
        }

        public Result UpdateDocumentBasic(string idDoc, string newStatus, string newDueDate, string newAmount, string newVatNo, string newCompany_name)
        {
            return UpdateDocumentBasic(new SetDocumentCOM(), idDoc, newStatus, newDueDate, newAmount, newVatNo, newCompany_name);
        }

        private Result UpdateDocumentBasic(SetDocumentCOM doc, string idDoc, string newStatus, string newDueDate, string newAmount, string newVatNo, string newCompany_name)
        {
            if (!string.IsNullOrEmpty(newStatus))
            {
                if (!int.TryParse(newStatus, out int status)) return Tools.SetError(ErrorType.BadUpdateFormatStatus);
                doc.status = status;
            }
            if (!string.IsNullOrEmpty(newAmount))
            {
                // The amount must be a whole number: "1250" passes, while "12.50" fails with
                // BadUpdateFormatAmount.
                if (!int.TryParse(newAmount, out int amount)) return Tools.SetError(ErrorType.BadUpdateFormatAmount);
                doc.GetInvoiceToAdd().amount = amount;
            }
            // Due date, VAT number and company name go into the invoice part as given, without any
            // format check.
            if (!string.IsNullOrEmpty(newDueDate)) doc.GetInvoiceToAdd().due_date = newDueDate;
            if (!string.IsNullOrEmpty(newVatNo)) doc.GetInvoiceToAdd().AddVat(newVatNo);
            if (!string.IsNullOrEmpty(newCompany_name)) doc.GetInvoiceToAdd().third_name = newCompany_name;
            return Result.GetResultFromConnectResponseCOM(UpdateDocumentSDK(idDoc, doc));
        }

        public Result UpdateDocumentNotes(int idDoc, string newNotes)
        {
            SetDocumentCOM doc = new SetDocumentCOM();
            doc.notes = newNotes;
            return Result.GetResultFromConnectResponseCOM(UpdateDocumentSDK(idDoc.ToString(), doc));
        }

        public Result UpdateDocumentByQueryString(string queryString)
        {
            QueryStringCOM query = new QueryStringCOM();
            // The query string is loaded the same way as in UploadInvoiceWithoutFile. A failed
            // load gives InvalidParameters.
            if (!query.LoadQueryString(queryString, false)) return Tools.SetError(ErrorType.InvalidParameters);
            return Result.GetResultFromConnectResponseCOM(UpdateDocumentSDK(query.idDoc.ToString(), query.document));
        }

        public Result UpdatePayslipFileByQueryString(string queryString)
        {
            // The payslip, bank statement and report variants all run the generic update; none of
            // them sets a type itself.
            return UpdateDocumentByQueryString(queryString);
        }

        public Result UpdateBankStatementFileByQueryString(string queryString)
        {
            return UpdateDocumentByQueryString(queryString);
        }

        public Result UpdateReportFileByQueryString(string queryString)
        {
            return UpdateDocumentByQueryString(queryString);
        }

        public Result DeleteDocument(string idDoc)
        {
            return Result.GetResultFromConnectResponseCOM(DeleteDocumentSDK(idDoc));
        }

        /// <summary>
        /// The service moves a deleted document to the trash first.
        /// </summary>
        public ConnectResponseCOM DeleteDocumentSDK(string DocId)
        {
            if (!int.TryParse(DocId, out int id)) return new ConnectResponseCOM(ErrorType.DocumentIdDoesntExists);
            DocumentDAO dao = new DocumentDAO(connection);
            // Deletion answers success with no data, or the DAO's error.
            return dao.Delete(id) ? Success() : new ConnectResponseCOM(dao.Error);
        }

        public Result SoftDeleteInvoice(string idDoc)
        {
            // The soft-delete forms run the same delete as DeleteDocument.
            return DeleteDocument(idDoc);
        }

        public ConnectResponseCOM SoftDeleteInvoiceSDK(string idDoc)
        {
            return DeleteDocumentSDK(idDoc);
        }

        public Result CombineDocuments(string idDoc, string listChildren)
        {
            return Result.GetResultFromConnectResponseCOM(CombineDocumentsSDK(idDoc, listChildren));
        }

        /// <summary>
        /// combineArray lists the ids to join on idDoc, e.g. "12,13" or "[12,13]".
        /// </summary>
        public ConnectResponseCOM CombineDocumentsSDK(string idDoc, string combineArray)
        {
            int[] children;
            try
            {
                // For "[12, 13]", Trim leaves "12, 13", Split gives "12" and " 13", and each trims
                // to a number, giving {12, 13}. Quoted ids like "\"12\";\"13\"" work too. Any text
                // that isn't a number raises FormatException.
                children = (combineArray ?? "").Trim('[', ']', ' ').Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => Convert.ToInt32(x.Trim(' ', '"'))).ToArray();
            }
            catch (FormatException) { return new ConnectResponseCOM(ErrorType.InvalidParameters); }
            // An empty list such as "[]" parses without error but is refused here, along with a
            // non-numeric main id.
            if (!int.TryParse(idDoc, out int id) || children.Length == 0) return new ConnectResponseCOM(ErrorType.InvalidParameters);
            DocumentDAO dao = new DocumentDAO(connection);
            // After a successful combine, the main document is fetched again so the answer shows
            // its merged state.
            return dao.Combine(id, children) ? GetDocumentSDK(id) : new ConnectResponseCOM(dao.Error);
        }

        public Result DecombineDocuments(string idDoc)
        {
            return Result.GetResultFromConnectResponseCOM(DecombineDocumentsSDK(idDoc));
        }

        public ConnectResponseCOM DecombineDocumentsSDK(string idDoc)
        {
            if (!int.TryParse(idDoc, out int id)) return new ConnectResponseCOM(ErrorType.DocumentIdDoesntExists);
            DocumentDAO dao = new DocumentDAO(connection);
            Dictionary<string, int> infos = dao.Decombine(id);
            if (infos == null) return new ConnectResponseCOM(dao.Error);
            // Each entry pairs a page id (the dictionary key) with the id of the document that
            // page now belongs to.
            return new ConnectResponseCOM(infos.Select(x => new DecombineInfoCOM { page_id = x.Key, document_id = x.Value }).ToArray());
        }

        public Result DocumentNameExists(string name, string filePath)
        {
            return Result.GetResultFromConnectResponseCOM(DocumentNameExistsSDK(name, filePath));
        }

        /// <summary>
        /// Without a name, the name of the file is looked for.
        /// </summary>
        public ConnectResponseCOM DocumentNameExistsSDK(string name, string filePath)
        {
            ListDocumentQueryCOM query = new ListDocumentQueryCOM();
            // Without a name, for example "scans\\inv.pdf" is searched as "inv".
            query.name = string.IsNullOrEmpty(name) ? Path.GetFileNameWithoutExtension(filePath) : name;
            return ExistsAnswer(GetDocumentsSDK(query));
        }

        public Result FileNameExists(string name, string filePath)
        {
            return Result.GetResultFromConnectResponseCOM(FileNameExistsSDK(name, filePath));
        }

        public ConnectResponseCOM FileNameExistsSDK(string name, string filePath)
        {
            ListDocumentQueryCOM query = new ListDocumentQueryCOM();
            // Unlike DocumentNameExistsSDK, the extension is kept, so "scans\\inv.pdf" is searched
            // as "inv.pdf".
            query.filename = string.IsNullOrEmpty(name) ? Path.GetFileName(filePath) : name;
            return ExistsAnswer(GetDocumentsSDK(query));
        }

        /// <summary>
        /// A search that finds nothing answers "document doesn't exist".
        /// </summary>
        private ConnectResponseCOM ExistsAnswer(ConnectResponseCOM response)
        {
            // Only a successful search with zero documents becomes DocumentDoesntExists. A failed
            // search passes its own error through, and a match returns the list.
            if (response.IsSuccess && response.GetTypeObject<DocumentCOM[]>().Length == 0)
                return new ConnectResponseCOM(ErrorType.DocumentDoesntExists);
            return response;
        }

        public Result FileCRCExists(string crc)
        {
            ConnectResponseCOM response = FileCRCExistsSDK(crc);
            Result result = Result.GetResultFromConnectResponseCOM(response);
            // When a file with that CRC exists, its file_uuid becomes the Result Id.
            if (response.IsSuccess) result.Id = response.GetTypeObject<FileInfoCOM>().file_uuid;
            return result;
        }

        public ConnectResponseCOM FileCRCExistsSDK(string crc)
        {
            FileDAO dao = new FileDAO(connection);
            OM.FileInfo info = dao.Exist(crc);
            if (info == null)
                return dao.Error == null ? new ConnectResponseCOM(ErrorType.FileDoesntExists) : new ConnectResponseCOM(dao.Error);
            return new ConnectResponseCOM(new FileInfoCOM(info));
        }
        #endregion

        #region pages
        public Result CombineDocumentsByPage(string mainDocument_Id, PostPage PageToAdd)
        {
            SetPageCOM page = new SetPageCOM();
            // An empty main id falls back to the page's own document_id.
            page.document_id = string.IsNullOrEmpty(mainDocument_Id) ? PageToAdd.document_id : Convert.ToInt32(mainDocument_Id);
            // Position, OCR and file are set only when PageToAdd carries them.
            if (PageToAdd.position.HasValue) page.position = PageToAdd.position.Value;
            if (PageToAdd.ocr != null) page.ocr = PageToAdd.ocr;
            if (PageToAdd.file != null) page.GetSetFileComToAdd().uuid = PageToAdd.file.uuid;
            return Result.GetResultFromConnectResponseCOM(CreatePageSDK(page));
        }

        public ConnectResponseCOM CreatePageSDK(SetPageCOM pageToAdd)
        {
            PageDAO dao = new PageDAO(connection);
            List<OM.Page> pages = dao.Create(pageToAdd.GetOmObj());
            return pages == null ? new ConnectResponseCOM(dao.Error) : new ConnectResponseCOM(pages.Select(x => new PageCOM(x)).ToArray());
        }

        public Result UploadPage(string filepath, string DocId, int position, string ocr)
        {
            return Result.GetResultFromConnectResponseCOM(UploadPageSDK(filepath, DocId, position, ocr));
        }

        public ConnectResponseCOM UploadPageSDK(string filepath, string DocId, int position, string ocr)
        {
            if (!int.TryParse(DocId, out int id)) return new ConnectResponseCOM(ErrorType.DocumentIdDoesntExists);
            ConnectResponseCOM upload = UploadFileSDK(filepath);
            // The file is uploaded first. If that fails, its error is returned and no page is
            // created.
            if (!upload.IsSuccess) return upload;
            SetPageCOM page = new SetPageCOM();
            page.document_id = id;
            page.position = position;
            if (!string.IsNullOrEmpty(ocr)) page.ocr = ocr;
            // The new page refers to the uploaded file by the uuid the upload returned.
            page.GetSetFileComToAdd().uuid = upload.GetUploadResult().file_uuid;
            return CreatePageSDK(page);
        }

        public Result UpdateInvoiceOcr(string idDoc, string idPage, string newOcr)
        {
            return Result.GetResultFromConnectResponseCOM(UpdateInvoiceOcrSDK(idDoc, idPage, newOcr));
        }

        public ConnectResponseCOM UpdateInvoiceOcrSDK(string idDoc, string idPage, string newOcr)
        {
            // Only idPage is checked here. idDoc is used afterwards, to return the document's
            // updated state.
            if (!int.TryParse(idPage, out int pageId)) return new ConnectResponseCOM(ErrorType.PageIdDoesntExists);
            PageDAO dao = new PageDAO(connection);
            return dao.Update(new OM.PageDoc { id = pageId, ocr = newOcr }) ? GetDocumentSDK(idDoc) : new ConnectResponseCOM(dao.Error);
        }

        public Result DeletePage(string idPage)
        {
            return Result.GetResultFromConnectResponseCOM(DeletePageSDK(idPage));
        }

        public ConnectResponseCOM DeletePageSDK(string idPage)
        {
            if (!int.TryParse(idPage, out int id)) return new ConnectResponseCOM(ErrorType.PageIdDoesntExists);
            PageDAO dao = new PageDAO(connection);
            return dao.Delete(id) ? Success() : new ConnectResponseCOM(dao.Error);
        }
        #endregion

        #region files
        public Result DownloadFile(string file_uuid, string filepath)
        {
            Result result = Result.GetResultFromConnectResponseCOM(DownloadFileSDK(file_uuid, filepath));
            // On success the Result Id is the local path that was written.
            if (result.IsSuccess) result.Id = filepath;
            return result;
        }

        public ConnectResponseCOM DownloadFileSDK(string file_uuid, string filepath)
        {
            FileDAO dao = new FileDAO(connection);
            OM.FileData file = dao.Download(file_uuid);
            if (file == null) return new ConnectResponseCOM(dao.Error);
            // File.WriteAllBytes replaces any existing file at filepath. Its I/O exceptions are
            // not turned into a ConnectResponseCOM.
            File.WriteAllBytes(filepath, file.data);
            return Success();
        }

        private ConnectResponseCOM UploadFileSDK(string filePath)
        {
            OM.FileData fileData = Tools.GetFileData(filePath);
            // A null from GetFileData is reported as FileDoesntExists; nothing is sent.
            if (fileData == null) return new ConnectResponseCOM(ErrorType.FileDoesntExists);
            // The uploaded name is the file name with its extension, for example "inv.pdf".
            fileData.name = Path.GetFileName(filePath);
            FileDAO dao = new FileDAO(connection);
            OM.UploadResult upload = dao.Upload(fileData);
            return upload == null ? new ConnectResponseCOM(dao.Error) : new ConnectResponseCOM(new UploadResultCOM(upload));
        }

        public Result UploadDashboard(string filepath)
        {
            return Result.GetResultFromConnectResponseCOM(UploadDashboardSDK(filepath));
        }

        public ConnectResponseCOM UploadDashboardSDK(string filePath)
        {
            OM.FileData fileData = Tools.GetFileData(filePath);
            if (fileData == null) return new ConnectResponseCOM(ErrorType.FileDoesntExists);
            fileData.name = Path.GetFileName(filePath);
            DashboardDAO dao = new DashboardDAO(connection);
            // The dashboard upload answers success with no data, or the DAO's error.
            return dao.Create(fileData) ? Success() : new ConnectResponseCOM(dao.Error);
        }

        public ConnectResponseCOM UploadDocumentWithQueryObject(QueryStringCOM query)
        {
            SetDocumentCOM doc = query.document;
            if (!string.IsNullOrEmpty(query.filePath))
            {
                ConnectResponseCOM upload = UploadFileSDK(query.filePath);
                if (!upload.IsSuccess) return upload;
                // The document points at the file just uploaded. Its name defaults first to the
                // query's fileName, then to the file's own name.
                doc.file_uuid = upload.GetUploadResult().file_uuid;
                if (string.IsNullOrEmpty(doc.name)) doc.name = string.IsNullOrEmpty(query.fileName) ? Path.GetFileName(query.filePath) : query.fileName;
            }
            if (!string.IsNullOrEmpty(query.fileDirectory))
            {
                // The folder path is found or created with the query's folderType; a failure stops
                // before the document is created.
                ConnectResponseCOM folder = FindFolderIdSDK(query.fileDirectory, true, query.folderType);
                if (!folder.IsSuccess) return folder;
                doc.folder_id = folder.GetFolder().id;
            }
            // Documents from a query are created with split false.
            return CreateDocumentSDK(doc, query.notify, false);
        }

        public Result UploadInvoiceFile(string queryString)
        {
            QueryStringCOM query = new QueryStringCOM();
            if (!query.LoadQueryString(queryString)) return Tools.SetError(ErrorType.InvalidParameters);
            return Result.GetResultFromConnectResponseCOM(UploadDocumentWithQueryObject(query));
        }

        public Result UploadInvoiceWithoutFile(string queryString)
        {
            QueryStringCOM query = new QueryStringCOM();
            if (!query.LoadQueryString(queryString, false)) return Tools.SetError(ErrorType.InvalidParameters);
            return Result.GetResultFromConnectResponseCOM(UploadDocumentWithQueryObject(query));
        }

        public Result UploadDocumentFile(string filepath, string filename, string filenotes, string filedirectory, string[] filekeywords)
        {
            // Each wrapper fixes the document type. Only the report wrapper passes notify through;
            // the others send false.
            return UploadFile(filepath, filename, filenotes, filedirectory, filekeywords, DocType.Document, false);
        }

        public Result UploadReportFile(string filepath, string filename, string filenotes, string filedirectory, string[] filekeywords, bool notify)
        {
            return UploadFile(filepath, filename, filenotes, filedirectory, filekeywords, DocType.Report_and_Misc_operation, notify);
        }

        public Result UploadPayslipFile(string filepath, string filename, string filenotes, string filedirectory, string[] filekeywords)
        {
            return UploadFile(filepath, filename, filenotes, filedirectory, filekeywords, DocType.Payslip, false);
        }

        public Result UploadBankStatementFile(string filepath, string filename, string filenotes, string filedirectory, string[] filekeywords)
        {
            return UploadFile(filepath, filename, filenotes, filedirectory, filekeywords, DocType.Bank_statement, false);
        }

        public Result UploadDocumentFileByQueryString(string queryString)
        {
            return UploadFileByQueryString(queryString, DocType.Document);
        }

        public Result UploadReportFileByQueryString(string queryString)
        {
            return UploadFileByQueryString(queryString, DocType.Report_and_Misc_operation);
        }

        public Result UploadPayslipFileByQueryString(string queryString)
        {
            return UploadFileByQueryString(queryString, DocType.Payslip);
        }

        public Result UploadBankStatementFileByQueryString(string queryString)
        {
            return UploadFileByQueryString(queryString, DocType.Bank_statement);
        }

        private Result UploadFileByQueryString(string queryString, DocType docType)
        {
            QueryStringCOM query = new QueryStringCOM();
            if (!query.LoadQueryString(queryString)) return Tools.SetError(ErrorType.InvalidParameters);
            // The query string supplies the path, name, notes, folder, keywords and notify; the
            // type comes from the caller.
            return UploadFile(query.filePath, query.fileName, query.notes, query.fileDirectory, query.keywords, docType, query.notify);
        }

        /// <summary>
        /// Older upload: the file goes up as a multipart form, then the document is posted with it. A
        /// document of type N lands in a folder of type N (document/archive, report/accountant, payslips,
        /// bank statements).
        /// </summary>
        private Result UploadFile(string filepath, string filename, string filenotes, string filedirectory, string[] filekeywords, DocType docType, bool notify)
        {
            // An empty path or a missing file fails before any upload.
            if (string.IsNullOrEmpty(filepath) || !File.Exists(filepath)) return Tools.SetError(ErrorType.FileDoesntExists);
            if (string.IsNullOrEmpty(filename)) filename = Path.GetFileName(filepath);
            Files files = new Files(Globals);
            // The extension goes without its dot: "a.pdf" gives "pdf", and a file without
            // extension gives "".
            Result result = files.PostFiles(filepath, filename, Path.GetExtension(filepath).TrimStart('.'));
            if (!result.IsSuccess) return result;
            PostDocument document = new PostDocument
            {
                name = filename,
                notes = filenotes,
                notify = notify,
                keywords = filekeywords?.ToList(),
                file_uuid = files.data[0].file_uuid,
                type = (int)docType,
                status = (int)DocStatus.Document
            };
            if (!string.IsNullOrEmpty(filedirectory))
            {
                ConnectResponseCOM folder = FindFolderIdSDK(filedirectory, true, (int)docType);
                // A folder failure returns here, after the file itself has already been uploaded.
                if (!folder.IsSuccess) return Result.GetResultFromConnectResponseCOM(folder);
                document.folder_id = folder.GetFolder().id;
            }
            // CreateRequest has already written the JSON body, so the request passed to
            // ConnectResponse is complete.
            ConnectResponse<GetDocument> response = new ConnectResponse<GetDocument>(this, CreateRequest("POST", "/documents", document));
            result = response.GetDefaultResult();
            if (result.IsSuccess)
            {
                result.Document = response.jsonObject.data;
                // On success the Result carries the created document, with its id as text in Id.
                result.Id = result.Document.idToString();
            }
            return result;
        }

        private HttpWebRequest CreateRequest(string method, string path, object data)
        {
            // The URL is Globals.sBaseUrl plus the path; the SDK calls use GetBaseUrlForSDK
            // instead.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Globals.sBaseUrl + path);
            request.Method = method;
            request.ContentType = "application/json";
            // HttpWebRequest.Timeout is in milliseconds, so iTimeOut is read as milliseconds.
            request.Timeout = Globals.iTimeOut;
            // The header is "<token_type> <access_token>", for example "Bearer abc". It needs the
            // token stored in Globals by Login or SetAccessToken.
            request.Headers.Add("Authorization", Globals.auth_token.token_type + " " + Globals.auth_token.access_token);
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
            // ContentLength counts UTF-8 bytes, not characters; "é" counts as 2.
            request.ContentLength = body.Length;
            // The body is written and the stream closed before the request is returned, so the
            // caller only has to read the response.
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            return request;
        }
        #endregion

        #region folders
        public Result FindFolderId(string folderPath, bool forceCreate, int folderType)
        {
            return Result.GetResultFromConnectResponseCOM(FindFolderIdSDK(folderPath, forceCreate, folderType));
        }

        /// <summary>
        /// folderPath may hold several levels separated by backslashes; with forceCreate the
        /// missing levels are created.
        /// </summary>
        public ConnectResponseCOM FindFolderIdSDK(string folderPath, bool forceCreate, int folderType)
        {
            // An empty path gives FolderDoesntExists without any request.
            if (string.IsNullOrEmpty(folderPath)) return new ConnectResponseCOM(ErrorType.FolderDoesntExists);
            FolderDAO dao = new FolderDAO(connection);
            OM.Folder folder = dao.Get(folderPath, folderType, null, 0);
            // A folder is created only when the lookup found nothing without an error. A failed
            // lookup isn't retried as a create, even with forceCreate.
            if (folder == null && dao.Error == null && forceCreate)
            {
                folder = dao.Create(folderPath, folderType, null, 0);
                // A failed creation reports CreationFolder rather than the DAO's error.
                if (folder == null) return new ConnectResponseCOM(ErrorType.CreationFolder);
            }
            if (folder == null)
                return dao.Error == null ? new ConnectResponseCOM(ErrorType.FolderDoesntExists) : new ConnectResponseCOM(dao.Error);
            // Each folder found or created goes into the cache; CachedFolders.Add refuses a folder
            // without id.
            cachedFolders.Add(folder);
            return new ConnectResponseCOM(new FolderCOM(folder));
        }

        public Result GetFolders(bool onlyReport)
        {
            // onlyReport asks for Accountant folders. Otherwise -1 is passed, which GetFoldersSDK
            // leaves out of the query.
            return Result.GetResultFromConnectResponseCOM(GetFoldersSDK(onlyReport ? OM.FolderBase.Type.Accountant : -1, null, null, 0, 0, 0));
        }

        public Result GetFoldersWithType(int folderType)
        {
            return Result.GetResultFromConnectResponseCOM(GetFoldersSDK(folderType, null, null, 0, 0, 0));
        }

        /// <summary>
        /// A negative type, an empty group or name and a zero parent, cursor or limit are left out of
        /// the query.
        /// </summary>
        public ConnectResponseCOM GetFoldersSDK(int type, string group, string name, int parent_id, int cursor, int limit)
        {
            FolderDAO dao = new FolderDAO(connection);
            // For example, GetFoldersSDK(-1, "", null, 0, 0, 0) sends every filter as null.
            OM.Array<OM.Folder> folders = dao.List(type < 0 ? (int?)null : type, string.IsNullOrEmpty(group) ? null : group, string.IsNullOrEmpty(name) ? null : name,
                parent_id > 0 ? parent_id : (int?)null, cursor > 0 ? cursor : (int?)null, limit > 0 ? limit : (int?)null);
            if (folders == null) return new ConnectResponseCOM(dao.Error);
            // Every listed folder is cached, so later lookups can find it.
            foreach (OM.Folder folder in folders) cachedFolders.Add(folder);
            return new ConnectResponseCOM(folders.Select(x => new FolderCOM(x)).ToArray());
        }
        #endregion

        #region tasks
        public Result CreateTasks(string sName, string sDescritpion, string dDate, string iassign, string iDocId)
        {
            SetTaskCOM task = NewTask(sName, sDescritpion, dDate, iassign, iDocId);
            // A non-numeric assignee or document id gives InvalidParameters before any request.
            if (task == null) return Tools.SetError(ErrorType.InvalidParameters);
            return Result.GetResultFromConnectResponseCOM(CreateTaskSDK(task));
        }

        public Result CreateTasksMissingInvoices(string sName, string sDescritpion, string dDate, string iassign, string iDocId, bool replyTo, string[] missingInvoices)
        {
            SetTaskCOM task = NewTask(sName, sDescritpion, dDate, iassign, iDocId);
            if (task == null) return Tools.SetError(ErrorType.InvalidParameters);
            task.reply_to_module_accountant = replyTo;
            // A null list of missing invoices adds none.
            foreach (string invoice in missingInvoices ?? new string[0])
                task.AddMissingInvoice(new SetMissingInvoiceCOM(invoice));
            return Result.GetResultFromConnectResponseCOM(CreateTaskSDK(task));
        }

        private SetTaskCOM NewTask(string sName, string sDescritpion, string dDate, string iassign, string iDocId)
        {
            SetTaskCOM task = new SetTaskCOM();
            // The name is set even when empty; the other fields only when given.
            task.name = sName;
            if (!string.IsNullOrEmpty(sDescritpion)) task.description = sDescritpion;
            if (!string.IsNullOrEmpty(dDate)) task.date = dDate;
            if (!string.IsNullOrEmpty(iassign))
            {
                // Returning null signals a bad number to both callers.
                if (!int.TryParse(iassign, out int assign)) return null;
                task.assigned_to = assign;
            }
            if (!string.IsNullOrEmpty(iDocId))
            {
                if (!int.TryParse(iDocId, out int docId)) return null;
                task.document_id = docId;
            }
            return task;
        }

        public ConnectResponseCOM CreateTaskSDK(SetTaskCOM taskCom)
        {
            TaskDAO dao = new TaskDAO(connection);
            OM.Task task = dao.Create(taskCom.ConvertToOm());
            return task == null ? new ConnectResponseCOM(dao.Error) : new ConnectResponseCOM(new TaskCOM(task));
        }

        public Result DeleteTask(string sId)
        {
            return Result.GetResultFromConnectResponseCOM(DeleteTaskSDK(sId));
        }

        public ConnectResponseCOM DeleteTaskSDK(string id)
        {
            if (!int.TryParse(id, out int taskId)) return new ConnectResponseCOM(ErrorType.InvalidParameters);
            TaskDAO dao = new TaskDAO(connection);
            return dao.Delete(taskId) ? Success() : new ConnectResponseCOM(dao.Error);
        }

        public Result GetTasksByQueryString(string queryString)
        {
            SearchTaskOptionsCOM options = new SearchTaskOptionsCOM();
            // An empty query string searches without filters. A query string that doesn't load
            // gives InvalidParameters.
            if (!string.IsNullOrEmpty(queryString) && !options.LoadQueryString(queryString)) return Tools.SetError(ErrorType.InvalidParameters);
            return Result.GetResultFromConnectResponseCOM(SearchTasksSDK(options));
        }

        public ConnectResponseCOM SearchTasksSDK(SearchTaskOptionsCOM param)
        {
            TaskDAO dao = new TaskDAO(connection);
            List<OM.Task> tasks = dao.List();
            // The DAO returns every task; FilterList then applies the search options locally.
            return tasks == null ? new ConnectResponseCOM(dao.Error) : new ConnectResponseCOM(param.FilterList(tasks));
        }

        public Result UpdateTaskByQueryString(string queryString)
        {
            int id = 0;
            SetTaskCOM task = SetTaskCOM.ReadQueryStringForUpdate(queryString, ref id);
            // The id comes back from the query string through ref. Zero or below, including a
            // missing id, gives InvalidParameters.
            if (id <= 0) return Tools.SetError(ErrorType.InvalidParameters);
            return Result.GetResultFromConnectResponseCOM(UpdateTaskSDK(id.ToString(), task));
        }

        public ConnectResponseCOM UpdateTaskSDK(string id, SetTaskCOM taskCom)
        {
            if (!int.TryParse(id, out int taskId)) return new ConnectResponseCOM(ErrorType.InvalidParameters);
            TaskDAO dao = new TaskDAO(connection);
            OM.Task task = dao.Update(taskId, taskCom.ConvertToOm());
            return task == null ? new ConnectResponseCOM(dao.Error) : new ConnectResponseCOM(new TaskCOM(task));
        }
        #endregion

        #region conversations and notifications
        public Result CreateConversations(string[] sRecipients, string sSubject, string sContent, string sDocument_id)
        {
            // This overload sends notify as false.
            return CreateConversations(sRecipients, sSubject, sContent, sDocument_id, false);
        }

        public Result CreateConversations(string[] sRecipients, string sSubject, string sContent, string sDocument_id, bool bnotify)
        {
            CreateConversationCOM conversation = new CreateConversationCOM();
            conversation.subject = sSubject;
            conversation.content = sContent;
            conversation.notify = bnotify;
            try
            {
                // Convert.ToInt32 turns a null recipient into 0 and throws FormatException on text
                // like "abc", which is caught below.
                foreach (string recipient in sRecipients ?? new string[0]) conversation.AddRecipient(Convert.ToInt32(recipient));
                if (!string.IsNullOrEmpty(sDocument_id)) conversation.document_id = Convert.ToInt32(sDocument_id);
            }
            catch (FormatException) { return Tools.SetError(ErrorType.InvalidParameters); }
            return Result.GetResultFromConnectResponseCOM(CreateConversationSDK(conversation));
        }

        public ConnectResponseCOM CreateConversationSDK(CreateConversationCOM conversation)
        {
            ConversationDAO dao = new ConversationDAO(connection);
            OM.ConversationMessages created = dao.Create(conversation.GetOmObj());
            return created == null ? new ConnectResponseCOM(dao.Error) : new ConnectResponseCOM(new ConversationMessagesCOM(created));
        }

        public Result UpdConversation(int sId, string sContent)
        {
            UpdateConversationCOM conversation = new UpdateConversationCOM();
            conversation.content = sContent;
            return Result.GetResultFromConnectResponseCOM(UpdateConversationSDK(sId.ToString(), conversation));
        }

        public ConnectResponseCOM UpdateConversationSDK(string conversation_id, UpdateConversationCOM conversation)
        {
            if (!int.TryParse(conversation_id, out int id)) return new ConnectResponseCOM(ErrorType.InvalidParameters);
            ConversationDAO dao = new ConversationDAO(connection);
            if (!dao.Update(id, conversation.GetOmObj())) return new ConnectResponseCOM(dao.Error);
            // After the update, the conversation is fetched again to return its messages. A failed
            // fetch reports an error even though the update went through.
            OM.ConversationMessages updated = dao.Get(id);
            return updated == null ? new ConnectResponseCOM(dao.Error) : new ConnectResponseCOM(new ConversationMessagesCOM(updated));
        }

        public Result GetConversations(bool onlyUnread)
        {
            return Result.GetResultFromConnectResponseCOM(GetConversationsSDK(null, null, null, onlyUnread));
        }

        public ConnectResponseCOM GetConversationsSDK(string senderId, string documentId, string body, bool onlyUnread)
        {
            ConversationDAO dao = new ConversationDAO(connection);
            // ToNullableInt turns empty or non-numeric ids into null, so "abc" drops that filter
            // instead of failing.
            List<OM.ConversationElement> conversations = dao.List(ToNullableInt(senderId), ToNullableInt(documentId), string.IsNullOrEmpty(body) ? null : body);
            if (conversations == null) return new ConnectResponseCOM(dao.Error);
            // The unread filter is applied locally, after the full list arrives.
            return new ConnectResponseCOM(conversations.Where(x => !onlyUnread || x.unread).Select(x => new ConversationElementCOM(x)).ToArray());
        }

        public Result GetNumberConversationsNotRead(string idDoc)
        {
            Result result = Result.GetResultFromConnectResponseCOM(GetConversationsSDK(null, idDoc, null, true));
            // Id carries Result.Count as text, the number of unread conversations for that
            // document.
            if (result.IsSuccess) result.Id = result.Count.ToString();
            return result;
        }

        public Result GetNotificationCount()
        {
            return Result.GetResultFromConnectResponseCOM(GetNotificationCountSDK());
        }

        public ConnectResponseCOM GetNotificationCountSDK()
        {
            ProfileDAO dao = new ProfileDAO(connection);
            OM.NotificationCount count = dao.GetNotification();
            if (count == null) return new ConnectResponseCOM(dao.Error);
            // Counts the service leaves out become 0.
            return new ConnectResponseCOM(new NotificationCount
            {
                documents = count.documents ?? 0,
                messages = count.messages ?? 0,
                tasks_Uncompleted = count.tasks ?? 0,
                tasks_Overdue = count.tasksOverdue ?? 0
            });
        }

        public Result GetFlags(bool onlyFinished)
        {
            return Result.GetResultFromConnectResponseCOM(GetFlagsSDK(onlyFinished));
        }

        /// <summary>
        /// onlyFinished keeps the flags whose value is set (neither empty, "0" nor "false").
        /// </summary>
        public ConnectResponseCOM GetFlagsSDK(bool onlyFinished)
        {
            FlagDAO dao = new FlagDAO(connection);
            OM.Array<OM.Flag> flags = dao.List();
            if (flags == null) return new ConnectResponseCOM(dao.Error);
            // With onlyFinished, the values "", null, "0" and "FALSE" are dropped, while "1",
            // "true" and "done" are kept. IsNullOrEmpty runs first, so Equals never sees null.
            return new ConnectResponseCOM(flags.Where(x => !onlyFinished || !(string.IsNullOrEmpty(x.value) || x.value == "0" || x.value.Equals("false", StringComparison.OrdinalIgnoreCase)))
                .Select(x => new FlagCOM(x)).ToArray());
        }
        #endregion

        private static int? ToNullableInt(string value)
        {
            // "12" gives 12; "", null and "x" give null.
            return int.TryParse(value, out int i) ? i : (int?)null;
        }

        private static ConnectResponseCOM Success()
        {
            // A success is status 200 with an empty message and no data.
            return new ConnectResponseCOM(true, (int)HttpStatusCode.OK, "", null);
        }
    }
}
