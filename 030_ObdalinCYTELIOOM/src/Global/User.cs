/*
 * Holds a user record: scalar columns live in private fields, and every setter hands the new value
 * to the base class's SetProperty together with the column name from the nested Names class.
 * Licence, last accessed folder, folders, components, groups, sessions and linked account entries
 * are bound on demand from id columns. GenPassword and HashPassword salt an uppercased password
 * with the bound licence's code and the login before SHA1 hashing, and ComparePassword repeats
 * that recipe. SetPassword and ChangePassword validate, rehash and save through
 * DataProviderUtilities. GetMappings, MandatoryField and GetSubCodes describe relations, required
 * columns and code lookups to the base class.
 */
using System;
using System.Collections.Generic;
using System.Web.Security;
using Obdalin;

//-------------------------------------------------------------------------------
// This class is auto generated, it is not recommended to change it manually
//-------------------------------------------------------------------------------
namespace Obdalin.CYTELIO.OM.Global
{
    //-------------------------------------------------------------------------------
	// Class: User
    //-------------------------------------------------------------------------------
    public partial class User: BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal //-- BaseOM
    {
        /// <summary>
        /// Backing fields for the mapped columns. Code in this class reads _password directly, but
        /// every write it makes goes through the property setters, so SetProperty sees each change
        /// with its column name.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        /// <summary>
        /// Id of the owning licence. The Licence property binds from it, and the bound licence's
        /// Code becomes the salt prefix in HashPassword, so a hash made under one licence will not
        /// match after this id changes.
        /// </summary>
        private Guid _licence_Id;
        private Guid _folder_Id;
        /// <summary>
        /// The login is the salt suffix in HashPassword and is used with its case unchanged, unlike
        /// the password, so "jdoe" and "JDoe" produce different hashes for the same password.
        /// </summary>
        private string _login;
        /// <summary>
        /// After GenPassword runs, this holds the hex SHA1 string returned by FormsAuthentication,
        /// not the clear password; ComparePassword checks against it with an exact ordinal string
        /// match.
        /// </summary>
        private string _password;
        private string _fullName;
        private string _emailAddress;
        private UserAccountingLevel _accountingLevel;
        private string _lastSessionReference;
        /// <summary>
        /// CultureInfoUI and CultureInfo are both listed in MandatoryField, and CloneObject copies
        /// them by reference rather than creating new culture objects.
        /// </summary>
        private System.Globalization.CultureInfo _cultureInfoUI;
        private System.Globalization.CultureInfo _cultureInfo;
        private string _decimalSeparator;
        private string _thousandSeparator;
        private string _dateSeparator;
        private string _dateFormat;
        private string _languageReporting;
        private string _languageVat;
        private string _languageThird;
        private Boolean _isGlobalAdmin;
        private Boolean _isLicenceAdmin;
        private Boolean _isActivated;
        private Boolean _isGlobalSupport;
        private Boolean _isSupport;
        private Boolean _isMonitoring;
        private UserLogisticsLevel _logisticsLevel;
        private UserStabilityLevel _stabilityLevel;
        private string _phoneNumber;
        private DateTime? _lastActivationRequest;
        private DateTime? _lastActivationResponse;
        /// <summary>
        /// CountFor and AdminRights are required by MandatoryField and are held as array
        /// references, so changing elements of the existing array never passes through SetProperty.
        /// </summary>
        private string[] _countFor;
        private string _checksum;
        private string _firstName;
        private string _lastName;
        private string _prefix;
        private int _authenticationMethod;
        private Boolean _isGlobalAdminReadOnly;
        private string[] _adminRights;
        private Boolean _isTranslator;
        private Boolean _deleted;
        private Guid _loginHashed;
        private DateTime? _validFrom;
        private DateTime? _validTo;
        private int? _sessionTimeOut;
        private string _middleName;
        private DateTime? _passwordValidUntil;

        /// <summary>
        /// Every scalar property below has this shape: the getter returns the field, and the setter
        /// passes the field by reference, its column name from Names and the new value to
        /// SetProperty, leaving the store to the base class.
        /// </summary>
        public virtual int Version
         {
            get 
            { 
                return _version; 
            }
            set 
            {
                this.SetProperty<int>(ref _version, Names.Version, value);
            }
        }

        public virtual DateTime? Modified
         {
            get 
            { 
                return _modified; 
            }
            set 
            {
                this.SetProperty<DateTime?>(ref _modified, Names.Modified, value);
            }
        }

        public virtual Guid ModifiedBy
         {
            get 
            { 
                return _modifiedBy; 
            }
            set 
            {
                this.SetProperty<Guid>(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }

        public virtual DateTime? Created
         {
            get 
            { 
                return _created; 
            }
            set 
            {
                this.SetProperty<DateTime?>(ref _created, Names.Created, value);
            }
        }

        public virtual Guid CreatedBy
         {
            get 
            { 
                return _createdBy; 
            }
            set 
            {
                this.SetProperty<Guid>(ref _createdBy, Names.CreatedBy, value);
            }
        }

        /// <summary>
        /// Changing this id also changes which licence the Licence property binds and, with it, the
        /// salt HashPassword uses; nothing here recomputes the stored Password hash.
        /// </summary>
        public virtual Guid Licence_Id
         {
            get 
            { 
                return _licence_Id; 
            }
            set 
            {
                this.SetProperty<Guid>(ref _licence_Id, Names.Licence_Id, value);
            }
        }

        public virtual Guid Folder_Id
         {
            get 
            { 
                return _folder_Id; 
            }
            set 
            {
                this.SetProperty<Guid>(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        /// <summary>
        /// The login is part of the hash salt, so setting a new login leaves Password hashed under
        /// the old one until GenPassword runs again with the clear password.
        /// </summary>
        public virtual string Login
         {
            get 
            { 
                return _login; 
            }
            set 
            {
                this.SetProperty<string>(ref _login, Names.Login, value);
            }
        }

        /// <summary>
        /// The setter stores whatever it is given; only GenPassword turns a clear password into the
        /// salted hash before writing it here.
        /// </summary>
        public virtual string Password
         {
            get 
            { 
                return _password; 
            }
            set 
            {
                this.SetProperty<string>(ref _password, Names.Password, value);
            }
        }

        public virtual string FullName
         {
            get 
            { 
                return _fullName; 
            }
            set 
            {
                this.SetProperty<string>(ref _fullName, Names.FullName, value);
            }
        }

        public virtual string EmailAddress
         {
            get 
            { 
                return _emailAddress; 
            }
            set 
            {
                this.SetProperty<string>(ref _emailAddress, Names.EmailAddress, value);
            }
        }

        public virtual UserAccountingLevel AccountingLevel
         {
            get 
            { 
                return _accountingLevel; 
            }
            set 
            {
                this.SetProperty<UserAccountingLevel>(ref _accountingLevel, Names.AccountingLevel, value);
            }
        }

        public virtual string LastSessionReference
         {
            get 
            { 
                return _lastSessionReference; 
            }
            set 
            {
                this.SetProperty<string>(ref _lastSessionReference, Names.LastSessionReference, value);
            }
        }

        public virtual System.Globalization.CultureInfo CultureInfoUI
         {
            get 
            { 
                return _cultureInfoUI; 
            }
            set 
            {
                this.SetProperty<System.Globalization.CultureInfo>(ref _cultureInfoUI, Names.CultureInfoUI, value);
            }
        }

        public virtual System.Globalization.CultureInfo CultureInfo
         {
            get 
            { 
                return _cultureInfo; 
            }
            set 
            {
                this.SetProperty<System.Globalization.CultureInfo>(ref _cultureInfo, Names.CultureInfo, value);
            }
        }

        public virtual string DecimalSeparator
         {
            get 
            { 
                return _decimalSeparator; 
            }
            set 
            {
                this.SetProperty<string>(ref _decimalSeparator, Names.DecimalSeparator, value);
            }
        }

        public virtual string ThousandSeparator
         {
            get 
            { 
                return _thousandSeparator; 
            }
            set 
            {
                this.SetProperty<string>(ref _thousandSeparator, Names.ThousandSeparator, value);
            }
        }

        public virtual string DateSeparator
         {
            get 
            { 
                return _dateSeparator; 
            }
            set 
            {
                this.SetProperty<string>(ref _dateSeparator, Names.DateSeparator, value);
            }
        }

        public virtual string DateFormat
         {
            get 
            { 
                return _dateFormat; 
            }
            set 
            {
                this.SetProperty<string>(ref _dateFormat, Names.DateFormat, value);
            }
        }

        public virtual string LanguageReporting
         {
            get 
            { 
                return _languageReporting; 
            }
            set 
            {
                this.SetProperty<string>(ref _languageReporting, Names.LanguageReporting, value);
            }
        }

        public virtual string LanguageVat
         {
            get 
            { 
                return _languageVat; 
            }
            set 
            {
                this.SetProperty<string>(ref _languageVat, Names.LanguageVat, value);
            }
        }

        public virtual string LanguageThird
         {
            get 
            { 
                return _languageThird; 
            }
            set 
            {
                this.SetProperty<string>(ref _languageThird, Names.LanguageThird, value);
            }
        }

        public virtual Boolean IsGlobalAdmin
         {
            get 
            { 
                return _isGlobalAdmin; 
            }
            set 
            {
                this.SetProperty<Boolean>(ref _isGlobalAdmin, Names.IsGlobalAdmin, value);
            }
        }

        public virtual Boolean IsLicenceAdmin
         {
            get 
            { 
                return _isLicenceAdmin; 
            }
            set 
            {
                this.SetProperty<Boolean>(ref _isLicenceAdmin, Names.IsLicenceAdmin, value);
            }
        }

        public virtual Boolean IsActivated
         {
            get 
            { 
                return _isActivated; 
            }
            set 
            {
                this.SetProperty<Boolean>(ref _isActivated, Names.IsActivated, value);
            }
        }

        public virtual Boolean IsGlobalSupport
         {
            get 
            { 
                return _isGlobalSupport; 
            }
            set 
            {
                this.SetProperty<Boolean>(ref _isGlobalSupport, Names.IsGlobalSupport, value);
            }
        }

        public virtual Boolean IsSupport
         {
            get 
            { 
                return _isSupport; 
            }
            set 
            {
                this.SetProperty<Boolean>(ref _isSupport, Names.IsSupport, value);
            }
        }

        public virtual Boolean IsMonitoring
         {
            get 
            { 
                return _isMonitoring; 
            }
            set 
            {
                this.SetProperty<Boolean>(ref _isMonitoring, Names.IsMonitoring, value);
            }
        }

        public virtual UserLogisticsLevel LogisticsLevel
         {
            get 
            { 
                return _logisticsLevel; 
            }
            set 
            {
                this.SetProperty<UserLogisticsLevel>(ref _logisticsLevel, Names.LogisticsLevel, value);
            }
        }

        public virtual UserStabilityLevel StabilityLevel
         {
            get 
            { 
                return _stabilityLevel; 
            }
            set 
            {
                this.SetProperty<UserStabilityLevel>(ref _stabilityLevel, Names.StabilityLevel, value);
            }
        }

        public virtual string PhoneNumber
         {
            get 
            { 
                return _phoneNumber; 
            }
            set 
            {
                this.SetProperty<string>(ref _phoneNumber, Names.PhoneNumber, value);
            }
        }

        public virtual DateTime? LastActivationRequest
         {
            get 
            { 
                return _lastActivationRequest; 
            }
            set 
            {
                this.SetProperty<DateTime?>(ref _lastActivationRequest, Names.LastActivationRequest, value);
            }
        }

        public virtual DateTime? LastActivationResponse
         {
            get 
            { 
                return _lastActivationResponse; 
            }
            set 
            {
                this.SetProperty<DateTime?>(ref _lastActivationResponse, Names.LastActivationResponse, value);
            }
        }

        public virtual string[] CountFor
         {
            get 
            { 
                return _countFor; 
            }
            set 
            {
                this.SetProperty<string[]>(ref _countFor, Names.CountFor, value);
            }
        }

        public virtual string Checksum
         {
            get 
            { 
                return _checksum; 
            }
            set 
            {
                this.SetProperty<string>(ref _checksum, Names.Checksum, value);
            }
        }

        public virtual string FirstName
         {
            get 
            { 
                return _firstName; 
            }
            set 
            {
                this.SetProperty<string>(ref _firstName, Names.FirstName, value);
            }
        }

        public virtual string LastName
         {
            get 
            { 
                return _lastName; 
            }
            set 
            {
                this.SetProperty<string>(ref _lastName, Names.LastName, value);
            }
        }

        public virtual string Prefix
         {
            get 
            { 
                return _prefix; 
            }
            set 
            {
                this.SetProperty<string>(ref _prefix, Names.Prefix, value);
            }
        }

        public virtual int AuthenticationMethod
         {
            get 
            { 
                return _authenticationMethod; 
            }
            set 
            {
                this.SetProperty<int>(ref _authenticationMethod, Names.AuthenticationMethod, value);
            }
        }

        public virtual Boolean IsGlobalAdminReadOnly
         {
            get 
            { 
                return _isGlobalAdminReadOnly; 
            }
            set 
            {
                this.SetProperty<Boolean>(ref _isGlobalAdminReadOnly, Names.IsGlobalAdminReadOnly, value);
            }
        }

        public virtual string[] AdminRights
         {
            get 
            { 
                return _adminRights; 
            }
            set 
            {
                this.SetProperty<string[]>(ref _adminRights, Names.AdminRights, value);
            }
        }

        public virtual Boolean IsTranslator
         {
            get 
            { 
                return _isTranslator; 
            }
            set 
            {
                this.SetProperty<Boolean>(ref _isTranslator, Names.IsTranslator, value);
            }
        }

        public virtual bool Deleted
         {
            get 
            { 
                return _deleted; 
            }
            // The setter is internal, so only code in this assembly, such as CloneObject, can
            // change the deleted flag.
            internal set 
            {
                this.SetProperty<bool>(ref _deleted, Names.Deleted, value);
            }
        }

        public virtual Guid LoginHashed
         {
            get 
            { 
                return _loginHashed; 
            }
            set 
            {
                this.SetProperty<Guid>(ref _loginHashed, Names.LoginHashed, value);
            }
        }

        public virtual DateTime? ValidFrom
         {
            get 
            { 
                return _validFrom; 
            }
            set 
            {
                this.SetProperty<DateTime?>(ref _validFrom, Names.ValidFrom, value);
            }
        }

        public virtual DateTime? ValidTo
         {
            get 
            { 
                return _validTo; 
            }
            set 
            {
                this.SetProperty<DateTime?>(ref _validTo, Names.ValidTo, value);
            }
        }

        public virtual int? SessionTimeOut
         {
            get 
            { 
                return _sessionTimeOut; 
            }
            set 
            {
                this.SetProperty<int?>(ref _sessionTimeOut, Names.SessionTimeOut, value);
            }
        }

        public virtual string MiddleName
         {
            get 
            { 
                return _middleName; 
            }
            set 
            {
                this.SetProperty<string>(ref _middleName, Names.MiddleName, value);
            }
        }

        public virtual DateTime? PasswordValidUntil
         {
            get 
            { 
                return _passwordValidUntil; 
            }
            set 
            {
                this.SetProperty<DateTime?>(ref _passwordValidUntil, Names.PasswordValidUntil, value);
            }
        }

        /// <summary>
        /// Cached related objects and lists behind the relation properties further down; Bind, Set,
        /// BindList and SetList receive them by reference together with the id or link columns.
        /// </summary>
        private Licence _licence;
        private Folder _lastAccessedFolder;
        private IList<Folder> _folders;
        private IList<Component> _components;
        private IList<Group> _userGroups;
        private IList<Session> _sessions;
        private IList<LinkedAccountEntry> _linkedAccountEntries;

        //-------------------------------------------------------------------------------
        /// <summary>
		/// Reset Password
		/// </summary>
        //-------------------------------------------------------------------------------
		public void ResetPassword(String newpwd)
		{
            try
            {
                // The new password is first turned into an MD5 hex string, and that string, not
                // the raw text, becomes GenPassword's input. The stored value is therefore SHA1
                // over licence code + uppercased MD5 hex + login. ComparePassword, and so
                // ChangePassword, then accepts only that MD5 hex string as the old password.
                string NewPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(newpwd, "MD5");
                // Nothing is saved here; the hashed Password reaches storage only when the caller
                // saves this object.
                this.GenPassword(NewPassword);
            }
            catch (System.Exception ex)
            {
                throw;
            }
		}

        /// <summary>
        /// Sets a password from a user-entered pair. It rejects a null or empty password and a
        /// mismatched confirmation before touching any state, then hashes and saves. Because
        /// GenPassword uppercases the input, "Secret" and "SECRET" end up with the same stored
        /// hash.
        /// </summary>
        public void SetPassword( string newPassword, string newPasswordConfirm)
        {
            // IsNullOrEmpty rejects only null and "". A password of spaces passes, and
            // GenPassword's empty-input branch, which rehashes the existing hash, can never be
            // reached from here.
            if (String.IsNullOrEmpty(newPassword))
                throw new System.Exception("Password cannot be empty");

            // String.Equals is ordinal and case-sensitive here even though the hash later ignores
            // case, so "abc" with confirmation "ABC" is rejected.
            if (!String.Equals(newPassword, newPasswordConfirm))
                throw new System.Exception("Confirmation password does not match");


            // ActiveDefaultSession(true) and ActiveDefaultSession(false) bracket both the hashing
            // and the save, so those two steps run between the calls.
            DataProviderUtilities.ActiveDefaultSession(true);
 
            this.GenPassword(newPassword);
            DataProviderUtilities.Save(this);
            DataProviderUtilities.ActiveDefaultSession(false);

        }


        /// <summary>
        /// Builds the stored hash from a clear password. With null or empty input it rehashes the
        /// current _password value instead, so each such call wraps the previous hash once more;
        /// otherwise it hashes the uppercased input.
        /// </summary>
        internal void GenPassword(string input)
        {

            // Without a bound licence, the licence code part of the salt is dropped, and the hash
            // covers only password + login.
            string licenceCode = Licence != null ? Licence.Code : string.Empty;
            // The null or empty branch reads the field directly and does not uppercase it, so the
            // existing hash goes into the salted input exactly as stored.
            var pwdToHash = string.IsNullOrEmpty(input) ? _password : input.ToUpper();
            

            // Worked example: licence code "L1", input "abc" and login "jdoe" give SHA1 over
            // "L1ABCjdoe". Writing through the Password setter keeps the change visible to
            // SetProperty.
            Password = HashPassword(licenceCode, pwdToHash, Login);

        }

        /// <summary>
        /// Concatenates licence code, password and login with no separator and returns the SHA1
        /// digest as the hex string FormsAuthentication produces; a null login adds nothing to the
        /// concatenation.
        /// </summary>
        private string HashPassword(string licenceCode, string password, string login)
        {
            return FormsAuthentication.HashPasswordForStoringInConfigFile(licenceCode + password + login, "SHA1");
        }
        
        /// <summary>
        /// Checks a clear password by rebuilding the hash with the current licence code and login
        /// and comparing it ordinally with _password. A null input throws NullReferenceException at
        /// ToUpper, and a licence or login changed since hashing makes a correct password fail.
        /// </summary>
        bool ComparePassword(string input)
        {
            string licenceCode = Licence != null ? Licence.Code : string.Empty;

            // Uses the same concatenation order and uppercasing as GenPassword; if the two ever
            // differ, every existing password stops matching.
            return  string.Equals(HashPassword(licenceCode, input.ToUpper(), Login), _password);
        }

        //-------------------------------------------------------------------------------
        /// <summary>
		/// Change Password
		/// </summary>
        //-------------------------------------------------------------------------------
		public virtual void ChangePassword(String oldPassword, String newPassword)
		{
            
            // The old password is verified before the new one is examined, so a wrong old password
            // is reported first even when the new one is empty.
            if (!ComparePassword(oldPassword))
                throw new System.Exception("Old password does not match");


            // The IsNullOrEmpty check keeps GenPassword's empty-input branch, which would rehash
            // the existing hash, from being reached through this method.
            if (String.IsNullOrEmpty(newPassword))
                throw new System.Exception("Password cannot be empty");

            // Unlike SetPassword, there is no confirmation check and no ActiveDefaultSession
            // bracket around this hash and save.
            this.GenPassword(newPassword);
            DataProviderUtilities.Save(this);
		}

        //-------------------------------------------------------------------------------
        /// <summary>
        /// Internal method to override default mappings by inheriting clases
        /// </summary>
        //-------------------------------------------------------------------------------        
        internal override IList<MapItem> GetMappings()        
        {
		    // Three relation descriptions for the base class. Sessions are joined directly on
		    // Session.User_Id with Cascade.DeleteChildren. Folders and groups are joined through
		    // the User_Folder and Group_User link types with Cascade.None. Each entry names the
		    // property, the target type and the columns that connect it to this user.
		    return new List<MapItem>()
	 	    {
                new MapItem("Sessions", typeof(Session), Session.Names.User_Id, Cascade.DeleteChildren, true, true),
                new MapItem("Folders", typeof(Folder), Folder.Names.Id, typeof(User_Folder), User_Folder.Names.Folder_Id, User_Folder.Names.User_Id, Cascade.None, true, true),
                new MapItem("UserGroups", typeof(Group), Group.Names.Id, typeof(Group_User), Group_User.Names.Group_Id, Group_User.Names.User_Id, Cascade.None, true, true)
	        };
        }


        /// <summary>
        /// Column and property names as strings, used as the name argument to SetProperty and in
        /// the mapping and sub-code descriptions. Each value equals its member name, so changing
        /// one changes the name the base class receives.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Licence_Id { get { return "Licence_Id"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string Login { get { return "Login"; } }
            public static string Password { get { return "Password"; } }
            public static string FullName { get { return "FullName"; } }
            public static string EmailAddress { get { return "EmailAddress"; } }
            public static string AccountingLevel { get { return "AccountingLevel"; } }
            public static string LastSessionReference { get { return "LastSessionReference"; } }
            public static string CultureInfoUI { get { return "CultureInfoUI"; } }
            public static string CultureInfo { get { return "CultureInfo"; } }
            public static string DecimalSeparator { get { return "DecimalSeparator"; } }
            public static string ThousandSeparator { get { return "ThousandSeparator"; } }
            public static string DateSeparator { get { return "DateSeparator"; } }
            public static string DateFormat { get { return "DateFormat"; } }
            public static string LanguageReporting { get { return "LanguageReporting"; } }
            public static string LanguageVat { get { return "LanguageVat"; } }
            public static string LanguageThird { get { return "LanguageThird"; } }
            public static string IsGlobalAdmin { get { return "IsGlobalAdmin"; } }
            public static string IsLicenceAdmin { get { return "IsLicenceAdmin"; } }
            public static string IsActivated { get { return "IsActivated"; } }
            public static string IsGlobalSupport { get { return "IsGlobalSupport"; } }
            public static string IsSupport { get { return "IsSupport"; } }
            public static string IsMonitoring { get { return "IsMonitoring"; } }
            public static string LogisticsLevel { get { return "LogisticsLevel"; } }
            public static string StabilityLevel { get { return "StabilityLevel"; } }
            public static string PhoneNumber { get { return "PhoneNumber"; } }
            public static string LastActivationRequest { get { return "LastActivationRequest"; } }
            public static string LastActivationResponse { get { return "LastActivationResponse"; } }
            public static string CountFor { get { return "CountFor"; } }
            public static string Checksum { get { return "Checksum"; } }
            public static string FirstName { get { return "FirstName"; } }
            public static string LastName { get { return "LastName"; } }
            public static string Prefix { get { return "Prefix"; } }
            public static string AuthenticationMethod { get { return "AuthenticationMethod"; } }
            public static string IsGlobalAdminReadOnly { get { return "IsGlobalAdminReadOnly"; } }
            public static string AdminRights { get { return "AdminRights"; } }
            public static string IsTranslator { get { return "IsTranslator"; } }
            public static string Deleted { get { return "Deleted"; } }
            public static string LoginHashed { get { return "LoginHashed"; } }
            public static string ValidFrom { get { return "ValidFrom"; } }
            public static string ValidTo { get { return "ValidTo"; } }
            public static string SessionTimeOut { get { return "SessionTimeOut"; } }
            public static string MiddleName { get { return "MiddleName"; } }
            public static string Licence { get { return "Licence"; } }
            public static string LastAccessedFolder { get { return "LastAccessedFolder"; } }
            public static string Sessions { get { return "Sessions"; } }
            public static string LinkedAccountEntries { get { return "LinkedAccountEntries"; } }
            public static string Folders { get { return "Folders"; } }
            public static string Components { get { return "Components"; } }
            public static string UserGroups { get { return "UserGroups"; } }
            public static string PasswordValidUntil { get { return "PasswordValidUntil"; } }
        }

        /// <summary>
        /// Builds a new list on every read, naming the seven required columns (Login, Password,
        /// FullName, both culture infos, CountFor and AdminRights), each with its type and an empty
        /// third argument.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>{
                    new MandatoryField("Login", typeof(String), "")
                         ,new MandatoryField("Password", typeof(String), "")
                         ,new MandatoryField("FullName", typeof(String), "")
                         ,new MandatoryField("CultureInfoUI", typeof(System.Globalization.CultureInfo), "")
                         ,new MandatoryField("CultureInfo", typeof(System.Globalization.CultureInfo), "")
                         ,new MandatoryField("CountFor", typeof(string[]), "")
                         ,new MandatoryField("AdminRights", typeof(string[]), "")
                     };
            }
        }

        //-------------------------------------------------------------------------------
        /// <summary>
		/// Licence
		/// </summary>
        //-------------------------------------------------------------------------------
		[MetaInfo(PropertyName="Licence", ColumnId="Licence_Id", PropertyType="Licence"), DbIgnore]
		public Licence Licence
		{
		   get
		   {
		     // Bound from Licence_Id through the base class Bind; this is the object whose Code
		     // GenPassword and ComparePassword read as the salt prefix.
		     return this.Bind(ref _licence, Licence_Id, false);
		   }
		   set
		   {
		     // Assigning a licence passes Set a callback that writes the given Guid into
		     // Licence_Id, which is how the id column follows the object.
		     this.Set(ref _licence, value, p => Licence_Id = p);
		   }
		}

        //-------------------------------------------------------------------------------
        /// <summary>
		/// LastAccessedFolder
		/// </summary>
        //-------------------------------------------------------------------------------
		[MetaInfo(PropertyName="LastAccessedFolder", ColumnId="Folder_Id", PropertyType="Folder"), DbIgnore]
        [ObdaLinSerializeIgnore]
		public Folder LastAccessedFolder
		{
		   get
		   {
		     // Binds from Folder_Id, the same column GetSubCodes uses to look up the folder code.
		     return this.Bind(ref _lastAccessedFolder, Folder_Id, false);
		   }
		   set
		   {
		     this.Set(ref _lastAccessedFolder, value, p => Folder_Id = p);
		   }
		}

        //-------------------------------------------------------------------------------
        /// <summary>
		/// Folders
		/// </summary>
        /// <value>
		/// The Folder entries for this object 
        /// </value>
        //-------------------------------------------------------------------------------
        [MetaInfo(IsList=true, PropertyType="Folder", MiddleType="Obdalin.CYTELIO.OM.Global.User_Folder", LinkColumn="Folder_Id", MainColumn="User_Id", MainId="Id"), DbIgnore]
 		[ObdaLinSerializeIgnore]
        public virtual IList<Folder> Folders
		{
            get
            {
                // Passes BindList the link type User_Folder, its Folder_Id and User_Id columns and
                // this Id, the same join described by the Folders entry in GetMappings.
                return this.BindList(ref _folders,typeof(User_Folder), User_Folder.Names.Folder_Id, User_Folder.Names.User_Id, Id, false);
            }
            set
            { 
                // Replaces the cached folder list through SetList with the same false flag that
                // the getter passes to BindList.
                this.SetList(ref _folders, value, false); 
            }
		}

        //-------------------------------------------------------------------------------
        /// <summary>
		/// Components
		/// </summary>
        /// <value>
		/// The Component entries for this object 
        /// </value>
        //-------------------------------------------------------------------------------
        [MetaInfo(IsList=true, PropertyType="Component", MiddleType="Obdalin.CYTELIO.OM.Global.User_Component", LinkColumn="Component_Id", MainColumn="User_Id", MainId="Id"), DbIgnore]
        public virtual IList<Component> Components
		{
            get
            {
                // Components use the same link-table pattern, with User_Component and its
                // Component_Id and User_Id columns.
                return this.BindList(ref _components,typeof(User_Component), User_Component.Names.Component_Id, User_Component.Names.User_Id, Id, false);
            }
            set
            { 
                this.SetList(ref _components, value, false); 
            }
		}

        //-------------------------------------------------------------------------------
        /// <summary>
		/// UserGroups
		/// </summary>
        /// <value>
		/// The Group entries for this object 
        /// </value>
        //-------------------------------------------------------------------------------
        [MetaInfo(IsList=true, PropertyType="Group", MiddleType="Obdalin.CYTELIO.OM.Global.Group_User", LinkColumn="Group_Id", MainColumn="User_Id", MainId="Id"), DbIgnore]
        public virtual IList<Group> UserGroups
		{
            get
            {
                // Groups come through Group_User in the same way, and the MetaInfo attribute above
                // repeats these column names.
                return this.BindList(ref _userGroups,typeof(Group_User), Group_User.Names.Group_Id, Group_User.Names.User_Id, Id, false);
            }
            set
            { 
                this.SetList(ref _userGroups, value, false); 
            }
		}

        //-------------------------------------------------------------------------------
        /// <summary>
		/// Sessions
		/// </summary>
        /// <value>
		/// The Session entries for this object 
        /// </value>
        //-------------------------------------------------------------------------------
        [MetaInfo(PropertyName="Sessions", IsList=true, PropertyType="Session", ReferenceColumn="User_Id", ColumnId="Id"), DbIgnore]
        public virtual IList<Session> Sessions
		{
            get
            {
                // Sessions and linked account entries are single-hop lists keyed by their own
                // User_Id column. Unlike the link-table lists, they pass true as the last BindList
                // and SetList argument.
                return this.BindList(ref _sessions, Session.Names.User_Id, Id, true);
            }
            set
            { 
                this.SetList(ref _sessions, value, true);
            }
		}

        //-------------------------------------------------------------------------------
        /// <summary>
		/// LinkedAccountEntries
		/// </summary>
        /// <value>
		/// The LinkedAccountEntry entries for this object 
        /// </value>
        //-------------------------------------------------------------------------------
        [MetaInfo(PropertyName="LinkedAccountEntries", IsList=true, PropertyType="LinkedAccountEntry", ReferenceColumn="User_Id", ColumnId="Id"), DbIgnore]
        public virtual IList<LinkedAccountEntry> LinkedAccountEntries
		{
            get
            {
                // Same direct pattern as Sessions, keyed by LinkedAccountEntry.User_Id and passing
                // true to BindList and SetList.
                return this.BindList(ref _linkedAccountEntries, LinkedAccountEntry.Names.User_Id, Id, true);
            }
            set
            { 
                this.SetList(ref _linkedAccountEntries, value, true);
            }
		}

        //-------------------------------------------------------------------------------
        /// <summary>
		/// CloneObject
		/// </summary>
        /// <returns>
        /// Copy of the user's data, without relations (other objects).
        /// </returns>
        //-------------------------------------------------------------------------------
         public User CloneObject()
         {
            User result;
            
            // Copies every scalar property, including Id, Version, Deleted and the stored Password
            // hash, through the setters of a fresh User. No relation property is assigned, and the
            // array and CultureInfo values are shared references rather than copies.
            result = new User
						{
                           
                           Id = this.Id,Version = this.Version,Modified = this.Modified,ModifiedBy = this.ModifiedBy,Created = this.Created,CreatedBy = this.CreatedBy,Licence_Id = this.Licence_Id,Folder_Id = this.Folder_Id,Login = this.Login,Password = this.Password,FullName = this.FullName,EmailAddress = this.EmailAddress,AccountingLevel = this.AccountingLevel,LastSessionReference = this.LastSessionReference,CultureInfoUI = this.CultureInfoUI,CultureInfo = this.CultureInfo,DecimalSeparator = this.DecimalSeparator,ThousandSeparator = this.ThousandSeparator,DateSeparator = this.DateSeparator,DateFormat = this.DateFormat,LanguageReporting = this.LanguageReporting,LanguageVat = this.LanguageVat,LanguageThird = this.LanguageThird,IsGlobalAdmin = this.IsGlobalAdmin,IsLicenceAdmin = this.IsLicenceAdmin,IsActivated = this.IsActivated,IsGlobalSupport = this.IsGlobalSupport,IsSupport = this.IsSupport,IsMonitoring = this.IsMonitoring,LogisticsLevel = this.LogisticsLevel,StabilityLevel = this.StabilityLevel,PhoneNumber = this.PhoneNumber,LastActivationRequest = this.LastActivationRequest,LastActivationResponse = this.LastActivationResponse,CountFor = this.CountFor,Checksum = this.Checksum,FirstName = this.FirstName,LastName = this.LastName,Prefix = this.Prefix,AuthenticationMethod = this.AuthenticationMethod,IsGlobalAdminReadOnly = this.IsGlobalAdminReadOnly,AdminRights = this.AdminRights,IsTranslator = this.IsTranslator,Deleted = this.Deleted,LoginHashed = this.LoginHashed,ValidFrom = this.ValidFrom,ValidTo = this.ValidTo,SessionTimeOut = this.SessionTimeOut,MiddleName = this.MiddleName,PasswordValidUntil = this.PasswordValidUntil

                       };

    
            return result;
         }

        public override IDictionary<string, string> GetSubCodes()
        {
             // Describes two code lookups for GetSubCode: the Licence code found by matching
             // Licence_Id against the licence's Id, and the Folder code found by matching
             // Folder_Id against the folder's Id. Each lookup is labelled with its relation
             // property name.
             var subs= new List<SubPropertyInfo>();
             SubPropertyInfo newitem;
  
             newitem = new SubPropertyInfo();
             newitem.FieldReturn = Obdalin.CYTELIO.OM.Global.Licence.Names.Code;
             newitem.ObjectPropertyType = typeof(Licence);
             newitem.PropertyReferenceFrom = User.Names.Licence_Id;
             newitem.PropertyReferenceTo = "Id";
             newitem.PropertyName = "Licence";
             subs.Add(newitem);
             newitem = new SubPropertyInfo();
             newitem.FieldReturn = Obdalin.CYTELIO.OM.Global.Folder.Names.Code;
             newitem.ObjectPropertyType = typeof(Folder);
             newitem.PropertyReferenceFrom = User.Names.Folder_Id;
             newitem.PropertyReferenceTo = "Id";
             newitem.PropertyName = "LastAccessedFolder";
             subs.Add(newitem);

            // The base class GetSubCode receives this Id and both descriptors and produces the
            // returned dictionary.
            return GetSubCode<User>(this.Id, subs);
        }

    }
}
