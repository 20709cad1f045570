/*
 * Wraps the web service's session, user, license, folder and batch operations around REST helpers
 * and turns each outcome into a Result. GetTokenSession, or Init when called through
 * IsSessionConnected, creates the shared _DepFactory. GetTokenSession also caches the logged-in
 * user's profile in _Profile. Most public methods first check _DepFactory and return a NoSession
 * internal error when it is null, and CloseSession clears both fields. The REST helpers receive a
 * Result by ref; when a helper yields null or false, the method usually returns that same Result,
 * and otherwise it builds or completes a success Result. SetInternalError and SetError build
 * failure Results, with messages chosen by the language in _lng.
 */
using System;
using ObdaLin.DEP.SDK.DotNet.Client;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using System.ServiceModel;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// Classe implementation du DepSERVICE
    /// </summary>
    public partial class DepService : IObdaLinDepService
    {
        /// <summary>
        /// Reccupération de message d'erreur des exceptions interne
        /// </summary>
        /// <param name="error">Type d'erreur interne</param>
        /// <returns></returns>
        private string GetInternalErrorMessage(InternalErrorType error)
        {
            // Chooses the message from the error type and the service language. _lng is
            // upper-cased before the comparison, so "fr" and "Fr" both give French, and any other
            // value, such as "EN" or "DE", gives English.
            switch (error)
            {
                case InternalErrorType.None:
                    // None maps to an empty message in both languages, so a Result built with it
                    // carries no text.
                    return string.Empty;
                case InternalErrorType.NoSession:
                    if (_lng.ToUpper() == "FR") return "Pas de session ouverte";
                    return "No open session";
                case InternalErrorType.LoginGoogle:
                    if (_lng.ToUpper() == "FR") return "Login Google";
                    return "Google login";
                case InternalErrorType.NoBatch:
                    if (_lng.ToUpper() == "FR") return "Le Batch n'existe pas";
                    return "Batch doesn't exists";
                case InternalErrorType.NoJournal:
                    if (_lng.ToUpper() == "FR") return "Le Journal n'existe pas";
                    return "Journal doesn't exists";
                case InternalErrorType.NoDocument:
                    if (_lng.ToUpper() == "FR") return "Le document n'existe pas";
                    return "Document doesn't exists";
                case InternalErrorType.NoFolder:
                    if (_lng.ToUpper() == "FR") return "Le dossier n'existe pas";
                    return "Folder doesn't exists";
                case InternalErrorType.NoLicense:
                    if (_lng.ToUpper() == "FR") return "La licence n'existe pas";
                    return "License doesn't exists";
                case InternalErrorType.NoUser:
                    if (_lng.ToUpper() == "FR") return "L'utilisateur n'existe pas";
                    return "User doesn't exists";
                case InternalErrorType.NoCartridgeType:
                    if (_lng.ToUpper() == "FR") return "Le type de cartouche n'existe pas";
                    return "CartridgeType doesn't exists";
                case InternalErrorType.NoDownloadPath:
                    if (_lng.ToUpper() == "FR") return "Le répertoire de téléchargement n'est pas spécifié";
                    return "Download path no specified";
                case InternalErrorType.BadCustomer:
                    if (_lng.ToUpper() == "FR") return "Le Customer n'est pas le bon";
                    return "Bad Customer";
                case InternalErrorType.NoFile:
                    if (_lng.ToUpper() == "FR") return "Le fichier n'existe pas";
                    return "Bad File";
                case InternalErrorType.NoCustomer:
                    if (_lng.ToUpper() == "FR") return "Le Customer n'existe pas";
                    return "Customer doesn't exists";
                case InternalErrorType.NoContact:
                    if (_lng.ToUpper() == "FR") return "Le Contact n'existe pas";
                    return "Contact doesn't exists";
                case InternalErrorType.NoPartner:
                    if (_lng.ToUpper() == "FR") return "Le Partner n'existe pas";
                    return "Partner doesn't exists";
                case InternalErrorType.NoLicenseType:
                    if (_lng.ToUpper() == "FR") return "Le type de licence n'existe pas";
                    return "LicenseType doesn't exists";
                case InternalErrorType.LicenseDisabled:
                    if (_lng.ToUpper() == "FR") return "La licence est déactivée";
                    return "License disabled";
                case InternalErrorType.BadEndPoint:
                    if (_lng.ToUpper() == "FR") return "Le EndPoint spécifié est mauvais";
                    return "Bad EndPoint";
                case InternalErrorType.EndPointUnavailable:
                    if (_lng.ToUpper() == "FR") return "Le EndPoint spécifié n'est pas accessible";
                    return "EndPoint Unavailable";
                case InternalErrorType.DifferentChecksum:
                    if (_lng.ToUpper() == "FR") return "Le checksum du fichier téléchargé est différent";
                    return "The checksum of the downloaded file is different";
                case InternalErrorType.ErrorSendingByte:
                    if (_lng.ToUpper() == "FR") return "Erreur lors de l'envoi du fichier";
                    return "Error when sending file";
                case InternalErrorType.ErrorDownloadingFile:
                    if (_lng.ToUpper() == "FR") return "Erreur lors du téléchargement du fichier";
                    return "Error when downloading file";
                case InternalErrorType.BadPassword:
                    if (_lng.ToUpper() == "FR") return "Mot de passe erroné";
                    return "Error when checking password";
                case InternalErrorType.NoWebSocket:
                    if (_lng.ToUpper() == "FR") return "Pas de session WebSocket";
                    return "No WebSocket session";
                case InternalErrorType.NoSettingID:
                    if (_lng.ToUpper() == "FR") return "Pas de setting id";
                    return "No setting id";
                case InternalErrorType.NoSettings:
                    if (_lng.ToUpper() == "FR") return "Pas de settings";
                    return "No settings";
                case InternalErrorType.NoFileId:
                    if (_lng.ToUpper() == "FR") return "Pas de file id";
                    return "No file id";
                case InternalErrorType.NoModuleType:
                    if (_lng.ToUpper() == "FR") return "Problème pour créer le ModuleType";
                    return "Problem to create the ModuleType";
                case InternalErrorType.NoModule:
                    if (_lng.ToUpper() == "FR") return "Problème pour créer le Module";
                    return "Problem to create the Module";
                case InternalErrorType.BadDate:
                    if (_lng.ToUpper() == "FR") return "Mauvais format de date";
                    return "Bad Date format";
                case InternalErrorType.NoProduct:
                    if (_lng.ToUpper() == "FR") return "Problème pour créer le Product";
                    return "Problem to create the Product";
                case InternalErrorType.DepError:
                    if (_lng.ToUpper() == "FR") return "Problème avec le serveur";
                    return "Server problem";
                case InternalErrorType.NoZip:
                    if (_lng.ToUpper() == "FR") return "Problème pour générer le fichier ZIP";
                    return "Problem to generate the ZIP file";
                // Any enum value without its own case gets the generic French or English word for
                // error.
                default:
                    if (_lng.ToUpper() == "FR") return "Erreur";
                    return "Error";
            }
        }

        /// <summary>
        /// Contruction de la classe Result à partir d'une exception interne
        /// </summary>
        /// <param name="tokenSession">Session web service</param>
        /// <param name="error">Type d'erreur interne</param>
        /// <returns></returns>
        public Result SetInternalError(string tokenSession, InternalErrorType error)
        {
            // Every internal error Result is a failure flagged IsInternalError. ErrorCode holds
            // the enum's numeric value converted to a 16-bit integer, and the text comes from
            // GetInternalErrorMessage in the current language.
            return new Result
            {
                TokenSession = tokenSession,
                IsSuccess = false,
                IsInternalError = true,
                ErrorCode = Convert.ToInt16(error),
                ErrorMessage = GetInternalErrorMessage(error)
            };
        }

        /// <summary>
        /// Contruction de la classe Result à partir d'une erreur de l'api REST
        /// </summary>
        /// <param name="error">Type d'erreur</param>
        /// <param name="internalerror">Type d'erreur interne</param>
        /// <returns></returns>
        public Result SetError(ObdaLin.DEP.SDK.DotNet.Client.OM.Error error, InternalErrorType internalerror)
        {
            //Verification erreur serveur REST
            if (error == null || error.error_code == 0 || string.IsNullOrWhiteSpace(error.error_message))
            {
                // A missing REST error, a zero code or a blank message all fall back to the
                // supplied internal error, so the caller always gets a code and a text. The token
                // is left empty here.
                return SetInternalError("", internalerror);
            }
            else
            {
                // Otherwise the server's own code and message are copied into a failure Result
                // that is not flagged internal. For example, a REST error with code 404 and a
                // message gives ErrorCode 404 and that same message.
                Result result = new Result();
                result.TokenSession = "";
                result.IsSuccess = false;
                result.IsInternalError = false;
                result.ErrorMessage = "";
                result.ErrorCode = 0;
                if (error != null)
                {
                    result.ErrorCode = error.error_code;
                    result.ErrorMessage = error.error_message;
                }
                return result;
            }
        }

        /// <summary>
        /// Création d'un token de session à partir du login
        /// </summary>
        /// <param name="userLogin">login</param>
        /// <param name="userPassword">password</param>
        /// <returns></returns>
        public Result GetTokenSession(string userLogin, string userPassword)
        {
            string token;
            // Authentication combines the configured endpoint and application name with the
            // caller's credentials. The Factory built from it replaces the shared _DepFactory that
            // every other method here checks.
            Authentication auth = new Authentication(_endPoint, _applicationName, userLogin, userPassword);
            Result result = new Result();
            _DepFactory = new Factory(auth);
            if (_DepFactory != null)
            {
                // A blank or whitespace login reports success at once, with no token, no
                // connection test and no profile load, and leaves _Profile as it was.
                if (string.IsNullOrWhiteSpace(userLogin) && string.IsNullOrWhiteSpace(userLogin))
                {
                    result.IsSuccess = true;
                    return result;
                }
                else
                {
                    //Verification ping
                    if (!TestRestConnection(ref result)) { return result; }
                    // The access token is read only after the ping succeeded; it becomes the
                    // TokenSession handed back to the caller.
                    token = _DepFactory.Connection.Auth.access_token;
                    // The profile is cached because GetLicenseId, GetUserId, UserGetCurrent and
                    // UserGetLevel read the logged-in user from _Profile. If it cannot be loaded,
                    // the Result filled by GetProfileRest is returned.
                    _Profile = GetProfileRest(ref result);
                    if (_Profile == null) { return result; }

                    // A fresh Result drops anything the ping or the profile call wrote, so the
                    // success carries only IsSuccess and the token.
                    result = new Result();
                    result.IsSuccess = true;
                    result.TokenSession = token;
                    return result;
                }
            }
            else
            {
                return SetInternalError(string.Empty, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Clôturer une session
        /// </summary>
        /// <param name="tokenSession">Session web service</param>
        /// <returns></returns>
        public Result CloseSession(string tokenSession)
        {
            // When a factory exists it is closed and both shared fields are cleared, so later
            // calls return NoSession until a new session is opened.
            if (_DepFactory != null)
            {
                _DepFactory.Close();
                _DepFactory = null;
                _Profile = null;
            }
            // The NoSession internal error is returned whether or not a factory was open, so
            // IsSuccess is false in both cases.
            return SetInternalError(string.Empty, InternalErrorType.NoSession);
        }
        /// <summary>
        /// Vérifier une session
        /// </summary>
        /// <param name="tokenSession">Session web service</param>
        /// <returns></returns>
        public Result IsSessionConnected(string tokenSession)
        {
            // When no factory exists, Init is tried first so that a connection check can reopen a
            // session. If _DepFactory is still null afterwards, NoSession is returned.
            if (_DepFactory == null)
            {
                Init();
            }
            if (_DepFactory != null)
            {
                Result result = new Result();
                // The connection test decides the outcome. On failure the Result keeps whatever
                // TestRestConnection wrote into it, with the success flag forced false and the
                // token cleared.
                if (!TestRestConnection(ref result))
                {
                    result.IsSuccess = false;
                    result.TokenSession = "";
                    return result;
                }
                else
                {
                    result.IsSuccess = true;
                    result.TokenSession = "";
                    return result;
                }
            }
            else
            {
                return SetInternalError(string.Empty, InternalErrorType.NoSession);
            }
        }


        /// <summary>
        /// Obtenir l'identifiant d'une licence à partir du code
        /// </summary>
        /// <param name="tokenSession">Session web service</param>
        /// <param name="licenseCode">Code de la licence</param>
        /// <returns></returns>
        public Result GetLicenseId(string tokenSession, string licenseCode)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                // The license is looked up by code under the dealer of the cached profile user, so
                // _Profile must already be loaded, as GetTokenSession does for a non-blank login.
                License license = GetRestLicense(string.Empty, ref result, licenseCode, _Profile.user.dealer_id, false);
                if (license == null) { return result; }

                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = "";
                // A disabled license still gives IsSuccess true, but with an empty Id and the
                // LicenseDisabled internal code and message. Callers must therefore check Id or
                // ErrorCode and not only IsSuccess.
                if (license.is_enabled == false)
                {
                    result.Id = string.Empty;
                    result.IsInternalError = true;
                    result.ErrorCode = Convert.ToInt16(InternalErrorType.LicenseDisabled);
                    result.ErrorMessage = GetInternalErrorMessage(InternalErrorType.LicenseDisabled);
                    return result;
                }
                result.Id = license.id;
                return result;
            }
            else
            {
                return SetInternalError(string.Empty, InternalErrorType.NoSession);
            }
        }




        /// <summary>
        /// Créer un utilisateur
        /// </summary>
        /// <param name="tokenSession">Session web service</param>
        /// <param name="userLogin">Login de l'utilisateur</param>
        /// <param name="userPassword">Mot de passe de l'utilisateur</param>
        /// <param name="userEmail">EMail de l'utilisateur</param>
        /// <returns></returns>
        protected Result CreateUser(string tokenSession,
                                    string userLogin,
                                    string userPassword,
                                    string userEmail,
                                    UserLevelType level)
        {
            // Forwards with no notification email to the new user.
            return CreateUser(tokenSession, userLogin, userPassword, userEmail, level, false);
        }

        /// <summary>
        /// Builds an enabled user at the given level, without a license id, and sends it through
        /// CreateUserRest. bSendEmailWithUserInfo becomes do_notify.
        /// </summary>
        protected Result CreateUser(string tokenSession,
                                    string userLogin,
                                    string userPassword,
                                    string userEmail,
                                    UserLevelType level,
                                    bool bSendEmailWithUserInfo = false)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                User user = new User();
                user.username = userLogin;
                user.password = userPassword;
                user.email = userEmail;
                // The level enum is stored as a byte, so its numeric value must fit in 0 to 255.
                user.level = (byte)level;
                user.is_enabled = true;
                user.do_notify = bSendEmailWithUserInfo;
                user = CreateUserRest(ref result, user);
                // A null user, or one with no id, counts as failure, and the Result written by
                // CreateUserRest is returned as is.
                if (user == null || string.IsNullOrEmpty(user.id)) { return result; }

                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = "";
                result.Id = user.id;

                // The mapped user is attached so callers such as the contact-filling overload can
                // read its contact id. The mapping makes one more REST call to count the user's
                // folders.
                result.User = CreateUser(user);

                return result;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        public Result CreateUser(string tokenSession,
                                 string userLogin,
                                 string userPassword,
                                 string userEmail,
                                 string contactFirstName,
                                 string contactName,
                                 string contactEmail,
                                 string contactLanguage)
        {
            // Forwards with no notification email to the new user.
            return CreateUser(tokenSession, userLogin, userPassword, userEmail, contactFirstName, contactName, contactEmail, contactLanguage, false);
        }

        public Result CreateUser(string tokenSession,
                                 string userLogin,
                                 string userPassword,
                                 string userEmail,
                                 string contactFirstName,
                                 string contactName,
                                 string contactEmail,
                                 string contactLanguage,
                                 bool bSendEmailWithUserInfo)
        {
            // Always creates a Standard user. The contact fields are applied only once creation
            // succeeded and a mapped user is present.
            Result result = CreateUser(tokenSession, userLogin, userPassword, userEmail, UserLevelType.Standard, bSendEmailWithUserInfo);
            if (result.IsSuccess && result.User != null)
            {
                // The contact is fetched only when a first name, last name or language is given;
                // an email alone does not start the lookup.
                if (!string.IsNullOrEmpty(contactFirstName) ||
                    !string.IsNullOrEmpty(contactName) ||
                    !string.IsNullOrEmpty(contactLanguage))
                {
                    ObdaLin.DEP.SDK.DotNet.Client.OM.Contact contact;
                    DepWebService.User user = result.User;
                    // The contact is read by the id the server assigned to the new user.
                    contact = GetContactRest(ref result, user.idContact);
                    // If the contact cannot be read, the Result is marked failed although the user
                    // already exists; Id and User stay set.
                    if (contact == null) { result.IsSuccess = false; return result; }

                    // Only blank server fields are filled, and bResult records whether any
                    // changed, so no update is sent when nothing was filled. For example, a
                    // contact with a last name and no first name, given both names, gets only the
                    // first name. The first name counts as blank when it is whitespace only; the
                    // other fields count as blank only when null or empty.
                    bool bResult = false;
                    if (string.IsNullOrWhiteSpace(contact.firstname) && !string.IsNullOrEmpty(contactFirstName)) { contact.firstname = contactFirstName; bResult = true; }
                    if (string.IsNullOrEmpty(contact.lastname) && !string.IsNullOrEmpty(contactName)) { contact.lastname = contactName; bResult = true; }
                    if (string.IsNullOrEmpty(contact.language) && !string.IsNullOrEmpty(contactLanguage)) { contact.language = contactLanguage; bResult = true; }
                    if (string.IsNullOrEmpty(contact.email) && !string.IsNullOrEmpty(contactEmail)) { contact.email = contactEmail; bResult = true; }
                    if (bResult) { UpdateContactRest(ref result, contact); }
                }
            }
            return result;
        }

        /// <summary>
        /// License-bound variant: it reuses an existing user with this login under the license or
        /// creates one, then aligns that user's level and enabled state.
        /// </summary>
        protected Result CreateUser(string tokenSession,
                                    string licenseId,
                                    string userLogin,
                                    string userPassword,
                                    string userEmail,
                                    UserLevelType level)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                //---Verification si utilisateur déjà existant
                User user = GetUserRest(ref result, "", licenseId, userLogin);
                if (user == null)
                {
                    user = new User();
                    user.license_id = licenseId;
                    user.username = userLogin;
                    user.password = userPassword;
                    user.email = userEmail;
                    user.level = (byte)level;
                    user.is_enabled = true;
                    user = CreateUserRest(ref result, user);
                    if (user == null) { return result; }
                }
                // A user without an id ends the call with the current Result, whose success flag
                // is not set here.
                if (string.IsNullOrEmpty(user.id)) { return result; }
                //---Mise à jour level
                if (user.level != (byte)level && UpdateUserRest(ref result, user.id, "level", (byte)level) == false) { return result; }
                if (user.is_enabled == false && UpdateUserRest(ref result, user.id, "is_enabled", true) == false) { return result; }
                // Unlike the overloads without a license, success here echoes the caller's token.
                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Id = user.id;
                return result;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        public Result CreateUser(string tokenSession,
                                 string userLogin,
                                 string userPassword,
                                 string userEmail)
        {
            // With five arguments this resolves to the protected overload without the bool, which
            // then forwards with no notification email.
            return CreateUser(tokenSession, userLogin, userPassword, userEmail, UserLevelType.Standard);
        }

        /// <summary>
        /// Vérifier le mot de passe d'un utilisateur
        /// </summary>
        /// <param name="tokenSession">Session web service</param>
        /// <param name="userLogin">Login de l'utilisateur</param>
        /// <param name="userPassword">Mot de passe de l'utilisateur</param>
        /// <returns></returns>
        public Result CheckUserPassword(string tokenSession,
                            string userLogin,
                            string userPassword)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                return result;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        /// <summary>
        /// Mise à jour du mot de passe d'un utilisateur
        /// </summary>
        /// <param name="tokenSession">Session web service</param>
        /// <param name="userLogin">Login de l'utilisateur</param>
        /// <param name="userOldPassword">Ancien mot de passe</param>
        /// <param name="userNewPassword">Nouveau mot de passe</param>
        /// <returns></returns>
        public Result UpdateUserPassword(string tokenSession,
                            string userLogin,
                            string userOldPassword,
                            string userNewPassword)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                // The user is looked up by login alone, without a license filter; a failed lookup
                // returns the helper's Result.
                User user = GetUserRest(ref result, "", "", userLogin);
                if (user != null)
                {
                    // The new password is written straight to the user's password field through
                    // UpdateUserRest.
                    if (UpdateUserRest(ref result, user.id, "password", userNewPassword))
                    {
                        result = new Result();
                        result.IsSuccess = true;
                        result.TokenSession = tokenSession;
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        /// <summary>
        /// Obtenir l'identifiant d'un utilisateur à partir de son login
        /// </summary>
        /// <param name="tokenSession">Session web service</param>
        /// <param name="userLogin">Code de l'utilisateur</param>
        /// <returns></returns>
        public Result GetUserId(string tokenSession, string userLogin)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                // When the login is that of the cached profile user, the id comes from _Profile
                // without a REST call. The comparison is case-sensitive.
                if (_Profile != null && _Profile.user.username.Equals(userLogin))
                {
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    result.Id = _Profile.user.id;
                    return result;
                }
                // Other logins are looked up on the server across all licenses.
                User user = GetUserRest(ref result, "", "", userLogin);
                if (user != null)
                {
                    result = new Result();
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    result.Id = user.id;
                    return result;
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        public Result RemoveUserFromFolder(string tokenSession,
                                          string userLogin,
                                          string licenseCode,
                                          string folderCode)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();

                //---Verification si utilisateur déjà existant
                User user = GetUserRest(ref result, "", "", userLogin);
                if (user != null)
                {
                    // A license code is required, and an empty one gives NoLicense. Otherwise it
                    // is resolved by code, and an unknown code fails with whatever the lookup
                    // wrote into the Result.
                    License license = new License();
                    if (!string.IsNullOrEmpty(licenseCode))
                    {
                        license = this.GetRestLicense("", ref result, licenseCode, "", false);
                        if (license == null)
                        {
                            result.IsSuccess = false;
                            return result;
                        }
                    }
                    else
                    {
                        return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                    }
                    // The folder is found by code inside that license, so the same code under
                    // another license is not matched.
                    Folder folder = GetFolderRest(ref result, string.Empty, folderCode, license.id);
                    if (folder == null) { return result; }

                    // On success the shared Result is reused with the success flag and token set,
                    // so any text the helpers left in it stays.
                    if (RemoveUserFolderRest(ref result, user, folder) == true)
                    {
                        result.IsSuccess = true;
                        result.TokenSession = tokenSession;
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }






        /// <summary>
        /// Retourne la liste des utilisateurs liés à un dossier
        /// </summary>
        /// <param name="tokenSession">Token de session web service</param>
        /// <param name="folderCode">Code sociéte client</param>
        /// <returns></returns>
        public Result GetUsersFolder(string tokenSession,
                                     string licenseCode,
                                     string folderCode)
        {
            // Usernames are gathered in a separate list and copied into Result.List as an array.
            IList<String> result = new List<String>();
            if (_DepFactory != null)
            {
                Result resultResult = new Result();
                // The folder is found by its code alone, with no license filter.
                Folder folder = GetFolderRest(ref resultResult, string.Empty, folderCode, "");
                if (folder == null) { return resultResult; }
                // All users attached to the folder id are listed; a folder without users gives an
                // empty array.
                List<User> users = ListUserRest(ref resultResult, "", folder.id, null, "", "", "", null);
                for (int i = 0; i < users.Count; i++) result.Add(users[i].username);
                // Success is set true even if the listing wrote an error into the Result.
                resultResult.IsSuccess = true;
                resultResult.TokenSession = tokenSession;
                resultResult.List = result.ToArray();
                return resultResult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        /// <summary>
        /// Obtenir les paramètres de l'utilisateur
        /// </summary>
        /// <param name="tokenSession">Session web service</param>
        /// <returns></returns>
        public Result UserGetCurrent(string tokenSession)
        {
            if (_DepFactory != null)
            {
                // With a factory but no cached profile, NoSession is returned as well.
                if (_Profile != null)
                {
                    Result resultResult = new Result();
                    resultResult.IsSuccess = true;
                    ObdaLin.DEP.SDK.DotNet.Client.OM.User userInfo;
                    userInfo = _Profile.user;
                    // Returns the cached profile user mapped through CreateUser, which also
                    // queries the server for its folder count. The token is not echoed.
                    DepWebService.User user = CreateUser(userInfo);
                    resultResult.User = user;
                    return resultResult;
                }
                else
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoSession);
                }
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        /// <summary>
        /// The string array is marshaled as a COM SAFEARRAY of BSTR.
        /// </summary>
        public Result UserHadConnectRoles(string tokenSession, string userLogin, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] connectRolesCode)
        {
            if (_DepFactory != null)
            {
                // Resolves the user's id first. If that fails, or no codes are given, the
                // GetUserId Result is returned unchanged, with the user id in Id when it
                // succeeded.
                Result result = GetUserId(tokenSession, userLogin);
                if (result.IsSuccess && !string.IsNullOrEmpty(result.Id) && connectRolesCode != null)
                {
                    // Lists the user's roles of the connect kind, then clears Id so that it ends
                    // empty when no role matches.
                    List<Role> RR = ListRoleRest(ref result, "", result.Id, "", null, "connect", "", "", true, false);
                    result.Id = "";
                    if (RR != null)
                    {
                        for (int i = 0; i < RR.Count; i++)
                        {
                            if (RR[i] != null)
                            {
                                // The first role whose name appears exactly in connectRolesCode
                                // wins, and its id is returned; for example, codes A and B with
                                // roles X then B give B's id. IsSuccess stays true from GetUserId
                                // even without a match, so an empty Id is what signals no match.
                                if (connectRolesCode.Contains(RR[i].name))
                                {
                                    result.IsSuccess = true;
                                    result.Id = RR[i].id;
                                    break;
                                }
                            }
                        }
                    }
                }
                return result;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        /// <summary>
        /// Maps an SDK user onto the service's User type. Besides copying fields, it asks the
        /// server for the user's folders in its license to fill CountFolders, and errors from that
        /// call go into a Result that is then discarded.
        /// </summary>
        public DepWebService.User CreateUser(ObdaLin.DEP.SDK.DotNet.Client.OM.User infoUser)
        {
            DepWebService.User result = new DepWebService.User();
            // No activation code is kept, and the activation time is taken as the creation time.
            result.ActivationCode = "";
            result.ActivationTime = infoUser.creationtime;
            Result tmpRes = new Result();
            List<Folder> folders = ListFolderRest(ref tmpRes, infoUser.license_id, infoUser.id, null, "", "", "", "", false);
            result.CountFolders = folders.Count;
            result.CreationTime = infoUser.creationtime;
            result.Email = infoUser.email;
            result.id = infoUser.id;
            result.idContact = infoUser.contact_id;
            result.idCustomer = infoUser.dealer_id;
            result.idLicense = infoUser.license_id;
            result.IsActivated = infoUser.is_enabled;
            // Admin flags are thresholds on the numeric level. A level at or above InvoiceCustomer
            // sets IsAdminInvoicedCustomer and a level at or above Admin sets IsAdminLicense, so a
            // user meeting both thresholds gets both flags.
            result.IsAdminInvoicedCustomer = infoUser.level >= (int)UserLevelType.InvoiceCustomer ? true : false;
            result.IsAdminLicense = infoUser.level >= (int)UserLevelType.Admin ? true : false;
            // Both the DM and the PR notification flags come from the single is_notified value,
            // with a missing value read as false.
            result.IsDMNotified = infoUser.is_notified.HasValue ? infoUser.is_notified.Value : false;
            // A missing folder-manager value is read as false.
            result.IsLinkFolderManager = infoUser.is_folder_manager.HasValue == true ? infoUser.is_folder_manager.Value == true ? true : false : false;
            result.IsManaged = infoUser.is_managed;
            result.IsManager = infoUser.is_manager;
            result.IsPRNotified = infoUser.is_notified.HasValue ? infoUser.is_notified.Value : false;
            result.Level = infoUser.level;
            result.Login = infoUser.username;
            return result;
        }

        /// <summary>
        /// Obtenir les droits d'accès d'un utilisateur
        /// </summary>
        /// <param name="tokenSession">Session web service</param>
        /// <param name="userLogin">Code utilisateur</param>
        /// <returns></returns>
        public Result UserGetLevel(string tokenSession,
                                   string userLogin)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();

                // The server copy of the user is preferred. Its level goes into Tag as text, such
                // as "2" for level 2, and the mapped user into User.
                User user = GetUserRest(ref result, "", "", userLogin);
                if (user != null)
                {
                    result = new Result();
                    result.IsSuccess = true;
                    result.User = CreateUser(user);
                    try
                    {
                        result.Tag = user.level.ToString();
                    }
                    catch
                    {
                    }
                    return result;
                }
                else
                {
                    // When the server lookup fails and the login is the cached profile user's, the
                    // profile gives the answer; otherwise the failed lookup Result is returned.
                    if (_Profile != null && _Profile.user != null && _Profile.user.username == userLogin)
                    {
                        result = new Result();
                        result.IsSuccess = true;
                        result.User = CreateUser(_Profile.user);
                        try
                        {
                            result.Tag = _Profile.user.level.ToString();
                        }
                        catch
                        {
                        }
                        return result;
                    }
                    return result;
                }
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        public Result AddUserFolder(string tokenSession,
                                    string userLogin,
                                    string folderId
                                    )
        {
            if (_DepFactory != null)
            {
                Result result = new Result();

                User user = GetUserRest(ref result, "", "", userLogin);
                if (user != null)
                {

                    // The folder is checked by id before its users are listed, so an unknown id
                    // ends with the helper's error.
                    Folder folder = GetFolderRest(ref result, folderId, "", "");
                    if (folder == null) { return result; }

                    // Adding is skipped when a user with the same login is already attached, so
                    // calling twice leaves one link and still returns success.
                    List<User> users = ListUserRest(ref result, "", folderId, null, "", "", "", null);
                    bool already = false;
                    for (int i = 0; i < users.Count; i++)
                    {
                        if (users[i].username == userLogin)
                        {
                            already = true;
                            break;
                        }
                    }
                    if (already == false)
                    {
                        if (AddUserFolderRest(ref result, user, folder, false) == false) { return result; }
                    }

                    // Success is a fresh Result without a token, dropping anything the helpers
                    // wrote.
                    result = new Result();
                    result.IsSuccess = true;
                    return result;
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }



        /// <summary>
        /// Retourne le nombre de lots disponibles pour une société client
        /// </summary>
        /// <param name="tokenSession">Token de session web service</param>
        /// <param name="licenseCode">Code de la licence</param>
        /// <param name="folderCode">Code sociéte client</param>
        /// <param name="customType">Type de lot</param>
        /// <returns></returns>
        public Result GetBatchCount(string tokenSession,
                                    string licenseCode,
                                    string folderCode,
                                    string customType
                                    )
        {
            if (_DepFactory != null)
            {
                Result result = new Result();

                License license = new License();
                // The license code is mandatory here; an empty one gives NoLicense before any
                // server call.
                if (!string.IsNullOrEmpty(licenseCode))
                {
                    license = this.GetRestLicense("", ref result, licenseCode, "", false);
                    if (license == null)
                    {
                        result.IsSuccess = false;
                        return result;
                    }
                }
                else
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                }
                // The folder code is resolved within the license found above.
                Folder folder = GetFolderRest(ref result, String.Empty, folderCode, license.id);
                if (folder == null) { return result; }
                // Counts the folder's batches of the given type; IsSuccess is then set true
                // whatever CountBatchRest wrote into the Result.
                result.Count = CountBatchRest(ref result, folder.id, "", customType, "", null, null, null, false);
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                return result;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        /// <summary>
        /// Retourne le nombre de lots disponibles pour un type de lot
        /// </summary>
        /// <param name="tokenSession">Token de session web service</param>
        /// <param name="folderId">Id du dossier</param>
        /// <param name="customType">Type de lot ( exemple: WB_EXPORT, WB_IMPORT,...)</param>
        /// <returns></returns>
        public Result GetBatchCountByType(string tokenSession,
                                    string folderId,
                                    string customType
                                    )
        {
            // The arguments are checked before the session, so an empty folder id reports NoFolder
            // even without a session, and an empty type reports NoBatch.
            if (string.IsNullOrEmpty(folderId))
            {
                return SetInternalError(tokenSession, InternalErrorType.NoFolder);
            }

            if (string.IsNullOrEmpty(customType))
            {
                return SetInternalError(tokenSession, InternalErrorType.NoBatch);
            }

            if (_DepFactory != null)
            {
                Result result = new Result();

                // The folder id is used directly, with no folder or license lookup.
                result.Count = CountBatchRest(ref result, folderId, "", customType, "", null, null, null, false);
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                return result;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        /// <summary>
        /// Retourne l'Id du lot avec l'index indiqué pour un type de lot
        /// </summary>
        /// <param name="tokenSession">Token de session web service</param>
        /// <param name="licenseCode">Code de la licence</param>
        /// <param name="folderCode">Code sociéte client</param>
        /// <param name="customType">Type de lot ( exemple: WB_EXPORT, WB_IMPORT,...)</param>
        /// <param name="indexBatch">Index (1,...,N)</param>
        /// <returns></returns>
        public Result GetBatchId(string tokenSession,
                                 string licenseCode,
                                 string folderCode,
                                 string customType,
                                 int indexBatch
                                )
        {
            if (_DepFactory != null)
            {
                Result result = new Result();

                License license = new License();
                if (!string.IsNullOrEmpty(licenseCode))
                {
                    // Same license rule as GetBatchCount: an empty code gives NoLicense and an
                    // unknown code fails.
                    license = this.GetRestLicense("", ref result, licenseCode, "", false);
                    if (license == null)
                    {
                        result.IsSuccess = false;
                        return result;
                    }
                }
                else
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                }

                // The folder code is resolved within the license, then all of the folder's batches
                // of the type are listed.
                Folder folder = GetFolderRest(ref result, String.Empty, folderCode, license.id);
                if (folder == null) { return result; }
                List<Batch> batchs = ListBatchRest(ref result, folder.id, "", customType, null, "", "", null, null, null, false);
                // indexBatch is 1-based over the order the server returns. With three batches,
                // index 2 gives batchs[1], while 0, a negative value or 4 yield NoBatch, as does a
                // null list.
                if (batchs != null && indexBatch >= 1 && batchs.Count >= indexBatch)
                {
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    result.Id = batchs[indexBatch - 1].id;
                    return result;
                }
                return this.SetInternalError(tokenSession, InternalErrorType.NoBatch);
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        /// <summary>
        /// Retourne l'Id du lot à partir du tag
        /// </summary>
        /// <param name="tokenSession">Token de session web service</param>
        /// <param name="licenseCode">Code de la licence</param>
        /// <param name="folderCode">Code sociéte client</param>
        /// <param name="customType">Type de lot ( exemple: WB_EXPORT, WB_IMPORT,...)</param>
        /// <param name="tag">Tag du lot</param>
        /// <returns></returns>
        public Result GetBatchWithTag(string tokenSession,
                                 string licenseCode,
                                 string folderCode,
                                 string customType,
                                 string tag
                                )
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                // The folder is looked up by code only, without the license.
                Folder folder = GetFolderRest(ref result, "", folderCode, "");
                if (folder == null) { return result; }

                List<Batch> batchs = ListBatchRest(ref result, folder.id, "", customType, null, "", "", null, null, null, false);
                Batch batch = null;
                // The first batch whose name equals the tag exactly is taken; names are compared
                // case-sensitively.
                for (int i = 0; i < batchs.Count; i++)
                {
                    if (batchs[i].name == tag)
                    {
                        batch = batchs[i];
                        break;
                    }
                }
                if (batch != null)
                {
                    result.IsSuccess = true;
                    result.Id = batch.id;
                    return result;
                }
                else
                {
                    // No match gives a failure Result without an internal code set here.
                    result.IsSuccess = false;
                    return result;
                }
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        /// <summary>
        /// Obtenir le tag d'un lot à partir de son code
        /// </summary>
        /// <param name="tokenSession">Session web service</param>
        /// <param name="batchId">Code du lot</param>
        /// <returns></returns>
        public Result GetBatchTag(string tokenSession, string batchId)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                // Reads the batch by id and returns its name as the Tag.
                Batch batch = GetBatchRest(ref result, batchId, false, "", false);
                if (batch == null) { return result; }

                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Tag = batch.name;
                return result;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }


        /// <summary>
        /// Retourne l'Id du lot à partir du Guid
        /// </summary>
        /// <param name="tokenSession">Token de session web service</param>
        /// <param name="batchId">Code du lot</param>
        /// <returns></returns>
        public Result GetProcessedBatchId(string tokenSession, string batchId)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();
                // Same lookup as GetBatchTag but with true as the second argument; the batch's own
                // id is returned.
                Batch batch = GetBatchRest(ref result, batchId, true, "", false);
                if (batch == null) { return result; }

                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Id = batch.id;
                return result;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        /// <summary>
        /// Retourne les Ids de lot à partir du code société et du code journal
        /// </summary>
        /// <param name="tokenSession">Token de session web service</param>
        /// <param name="licenseCode">Code de la licence</param>
        /// <param name="folderCode">Code sociéte client</param>
        /// <param name="journalCode">Code journal</param>
        /// <param name="customType">Custom type</param>
        /// <returns></returns>
        public Result GetProcessedBatchesId(string tokenSession,
                                                string licenseCode,
                                                string folderCode,
                                                string journalCode,
                                                string customType)
        {
            IList<string> result = new List<string>();
            if (_DepFactory != null)
            {
                Result myResult = new Result();
                Folder folder = GetFolderRest(ref myResult, String.Empty, folderCode, "");
                if (folder == null) { return myResult; }
                // An empty journal code leaves journalId empty, so the batches are not restricted
                // to one journal.
                string journalId = "";
                if (!string.IsNullOrEmpty(journalCode))
                {
                    // The journal is resolved by code inside the folder; an unknown code ends with
                    // the helper's Result.
                    Journal journal = GetJournalRest(ref myResult, "", folder.id, journalCode);
                    if (journal == null) { return myResult; }
                    journalId = journal.id;
                }
                else
                {
                    journalId = "";
                }
                // Comma-separated types become semicolon-separated before listing; for example,
                // "WB_EXPORT,WB_IMPORT" turns into "WB_EXPORT;WB_IMPORT".
                customType = customType.Replace(",", ";");
                // The last argument is true only when no journal id is set.
                List<Batch> batches = ListBatchRest(ref myResult, folder.id, journalId, customType, null, "", "", null, null, true, (journalId == "" ? true : false));
                for (int i = 0; i < batches.Count; i++)
                {
                    // Batches already flagged as downloaded are skipped.
                    if (batches[i].is_download == false)
                    {
                        // A ready batch with an action below 4, for example action 2 with is_ready
                        // true, is taken straight from the list.
                        if (batches[i].action < 4 && batches[i].is_ready)
                        {
                            result.Add(batches[i].id);
                        }
                        else if (!batches[i].is_lock && batches[i].is_ready && batches[i].action == batches[i].performed)
                        {
                            // A ready, unlocked batch whose performed value equals its action, for
                            // example both 5, is read again and kept only if it is still unlocked
                            // and ready. A change in state since the listing therefore drops it.
                            Batch batch = GetBatchRest(ref myResult, batches[i].id, true, "", false);
                            if (batch != null && !batch.is_lock && batch.is_ready)
                            {
                                result.Add(batches[i].id);
                            }
                        }
                    }
                }
                // The collected ids go into ListId, and the call reports success even when no
                // batch matched.
                myResult.IsSuccess = true;
                myResult.TokenSession = tokenSession;
                myResult.ListId = result.ToArray();
                return myResult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
    }
}
