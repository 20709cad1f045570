namespace Obdalin.CYTELIO.OM.Global
{
	using System.Collections.Generic;
	using System;
    
	
	/// <summary>
	/// Component
	/// </summary>
	public class Component : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
	 {
	 
	
		#region Properties
		/// <summary>
		/// Version
		/// </summary>
		private int _version;

		/// <summary>
		/// Version
		/// </summary>
		public virtual int Version
		 {
			get
			{
				return this._version;
			}
			set
			{
				SetProperty(ref _version, Names.Version, value);
			}
		}

		/// <summary>
		/// Modified
		/// </summary>
		private System.Nullable<System.DateTime> _modified;

		/// <summary>
		/// Modified
		/// </summary>
		public virtual System.Nullable<System.DateTime> Modified
		 {
			get
			{
				return this._modified;
			}
			set
			{
				SetProperty(ref _modified, Names.Modified, value);
			}
		}

		/// <summary>
		/// ModifiedBy
		/// </summary>
		private System.Guid _modifiedBy;

		/// <summary>
		/// ModifiedBy
		/// </summary>
		public virtual System.Guid ModifiedBy
		 {
			get
			{
				return this._modifiedBy;
			}
			set
			{
				SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
			}
		}

		/// <summary>
		/// Created
		/// </summary>
		private System.Nullable<System.DateTime> _created;

		/// <summary>
		/// Created
		/// </summary>
		public virtual System.Nullable<System.DateTime> Created
		 {
			get
			{
				return this._created;
			}
			set
			{
				SetProperty(ref _created, Names.Created, value);
			}
		}

		/// <summary>
		/// CreatedBy
		/// </summary>
		private System.Guid _createdBy;

		/// <summary>
		/// CreatedBy
		/// </summary>
		public virtual System.Guid CreatedBy
		 {
			get
			{
				return this._createdBy;
			}
			set
			{
				SetProperty(ref _createdBy, Names.CreatedBy, value);
			}
		}

		/// <summary>
		/// Code
		/// </summary>
		private string _code;

		/// <summary>
		/// Code
		/// </summary>
		public virtual string Code
		 {
			get
			{
				return this._code;
			}
			set
			{
				SetProperty(ref _code, Names.Code, value);
			}
		}

		/// <summary>
		/// Name
		/// </summary>
		private string _name;

		/// <summary>
		/// Name
		/// </summary>
		public virtual string Name
		 {
			get
			{
				return this._name;
			}
			set
			{
				SetProperty(ref _name, Names.Name, value);
			}
		}

		/// <summary>
		/// EntityType
		/// </summary>
		private string _entityType;

		/// <summary>
		/// EntityType
		/// </summary>
		public virtual string EntityType
		 {
			get
			{
				return this._entityType;
			}
			set
			{
				SetProperty(ref _entityType, Names.EntityType, value);
			}
		}

		
	
        /// <summary>
        /// Users
        /// </summary>
        private IList<User> _users;

        /// <summary>
        /// Users
        /// </summary>
		[DbIgnore()]
		[MetaInfo(IsList = true, PropertyType = "User", LinkColumn = "User_Id", MainColumn = "Component_Id", MiddleType = "Obdalin.CYTELIO.OM.Global.User_Component", MainId = "Id" )]
        public virtual IList<User> Users
        {
            get 
			{
                // Users are reached through the User_Component link table, matching Component_Id
                // against this Id.
                return this.BindList<User>(ref this._users, typeof(User_Component), User_Component.Names.User_Id, User_Component.Names.Component_Id, Id, false, null, null);
			}
            set
			{
                this.SetList<IList<User>>(ref this._users, value);
			}
        }

		#endregion Properties


		#region CloneObject

		/// <summary>
		/// Return a new clone instance of this object (fast !)
		/// </summary>
		/// <returns>The new cloned instance</returns>
		public Component CloneObject()
		{
			// Version, audit fields and Code are copied as they are, so the clone carries the same
			// Id and version; the Users list is not copied.
			var clone = new Component();

			// Clone own properties
			clone.Id = this.Id;
			clone.Version = this.Version;
			clone.Modified = this.Modified;
			clone.ModifiedBy = this.ModifiedBy;
			clone.Created = this.Created;
			clone.CreatedBy = this.CreatedBy;
			clone.Code = this.Code;
			clone.Name = this.Name;
			clone.EntityType = this.EntityType;			

			// Return the result !
			return clone;
		}

		#endregion CloneObject

		#region Properties for Map

		#region Property Names Overrides

        /// <summary>
        /// Constants for mapping reverse with database
        /// </summary>
        public class Names
	    {
        
        	/// <summary>
			/// Id
			/// </summary>
			public static string Id { get { return "Id"; } }

        	/// <summary>
			/// Version
			/// </summary>
			public static string Version { get { return "Version"; } }

        	/// <summary>
			/// Modified
			/// </summary>
			public static string Modified { get { return "Modified"; } }

        	/// <summary>
			/// ModifiedBy
			/// </summary>
			public static string ModifiedBy { get { return "ModifiedBy"; } }

        	/// <summary>
			/// Created
			/// </summary>
			public static string Created { get { return "Created"; } }

        	/// <summary>
			/// CreatedBy
			/// </summary>
			public static string CreatedBy { get { return "CreatedBy"; } }

        	/// <summary>
			/// Code
			/// </summary>
			public static string Code { get { return "Code"; } }

        	/// <summary>
			/// Name
			/// </summary>
			public static string Name { get { return "Name"; } }

        	/// <summary>
			/// EntityType
			/// </summary>
			public static string EntityType { get { return "EntityType"; } }

        	/// <summary>
			/// Users
			/// </summary>
			public static string Users { get { return "Users"; } }

        }

        #endregion Property Names Overrides

		#region Property Mapping to Database
		#endregion Property Mapping to Database

		#endregion Properties for Map

		#region For Sub Properties

        /// <summary>
        /// For sub properties in infos window
        /// </summary>
        /// <returns></returns>
        public override IDictionary<string, string> GetSubCodes()
        {
            // No reference properties are listed for Component, so no sub codes are offered.
            return null;
        }

		#endregion For Sub Properties

	}
}
