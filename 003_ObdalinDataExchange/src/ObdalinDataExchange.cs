/*
 * Exposes a set of REST operations on licenses, folders, batches and files through a COM-visible
 * class and a service-contract interface, on top of a client factory held in _DepFactory. Each
 * REST method first calls TestRestConnection, which refreshes the session and fails with NoSession
 * when no factory is set. It then asks the factory for the matching DAO and turns a null result, a
 * result without an id, or a false return into an error written into the caller's ref Result. The
 * list methods walk the server's pages until a short page arrives. Setters and Restore* methods
 * change per-instance settings, and read-only properties return fixed identifier strings and
 * numbers.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using Obdalin.DataExchange.Workers;
using ObdaLin.DEP.SDK.DotNet.Client;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace Obdalin.DataExchange
{
    [Guid("EAAF7DCC-EC26-460F-A725-96F0D79B3AEC"), ComVisible(true)]
    public partial class DepService : IObdaLinDepService
    {
        #region Members

        /// <summary>
        /// Client factory that every REST method goes through. It must be assigned before any REST
        /// call; while it is null, TestRestConnection reports NoSession and each method returns its
        /// failure value.
        /// </summary>
        public Factory _DepFactory = null;
        /// <summary>
        /// Optional cached profile. GetRestLicense returns _Profile.license without a server call
        /// when the requested id or serial matches it and no cartridge data is asked for.
        /// </summary>
        public Profile _Profile = null;
        private string _currentFolderId = String.Empty;
        private string _currentBatchId = String.Empty;
        // Start at the values the Restore* methods give back.
        private string _applicationName = "ObdalinDataExchange.dll";
        /// <summary>
        /// Replaced by SetEndPoint and put back by RestoreDefaultEndPoint.
        /// </summary>
        protected string _endPoint = "https://prd.dataexchangeapi.example/dep/v1/api";
        private string _lng = "EN";
        private string _downloadPath = @"C:\Development\Sow\DocTmp\Invoices\OUT\";
        /// <summary>
        /// Set through SetSecureConnexion. It is not read by any method in this class body.
        /// </summary>
        private bool _secureConnexion = false;

        /// <summary>
        /// Fixed identifier strings passed around as custom type keys. Their values are kept
        /// exactly as they are, because other code compares them as plain strings.
        /// </summary>
        public string CustomTypeDashboard => "13jl04ap-ye81-69v7-9be0-om1man2ac30a";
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
        
        public string CustomTypePEPPOLGateWay => "e5dee1ab-38ac-4004-a44e-55ab61a961d0";

        /// <summary>
        /// Cartridge type numbers, kept as fixed integers beside the string identifiers.
        /// </summary>
        public int CartridgeTypeStandard => 4;
        public int CartridgeTypePremium => 16;

        /// <summary>
        /// Module identifiers exposed as read-only properties so COM callers can read them without
        /// hard-coding the strings.
        /// </summary>
        public string ModulePEPPOLFolder => "40a7d0c4-e15d-477d-b2a2-7c1b53cb2c82";
        public string ModulePrivoMexFolder => "7af30530-d3ea-4afd-b3b2-2a78b390a88d";
        public string ModuleObdaLinView => "2ebb0973-23cd-45ec-b96c-e5185a569c62";
        public string ModuleObdaLinFolderWow => "76a5f0f0-747a-4246-bbb8-a4d5d6e5a082";
        public string ModuleObdaLinLicenseWow => "2f2e21b7-daf8-414f-b66d-07343b7188a4";

        public string ModuleOffloadDataTransfert => "3880bf88-726e-472b-bbf0-ee55c982c206";

        //NOTE:: PLUGIN
        private const string _PluginPEPPOLCodabox = "20ED0E97-4EDF-4E04-B11B-F8DDFF247050";
        /// <summary>
        /// Unlike the first plugin constant, which PluginPEPPOLCodabox exposes publicly, these two
        /// have no public property in this class body.
        /// </summary>
        private const string _PluginApproval = "7D050ABC-247F-4682-8A96-E11007E0753C";
        private const string _PluginVIOriginal = "96F672F2-DB9F-46B7-BD91-645D8A2E73D3";
        public string PluginPEPPOLCodabox => _PluginPEPPOLCodabox;

        //NOTE:: ROLE
        public string ConnectRoleAccountant => "connect.accoutant";

        /// <summary>
        /// Role strings are plain text keys rather than GUIDs. Since they are compared as text,
        /// their exact spelling matters.
        /// </summary>
        public string ConnectRoleEntrepreneur => "connect.entrepreneur";

        //NOTE:: File type WinBook Connect
        public string ConnectFileToDocument => "bdd7efba-27ab-4629-93f3-deedc586ad18";
        public string ConnectFileToDesk => "5a87cd4c-5d73-4f7c-8678-9cd1ce586987";


        //NOTE:: Setting key
        public string DataDashBoard => "98589d5d-b0bd-4053-925f-013f5b15b4c5";
        /// <summary>
        /// Setting keys mix GUID-style identifiers with readable text keys. Both kinds are returned
        /// unchanged to callers.
        /// </summary>
        public string SettingIbanForJournal => "1b2238ad-fb34-4cd6-9052-f9ba4d51b45c";
        public string SettingWBConnectJournals => "26450e2a-c27a-48f8-b7df-4c57dc7c8bc5";
        public string SettingProcessingPathProcessed => "processing_path_processed";
        public string SettingProcessingPathOriginals => "processing_path_originals";
        public string SettingProcessingPathAccounting => "data_path";

        //NOTE:: Application Code        
        private const string _ObdalinApplicationId = "51fe3a31-0446-4562-b4d0-5f271f2530f0";
        /// <summary>
        /// Private application ids that SetApplication stores into _applicationName when a caller
        /// passes one of the recognised application names.
        /// </summary>
        private const string _VirtualInvoiceApplicationId = "1c128bae-be44-4f3a-83b6-bf752669155a";
        private const string _VersionManagerApplicationId = "715ef407-256e-4120-a4d2-3d37783661b4";
        private const string _LogisticsApplicationId = "ae42d422-bdc9-423a-b881-eb50baeccc6a";
        private const string _ObdalinOnWebApplicationId = "a362a1c9-e3bf-4cff-aea4-3065bedbd819";
        private const string _ScanSendApplicationId = "8a59074f-d953-4fca-b975-955d8294e4c8";

        public string DLLVersion
        {
            get
            {
                // Reads the version of the loaded assembly, not of the calling program, so COM
                // callers see the library's own version.
                Version ver_ = typeof(DepService).Assembly.GetName().Version;
                return ver_ != null ? ver_.ToString() : "0";
            }
        }
        #endregion

        #region Function
        /// <summary>
        /// Stores an application id chosen from a friendly name, or the raw name when nothing
        /// matches. The match ignores case because both sides are upper-cased. A null name throws,
        /// since ToUpper is called on it directly.
        /// </summary>
        public void SetApplication(string applicationName)
        {
            // Exact matches are tried first. For example, "logistics" becomes "LOGISTICS" and
            // selects _LogisticsApplicationId.
            switch (applicationName.ToUpper())
            {
                case "OBDALIN": _applicationName = _ObdalinApplicationId; break;
                case "LOGISTICS": _applicationName = _LogisticsApplicationId; break;
                case "VERSION MANAGER": _applicationName = _VersionManagerApplicationId; break;
                case "OBDALINONWEB": _applicationName = _ObdalinOnWebApplicationId; break;
                case "SCANSEND": _applicationName = _ScanSendApplicationId; break;
                default:
                    // Only a prefix is needed here. "Virtual Invoice Pro" maps to the virtual
                    // invoice id, while "Scan Send" with a space matches no case and is kept as it
                    // is.
                    if (applicationName.ToUpper().StartsWith("VIRTUAL INVOICE")) _applicationName = _VirtualInvoiceApplicationId;
                    else _applicationName = applicationName;
                    break;
            }
        }

        /// <summary>
        /// Puts back the same value the field starts with.
        /// </summary>
        public void RestoreDefaultApplicationName()
        {
            _applicationName = "ObdalinDataExchange.dll";
        }

        /// <summary>
        /// No validation is done; the string is stored as given, including null or empty.
        /// </summary>
        public void SetEndPoint(string endPoint)
        {
            _endPoint = endPoint;
        }

        public void SetSecureConnexion(bool bSet)
        {
            _secureConnexion = bSet;
        }

        public void RestoreDefaultEndPoint()
        {
            _endPoint = "https://prd.dataexchangeapi.example/dep/v1/api";
        }

        /// <summary>
        /// Stores the language code unchanged. RestoreDefaultLanguage resets it to "EN".
        /// </summary>
        public void SetLanguage(string lng)
        {
            _lng = lng;
        }

        public void RestoreDefaultLanguage()
        {
            _lng = "EN";
        }

        /// <summary>
        /// Stores the path as given. No trailing separator is added and no check is made that the
        /// directory exists.
        /// </summary>
        public void SetDownloadDirectoryPath(string path)
        {
            _downloadPath = path;
        }

        public void RestoreDefaultDownloadDirectoryPath()
        {
            _downloadPath = @"C:\Development\Sow\DocTmp\Invoices\OUT\";
        }

        private void Init()
        {
          
        }

        #endregion

        #region VBA REST Function

        /// <summary>
        /// Session gate that every REST method calls first. It returns true after a successful
        /// _DepFactory.Refresh and copies the current access token into result.TokenSession. On
        /// failure it replaces result with an error built from the connection error, or with an
        /// internal error when there is no factory, so callers just return their failure value.
        /// </summary>
        public bool TestRestConnection(ref Result result)
        {
            if (_DepFactory != null)
            {
                if (_DepFactory.Refresh() == false)
                {
                    result = SetError(_DepFactory.Connection.Error, InternalErrorType.NoSession);
                    return false;
                }
                else
                {
                    // Here result is updated in place rather than replaced, so a caller's Result
                    // must already be a non-null object for a successful check.
                    result.TokenSession = _DepFactory.Connection.Auth.access_token;
                    return true;
                }
            }
            else
            {
                // An empty message is passed with NoSession. The error text therefore comes from
                // how SetInternalError handles the error type.
                result = SetInternalError("", InternalErrorType.NoSession);
                return false;
            }
        }

        /// <summary>
        /// Finds a license by id or, when the id is blank, by dealer id and license code.
        /// withCartrige is forwarded to the DAO and also turns off the profile shortcut. On a miss,
        /// result carries the DAO error with NoLicense and null is returned.
        /// </summary>
        public License GetRestLicense(string licenseid, ref Result result, string licensecode = "", string dealerid = "", bool withCartrige = false)
        {
            if (TestRestConnection(ref result) == false) return null;

            // Cache shortcut. With licenseid "L1" and _Profile.license.id "L1", the cached license
            // is returned and no request is sent. A blank id falls through to the serial
            // comparison.
            if (_Profile != null && _Profile.license != null && withCartrige == false)
            {
                if (!string.IsNullOrWhiteSpace(licenseid) && _Profile.license.id == licenseid)
                {
                    return _Profile.license;
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(licensecode) && _Profile.license.serial == licensecode)
                    {
                        return _Profile.license;
                    }
                }
            }

            License license_;

            // A non-blank id wins over dealerid and licensecode, even when those are also given.
            if (!string.IsNullOrWhiteSpace(licenseid))
            {
                license_ = _DepFactory.Get<LicenseDAO>().Get(licenseid, withCartrige);
            }
            else
            {
                license_ = _DepFactory.Get<LicenseDAO>().Get(dealerid, licensecode, withCartrige);
            }

            // An object that comes back without an id counts as not found, the same as null.
            if (license_ == null || string.IsNullOrWhiteSpace(license_.id))
            {
                result = SetError(_DepFactory.Get<LicenseDAO>().Error, InternalErrorType.NoLicense);
                return null;
            }

            return license_;
        }

        /// <summary>
        /// Sends the license to the server and returns the created copy from the DAO, not the
        /// argument. A reply without an id is treated as a failure with NoLicense.
        /// </summary>
        public License CreateRestLicense(License license, ref Result result)
        {
            if (TestRestConnection(ref result) == false) return null;
            License license_ = _DepFactory.Get<LicenseDAO>().Create(license);
            if (license_ == null || string.IsNullOrWhiteSpace(license_.id))
            {
                result = SetError(_DepFactory.Get<LicenseDAO>().Error, InternalErrorType.NoLicense);
                return null;
            }
            return license_;
        }

        /// <summary>
        /// Collects licenses across pages. Without onlyIndex it requests pages of 40, starting at
        /// page 1. With onlyIndex it makes one request with page size 1 at that index, which
        /// returns at most one license. On a failed connection it returns an empty list, never
        /// null.
        /// </summary>
        public List<License> ListRestLicense(ref Result result, string dealer_id, int? onlyIndex = null, string q = "", string serial = "",
                                            bool? is_enabled = null, string module_code = "", string type_id = "")
        {
            List<License> licenses = new List<License>();
            licenses.Clear();
            if (TestRestConnection(ref result) == false) return licenses;
            int index;
            int step;
            if (!onlyIndex.HasValue)
            {
                index = 1;
                step = 40;
            }
            else
            {
                index = onlyIndex.Value;
                step = 1;
            }

            while (true)
            {
                // The trailing false is a fixed argument, so callers cannot change it through this
                // method.
                List<License> list_ = _DepFactory.Get<LicenseDAO>().List(dealer_id, index, step, q, serial, is_enabled, module_code, type_id, false);

                // A null page ends the loop. Licenses already gathered from earlier pages are kept
                // and returned, and result is not changed.
                if (list_ == null) break;

                for (int i = 0; i < list_.Count; i++) licenses.Add(list_[i]);

                // Stops on a short page. For 95 licenses, pages 1 and 2 return 40 each and page 3
                // returns 15, so the loop ends with 95. For exactly 80 licenses, a third request
                // returning 0 ends it.
                if (list_.Count < step) break;

                if (onlyIndex.HasValue) break;

                index++;
            }
            return licenses;
        }

        /// <summary>
        /// Updates one field: key and value are turned into a JObject by JTools.ToJObject and sent
        /// as the update body. A false from the DAO puts its error into result with
        /// InternalErrorType.None.
        /// </summary>
        public bool UpdateLicenseRest(ref Result result, string licenseId, string key, object value)
        {
            if (TestRestConnection(ref result) == false) return false;
            if (_DepFactory.Get<LicenseDAO>().Update(licenseId, JTools.ToJObject(key, value))==false)
            {
                result = SetError(_DepFactory.Get<LicenseDAO>().Error, InternalErrorType.None);
                return false ;
            }
            return true;
        }

        /// <summary>
        /// Finds a folder by id or, when folderid is blank, by license id and folder name. A
        /// missing folder, or one without an id, sets NoFolder and returns null.
        /// </summary>
        public Folder GetFolderRest(ref Result result, string folderid, string foldername = "", string licenseid = "")
        {
            if (TestRestConnection(ref result) == false) return null;
            Folder folder_;
            if (!string.IsNullOrWhiteSpace(folderid))
            {
                folder_ = _DepFactory.Get<FolderDAO>().Get(folderid);
            }
            else
            {
                folder_ = _DepFactory.Get<FolderDAO>().Get(licenseid, foldername);
            }

            if (folder_ == null || string.IsNullOrWhiteSpace(folder_.id))
            {
                result = SetError(_DepFactory.Get<FolderDAO>().Error, InternalErrorType.NoFolder);
                return null;
            }
            return folder_;
        }

        /// <summary>
        /// Pages through folders the same way ListRestLicense pages through licenses: 40 per page
        /// from page 1, or a single request of size 1 at indexOnly. get_count is forwarded to the
        /// DAO on every page request.
        /// </summary>
        public List<Folder> ListFolderRest(ref Result result, string licenseId, string userId, int? indexOnly = null, string q = "", string sort = "",
                                            string module_code = "", string group_id = "", bool get_count = false)
        {
            List<Folder> folders = new List<Folder>();
            folders.Clear();
            if (TestRestConnection(ref result) == false) return folders;
            int index;
            int step;
            if (!indexOnly.HasValue)
            {
                index = 1;
                step = 40;
            }
            else
            {
                index = indexOnly.Value;
                step = 1;
            }

            // A user id takes precedence: the license filter is cleared, so the request is scoped
            // by user alone even when both are given.
            if (!string.IsNullOrWhiteSpace(userId)) licenseId = "";
            
            while (true)
            {
                List<Folder> list_ = _DepFactory.Get<FolderDAO>().List(licenseId, userId, index, step, q, sort, module_code, group_id, get_count);

                if (list_ == null) break;

                for (int i = 0; i < list_.Count; i++) folders.Add(list_[i]);

                if (list_.Count < step) break;

                if (indexOnly.HasValue) break;

                index++;
            }
            return folders;
        }

        /// <summary>
        /// Single-field folder update. For the key "vatnumber", dots are removed from the value's
        /// text first, so "1.234.567" is sent as "1234567". Any other key is sent unchanged.
        /// </summary>
        public bool UpdateFolderRest(ref Result result, string folderId, string key, object value)
        {
            if (TestRestConnection(ref result) == false) return false;
            if (key == "vatnumber")
            {
                value = value.ToString().Replace(".", "");
            }
            if (_DepFactory.Get<FolderDAO>().Update(folderId, JTools.ToJObject(key, value)) == false)
            {
                result = SetError(_DepFactory.Get<FolderDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Whole-folder update keyed by folder.id. The folder's vatnumber is rewritten without dots
        /// on the passed object itself, so the caller's instance is changed too. vatnumber must not
        /// be null, because Replace is called on it directly.
        /// </summary>
        public bool UpdateFolderRest(ref Result result, Folder folder)
        {
            if (TestRestConnection(ref result) == false) return false;
            folder.vatnumber = folder.vatnumber.Replace(".", "");
            if (_DepFactory.Get<FolderDAO>().Update(folder.id, JTools.ToJObject(folder)) == false)
            {
                result = SetError(_DepFactory.Get<FolderDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a folder after removing dots from its vatnumber, with the same non-null
        /// requirement. It returns the server's copy, and a reply without an id counts as a
        /// NoFolder failure.
        /// </summary>
        public Folder CreateFolderRest(Folder folder, ref Result result)
        {
            if (TestRestConnection(ref result) == false) return null;
            folder.vatnumber = folder.vatnumber.Replace(".", "");
            Folder folder_ = _DepFactory.Get<FolderDAO>().Create(folder);
            if (folder_ == null || string.IsNullOrWhiteSpace(folder_.id))
            {
                result = SetError(_DepFactory.Get<FolderDAO>().Error, InternalErrorType.NoFolder);
                return null;
            }
            return folder_;
        }

        /// <summary>
        /// Fetches a batch by id. is_result, output_type and allow_deleted are passed straight to
        /// the DAO. A null batch, or one without an id, gives NoBatch.
        /// </summary>
        public Batch GetBatchRest(ref Result result, string batchid, bool is_result = false, string output_type = "", bool allow_deleted = false)
        {
            if (TestRestConnection(ref result) == false) return null;

            Batch batch_ = _DepFactory.Get<BatchDAO>().Get(batchid, is_result, output_type, allow_deleted);
            if (batch_ == null || string.IsNullOrWhiteSpace(batch_.id))
            {
                result = SetError(_DepFactory.Get<BatchDAO>().Error, InternalErrorType.NoBatch);
                return null;
            }
            return batch_;
        }

        /// <summary>
        /// Returns the server count, or 0 when the session check fails. A count of 0 therefore does
        /// not by itself mean there are no batches. Each single action or performed value is
        /// wrapped into a one-element array: action 3 becomes {3}, and null stays null so that
        /// filter is left out.
        /// </summary>
        public int CountBatchRest(ref Result result, string folderId, string journalId, string customType, string q, int? action = null, int? performed = null, bool? is_ready = null, bool get_injournals  = false)
        {
            if (TestRestConnection(ref result) == false) return 0;
            return _DepFactory.Get<BatchDAO>().Count(folderId, journalId, customType, q, (action.HasValue ? new int[] { action.Value } : null), (performed.HasValue ? new int[] { performed.Value } : null), is_ready, get_injournals);
        }

        /// <summary>
        /// Creates a batch and returns the server's copy. A null reply, or one without an id,
        /// becomes a NoBatch error.
        /// </summary>
        public Batch CreateBatchRest(ref Result result, Batch batch)
        {
            if (TestRestConnection(ref result) == false) return null;
            Batch batch_ = _DepFactory.Get<BatchDAO>().Create(batch);
            if (batch_ == null || string.IsNullOrWhiteSpace(batch_.id))
            {
                result = SetError(_DepFactory.Get<BatchDAO>().Error, InternalErrorType.NoBatch);
                return null;
            }
            return batch_;
        }

        /// <summary>
        /// Deletes a batch. delete_content defaults to true and is forwarded to the DAO as given.
        /// </summary>
        public bool DeleteBatchRest(ref Result result, string batchid, bool delete_content = true)
        {
            if (TestRestConnection(ref result) == false) return false;
            if (_DepFactory.Get<BatchDAO>().Delete(batchid, delete_content) == false)
            {
                result = SetError(_DepFactory.Get<BatchDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pages through batches like the other list methods: 40 per page, or one request of size 1
        /// at indexOnly. The action and performed filters are wrapped into one-element arrays in
        /// the same way as in CountBatchRest.
        /// </summary>
        public List<Batch> ListBatchRest(ref Result result, string folderID, string journalId, string customType, int? indexOnly = null, string q = "", string sort = "",
                                            int? action = null, int? performed = null, bool? is_ready = null, bool get_injournals = false)
        {
            List<Batch> batchs = new List<Batch>();
            batchs.Clear();
            if (TestRestConnection(ref result) == false) return batchs;
            int index;
            int step;
            if (!indexOnly.HasValue)
            {
                index = 1;
                step = 40;
            }
            else
            {
                index = indexOnly.Value;
                step = 1;
            }
            while (true)
            {
                List<Batch> list_ = _DepFactory.Get<BatchDAO>().List(folderID, journalId, customType, index, step, q, sort, 
                    (action.HasValue ? new int[] { action.Value } : null), 
                    (performed.HasValue ? new int[] { performed.Value } : null), 
                    is_ready, get_injournals);
                if (list_ == null) break;
                for (int i = 0; i < list_.Count; i++) batchs.Add(list_[i]);
                if (list_.Count < step) break;
                if (indexOnly.HasValue) break;
                index++;
            }
            return batchs;
        }

        /// <summary>
        /// Single-field batch update, built the same way as UpdateLicenseRest.
        /// </summary>
        public bool UpdateBatchRest(ref Result result, string batchid, string key, object value)
        {
            if (TestRestConnection(ref result) == false) return false;
            if (_DepFactory.Get<BatchDAO>().Update(batchid, JTools.ToJObject(key, value)) == false)
            {
                result = SetError(_DepFactory.Get<BatchDAO>().Error, InternalErrorType.None);
                return false;
                
            }
            return true;
        }

        /// <summary>
        /// Sends the whole batch object, converted by JTools.ToJObject, as the update for batch.id.
        /// </summary>
        public bool UpdateBatchRest(ref Result result, Batch batch)
        {
            if (TestRestConnection(ref result) == false) return false;
            if (_DepFactory.Get<BatchDAO>().Update(batch.id, JTools.ToJObject(batch)) == false)
            {
                result = SetError(_DepFactory.Get<BatchDAO>().Error, InternalErrorType.None);
                return false;
                
            }
            return true;
        }

        /// <summary>
        /// Finds a file by id or, when fileId is blank, by batch id plus file name, with an
        /// optional thumbnail.
        /// </summary>
        public File GetFileRest(ref Result result, string fileId, string batchid = "", string name = "", bool thumbnail = false)
        {
            if (TestRestConnection(ref result) == false) return null;
            File file_;
            if (!string.IsNullOrWhiteSpace(fileId))
            {
                file_ = _DepFactory.Get<FileDAO>().Get(fileId, thumbnail);
            }
            else
            {
                // Without an id, both batchid and name are required. If either is blank, NoFile is
                // reported without any request to the server.
                if (string.IsNullOrWhiteSpace(batchid) || string.IsNullOrWhiteSpace(name))
                {
                    result = SetInternalError("", InternalErrorType.NoFile);
                    return null;
                }
                file_ = _DepFactory.Get<FileDAO>().Get(batchid, name, thumbnail);
            }            

            if (file_ == null || string.IsNullOrWhiteSpace(file_.id))
            {
                result = SetError(_DepFactory.Get<FileDAO>().Error, InternalErrorType.NoFile);
                return null;
            }
            return file_;
        }

        /// <summary>
        /// Returns the server's file count for a batch, or 0 when the session check fails. q and
        /// xml are forwarded as filters.
        /// </summary>
        public int CountFileRest(ref Result result, string batchid, string q = "", bool xml = true)
        {
            if (TestRestConnection(ref result) == false) return 0;
            return _DepFactory.Get<FileDAO>().Count(batchid, q, xml);
        }

        public bool DeleteFileRest(ref Result result, string fileId)
        {
            if (TestRestConnection(ref result) == false) return false;
            if (_DepFactory.Get<FileDAO>().Delete(fileId) == false)
            {
                result = SetError(_DepFactory.Get<FileDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }        

        /// <summary>
        /// Downloads through the DAO's Download and returns its ResultByte wrapper. Only a null
        /// reply is treated as a failure.
        /// </summary>
        public ResultByte DownloadFileRest(ref Result result, string fileId)
        {
            if (TestRestConnection(ref result) == false) return null;

            ResultByte filedata = _DepFactory.Get<FileDAO>().Download(fileId);

            if (filedata == null)
            {
                result = SetError(_DepFactory.Get<FileDAO>().Error, InternalErrorType.None);
                return null;
            }

            return filedata;
        }

        /// <summary>
        /// Same download path as DownloadFileRest, but it returns the raw bytes from DownloadBytes.
        /// Null means failure, and the DAO error is placed in result.
        /// </summary>
        public byte[] DownloadBytesFileRest(ref Result result, string fileId)
        {
            if (TestRestConnection(ref result) == false) return null;

            byte[] filedata = _DepFactory.Get<FileDAO>().DownloadBytes(fileId);

            if (filedata == null)
            {
                result = SetError(_DepFactory.Get<FileDAO>().Error, InternalErrorType.None);
                return null;
            }
            return filedata;
        }

        /// <summary>
        /// Pages through the files of one batch, 40 per page or one request at onlyIndex. xml,
        /// thumbnail and allow_deleted are forwarded unchanged on each page request.
        /// </summary>
        public List<File> ListFileRest(ref Result result, string batchid, int? onlyIndex = null, string q = "", string sort = "", 
                                            bool xml = true, bool thumbnail = false, bool allow_deleted = false)
        {
            List<File> files = new List<File>();
            files.Clear();
            if (TestRestConnection(ref result) == false) return files;
            int index;
            int step;
            if (!onlyIndex.HasValue)
            {
                index = 1;
                step = 40;
            }
            else
            {
                index = onlyIndex.Value;
                step = 1;
            }

            while (true)
            {
                List<File> list_ = _DepFactory.Get<FileDAO>().List(batchid, index, step, q, sort, xml, thumbnail, allow_deleted);

                if (list_ == null) break;

                for (int i = 0; i < list_.Count; i++) files.Add(list_[i]);

                if (list_.Count < step) break;

                if (onlyIndex.HasValue) break;

                index++;
            }
            return files;
        }

        /// <summary>
        /// Single-field file update, built the same way as UpdateLicenseRest.
        /// </summary>
        public bool UpdateFileRest(ref Result result, string fileId, string key, object value)
        {
            if (TestRestConnection(ref result) == false) return false;
            if (_DepFactory.Get<FileDAO>().Update(fileId, JTools.ToJObject(key, value)) == false)
            {
                result = SetError(_DepFactory.Get<FileDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the whole file object, converted by JTools.ToJObject, as the update for file.id.
        /// </summary>
        public bool UpdateFileRest(ref Result result, File file)
        {
            if (TestRestConnection(ref result) == false) return false;
            if (_DepFactory.Get<FileDAO>().Update(file.id, JTools.ToJObject(file)) == false)
            {
                result = SetError(_DepFactory.Get<FileDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uploads one file into a batch. Both a null reply and a reply with a non-zero error field
        /// count as failures, and in either case result gets the DAO error.
        /// </summary>
        public UploadResult.FileResult UploadFileRest(ref Result result, string batchid, FileData filedata)
        {
            if (TestRestConnection(ref result) == false) return null;

            UploadResult.FileResult uploadresult = _DepFactory.Get<FileDAO>().Upload(batchid, filedata);

            if (uploadresult == null || uploadresult.error != 0)
            {
                result = SetError(_DepFactory.Get<FileDAO>().Error, InternalErrorType.None);
                return null;
            }

            return uploadresult;
        }

        /// <summary>
        /// Uploads several files in one call. Only a null reply counts as a failure, so the
        /// per-file outcomes inside the returned UploadResult are left for the caller to check.
        /// </summary>
        public UploadResult UploadFileRest(ref Result result, string batchid, List<FileData> filesdata)
        {
            if (TestRestConnection(ref result) == false) return null;

            UploadResult uploadresult = _DepFactory.Get<FileDAO>().Upload(batchid, filesdata);

            if (uploadresult == null)
            {
                result = SetError(_DepFactory.Get<FileDAO>().Error, InternalErrorType.None);
                return null;
            }

            return uploadresult;
        }
        #endregion
    }

    #region Interface Implementation
    [ServiceContract()]
    public partial interface IObdaLinDepService
    {
        #region VBA REST Function

        //Core
        

        bool TestRestConnection(ref Result result);


        //License
        [OperationContract]
        License GetRestLicense(string licenseid, ref Result result, string licensecode = "", string dealerid = "", bool withCartrige = false);
        [OperationContract]
        License CreateRestLicense(License license, ref Result result);
        [OperationContract]
        List<License> ListRestLicense(ref Result result, string dealer_id, int? onlyIndex = null, string q = "", string serial = "",
                                            bool? is_enabled = null, string module_code = "", string type_id = "");
        [OperationContract]
        bool UpdateLicenseRest(ref Result result, string licenseId, string key, object value);
        

        //Folder
        [OperationContract]
        Folder GetFolderRest(ref Result result, string folderid, string foldername = "", string licenseid = "");
        [OperationContract]
        List<Folder> ListFolderRest(ref Result result, string licenseId, string userId, int? indexOnly  = 0 , string q = "", string sort = "",
                                            string module_code = "", string group_id = "", bool get_count = false);
        [OperationContract]
        bool UpdateFolderRest(ref Result result, string folderId, string key, object value);

        /// <summary>
        /// Declared without OperationContract, like TestRestConnection, so it belongs to the
        /// interface but is not marked as a service operation.
        /// </summary>
        bool UpdateFolderRest(ref Result result, Folder folder);

        [OperationContract]
        Folder CreateFolderRest(Folder folder, ref Result result);
        
        //Batch
        [OperationContract]
        Batch GetBatchRest(ref Result result, string batchid, bool is_result = false, string output_type = "", bool allow_deleted = false);
        [OperationContract]
        int CountBatchRest(ref Result result, string folderId, string journalId, string customType, string q, int? action = null, int? performed = null, bool? is_ready = null, bool get_injournals = false);
        [OperationContract]
        Batch CreateBatchRest(ref Result result, Batch batch);
        [OperationContract]
        bool DeleteBatchRest(ref Result result, string batchid, bool delete_content = true);
        [OperationContract]
        List<Batch> ListBatchRest(ref Result result, string folderID, string journalId, string customType, int? indexOnly = null, string q = "", string sort = "",
                                            int? action = null, int? performed = null, bool? is_ready = null, bool get_injournals = false);
        [OperationContract]
        bool UpdateBatchRest(ref Result result, string batchid, string key, object value);
        [OperationContract]
        bool UpdateBatchRest(ref Result result, Batch batch);

        //File
        [OperationContract]
        File GetFileRest(ref Result result, string fileId, string batchid = "", string name = "", bool thumbnail = false);
        [OperationContract]
        int CountFileRest(ref Result result, string batchid, string q = "", bool xml = true);
        [OperationContract]
        bool DeleteFileRest(ref Result result, string fileId);
        [OperationContract]
        ResultByte DownloadFileRest(ref Result result, string fileId);
        [OperationContract]
        byte[] DownloadBytesFileRest(ref Result result, string fileId);
        [OperationContract]
        List<File> ListFileRest(ref Result result, string batchid, int? onlyIndex = null, string q = "", string sort = "",
                                            bool xml = true, bool thumbnail = false, bool allow_deleted = false);
        [OperationContract]
        bool UpdateFileRest(ref Result result, string fileId, string key, object value);
        [OperationContract]
        bool UpdateFileRest(ref Result result, File file);
        [OperationContract]
        UploadResult.FileResult UploadFileRest(ref Result result, string batchid, FileData filedata);
        [OperationContract]
        UploadResult UploadFileRest(ref Result result, string batchid, List<FileData> filesdata);
        #endregion
    }
    #endregion
}
