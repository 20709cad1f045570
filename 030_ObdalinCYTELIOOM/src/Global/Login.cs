/*
 * Holds one login record: user and folder keys, client session, login name, encrypted password,
 * action, login and logout times, comment, checksum and client info. Every scalar setter goes
 * through the base SetProperty with the matching string from Names. The User and Folder properties
 * are built from User_Id and Folder_Id through Bind and Set, and are marked DbIgnore. CloneObject
 * copies the scalar values into a new instance, and GetSubCodes asks the base class for the linked
 * folder's Code.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    public class Login : BaseOM, IHasId, IObdalinGlobal,IHasEvent
    {


        private Guid _user_Id;
		public virtual Guid User_Id
        {
            get
            {
                return _user_Id;
            }
            set
			{
				this.SetProperty<Guid>(ref this._user_Id, Names.User_Id, value);
            }
        }
        private Guid _folder_Id;
		public virtual Guid Folder_Id
        {
            get
            {
                // Setting a different key detaches the Folder, so the stored key is then returned.
                if (_folder == null)
                {
                    return _folder_Id;
                }
                else
                {
                    return _folder.Id;
                }
            }
            set
			{
				// The getter prefers _folder.Id, so a cached folder whose Id differs from the new
				// key must be dropped, or the new key would be hidden. Example: a folder with Id A
				// is cached and the key is set to B; _folder becomes null and the getter returns
				// B. Setting A again keeps the cached folder.
				if (_folder != null && _folder.Id != value)
				{
					_folder = null;
				}
				this.SetProperty<Guid>(ref this._folder_Id, Names.Folder_Id, value);
            }
        }
        private Guid _clientSessionGuid;
		public virtual Guid ClientSessionGuid
        {
            get
            {
                return _clientSessionGuid;
            }
            set
			{
				this.SetProperty<Guid>(ref this._clientSessionGuid, Names.ClientSessionGuid, value);
            }
        }
        private string _userLogin;
		public virtual string UserLogin
        {
            get
            {
                return _userLogin;
            }
            set
			{
				this.SetProperty<string>(ref this._userLogin, Names.UserLogin, value);
            }
        }
        private string _encryptedPassword;
		public virtual string EncryptedPassword
        {
            get
            {
                return _encryptedPassword;
            }
            set
			{
				this.SetProperty<string>(ref this._encryptedPassword, Names.EncryptedPassword, value);
            }
        }
        private LoginAction _action;
		public virtual LoginAction Action
        {
            get
            {
                return _action;
            }
            set
			{
				this.SetProperty<LoginAction>(ref this._action, Names.Action, value);
            }
        }
        private DateTime? _loginDateTime;
		public virtual DateTime? LoginDateTime
        {
            get
            {
                return _loginDateTime;
            }
            set
			{
				this.SetProperty<DateTime?>(ref this._loginDateTime, Names.LoginDateTime, value);
            }
        }
        private DateTime? _logoutDateTime;
		public virtual DateTime? LogoutDateTime
        {
            get
            {
                return _logoutDateTime;
            }
            set
			{
				this.SetProperty<DateTime?>(ref this._logoutDateTime, Names.LogoutDateTime, value);
            }
        }
        private string _comment;
		public virtual string Comment
        {
            get
            {
                return _comment;
            }
            set
			{
				this.SetProperty<string>(ref this._comment, Names.Comment, value);
            }
        }
        private string _checkSum;
		public virtual string CheckSum
        {
            get
            {
                return _checkSum;
            }
            set
			{
				this.SetProperty<string>(ref this._checkSum, Names.CheckSum, value);
            }
        }
        private string _clientInfo;
		public virtual string ClientInfo
        {
            get
            {
                return _clientInfo;
            }
            set
			{
				this.SetProperty<string>(ref this._clientInfo, Names.ClientInfo, value);
            }
        }
       

        private User _user;
		[DbIgnore()]
        [MetaInfo(PropertyName = "User", ColumnId = "User_Id", PropertyType = "User")]
        public User User
        {
            get
            {
                // The key passed to Bind is read through User_Id, so Bind always gets the current
                // stored key.
                return Bind<User>(ref _user, User_Id, false, Names.User);
            }
            set
            {
				// The lambda writes the value it receives into User_Id, so the key setter and its
				// SetProperty call run whenever the reference changes.
				Set<User>(ref this._user, value, p => { User_Id = p; }, false, Names.User);
            }
        }
        private Folder _folder;
		/// <summary>
		/// Folder carries ObdaLinSerializeIgnore and User does not, so only the folder reference is
		/// left out of that serializer.
		/// </summary>
		[ObdaLinSerializeIgnore()]
        [DbIgnore()]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            get
            {
                return Bind<Folder>(ref _folder, Folder_Id, false, Names.Folder);
            }
            set
            {
				// The lambda goes through the Folder_Id setter. That setter keeps _folder only
				// when its Id equals the key it is given, and clears _folder otherwise.
				Set<Folder>(ref this._folder, value, p => { Folder_Id = p; }, false, Names.Folder);
            }
        }

        /// <summary>
        /// A new empty list is built on each read, so this type declares no mandatory fields.
        /// Adding items to the returned list has no effect on later reads.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>();
            }
        }

        /// <summary>
        /// Property names of this class.
        /// </summary>
        public class Names
        {
            /// <summary>
            /// Each value is produced by nameof, so it equals its property's name and follows
            /// renames. The property setters and the User and Folder bindings pass these strings to
            /// the base class.
            /// </summary>
            public static string Id { get { return nameof(Id); } }
            public static string User_Id { get { return nameof(User_Id); } }
            public static string Folder_Id { get { return nameof(Folder_Id); } }
            public static string ClientSessionGuid { get { return nameof(ClientSessionGuid); } }
            public static string UserLogin { get { return nameof(UserLogin); } }
            public static string EncryptedPassword { get { return nameof(EncryptedPassword); } }
            public static string Action { get { return nameof(Action); } }
            public static string LoginDateTime { get { return nameof(LoginDateTime); } }
            public static string LogoutDateTime { get { return nameof(LogoutDateTime); } }
            public static string Comment { get { return nameof(Comment); } }
            public static string CheckSum { get { return nameof(CheckSum); } }
            public static string ClientInfo { get { return nameof(ClientInfo); } }
            public static string User { get { return nameof(User); } }
            public static string Folder { get { return nameof(Folder); } }
        }

/// <summary>
/// The object initializer runs each public setter on the new instance in the order listed. The User
/// and Folder references are not copied. Folder_Id is read through its getter, so a cached folder's
/// Id is what gets copied.
/// </summary>
public Login CloneObject()
        {
            return new Login
            {
Id = this.Id , 
User_Id = this.User_Id,
Folder_Id = this.Folder_Id,
ClientSessionGuid = this.ClientSessionGuid,
UserLogin = this.UserLogin,
EncryptedPassword = this.EncryptedPassword,
Action = this.Action,
LoginDateTime = this.LoginDateTime,
LogoutDateTime = this.LogoutDateTime,
Comment = this.Comment,
CheckSum = this.CheckSum,
ClientInfo = this.ClientInfo };
        }
        /// <summary>
        /// One SubPropertyInfo is built. It maps this record's Folder_Id to a Folder's Id and asks
        /// for that folder's Code. GetSubCode then gets this record's Id together with that
        /// single-entry list.
        /// </summary>
        public override IDictionary<string , string> GetSubCodes()
        { 
            List<SubPropertyInfo> subPropertyInfoList = new List<SubPropertyInfo>();
            SubPropertyInfo subPropertyinfo = new SubPropertyInfo();
            subPropertyinfo.FieldReturn = Folder.Names.Code;
            subPropertyinfo.ObjectPropertyType = typeof(Folder);
            subPropertyinfo.PropertyReferenceFrom = Login.Names.Folder_Id;
            // The target column is given as a literal "Id" rather than a Names value.
            subPropertyinfo.PropertyReferenceTo = "Id";
            subPropertyinfo.PropertyName = "Folder";
            subPropertyInfoList.Add(subPropertyinfo);
            return GetSubCode<Login>(this.Id, subPropertyInfoList);
        }
    }
}
