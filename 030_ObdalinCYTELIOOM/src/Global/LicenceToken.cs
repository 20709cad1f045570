/*
 * Records one computer's registration against a licence for a user: the licence and user keys, the
 * computer's name, description and code, registration and last-check times, a synchronisation
 * flag, a checksum and a private-hosting flag, plus created and modified stamps. Scalar setters
 * pass each backing field and its Names key to the base class's SetProperty. The Licence and User
 * properties are object views over the Licence_Id and User_Id keys: reading goes through Bind and
 * writing goes through Set, which is given a callback that assigns the key column. GetSubCodes
 * describes how Licence_Id links to a licence's Code and lets the base class's GetSubCode resolve
 * it.
 */
namespace Obdalin.CYTELIO.OM.Global
{
   public class LicenceToken:BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
   {
	   #region Fields
	   private int _version;
	   /// <summary>
	   /// Modified, Created, Registered and LastCheck are nullable, so "not set" is null. The Guid
	   /// fields have no such state; an unset one holds the default Guid.
	   /// </summary>
	   private System.Nullable<System.DateTime> _modified;
	   private System.Guid _modifiedBy;
	   private System.Nullable<System.DateTime> _created;
	   private System.Guid _createdBy;
	   private System.Guid _licence_Id;
	   private System.Guid _user_Id;
	   private string _computerName;
	   private string _computerDescription;
	   private string _computerCode;
	   private System.Nullable<System.DateTime> _registered;
	   private bool _synchronisationRequired;
	   private System.Nullable<System.DateTime> _lastCheck;
	   private string _checksum;
	   private bool _isPrivateHosting;
	  /// <summary>
	  /// Caches for the related objects. They are passed by reference to Bind and Set and have no
	  /// Names-keyed setter of their own.
	  /// </summary>
	  private Licence _licence;
      private User _user;
	  #endregion
	 
	  #region Properties
		public virtual int Version
		{ 
			get {return _version; }
			set {  SetProperty<int>(ref _version, Names.Version, value); }
		}
		public virtual System.Nullable<System.DateTime> Modified
		{ 
			get {return _modified; }
			set {  SetProperty<System.Nullable<System.DateTime>>(ref _modified, Names.Modified, value); }
		}
		public virtual System.Guid ModifiedBy
		{ 
			get {return _modifiedBy; }
			set {  SetProperty<System.Guid>(ref _modifiedBy, Names.ModifiedBy, value); }
		}
		public virtual System.Nullable<System.DateTime> Created
		{ 
			get {return _created; }
			set {  SetProperty<System.Nullable<System.DateTime>>(ref _created, Names.Created, value); }
		}
		public virtual System.Guid CreatedBy
		{ 
			get {return _createdBy; }
			set {  SetProperty<System.Guid>(ref _createdBy, Names.CreatedBy, value); }
		}
		public virtual System.Guid Licence_Id
		{ 
			get {return _licence_Id; }
			set {  SetProperty<System.Guid>(ref _licence_Id, Names.Licence_Id, value); }
		}
		public virtual System.Guid User_Id
		{ 
			get {return _user_Id; }
			set {  SetProperty<System.Guid>(ref _user_Id, Names.User_Id, value); }
		}
		public virtual string ComputerName
		{ 
			get {return _computerName; }
			set {  SetProperty<string>(ref _computerName, Names.ComputerName, value); }
		}
		public virtual string ComputerDescription
		{ 
			get {return _computerDescription; }
			set {  SetProperty<string>(ref _computerDescription, Names.ComputerDescription, value); }
		}
		public virtual string ComputerCode
		{ 
			get {return _computerCode; }
			set {  SetProperty<string>(ref _computerCode, Names.ComputerCode, value); }
		}
		public virtual System.Nullable<System.DateTime> Registered
		{ 
			get {return _registered; }
			set {  SetProperty<System.Nullable<System.DateTime>>(ref _registered, Names.Registered, value); }
		}
		public virtual bool SynchronisationRequired
		{ 
			get {return _synchronisationRequired; }
			set {  SetProperty<bool>(ref _synchronisationRequired, Names.SynchronisationRequired, value); }
		}
		public virtual System.Nullable<System.DateTime> LastCheck
		{ 
			get {return _lastCheck; }
			set {  SetProperty<System.Nullable<System.DateTime>>(ref _lastCheck, Names.LastCheck, value); }
		}
		public virtual string Checksum
		{ 
			get {return _checksum; }
			set {  SetProperty<string>(ref _checksum, Names.Checksum, value); }
		}
		public virtual bool IsPrivateHosting
		{ 
			get {return _isPrivateHosting; }
			set {  SetProperty<bool>(ref _isPrivateHosting, Names.IsPrivateHosting, value); }
		}
		#region " Mandatory "
		/// <summary>
		/// Rebuilt on every read and excluded from ObdaLin serialisation. Only Licence_Id is
		/// required, and its entry carries "Licence", the same name the Licence property uses in
		/// its MetaInfo.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override System.Collections.Generic.List<MandatoryField> MandatoryField
		{
			get
			{
				return new System.Collections.Generic.List<MandatoryField>()
		{ 
            new MandatoryField(Names.Licence_Id,typeof(System.Guid),"Licence")
        };
			}
		}
		#endregion

        #region " Related "
		/// <summary>
		/// DbIgnore marks this object property as not a database column. The MetaInfo ties the
		/// property to the Licence_Id column and the Licence type; the User property below is built
		/// the same way.
		/// </summary>
		[DbIgnore()]
        [MetaInfo(PropertyName = "Licence",ColumnId="Licence_Id",PropertyType="Licence")]
        public Licence Licence
        {
            // Bind receives the cache field, the current Licence_Id and false. The key is read on
            // each access, so the caller passes the value Licence_Id holds at that moment.
            get { return Bind<Licence>( ref _licence,Licence_Id,false); }
            // The lambda writes a value into Licence_Id. It is how Set keeps the foreign key in
            // line with the assigned object, since this setter never names Licence_Id directly.
            set { Set<Licence>(ref _licence, value,x=>Licence_Id=x); }
        }
		[DbIgnore()]
        [MetaInfo(PropertyName = "User",ColumnId="User_Id",PropertyType="User")]
        public User User
        {
            get { return Bind<User>( ref _user,User_Id,false); }
            set { Set<User>(ref _user, value,x=>User_Id=x); }
        }
		#endregion
		#endregion
		#region " Methodes "
        /// <summary>
        /// Copies Id and every scalar value, including both keys, but not the _licence or _user
        /// caches. The clone's Licence and User properties start with empty caches and go through
        /// Bind with the copied keys.
        /// </summary>
        public LicenceToken CloneObject()
        {
			return new LicenceToken(){Id = this.Id,Version = this.Version,Modified = this.Modified,ModifiedBy = this.ModifiedBy,Created = this.Created,CreatedBy = this.CreatedBy,Licence_Id = this.Licence_Id,User_Id = this.User_Id,ComputerName = this.ComputerName,ComputerDescription = this.ComputerDescription,ComputerCode = this.ComputerCode,Registered = this.Registered,SynchronisationRequired = this.SynchronisationRequired,LastCheck = this.LastCheck,Checksum = this.Checksum,IsPrivateHosting = this.IsPrivateHosting,};
        }
		public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
		{ var lst = new System.Collections.Generic.List<SubPropertyInfo>();

		 // Describes one lookup: follow Licence_Id to a Licence's Id and return that licence's
		 // Code field. The result is published under the property name "Licence". User_Id has no
		 // such entry.
		 var sub_Licence = new SubPropertyInfo()
  	      {FieldReturn = Obdalin.CYTELIO.OM.Global.Licence.Names.Code,ObjectPropertyType = typeof(Licence), PropertyReferenceFrom =Names.Licence_Id , PropertyReferenceTo="Id",PropertyName="Licence"};
  	      lst.Add(sub_Licence);
			// The base helper receives this token's Id and the lookup list and builds the returned
			// dictionary. It is not shown here, so what it returns for an unknown key is not
			// stated.
			return this.GetSubCode< LicenceToken >(this.Id, lst);
		}
       #endregion

		#region " Names "
		/// <summary>
		/// Besides the column names, the class also holds the Licence and User object-property
		/// names. These match the PropertyName strings in the MetaInfo attributes above.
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
			public static string User_Id { get { return "User_Id"; } }
			public static string ComputerName { get { return "ComputerName"; } }
			public static string ComputerDescription { get { return "ComputerDescription"; } }
			public static string ComputerCode { get { return "ComputerCode"; } }
			public static string Registered { get { return "Registered"; } }
			public static string SynchronisationRequired { get { return "SynchronisationRequired"; } }
			public static string LastCheck { get { return "LastCheck"; } }
			public static string Checksum { get { return "Checksum"; } }
			public static string IsPrivateHosting { get { return "IsPrivateHosting"; } }
			public static string Licence { get { return "Licence"; } }
			public static string User { get { return "User"; } }
		}
		#endregion
    }
}
