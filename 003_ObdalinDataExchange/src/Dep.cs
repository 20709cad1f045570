/*
 * Wraps a SOAP client for a document exchange service. It logs in with a user, customer token or
 * admin account, makes sure a licence, folder and user exist and are linked, then uploads local
 * files as batches of documents or downloads batch documents into a configured local directory.
 * Every operation goes through the single _client field, so a connection method that sets or
 * replaces _client must run before any upload, download or delete, and most of those return false
 * while _client is null. Each uploaded file follows a fixed order: create the document with the
 * file's MD5 hash, send its bytes in blocks, then ask the service to check it. Service failures
 * are kept as a numeric code in _error, while the errorMsg outputs are only ever set to empty
 * strings here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Security.Cryptography;

using System.Configuration;
using Obdalin.DataExchange.DepWebService2013;


namespace Obdalin.DataExchange
{
    #region "SetEndPoint - RestoreDefaultEndPoint"
    public partial class Dep
    {
        /// <summary>
        /// Only changes the address used by later Init calls; a client already built keeps its
        /// address, and paths that construct DepServiceClient() without arguments never read this
        /// value.
        /// </summary>
        public void SetEndPoint(string endpoint)
        {
            _endPoint = endpoint;
        }

        /// <summary>
        /// Resets the address to the same value the field starts with, so the next Init uses it
        /// again.
        /// </summary>
        public void RestoreDefaultEndPoint()
        {
            _endPoint = "https://dep.example/DepService.svc";
        }

    }
    #endregion

    #region "Init"
    public partial class Dep
    {
        /// <summary>
        /// Custom-type value that UploadDashboard stamps on its batch and hands to DeleteFiles, so
        /// only batches of this type are cleared before a new dashboard upload.
        /// </summary>
        public const string CustomTypeDashboard = "13jl04ap-ye81-69v7-9be0-om1man2ac30a";
        /// <summary>
        /// Another custom-type value that callers can pass as customType to the upload, download
        /// and delete methods.
        /// </summary>
        public const string CustomTypeVirtualInvoice = "j0a40b13-dfcc-e011-8vi0-000c29ec19el";
        /// <summary>
        /// Address used by Init; it is read when Init runs, so SetEndPoint has to come before the
        /// connection call.
        /// </summary>
        string _endPoint = "https://dep.example/DepService.svc";
        /// <summary>
        /// Prefix for downloaded files, read once from the application settings when the object is
        /// constructed; LocalFilePath appends document names to it as plain text.
        /// </summary>
        string fullPath = ConfigurationSettings.AppSettings["Obdalin.App.Web_dir"];

        /// <summary>
        /// Current service session, shared by every member; Init, ConnectionToken and the
        /// seven-argument Connection overload replace it.
        /// </summary>
        DepServiceClient _client = null;

        /// <summary>
        /// Licence last connected through ConnectionLicence, or null after a failed attempt; admin
        /// callers of DeleteFiles and GetFiles(folder, type) get false while it is null, and
        /// GetFilesOfCurrentUser filters folders by its id.
        /// </summary>
        License _licence = null;
        /// <summary>
        /// Error code read from the service with GetError after a failed call; nothing resets it,
        /// so after a later success it can still hold an older failure's code.
        /// </summary>
        int _error = 0;
        /// <summary>
        /// Replaces _client with a fresh client on _endPoint; any earlier client object is dropped,
        /// so login calls made on it do not carry over to the new one.
        /// </summary>
        void Init()
        {
            // Open, close and send time out after one minute, receive after ten. MaxBufferSize
            // caps each buffered message at 65536 bytes, the pool works out to 2 * 65536 * 4 =
            // 524288 bytes, and the reader quotas cap strings at 8192 characters and arrays at
            // 16384 elements per message. Transport security mode requires an https address.
            var bindingCommand = new BasicHttpBinding
            {
                Name = "DLLDepServiceClient",
                CloseTimeout = new TimeSpan(0, 1, 0),
                OpenTimeout = new TimeSpan(0, 1, 0),
                ReceiveTimeout = new TimeSpan(0, 10, 0),
                SendTimeout = new TimeSpan(0, 1, 0),
                AllowCookies = true,
                BypassProxyOnLocal = false,
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                MaxBufferSize = 65536,
                MaxBufferPoolSize = 2 * 65536 * 4,
                MessageEncoding = WSMessageEncoding.Text,
                TextEncoding = System.Text.Encoding.UTF8,
                TransferMode = TransferMode.Buffered,
                UseDefaultWebProxy = true,
                ReaderQuotas =
                {
                    MaxDepth = 32,
                    MaxStringContentLength = 8192,
                    MaxArrayLength = 16384,
                    MaxBytesPerRead = 4096,
                    MaxNameTableCharCount = 16384
                },
                Security = {
                    Mode = BasicHttpSecurityMode.Transport,
                    Transport = {
                        ClientCredentialType = HttpClientCredentialType.None,
                        ProxyCredentialType = HttpProxyCredentialType.None,
                        Realm = ""
                    },
                    Message = {
                        ClientCredentialType = BasicHttpMessageCredentialType.UserName,
                        AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.Default
                    }
                }
            };

            // EndpointAddress throws UriFormatException when _endPoint is not an absolute URI.
            var endpointAddress = new EndpointAddress(_endPoint);

            _client = new DepServiceClient(bindingCommand, endpointAddress);
        }

        /// <summary>
        /// Logs in as an ordinary user on a fresh client from Init; a refusal stores the service
        /// error code and returns false. Both admin setup flows end by calling this with the end
        /// user's credentials, so a successful setup leaves _client logged in as that user.
        /// </summary>
        bool Connection(string login, string password, out string errorMsg)
        {

            errorMsg = string.Empty;
            Init();
            // The first argument is an application name; this user login passes a different one
            // from the admin logins below.
            if (!_client.AuthenticateUser("Obdalin.DataExchange", "", login, password))
            {
                _error = _client.GetError();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Public entry for the admin-driven setup over the Init binding and _endPoint.
        /// </summary>
        public bool Connection(string loginAdmin, string passwordAdmin, string licenceCode, string folderCode, string loginUser, string passwordUser)
        {
            return ConnectionByZALRINEX(loginAdmin, passwordAdmin, licenceCode, folderCode, loginUser, passwordUser);
        }
        /// <summary>
        /// Logs in as admin, then prepares the end user. It connects or creates the licence, gets
        /// or creates the folder, moves the folder onto the licence, and either creates the user or
        /// links an existing one to licence and folder. Finally it logs the admin off and logs the
        /// user on. It returns false without logging off when the admin login fails, the account is
        /// not an admin customer, the licence or folder step fails, the existing user's password
        /// does not match, or user creation fails.
        /// </summary>
        bool ConnectionByZALRINEX(string loginAdmin, string passwordAdmin, string licenceCode, string folderCode, string loginUser, string passwordUser)
        {
            // Starts from a new client, so no earlier session state applies to this admin login.
            Init();

            string errorMsg = string.Empty;
            // Unlike the user login, a refused admin login here leaves _error untouched.
            if (!_client.AuthenticateUser("DataExchanceDLL", "", loginAdmin, passwordAdmin))
            {
                return false;
            }
            // Only admin customers may set up licences, folders and users; any other account gets
            // false at once.
            if (_client.IsAdminCustomer())
            {
                // ConnectionLicence also stores the record in _licence, which stays set after the
                // switch to the user session at the end.
                if (ConnectionLicence(licenceCode, out errorMsg))
                {
                    // Read again for its id, which the folder and user checks need, because
                    // ConnectionLicence returns only a flag.
                    License l = _client.LicenseGet(licenceCode);
                    // Creates the folder when no folder with this code exists yet.
                    Folder f = GetFolder(folderCode, out errorMsg);
                    // GetFolder never writes errorMsg, so a null folder from a failed creation is
                    // tested directly.
                    if (f != null && string.IsNullOrEmpty(errorMsg))
                    {
                        // Both flags start false and only the scans below set them; each flag
                        // still false afterwards triggers its repair call.
                        bool userInLicence = false;
                        bool userInFolder = false;
                        //verify if the folder belongs to the licence
                        if (f.idLicense != l.id)
                        {
                            //get the actual licence of the folder
                            _client.FolderChangeLicense(f.id, l.id);
                        }
                        //verify if user exist
                        if (_client.UserExists(loginUser))
                        {
                            // An existing login with a different password stops the setup; the
                            // account is neither reset nor recreated.
                            if(!_client.UserHasPassword(loginUser,passwordUser))
                            {
                                return false; 
                            }

                            User u = _client.UserGet(loginUser);

                            // UserGet can still return null after UserExists succeeded; the setup
                            // then stops.
                            if (u == null)
                            {
                                return false;
                            }

                            // Users flagged IsAdminInvoicedCustomer are looked up in the licence's
                            // user list; other users carry one idLicense, which is compared
                            // directly.
                            if (u.IsAdminInvoicedCustomer)
                            {
                                //find the user on the licence
                                int cntUserLicence = _client.LicenseGetUsersCount(l.id);
                                int pageLicence = 0;
                                int pageSizeLicence = 5;
                                // The page size grows to the full count once that exceeds 5, so
                                // the loop makes a single request. With 12 users it asks for
                                // offset 0 and 12 items, the offset becomes 12 and the loop ends;
                                // with 3 users it asks for 5 items once; with 0 users it makes no
                                // request.
                                if (pageSizeLicence < cntUserLicence)
                                {
                                    pageSizeLicence = cntUserLicence;
                                }
                                while (pageLicence < cntUserLicence && !userInLicence)
                                {
                                    // Logins are matched with ordinal, case-sensitive string
                                    // equality.
                                    foreach (User u2 in _client.LicenseGetUsersRange(l.id, pageLicence, pageSizeLicence))
                                    {
                                        if (u2.Login == loginUser)
                                        {
                                            userInLicence = true;
                                            break;
                                        }
                                    }
                                    pageLicence += pageSizeLicence;
                                }
                            }
                            else
                            {
                                // A user found on another licence is moved below rather than
                                // rejected.
                                userInLicence = u.idLicense == l.id;
                            }
                            //find the user on the folder
                            int cntUserFolder = _client.FolderGetUsersCount(f.id);
                            int pageUserFolder = 0;
                            int pageSizeFolder = 5;
                            // Same single-request sizing as the licence scan above.
                            if (pageSizeFolder < cntUserFolder)
                            {
                                pageSizeFolder = cntUserFolder;
                            }
                            while (pageUserFolder < cntUserFolder && !userInFolder)
                            {
                                foreach (User u2 in _client.FolderGetUsersRange(f.id, pageUserFolder, pageSizeFolder))
                                {
                                    if (u2.Login == loginUser)
                                    {
                                        userInFolder = true;
                                        break;
                                    }
                                }
                                pageUserFolder += pageSizeFolder;
                            }
                            // Both repairs run only after both scans, so the folder membership was
                            // read before any licence change.
                            if (!userInLicence)
                            {
                                //get the actual licence of the user and change it
                                _client.UserChangeLicense(u.id, l.id);
                            }
                            if (!userInFolder)
                            {
                                _client.FolderAddUser(f.id, loginUser);
                            }

                        }
                        else
                        {
                            // A new user is created directly on the licence, so only the folder
                            // link remains; a failed creation leaves its code in _error.
                            if(CreateUser(l.id, loginUser, passwordUser, out errorMsg))
                            {
                                _client.FolderAddUser(f.id, loginUser);
                            }
                            else
                            {
                                return false; 
                            }
                        }
                        // The admin session is logged off before the user logs on through a new
                        // client from Init; the method's result is the user's login result.
                        Disconnection();
                        return Connection(loginUser, passwordUser, out errorMsg);
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Checks credentials by a full login followed by an immediate log-off; _client is replaced
        /// either way, and a failed login leaves _error set.
        /// </summary>
        bool UserExist(string login, string password, out string errorMsg)
        {
            if (Connection(login, password, out errorMsg))
            {
                Disconnection();
                return true;
            }
            return false;
        }
        bool CreateAccount(string licenseId, string folderId, out string errorMsg)
        {
            errorMsg = string.Empty;

            if (_client != null)
            {
                var folder = GetFolder(folderId, out errorMsg);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Replaces the dashboard in a folder: every batch of CustomTypeDashboard there is deleted,
        /// then one new batch of that type receives the two files in order. It needs an existing
        /// _client, and an admin session also needs a licence from ConnectionLicence because
        /// DeleteFiles refuses without one. A failure after the batch is created returns false and
        /// leaves the batch holding whatever documents were already added.
        /// </summary>
        public bool UploadDashboard(string nameOfFile1, string pathOfFile1, string nameOfFile2, string pathOfFile2, string folderCode)
        {
            var errorMsg = string.Empty;
            if (_client != null)
            {
                var folder = GetFolder(folderCode, out errorMsg);
                if (folder != null)
                {
                    // Old dashboard batches are removed before the new batch exists, so the new
                    // one cannot be caught by this delete.
                    if (!DeleteFiles(folderCode, CustomTypeDashboard, out errorMsg))
                    {
                        return false;
                    }

                    // The third argument is the current local time as day/month/year with a
                    // 24-hour clock and seconds; an empty or null id counts as failure and stores
                    // _error.
                    string idBatch = _client.BatchCreate(folder.id, string.Empty, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                    if (string.IsNullOrEmpty(idBatch))
                    {
                        _error = _client.GetError();
                        return false;
                    }

                    // Typed right after creation so that later DeleteFiles and GetFiles calls
                    // filtered by this type find the batch.
                    _client.BatchSetCustomType(idBatch, CustomTypeDashboard);

                    // Reused for both files; each CreateDocument call overwrites it with the new
                    // document's id.
                    string idDocument = string.Empty;
                    if (!CreateDocument(nameOfFile1, pathOfFile1, idBatch, out idDocument, out errorMsg))
                    {
                        return false;
                    }
                    if (!UploadDocument(pathOfFile1, idDocument, out errorMsg))
                    {
                        return false;
                    }
                    // The first file is checked before the second is created, so a failed check
                    // stops the run before the second file is sent.
                    if (!CheckDocument(idDocument, out errorMsg))
                    {
                        return false;
                    }

                    if (!CreateDocument(nameOfFile2, pathOfFile2, idBatch, out idDocument, out errorMsg))
                    {
                        return false;
                    }
                    if (!UploadDocument(pathOfFile2, idDocument, out errorMsg))
                    {
                        return false;
                    }
                    if (!CheckDocument(idDocument, out errorMsg))
                    {
                        return false;
                    }

                    return true;
                }
            }
            return false;
        }
    }
    #endregion

    #region API with token
    public partial class Dep
    {
        /// <summary>
        /// Logs in with a customer token on a client built from the application configuration
        /// rather than Init and _endPoint, then connects or creates the given licence and caches it
        /// in _licence. A refused token stores _error; a licence failure sets _licence to null.
        /// </summary>
        public bool ConnectionToken(string tokenCustomer, string licenseCode, out string errorMsg)
        {
            errorMsg = string.Empty;

            // The parameterless constructor takes binding and address from the configuration file,
            // so SetEndPoint has no effect on this session.
            _client = new DepServiceClient();

            if (!_client.Authenticate("ObdaLinOnWeb", string.Empty, tokenCustomer))
            {
                _error = _client.GetError();
                return false;
            }

            if (!ConnectionLicence(licenseCode, out errorMsg))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Token login only; _licence keeps whatever an earlier call left there, so admin-scoped
        /// downloads and deletes depend on a later ConnectionLicence.
        /// </summary>
        public bool ConnectionToken(string tokenCustomer, out string errorMsg)
        {
            errorMsg = string.Empty;

            _client = new DepServiceClient();

            if (!_client.Authenticate("ObdaLinOnWeb", string.Empty, tokenCustomer))
            {
                _error = _client.GetError();
                return false;
            }

            return true;
        }
    }
    #endregion

    #region "Connection by other"

    public partial class Dep
    {
        /// <summary>
        /// Same flow as ConnectionByZALRINEX, but it uses the web application name and the client's
        /// configured endpoint.
        /// </summary>
        public bool ConnectionByOther(string loginAdmin, string passwordAdmin, string licenceCode, string folderCode, string loginUser, string passwordUser, out string errorMsg)
        {
            return Connection(loginAdmin, passwordAdmin, licenceCode, folderCode, loginUser, passwordUser, out errorMsg);
        }
        /// <summary>
        /// Runs the same admin setup as ConnectionByZALRINEX, on a configuration-built client and
        /// with a different application name. Its last step calls the two-argument Connection,
        /// which goes through Init, so the end user's session is opened on _endPoint rather than on
        /// the configured address.
        /// </summary>
        bool Connection(string loginAdmin, string passwordAdmin, string licenceCode, string folderCode, string loginUser, string passwordUser, out string errorMsg)
        {
            errorMsg = string.Empty;

            // A new client is created on every call, so an earlier session is never reused here.
            _client = new DepServiceClient();


            if (!_client.AuthenticateUser("ObdaLinOnWeb", string.Empty, loginAdmin, passwordAdmin))
            {
                return false;
            }
            if (_client.IsAdminCustomer())
            {
                if (ConnectionLicence(licenceCode, out errorMsg))
                {
                    License l = _client.LicenseGet(licenceCode);
                    Folder f = GetFolder(folderCode, out errorMsg);
                    if (f != null && string.IsNullOrEmpty(errorMsg))
                    {
                        bool userInLicence = false;
                        bool userInFolder = false;
                        //verify if the folder belongs to the licence
                        if (f.idLicense != l.id)
                        {
                            //get the actual licence of the folder
                            _client.FolderChangeLicense(f.id, l.id);
                        }
                        //verify if user exist
                        if (_client.UserExists(loginUser))
                        {
                            if (!_client.UserHasPassword(loginUser, passwordUser))
                            {
                                return false;
                            }

                            User u = _client.UserGet(loginUser);

                            if (u == null)
                            {
                                return false;
                            }

                            if (u.IsAdminInvoicedCustomer)
                            {
                                //find the user on the licence
                                int cntUserLicence = _client.LicenseGetUsersCount(l.id);
                                int pageLicence = 0;
                                int pageSizeLicence = 5;
                                // Same one-request sizing as in ConnectionByZALRINEX: the page
                                // becomes the full count once that exceeds 5.
                                if (pageSizeLicence < cntUserLicence)
                                {
                                    pageSizeLicence = cntUserLicence;
                                }
                                while (pageLicence < cntUserLicence && !userInLicence)
                                {
                                    foreach (User u2 in _client.LicenseGetUsersRange(l.id, pageLicence, pageSizeLicence))
                                    {
                                        if (u2.Login == loginUser)
                                        {
                                            userInLicence = true;
                                            break;
                                        }
                                    }
                                    pageLicence += pageSizeLicence;
                                }
                            }
                            else
                            {
                                userInLicence = u.idLicense == l.id;
                            }
                            //find the user on the folder
                            int cntUserFolder = _client.FolderGetUsersCount(f.id);
                            int pageUserFolder = 0;
                            int pageSizeFolder = 5;
                            if (pageSizeFolder < cntUserFolder)
                            {
                                pageSizeFolder = cntUserFolder;
                            }
                            while (pageUserFolder < cntUserFolder && !userInFolder)
                            {
                                foreach (User u2 in _client.FolderGetUsersRange(f.id, pageUserFolder, pageSizeFolder))
                                {
                                    if (u2.Login == loginUser)
                                    {
                                        userInFolder = true;
                                        break;
                                    }
                                }
                                pageUserFolder += pageSizeFolder;
                            }
                            if (!userInLicence)
                            {
                                //get the actual licence of the user and change it
                                _client.UserChangeLicense(u.id, l.id);
                            }
                            if (!userInFolder)
                            {
                                _client.FolderAddUser(f.id, loginUser);
                            }

                        }
                        else
                        {
                            if (CreateUser(l.id, loginUser, passwordUser, out errorMsg))
                            {
                                _client.FolderAddUser(f.id, loginUser);
                            }
                            else
                            {
                                return false;
                            }
                        }
                        Disconnection();
                        // Overload resolution picks Connection(string, string, out string), the
                        // Init-based user login.
                        return Connection(loginUser, passwordUser, out errorMsg);
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Logs the session off but keeps the client object, so _client stays non-null and members
        /// that only test for null still call the service through it afterwards.
        /// </summary>
        public void Disconnection()
        {
            if (_client != null)
            {
                _client.LogOff();
            }
        }
    }
    #endregion

    #region "CreateUser"

    // Create an user, given a licence
    public partial class Dep
    {
        /// <summary>
        /// Creates a user tied to the given licence id, passing an empty string as the fourth
        /// argument; an empty or null returned id counts as failure and stores _error.
        /// </summary>
        bool CreateUser(string idLicence, string login, string password, out string errorMsg)
        {
            errorMsg = string.Empty;
            if (_client != null)
            {
                string idUser = _client.UserCreateFromLicense(idLicence, login, password, string.Empty);
                if (string.IsNullOrEmpty(idUser))
                {
                    _error = _client.GetError();
                    return false;
                }
                return true;
            }
            return false;
        }
    }
    #endregion

    #region "ConnectionLicence"

    public partial class Dep
    {
        /// <summary>
        /// Makes the licence with this key current for the session: it reads it, creates it when
        /// absent and reads it again, then calls LicenseConnect. Only a full success stores the
        /// record in _licence; each failure path sets _licence to null and records _error, except a
        /// null _client, which returns false and changes neither field.
        /// </summary>
        public bool ConnectionLicence(string licenseCode, out string errorMsg)
        {
            errorMsg = string.Empty;
            if (_client != null)
            {
                License l = _client.LicenseGet(licenseCode);
                if (l == null)
                {
                    // LicenseCreate reports only success, so the record is read again afterwards
                    // to get its id.
                    if (!_client.LicenseCreate(licenseCode))
                    {
                        _licence = null;
                        _error = _client.GetError();
                        return false;
                    }
                    l = _client.LicenseGet(licenseCode);
                    if (l == null)
                    {
                        _licence = null;
                        _error = _client.GetError();
                        return false;
                    }
                }
                // The connect call runs for existing licences too, so every successful call
                // switches the session to this key.
                if (!_client.LicenseConnect(licenseCode))
                {
                    _licence = null;
                    _error = _client.GetError();
                    return false;
                }
                _licence = l;
                return true;
            }
            return false;
        }
    }
    #endregion

    #region "GetFiles"

    public partial class Dep
    {
        /// <summary>
        /// Downloads every document from every batch of the given custom type across all licences
        /// the session can count, connecting to each licence in turn and walking its folders,
        /// batches and documents. A licence that fails to connect is skipped. Afterwards _licence
        /// holds the outcome for the last licence tried: its record, or null if that one failed. It
        /// returns true once the walk finishes even if some downloads stopped early, and false only
        /// when there is no client.
        /// </summary>
        public bool GetFiles(string customType, out string errorMsg)
        {
            errorMsg = string.Empty;

            if (_client != null)
            {
                // An empty filter is passed both here and to the range call, so the count and the
                // pages cover the same licences.
                int cntLicence = _client.LicenseGetCount(string.Empty);
                int pageLicence = 0;
                int pageSizeLicence = 5;
                // Single-request sizing: with 7 licences the page becomes 7 and one range call
                // covers them all.
                if (pageSizeLicence < cntLicence)
                {
                    pageSizeLicence = cntLicence;
                }
                while (pageLicence < cntLicence)
                {
                    License[] licences = _client.LicenseGetRange(string.Empty, pageLicence, pageSizeLicence);
                    // A null page ends the whole walk and still reports success.
                    if (licences == null)
                    {
                        return true;
                    }

                    foreach (License l in licences)
                    {
                        if (ConnectionLicence(l.Key, out errorMsg))
                        {
                            // Folder counts and ranges take the licence's id, while
                            // ConnectionLicence was given its Key.
                            int cntFolder = _client.FolderGetCount(l.id);
                            int pageFolder = 0;
                            int pageSizeFolder = 5;
                            if (pageSizeFolder < cntFolder)
                            {
                                pageSizeFolder = cntFolder;
                            }
                            while (pageFolder < cntFolder)
                            {
                                Folder[] folders = _client.FolderGetRange(l.id, pageFolder, pageSizeFolder);
                                foreach (Folder f in folders)
                                {
                                    int cntBatch = _client.BatchGetCount(f.id, string.Empty, customType, false, null);
                                    int pageBatch = 0;
                                    int pageSizeBatch = 5;
                                    if (pageSizeBatch < cntBatch)
                                    {
                                        pageSizeBatch = cntBatch;
                                    }
                                    while (pageBatch < cntBatch)
                                    {
                                        Batch[] batches = _client.BatchGetRange(f.id, string.Empty, customType, false, null, pageBatch, pageSizeBatch);
                                        if (batches != null)
                                        {
                                            foreach (Batch b in batches)
                                            {
                                                int cntDocument = _client.DocumentGetCount(b.id, false, string.Empty);
                                                int pageDocument = 0;
                                                int pageSizeDocument = 5;
                                                if (pageSizeDocument < cntDocument)
                                                {
                                                    pageSizeDocument = cntDocument;
                                                }
                                                while (pageDocument < cntDocument)
                                                {
                                                    Document[] documents = _client.DocumentGetRange(b.id, false, string.Empty, pageDocument, pageSizeDocument);
                                                    if (documents != null)
                                                    {
                                                        foreach (Document d in documents)
                                                        {
                                                            // Documents whose names cannot serve as a plain file
                                                            // name are skipped without an error.
                                                            string localPath = LocalFilePath(d.Name);
                                                            if (localPath == null)
                                                            {
                                                                continue;
                                                            }
                                                            int pageIndex = 0;
                                                            // Blocks are requested at the service's maximum
                                                            // size, and the offset advances by the bytes
                                                            // actually returned. With a 4096 limit and a
                                                            // 10000-byte document, offsets run 0, 4096 and 8192,
                                                            // and a null, empty or failing request at 10000 ends
                                                            // the loop.
                                                            int pageSize = _client.GetMaxBlockSize();
                                                            byte[] data = _client.DocumentDownload(d.id, pageIndex, pageSize);
                                                            // The old local copy is deleted only when a first
                                                            // block arrived, so a document the service returns
                                                            // nothing for leaves any earlier file in place.
                                                            if (data != null && File.Exists(localPath))
                                                            {
                                                                File.Delete(localPath);
                                                            }

                                                            while (data != null)
                                                            {
                                                                if (data.Length == 0)
                                                                {
                                                                    break;
                                                                }

                                                                // Store appends when the file exists; a file left from
                                                                // an earlier run was removed before the first block.
                                                                Store(localPath, data);

                                                                pageIndex += data.Length;
                                                                // A failed block request ends this document quietly,
                                                                // keeping the bytes already written, and the walk
                                                                // moves on to the next document.
                                                                try
                                                                {
                                                                    data = _client.DocumentDownload(d.id, pageIndex, pageSize);
                                                                }
                                                                catch (Exception)
                                                                {
                                                                    break;
                                                                }

                                                            }
                                                        }
                                                    }
                                                    pageDocument += pageSizeDocument;
                                                }
                                            }
                                        }
                                        pageBatch += pageSizeBatch;


                                    }
                                }
                                pageFolder += pageSizeFolder;

                            }
                        }
                    }
                    pageLicence += pageSizeLicence;

                }
                return true;
            }

            return false;


        }
        /// <summary>
        /// Reads every folder found and stops at the first folder whose download fails.
        /// </summary>
        public bool GetFilesOfCurrentUser(string customType, out string errorMsg)
        {

            errorMsg = string.Empty;

            if (_client != null)
            {
                var licenceId = string.Empty;
                // Admin sessions with a cached licence count only that licence's folders; every
                // other session passes an empty id to FolderGetCount and FolderGetRange.
                if (_client.IsAdminCustomer() && _licence != null)
                {
                    licenceId = _licence.id;
                }
                var cntFolder = _client.FolderGetCount(licenceId);
                var pageFolder = 0;
                var pageSizeFolder = 5;
                if (pageSizeFolder < cntFolder)
                {
                    pageSizeFolder = cntFolder;
                }
                while (pageFolder < cntFolder)
                {
                    var folders = _client.FolderGetRange(licenceId, pageFolder, pageSizeFolder);
                    foreach (var f in folders)
                    {
                        // The folder's Name is passed as the folder code; GetFiles resolves it
                        // through GetFolder, which creates a folder under that code when the
                        // lookup finds none.
                        if (!GetFiles(f.Name, customType, out errorMsg))
                        {
                            return false;
                        }
                    }
                    pageFolder += pageSizeFolder;
                }
                return true;
            }

            return false;
        }
        /// <summary>
        /// Deletes every document and then every batch of the given custom type in one folder,
        /// creating the folder if it does not exist. Admin sessions need a cached licence. Once a
        /// client is present and the licence test passes, it returns true whatever the individual
        /// delete calls report.
        /// </summary>
        public bool DeleteFiles(string folerCode, string customType, out string errorMsg)
        {

            errorMsg = string.Empty;

            if (_client != null)
            {
                if (_client.IsAdminCustomer() && _licence == null)
                {
                    return false;
                }
                var folder = GetFolder(folerCode, out errorMsg);
                if (folder != null)
                {


                    var cntBatch = _client.BatchGetCount(folder.id, string.Empty, customType, false, null);
                    int pageBatch = 0;
                    int pageSizeBatch = 5;
                    // Each fetch asks for the whole count at once, so deleting items inside the
                    // loop does not shift a later page; with 8 batches the single request is
                    // offset 0 and size 8.
                    if (pageSizeBatch < cntBatch)
                    {
                        pageSizeBatch = cntBatch;
                    }
                    while (pageBatch < cntBatch)
                    {
                        var batches = _client.BatchGetRange(folder.id, string.Empty, customType, false, null, pageBatch, pageSizeBatch);
                        if (batches != null)
                        {
                            foreach (var b in batches)
                            {
                                var cntDocument = _client.DocumentGetCount(b.id, false, string.Empty);
                                int pageDocument = 0;
                                int pageSizeDocument = 5;
                                if (pageSizeDocument < cntDocument)
                                {
                                    pageSizeDocument = cntDocument;
                                }
                                while (pageDocument < cntDocument)
                                {
                                    Document[] documents = _client.DocumentGetRange(b.id, false, string.Empty, pageDocument, pageSizeDocument);
                                    if (documents != null)
                                    {
                                        foreach (var d in documents)
                                        {
                                            // Every document is deleted before its batch.
                                            _client.DocumentDelete(d.id);
                                        }
                                    }
                                    pageDocument += pageSizeDocument;
                                }
                                _client.BatchDelete(b.id);
                            }
                        }
                        pageBatch += pageSizeBatch;
                    }
                }


                return true;
            }

            return false;


        }

        /// <summary>
        /// Downloads each document of the given custom type in one folder into the local directory
        /// and runs CheckDocument on it right after. The first failed check returns false, leaving
        /// the remaining documents not downloaded. Admin sessions need a cached licence, and a
        /// missing folder is created empty.
        /// </summary>
        public bool GetFiles(string folerCode, string customType, out string errorMsg)
        {

            errorMsg = string.Empty;

            if (_client != null)
            {
                if (_client.IsAdminCustomer() && _licence == null)
                {
                    return false;
                }
                var folder = GetFolder(folerCode, out errorMsg);
                if (folder != null)
                {


                    var cntBatch = _client.BatchGetCount(folder.id, string.Empty, customType, false, null);
                    int pageBatch = 0;
                    int pageSizeBatch = 5;
                    if (pageSizeBatch < cntBatch)
                    {
                        pageSizeBatch = cntBatch;
                    }
                    while (pageBatch < cntBatch)
                    {
                        var batches = _client.BatchGetRange(folder.id, string.Empty, customType, false, null, pageBatch, cntBatch);
                        if (batches != null)
                        {
                            foreach (var b in batches)
                            {
                                var cntDocument = _client.DocumentGetCount(b.id, false, string.Empty);
                                int pageDocument = 0;
                                // This page size is never raised, so documents are read in fives:
                                // 12 documents come from offsets 0, 5 and 10.
                                int pageSizeDocument = 5;
                                while (pageDocument < cntDocument)
                                {
                                    var documents = _client.DocumentGetRange(b.id, false, string.Empty, pageDocument, pageSizeDocument);
                                    if (documents != null)
                                    {
                                        foreach (var d in documents)
                                        {
                                            var localPath = LocalFilePath(d.Name);
                                            if (localPath == null)
                                            {
                                                continue;
                                            }
                                            var pageIndex = 0;
                                            // Blocks of 14000 bytes are requested here instead of
                                            // GetMaxBlockSize; the offset still advances by the
                                            // length actually received.
                                            var pageSize = 14000; 
                                            var data = _client.DocumentDownload(d.id, pageIndex, pageSize);
                                            if (data != null && File.Exists(localPath))
                                            {
                                                File.Delete(localPath);
                                            }

                                            while (data != null)
                                            {
                                                if (data.Length == 0)
                                                {
                                                    break;
                                                }

                                                Store(localPath, data);

                                                pageIndex += data.Length;
                                                try
                                                {
                                                    data = _client.DocumentDownload(d.id, pageIndex, pageSize);
                                                }
                                                catch(Exception)
                                                {
                                                    break;
                                                }
                                            }
                                            // The check runs even when the download loop stopped
                                            // on an exception or received nothing; names skipped
                                            // above never reach it.
                                            if (!CheckDocument(d.id, out errorMsg))
                                            {
                                                return false;
                                            }
                                        }
                                    }
                                    pageDocument += pageSizeDocument;
                                }
                            }
                        }
                        pageBatch += pageSizeBatch;
                    }
                }


                return true;
            }

            return false;


        }

        /// <summary>
        /// Returns null, meaning skip, for a null or empty name, for a name holding any character
        /// from Path.GetInvalidFileNameChars (including '/' on every platform), and for a name left
        /// empty after trimming outer whitespace and then outer dots, such as '..' or ' . '.
        /// Otherwise setting and name are joined with no separator added: downloads\ and a.pdf give
        /// downloads\a.pdf. A missing setting is null, and null plus the name is just the name,
        /// relative to the working directory.
        /// </summary>
        string LocalFilePath(string name)
        {
            if (string.IsNullOrEmpty(name)
                || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                || name.Trim().Trim('.').Length == 0)
            {
                return null;
            }
            return fullPath + name;
        }

        /// <summary>
        /// Creates the file for the first block and appends each later block, choosing by whether
        /// the file exists at the moment of the call; the stream is closed after every block.
        /// </summary>
        void Store(string path, byte[] data)
        {
            var mode = FileMode.Create;

            if (File.Exists(path))
            {
                mode = FileMode.Append;
            }

            using (var fstream = new FileStream(path, mode))
            {
                fstream.Write(data, 0, data.Length);
            }
        }
    }
    #endregion

    #region "getFolder"
    public partial class Dep
    {
        /// <summary>
        /// Returns the folder with this code, creating it with an empty second argument and reading
        /// it back when the lookup misses. Only a create call that returns an empty string counts
        /// as failure and sets _error; a null from the read-back is returned as is.
        /// </summary>
        Folder GetFolder(string folderCode, out string errorMsg)
        {
            errorMsg = string.Empty;
            if (_client != null)
            {
                var folder = _client.FolderGet(folderCode);
                if (folder == null)
                {
                    if (_client.FolderCreate(folderCode, string.Empty) == string.Empty)
                    {
                        _error = _client.GetError();
                        return null;
                    }
                    folder = _client.FolderGet(folderCode);
                }
                return folder;
            }
            return null;
        }
    }
    #endregion

    #region "UploadDocuments"
    public partial class Dep
    {
        /// <summary>
        /// Same as the four-argument overload with an empty customType, so no custom type is set on
        /// the batch.
        /// </summary>
        public bool UploadDocuments(IList<ScanFile2013> files, string folderCode, out string errorMsg)
        {
            return UploadDocuments(files, folderCode, string.Empty, out errorMsg);
        }
        /// <summary>
        /// Puts all files into one new batch in the folder, each created, sent and checked in list
        /// order. A null or empty list still creates the batch and returns true; the first failing
        /// file returns false and leaves the earlier files in the batch.
        /// </summary>
        public bool UploadDocuments(IList<ScanFile2013> files, string folderCode, string customType, out string errorMsg)
        {
            errorMsg = string.Empty;

            if (_client != null)
            {
                var folder = GetFolder(folderCode, out errorMsg);
                if (folder != null)
                {
                    string idBatch = _client.BatchCreate(folder.id, string.Empty, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                    if (string.IsNullOrEmpty(idBatch))
                    {
                        _error = _client.GetError();
                        return false;
                    }
                    if (!string.IsNullOrEmpty(customType))
                    {
                        _client.BatchSetCustomType(idBatch, customType);
                    }
                    if (files != null)
                    {
                        if (files.Count > 0)
                        {
                            var idDocument = string.Empty;

                            foreach (var f in files)
                            {
                                if (!CreateDocument(f.Name, f.Path, idBatch, out idDocument, out errorMsg))
                                {
                                    return false;
                                }
                                if (!UploadDocument(f.Path, idDocument, out errorMsg))
                                {
                                    return false;
                                }
                                if (!CheckDocument(idDocument, out errorMsg))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    return true;
                }
            }
            return false;
        }


    }

    /// <summary>
    /// Pairs the document name given to the service with the local path whose bytes and MD5 hash
    /// are uploaded.
    /// </summary>
    public class ScanFile2013
    {
        public string Path = string.Empty;
        public string Name = string.Empty;

        public ScanFile2013(string name, string path)
        {
            Name = name;
            Path = path;
        }
    }
    #endregion

    #region "UploadDocument"
    public partial class Dep
    {
        /// <summary>
        /// Single-file form of UploadDocuments: each call makes its own new batch, so two files
        /// uploaded this way end up in two batches.
        /// </summary>
        public bool UploadDocument(string fileName, string filePath, string folderCode, string customType, out string errorMsg)
        {
            errorMsg = string.Empty;

            if (_client != null)
            {
                var folder = GetFolder(folderCode, out errorMsg);
                if (folder != null)
                {
                    string idBatch = _client.BatchCreate(folder.id, string.Empty, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                    if (string.IsNullOrEmpty(idBatch))
                    {
                        _error = _client.GetError();
                        return false;
                    }
                    if (!string.IsNullOrEmpty(customType))
                    {
                        _client.BatchSetCustomType(idBatch, customType);
                    }
                    var idDocument = string.Empty;
                    if (!CreateDocument(fileName, filePath, idBatch, out idDocument, out errorMsg))
                    {
                        return false;
                    }
                    if (!UploadDocument(filePath, idDocument, out errorMsg))
                    {
                        return false;
                    }
                    if (!CheckDocument(idDocument, out errorMsg))
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }
    }
    #endregion

    #region "CreateDocument - UploadDocument - CheckDocument"
    public partial class Dep
    {
        /// <summary>
        /// MD5 of the file's contents as 32 lowercase hex characters: BitConverter gives pairs like
        /// AB-0F, which become ab0f once the dashes are removed and the case is lowered. A missing
        /// file yields an empty string, which CreateDocument then passes to the service as the
        /// hash.
        /// </summary>
        string ComputeHash(string path)
        {
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            var hash = string.Empty;
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(path))
                {
                    hash = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower();
                }
            }

            return hash;
        }
        /// <summary>
        /// Registers the document by name and hash in the batch before any bytes are sent; the
        /// returned id is what UploadDocument and CheckDocument use. An empty or null id counts as
        /// failure and stores _error.
        /// </summary>
        bool CreateDocument(string fileName, string filePath, string idBatch, out string idDocument, out string errorMsg)
        {
            errorMsg = string.Empty;
            idDocument = string.Empty;

            if (_client != null)
            {
                var hash = ComputeHash(filePath);

                idDocument = _client.DocumentCreate(idBatch, fileName, hash);
                if (string.IsNullOrEmpty(idDocument))
                {
                    _error = _client.GetError();
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends the file in blocks of GetMaxBlockSize bytes, one DocumentSendByte call per block,
        /// in order. With a 4096 limit and 10000 bytes the blocks are 4096, 4096 and a final
        /// 1808-byte buffer sized to the remainder. An empty file sends nothing and returns true, a
        /// refused block returns false without setting _error, and a null client also returns true.
        /// </summary>
        bool UploadDocument(string filePath, string idDocument, out string errorMsg)
        {
            errorMsg = string.Empty;
            if (_client != null)
            {
                // pageIndex holds the block length, not an offset, and is lowered for the final
                // partial block.
                int pageIndex = _client.GetMaxBlockSize();
                // The whole file is read into memory at once; File.ReadAllBytes throws when the
                // file is missing or unreadable.
                var fileData = File.ReadAllBytes(filePath);
                var buffer = new byte[pageIndex];

                int start = 0;

                while (start < fileData.Length)
                {
                    if ((start + pageIndex) > fileData.Length)
                    {
                        pageIndex = fileData.Length - start;
                        // DocumentSendByte receives the whole array, so a shorter buffer is needed
                        // for the remainder; the full-size one would also send leftover bytes from
                        // the previous block.
                        buffer = new byte[pageIndex];

                    }
                    for (int i = start; i < (start + pageIndex); ++i)
                    {
                        buffer[i - start] = fileData[i];
                    }
                    if (!_client.DocumentSendByte(idDocument, buffer))
                    {
                        return false;
                    }
                    start += pageIndex;
                }
            }
            return true;
        }

        /// <summary>
        /// Asks the service to verify the uploaded document; a refusal stores _error and returns
        /// false, and a null client counts as success.
        /// </summary>
        bool CheckDocument(string idDocument, out string errorMsg)
        {
            errorMsg = string.Empty;
            if (_client != null)
            {
                if (!_client.DocumentCheck(idDocument))
                {
                    _error = _client.GetError();
                    return false;
                }
            }
            return true;

        }
    }
    #endregion

    #region "DisableAccount"
    public partial class Dep
    {
        /// <summary>
        /// Deletes the user with this login after an admin login on the current client, or on a new
        /// configuration-built client when none exists yet. Non-admin customers and unknown logins
        /// get true with nothing deleted; only a refused admin login or a failed delete returns
        /// false, and only the latter sets _error.
        /// </summary>
        public bool DisableAccount(string loginAdmin, string passwordAdmin, string login, string password, out string errorMsg)
        {
            errorMsg = string.Empty;

            // An existing client, including one already logged off, is reused for this admin
            // login.
            if (_client == null)
            {
                _client = new DepServiceClient();
            }

            if (!_client.AuthenticateUser("ObdaLinOnWeb", "", loginAdmin, passwordAdmin))
            {
                return false;
            }


            if (_client.IsAdminCustomer())
            {
                if (_client.UserExists(login))
                {
                    if (!_client.UserDelete(login))
                    {
                        _error = _client.GetError();
                        return false;
                    }
                }
            }
            return true;
        }
    }
    #endregion
}
