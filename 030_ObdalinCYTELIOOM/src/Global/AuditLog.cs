/*
 * Holds one audit entry: the object it concerns (type, id and version), the acting user's id,
 * login, OS login and IP, a timestamp, an integer log type and a free-text data string. Every
 * property setter hands its backing field by reference, together with its key from the nested
 * Names class, to the base class's SetProperty, so the Names strings are the keys the base class
 * sees. Unlike LicenceToken, the class does not implement IAuditLog and has no created or modified
 * stamps of its own.
 */
namespace Obdalin.CYTELIO.OM.Global
{
	public class AuditLog:BaseOM, IHasId, IVersionOM, IObdalinGlobal
	{
		#region Fields
	  private int _version;
	  private System.Guid _folder_Id;
	  private string _objectType;
	  private System.Guid _objectId;
	  private int _objectVersion;
	  private System.Guid _user;
	  private string _userLogin;
	  private string _oSLogin;
	  private string _userIp;
	  private System.DateTime _timeStamp;
	  private int _logType;
	  private string _data;
		#endregion
		
		#region Properties
		public virtual int Version
		{ 
			get {return _version; }
			// Setting goes through SetProperty with Names.Version rather than writing _version
			// directly, so the base class receives the property's key with the value; the other
			// setters follow the same pattern.
			set {  SetProperty<int>(ref _version, Names.Version, value); }
		}
		public virtual System.Guid Folder_Id
		{ 
			get {return _folder_Id; }
			set {  SetProperty<System.Guid>(ref _folder_Id, Names.Folder_Id, value); }
		}
		public virtual string ObjectType
		{ 
			get {return _objectType; }
			set {  SetProperty<string>(ref _objectType, Names.ObjectType, value); }
		}
		public virtual System.Guid ObjectId
		{ 
			get {return _objectId; }
			set {  SetProperty<System.Guid>(ref _objectId, Names.ObjectId, value); }
		}
		public virtual int ObjectVersion
		{ 
			get {return _objectVersion; }
			set {  SetProperty<int>(ref _objectVersion, Names.ObjectVersion, value); }
		}
		public virtual System.Guid User
		{ 
			get {return _user; }
			set {  SetProperty<System.Guid>(ref _user, Names.User, value); }
		}
		public virtual string UserLogin
		{ 
			get {return _userLogin; }
			set {  SetProperty<string>(ref _userLogin, Names.UserLogin, value); }
		}
		public virtual string OSLogin
		{ 
			get {return _oSLogin; }
			set {  SetProperty<string>(ref _oSLogin, Names.OSLogin, value); }
		}
		public virtual string UserIp
		{ 
			get {return _userIp; }
			set {  SetProperty<string>(ref _userIp, Names.UserIp, value); }
		}
		public virtual System.DateTime TimeStamp
		{ 
			get {return _timeStamp; }
			set {  SetProperty<System.DateTime>(ref _timeStamp, Names.TimeStamp, value); }
		}
		public virtual int LogType
		{ 
			get {return _logType; }
			set {  SetProperty<int>(ref _logType, Names.LogType, value); }
		}
		public virtual string Data
		{ 
			get {return _data; }
			set {  SetProperty<string>(ref _data, Names.Data, value); }
		}
		#region " Mandatory "
		/// <summary>
		/// The getter builds a new list on every read, so a caller that changes the returned list
		/// does not affect later reads. The attribute keeps the list out of ObdaLin serialisation.
		/// Four of the thirteen properties are listed: ObjectType, ObjectId, TimeStamp and LogType.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override System.Collections.Generic.List<MandatoryField> MandatoryField
		{
			get
			{
				return new System.Collections.Generic.List<MandatoryField>()
		{ 
            new MandatoryField(Names.ObjectType,typeof(string)),
            new MandatoryField(Names.ObjectId,typeof(System.Guid),Names.ObjectId),
            new MandatoryField(Names.TimeStamp,typeof(System.DateTime)),
            new MandatoryField(Names.LogType,typeof(int))
        };
			}
		}
		#endregion
		#endregion
		
		#region " Methodes "
		/// <summary>
		/// Copies Id and all twelve values into a new instance. Strings are reference types, so the
		/// clone shares the same string instances.
		/// </summary>
		public AuditLog CloneObject()
		{
		     return new AuditLog(){Id =this.Id,Version =this.Version,Folder_Id =this.Folder_Id,ObjectType =this.ObjectType,ObjectId =this.ObjectId,ObjectVersion =this.ObjectVersion,User =this.User,UserLogin =this.UserLogin,OSLogin =this.OSLogin,UserIp =this.UserIp,TimeStamp =this.TimeStamp,LogType =this.LogType,Data =this.Data, };
		}
		/// <summary>
		/// Returns null rather than an empty dictionary, so callers must check for null before
		/// enumerating.
		/// </summary>
		public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
		{return null;
		}
		#endregion

		#region " Names "
		/// <summary>
		/// Each property returns a literal equal to its member name. Changing a literal changes the
		/// key used by SetProperty and MandatoryField.
		/// </summary>
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string ObjectType { get { return "ObjectType"; } }
			public static string ObjectId { get { return "ObjectId"; } }
			public static string ObjectVersion { get { return "ObjectVersion"; } }
			public static string User { get { return "User"; } }
			public static string UserLogin { get { return "UserLogin"; } }
			public static string OSLogin { get { return "OSLogin"; } }
			public static string UserIp { get { return "UserIp"; } }
			public static string TimeStamp { get { return "TimeStamp"; } }
			public static string LogType { get { return "LogType"; } }
			public static string Data { get { return "Data"; } }
		}
		#endregion
	}
}
