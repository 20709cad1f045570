/*
 * Wraps a client SDK's data-access objects for licenses, folders, batches and files behind one
 * ComVisible service whose methods report failures through a caller-supplied Result instead of
 * throwing. Every REST method first calls TestRestConnection, which refreshes the session held in
 * the shared factory and copies the access token into the Result; only after that does it ask the
 * factory for the matching DAO and call it. When a call fails, SetError builds the Result from
 * that DAO's Error, or SetInternalError does so when no server call was made, and the method
 * returns null, false, 0 or an empty list. List methods read the server 40 records per page until
 * a short or null page, or read exactly one record when an index is given. The Set and Restore
 * methods only overwrite connection settings (application id, endpoint, secure flag, language,
 * download path) kept in fields shared with the rest of the class.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ObdaLin.DEP.SDK.DotNet.Client;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Obdalin.DataExchange
{
    [Guid("EAAF7DCC-EC26-460F-A725-96F0D79B3AEC")]
    [ComVisible(true)]
    public partial class DepService : IObdaLinDepService
    {
        #region Constants

        /// <summary>
        /// Session factory that every REST method below depends on; while it is null,
        /// TestRestConnection fails with a NoSession error, so each of those methods returns its
        /// failure value without contacting the server.
        /// </summary>
        public Factory _DepFactory = null;
        /// <summary>
        /// Holds a profile whose license GetRestLicense can return directly, without a server call,
        /// when the requested id or serial matches it.
        /// </summary>
        public global::ObdaLin.DEP.SDK.DotNet.Client.OM.Profile _Profile = null;

        private string _currentFolderId = null;
        private string _currentBatchId = null;

        /// <summary>
        /// Fix Id for default custom property
        /// </summary>
        public string CustomTypeDashboard => "13jl04ap-ye81-69v7-9be0-om1man2ac30a";       
        
        /// <summary>
        /// Each of these custom-type identifiers is an expression-bodied property, so every read
        /// returns the same fixed literal and nothing in this class can change it.
        /// </summary>
        public string CustomTypeScanDoc => "j0a40b13-dfcc-e011-8vi0-000c29ec19el";

        public string CustomTypeUBL => "76112100-E268-4C15-A986-81D0628093CE";
        
        public string CustomTypeApprobation => "ED46E69D-89A1-4002-A1E2-C2EBA42272D7";

        public string CustomTypeBabelwayUBLInvoice => "088D0DEA-FE39-4DCF-A7AD-AC533E3127E1";

        public string CustomTypeBabelwayEDIOrder => "36435EAF-2952-49E7-9D7F-026DAAC9A5A7";

        public string CustomTypeBabelwayEDIDelivery => "9504BDFA-7779-4363-8011-EF916861B333";

        public string CustomTypeBabelwayEDIInvoice => "4628C4A5-90AC-420B-BDA1-E41EF5B2CC90";

        public string CustomTypeDisputeDoc => "8db31b09-b9d4-4018-a706-cc2263dd4666";
        
        public string CustomTypeEmail => "93E7B043-8709-4950-86AE-06B5B9E7A8BC";

        public string CustomTypeObdaLinOnWeb => "524e59dd-e4f4-4f22-afa9-6713aceee2e0";

        public string CustomTypeExactOnline => "7ed5ddca-748b-472d-9b15-5cf5ce1f1d69";

        public string CustomTypeObdaLinView => "65aa5110-0df1-47ba-939e-eaa50f6f9f79";

        public string CustomTypeObdaLinViewSQL => "0fae1cac-542a-4dea-a19f-1bae9ddd5ff9";

        public string CustomTypeEffSoc => "8a5e4c56-cbac-4354-9108-aee876542384";

        public string CustomTypePEPPOL => "d32def54-befb-483a-9bb1-c9eccf2277cc";

        public string CustomTypeLogFile => "733988c4-a91b-4010-a408-300c8d46bd47";

        public string CustomTypeCoda => "c3813ac4-2d30-42c8-8ad7-42920d3ed619";

        public string CustomTypeSoda => "2d133f9d-1109-4d5d-ade5-fb88df5f6d71";

        /// <summary>
        /// Private application ids that SetApplication copies into the shared application field
        /// according to the name it is given.
        /// </summary>
        private const string _ObdalinApplicationId = "YOUR-DEFAULT-APPLICATION-ID";
        
        /// <summary>
        /// Application ID used to find Virtual Invoice datas
        /// </summary>
        private const string _VirtualInvoiceApplicationId = "YOUR-VIRTUAL-INVOICE-APPLICATION-ID";

        /// <summary>
        /// Application ID used to find Version Manager datas
        /// </summary>
        private const string _VersionManagerApplicationId = "YOUR-VERSION-MANAGER-APPLICATION-ID";

        /// <summary>
        /// Application ID used to find Logihome and Voyages datas
        /// </summary>
        private const string _LogisticsApplicationId = "YOUR-LOGISTICS-APPLICATION-ID";

        /// <summary>
        /// Application ID used to find On Web datas
        /// </summary>
        private const string _ObdalinOnWebApplicationId = "YOUR-ONWEB-APPLICATION-ID";

        /// <summary>
        /// Application ID used to find Scan'n'Send datas
        /// </summary>
        private const string _ScanSendApplicationId = "YOUR-SCANSEND-APPLICATION-ID";

        /// <summary>
        /// Plugin identifiers kept private; only the first one is readable from outside, through
        /// the property below.
        /// </summary>
        private const string _PluginPEPPOLCodabox = "20ED0E97-4EDF-4E04-B11B-F8DDFF247050";
        private const string _PluginApproval = "7D050ABC-247F-4682-8A96-E11007E0753C";
        private const string _PluginVIOriginal = "96F672F2-DB9F-46B7-BD91-645D8A2E73D3";

        /// <summary>
        /// Gives callers read access to the private plugin constant above; the other two plugin
        /// constants have no public accessor here.
        /// </summary>
        public string PluginPEPPOLCodabox { get { return _PluginPEPPOLCodabox; } } 

        /// <summary>
        /// Fixed cartridge type numbers exposed as read-only integers; their meaning is defined by
        /// the server, not by this class.
        /// </summary>
        public int CartridgeTypeStandard => 4;
        public int CartridgeTypePremium => 16;

        /// <summary>
        /// Module identifiers returned unchanged on every read, like the custom-type ids above.
        /// </summary>
        public string ModulePEPPOLFolder => "40a7d0c4-e15d-477d-b2a2-7c1b53cb2c82";
        public string ModulePrivoMexFolder => "7af30530-d3ea-4afd-b3b2-2a78b390a88d";
        public string ModuleObdaLinView => "2ebb0973-23cd-45ec-b96c-e5185a569c62";
        public string ModuleObdaLinFolderWow => "76a5f0f0-747a-4246-bbb8-a4d5d6e5a082";
        public string ModuleObdaLinLicenseWow => "2f2e21b7-daf8-414f-b66d-07343b7188a4";
        public string ModuleOffloadDataTransfert => "3880bf88-726e-472b-bbf0-ee55c982c206";

        /// <summary>
        /// Profil on folder for Connect 
        /// </summary>
        public string ConnectRoleAccountant => "connect.accoutant";
        /// <summary>
        /// Role codes are plain strings rather than GUIDs, so any comparison against them has to
        /// use the exact spelling returned by these properties.
        /// </summary>
        public string ConnectRoleEntrepreneur => "connect.entrepreneur";

        /// <summary>
        /// Fixed identifiers for the Connect file targets and the dashboard data; each property
        /// returns its literal unchanged.
        /// </summary>
        public string ConnectFileToDocument => "bdd7efba-27ab-4629-93f3-deedc586ad18";
        public string ConnectFileToDesk => "5a87cd4c-5d73-4f7c-8678-9cd1ce586987";

        public string DataDashBoard => "98589d5d-b0bd-4053-925f-013f5b15b4c5";
        
        /// <summary>
        /// Indicate the bank account to correct journal for IBAN correction
        /// </summary>
        public string SettingIbanForJournal => "1b2238ad-fb34-4cd6-9052-f9ba4d51b45c";

        /// <summary>
        /// Name of specific item in order to identify the Connect Journals
        /// </summary>
        public string SettingWBConnectJournals => "26450e2a-c27a-48f8-b7df-4c57dc7c8bc5";

        /// <summary>
        /// Folders on plugin settings
        /// </summary>
        public string SettingProcessingPathProcessed => "processing_path_processed";
        /// <summary>
        /// Keys for folder paths in plugin settings; the accounting key does not follow the
        /// processing_path_ prefix used by the other two, so it has to be used exactly as written.
        /// </summary>
        public string SettingProcessingPathOriginals => "processing_path_originals";
        public string SettingProcessingPathAccounting => "data_path";

        #endregion

        /// <summary>
        /// Reports the version of the assembly that contains DepService, so it stays correct even
        /// when the caller is a COM client loaded from another assembly.
        /// </summary>
        public string DLLVersion
        {
            get
            {
                // GetName().Version can be null for an assembly built without a version, which is
                // why the check below is needed.
                Version _version = typeof(DepService).Assembly.GetName().Version;
                if (_version != null)
                {
                    return _version.ToString();
                }
                // Fallback so callers always receive a string and never null.
                return "0";
            }
        }


        #region Method to set/restore the Application Name

        /// <summary>
        /// Turns a friendly application name into the id stored in the shared application field;
        /// known names map to the private constants, anything else is stored as given.
        /// </summary>
        public void SetApplication(string applicationName)
        {
            // Matching ignores case, so "obdalin" and "ObdaLin" map to the same application id.
            // A null name throws here.
            switch(applicationName.ToUpper())
            {
                case "OBDALIN":
                    _applicationName = _ObdalinApplicationId;
                    break;
                case "LOGISTICS":
                    _applicationName = _LogisticsApplicationId;
                    break;
                case "VERSION MANAGER":
                    _applicationName = _VersionManagerApplicationId;
                    break;
                case "OBDALINONWEB":
                    _applicationName = _ObdalinOnWebApplicationId;
                    break;
                case "SCANSEND":
                    _applicationName = _ScanSendApplicationId;
                    break;

                // Names that match no case above still get one prefix check, for example "Virtual
                // Invoice Pro" upper-cases to "VIRTUAL INVOICE PRO" and maps to the virtual
                // invoice id.
                default:
                    if (applicationName.ToUpper().StartsWith("VIRTUAL INVOICE"))
                    {
                        _applicationName = _VirtualInvoiceApplicationId;
                    }
                    else
                    {
                        // Unknown names pass through unchanged, so a caller can supply a raw
                        // application id directly, for example "MyApp" is stored as "MyApp" with
                        // its original casing.
                        _applicationName = applicationName;
                    }
                    break;
            }
        }

        /// <summary>
        /// Resets the application field to the assembly's file name, which is not any of the ids
        /// SetApplication maps to, so the default differs from passing "OBDALIN".
        /// </summary>
        public void RestoreDefaultApplicationName()
        {
            _applicationName = "ObdalinDataExchange.dll";
        }

        #endregion

        #region Method to set/restore the Endpoint

        /// <summary>
        /// Stores the endpoint as given with no validation; null or a malformed address is kept and
        /// only matters when a connection is later built from it.
        /// </summary>
        public void SetEndPoint(string endPoint)
        {
            _endPoint = endPoint;
        }

        /// <summary>
        /// Only records the flag; the connection that reads it is built elsewhere, so changing it
        /// has no effect on a factory that already exists.
        /// </summary>
        public void SetSecureConnexion(bool bSet)
        {
            _secureConnexion = bSet;
        }

        /// <summary>
        /// Puts the built-in production API address back into the shared endpoint field.
        /// </summary>
        public void RestoreDefaultEndPoint()
        {
            _endPoint = "https://prd.depapi.example/dep/v1/api";
        }
        #endregion

        #region Method to set/restore Language

        /// <summary>
        /// Stores the language code as given; no check is made that it is one the server accepts.
        /// </summary>
        public void SetLanguage(string lng)
        {
            _lng = lng;
        }

        /// <summary>
        /// Default language code is "EN".
        /// </summary>
        public void RestoreDefaultLanguage()
        {
            _lng = "EN";
        }
        #endregion

        #region Method to set/restore directory where file are downloaded

        /// <summary>
        /// Stores the path verbatim, so a trailing separator, or its absence, is kept exactly as
        /// the caller wrote it.
        /// </summary>
        public void SetDownloadDirectoryPath(string path)
        {
            _downloadPath = path;
        }

        /// <summary>
        /// Restores the built-in local download folder, which ends with a backslash.
        /// </summary>
        public void RestoreDefaultDownloadDirectoryPath()
        {
            _downloadPath = @"C:\Development\Sow\DocTmp\Invoices\OUT\";
        }
        #endregion

        #region initialization

        private void Init()
        {
        }

        #endregion

        /// <summary>
        /// Gate called first by every REST method: it returns true only when the factory exists and
        /// its Refresh succeeds, and on success it leaves the current access token in
        /// result.TokenSession.
        /// </summary>
        public bool TestRestConnection(ref Result result)
        {
            if (_DepFactory != null)
            {
                // Refresh is called on every check, so each REST call may renew the session before
                // it runs; a failed refresh turns the connection's own error into a NoSession
                // result.
                if (_DepFactory.Refresh() == false)
                {
                    result = SetError(_DepFactory.Connection.Error, InternalErrorType.NoSession);
                    return false;
                }
                // Writes into the caller's Result object, so on this path result must not be null
                // or a NullReferenceException is thrown.
                result.TokenSession = _DepFactory.Connection.Auth.access_token;
                return true;
            }
            else
            {
                // No factory means no server call was possible, so an internal error with an empty
                // message is reported instead of a server error.
                result = SetInternalError("", InternalErrorType.NoSession);
                return false;
            }
        }

        /// <summary>
        /// Returns a license either from the cached profile or from the server; licenseid takes
        /// priority over the dealerid and licensecode pair, and any failure yields null with a
        /// NoLicense result.
        /// </summary>
        public global::ObdaLin.DEP.SDK.DotNet.Client.OM.License GetRestLicense(string licenseid, ref Result result, string licensecode = "", string dealerid = "", bool withCartrige = false)
        {
            if (this.TestRestConnection(ref result) == false) return null;
            else
            {
                global::ObdaLin.DEP.SDK.DotNet.Client.OM.License license;
                // The cache is skipped when cartridges are requested, because the profile's
                // license object is returned as it is and is not reloaded with cartridge data.
                if (_Profile != null && _Profile.license != null && withCartrige == false)
                {
                    // A cached hit needs an exact, case-sensitive match on id or on serial; with
                    // no match the code falls through to a server call.
                    if (string.IsNullOrWhiteSpace(licenseid) == false && _Profile.license.id == licenseid)
                    {
                        license = _Profile.license;
                        return license;
                    }
                    else if (string.IsNullOrWhiteSpace(licensecode) == false && _Profile.license.serial == licensecode)
                    {
                        license = _Profile.license;
                        return license;
                    }
                }

                // A non-blank licenseid always wins, so dealerid and licensecode are ignored even
                // when they are also supplied.
                if (string.IsNullOrWhiteSpace(licenseid) == false)
                {
                    license = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.LicenseDAO>().Get(licenseid, withCartrige);
                }
                else
                {
                    license = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.LicenseDAO>().Get(dealerid, licensecode, withCartrige);
                }
                // A returned object with a blank id counts as not found, the same as a null
                // result.
                if (license == null || string.IsNullOrWhiteSpace(license.id))
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.LicenseDAO>().Error, InternalErrorType.NoLicense);
                    return null;
                }
                else
                {
                    return license;
                }
            }
        }

        /// <summary>
        /// Creates a license on the server and returns the server's copy; success is judged by the
        /// returned object having a non-blank id.
        /// </summary>
        public global::ObdaLin.DEP.SDK.DotNet.Client.OM.License CreateRestLicense(global::ObdaLin.DEP.SDK.DotNet.Client.OM.License license, ref Result result)
        {
            if (this.TestRestConnection(ref result) == false) return null;
            else
            {
                global::ObdaLin.DEP.SDK.DotNet.Client.OM.License _license = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.LicenseDAO>().Create(license);
                if (_license == null || string.IsNullOrWhiteSpace(_license.id))
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.LicenseDAO>().Error, InternalErrorType.NoLicense);
                    return null;
                }
                else
                {
                    return _license;
                }
            }
        }

        /// <summary>
        /// Gathers every license for the dealer, page by page, or exactly one record when onlyIndex
        /// is given; on a connection failure the result is an empty list, not null.
        /// </summary>
        public List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.License> ListRestLicense(ref Result result, string dealer_id, int? onlyIndex = default, string q = "", string serial = "", bool? is_enabled = default, string module_code = "", string type_id = "")
        {
            List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.License> _licenses = new List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.License>();
            _licenses.Clear();
            if (this.TestRestConnection(ref result) == false) return _licenses;
            else
            {
                int index;
                int nbrecord;
                // Paging mode starts at page 1 with 40 records per page; single mode asks for page
                // onlyIndex with a page size of 1, which is the record at that position.
                if (onlyIndex == null)
                {
                    index = 1;
                    nbrecord = 40;
                }
                else
                {
                    index = (int)onlyIndex;
                    nbrecord = 1;
                }

                // The loop ends on a short page, on a null page or after one pass in single mode,
                // for example 95 licenses arrive as 40, 40 and 15 and the loop stops after the
                // third call.
                while (true)
                {
                    List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.License> _tmpList = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.LicenseDAO>().List(dealer_id, index, nbrecord, q, serial, is_enabled, module_code, type_id);
                    if (_tmpList != null)
                    {
                        for (int i = 0; i < _tmpList.Count; i++)
                        {
                            _licenses.Add(_tmpList[i]);
                        }

                        // When the total is an exact multiple of 40, one more call is made and
                        // stops on its empty page, for example 80 records take three calls.
                        if (_tmpList.Count < nbrecord || onlyIndex != null)
                        {
                            break;
                        }
                        else
                        {
                            index++;
                        }
                    }
                    else
                    {
                        // A null page ends the loop quietly, keeping the pages already collected
                        // and leaving result unchanged, so callers cannot tell a partial list from
                        // a complete one.
                        break;
                    }
                }
                return _licenses;
            }
        }

        /// <summary>
        /// Sends a single field change built by JTools.ToJObject from key and value; a false return
        /// from the DAO becomes an error result of type None.
        /// </summary>
        public bool UpdateLicenseRest(ref Result result, string licenseId, string key, object value)
        {
            if (this.TestRestConnection(ref result) == false) return false;
            else
            {
                if (_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.LicenseDAO>().Update(licenseId, global::ObdaLin.DEP.SDK.DotNet.Client.Tools.JTools.ToJObject(key, value)) == false)
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.LicenseDAO>().Error, InternalErrorType.None);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Looks a folder up by id when one is given, otherwise by license id and folder name; a
        /// null folder or one with a blank id yields null with a NoFolder result.
        /// </summary>
        public global::ObdaLin.DEP.SDK.DotNet.Client.OM.Folder GetFolderRest(ref Result result, string folderid, string foldername = "", string licenseid = "")
        {
            if (this.TestRestConnection(ref result) == false) return null;
            else
            {
                global::ObdaLin.DEP.SDK.DotNet.Client.OM.Folder folder;
                if (string.IsNullOrWhiteSpace(folderid) == false)
                {
                    folder = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FolderDAO>().Get(folderid);
                }
                else
                {
                    folder = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FolderDAO>().Get(licenseid, foldername);
                }
                if (folder == null || string.IsNullOrWhiteSpace(folder.id))
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FolderDAO>().Error, InternalErrorType.NoFolder);
                    return null;
                }
                else
                {
                    return folder;
                }
            }
        }

        /// <summary>
        /// Pages through folders 40 at a time, or fetches the single record at indexOnly, with the
        /// same stopping rules as ListRestLicense.
        /// </summary>
        public List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.Folder> ListFolderRest(ref Result result, string licenseId, string userId, int? indexOnly = default, string q = "", string sort = "", string module_code = "", string group_id = "", bool get_count = false)
        {
            List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.Folder> _folders = new List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.Folder>();
            _folders.Clear();
            if (this.TestRestConnection(ref result) == false) return _folders;
            else
            {
                int index;
                int nbrecord;
                if (indexOnly == null)
                {
                    index = 1;
                    nbrecord = 40;
                }
                else
                {
                    index = (int)indexOnly;
                    nbrecord = 1;
                }

                // A non-blank userId clears licenseId, so the listing is filtered by user only and
                // any license id passed in is ignored.
                if (string.IsNullOrWhiteSpace(userId) == false)
                {
                    licenseId = "";
                }

                while (true)
                {
                    // licenseId may already have been blanked above, and every filter argument is
                    // sent unchanged on every page.
                    List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.Folder> _tmpList = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FolderDAO>().List(licenseId, userId, index, nbrecord, q, sort, module_code, group_id, get_count);
                    if (_tmpList != null)
                    {
                        for (int i = 0; i < _tmpList.Count; i++)
                        {
                            _folders.Add(_tmpList[i]);
                        }

                        if (_tmpList.Count < nbrecord || indexOnly != null)
                        {
                            break;
                        }
                        else
                        {
                            index++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                return _folders;
            }
        }

        /// <summary>
        /// Updates one folder field; for the key "vatnumber" (exact, case-sensitive) the value is
        /// first turned into text with its dots removed.
        /// </summary>
        public bool UpdateFolderRest(ref Result result, string folderId, string key, object value)
        {
            if (this.TestRestConnection(ref result) == false) return false;
            else
            {
                if (key == "vatnumber")
                {
                    // For example "12.345.678" is sent as "12345678"; a null value makes ToString
                    // throw here before any server call.
                    value = value.ToString().Replace(".", "");
                }
                if (_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FolderDAO>().Update(folderId, global::ObdaLin.DEP.SDK.DotNet.Client.Tools.JTools.ToJObject(key, value)) == false)
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FolderDAO>().Error, InternalErrorType.None);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Sends the whole folder object as the update; its id selects the record on the server.
        /// </summary>
        public bool UpdateFolderRest(ref Result result, global::ObdaLin.DEP.SDK.DotNet.Client.OM.Folder folder)
        {
            if (this.TestRestConnection(ref result) == false) return false;
            else
            {
                // The dot removal changes the caller's folder object itself, and a null vatnumber
                // throws before the update is sent.
                folder.vatnumber = folder.vatnumber.Replace(".", "");
                if (_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FolderDAO>().Update(folder.id, global::ObdaLin.DEP.SDK.DotNet.Client.Tools.JTools.ToJObject(folder)) == false)
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FolderDAO>().Error, InternalErrorType.None);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Creates a folder after removing dots from its vatnumber, so the caller's object is
        /// changed even when creation fails.
        /// </summary>
        public global::ObdaLin.DEP.SDK.DotNet.Client.OM.Folder CreateFolderRest(global::ObdaLin.DEP.SDK.DotNet.Client.OM.Folder folder, ref Result result)
        {
            if (this.TestRestConnection(ref result) == false) return null;
            else
            {
                folder.vatnumber = folder.vatnumber.Replace(".", "");
                // The server's returned copy is what comes back to the caller, not the object that
                // was passed in.
                global::ObdaLin.DEP.SDK.DotNet.Client.OM.Folder _folder = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FolderDAO>().Create(folder);
                if (_folder == null || string.IsNullOrWhiteSpace(_folder.id))
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FolderDAO>().Error, InternalErrorType.NoFolder);
                    return null;
                }
                else
                {
                    return _folder;
                }
            }
        }

        /// <summary>
        /// Fetches a batch by id, passing the result, output-type and deleted-item options straight
        /// to the DAO; a null batch or one with a blank id yields null with a NoBatch result.
        /// </summary>
        public global::ObdaLin.DEP.SDK.DotNet.Client.OM.Batch GetBatchRest(ref Result result, string batchid, bool is_result = false, string output_type = "", bool allow_deleted = false)
        {
            if (this.TestRestConnection(ref result) == false) return null;
            else
            {
                global::ObdaLin.DEP.SDK.DotNet.Client.OM.Batch batch = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO>().Get(batchid, is_result, output_type, allow_deleted);
                if (batch == null || string.IsNullOrWhiteSpace(batch.id))
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO>().Error, InternalErrorType.NoBatch);
                    return null;
                }
                else
                {
                    return batch;
                }
            }
        }

        /// <summary>
        /// Returns the server's count, or 0 when the connection check fails; a count of 0 alone
        /// cannot show which case happened, so callers must check result.
        /// </summary>
        public int CountBatchRest(ref Result result, string folderId, string journalId, string customType, string q, int? action = default, int? performed = default, bool? is_ready = default, bool get_injournals = false)
        {
            if (this.TestRestConnection(ref result) == false) return 0;
            else
            {
                // The single optional action and performed values are wrapped into one-element
                // arrays, or passed as null when not given, to fit the DAO's array parameters.
                return _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO>().Count(folderId, journalId, customType, q, action == null ? null : new int[] { (int)action }, performed == null ? null : new int[] { (int)performed }, is_ready, get_injournals);
            }
        }

        /// <summary>
        /// Creates a batch and returns the server's copy; success requires a non-blank id on that
        /// copy.
        /// </summary>
        public global::ObdaLin.DEP.SDK.DotNet.Client.OM.Batch CreateBatchRest(ref Result result, global::ObdaLin.DEP.SDK.DotNet.Client.OM.Batch batch)
        {
            if (this.TestRestConnection(ref result) == false) return null;
            else
            {
                global::ObdaLin.DEP.SDK.DotNet.Client.OM.Batch _batch = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO>().Create(batch);
                if (_batch == null || string.IsNullOrWhiteSpace(_batch.id))
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO>().Error, InternalErrorType.NoBatch);
                    return null;
                }
                else
                {
                    return _batch;
                }
            }
        }

        /// <summary>
        /// Deletes a batch; delete_content defaults to true, so unless false is passed the DAO is
        /// told to remove the batch's content too.
        /// </summary>
        public bool DeleteBatchRest(ref Result result, string batchid, bool delete_content = true)
        {
            if (this.TestRestConnection(ref result) == false) return false;
            else
            {
                if (_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO>().Delete(batchid, delete_content) == false)
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO>().Error, InternalErrorType.None);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Pages through batches 40 at a time, or fetches the single record at indexOnly; action
        /// and performed are wrapped into arrays the same way as in CountBatchRest.
        /// </summary>
        public List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.Batch> ListBatchRest(ref Result result, string folderID, string journalId, string customType, int? indexOnly = default, string q = "", string sort = "", int? action = default, int? performed = default, bool? is_ready = default, bool get_injournals = false)
        {
            List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.Batch> _batchs = new List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.Batch>();
            _batchs.Clear();
            if (this.TestRestConnection(ref result) == false) return _batchs;
            else
            {
                int index;
                int nbrecord;
                if (indexOnly == null)
                {
                    index = 1;
                    nbrecord = 40;
                }
                else
                {
                    index = (int)indexOnly;
                    nbrecord = 1;
                }

                while (true)
                {
                    List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.Batch> _tmpList = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO>().List(folderID, journalId, customType, index, nbrecord, q, sort, action == null ? null : new int[] { (int)action }, performed == null ? null : new int[] { (int)performed }, is_ready, get_injournals);
                    if (_tmpList != null)
                    {
                        for (int i = 0; i < _tmpList.Count; i++)
                        {
                            _batchs.Add(_tmpList[i]);
                        }

                        // Same stop rule as the other lists: a page shorter than the page size, or
                        // the single-record mode, ends the loop.
                        if (_tmpList.Count < nbrecord || indexOnly != null)
                        {
                            break;
                        }
                        else
                        {
                            index++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                return _batchs;
            }
        }

        /// <summary>
        /// Updates one batch field through a JSON object built from key and value, with no special
        /// handling of any key.
        /// </summary>
        public bool UpdateBatchRest(ref Result result, string batchid, string key, object value)
        {
            if (this.TestRestConnection(ref result) == false) return false;
            else
            {
                if (_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO>().Update(batchid, global::ObdaLin.DEP.SDK.DotNet.Client.Tools.JTools.ToJObject(key, value)) == false)
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO>().Error, InternalErrorType.None);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Sends the whole batch object as the update, using its id to select the record.
        /// </summary>
        public bool UpdateBatchRest(ref Result result, global::ObdaLin.DEP.SDK.DotNet.Client.OM.Batch batch)
        {
            if (this.TestRestConnection(ref result) == false) return false;
            else
            {
                if (_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO>().Update(batch.id, global::ObdaLin.DEP.SDK.DotNet.Client.Tools.JTools.ToJObject(batch)) == false)
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO>().Error, InternalErrorType.None);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Looks a file up by id, or else by batch id and file name; when there is no id, both of
        /// the other two are required or a NoFile error is reported without any server call.
        /// </summary>
        public global::ObdaLin.DEP.SDK.DotNet.Client.OM.File GetFileRest(ref Result result, string fileId, string batchid = "", string name = "", bool thumbnail = false)
        {
            if (this.TestRestConnection(ref result) == false) return null;
            else
            {
                global::ObdaLin.DEP.SDK.DotNet.Client.OM.File file;
                if (string.IsNullOrWhiteSpace(fileId) == false)
                {
                    file = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Get(fileId, thumbnail);
                }
                else
                {
                    // Checking before the DAO call means a missing batch id or name is reported as
                    // an internal error with an empty message, not as a server error.
                    if (string.IsNullOrWhiteSpace(batchid) || string.IsNullOrWhiteSpace(name))
                    {
                        result = SetInternalError("", InternalErrorType.NoFile);
                        return null;
                    }
                    file = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Get(batchid, name, thumbnail);
                }
                // A null file or one with a blank id from either lookup yields null with a NoFile
                // result built from the DAO's error.
                if (file == null || string.IsNullOrWhiteSpace(file.id))
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Error, InternalErrorType.NoFile);
                    return null;
                }
                else
                {
                    return file;
                }
            }
        }

        /// <summary>
        /// Returns the DAO's file count for the batch, with xml defaulting to true, or 0 when the
        /// connection check fails.
        /// </summary>
        public int CountFileRest(ref Result result, string batchid, string q = "", bool xml = true)
        {
            if (this.TestRestConnection(ref result) == false) return 0;
            else
            {
                return _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Count(batchid, q, xml);
            }
        }

        /// <summary>
        /// Deletes a file by id; a false return from the DAO becomes an error result of type None.
        /// </summary>
        public bool DeleteFileRest(ref Result result, string fileId)
        {
            if (this.TestRestConnection(ref result) == false) return false;
            else
            {
                if (_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Delete(fileId) == false)
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Error, InternalErrorType.None);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Downloads a file as the SDK's ResultByte object; only a null return counts as failure,
        /// the object's contents are not checked.
        /// </summary>
        public global::ObdaLin.DEP.SDK.DotNet.Client.OM.ResultByte DownloadFileRest(ref Result result, string fileId)
        {
            if (this.TestRestConnection(ref result) == false) return null;
            else
            {
                global::ObdaLin.DEP.SDK.DotNet.Client.OM.ResultByte file = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Download(fileId);
                if (file == null)
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Error, InternalErrorType.None);
                    return null;
                }
                else
                {
                    return file;
                }
            }
        }

        /// <summary>
        /// Same as DownloadFileRest but returns the raw bytes; only null is treated as failure, so
        /// an empty array is returned as a success.
        /// </summary>
        public byte[] DownloadBytesFileRest(ref Result result, string fileId)
        {
            if (this.TestRestConnection(ref result) == false) return null;
            else
            {
                byte[] file = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().DownloadBytes(fileId);
                if (file == null)
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Error, InternalErrorType.None);
                    return null;
                }
                else
                {
                    return file;
                }
            }
        }

        /// <summary>
        /// Pages through a batch's files 40 at a time, or fetches the single record at onlyIndex;
        /// xml defaults to true and thumbnail and allow_deleted to false on every page.
        /// </summary>
        public List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.File> ListFileRest(ref Result result, string batchid, int? onlyIndex = default, string q = "", string sort = "", bool xml = true, bool thumbnail = false, bool allow_deleted = false)
        {
            List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.File> _files = new List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.File>();
            _files.Clear();
            if (this.TestRestConnection(ref result) == false) return _files;
            else
            {
                int index;
                int nbrecord;
                if (onlyIndex == null)
                {
                    index = 1;
                    nbrecord = 40;
                }
                else
                {
                    index = (int)onlyIndex;
                    nbrecord = 1;
                }

                while (true)
                {
                    List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.File> _tmpList = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().List(batchid, index, nbrecord, q, sort, xml, thumbnail, allow_deleted);
                    if (_tmpList != null)
                    {
                        for (int i = 0; i < _tmpList.Count; i++)
                        {
                            _files.Add(_tmpList[i]);
                        }

                        // Stops on a short page or after the single requested record; a batch
                        // holding exactly 40 files still needs a second, empty call.
                        if (_tmpList.Count < nbrecord || onlyIndex != null)
                        {
                            break;
                        }
                        else
                        {
                            index++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                return _files;
            }
        }

        /// <summary>
        /// Updates one file field through a JSON object built from key and value.
        /// </summary>
        public bool UpdateFileRest(ref Result result, string fileId, string key, object value)
        {
            if (this.TestRestConnection(ref result) == false) return false;
            else
            {
                if (_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Update(fileId, global::ObdaLin.DEP.SDK.DotNet.Client.Tools.JTools.ToJObject(key, value)) == false)
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Error, InternalErrorType.None);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Sends the whole file object as the update, using its id to select the record.
        /// </summary>
        public bool UpdateFileRest(ref Result result, global::ObdaLin.DEP.SDK.DotNet.Client.OM.File file)
        {
            if (this.TestRestConnection(ref result) == false) return false;
            else
            {
                if (_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Update(file.id, global::ObdaLin.DEP.SDK.DotNet.Client.Tools.JTools.ToJObject(file)) == false)
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Error, InternalErrorType.None);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Uploads one file to the batch; a non-zero error code in the returned FileResult is
        /// treated as failure just like a null return.
        /// </summary>
        public global::ObdaLin.DEP.SDK.DotNet.Client.OM.UploadResult.FileResult UploadFileRest(ref Result result, string batchid, global::ObdaLin.DEP.SDK.DotNet.Client.OM.FileData filedata)
        {
            if (this.TestRestConnection(ref result) == false) return null;
            else
            {
                global::ObdaLin.DEP.SDK.DotNet.Client.OM.UploadResult.FileResult _file = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Upload(batchid, filedata);
                // Checking _file.error as well as null catches an upload the server reported as
                // failed even though a result object came back.
                if (_file == null || _file.error != 0)
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Error, InternalErrorType.None);
                    return null;
                }
                else
                {
                    return _file;
                }
            }
        }

        /// <summary>
        /// Uploads several files in one call; only a null UploadResult counts as failure here, so
        /// the caller must check each file's own status in the returned object.
        /// </summary>
        public global::ObdaLin.DEP.SDK.DotNet.Client.OM.UploadResult UploadFileRest(ref Result result, string batchid, List<global::ObdaLin.DEP.SDK.DotNet.Client.OM.FileData> filesdata)
        {
            if (this.TestRestConnection(ref result) == false) return null;
            else
            {
                global::ObdaLin.DEP.SDK.DotNet.Client.OM.UploadResult _file = _DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Upload(batchid, filesdata);
                if (_file == null)
                {
                    result = SetError(_DepFactory.Get<global::ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO>().Error, InternalErrorType.None);
                    return null;
                }
                else
                {
                    return _file;
                }
            }

        }

    }
}
