using System;
using System.Collections.Generic;
using Obdalin;

namespace Obdalin.CYTELIO.OM.Accounting
{
	/// <summary>
	/// Class Representing a DisallowedExpenseRate in ObdaLin.
	/// </summary>
	public class DisallowedExpenseRate : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region .NET Privates
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _folder_Id;
		private System.Guid _disallowedExpense_Id;
		/// <summary>
		/// ValidFrom is a non-nullable DateTime and listed as mandatory, while ValidTo may stay
		/// null, which leaves the period open at its end.
		/// </summary>
		private System.DateTime _validFrom;
		private System.Nullable<System.DateTime> _validTo;
		/// <summary>
		/// Rate is nullable, so a rate row can exist before a value is set; callers must handle
		/// null rather than treat it as zero.
		/// </summary>
		private System.Nullable<decimal> _rate;
		#endregion
	
		#region .NET Properties
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: Version<para/>
		/// Description: Version
		/// </summary>
        public virtual int Version
		{
			get { return _version; }
			set { SetProperty<int>(ref _version, Names.Version, value); }
		}
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: Modified<para/>
		/// Description: Modification timestamp
		/// </summary>
        public virtual System.Nullable<System.DateTime> Modified
		{
			get { return _modified; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _modified, Names.Modified, value); }
		}
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: ModifiedBy<para/>
		/// Description: User id of who modified this object
		/// </summary>
        public virtual System.Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set { SetProperty<System.Guid>(ref _modifiedBy, Names.ModifiedBy, value); }
		}
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: Created<para/>
		/// Description: Creation timestamp
		/// </summary>
        public virtual System.Nullable<System.DateTime> Created
		{
			get { return _created; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _created, Names.Created, value); }
		}
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: CreatedBy<para/>
		/// Description: User id of who created this object
		/// </summary>
        public virtual System.Guid CreatedBy
		{
			get { return _createdBy; }
			set { SetProperty<System.Guid>(ref _createdBy, Names.CreatedBy, value); }
		}
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: Folder_Id<para/>
		/// Description: DOSSIER
		/// </summary>
        public virtual System.Guid Folder_Id 
        {
            // While a Folder object is attached its Id wins over the stored Folder_Id, so the two
            // can differ until the folder is detached.
            get
            {
                if (_folder == null)
                    return _folder_Id; 
                else
                    return _folder.Id;
            }
            // The setter is internal so outside code sets the folder only through the Folder
            // property, which keeps both in step.
            internal set {SetProperty<System.Guid>(ref _folder_Id, Names.Folder_Id, value); }
        }
        private Folder _folder;
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: DisallowedExpense_Id<para/>
		/// Description: REJETS
		/// </summary>
        public virtual System.Guid DisallowedExpense_Id
		{
			get { return _disallowedExpense_Id; }
			set { SetProperty<System.Guid>(ref _disallowedExpense_Id, Names.DisallowedExpense_Id, value); }
		}
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: ValidFrom<para/>
		/// Description: DATE
		/// </summary>
		public virtual System.DateTime ValidFrom
		{
			get { return _validFrom; }
			set { SetProperty<System.DateTime>(ref _validFrom, Names.ValidFrom, value); }
		}
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: ValidTo<para/>
		/// Description: DATE
		/// </summary>
		public virtual System.Nullable<System.DateTime> ValidTo
		{
			get { return _validTo; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _validTo, Names.ValidTo, value); }
		}
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: Rate<para/>
		/// Description: TAUX
		/// </summary>
        public virtual System.Nullable<decimal> Rate
		{
			get { return _rate; }
			set { SetProperty<System.Nullable<decimal>>(ref _rate, Names.Rate, value); }
		}
		#endregion 

		#region CLS Extensions

        /// <summary>
        /// List all fields that should not be nullable, and their type.
        /// Mainly used in the Obdalin.Data project by the SqlServerDataProvider.
        /// To build the appropriate insert queries.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            // A new list is built on every read, so callers may alter the result without touching
            // other instances.
            get
            {
                // The third argument names the related entity of a foreign key; ValidFrom has none
                // because it is a plain value.
                return new List<MandatoryField>()
                {
						new MandatoryField("DisallowedExpense_Id",typeof(System.Guid),"DisallowedExpense"),
						new MandatoryField("ValidFrom",typeof(System.DateTime))
				};
            }
        }

		#endregion

		#region CLS ManyToOne Relations Maps

		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: Folder_Id<para/>
		/// Description: Le dossier<para/>
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id",PropertyType = "Folder")]
        public Folder Folder
		{
            // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
            get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id); return _folder ?? Bind(ref _folder, _folder_Id); }
            internal set { Set(ref _folder, value, (p) => { Folder_Id = p; }); }
		}
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: DisallowedExpense_Id<para/>
		/// Description: La dépense rejetée<para/>
		/// </summary>
		[DbIgnore]
        [MetaInfo(PropertyName = "DisallowedExpense", ColumnId = "DisallowedExpense_Id",PropertyType = "DisallowedExpense")]
        public DisallowedExpense DisallowedExpense
		{
			// Bind keeps the loaded DisallowedExpense in _disallowedExpense and uses
			// DisallowedExpense_Id as its key.
			get { return Bind(ref _disallowedExpense, DisallowedExpense_Id); }
            // Assigning the object also copies its Id into DisallowedExpense_Id through the
            // callback, so the key and the object agree.
            set { Set(ref _disallowedExpense, value, (p) => { DisallowedExpense_Id = p; }); }
		}
		private DisallowedExpense _disallowedExpense;
		#endregion

		#region Special Methods

		/// <summary>
		/// Clone this object, return a new instance with the same data
		/// </summary>
		public DisallowedExpenseRate CloneObject()
		{
			// Related objects are not copied; the clone holds only the key values, and Folder_Id
			// is read through its getter, so an attached folder's Id is what gets copied.
			return new DisallowedExpenseRate 
			{
			
				 Id=this.Id,
				 Version=this.Version,
				 Modified=this.Modified,
				 ModifiedBy=this.ModifiedBy,
				 Created=this.Created,
				 CreatedBy=this.CreatedBy,
				 Folder_Id=this.Folder_Id,
				 DisallowedExpense_Id=this.DisallowedExpense_Id,
				 ValidFrom=this.ValidFrom,
				 ValidTo=this.ValidTo,
				 Rate=this.Rate
				
			};
		}

		/// <summary>
		/// Builds one mapping per foreign key, each naming the key column on this row and the Code
		/// field to read from the related type, then resolves them for this Id.
		/// </summary>
		public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            System.Collections.Generic.List<SubPropertyInfo> myMappings = new System.Collections.Generic.List<SubPropertyInfo>();
            
    				{
					SubPropertyInfo info = new SubPropertyInfo();
					info.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;
					info.ObjectPropertyType = typeof(Folder);
					info.PropertyReferenceFrom = Names.Folder_Id;
					info.PropertyReferenceTo = "Id";
					info.PropertyName = "Folder";
					myMappings.Add(info);
				}						
				{
					SubPropertyInfo info = new SubPropertyInfo();
					info.FieldReturn = Obdalin.CYTELIO.OM.Accounting.DisallowedExpense.Names.Code;
					info.ObjectPropertyType = typeof(DisallowedExpense);
					info.PropertyReferenceFrom = Names.DisallowedExpense_Id;
					info.PropertyReferenceTo = "Id";
					info.PropertyName = "DisallowedExpense";
					myMappings.Add(info);
				}						
			    
			// The result is keyed by the PropertyName values set above, so those names must stay
			// unique within the list.
			return this.GetSubCode<DisallowedExpenseRate>(this.Id,myMappings);
        }

		/// <summary>
		/// Constructor
		/// </summary>
		public DisallowedExpenseRate()
		{
		}
		#endregion

		#region Names Subclass
		/// <summary>
		/// Names class, to use with our dyn. query building system
		/// </summary>
		public class Names
		{
			/// <summary>
			/// Returns: Id, Field name: [Id]
			/// </summary>
			public static string Id { get { return "Id"; } }
			/// <summary>
			/// Returns: Version, Field name: [Version]
			/// </summary>
			public static string Version { get { return "Version"; } }
			/// <summary>
			/// Returns: Modified, Field name: [Modified]
			/// </summary>
			public static string Modified { get { return "Modified"; } }
			/// <summary>
			/// Returns: ModifiedBy, Field name: [ModifiedBy]
			/// </summary>
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			/// <summary>
			/// Returns: Created, Field name: [Created]
			/// </summary>
			public static string Created { get { return "Created"; } }
			/// <summary>
			/// Returns: CreatedBy, Field name: [CreatedBy]
			/// </summary>
			public static string CreatedBy { get { return "CreatedBy"; } }
			/// <summary>
			/// Returns: Folder_Id, Field name: [Folder_Id]
			/// </summary>
			public static string Folder_Id { get { return "Folder_Id"; } }
			/// <summary>
			/// Returns: DisallowedExpense_Id, Field name: [DisallowedExpense_Id]
			/// </summary>
			public static string DisallowedExpense_Id { get { return "DisallowedExpense_Id"; } }
			/// <summary>
			/// Returns: ValidFrom, Field name: [ValidFrom]
			/// </summary>
			public static string ValidFrom { get { return "ValidFrom"; } }
			/// <summary>
			/// Returns: ValidTo, Field name: [ValidTo]
			/// </summary>
			public static string ValidTo { get { return "ValidTo"; } }
			/// <summary>
			/// Returns: Rate, Field name: [Rate]
			/// </summary>
			public static string Rate { get { return "Rate"; } }
			/// <summary>
			/// Gets the Local folder info
			/// </summary>
			public static string Folder { get { return "Folder"; } }
			/// <summary>
			/// Gets the Disallowed expense info
			/// </summary>
			public static string DisallowedExpense { get { return "DisallowedExpense"; } }
		}
		#endregion
	}
}
