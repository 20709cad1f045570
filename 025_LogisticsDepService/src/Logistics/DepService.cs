/*
 * Wraps a data-exchange client so callers can sign in, manage folders, modules and contacts, check
 * Peppol receivers and upload document files in batches. Results come back as Res objects, strings
 * or booleans. Most public operations first call GetToken, which configures the client with
 * ApplicationId and Endpoint and caches the session token in tokenSession for later calls. The
 * shared fields Result, tokenSession, batchId and LastErrorMsg carry state from one call to the
 * next, so one instance serves one session and one batch at a time. UploadDocument chains
 * successive uploads into one batch through batchId, then closes the batch when it finishes or
 * deletes it when an upload fails, while Log buffers messages that SaveLog appends to Logfile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using Obdalin.DataExchange;
using System.Diagnostics;

using ObdaLin.DEP.SDK.DotNet.Client.OM.Peppol;

namespace Logistics
{
    public class DepService
    {
        /// <summary>
        /// The client that every remote call goes through; created in the constructor and
        /// configured again by each GetToken call that actually connects.
        /// </summary>
        public Obdalin.DataExchange.DepService oDataExchange;
        /// <summary>
        /// Latest client result, overwritten by most remote calls and read right after each one;
        /// GetFolderList reads its List and ListId arrays, UploadDocument its Id.
        /// </summary>
        public Obdalin.DataExchange.Result Result;
        /// <summary>
        /// An empty or null string disables file output in Log and SaveLog.
        /// </summary>
        public string Logfile { get; set; }     // This a the complete path to log file, please set it with empty string "" if you would not see any log file.
        /// <summary>
        /// When true and Logfile is set, Log also appends each message to the file at once, with a
        /// time stamp.
        /// </summary>
        public bool DebugActive { get; set; }
        /// <summary>
        /// Empty means no open session; set by a successful connecting GetToken and cleared by
        /// CloseTokenSession and Disconnect.
        /// </summary>
        public string tokenSession = "";
        /// <summary>
        /// While still empty, the next connecting GetToken replaces it with its default endpoint,
        /// which then sticks.
        /// </summary>
        public string Endpoint = "";
        /// <summary>
        /// Id of the batch that UploadDocument is filling; empty or "0" means none. CloseBatch
        /// clears it only when the close succeeds.
        /// </summary>
        public string batchId = "";
        /// <summary>
        /// Set by GetToken on failure or exception, and copied into the connection error text of
        /// the other methods.
        /// </summary>
        public string LastErrorMsg = "";

        private string _version = "";
        /// <summary>
        /// Handed to the client through SetApplication on every connecting GetToken, so a change
        /// made by ChangeApplicationId only affects connections made afterwards.
        /// </summary>
        public string ApplicationId = "<application-id>";
        /// <summary>
        /// In-memory log buffer: Log appends to it, and SaveLog and ClearLog empty it.
        /// </summary>
        private StringBuilder LogMessages = new StringBuilder();
        /// <summary>
        /// Language letter whose first character Localize reads; the shorter GetToken and
        /// CheckIdIsPeppolCustomer overloads pass it on. It starts as "F".
        /// </summary>
        private string UserLanguage = "";

//--------------------------------------------------------------------------------------

        public DepService()
        {
            // Logfile is not set yet at this point, so this message only goes to the buffer.
            Log("Constructeur");
            this.oDataExchange = new Obdalin.DataExchange.DepService();
            UserLanguage = "F";
        }

//--------------------------------------------------------------------------------------

        public void SetUserLanguage(string pcLanguage)
        {
            // Stored as given; Localize reads its first character, so it must not be empty.
            Log("SetUserLanguage");
            UserLanguage = pcLanguage;
        }

//--------------------------------------------------------------------------------------

        public void ChangeApplicationId(string pcApplicationId)
        {
            // A cached token is kept, so the new id is only sent on the next GetToken that
            // connects.
            Log("Changement de l'application ID en : " + pcApplicationId);
            ApplicationId = pcApplicationId;
        }

//--------------------------------------------------------------------------------------

        public void SaveLog()
        {

            // Without a log file the buffer is kept rather than cleared, so messages keep
            // collecting until ClearLog. With DebugActive on, messages that Log already wrote to
            // the file are written again here, without a time stamp.
            if (!string.IsNullOrEmpty(Logfile))
            {
                string lcLog;
                
                lcLog = this.GetLog();
                File.AppendAllText(Logfile, lcLog);
                this.ClearLog();
            }
            
        }

//--------------------------------------------------------------------------------------

        public string GetLog()
        {
            return LogMessages.ToString();
        }

//--------------------------------------------------------------------------------------

        public void ClearLog()
        {
            LogMessages.Clear();
        }

//--------------------------------------------------------------------------------------

        public void Log(string Message)
        {
            // The buffered line has no time stamp; only the direct file write adds dt in long time
            // form.
            DateTime dt = DateTime.Now;
            LogMessages.AppendLine("" + Message);
            if (DebugActive)
            {
                if (!string.IsNullOrEmpty(Logfile))
                {
                    File.AppendAllText(Logfile, dt.ToLongTimeString() + " : " + Message + "\r\n");
                }
            }
        }

//--------------------------------------------------------------------------------------

        public void ChangeEndpointService(string pcEndPoint = "")
        {
            // An empty argument makes the next connecting GetToken fall back to its default
            // endpoint.
            Log("Changement du EndPoint : " + pcEndPoint);
            Endpoint = pcEndPoint;
        }

//--------------------------------------------------------------------------------------

        public Res GetToken(string pcLogin, string pcPassword, bool plForce)
        {
            // Keeps the current UserLanguage. A call with three arguments binds to this overload
            // rather than to the one with an optional language.
            return GetToken(pcLogin, pcPassword, plForce, UserLanguage);
        }

//--------------------------------------------------------------------------------------

        public Res GetToken(string pcLogin, string pcPassword, bool plForce, string pcLanguage="F")
        {
            Log("GetToken :\n Login : " + pcLogin);
            // The language is stored even when the cached token is reused below.
            UserLanguage = pcLanguage;
            Res lres = new Res();
            // With a cached token and no plForce, nothing is sent and the result carries only
            // IsSuccess true, with no ErrorDesc or ResultString. plForce true always reconnects
            // and replaces tokenSession on success.
            if (!plForce && !string.IsNullOrEmpty(this.tokenSession))
            {
                lres.IsSuccess = true;
                return lres;
            }
            try
            {
                // The application id and endpoint are pushed to the client on every connect, so
                // ChangeApplicationId and ChangeEndpointService apply here.
                oDataExchange.SetApplication(ApplicationId);

                if(Endpoint == "")
                {
                    Endpoint = "https://prd.obdalinapis.be/dep/v1/api";
                }


                // The secure flag follows a plain substring test: any endpoint containing "https"
                // anywhere turns it on.
                if (Endpoint.Contains("https"))
                    oDataExchange.SetSecureConnexion(true);
                else
                    oDataExchange.SetSecureConnexion(false);

                oDataExchange.SetEndPoint(Endpoint);
                //Connect to set a new token

                this.Result = this.oDataExchange.GetTokenSession(pcLogin, pcPassword);
                // lres takes ErrorCode, Id, IsSuccess and ResultString from the client result;
                // ErrorDesc is overwritten afterwards on both paths.
                lres = FillRes(Result);

                if (!this.Result.IsSuccess)
                {
                    // On failure tokenSession is not touched, so an earlier token, if any, stays
                    // in place.
                    this.LastErrorMsg = this.Result.ErrorMessage;
                    lres.ErrorDesc = "Connexion error : Endpoint : " + Endpoint + "\n" + this.LastErrorMsg;
                    Log("Erreur : " + Result.ErrorMessage + "\n" + Endpoint + "\n" + this.LastErrorMsg);
                    return lres;
                }
                this.tokenSession = Result.TokenSession;
                Log("GetToken Result : OK");
                lres.ErrorDesc = "GetToken Result : OK";

                return lres;
            }
            catch (Exception e)
            {
                // If the exception is thrown before FillRes, lres is still the fresh Res with
                // IsSuccess false. The error text includes the inner exception and the stack
                // trace.
                this.LastErrorMsg = e.Message;
                Log("GetToken Result:\n error : " + e.Message + "\n" + e.InnerException + "\n" + e.StackTrace);
                lres.ErrorDesc = "GetToken Result:\n error : " + e.Message + "\n" + e.InnerException + "\n" + e.StackTrace;
                return lres;
            }

        }

//--------------------------------------------------------------------------------------

        public bool CloseTokenSession(string pcTokenSession = "")
        {
            Log("CloseTokenSession");
            try
            {
                // An empty argument means the instance's own token. Whichever token is closed,
                // tokenSession is cleared afterwards.
                if (pcTokenSession == "")
                {
                    pcTokenSession = this.tokenSession;
                }
                this.oDataExchange.CloseSession(pcTokenSession);
                this.tokenSession = "";
            }
            catch (Exception)
            {
                // When closing throws, tokenSession keeps its value.
                return false;
            }

            return true;
        }

//--------------------------------------------------------------------------------------



        public HistoryFile[] GetPeppolHistory(string pcFolderid, int pnOnlyIndex = -1, bool plGet_status = false)
        {
            Log("GetPeppolHistory");

            
            // -1 marks "no single index" and becomes null for the client; any other value,
            // including other negative ones, is passed on as given.
            int? lnOnlyIndex = null;
            if (pnOnlyIndex != -1)
                lnOnlyIndex = pnOnlyIndex;

            Obdalin.DataExchange.Result lResult = new Obdalin.DataExchange.Result();
            // The client fills lResult by reference but it is not inspected here; the returned
            // collection is copied into an array.
            var lhistoryFiles = this.oDataExchange.GetPeppolHistoryRest(ref lResult, pcFolderid, lnOnlyIndex, plGet_status);

            
                
                return lhistoryFiles.ToArray();
            
        }

//--------------------------------------------------------------------------------------

        public Res FillRes(Obdalin.DataExchange.Result poResult)
        {
            // Copies field by field from the client's Result into this file's Res type:
            // ErrorMessage goes into ErrorDesc and the other four fields keep their names.
            Log("FillRes");
            Res laResult = new Res();
            laResult.ErrorCode = poResult.ErrorCode;
            laResult.ErrorDesc = poResult.ErrorMessage;
            laResult.Id = poResult.Id;
            laResult.IsSuccess = poResult.IsSuccess;
            laResult.ResultString = poResult.ResultString;
            return laResult;
        }

//--------------------------------------------------------------------------------------

        public string Version
        {
            get
            {
                return this._version;
            }
            set
            {
                this._version = value;
            }
        }

//--------------------------------------------------------------------------------------

        public Res GetLicenceId(string pcLogin, string pcPassword, string pcLicence)
        {
            // A failed sign-in gives ErrorCode 1 and a refusal from the service gives ErrorCode 2.
            // On success only IsSuccess is set, and the session stays open.
            Log("GetLicenceId");
            Res res = new Res();
            if (!GetToken(pcLogin, pcPassword, false).IsSuccess)
            {
                res.IsSuccess = false;
                res.ErrorCode = 1;
                res.ErrorDesc = "Connexion error : " + this.LastErrorMsg;
                return res;
            }
            // Uses tokenSession, which the GetToken call above has just set or reused.
            Obdalin.DataExchange.Result r = oDataExchange.GetLicenseId(tokenSession, pcLicence);

            res.IsSuccess = true;
            if (!r.IsSuccess)
            {
                res.ErrorCode = 2;
                res.IsSuccess = false;
                res.ErrorDesc = r.ErrorMessage;
            }
            return res;
        }

//--------------------------------------------------------------------------------------

        public Res GetCurrentUser(string pcLogin, string pcPassword)
        {
            // Follows the same pattern as GetLicenceId: 1 for sign-in failure, 2 for a service
            // refusal, with the session left open.
            Log("GetLicenceId");
            Res res = new Res();
            if (!GetToken(pcLogin, pcPassword, false).IsSuccess)
            {
                res.IsSuccess = false;
                res.ErrorCode = 1;
                res.ErrorDesc = "Connexion error : " + this.LastErrorMsg;
                return res;
            }
            Obdalin.DataExchange.Result r = oDataExchange.UserGetCurrent(tokenSession);

            res.IsSuccess = true;
            if (!r.IsSuccess)
            {
                res.ErrorCode = 2;
                res.IsSuccess = false;
                res.ErrorDesc = r.ErrorMessage;
            }
            return res;
        }



//--------------------------------------------------------------------------------------

        public string GetSerialFromObdaLinId(string pcLogin, string pcPassword, ref string pcErrorMsg)
        {
            // Forces a fresh connection, then reads the serial from the client's _Profile rather
            // than from a Result. A failed connection returns "", puts the message in pcErrorMsg
            // and drops any session.
            if (!GetToken(pcLogin, pcPassword, true).IsSuccess)
            {
                pcErrorMsg = LastErrorMsg;
                Disconnect();
                return "";
            }

            return oDataExchange._Profile.license.serial;
        }

//--------------------------------------------------------------------------------------

        public Res GetFolderList(string pcLicenceCode, string pcLogin, string pcPassword, string pcErrorMessage)
        {
            // Forces a new token, checks the license, then lists folders. Each failing step
            // disconnects and returns ErrorCode 1, 2 or 3, while success leaves the session open.
            Log("GetFolderList :\n pcLicenceCode : " + pcLicenceCode + " pcLogin : " + pcLogin);
            Res lres = new Res();
            pcErrorMessage = "";
            if (!GetToken(pcLogin, pcPassword, true).IsSuccess)
            {
                lres.IsSuccess = false;
                lres.ErrorCode = 1;
                lres.ErrorDesc = "Connexion error : " + this.LastErrorMsg;
                Disconnect();
                return lres;
            }
            Result = oDataExchange.GetLicenseId(tokenSession, pcLicenceCode);
            if (!Result.IsSuccess)
            {
                lres.IsSuccess = false;
                lres.ErrorCode = 2;
                lres.ErrorDesc = "License Error : " + Result.ErrorMessage;
                Disconnect();
                return lres;
            }
            Result = oDataExchange.FolderGetListFromUser(tokenSession, pcLicenceCode, pcLogin);
            if (!Result.IsSuccess)
            {
                lres.IsSuccess = false;
                lres.ErrorCode = 3;
                lres.ErrorDesc = "FolderGetListFromUser Error : " + Result.ErrorMessage;
                Disconnect();
                return lres;
            }
            // Result.List and Result.ListId are read as parallel arrays, entry i of each forming
            // one Folder. For example, names ["A","B"] and ids ["1","2"] give
            // <root><Folder><Name>A</Name><Id>1</Id></Folder><Folder><Name>B</Name><Id>2</Id></Folder></root>.
            XmlDocument xml = new XmlDocument();
            XmlElement root = xml.CreateElement("root");
            XmlElement elmt, name, id;
            short i;
            for (i = 0; i < Result.List.Length; i++)
            {
                elmt = xml.CreateElement("Folder");
                name = xml.CreateElement("Name");
                name.InnerText = Result.List[i];
                elmt.AppendChild(name);
                id = xml.CreateElement("Id");
                id.InnerText = Result.ListId[i];
                elmt.AppendChild(id);
                root.AppendChild(elmt);
            }
            xml.AppendChild(root);
            // The document's InnerXml, without an XML declaration, becomes ResultString; ErrorCode
            // stays 0.
            lres.ResultString = xml.InnerXml;
            lres.IsSuccess = true;
            return lres;
        }

//--------------------------------------------------------------------------------------

        public string AddModulePeppolOnFolder(string pcLogin, string pcPassword, string pcFolderId)
        {
            // Fixes the module type to the client's Peppol folder module.
            return AddModuleOnFolder(pcLogin, pcPassword, pcFolderId, oDataExchange.ModulePEPPOLFolder);
        }

//--------------------------------------------------------------------------------------

        public string AddModuleOnFolder(string pcLogin, string pcPassword, string pcFolderId, string pcCustomTypeModule)
        {
            // Returns "" on success and a message otherwise, so callers test for the empty string.
            Log("GetFolderList :\n pcLogin : " + pcLogin + "\n pcFolderId" + pcFolderId + "\n pcCustomTypeModule" + pcCustomTypeModule);
            //get token
            if (!GetToken(pcLogin, pcPassword, false).IsSuccess)
            {
                Log("GetFolderList Result : Connexion error: " + this.LastErrorMsg);
                return "Connexion error : " + this.LastErrorMsg;
            }

            Result = oDataExchange.ModuleAddFolder(tokenSession, pcFolderId, pcCustomTypeModule, "");
            if (!Result.IsSuccess)
            {
                Log("GetFolderList Result : Cannot add module : " + Result.ErrorMessage);
                return "Cannot add module : " + Result.ErrorMessage;
            }

            return "";
        }

//--------------------------------------------------------------------------------------

        public bool UpdateContact(string pcFolderId, string pcCompanyName, string pcPhone, string pcEmail, string pcVatNumber, string pcAddress, string pcZip, string pcCountry, string pcCity)
        {
            // Uses the current tokenSession without obtaining one, so a token must already be
            // held. The client's result is not read, and true is returned regardless.
            oDataExchange.CheckContactFolder(tokenSession, pcFolderId,
                                                            pcCompanyName,
                                                            pcPhone,
                                                            pcEmail,
                                                            pcVatNumber,
                                                            pcAddress,
                                                            pcZip,
                                                            pcCountry,
                                                            pcCity);
            return true;
        }

//--------------------------------------------------------------------------------------

        public string CreateFolder(string pcLogin, string pcPassword, string pcFolderName, string pcVatNumber, string pcCompanyName, string pcPhone, string pcEmail, string pcAddress, string pcZip, string pcCountry, string pcCity, string pcErrorMessage)
        {
            Log("GetFolderList :\n pcLogin : " + pcLogin + "\n pcFolderName" + pcFolderName + "\n pcVatNumber" + pcVatNumber);
            pcErrorMessage = "";
            //get token
            if (!GetToken(pcLogin, pcPassword, false).IsSuccess)
            {
                Log("GetFolderList result :\nConnexion error : " + this.LastErrorMsg);
                pcErrorMessage = "Connexion error : " + this.LastErrorMsg;
                return "";
            }

            // The first lookup uses the login-aware call with true as its fourth argument. If it
            // fails, the method returns "" and gives no folder id.
            Result = oDataExchange.GetFolderByCodeWithLogin(tokenSession, pcFolderName, pcVatNumber, true, pcLogin);
            if (!Result.IsSuccess)
            {
                Log("GetFolderList result:\nCreate Folder Error. " + Result.ErrorMessage);
                pcErrorMessage = "Create Folder Error. " + Result.ErrorMessage;
                return "";
            }

            // Kept as the fallback id and as the folder whose contact gets updated.
            string lcFolderId = Result.Folder.id;

            // The contact is updated only when this second lookup succeeds. The returned id comes
            // from this second Result when it succeeds, otherwise from lcFolderId.
            Result = oDataExchange.GetFolderByCode(tokenSession, pcFolderName, pcVatNumber, false);
            if (Result.IsSuccess)
            {
                UpdateContact(lcFolderId, pcCompanyName, pcPhone, pcEmail, pcVatNumber, pcAddress, pcZip, pcCountry, pcCity);
            }
            return Result.IsSuccess ? Result.Folder.id : lcFolderId;
        }

//--------------------------------------------------------------------------------------

        private string GetCustomType(string pcCustomType)
        {
            string lcResult = "";
            // Matching ignores case through ToLower, and any name not listed, including an empty
            // one, maps to CustomTypeUBL. For example, "PEPPOL" gives CustomTypePEPPOL. A null
            // name throws here, outside any try block.
            switch (pcCustomType.ToLower())
            {
                case "approbation":
                    lcResult = oDataExchange.CustomTypeApprobation;
                    break;
                case "babelwayedidelivery":
                    lcResult = this.oDataExchange.CustomTypeBabelwayEDIDelivery;
                    break;
                case "babelwayediinvoice":
                    lcResult = oDataExchange.CustomTypeBabelwayEDIInvoice;
                    break;
                case "babelwayediorder":
                    lcResult = oDataExchange.CustomTypeBabelwayEDIOrder;
                    break;
                case "babelwayublinvoice":
                    lcResult = oDataExchange.CustomTypeBabelwayUBLInvoice;
                    break;
                case "dashboard":
                    lcResult = oDataExchange.CustomTypeDashboard;
                    break;
                case "disputedoc":
                    lcResult = oDataExchange.CustomTypeDisputeDoc;
                    break;
                case "scandoc":
                    lcResult = oDataExchange.CustomTypeScanDoc;
                    break;
                case "peppol":
                    lcResult = oDataExchange.CustomTypePEPPOL;
                    break;
                default:
                    lcResult = oDataExchange.CustomTypeUBL;
                    break;
            }

            return lcResult;
        }

//--------------------------------------------------------------------------------------

        public bool UploadDocument(string pcLicenseCode,
                                   string pcLogin,
                                   string pcPassword,
                                   string pcFolderName, string pcFolderId,
                                   string pcDirectory,
                                   string pcFileArray, string pcSenderVatNumber,
                                   bool plIsSenderEnterpriseNumber, string pcReceiverVatNumber,
                                   bool plIsReceiverEnterpriseNumber, string pcCustomType, string pcJnlCode,
                                   out string pcErrorMsg, out int pnErrorNum)
        {
            // Passes an empty Peppol format type and leaves the defaults in place: the batch is
            // closed at the end and no invoice folder is created.
            return UploadDocument(pcLicenseCode, pcLogin, pcPassword, pcFolderName, pcFolderId, pcDirectory, pcFileArray, pcSenderVatNumber, plIsSenderEnterpriseNumber, pcReceiverVatNumber, plIsReceiverEnterpriseNumber, pcCustomType, pcJnlCode, "", out pcErrorMsg, out pnErrorNum);
        }

//--------------------------------------------------------------------------------------

        public bool UploadDocument(string pcLicenseCode,
                                   string pcLogin,
                                   string pcPassword,
                                   string pcFolderName, string pcFolderId,
                                   string pcDirectory,
                                   string pcFileArray, string pcSenderVatNumber,
                                   bool plIsSenderEnterpriseNumber, string pcReceiverVatNumber,
                                   bool plIsReceiverEnterpriseNumber, string pcCustomType, string pcJnl, string pcPeppolFormatType,
                                   out string pcErrorMsg, out int pnErrorNum, bool plStayOpen = false, bool plCreateInvoiceFolder = false)
        {
            Log("UploadDocument :\n pcLicenseCode : " + pcLicenseCode + "\n pcLogin : " + pcLogin + "\n pcFolderName : " + pcFolderName + "\n pcFolderId : " + pcFolderId + "\n pcDirectory : " + pcDirectory + "\n pcFileArray : " + pcFileArray + "\n pcSenderVatNumber : " + pcSenderVatNumber + "\n plIsSenderEnterpriseNumber : " + plIsSenderEnterpriseNumber.ToString() + "\n pcReceiverVatNumber : " + pcReceiverVatNumber + "\n plIsReceiverEnterpriseNumber : " + plIsReceiverEnterpriseNumber.ToString() + "\n pcCustomType : " + pcCustomType + "\n pcJnlCode : " + pcJnl + "\nplDepStayOpen : " + plStayOpen.ToString());
            //init result
            pcErrorMsg = "";
            pnErrorNum = 0;

            //get journal and document type
            string lcInvoiceFolderCode, DocType;

            // A non-empty pcJnl holds "folderCode;journal". For example, "INV; CC " gives
            // lcInvoiceFolderCode "INV" and lcJnl "CC". It needs at least one ';', because index 1
            // is read before any try block.
            lcInvoiceFolderCode = "";
            string lcJnl = "";
            if (pcJnl != "")
            {
                string[] larrayJournalInfo = pcJnl.Split(';');
                lcInvoiceFolderCode = larrayJournalInfo[0].Trim();
                lcJnl = larrayJournalInfo[1].Trim();
            }

            //get token
            if (!GetToken(pcLogin, pcPassword, false).IsSuccess)
            {
                pcErrorMsg = "Connexion error : " + this.LastErrorMsg;
                Log("UploadDocument :\n Connexion error : " + this.LastErrorMsg);
                return false;
            }

            //formate ctype
            DocType = GetCustomType(pcCustomType);

            //Check customer VAT number formated
            if (pcReceiverVatNumber.Trim() == "")
            {
                // The receiver VAT is checked only after GetToken, so an empty value still opens
                // or reuses a session; a null value throws on Trim.
                pcErrorMsg = "The vatnumber of customer is not filled";
                Log("UploadDocument :\n VatNumber : " + pcErrorMsg);
                return false;
            }

            //Check InvoiceFolder
            if (lcInvoiceFolderCode != "" & plCreateInvoiceFolder)
            {
                // Runs only when a folder code was given and plCreateInvoiceFolder is true; the
                // journal list is fetched by license code and folder name.
                Result = oDataExchange.GetJournalList(tokenSession, pcLicenseCode, pcFolderName);

                if (!Result.IsSuccess)
                {
                    pcErrorMsg = "Create journal error : " + Result.ErrorMessage;
                    Log("Create journal error : " + Result.ErrorMessage);
                    return false;
                }
                Boolean lFolderExiste = false;
                for (int i = 0; i < Result.List.Length; i++)
                {
                    // An existing journal counts as a match when its upper-cased name equals the
                    // code as trimmed from pcJnl.
                    if (Result.List[i].ToUpper() == lcInvoiceFolderCode)
                    {
                        lFolderExiste = true;
                    }
                }

                // The journal is created by folder id and folder name with the type argument 2,
                // and its result is not read.
                if (!lFolderExiste)
                    oDataExchange.CreateJournal(tokenSession, pcFolderId, pcFolderName, lcInvoiceFolderCode, 2);
            }


            //check peppol
            if (DocType == oDataExchange.CustomTypePEPPOL)
            {
                // Peppol documents need the Peppol module on the folder. pcErrorMsg is still empty
                // here, so the stored message begins with a line break.
                Obdalin.DataExchange.Result r = oDataExchange.ModuleGetFolder(tokenSession, pcFolderId, oDataExchange.ModulePEPPOLFolder, false);
                if (!r.IsSuccess)
                {
                    pcErrorMsg += "\r\nLe module peppol n'existe pas.";
                    Log(pcErrorMsg);
                    return false;
                }
            }

            //recuperation de tous les fichiers
            DirectoryInfo DirInfo = new DirectoryInfo(pcDirectory);
            if (!DirInfo.Exists)
            {
                pcErrorMsg = "Folder doesn't exist";
                Log("Folder doesn't exist");
                return false;
            }
            IList<ScanFile> files = new List<ScanFile>();
            // pcFileArray is a ';'-separated list of base names, and empty entries are skipped.
            // Each name is used as a search pattern in pcDirectory, with any extension or, for
            // Peppol, only .xml, so one name can upload several files.
            string[] larrayFiles = pcFileArray.Split(';');
            foreach (string lcFile in larrayFiles)
            {
                if (lcFile != "")
                {
                    string lcExt = lcFile + ".*";
                    if (DocType == oDataExchange.CustomTypePEPPOL)
                    {
                        lcExt = lcFile + ".xml";
                    }

                    FileInfo[] FilesOfFolder = DirInfo.GetFiles(lcExt);
                    foreach (FileInfo file in FilesOfFolder)
                    {
                        // Cleared for each file so that a result left from an earlier file is
                        // never read for this one.
                        this.Result = null;
                        // "0" marks a file that was only reported and not uploaded.
                        string lcFileId = "0";
                        try
                        {

                            //formating vat number
                            String lcSenderVatNumber = pcSenderVatNumber.Replace(".", "").Replace(" ", "").Replace(":", "").Trim();
                            // The characters '.', ' ' and ':' are removed, and when exactly 11
                            // characters follow the first two, a '0' is inserted after those two.
                            // For example, "AB 1234.567.8901" becomes "AB12345678901", then
                            // "AB012345678901". A value shorter than two characters throws and is
                            // caught below.
                            if (lcSenderVatNumber.Substring(2).Length == 11)
                            {
                                lcSenderVatNumber = lcSenderVatNumber.Substring(0, 2) + "0" + lcSenderVatNumber.Substring(2);
                            }

                            String lcReceiverVatNumber = pcReceiverVatNumber.Replace(".", "").Replace(" ", "").Replace(":", "").Trim();
                            // The receiver number goes through the same rule. The upload calls
                            // below still pass the raw pcSenderVatNumber, not this formatted
                            // value.
                            if (lcReceiverVatNumber.Substring(2).Length == 11)
                            {
                                lcReceiverVatNumber = lcReceiverVatNumber.Substring(0, 2) + "0" + lcReceiverVatNumber.Substring(2);
                            }
                            //end formating vat number

                            //chech quand à la vat du client
                            if (plIsSenderEnterpriseNumber == false && lcSenderVatNumber.Length == 10)
                            {
                                // If the sender is not flagged as an enterprise number and its
                                // formatted value has 10 characters, it is taken to lack a country
                                // prefix. The message is appended, this file is skipped and the
                                // loop goes on, so the call ends false.
                                pcErrorMsg += "\r\nIl manque le code pays du numéro de tva : " + lcSenderVatNumber;
                            }
                            //Store file in DEP
                            else if (DocType == oDataExchange.CustomTypePEPPOL)
                            {

                                // A journal of "CC" sends the document as CreditNote; any other
                                // journal, including an empty one, sends it as Invoice.
                                String lcContent = "";
                                if (lcJnl == "CC")
                                {
                                    lcContent = "CreditNote";
                                }
                                else
                                {
                                    lcContent = "Invoice";
                                }
                                Obdalin.DataExchange.Result lResult = null;

                                //set the country code
                                lcReceiverVatNumber = GetCountryCode(lcReceiverVatNumber.Substring(0, 2), plIsReceiverEnterpriseNumber) + ";" + lcReceiverVatNumber;
                                // For example, receiver "BE0123456789" with
                                // plIsReceiverEnterpriseNumber false gives "9956;BE0123456789",
                                // and the prefix test then strips ";BE" to give "9956;0123456789".
                                // With the flag true it stays "9925;BE0123456789". Even "ZZZ;" is
                                // four characters long, so Substring(0,4) always has enough input.
                                if (lcReceiverVatNumber.Substring(0, 4) == "9956") //9956 = BE VAT , Test for checking peppol return an erroneous 9956 + BE , instead of 9925 + BE when enterprisenumber = true
                                    lcReceiverVatNumber = lcReceiverVatNumber.Replace(";BE", ";");   
                                // Continuing the example, the lookup value becomes
                                // "9956;0123456789;Invoice;" when pcPeppolFormatType is empty.
                                string lcUser = lcReceiverVatNumber + ";" + lcContent + ";" + pcPeppolFormatType;

                                //Receiver exist ?
                                lResult = this.oDataExchange.InvokeMethod(tokenSession, pcLicenseCode, this.oDataExchange.PluginPEPPOLCodabox, "RECEIVER:EXISTS", lcUser);

                                if (lResult.ResultString == "TRUE")
                                {
                                    // Peppol uploads pass pcFolderName, while the other branch
                                    // passes an empty folder name. Both hand over the current
                                    // batchId, and they pass the invoice folder code only when
                                    // plCreateInvoiceFolder is set.
                                    Result = this.oDataExchange.UploadDocument(tokenSession, pcLogin, file.Name, pcDirectory, "", pcFolderName, pcFolderId, pcSenderVatNumber, DocType, "", batchId, 0, null, null, (plCreateInvoiceFolder?lcInvoiceFolderCode:""));
                                    if (!this.Result.IsSuccess)
                                    {
                                        pcErrorMsg = this.Result.ErrorMessage;
                                        // A failed upload discards the whole batch built so far,
                                        // replaces any earlier messages and ends the call at once.
                                        if (batchId != "")
                                            DeleteCurrentBatch("");
                                        return false;
                                    }
                                    lcFileId = this.Result.Id;
                                }
                                else
                                {
                                    if (lResult.ResultString == "")
                                    {
                                        pcErrorMsg += "\r\nDocument non envoyé car aucun retour sur l'existance de ce numéro de tva n'a été donné (" + lcReceiverVatNumber + " - " + file.Name + ")";
                                    }
                                    else
                                    {
                                        if (lResult.ResultString == "BADFORMAT")
                                        {
                                            pcErrorMsg += "\r\nLe format Peppol utilisé n'est pas supporté par le destinataire (" + pcPeppolFormatType + ")";
                                        }
                                        else
                                        {
                                            if (lResult.ResultString == "FALSE")
                                            {
                                                pcErrorMsg += "\r\nCette facture n'a pas été envoyée car le client n'est pas enregistré sur le réseau peppol (" + lcReceiverVatNumber + " - " + file.Name + ")";
                                            }
                                            else
                                            {
                                                // Any other reply text is appended as the detail of
                                                // the error.
                                                if (lResult.ResultString != "FALSE" && lResult.ResultString != "TRUE" && lResult.ResultString != "")
                                                {
                                                    pcErrorMsg += "\r\nUne erreur est survenue dans la vérification du numéro de TVA (" + lcReceiverVatNumber + " - " + file.Name + ") " + lResult.ResultString;
                                                }
                                            }
                                        }
                                    }
                                }
                                
                            }
                            else
                            {
                                Result = this.oDataExchange.UploadDocument(tokenSession, pcLogin, file.Name, pcDirectory, "", "", pcFolderId,
                                                                     pcSenderVatNumber, DocType, "", batchId, 0, null, null, (plCreateInvoiceFolder?lcInvoiceFolderCode:""));
                                if (!this.Result.IsSuccess) 
                                {
                                    pcErrorMsg = this.Result.ErrorMessage; 
                                    Log(pcErrorMsg);
                                    if (batchId != "")
                                        DeleteCurrentBatch("");
                                    return false; 
                                }
                                lcFileId = this.Result.Id;
                            }
                            // Each successful upload's id becomes batchId, and it is passed to the
                            // next UploadDocument call so later files join the same batch. When a
                            // file is only reported and not uploaded, lcFileId stays "0" and batchId
                            // keeps its previous value.
                            if (lcFileId != "0")
                                batchId = lcFileId;
                        }
                        catch (Exception e)
                        {
                            // An exception from formatting, the receiver lookup or the upload ends
                            // the call with the full text and drops the batch, just as a failed
                            // upload does.
                            pcErrorMsg = e.Message + "\n" + e.InnerException + "\n" + e.StackTrace;
                            Log(pcErrorMsg);
                            if (batchId != "")
                                DeleteCurrentBatch("");
                            return false;
                        }

                        
                    }
                }
            }

            // With plStayOpen, the batch stays open and batchId is kept, so a later call appends
            // to the same batch. Otherwise CloseBatch ends it here, including a batch carried over
            // from earlier calls.
            if (!plStayOpen)
            {
                CloseBatch();
            }

            // A file skipped with a message still makes the call return false, even when other
            // files were uploaded and the batch was closed.
            if (pcErrorMsg == "")
            {
                Log("UploadDocument Result :\nLe document a bien été envoyé");
                return true;
            }
            else
            {
                Log("UploadDocument Result :\nUne erreur est survenue : " + pcErrorMsg);
                return false;
            }            
        }

//--------------------------------------------------------------------------------------

        public void CloseBatch()
        {
            // Needs both a token and a batch id. A failed close keeps batchId, so the next upload
            // keeps adding to that batch.
            string lcResult = "CloseBatch";
            if (tokenSession != "" && batchId != "")
            {
                this.Result = this.oDataExchange.CloseBatch(tokenSession, batchId);
                if (this.Result.IsSuccess)
                {
                    this.batchId = "";                    
                    lcResult += " closed";
                }
                else
                {
                    lcResult += " not closed";
                }
            }
            else
            {
                lcResult += " : no batch to close";
            }

            this.Log(lcResult);
        }

//--------------------------------------------------------------------------------------

        public Boolean CheckIdIsPeppolCustomer(string pcLicenseCode, string pcLogin, string pcPassword, string pcReceiverVatNumberFormated, string pcVatCountry, Boolean IsEnterprise)
        {
            // Passes the current UserLanguage. A call with six arguments binds here rather than to
            // the overload with an optional language.
            return CheckIdIsPeppolCustomer(pcLicenseCode, pcLogin, pcPassword, pcReceiverVatNumberFormated, pcVatCountry, IsEnterprise, this.UserLanguage);
        }

//--------------------------------------------------------------------------------------

        public Boolean CheckIdIsPeppolCustomer(string pcLicenseCode, string pcLogin, string pcPassword, string pcReceiverVatNumberFormated, string pcVatCountry, Boolean IsEnterprise, string pcLanguage = "")
        {
            Boolean lResult = false;

            // The buffer is cleared here and again before the final message, so after a normal run
            // GetLog holds only the localized outcome.
            ClearLog();

            try
            {

                string lcLogCheckIdIsPeppolCustomer = "";
                lcLogCheckIdIsPeppolCustomer += "CheckIdIsPeppolCustomer : pcLicenseCode : " + pcLicenseCode + "\npcLogin : " + pcLogin + "\npcReceiverVatNumberFormated : " + pcReceiverVatNumberFormated + "\npcVatCountry : " + pcVatCountry + "\nIsEnterprise : " + IsEnterprise.ToString();

                Res res = new Res();

                // A failed sign-in returns false with no message, leaving the log buffer empty.
                if (!GetToken(pcLogin, pcPassword, false).IsSuccess)
                {
                    return false;
                }

                // The id is changed after the token is obtained, so it only affects later
                // connections.
                ChangeApplicationId("Logistics");

                // For example, "BE 0123.456.789" becomes "BE0123456789", which has 12 characters,
                // so its first two are cut to give "0123456789". With pcVatCountry "be" and
                // IsEnterprise true, lcValue is "9925;0123456789". Unlike in UploadDocument, no
                // document kind or format is appended.
                pcReceiverVatNumberFormated = pcReceiverVatNumberFormated.Replace(".", "").Replace(" ", "").Replace("/", "");
                pcVatCountry = pcVatCountry.ToUpper().Trim();

                if(pcReceiverVatNumberFormated.Length == 12)
                    pcReceiverVatNumberFormated = pcReceiverVatNumberFormated.Substring(2); //enlève le BE

                string lcValue = GetCountryCode(pcVatCountry, IsEnterprise) + ";";
                lcValue += pcReceiverVatNumberFormated;
                
                Obdalin.DataExchange.Result lPeppolResult = this.oDataExchange.InvokeMethod(this.tokenSession, pcLicenseCode, oDataExchange.PluginPEPPOLCodabox, "RECEIVER:EXISTS", lcValue);

                lcLogCheckIdIsPeppolCustomer += "\nVat checked : " + lcValue;


                // The session is closed after every lookup that did not throw, so each call signs
                // in again.
                CloseTokenSession("");

                // Only the exact text "TRUE" counts as found.
                if (lPeppolResult.ResultString == "TRUE")
                {
                    lResult = true;
                }
                else
                {
                    lResult = false;
                }

                ClearLog();
                Log((lResult == true ? Localize("Numéro trouvé sur le réseau peppol") : Localize("Numéro non trouvé sur le réseau peppol")));
            }

            catch (Exception e)
            {
                // An exception thrown before CloseTokenSession leaves the session open.
                Log("CheckIdIsPeppolCustomer Error : " + e.Message + "\n" + e.InnerException);
                return false;
            }

            return lResult;

        }

//--------------------------------------------------------------------------------------

        public string Localize(string pcMessage)
        {
            // The first letter of UserLanguage picks the column: "F" returns the text unchanged,
            // "N" uses column 1, "E" column 2, and any other letter column 0, which is the French
            // text itself. An empty UserLanguage throws.
            short nLanguage = 0;
            string lcLanguage = UserLanguage.Substring(0,1).ToUpper();
            if (lcLanguage == "F")
            {
                return pcMessage;
            }

            switch (lcLanguage)
            {
                case "N":
                    nLanguage = 1;
                    break;
                case "E":
                    nLanguage = 2;
                    break;
            }

            string[][] aLangue = new string[][]
            {
                new string[] { "Numéro trouvé sur le réseau peppol", "Nummer gevonden op het peppol-netwerk" },
                new string[] { "Numéro non trouvé sur le réseau peppol", "Nummer niet gevonden op het peppol-netwerk" }
            };
            foreach(string[] s in aLangue)
            {
                // Each row has two columns, so "E" (index 2) falls back to the original text, and
                // a message not in the table is returned unchanged. For example, UserLanguage "nl"
                // turns the first row's French text into its second entry.
                if (s[0] == pcMessage)
                    return nLanguage < s.Length ? s[nLanguage] : pcMessage;
            }
            return pcMessage;
        }

//--------------------------------------------------------------------------------------

        public string GetCountryCode(string pcCode, Boolean plIsEnterpriceNumber)
        {
            // "ZZZ" is the result for any code not listed.
            string lcResult = "ZZZ";

            Log("GetCountryCode :\n pcCode : " + pcCode + "\n plIsEnterpriceNumber : " + plIsEnterpriceNumber.ToString());

            // Only "BE" is compared without regard to case. The switch below matches the exact
            // upper-case codes, so "de" gives "ZZZ".
            if (pcCode.ToUpper() == "BE")
            {
                // For BE and DE, the enterprise-number flag picks between two values; every other
                // code ignores the flag.
                if (plIsEnterpriceNumber)
                    lcResult = "9925";
                else
                    lcResult = "9956";
            }
            else
            {
                switch (pcCode)
                {
                    // Listed codes return at once, so only BE and unmatched codes reach the result
                    // log below.
                    case "AD":
                        return "9922";
                    case "AL":
                        return "9923";
                    case "BA":
                        return "9924";
                    case "BG":
                        return "9926";
                    case "CH":
                        return "9927";
                    case "CY":
                        return "9928";
                    case "CZ":
                        return "9929";
                    case "DE":
                        if (plIsEnterpriceNumber)
                            return "9930";
                        else
                            return "9958";
                    case "EE":
                        return "9931";
                    case "UK":
                        return "9932";
                    case "GR":
                        return "9933";
                    case "HR":
                        return "9934";
                    case "IE":
                        return "9935";
                    case "LI":
                        return "9936";
                    case "LT":
                        return "9937";
                    case "LU":
                        return "9938";
                    case "LV":
                        return "9939";
                    case "MC":
                        return "9940";
                    case "ME":
                        return "9941";
                    case "MK":
                        return "9942";
                    case "MT":
                        return "9943";
                    case "NL":
                        return "9944";
                    case "PL":
                        return "9945";
                    case "PT":
                        return "9946";
                    case "RO":
                        return "9947";
                    case "RS":
                        return "9948";
                    case "SI":
                        return "9949";
                    case "SK":
                        return "9950";
                    case "SM":
                        return "9951";
                    case "TR":
                        return "9952";
                    case "VA":
                        return "9953";
                    case "SE":
                        return "9955";
                    case "FR":
                        return "9957";
                }
            }

            Log("GetCountryCode Result :\n" + lcResult);

            return lcResult;

        }

//--------------------------------------------------------------------------------------

        public bool DeleteCurrentBatch(string lcError)
        {
            Log("DeleteCurrentBatch");
            // "0" counts as no batch.
            if (this.batchId == "" || this.batchId == "0" || this.tokenSession == "")
            {
                Log("No batch to delete");
                return true;

            }
            // The batch is deleted remotely with the current token; batchId keeps its value either
            // way.
            this.Result = this.oDataExchange.DeleteBatch(this.tokenSession, this.batchId);
            if (this.Result.IsSuccess)
            {
                Log("Success");
                return true;
            }
            lcError = this.Result.ErrorMessage;
            Log("Error : " + lcError);
            return false;
        }

//--------------------------------------------------------------------------------------

        public void Disconnect()
        {
            string lcResult = "";
            lcResult = "Disconnect";
            // There is no try/catch here, unlike in CloseTokenSession, so a client exception
            // reaches the caller and tokenSession stays set.
            if (this.tokenSession != "")
            {
                this.oDataExchange.CloseSession(tokenSession);
                this.tokenSession = "";
                // "Done" is logged before "Disconnect".
                Log("Done");
            }
            Log(lcResult);
        }
    }

//--------------------------------------------------------------------------------------

    public class Res
    {
        /// <summary>
        /// Result carrier for the DepService methods. A failed sign-in sets ErrorCode 1, and later
        /// steps set 2 or 3. Unset fields keep their defaults: null strings and ErrorCode 0.
        /// </summary>
        public string Id { get; set; }
        public bool IsSuccess { get; set; }
        public string ErrorDesc { get; set; }
        public string ResultString { get; set; }
        public int ErrorCode { get; set; }

        public Res()
        {
            IsSuccess = false;
        }
    }

    public class PeppolHistoryItem
    {
        public string Item { get; set; }

        public PeppolHistoryItem()
        {
        }
    }
}
