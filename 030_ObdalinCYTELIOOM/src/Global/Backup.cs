namespace Obdalin.CYTELIO.OM.Global
{
	using System.Collections.Generic;
	using System;
    
	
	/// <summary>
	/// Backup
	/// </summary>
	public class Backup : BaseOM, IHasId, IObdalinGlobal
	 {
	 
	
		#region Properties
		/// <summary>
		/// Licence_Id
		/// </summary>
		private System.Guid _licence_Id;

		/// <summary>
		/// Licence_Id
		/// </summary>
		public virtual System.Guid Licence_Id
		 {
			get
			{
				return this._licence_Id;
			}
			set
			{
				SetProperty(ref _licence_Id, Names.Licence_Id, value);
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
		/// Type
		/// </summary>
		private BackupType _type;

		/// <summary>
		/// Type
		/// </summary>
		public virtual BackupType Type
		 {
			get
			{
				return this._type;
			}
			set
			{
				SetProperty(ref _type, Names.Type, value);
			}
		}

		/// <summary>
		/// Path
		/// </summary>
		private string _path;

		/// <summary>
		/// Path
		/// </summary>
		public virtual string Path
		 {
			get
			{
				return this._path;
			}
			set
			{
				SetProperty(ref _path, Names.Path, value);
			}
		}

		/// <summary>
		/// Comment
		/// </summary>
		private string _comment;

		/// <summary>
		/// Comment
		/// </summary>
		public virtual string Comment
		 {
			get
			{
				return this._comment;
			}
			set
			{
				SetProperty(ref _comment, Names.Comment, value);
			}
		}

		/// <summary>
		/// Mandatory Fields
		/// </summary>
		[ObdaLinSerializeIgnore()]
		public override System.Collections.Generic.List<MandatoryField> MandatoryField 
		{
			get
			{
				// The list is rebuilt on every read, so callers may change the returned list
				// without touching the entity. The third argument names the related record for a
				// Guid key and is empty for a plain field.
				return new System.Collections.Generic.List<MandatoryField>()
				{
				
						new MandatoryField("Licence_Id", typeof(System.Guid), "Licence"),
				
					new MandatoryField("Type", typeof(BackupType), ""),
				
					new MandatoryField("Path", typeof(string), ""),
				
				};
			}
		}
		
		 /// <summary>
        /// Licence
        /// </summary>
        private Licence _licence;

        /// <summary>
        /// Licence
        /// </summary>
		[DbIgnore()]
		[MetaInfo(ColumnId = "Licence_Id", PropertyType = "Licence", PropertyName="Licence" )]
        public Licence Licence
        {
            get 
			{
                // Bind resolves the Licence from Licence_Id into the _licence cache; the id stays
                // the stored value, and this property is not written to the database.
                return Bind(ref _licence, this.Licence_Id);
			}
            set 
			{
                // Set stores the object and copies its key into Licence_Id through the callback,
                // so the id column stays in step with the assigned Licence.
                Set(ref _licence, value, p => this.Licence_Id = p);
			}
        }


	
        /// <summary>
        /// Folders
        /// </summary>
        private IList<Folder> _folders;

        /// <summary>
        /// Folders
        /// </summary>
		[DbIgnore()]
		[ObdaLinSerializeIgnore()]
		[MetaInfo(IsList = true, PropertyType = "Folder", LinkColumn = "Folder_Id", MainColumn = "Backup_Id", MiddleType = "Obdalin.CYTELIO.OM.Global.Folder_Backup", MainId = "Id" )]
        public virtual IList<Folder> Folders
        {
            get 
			{
                // Folders are reached through the Folder_Backup link table: rows whose Backup_Id
                // equals this Id give the Folder_Id values to load.
                return this.BindList<Folder>(ref this._folders, typeof(Folder_Backup), Folder_Backup.Names.Folder_Id, Folder_Backup.Names.Backup_Id, Id, false, null, null);
			}
            set
			{
                this.SetList<IList<Folder>>(ref this._folders, value);
			}
        }

		#endregion Properties


		#region CloneObject

		/// <summary>
		/// Return a new clone instance of this object (fast !)
		/// </summary>
		/// <returns>The new cloned instance</returns>
		public Backup CloneObject()
		{
			// Only scalar columns are copied, Id included, so the clone has the same identity;
			// cached Licence and Folders are not carried over and load again on first access.
			var clone = new Backup();

			// Clone own properties
			clone.Id = this.Id;
			clone.Licence_Id = this.Licence_Id;
			clone.Created = this.Created;
			clone.Type = this.Type;
			clone.Path = this.Path;
			clone.Comment = this.Comment;			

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
			/// Licence_Id
			/// </summary>
			public static string Licence_Id { get { return "Licence_Id"; } }

        	/// <summary>
			/// Created
			/// </summary>
			public static string Created { get { return "Created"; } }

        	/// <summary>
			/// Type
			/// </summary>
			public static string Type { get { return "Type"; } }

        	/// <summary>
			/// Path
			/// </summary>
			public static string Path { get { return "Path"; } }

        	/// <summary>
			/// Comment
			/// </summary>
			public static string Comment { get { return "Comment"; } }

        	/// <summary>
			/// Licence
			/// </summary>
			public static string Licence { get { return "Licence"; } }

        	/// <summary>
			/// Folders
			/// </summary>
			public static string Folders { get { return "Folders"; } }

        }

        #endregion Property Names Overrides

		#region Property Mapping to Database

		/// <summary>
        /// Mappings
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            // Folders is the only mapped collection; Cascade.AllDeleteOrphan means link rows
            // dropped from the list are deleted with the owner's save.
            return new System.Collections.Generic.List<MapItem>()
                {
                    
					    new MapItem("Folders", typeof(Folder), Folder.Names.Id, typeof(Folder_Backup), Folder_Backup.Names.Folder_Id, Folder_Backup.Names.Backup_Id, Cascade.AllDeleteOrphan, true, true ),
				}; 
        }

		#endregion Property Mapping to Database

		#endregion Properties for Map

		#region For Sub Properties

        /// <summary>
        /// For sub properties in infos window
        /// </summary>
        /// <returns></returns>
        public override IDictionary<string, string> GetSubCodes()
        {
            var listSubProperties = new System.Collections.Generic.List<SubPropertyInfo>();

            //Add mapping for each object

			listSubProperties.Add(new SubPropertyInfo() { FieldReturn = Obdalin.CYTELIO.OM.Global.Licence.Names.Code, ObjectPropertyType = typeof(Licence), PropertyReferenceFrom = Names.Licence_Id, PropertyReferenceTo = "Id", PropertyName = "Licence" });


            // Only the Licence reference is listed, so the infos window shows the licence Code
            // looked up through Licence_Id.
            return GetSubCode<Backup>(this.Id, listSubProperties);
        }

		#endregion For Sub Properties

	}
}
