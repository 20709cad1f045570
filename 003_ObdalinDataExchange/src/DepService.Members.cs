/*
 * Implements the journal, module, plug-in and approval operations of the DEP service in one common
 * shape. Each checks that the factory exists, resolves the folder by its code and looks up the
 * target through a helper that takes a Result by ref. That Result is returned as it stands when
 * the lookup gives null. On success a fresh Result carries IsSuccess, the session token and the
 * output fields. DAO write failures go through SetError with the DAO's error, and a missing
 * factory gives a NoSession error. WithJournal factors out the folder-then-journal lookup, and the
 * journal operations pass their work to it as a delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// The IObdaLinDepService members that had no body: journals, modules, plug-in methods (PEPPOL receiver),
    /// approvals and settings. Folders are found by code the way GetProcessedBatchesId does (the licence code is
    /// not needed for that).
    /// </summary>
    public partial class DepService
    {
        #region JOURNAL SERVICE
        public Result GetJournalList(string tokenSession, string licenseCode, string folderCode)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                // Only the folder code is passed; licenseCode is not used.
                Folder folder = GetFolderRest(ref result, String.Empty, folderCode, "");
                if (folder == null) { return result; }
                List<Journal> journals = ListJournalRest(ref result, folder.id);
                // A fresh Result drops anything the lookups wrote, so only the fields set below
                // reach the caller.
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                // List and ListId are parallel arrays in the journal list's order, so each name
                // sits at the same index as its id.
                result.List = journals.Select(j => j.name).ToArray();
                result.ListId = journals.Select(j => j.id).ToArray();
                result.Count = journals.Count;
                return result;
            }
            // Reached only when _DepFactory is null; the journal and module methods share this
            // check.
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        public Result CreateJournal(string tokenSession, string licenseCode, string folderCode, string journalCode, Int16 journalType)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                Folder folder = GetFolderRest(ref result, String.Empty, folderCode, "");
                if (folder == null) { return result; }
                // The new journal gets the folder's id, the given code and type, and an empty
                // string as its last constructor argument.
                Journal journal = CreateJournalRest(ref result, new Journal(folder.id, journalCode, journalType, ""));
                if (journal == null) { return result; }
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Id = journal.id;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        public Result DeleteJournal(string tokenSession, string licenseCode, string folderCode, string journalCode)
        {
            return WithJournal(tokenSession, folderCode, journalCode, (journal, result) =>
            {
                // When the delete fails, the DAO's own Error is returned with NoJournal as the
                // internal type, and the prepared success result is discarded.
                if (_DepFactory.Get<JournalDAO>().Delete(journal.id) == false)
                    return SetError(_DepFactory.Get<JournalDAO>().Error, InternalErrorType.NoJournal);
                result.Id = journal.id;
                return result;
            });
        }

        /// <summary>
        /// The journal type is returned in Tag, like GetFolderDefaultProcessingMode does.
        /// </summary>
        public Result GetJournalType(string tokenSession, string licenseCode, string folderCode, string journalCode)
        {
            return WithJournal(tokenSession, folderCode, journalCode, (journal, result) =>
            {
                result.Id = journal.id;
                // Id also carries the journal id, alongside the type text in Tag.
                result.Tag = journal.type.ToString();
                return result;
            });
        }

        public Result UpdateJournalType(string tokenSession, string licenseCode, string folderCode, string journalCode, Int16 journalType)
        {
            // The Int16 is widened to int before boxing, so the update receives the same value
            // type as the processing-mode update.
            return UpdateJournal(tokenSession, folderCode, journalCode, "type", (int)journalType);
        }

        public Result UpdateJournalProcessingMode(string tokenSession, string licenseCode, string folderCode, string journalCode, int ProcessingMode)
        {
            return UpdateJournal(tokenSession, folderCode, journalCode, "default_processing_mode", ProcessingMode);
        }

        private Result UpdateJournal(string tokenSession, string folderCode, string journalCode, string key, object value)
        {
            return WithJournal(tokenSession, folderCode, journalCode, (journal, result) =>
            {
                // Sends only the one key/value pair; the callers use the field names type and
                // default_processing_mode.
                if (_DepFactory.Get<JournalDAO>().Update(journal.id, JTools.ToJObject(key, value)) == false)
                    return SetError(_DepFactory.Get<JournalDAO>().Error, InternalErrorType.NoJournal);
                result.Id = journal.id;
                return result;
            });
        }

        /// <summary>
        /// Runs the action only after the folder and the journal are both found. The action
        /// receives a Result already marked successful with the token set. It may return that
        /// Result with extra fields, or a different error Result.
        /// </summary>
        private Result WithJournal(string tokenSession, string folderCode, string journalCode, Func<Journal, Result, Result> action)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                Folder folder = GetFolderRest(ref result, String.Empty, folderCode, "");
                if (folder == null) { return result; }
                // Searches for the journal by code within the resolved folder's id.
                Journal journal = GetJournalRest(ref result, "", folder.id, journalCode);
                if (journal == null) { return result; }
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                return action(journal, result);
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
        #endregion

        #region MODULE SERVICE
        public Result ModuleGetFolder(string tokenSession, string idFolder, string moduleCode, bool onlyEnabled)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                // Looks the module up directly by the folder id given, with no folder-code lookup
                // first.
                Module module = GetModuleRest(ref result, "", "", idFolder, moduleCode);
                if (module == null) { return result; }
                // A module that is found but disabled is reported as NoModule when only enabled
                // modules are requested.
                if (onlyEnabled && !module.is_enabled) { return SetInternalError(tokenSession, InternalErrorType.NoModule); }
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Id = module.id;
                // Module carries the object built by CreateModule, alongside the module id in Id.
                result.Module = CreateModule(module);
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// ResultString is "TRUE" when the folder holds the module and it is enabled, else "FALSE".
        /// </summary>
        public Result ModuleIsEnabled(string tokenSession, string licenseCode, string folderCode, string moduleCode)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                Folder folder = GetFolderRest(ref result, String.Empty, folderCode, "");
                if (folder == null) { return result; }
                Module module = GetModuleRest(ref result, "", "", folder.id, moduleCode);
                // Unlike the other lookups, a missing module is not an error here: the result is
                // reset, reports success and says FALSE.
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.ResultString = (module != null && module.is_enabled) ? "TRUE" : "FALSE";
                if (module != null) result.Id = module.id;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Adds to settings one Setting per asked id, with the value the folder's module holds for it.
        /// </summary>
        public Result GetModuleFolderSettings(string tokenSession, string foldercode, string moduleId, string[] settingsID, ref Settings settings)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                Folder folder = GetFolderRest(ref result, String.Empty, foldercode, "");
                if (folder == null) { return result; }
                Module module = GetModuleRest(ref result, "", "", folder.id, moduleId);
                if (module == null) { return result; }
                // settings is created when null and otherwise appended to, so entries already in
                // it are kept.
                if (settings == null) settings = new Settings();
                foreach (string id in settingsID ?? new string[0])
                {
                    // Requested ids the module has no setting for are skipped silently, as are all
                    // ids when the module has no settings at all.
                    if (module.settings == null || module.settings[id] == null) continue;
                    // Every entry gets the module id as Id; the requested id fills both Code and
                    // Name, and Value is the setting's ToString text.
                    settings.Add(new Setting { Id = module.id, Code = id, Name = id, FolderId = folder.id, LicenseId = folder.license_id, Value = module.settings[id].ToString() });
                }
                // Counts every entry in settings, including ones the caller passed in, so a
                // non-empty list never gives NoSettings even when nothing was added here.
                if (settings.Count() == 0) { return SetInternalError(tokenSession, InternalErrorType.NoSettings); }
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Count = settings.Count();
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Adds to settings one Setting per asked service code of the folder's licence (plug-in services of the
        /// module), with the service data as Value.
        /// </summary>
        public Result GetPluginsServicesSettings(string tokenSession, string foldercode, string moduleId, string[] settingsID, ref Settings settings)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                Folder folder = GetFolderRest(ref result, String.Empty, foldercode, "");
                if (folder == null) { return result; }
                // The connection test runs after the folder lookup; on failure the result is
                // returned as the test left it.
                if (TestRestConnection(ref result) == false) { return result; }
                if (settings == null) settings = new Settings();
                var dao = _DepFactory.Get<ObdaLin.DEP.SDK.DotNet.Client.DAO.Offload.ServiceDAO>();
                foreach (string id in settingsID ?? new string[0])
                {
                    // Services are found by code under the folder's licence and the given module
                    // id; a code with no service is skipped.
                    var service = dao.GetByCode(id, folder.license_id, moduleId);
                    if (service == null) continue;
                    // Name keeps the requested code while Code is the service's own. The data goes
                    // through JTools.Serialize, or becomes an empty string when absent.
                    settings.Add(new Setting { Id = service.id, Code = service.code, Name = id, FolderId = folder.id, LicenseId = folder.license_id, Value = service.data == null ? "" : JTools.Serialize(service.data) });
                }
                if (settings.Count() == 0) { return SetInternalError(tokenSession, InternalErrorType.NoSettings); }
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Count = settings.Count();
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
        #endregion

        #region PLUGINS
        /// <summary>
        /// Runs a method of a plug-in. PEPPOL CodaBox "RECEIVER:EXISTS" takes "scheme;value[;Invoice|CreditNote[;format]]"
        /// and answers ResultString "TRUE", "FALSE" or "BADFORMAT".
        /// </summary>
        public Result InvokeMethod(string tokenSession, string licenseCode, string pluginId, string methodName, string parameters)
        {
            if (_DepFactory == null) return SetInternalError(tokenSession, InternalErrorType.NoSession);
            // The plug-in id is matched ignoring case, but the method name must match exactly.
            if (string.Equals(pluginId, _PluginPEPPOLCodabox, StringComparison.OrdinalIgnoreCase) && methodName == "RECEIVER:EXISTS")
            {
                // Example: "s;c;CreditNote;f" gives scheme s, code c, credit note true and format
                // f, while "s;c" checks existence only, with an empty format.
                string[] values = (parameters ?? "").Split(';');
                // Fewer than two fields, including null or empty parameters, returns an error of
                // type None.
                if (values.Length < 2) return SetInternalError(tokenSession, InternalErrorType.None);
                // The third field selects credit notes only when it reads CREDITNOTE after
                // ToUpper; any other value, Invoice included, checks invoice formats. The fourth
                // field is passed in as the format.
                Result result = PeppolReceiverExist(values[0], values[1], values.Length > 3 ? values[3] : "", values.Length > 2 && values[2].ToUpper() == "CREDITNOTE");
                result.TokenSession = tokenSession;
                return result;
            }
            // Any other plug-in or method is answered with DepError.
            return SetInternalError(tokenSession, InternalErrorType.DepError);
        }

        /// <summary>
        /// ResultString "TRUE" when the PEPPOL directory knows the receiver, "FALSE" when not, "BADFORMAT" when a
        /// format type is given that the receiver does not accept for invoices (or credit notes).
        /// </summary>
        public Result PeppolReceiverExist(string schemeId, string code, string type, bool creditnote = false)
        {
            Result result = new Result();
            // A failed connection test returns the result as the test left it.
            if (TestRestConnection(ref result) == false) return result;
            var dao = _DepFactory.Get<ObdaLin.DEP.SDK.DotNet.Client.DAO.Peppol.ReceiverDAO>();
            var receiver = dao.Get(schemeId, code);
            // A null receiver is an error only when the DAO reports a code other than 0 or 404. A
            // 404, or no error at all, means the receiver is unknown, and the answer is FALSE.
            if (receiver == null && dao.Error != null && dao.Error.error_code != 0 && dao.Error.error_code != 404)
                return SetError(dao.Error, InternalErrorType.DepError);
            result.IsSuccess = true;
            result.ResultString = receiver != null ? "TRUE" : "FALSE";
            // Formats are checked only for a known receiver and a non-blank type; otherwise TRUE
            // or FALSE stands.
            if (receiver != null && !string.IsNullOrWhiteSpace(type))
            {
                List<string> formats = receiver.supported_formats == null ? null : (creditnote ? receiver.supported_formats.creditnote : receiver.supported_formats.invoice);
                // Matching ignores case. A receiver with no supported-format data, or no list for
                // the document kind, gives BADFORMAT.
                if (formats == null || !formats.Any(f => string.Equals(f, type, StringComparison.OrdinalIgnoreCase))) result.ResultString = "BADFORMAT";
            }
            return result;
        }

        /// <summary>
        /// Attaches the approval rule guidApproval to a document (approval plug-in).
        /// </summary>
        public Result DocumentApproval(string guidApproval, string idDocument)
        {
            Result result = new Result();
            if (TestRestConnection(ref result) == false) return result;
            var dao = _DepFactory.Get<ObdaLin.DEP.SDK.DotNet.Client.DAO.Approval.DocumentDAO>();
            // The approval is created under the document id with only its GUID set.
            var document = dao.Create(idDocument, new ObdaLin.DEP.SDK.DotNet.Client.OM.Approval.AApproval { GUID = guidApproval });
            // A null document means the create failed; the DAO's error is returned with type
            // NoDocument.
            if (document == null) return SetError(dao.Error, InternalErrorType.NoDocument);
            result.IsSuccess = true;
            result.Id = document.id;
            return result;
        }

        /// <summary>
        /// The DEP REST API the SDK covers has no drop-mail resource (drop mails were a SOAP-service feature), so
        /// this reports a server error.
        /// </summary>
        public Result DropMailGet(string tokenSession, string key)
        {
            // Both branches return errors: the factory check only decides between NoSession and
            // DepError.
            if (_DepFactory == null) return SetInternalError(tokenSession, InternalErrorType.NoSession);
            return SetInternalError(tokenSession, InternalErrorType.DepError);
        }
        #endregion
    }
}
