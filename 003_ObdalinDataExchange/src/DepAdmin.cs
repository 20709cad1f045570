/*
 * Administers licences and everything hanging off them: registrations, install codes, modules and
 * module types, products and their slave folders, licence info, customers (dealers), contacts,
 * users and cartridges. Each public method first checks the inherited _DepFactory (several also
 * refresh its Connection), resolves the licence by code, then either creates or updates an entity
 * through a DAO or through a private *Rest helper. Helpers and lookups report failure through a
 * shared ref Result, which the caller returns unchanged on failure. On success it usually replaces
 * it with a fresh Result carrying IsSuccess, TokenSession and an Id. Registration and install-code
 * queries instead fill a RegistrationRequestResult whose integer status tells the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Globalization;
using System.Runtime.InteropServices;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.IO;
using System.Text;

using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager;

using DEP = ObdaLin.DEP;
using DAO = ObdaLin.DEP.SDK.DotNet.Client.DAO;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// Exposed to COM under a fixed Guid, so COM clients keep binding to this class as long as the
    /// Guid stays unchanged. _DepFactory, _Profile, _endPoint and the lookup, error and REST
    /// helpers used below are not declared here and come from DepService.
    /// </summary>
    [ComVisible(true)]
    [Guid("EAAF7DCC-EC13-070F-A769-96F0D79B3AEC")]
    public class DepAdmin : DepService, IObdaLinDepAdmin  
    {
        /// <summary>
        /// Shape of one item read from the JSON array returned by GetLicences; only the id, serial
        /// and name properties are copied.
        /// </summary>
        public class LicensesValue
        {
            public string id;
            public string serial;
            public string name;
        }

        /// <summary>
        /// Files a registration request for a machine and, when the profile allows it, immediately
        /// generates and returns the registration code. Status values: -6 connection not ready, -1
        /// required field blank, -2 licence not found, -3 request rejected, 1 request only, 0 too
        /// many installations, -4 generate failed, -5 code not retrievable, 2 code returned. With
        /// status 2 and an accountant-type code, it also gathers install codes and module codes the
        /// same way GetInstallCode does.
        /// </summary>
        public RegistrationRequestResult RegistrationResquest(string licenceCode, string machineCode, string version, string computerName, string userName, string comment)
        {
            // Every exit returns this object; message is always set, while code and the
            // installation fields are only filled on the status 2 path.
            var retVal = new RegistrationRequestResult() ;
            // The connection counts as usable when it has Auth and either no username is set, so
            // no refresh is attempted, or Refresh succeeds; anything else falls through to status
            // -6 at the end.
            if (_DepFactory != null && _DepFactory.Connection != null && _DepFactory.Connection.Auth != null &&
                 (string.IsNullOrEmpty(_DepFactory.Connection.Auth.username) || _DepFactory.Connection.Refresh()))
            {
                // licenceCode and comment are not part of this check, so a blank comment is sent
                // as is.
                if (string.IsNullOrWhiteSpace(machineCode) || string.IsNullOrWhiteSpace(version) || string.IsNullOrWhiteSpace(computerName) || string.IsNullOrWhiteSpace(userName))
                {
                    retVal.status = -1;
                    retVal.message = "Missing information";
                    return retVal;
                }

                // Stays null when there is no profile, which later also disables the
                // installation-details block, because that block requires a non-null licence.
                License license = null;
                // The licence is only verified when a profile is loaded; without one the request
                // is still sent using the raw licence code as serial.
                if (_Profile != null)
                {
                    license = GetLicenseRest(string.Empty, licenceCode);
                    if(license == null)
                    {
                        retVal.status = -2;
                        retVal.message = "License not found";
                        return retVal;
                    }
                }

                // The request carries the licence code as serial together with the machine and
                // user details supplied by the caller.
                var ins = new DEP.SDK.DotNet.Client.OM.VersionManager.Registration.Request();
                ins.serial = licenceCode;
                ins.machine_code = machineCode;
                ins.version = version;
                ins.computer_name = computerName;
                ins.comment = comment;
                ins.computer_username = userName;
                // The same DAO instance is reused for Request, Generate and Get so that its Error
                // property reflects the last failing call.
                var insDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.RegistrationDAO(_DepFactory.Connection);
                // A null return is the only failure signal checked here, mapped to status -3.
                var request = insDAO.Request(ins);
                if (request == null)
                {
                    retVal.status = -3;
                    retVal.message = "Request problem";
                    return retVal;
                }
                // Test if we can immediatly generate recovery code
                if (_Profile == null || !JTools.GetBool(_Profile.acls, "dep.obdalin.registrations.generate.allow", false))
                {
                    // Generation needs both a profile and the ACL flag
                    // "dep.obdalin.registrations.generate.allow", which defaults to false when
                    // absent; otherwise the caller only learns that the request was sent.
                    retVal.status = 1;
                    retVal.message = "Request sent";
                    return retVal;
                }

                // Try to generate code
                if (!insDAO.Generate(request, _Profile.user.email))
                {
                    // These two server error codes are reported as status 0 rather than as a
                    // generic generate failure, so callers can tell an installation limit apart
                    // from other errors.
                    if (insDAO.Error.error_code == 17902 || insDAO.Error.error_code == 1016)
                    {
                        retVal.status = 0;
                        retVal.message = "Too much installation";
                        return retVal;
                    }
                    retVal.status = -4;
                    retVal.message = "Generate problem: " + insDAO.Error.error_message;
                    return retVal;
                }
                // Get recovery code
                request = insDAO.Get(request.id);
                // The request is re-read by id after generation because the registration code is
                // taken from the fetched copy; a missing or blank code gives status -5.
                if (request == null || string.IsNullOrWhiteSpace(request.registration_code))
                {
                    retVal.status = -5;
                    retVal.message = "Recovery code problem";
                    return retVal;
                }
                retVal.status = 2;
                retVal.code = request.registration_code;
                retVal.message = "Recovery code OK";
                // Installation details are added only for codes whose first character is "1" and
                // when the licence was resolved above; otherwise status 2 is returned with just
                // the code.
                if (licenceCode.Substring(0, 1) == "1" && license != null)
                {
                    var proDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ProductDAO(_DepFactory.Connection);
                    // Only the first Accounting product in the returned list is examined.
                    var products = proDAO.List(license.id, 1, 100, Product.ProductType.Accounting, false);
                    Product productInfo = null;
                    if (products != null && products.Count > 0)
                    {
                        productInfo = products[0];
                        // The product's trimmed version must be longer than three characters and
                        // share its first two characters with the caller's trimmed version. For
                        // example, product "10.4.2" and caller "10.1" match on "10", while caller
                        // "9.1" gives "9." and leaves all installation fields empty.
                        if (productInfo != null && !string.IsNullOrWhiteSpace(productInfo.version) && productInfo.version.Trim().Length >3 && productInfo.version.Trim().Substring(0, 2) == version.Trim().Substring(0, 2))
                        {
                            retVal.name = license.name;
                            retVal.installation_code = productInfo.installation_code;
                            var info = productInfo.Properties<Accounting>();
                            if (info != null)
                            {
                                retVal.installation_code_temporary = info.installation_code_temporary;
                                // The validity date is formatted as two-digit day, two-digit month
                                // and four-digit year with no separators, the same format the
                                // setter methods parse; without a value an empty string is sent.
                                retVal.installation_code_temporary_validity = info.installation_code_temporary_validity.HasValue ? info.installation_code_temporary_validity.Value.ToString("ddMMyyyy") : "";
                            }
                            // GetAllModule
                            var liDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ModuleDAO(_DepFactory.Connection);
                            // Modules are requested for the licence and product type Accounting,
                            // with "code" passed as the ordering argument.
                            IList<DEP.SDK.DotNet.Client.OM.VersionManager.Module> modules = liDAO.List(license.id, 1, 100, "code", Product.ProductType.Accounting);
                            if (modules != null && modules.Count > 0)
                            {
                                // Sort by module type code
                                modules = modules.Where(m => !string.IsNullOrWhiteSpace(m.module_type.code)).OrderBy(m => (m.module_type.code)).ToList();
                                // Modules whose type code is blank are dropped before joining. For
                                // codes "B" and "A" the sort gives A then B, and the loop builds
                                // "A-B-", since appending to the initial null string yields "A-".
                                foreach (var m in modules)
                                {
                                    retVal.modules = retVal.modules + m.module_type.code + "-";
                                }
                                // Strips the trailing dash, so "A-B-" becomes "A-B"; when no
                                // module survived the filter, modules stays null.
                                if (!string.IsNullOrWhiteSpace(retVal.modules))
                                {
                                    retVal.modules = retVal.modules.Substring(0, retVal.modules.Length - 1);
                                }
                            }

                            // Get Installation code for terminal services edition
                            products = proDAO.List(license.id, 1, 100, Product.ProductType.TerminalServices, false);
                            // The terminal-services code comes from the first TerminalServices
                            // product, with no version check applied to it.
                            if (products != null && products.Count > 0)
                            {
                                productInfo = products[0];
                                if (productInfo != null)
                                {
                                    retVal.terminalservices_code = productInfo.installation_code;
                                }
                            }
                        }
                    }
                }
                // Status 2 is returned whether or not the installation block ran, so a blank
                // installation_code means only that no details were available.
                return retVal;
            }
            retVal.status = -6;
            retVal.message = "Initialization problem";
            return retVal;
        }

        /// <summary>
        /// Fetches the registrations of a licence with a bearer token and a client_id header. The
        /// licence id is appended to the query string as given, without URL encoding.
        /// </summary>
        public Result GetRequest(string accessToken, string license_id)
        {
            // _endPoint is the inherited base address; the path is appended directly, so _endPoint
            // must not end with a slash to avoid a double slash.
            var httpWebRequest = WebRequest.CreateHttp(_endPoint + "/plugins/versionmanager/registrations?license_id=" + license_id);
            httpWebRequest.Method = "GET";
            // The access token is sent as given, and the fixed client_id header value goes with
            // every call.
            httpWebRequest.Headers.Add("Authorization", "Bearer " + accessToken);
            httpWebRequest.Headers.Add("client_id", "YOUR_CLIENT_ID");
            // HttpWebRequest.GetResponse throws a WebException for error statuses, so the non-OK
            // branch below is only reached for other non-OK success codes.
            var response = (HttpWebResponse)httpWebRequest.GetResponse();
            if (response.StatusCode == HttpStatusCode.OK)
            {
                string resultTxt = null;
                using (var stream = response.GetResponseStream())
                using (var sr = new StreamReader(stream, Encoding.UTF8))
                    resultTxt = sr.ReadToEnd();

                // An empty body yields the failure result, as does any non-OK status.
                if (!string.IsNullOrEmpty(resultTxt))
                {
                    // JArray.Parse throws when the body is not a JSON array, so success here means
                    // the body parsed as an array.
                    var transactions = JArray.Parse(resultTxt).Select(x => new DEP.SDK.DotNet.Client.OM.VersionManager.Registration
                    {
                        id = (string)x["id"],
                        machine_code = (string)x["machine_code"],
                    }).ToList();
                    // The returned Result carries only the success flag; no registration data is
                    // passed back to the caller.
                    return new Result() { IsSuccess = true };
                }
            }
            return new Result() { IsSuccess = false };
        }
        /// <summary>
        /// Status codes returned here: -6 initialization, -3 the code is not an accountant type (it
        /// does not start with "1"), -2 licence not found, -5 no Accounting product, -4 version
        /// prefix mismatch, 2 OK. Gathers the same data as the tail of RegistrationResquest, but
        /// without sending a registration request.
        /// </summary>
        public RegistrationRequestResult GetInstallCode(string licenceCode, string version)
        {
            // The status codes are listed in the summary; message is set on every exit path.
            var retVal = new RegistrationRequestResult();
            // Same readiness test as in RegistrationResquest: Auth must exist and either the
            // username is blank or Refresh succeeds.
            if (_DepFactory != null && _DepFactory.Connection != null && _DepFactory.Connection.Auth != null &&
                 (string.IsNullOrEmpty(_DepFactory.Connection.Auth.username) || _DepFactory.Connection.Refresh()))
            {
                // A null or whitespace code is rejected with the same -3 status as a code that
                // does not start with "1".
                if (!string.IsNullOrWhiteSpace(licenceCode) && licenceCode.Substring(0, 1) == "1")
                {
                    // The licence is looked up by code alone, with an empty dealer id.
                    License license = GetLicenseRest(string.Empty, licenceCode);
                    if (license == null)
                    {
                        retVal.status = -2;
                        retVal.message = "License not found";
                        return retVal;
                    }
                    // Only the first Accounting product is considered, as in RegistrationResquest.
                    var proDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ProductDAO(_DepFactory.Connection);
                    var products = proDAO.List(license.id, 1, 100, Product.ProductType.Accounting, false);
                    Product productInfo = null;
                    if (products != null && products.Count > 0)
                    {
                        productInfo = products[0];
                        // Version check as in RegistrationResquest: "10.4.2" against "10.1" passes
                        // on "10" and gives status 2, while "9.1" fails and gives -4.
                        if (productInfo != null && !string.IsNullOrWhiteSpace(productInfo.version) && productInfo.version.Trim().Length > 3 && productInfo.version.Trim().Substring(0, 2) == version.Trim().Substring(0, 2))
                        {
                            retVal.name = license.name;
                            retVal.installation_code = productInfo.installation_code;
                            var info = productInfo.Properties<Accounting>();
                            if (info != null)
                            {
                                retVal.installation_code_temporary = info.installation_code_temporary;
                                retVal.installation_code_temporary_validity = info.installation_code_temporary_validity.HasValue ? info.installation_code_temporary_validity.Value.ToString("ddMMyyyy") : "";
                            }

                            // GetAllModule
                            var liDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ModuleDAO(_DepFactory.Connection);
                            IList<DEP.SDK.DotNet.Client.OM.VersionManager.Module> modules = liDAO.List(license.id, 1, 100, "code", Product.ProductType.Accounting);
                            if (modules != null && modules.Count > 0)
                            {
                                // Sort by module type code
                                modules = modules.Where(m => !string.IsNullOrWhiteSpace(m.module_type.code)).OrderBy(m => (m.module_type.code)).ToList();
                                foreach (var m in modules)
                                {
                                    retVal.modules = retVal.modules + m.module_type.code + "-";
                                }
                                if (!string.IsNullOrWhiteSpace(retVal.modules))
                                {
                                    retVal.modules = retVal.modules.Substring(0, retVal.modules.Length - 1);
                                }
                            }

                            // Get Installation code for terminal services edition
                            products = proDAO.List(license.id, 1, 100, Product.ProductType.TerminalServices, false);
                            if (products != null && products.Count > 0)
                            {
                                productInfo = products[0];
                                if (productInfo != null)
                                {
                                    retVal.terminalservices_code = productInfo.installation_code;
                                }
                            }

                            // Status 2 is set only after modules and the terminal-services code
                            // were collected; either may still be null if nothing was found.
                            retVal.status = 2;
                            retVal.message = "Get Install code OK";
                            return retVal;
                        }
                        else
                        {
                            // The Accounting product exists but its version is blank, too short or
                            // has a different two-character prefix.
                            retVal.status = -4;
                            retVal.message = "Non identical version number";
                            return retVal;
                        }
                    }
                    else
                    {
                        // No Accounting product is listed for the licence.
                        retVal.status = -5;
                        retVal.message = "No access to accounting";
                        return retVal;
                    }


                }
                else
                {
                    // Reached for a blank code or for a code whose first character is not "1".
                    retVal.status = -3;
                    retVal.message = "The licence is not an accountant type";
                    return retVal;
                }
            }
            // Reached when there is no factory, no connection or Auth, or when Refresh fails.
            retVal.status = -6;
            retVal.message = "Initialization problem";
            return retVal;
        }

        /// <summary>
        /// Used by the customer methods as the partner under which dealers are looked up and
        /// created. Both arguments are ignored.
        /// </summary>
        private string GetPartnerId(string tokenSession, string partnerName)
        {
            if (_DepFactory != null)
            {
                // Whenever a factory exists the same fixed partner id is returned; only a null
                // factory yields the empty string that callers turn into NoPartner.
                return "bd85bda3-cfe5-4756-9a31-ff0d28aa3a00";
            }
            return string.Empty;
        }

        /// <summary>
        /// Queries licences with the fixed filter q=BOOK using a bearer token. Success means status
        /// OK and a non-empty body that parses as a JSON array; the list itself is not returned.
        /// </summary>
        public Result GetLicences(string accessToken)
        {
            // The query value is fixed; no caller input goes into this URL.
            var httpWebRequest = WebRequest.CreateHttp(_endPoint + "/plugins/versionmanager/licenses?q=BOOK" );
            httpWebRequest.Method = "GET";
            httpWebRequest.Headers.Add("Authorization", "Bearer " + accessToken);
            httpWebRequest.Headers.Add("client_id", "YOUR_CLIENT_ID");
            var response = (HttpWebResponse)httpWebRequest.GetResponse();
            if (response.StatusCode == HttpStatusCode.OK)
            {
                string resultTxt = null;
                using (var stream = response.GetResponseStream())
                using (var sr = new StreamReader(stream, Encoding.UTF8))
                    resultTxt = sr.ReadToEnd();

                if (!string.IsNullOrEmpty(resultTxt))
                {
                    var transactions = JArray.Parse(resultTxt).Select(x => new LicensesValue
                    {
                        id = (string)x["id"],
                        serial = (string)x["serial"],
                        name = (string)x["name"],
                    }).ToList();
                    // Reaching this line requires that every array item could be read into
                    // LicensesValue; a non-array body throws before it.
                    return new Result() { IsSuccess = true };
                }
            }
            return new Result() { IsSuccess = false };
        }
        
        /// <summary>
        /// Thin lookup through the factory's LicenseDAO, with an empty dealerId meaning no dealer
        /// filter for the callers here. _DepFactory is dereferenced without a check, so callers
        /// test it first; a null return is treated as not found.
        /// </summary>
        public License GetLicenseRest(string dealerId, string licenseCode)
        {
            // Get SERIAL Number
            var licensedao = _DepFactory.Get<DAO.LicenseDAO>();
            // The false flag is passed unchanged to LicenseDAO.Get.
            return licensedao.Get(dealerId, licenseCode, false);
        }

        public bool GetWowLicenceInfoOnDep(string licenceCode, string licenceName = "")
        {
            GetLicenseRest(string.Empty, licenceCode);

            return false;
        }
        /// <summary>
        /// Replaces the serial of the licence found under oldLicenseCode by sending a PUT with
        /// {"serial": newLicenseCode} to licenses/{id}. Only a 204 No Content response counts as
        /// success; any other status becomes a DepError with the status name as message.
        /// </summary>
        public Result UpdateLicenseSerial(string tokenSession, string oldLicenseCode, string newLicenseCode, int newLicenseType)
        {
            // Unlike the CreateLicense family, this requires a successful Refresh; otherwise
            // NoSession is returned.
            if (_DepFactory != null && _DepFactory.Connection != null && _DepFactory.Connection.Refresh())
            {
                LicenseTypeDAO licTypeDAO = new LicenseTypeDAO(_DepFactory.Connection);
                var allTypLic = licTypeDAO.List(String.Empty, 1, 100, string.Empty, string.Empty);

                string licenseId = String.Empty;
                Result result = new Result();
                // GetRestLicense reports a missing licence through result, which is returned
                // unchanged.
                var license = GetRestLicense("", ref result, oldLicenseCode);
                if (license == null)
                {
                    return result;
                }
                // Only the serial property is sent, so the other licence fields are left as they
                // are on the server.
                var jobject = new JObject()
                {
                    {"serial", newLicenseCode}
                };
                // The URL is built relative to the connection's base, so the path is just the
                // resource and id.
                var url = new Url(_DepFactory.Connection, "licenses/" + license.id);
                var queryResult = _DepFactory.Connection.Query("PUT", url.ToUri(), jobject);
                // Any other success code, such as 200 with a body, is treated as failure here.
                if (queryResult.status == System.Net.HttpStatusCode.NoContent)
                {
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    result.Id = licenseId;
                }
                else
                {
                    // ErrorCode is InternalErrorType.DepError converted to a short, and
                    // ErrorMessage is the enum name of the HTTP status.
                    result.IsSuccess = false;
                    result.TokenSession = tokenSession;
                    result.Id = "";
                    result.ErrorCode = Convert.ToInt16(InternalErrorType.DepError);
                    result.ErrorMessage = queryResult.status.ToString();
                }
                return result;
            }
            // Reached when the factory or connection is missing or Refresh returns false.
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
        /// <summary>
        /// Find-or-create by licence code. A new licence gets the name, serial, optional type id
        /// and the profile user's dealer, and is enabled. An existing licence only has type and
        /// name updated, each in its own request and only when it differs. Tag returns the dealer
        /// name, or an empty string when none was resolved.
        /// </summary>
        public Result CreateLicense(string tokenSession, string licenseCode, string licenseName, string licenseTypeId)
        {
            // Only the factory is checked here; no Refresh is forced before the lookups.
            if (_DepFactory != null)
            {
                string licenseId = String.Empty;
                string dealerName = String.Empty;
                Result result = new Result();

                // A not-found lookup may leave error details in result; the create path below
                // replaces result before returning success.
                License license = GetRestLicense("", ref result, licenseCode);
                if (license == null)
                {
                    // Create a License
                    license = new License();
                    license.name = licenseName;
                    license.serial = licenseCode;
                    // The dealer is taken from the logged-in profile's user only when a dealer id
                    // is set; otherwise the licence is created without dealer_id.
                    if (_Profile != null && _Profile.user != null && !string.IsNullOrWhiteSpace(_Profile.user.dealer_id))
                    {
                        Dealer dealer = GetDealerRest(ref result, _Profile.user.dealer_id);
                        if(dealer != null)
                        {
                            dealerName = dealer.name;
                            license.dealer_id = dealer.id;
                        }
                    }

                    // A blank type id leaves type_id unset, so the server default applies.
                    if (!string.IsNullOrWhiteSpace(licenseTypeId))
                    {
                        license.type_id = licenseTypeId;
                    }
                    // CreateRestLicense reports failure through result and returns null, in which
                    // case that result is returned as is.
                    license.is_enabled = true;
                    license = CreateRestLicense(license, ref result);

                    if (license == null)
                    {
                        return result;
                    }

                    // A fresh Result drops any error details left by the earlier not-found lookup
                    // or dealer lookup.
                    result = new Result();
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    result.Id = license.id;
                    result.Tag = dealerName;
                    return result;
                }
                else // License already exist so update Type and Name
                {
                    // The dealer name is only read for Tag; an existing licence's dealer is never
                    // changed here.
                    licenseId = license.id;
                    if (!string.IsNullOrWhiteSpace(license.dealer_id))
                    {
                        Dealer dealer = GetDealerRest(ref result, license.dealer_id);
                        if (dealer != null)
                        {
                            dealerName = dealer.name;
                        }
                    }
                    // The type is updated only for a non-blank type id that differs; a blank id
                    // leaves the current type alone.
                    if (!string.IsNullOrWhiteSpace(licenseTypeId))
                    {
                        if (license.type_id != licenseTypeId)
                        {
                            if (!UpdateLicenseRest(ref result, licenseId, "type_id", licenseTypeId))
                            {
                                return result;
                            }
                        }
                    }
                    // The name is compared even when licenseName is blank, so a blank name
                    // replaces a non-blank stored one.
                    if (license.name != licenseName)
                    {
                        if (!UpdateLicenseRest(ref result, licenseId, "name", licenseName))
                        {
                            return result;
                        }
                    }

                    // Replaced for the same reason as in the create branch: lookups above may have
                    // written error details into result.
                    result = new Result();
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    result.Id = licenseId;
                    result.Tag = dealerName;
                    return result;
                }
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
        /// <summary>
        /// Moves a licence to the dealer named customerNameNew under the fixed partner id. The
        /// dealer must already exist; nothing is created.
        /// </summary>
        public Result MoveLicense(string tokenSession, string licenseCode, string customerNameNew)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                License license = GetRestLicense(string.Empty, ref result, licenseCode);
                if (license == null)
                {
                    return result;
                }

                // GetPartnerId returns its fixed id here because the factory was checked just
                // above.
                string partnerId = GetPartnerId(tokenSession, "Obdalin");
                // When no dealer matches, result holds whatever GetDealerRest wrote and is
                // returned at the end without a success flag being set.
                Dealer dealer = GetDealerRest(ref result, "", partnerId, customerNameNew);
                if (dealer != null)
                {
                    // Only dealer_id is changed on the licence.
                    if (!UpdateLicenseRest(ref result, license.id, "dealer_id", dealer.id))
                    {
                        return result;
                    }
                    result = new Result();
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    return result;
                }
                // Reached when the dealer lookup returned null.
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Points the user identified by userid at the licence found by code, by updating the
        /// user's license_id.
        /// </summary>
        public Result ChangeUserLicense(string tokenSession, string licenseCode, string userid)
        {
            if (_DepFactory != null)
            {
                // Both lookups write into this same result before either is checked, so when both
                // fail the returned error is the one left by the second lookup.
                Result result = new Result();
                // Get User
                User user = GetUserRest(ref result, userid);
                // Get License
                License licence = GetRestLicense(string.Empty, ref result, licenseCode);
                // Either lookup failing ends the call before any update is made.
                if (user == null || licence == null)
                {
                    return result;
                }
                // Change License
                if (!UpdateUserRest(ref result, user.id, "license_id", licence.id))
                {
                    return result;
                }
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// disable=true stores is_enabled=false, and disable=false re-enables the licence.
        /// </summary>
        public Result DisableLicense(string tokenSession, string licenseCode, bool disable)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                License license = GetRestLicense(string.Empty, ref result, licenseCode);
                if (license == null)
                {
                    return result;
                }
                // The inverted flag is sent as the new is_enabled value.
                if (!UpdateLicenseRest(ref result, license.id, "is_enabled", !disable))
                {
                    return result;
                }
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
        /// <summary>
        /// Errors from individual updates are ignored, and success is reported regardless. Each
        /// user is given is_enabled = false. A null list from ListUserRest would throw.
        /// </summary>
        public Result DisableAllUsers(string tokenSession, string licenseCode)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                License license = GetRestLicense(string.Empty, ref result, licenseCode);
                if (license == null)
                {
                    return result;
                }
                var users = ListUserRest(ref result, license.id, "");
                for (int i = 0; i < users.Count; i++)
                {
                    UpdateUserRest(ref result, users[i].id, "is_enabled", false);
                }
                // Replaced so that errors from individual user updates do not leak into the
                // returned result.
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Switches a licence's module, found by module code, on or off. It updates only when the
        /// stored state differs; when the module is missing it creates one only if forceCreate and
        /// bEnabled are both true. Blank module code returns an error of type None, and a blank
        /// licence code returns NoLicense; both checks run before the factory check.
        /// </summary>
        public Result ModuleEnableLicenseByCode(string tokenSession, string licenseCode, string moduleCode, bool bEnabled, bool forceCreate)
        {
            if (string.IsNullOrEmpty(moduleCode))
            {
                return SetInternalError(tokenSession, InternalErrorType.None);
            }
            if (string.IsNullOrEmpty(licenseCode))
            {
                return SetInternalError(tokenSession, InternalErrorType.NoLicense);
            }
            if (_DepFactory != null)
            {
                Result result = new Result();
                License license = GetRestLicense(string.Empty, ref result, licenseCode);
                if (license == null)
                {
                    return result;
                }
                // The lookup is by licence id and module code; the other filters are passed empty.
                DEP.SDK.DotNet.Client.OM.Module module = GetModuleRest(ref result, "", license.id, "", moduleCode);

                if (module != null)
                {
                    // No request is made when the module already has the requested state, and that
                    // case still reports success.
                    if (module.is_enabled != bEnabled)
                    {
                        if (!UpdateModuleRest(ref result, module.id, "is_enabled", bEnabled))
                        {
                            return result;
                        }
                    }
                    // Success is set on the same result object, so any details written by the
                    // lookups stay in it.
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    return result;
                }
                else
                {
                    // Create module
                    if (forceCreate && bEnabled)
                        return ModuleAddLicense(tokenSession, license.id, moduleCode, "", false);
                }
                // Returned when the module is missing and no creation was requested, with whatever
                // GetModuleRest put into result.
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
        /// <summary>
        /// Adds a module of the type named by moduleCode to the licence with id idLicense, not its
        /// code. settings is turned into a JObject by JTools.ToJObject. The module starts disabled
        /// unless enable is true.
        /// </summary>
        public Result ModuleAddLicense(string tokenSession, string idLicense, string moduleCode, string settings, bool enable = false)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                // A missing module type ends the call with the lookup's result.
                DEP.SDK.DotNet.Client.OM.ModuleType moduleType = GetModuleTypeRest(ref result, "", moduleCode);
                if (moduleType == null)
                {
                    return result;
                }
                DEP.SDK.DotNet.Client.OM.Module module = new DEP.SDK.DotNet.Client.OM.Module();
                module.type_id = moduleType.id;
                module.license_id = idLicense;
                // The raw settings string is converted here, so its format must suit
                // JTools.ToJObject.
                module.settings = JTools.ToJObject(settings);
                module.is_enabled = enable;
                // The base. prefix selects the inherited helper for OM.Module, not the private
                // overload in this class that takes a VersionManager module.
                module = base.CreateModuleRest(ref result, module);
                if (module != null && !string.IsNullOrWhiteSpace(module.id))
                {
                    result = new Result();
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    result.Id = module.id;
                    return result;
                }
                // Error code 1000 is treated as a duplicate: the call reports success with an
                // empty Id and the message "Module already exists", so repeated adds do not fail.
                if (result.ErrorCode == 1000)
                {
                    result = new Result();
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    result.Id = "";
                    result.ErrorCode = 1000;
                    result.ErrorMessage = "Module already exists";
                }
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
        /// <summary>
        /// Same as ModuleAddLicense, but it resolves the licence by code and does not treat error
        /// 1000 as success, so adding a module that already exists returns the error.
        /// </summary>
        public Result ModuleAddLicenseByCode(string tokenSession, string licenseCode, string moduleCode, string settings, bool enable = false)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                License license = GetRestLicense(string.Empty, ref result, licenseCode);
                if (license == null)
                {
                    return result;
                }
                DEP.SDK.DotNet.Client.OM.ModuleType moduleType = GetModuleTypeRest(ref result, "", moduleCode);
                if (moduleType == null)
                {
                    return result;
                }
                DEP.SDK.DotNet.Client.OM.Module module = new DEP.SDK.DotNet.Client.OM.Module();
                module.license_id = license.id;
                module.type_id = moduleType.id;
                module.settings = JTools.ToJObject(settings);
                module.is_enabled = enable;
                // Goes through the inherited helper for OM.Module, as in ModuleAddLicense.
                module = base.CreateModuleRest(ref result, module);
                if (module != null && !string.IsNullOrWhiteSpace(module.id))
                {
                    // Success flags are set on the existing result instead of a fresh one.
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    result.Id = module.id;
                    return result;
                }
                // Reached when creation returned null or a blank id; result holds the helper's
                // error.
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
        /// <summary>
        /// Creates or updates the licence's module that matches a module-type reference, setting
        /// its date, quantity and price. It requires a refreshed connection. The date must be in
        /// ddMMyyyy form; any other form returns BadDate before anything is written.
        /// </summary>
        public Result ModuleVMAddLicense(string tokenSession, string licenseCode, string reference, string date, int quantity = 1, double price = 0)
        {
            // The VersionManager methods refresh the connection first and return NoSession if that
            // fails.
            if (_DepFactory != null && _DepFactory.Connection != null && _DepFactory.Connection.Refresh())
            {
                Result result = new Result();
                License license = GetRestLicense(string.Empty, ref result, licenseCode);
                if (license == null)
                {
                    return result;
                }
                // Get Module type
                var moduleTypeDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ModuleTypeDAO(_DepFactory.Connection);
                // An unknown reference ends the call with result untouched by this lookup, because
                // the DAO reports through its own Error rather than result.
                var moduleType = moduleTypeDAO.GetByReference(reference);
                if (moduleType == null)
                {
                    return result;
                }

                // Get module
                var moduleDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ModuleDAO(_DepFactory.Connection);
                // The existing module is looked up by the same reference, scoped to the licence
                // id.
                var module = moduleDAO.GetByReference(reference, license.id);

                // Recorded before the fields are filled so that create or update can be chosen
                // afterwards.
                bool newModule = module == null;
                if (newModule)
                {
                    module = new DEP.SDK.DotNet.Client.OM.VersionManager.Module();
                    module.module_type_id = moduleType.id;
                    module.license_id = license.id;
                }
                // Exact parse with the invariant culture: eight digits, day then month then
                // four-digit year. Separators, a two-digit year or an impossible day fail.
                var format = "ddMMyyyy";
                if (!DateTime.TryParseExact(date, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var vmDate))
                {
                    return SetInternalError(tokenSession, InternalErrorType.BadDate);
                }
                // Date, quantity and price are overwritten on an existing module as well.
                module.date = vmDate;
                module.quantity = quantity;
                module.price = price;
                // The private CreateModuleRest overload for VersionManager modules is used here.
                if (newModule)
                {
                    module = CreateModuleRest(ref result, module);
                    if (module == null)
                    {
                        return result;
                    }
                }
                else
                {
                    if (!UpdateModuleRest(ref result, module))
                    {
                        return result;
                    }
                }

                // Id is the created module's id, or the existing module's id after an update.
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Id = module.id;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Deletes the licence's module matching a module-type reference. A module that does not
        /// exist still counts as success; only an unknown reference or a failed delete returns an
        /// error.
        /// </summary>
        public Result ModuleVMRemoveLicense(string tokenSession, string licenseCode, string reference)
        {
            if (_DepFactory != null && _DepFactory.Connection != null && _DepFactory.Connection.Refresh())
            {
                Result result = new Result();
                License license = GetRestLicense(string.Empty, ref result, licenseCode);
                if (license == null)
                {
                    return result;
                }
                // Get Module type
                var moduleTypeDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ModuleTypeDAO(_DepFactory.Connection);
                // The module type must exist even though only its id is used for the result.
                var moduleType = moduleTypeDAO.GetByReference(reference);
                if (moduleType == null)
                {
                    return result;
                }
                // Get module
                var moduleDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ModuleDAO(_DepFactory.Connection);
                // Lookup by reference scoped to the licence id, as in ModuleVMAddLicense.
                var module = moduleDAO.GetByReference(reference, license.id);
                if (module != null)
                {
                    if (!DeleteModuleRest(ref result, module))
                    {
                        return result;
                    }
                }
                // Id carries the module type id, not the deleted module's id.
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Id = moduleType.id;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Deletes every module of the licence whose type belongs to the given product type.
        /// product is cast to Product.ProductType without a range check.
        /// </summary>
        public Result ModuleVMCleanLicense(string tokenSession, string licenseCode, int product)
        {
            if (_DepFactory != null && _DepFactory.Connection != null && _DepFactory.Connection.Refresh())
            {
                Result result = new Result();
                License license = GetRestLicense(string.Empty, ref result, licenseCode);
                if (license == null)
                {
                    return result;
                }
                // Get Module type
                var moduleTypeDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ModuleTypeDAO(_DepFactory.Connection);
                // Module types are listed with arguments 1 and 100 for the cast product type.
                var moduleTypes = moduleTypeDAO.List(1, 100, (Product.ProductType)product);
                // No module types means nothing to clean, and the untouched result is returned
                // rather than a success.
                if (moduleTypes == null || moduleTypes.Count < 1)
                {
                    return result;
                }

                // Get module
                var moduleDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ModuleDAO(_DepFactory.Connection);
                // Each type's reference is looked up on the licence in turn; types the licence
                // does not use are skipped.
                foreach (var moduleType in moduleTypes)
                {
                    var module = moduleDAO.GetByReference(moduleType.reference, license.id);
                    if (module != null)
                    {
                        // The first failed delete stops the loop; deletions already made are not
                        // undone.
                        if (!DeleteModuleRest(ref result, module))
                        {
                            return result;
                        }
                    }
                }
                // Reached only when every existing module was deleted.
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Creates or updates a module type found by reference, replacing its code, names, product
        /// type, accounting types, prices and quantity flag from the arguments. productType is cast
        /// to the enum without validation.
        /// </summary>
        public Result CreateModuleType(string tokenSession, string reference, string code, string name, string namefr, string namenl, int productType,
                                        bool is_quantity, bool isEnt = true, bool isBus = true, bool isFid = true, double pricePurchase = 0, double priceRenting = 0)
        {
            if (_DepFactory != null && _DepFactory.Connection != null && _DepFactory.Connection.Refresh())
            {
                Result result = new Result();
                // Get Module type
                var moduleTypeDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ModuleTypeDAO(_DepFactory.Connection);
                // The reference is the lookup key; when found, that object is edited and sent back
                // as an update.
                var moduleType = moduleTypeDAO.GetByReference(reference);
                bool newModuleType = moduleType == null;

                if (moduleType == null)
                {
                    moduleType = new DEP.SDK.DotNet.Client.OM.VersionManager.ModuleType();
                }

                // All fields below are overwritten even on an update, so callers must pass every
                // value, not just the changed ones.
                moduleType.reference = reference;
                moduleType.code = code;
                moduleType.name = name;
                // A new dictionary replaces the stored names, so an update keeps only the French,
                // Dutch and English entries set here.
                moduleType.names = new Dictionary<string,string>(); ;
                // The dictionary keys are the culture names, such as "fr"; the English entry
                // reuses name.
                moduleType.names.Add(CultureInfo.GetCultureInfo("fr").Name, namefr);
                moduleType.names.Add(CultureInfo.GetCultureInfo("nl").Name, namenl);
                moduleType.names.Add(CultureInfo.GetCultureInfo("en").Name, name);
                moduleType.product_type = (Product.ProductType)productType;
                // Rebuilt from the three flags; with all three false the list is empty.
                moduleType.accounting_types = new List< ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.LicenseInfo.AccountingType>();
                if (isEnt)
                    moduleType.accounting_types.Add(ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.LicenseInfo.AccountingType.Enterprise);
                if (isBus)
                    moduleType.accounting_types.Add(ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.LicenseInfo.AccountingType.Business);
                if (isFid)
                    moduleType.accounting_types.Add(ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.LicenseInfo.AccountingType.Fiduciary);
                moduleType.price_purchase = pricePurchase;
                moduleType.price_renting = priceRenting;
                moduleType.is_quantity = is_quantity;

                // newModuleType was captured before the object was created, so it decides between
                // create and update.
                if (newModuleType)
                {
                    moduleType = CreateModuleTypeRest(ref result, moduleType);
                    if (moduleType == null)
                    {
                        return result;
                    }
                }
                else
                {
                    if (!UpdateModuleTypeRest(ref result, moduleType))
                    {
                        return result;
                    }
                }

                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Id = moduleType.id;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Creates or updates the version-manager licence info for a licence owned by the named
        /// dealer, setting accounting type, category and non-profit flag from the integer arguments
        /// cast to their enums.
        /// </summary>
        public Result CreateLicenseInfo(string tokenSession, string dealerName, string licenseCode, int licenseType, int categoryType, bool isNpo)
        {
            if (_DepFactory != null && _DepFactory.Connection != null && _DepFactory.Connection.Refresh())
            {
                Result result = new Result();
                var dealerDAO = new DealerDAO(_DepFactory.Connection);
                // The dealer is looked up by name alone; a missing dealer returns result untouched
                // by this lookup.
                var dealer = dealerDAO.Get("", dealerName);
                if(dealer == null)
                {
                    return result;
                }
                // Get license
                var licenseDAO = new LicenseDAO(_DepFactory.Connection);
                // The licence must belong to that dealer, since its id scopes the lookup.
                var license = licenseDAO.Get(dealer.id, licenseCode, false);
                if (license == null)
                {
                    return result;
                }

                // Get license info
                var licenseInfoDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.LicenseInfoDAO(_DepFactory.Connection);
                // Licence info is keyed by the licence code (serial), not by the licence id.
                var licenseInfo = licenseInfoDAO.GetBySerial(licenseCode);
                bool newLicenseInfo = licenseInfo == null;

                if (licenseInfo == null)
                {
                    licenseInfo = new DEP.SDK.DotNet.Client.OM.VersionManager.LicenseInfo();
                }
                
                // The integers are cast without range checks, so an unknown value is sent as is.
                licenseInfo.accounting_type = (DEP.SDK.DotNet.Client.OM.VersionManager.LicenseInfo.AccountingType)licenseType;
                licenseInfo.category = (DEP.SDK.DotNet.Client.OM.VersionManager.LicenseInfo.Category)categoryType;
                licenseInfo.is_npo = isNpo;
                licenseInfo.license_id = license.id;

                // newLicenseInfo was captured before any object was created, which selects the
                // REST create or update helper.
                if (newLicenseInfo)
                {
                    licenseInfo = CreateLicenseInfoRest(ref result, licenseInfo);
                    if (licenseInfo == null)
                    {
                        return result;
                    }
                }
                else
                {
                    if (!UpdateLicenseInfoRest(ref result, licenseInfo))
                    {
                        return result;
                    }
                }

                // Success is set on the same result object that the lookups and helper used.
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Id = licenseInfo.id;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        

        /// <summary>
        /// The typed overloads below all forward to ProductAddLicenseAll with exactly one
        /// properties object, or none as here.
        /// </summary>
        public Result ProductAddLicense(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber, string dateBegin, string dateEnd, int postCount, string installCode)
        {
            return ProductAddLicenseAll(tokenSession, licenseCode, productType, invoicingType, versionNumber, dateBegin, dateEnd, postCount, installCode, null, null, null, null, null);
        }

        /// <summary>
        /// The VM argument is cast to the SDK type before forwarding.
        /// </summary>
        public Result ProductAddLicenseAccounting(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber, string dateBegin, string dateEnd, int postCount, string installCode, AccountingVM accounting)
        {
            return ProductAddLicenseAll(tokenSession, licenseCode, productType, invoicingType, versionNumber, dateBegin, dateEnd, postCount, installCode, (Accounting)accounting, null, null, null, null);
        }

        public Result ProductAddLicenseLogistics(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber, string dateBegin, string dateEnd, int postCount, string installCode, LogisticsVM logistics)
        {
            return ProductAddLicenseAll(tokenSession, licenseCode, productType, invoicingType, versionNumber, dateBegin, dateEnd, postCount, installCode, null, (Logistics)logistics, null, null, null);
        }

        public Result ProductAddLicenseAdvantage(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber, string dateBegin, string dateEnd, int postCount, string installCode, AdvantageVM advantage)
        {
            return ProductAddLicenseAll(tokenSession, licenseCode, productType, invoicingType, versionNumber, dateBegin, dateEnd, postCount, installCode, null, null, (Advantage)advantage, null, null);
        }

        public Result ProductAddLicenseBalanceAnalysis(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber, string dateBegin, string dateEnd, int postCount, string installCode, BalanceAnalysisVM balanceAnalysis)
        {
            return ProductAddLicenseAll(tokenSession, licenseCode, productType, invoicingType, versionNumber, dateBegin, dateEnd, postCount, installCode, null, null, null, (BalanceAnalysis)balanceAnalysis, null);
        }

        public Result ProductAddLicenseBasic(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber, string dateBegin, string dateEnd, int postCount, string installCode, BasicVM basic)
        {
            return ProductAddLicenseAll(tokenSession, licenseCode, productType, invoicingType, versionNumber, dateBegin, dateEnd, postCount, installCode, null, null, null, null, (Basic)basic);

        }
        /// <summary>
        /// Creates or updates the licence's product of the given type. It applies any non-null
        /// properties objects, invoicing type, version, accounting dates, post count and install
        /// code. Dates use ddMMyyyy; a blank date clears the stored one, and a malformed one
        /// returns BadDate before anything is sent.
        /// </summary>
        public Result ProductAddLicenseAll(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber, string dateBegin, string dateEnd, int postCount, string installCode, 
                                            Accounting accounting = null, Logistics logistics = null, Advantage advantage = null, BalanceAnalysis balanceAnalysis = null, Basic basic = null)
        {
            if (_DepFactory != null && _DepFactory.Connection != null && _DepFactory.Connection.Refresh())
            {
                Result result = new Result();
                License license = GetRestLicense(string.Empty, ref result, licenseCode);
                if (license == null)
                {
                    return result;
                }

                // Get product
                var productDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ProductDAO(_DepFactory.Connection);
                // Products are listed for the licence filtered by the cast product type.
                var products = productDAO.List(license.id, 1, 100, (Product.ProductType)productType);
                Product product = null;
                // When several products are listed, the loop below keeps the last one. With three
                // products, the third is the one updated.
                if (products != null && products.Count > 0)
                {
                    foreach( var prod in products)
                    {
                        product = prod;
                    }
                }
                // Decided before any field is set; a new product is sent with the REST create
                // helper, an existing one with the update helper.
                bool newProduct = product == null;

                if (newProduct)
                {
                    product = new DEP.SDK.DotNet.Client.OM.VersionManager.Product();
                }
                // Each non-null properties object is applied in this order; when more than one is
                // passed, all are applied.
                if(accounting != null)
                    product.Properties(accounting);
                if (logistics != null)
                    product.Properties(logistics);
                if (advantage != null)
                    product.Properties(advantage);
                if (balanceAnalysis != null)
                    product.Properties(balanceAnalysis);
                if (basic != null)
                    product.Properties(basic);
                  
                // These core fields are always overwritten, including version even when
                // versionNumber is null.
                product.invoice_type = (Product.InvoicingType)invoicingType;
                product.license_id = license.id;
                product.type = (Product.ProductType)productType;
                product.version = versionNumber;

                // Both dates are parsed the same strict way; the first failure stops the method.
                var format = "ddMMyyyy";
                // A whitespace date is treated as absent.
                if (!string.IsNullOrWhiteSpace(dateBegin))
                {
                    if (!DateTime.TryParseExact(dateBegin, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var ACCdateBegin))
                    {
                        return SetInternalError(tokenSession, InternalErrorType.BadDate);
                    }
                    product.acc_date_begin = ACCdateBegin;
                }
                else
                {
                    // A blank begin date clears any stored date instead of keeping it.
                    product.acc_date_begin = null;
                }
                if (!string.IsNullOrWhiteSpace(dateEnd))
                {
                    if (!DateTime.TryParseExact(dateEnd, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var ACCdateEnd))
                    {
                        return SetInternalError(tokenSession, InternalErrorType.BadDate);
                    }
                    product.acc_date_end = ACCdateEnd;
                }
                else
                {
                    product.acc_date_end = null;
                }
                // -1 means no post count and is stored as null; any other value, including 0, is
                // stored as is.
                product.post_count = postCount == -1 ? null : (int?)postCount;
                // Assigned unconditionally, so a null install code clears the stored one.
                product.installation_code = installCode;

                // Create or update only happens after all parsing succeeded, so a bad date never
                // leaves a half-written product.
                if (newProduct)
                {
                    product = CreateProductRest(ref result, product);
                    if (product == null)
                    {
                        return result;
                    }
                }
                else
                {
                    if (!UpdateProductRest(ref result, product))
                    {
                        return result;
                    }
                }

                // Id is the product id, which is the created product's new id in the create case.
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Id = product.id;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Only Logistics and Accounting are allowed; other types return an empty, unsuccessful
        /// result. A new folder is always added; no duplicate check is made. Id returns the product
        /// id, not the folder id.
        /// </summary>
        public Result CreateSlaveLicense(string tokenSession, string licenseCode, int productType, string folderName, string installCode, string installCodeTmp, string dateTmp)
        {
            // Needs a refreshed connection like the other version-manager methods; otherwise
            // NoSession.
            if (_DepFactory != null && _DepFactory.Connection != null && _DepFactory.Connection.Refresh())
            {
                Result result = new Result();
                if (productType != (int)Product.ProductType.Logistics && productType != (int)Product.ProductType.Accounting)
                {
                    return result;
                }
                License license = GetRestLicense(string.Empty, ref result, licenseCode);
                if (license == null)
                {
                    return result;
                }

                // Get product
                var productDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ProductDAO(_DepFactory.Connection);
                // Listed for the licence and type; as in ProductAddLicenseAll, the last product in
                // the list is used.
                var products = productDAO.List(license.id, 1, 100, (Product.ProductType)productType);
                Product product = null;
                if (products != null && products.Count > 0)
                {
                    foreach( Product prod in products)
                    {
                        product = prod;
                    }
                }

                // No product means there is nothing to attach the folder to, and the method
                // returns without creating one.
                if (product == null)
                {
                    return result;
                }

                // The folder is linked to the chosen product through product_id, which the create
                // helper also passes to the DAO.
                var productFolderDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ProductFolderDAO(_DepFactory.Connection);
                ProductFolder productFolder = new DEP.SDK.DotNet.Client.OM.VersionManager.ProductFolder();
                productFolder.folder_name = folderName;
                productFolder.installation_code = installCode;
                productFolder.product_id = product.id;
                // The temporary code and its validity are stored as plain strings; dateTmp is not
                // parsed or checked here.
                var slaveInfo = new SlaveInfo()
                {
                    installation_code_temporary = installCodeTmp,
                    installation_code_temporary_validity = dateTmp
                };
                
                // The SlaveInfo object is serialized into the folder's properties JObject.
                productFolder.properties = JObject.FromObject(slaveInfo);
                // On failure the helper maps the DAO error, with NoProduct as the fallback type,
                // into result.
                productFolder = CreateProductFolderRest(ref result, productFolder);
                if (productFolder == null)
                {
                    return result;
                }
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Id = product.id;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Removes every slave folder of the licence's Logistics or Accounting product, using the
        /// same last-product choice as the other product methods. Other product types return the
        /// untouched result.
        /// </summary>
        public Result DeleteSlavesLicense(string tokenSession, string licenseCode, int productType)
        {
            if (_DepFactory != null && _DepFactory.Connection != null && _DepFactory.Connection.Refresh())
            {
                Result result = new Result();
                if (productType != (int)Product.ProductType.Logistics && productType != (int)Product.ProductType.Accounting)
                {
                    return result;
                }
                License license = GetRestLicense(string.Empty, ref result, licenseCode);
                if (license == null)
                {
                    return result;
                }

                // Get product
                var productDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ProductDAO(_DepFactory.Connection);
                // Same product listing as CreateSlaveLicense.
                var products = productDAO.List(license.id, 1, 100, (Product.ProductType)productType);
                Product product = null;
                if (products != null && products.Count > 0)
                {
                    foreach( Product prod in products)
                    {
                        product = prod;
                    }
                }

                // No product means no folders to remove, and the untouched result is returned.
                if (product == null)
                {
                    return result;
                }
                // Liste tous les esclaves du produit
                var productFolderDAO = new DEP.SDK.DotNet.Client.DAO.VersionManager.ProductFolderDAO(_DepFactory.Connection);
                // Folders are listed for the product with arguments 1 and 100.
                var slaves = productFolderDAO.List(product.id, 1, 100);
                if (slaves != null && slaves.Count > 0)
                {
                    // Enlève tous les esclaves du produit
                    foreach (ProductFolder slave in slaves)
                    {
                        if (slave != null)
                        {
                            // The first failed delete stops the loop; folders already removed stay
                            // removed.
                            if (!DeleteProductFolderRest(ref result, slave))
                            {
                                return result;
                            }
                        }
                    }
                }

                // Success also covers the case where the product had no folders.
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Id = product.id;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// The private REST helpers below share one pattern: TestRestConnection first, then the DAO
        /// from the factory, then SetError from that DAO's Error with a fallback internal type on
        /// failure. Creates return null on failure, updates and deletes return false. This one
        /// creates a VersionManager module.
        /// </summary>
        private DEP.SDK.DotNet.Client.OM.VersionManager.Module CreateModuleRest(ref Result result, DEP.SDK.DotNet.Client.OM.VersionManager.Module module)
        {
            // Test connection
            if (!TestRestConnection(ref result))
                return null;
            // Create module
            var retVal = _DepFactory.Get<DAO.VersionManager.ModuleDAO>().Create(module);
            // A returned object without an id is treated like a failed create.
            if (retVal == null || string.IsNullOrWhiteSpace(retVal.id))
            {
                // The module DAO's Error is mapped with NoModule as the fallback type.
                result = SetError(_DepFactory.Get<DAO.VersionManager.ModuleDAO>().Error, InternalErrorType.NoModule);
                return null;
            }
            return retVal;
        }

        /// <summary>
        /// Sends the whole module object as an update; failures map with the fallback type None.
        /// </summary>
        private bool UpdateModuleRest(ref Result result, DEP.SDK.DotNet.Client.OM.VersionManager.Module module)
        {
            // Test connection
            if (!TestRestConnection(ref result))
                return false;
            // Exec module update
            if (!_DepFactory.Get<DAO.VersionManager.ModuleDAO>().Update(module))
            {
                result = SetError(_DepFactory.Get<DEP.SDK.DotNet.Client.DAO.VersionManager.ModuleDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Deletes the given module object; a DAO failure is mapped with fallback None and returns
        /// false.
        /// </summary>
        private bool DeleteModuleRest(ref Result result, DEP.SDK.DotNet.Client.OM.VersionManager.Module module)
        {
            // Test connection
            if (!TestRestConnection(ref result))
                return false;
            // Exec module delete
            if (!_DepFactory.Get<DAO.VersionManager.ModuleDAO>().Delete(module))
            {
                result = SetError(_DepFactory.Get<DEP.SDK.DotNet.Client.DAO.VersionManager.ModuleDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Creates a module type and returns the server's copy, which carries the new id used as Id
        /// by CreateModuleType.
        /// </summary>
        private DEP.SDK.DotNet.Client.OM.VersionManager.ModuleType CreateModuleTypeRest(ref Result result, DEP.SDK.DotNet.Client.OM.VersionManager.ModuleType moduleType)
        {
            // Test connection
            if (!TestRestConnection(ref result))
                return null;
            // Create module type
            var retVal = _DepFactory.Get<DAO.VersionManager.ModuleTypeDAO>().Create(moduleType);
            // Missing id means failure, mapped with fallback NoModuleType.
            if (retVal == null || string.IsNullOrWhiteSpace(retVal.id))
            {
                result = SetError(_DepFactory.Get<DAO.VersionManager.ModuleTypeDAO>().Error, InternalErrorType.NoModuleType);
                return null;
            }
            return retVal;
        }
        /// <summary>
        /// Updates the whole module-type object built by CreateModuleType.
        /// </summary>
        private bool UpdateModuleTypeRest(ref Result result, DEP.SDK.DotNet.Client.OM.VersionManager.ModuleType moduleType)
        {
            // Test connection
            if (!TestRestConnection(ref result))
                return false;
            // Exec module type update
            if (!_DepFactory.Get<DAO.VersionManager.ModuleTypeDAO>().Update(moduleType))
            {
                result = SetError(_DepFactory.Get<DEP.SDK.DotNet.Client.DAO.VersionManager.ModuleTypeDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates licence info; a missing id maps the DAO error with fallback NoLicenseType.
        /// </summary>
        private DEP.SDK.DotNet.Client.OM.VersionManager.LicenseInfo CreateLicenseInfoRest(ref Result result, DEP.SDK.DotNet.Client.OM.VersionManager.LicenseInfo licenseInfo)
        {
            // Test connection
            if (!TestRestConnection(ref result))
                return null;
            // Create license info
            var retVal = _DepFactory.Get<DAO.VersionManager.LicenseInfoDAO>().Create(licenseInfo);
            if (retVal == null || string.IsNullOrWhiteSpace(retVal.id))
            {
                result = SetError(_DepFactory.Get<DAO.VersionManager.LicenseInfoDAO>().Error, InternalErrorType.NoLicenseType);
                return null;
            }
            return retVal;
        }
        /// <summary>
        /// Updates licence info; a DAO failure maps with fallback None.
        /// </summary>
        private bool UpdateLicenseInfoRest(ref Result result, DEP.SDK.DotNet.Client.OM.VersionManager.LicenseInfo licenseInfo)
        {
            // Test connection
            if (!TestRestConnection(ref result))
                return false;
            // Exec license info update
            if (!_DepFactory.Get<DAO.VersionManager.LicenseInfoDAO>().Update(licenseInfo))
            {
                result = SetError(_DepFactory.Get<DEP.SDK.DotNet.Client.DAO.VersionManager.LicenseInfoDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a product and returns the server copy whose id becomes the Result Id.
        /// </summary>
        private Product CreateProductRest(ref Result result, DEP.SDK.DotNet.Client.OM.VersionManager.Product product)
        {
            // Test connection
            if (!TestRestConnection(ref result))
                return null;
            // Create product
            var retVal = _DepFactory.Get<DAO.VersionManager.ProductDAO>().Create(product);
            if (retVal == null || string.IsNullOrWhiteSpace(retVal.id))
            {
                result = SetError(_DepFactory.Get<DAO.VersionManager.ProductDAO>().Error, InternalErrorType.NoProduct);
                return null;
            }
            return retVal;
        }
        /// <summary>
        /// Updates a product; a DAO failure maps with fallback None.
        /// </summary>
        private bool UpdateProductRest(ref Result result, DEP.SDK.DotNet.Client.OM.VersionManager.Product product)
        {
            // Test connection
            if (!TestRestConnection(ref result))
                return false;
            // Exec product update
            if (!_DepFactory.Get<DAO.VersionManager.ProductDAO>().Update(product))
            {
                result = SetError(_DepFactory.Get<DEP.SDK.DotNet.Client.DAO.VersionManager.ProductDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The folder DAO takes the parent product id as a separate argument, taken from the
        /// folder's own product_id.
        /// </summary>
        private ProductFolder CreateProductFolderRest(ref Result result, DEP.SDK.DotNet.Client.OM.VersionManager.ProductFolder productFolder)
        {
            // Test connection
            if (!TestRestConnection(ref result))
                return null;
            // Create product folder
            var retVal = _DepFactory.Get<DAO.VersionManager.ProductFolderDAO>().Create(productFolder.product_id, productFolder);
            // A missing id is treated as failure and mapped with the NoProduct fallback, since
            // there is no folder-specific error type here.
            if (retVal == null || string.IsNullOrWhiteSpace(retVal.id))
            {
                result = SetError(_DepFactory.Get<DAO.VersionManager.ProductFolderDAO>().Error, InternalErrorType.NoProduct);
                return null;
            }
            return retVal;
        }
        /// <summary>
        /// Updates a product folder; a DAO failure maps with fallback None.
        /// </summary>
        private bool UpdateProductFolderRest(ref Result result, DEP.SDK.DotNet.Client.OM.VersionManager.ProductFolder productFolder)
        {
            // Test connection
            if (!TestRestConnection(ref result))
                return false;
            // Exec product folder update
            if (!_DepFactory.Get<DAO.VersionManager.ProductFolderDAO>().Update(productFolder))
            {
                result = SetError(_DepFactory.Get<DEP.SDK.DotNet.Client.DAO.VersionManager.ProductFolderDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the given folder object; used by DeleteSlavesLicense for each listed folder.
        /// </summary>
        private bool DeleteProductFolderRest(ref Result result, DEP.SDK.DotNet.Client.OM.VersionManager.ProductFolder productFolder)
        {
            // Test connection
            if (!TestRestConnection(ref result))
                return false;
            // Exec product folder delete
            if (!_DepFactory.Get<DAO.VersionManager.ProductFolderDAO>().Delete(productFolder))
            {
                result = SetError(_DepFactory.Get<DEP.SDK.DotNet.Client.DAO.VersionManager.ProductFolderDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The three CreateUser* methods differ only in the UserLevelType passed to CreateUser.
        /// </summary>
        public Result CreateUserAdmin(string tokenSession, string licenseId, string userLogin, string userPassword, string userEmail)
        {
            return CreateUser(tokenSession, licenseId, userLogin, userPassword, userEmail, UserLevelType.Admin);
        }

        public Result CreateUserCustomer(string tokenSession, string licenseId, string userLogin, string userPassword, string userEmail)
        {
            return CreateUser(tokenSession, licenseId, userLogin, userPassword, userEmail, UserLevelType.InvoiceCustomer);
        }

        public Result CreateUserPartner(string tokenSession, string licenseId, string userLogin, string userPassword, string userEmail)
        {
            return CreateUser(tokenSession, licenseId, userLogin, userPassword, userEmail, UserLevelType.Partner);
        }

        /// <summary>
        /// Returns the id of the dealer named customerName under the fixed partner, creating that
        /// dealer first when none is found. An existing dealer counts as success, so repeated calls
        /// return the same id.
        /// </summary>
        public Result CreateCustomer(string tokenSession, string customerName)
        {
            if (_DepFactory != null)
            {
                // An empty partner id, which only happens without a factory, gives NoPartner.
                string partnerId = GetPartnerId(tokenSession, "Obdalin");
                // Unlike the other customer methods, this check also treats a whitespace partner
                // id as missing.
                if (string.IsNullOrWhiteSpace(partnerId))
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoPartner);
                }
                Result result = new Result();
                // A dealer is treated as found only when it also has a non-blank id.
                Dealer dealer = GetDealerRest(ref result, "", partnerId, customerName);
                if (dealer != null && !string.IsNullOrWhiteSpace(dealer.id))
                {
                    result = new Result();
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    result.Id = dealer.id;
                    return result;
                }
                else
                {
                    // The new dealer carries only the partner id and the name.
                    dealer = new Dealer();
                    dealer.partner_id = partnerId;
                    dealer.name = customerName;
                    // A failed create returns the error that CreateDealerRest left in result.
                    dealer = CreateDealerRest(ref result, dealer);
                    if (dealer == null || string.IsNullOrWhiteSpace(dealer.id))
                    {
                        return result;
                    }
                    result = new Result();
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    result.Id = dealer.id;
                    return result;

                }
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Lookup-only counterpart of CreateCustomer: returns the dealer id, or the lookup's result
        /// when the name is unknown.
        /// </summary>
        public Result GetCustomerId(string tokenSession, string customerName)
        {
            if (_DepFactory != null)
            {
                string partnerId = GetPartnerId(tokenSession, "Obdalin");
                if (string.IsNullOrEmpty(partnerId))
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoPartner);
                }
                Result result = new Result();
                // Same partner-scoped name lookup as in CreateCustomer.
                Dealer dealer = GetDealerRest(ref result, "", partnerId, customerName);
                if (dealer != null && !string.IsNullOrWhiteSpace(dealer.id))
                {
                    result = new Result();
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    result.Id = dealer.id;
                    return result;
                }
                // No success flag is set here; result holds whatever GetDealerRest wrote.
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
        /// <summary>
        /// Returns the contact of the named dealer: Id is the dealer's contact_id and ContactInfo
        /// is built from the fetched contact. A dealer without contact_id gives NoContact, and an
        /// unknown dealer returns the lookup's result.
        /// </summary>
        public Result GetContactFromCustomerName(string tokenSession, string customerName)
        {
            if (_DepFactory != null)
            {
                string partnerId = GetPartnerId(tokenSession, "Obdalin");
                if (string.IsNullOrEmpty(partnerId))
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoPartner);
                }
                Result result = new Result();
                Dealer dealer = GetDealerRest(ref result, "", partnerId, customerName);
                if (dealer != null && !string.IsNullOrWhiteSpace(dealer.id))
                {
                    result = new Result();
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    // A blank contact_id leads to the NoContact error below, even though the
                    // dealer exists.
                    if (!string.IsNullOrWhiteSpace(dealer.contact_id))
                    {
                        result.Id = dealer.contact_id;
                        // Get contact
                        Contact contact = GetContactRest(ref result, dealer.contact_id);
                        // The call stays successful even when the contact cannot be fetched;
                        // ContactInfo is then an empty object.
                        if (contact != null)
                        {
                            result.ContactInfo = new ContactInfo(CreateContact(contact));
                        }
                        else
                        {
                            // Any error GetContactRest wrote is still present in result, but
                            // IsSuccess was set to true above.
                            result.ContactInfo = new ContactInfo();
                        }
                        return result;
                    }
                    // Reached when the dealer has no contact id.
                    return SetInternalError(tokenSession, InternalErrorType.NoContact);
                }
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
        /// <summary>
        /// Overwrites all ten contact fields of the named dealer's contact, creating a new contact
        /// object when none can be fetched. Null arguments clear the matching fields. An unknown
        /// dealer gives NoCustomer.
        /// </summary>
        public Result UpdateContactFromCustomerName(string tokenSession, string customerName, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city)
        {
            if (_DepFactory != null)
            {
                string partnerId = GetPartnerId(tokenSession, "Obdalin");
                if (string.IsNullOrEmpty(partnerId))
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoPartner);
                }
                Result result = new Result();
                Dealer dealer = GetDealerRest(ref result, "", partnerId, customerName);
                if (dealer != null && !string.IsNullOrWhiteSpace(dealer.id))
                {
                    // Fetched through dealer.contact_id; a null result switches to creating a new
                    // contact.
                    Contact contact = GetContactRest(ref result, dealer.contact_id);
                    if (contact == null)
                        contact = new Contact();

                    // Values are stored without truncation here, unlike
                    // UpdateContactFromLicenseId.
                    contact.firstname = firstName;
                    contact.lastname = lastName;
                    contact.companyname = companyName;
                    contact.phone = phone;
                    contact.email = email;
                    contact.vatnumber = vatNumber;
                    contact.address = address;
                    contact.zip = zip;
                    contact.country = country;
                    contact.city = city;

                    // A blank id means the object is new and must be created rather than updated.
                    if (string.IsNullOrWhiteSpace(contact.id))
                    {
                        contact = CreateContactRest(ref result, contact);
                        if (contact == null)
                        {
                            return result;
                        }
                    }
                    else
                    {
                        if (!UpdateContactRest(ref result, contact))
                        {
                            return result;
                        }
                    }
                    result = new Result();
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    return result;
                }
                // Returned when no dealer with an id matches the name.
                return SetInternalError(tokenSession, InternalErrorType.NoCustomer);
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
        /// <summary>
        /// Updates or creates the contact behind a licence found by its id, passed as the first
        /// lookup argument with an empty code. All fields are cut to fixed maximum lengths first.
        /// </summary>
        public Result UpdateContactFromLicenseId(string tokenSession, string licenseId, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city)
        {
            if (_DepFactory != null)
            {
                string partnerId = GetPartnerId(tokenSession, "Obdalin");
                if (string.IsNullOrEmpty(partnerId))
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoPartner);
                }
                // The partner check runs first even though the partner id is not used afterwards.
                if (string.IsNullOrEmpty(licenseId))
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                }
                Result result = new Result();
                // The licence id goes in the first argument and the code is empty, so the lookup
                // is by id.
                License license = GetRestLicense(licenseId, ref result, "");
                if (license == null)
                {
                    return result;
                }
                // Get contact
                Contact contact = GetContactRest(ref result, license.contact_id);
                // A missing or unreadable contact becomes a new object, created below.
                if (contact == null)
                    contact = new Contact();
                // Lengths: 50 for names and company, 150 for email and address, 30 for phone, VAT
                // number, zip, country and city. A 60-character company name keeps its first 50
                // characters.
                contact.firstname = Truncate(firstName, 50);
                contact.lastname = Truncate(lastName, 50);
                contact.companyname = Truncate(companyName, 50);
                contact.email = Truncate(email, 150);
                contact.phone = Truncate(phone, 30);
                contact.vatnumber = Truncate(vatNumber, 30);
                contact.address = Truncate(address, 150);
                contact.zip = Truncate(zip, 30);
                contact.country = Truncate(country, 30);
                contact.city = Truncate(city, 30);

                // The new contact is created, but the licence's contact_id is not changed here.
                if (string.IsNullOrWhiteSpace(contact.id))
                {
                    contact = CreateContactRest(ref result, contact);
                    if (contact == null)
                    {
                        return result;
                    }
                }
                else
                {
                    if (!UpdateContactRest(ref result, contact))
                    {
                        return result;
                    }
                }
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Cuts a string to at most maxLength characters.
        /// </summary>
        private string Truncate(string value, int maxLength)
        {
            // Null and empty strings come back unchanged, so a null argument still clears the
            // field it is assigned to.
            if (string.IsNullOrEmpty(value)) return value;
            // Length counts UTF-16 code units. For maxLength 30, a 35-character city keeps
            // characters 0 to 29.
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        /// <summary>
        /// Overwrites all ten fields of the user's contact, creating one when it is missing, and
        /// then links the user to it. Blank userId gives NoUser, and a user that is not found or
        /// has a blank id returns the lookup's result.
        /// </summary>
        public Result UpdateContactFromUserId(string tokenSession, string userId, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city)
        {
            if (_DepFactory != null)
            {
                string partnerId = GetPartnerId(tokenSession, "Obdalin");
                if (string.IsNullOrEmpty(partnerId))
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoPartner);
                }
                if (string.IsNullOrEmpty(userId))
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoUser);
                }
                // Both the user and the contact lookups write into this result.
                Result result = new Result();
                User user = GetUserRest(ref result, userId);
                // A user without an id is treated the same as a missing one.
                if (user == null || string.IsNullOrWhiteSpace(user.id))
                {
                    return result;
                }
                // Get contact
                Contact contact = GetContactRest(ref result, user.contact_id);
                if (contact == null)
                    contact = new Contact();
                // Values are stored untruncated, as in UpdateContactFromCustomerName.
                contact.firstname = firstName;
                contact.lastname = lastName;
                contact.companyname = companyName;
                contact.phone = phone;
                contact.email = email;
                contact.vatnumber = vatNumber;
                contact.address = address;
                contact.zip = zip;
                contact.country = country;
                contact.city = city;

                // Contacts without an id are created; the new id is then compared with the user's
                // contact_id.
                if (string.IsNullOrWhiteSpace(contact.id))
                {
                    contact = CreateContactRest(ref result, contact);
                    if (contact == null)
                    {
                        return result;
                    }
                }
                else
                {
                    if (!UpdateContactRest(ref result, contact))
                    {
                        return result;
                    }
                }
                // Update User contactId if needed
                if (user.contact_id != contact.id)
                {
                    // Runs only when the ids differ, usually after a new contact was created, so
                    // an existing link is not rewritten.
                    if (!UpdateUserRest(ref result, user.id, "contact_id", contact.id))
                    {
                        return result;
                    }
                }
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Counts the cartridge types available to the licence found by code; a blank code gives
        /// NoLicense and an unknown code returns with IsSuccess false.
        /// </summary>
        public Result GetCartridgeTypeCount(string tokenSession, string licenseCode)
        {
            if (_DepFactory != null)
            {
                License license;
                Result result = new Result();
                if (!string.IsNullOrEmpty(licenseCode))
                {
                    license = GetRestLicense(string.Empty, ref result, licenseCode);
                    if (license == null)
                    {
                        result.IsSuccess = false;
                        return result;
                    }
                }
                else
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);

                // ListCartridgeTypeRest is called with the licence id only.
                List<CartridgeType> cartridgeTypes = ListCartridgeTypeRest(ref result, license.id);

                // Count is simply the number of entries returned.
                result.Count = cartridgeTypes.Count;
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Returns the cartridge type at indexCartridgeType for the licence. The index is passed to
        /// ListCartridgeTypeRest, and the first entry it returns is converted.
        /// </summary>
        public Result GetCartridgeType(string tokenSession, string licenseCode, int indexCartridgeType)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                License license;
                if (!string.IsNullOrEmpty(licenseCode))
                {
                    license = GetRestLicense(string.Empty, ref result, licenseCode);
                    if (license == null)
                    {
                        result.IsSuccess = false;
                        return result;
                    }
                }
                else
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);

                // The index goes to the helper, so the list is expected to hold the selected type
                // in position 0.
                List<CartridgeType> cartridgeTypes = ListCartridgeTypeRest(ref result, license.id, indexCartridgeType);
                if (cartridgeTypes != null && cartridgeTypes.Count > 0)
                {
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    // CreateCartridgeType turns the SDK object into the type placed in
                    // Result.CartridgeType.
                    result.CartridgeType = CreateCartridgeType(cartridgeTypes[0]);
                    return result;
                }
                // An empty or null list becomes NoCartridgeType.
                return SetInternalError(tokenSession, InternalErrorType.NoCartridgeType);
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Creates a cartridge linked to the licence found by code and returns its id; a blank code
        /// gives NoLicense.
        /// </summary>
        public Result CreateCartridge(string tokenSession, string licenseCode, string cartridgeKey)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                License license;
                if (!string.IsNullOrEmpty(licenseCode))
                {
                    license = GetRestLicense(string.Empty, ref result, licenseCode);
                    if(license == null)
                    {
                        return result;
                    }
                }
                else
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);

                // The cartridge is created with only license_id set.
                Cartridge cartridge = new Cartridge();
                cartridge.license_id = license.id;
                // A null cartridge or one without an id counts as failure, and result from the
                // helper is returned.
                cartridge = CreateCartridgeRest(ref result, cartridge);
                if (cartridge == null || string.IsNullOrWhiteSpace(cartridge.id))
                {
                    return result;
                }
                // Success flags are set on the same result object the helper used.
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Id = cartridge.id;
                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
    }
}
