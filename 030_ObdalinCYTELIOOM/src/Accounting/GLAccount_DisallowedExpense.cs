using System;
using System.Collections.Generic;
using Obdalin;

namespace Obdalin.CYTELIO.OM.Accounting
{
	/// <summary>
	/// Class Representing a GLAccount_DisallowedExpense in ObdaLin.
	/// </summary>
	public class GLAccount_DisallowedExpense : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region .NET Privates
		/// <summary>
		/// This row carries the same validity period and rate columns as DisallowedExpenseRate, but
		/// scoped to one account.
		/// </summary>
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _folder_Id;
		private System.Guid _gLAccount_Id;
		private System.Guid _disallowedExpense_Id;
		/// <summary>
		/// ValidFrom is required and ValidTo is optional, so a null ValidTo leaves the period open
		/// at its end.
		/// </summary>
		private System.DateTime _validFrom;
		private System.Nullable<System.DateTime> _validTo;
		/// <summary>
		/// A null Rate means no rate is stored on this row, which is different from a rate of zero.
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
            // With a Folder object attached its Id is returned instead of the stored field, so
            // both reads can differ.
            get
            {
                if (_folder == null)
                    return _folder_Id; 
                else
                    return _folder.Id;
            }
            // Internal so that only this assembly can change the folder key directly.
            internal set {SetProperty<System.Guid>(ref _folder_Id, Names.Folder_Id, value); }
        }
        private Folder _folder;
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: GLAccount_Id<para/>
		/// Description: COMPTE GENERAL
		/// </summary>
        public virtual System.Guid GLAccount_Id
		{
			get { return _gLAccount_Id; }
			set { SetProperty<System.Guid>(ref _gLAccount_Id, Names.GLAccount_Id, value); }
		}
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
            get
            {
                // Three fields must be set before insert: both foreign keys and the start of the
                // validity period.
                return new List<MandatoryField>()
                {
						new MandatoryField("GLAccount_Id",typeof(System.Guid),"GLAccount"),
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
		/// Field name: GLAccount_Id<para/>
		/// Description: Le compte général<para/>
		/// </summary>
		[DbIgnore]
        [MetaInfo(PropertyName = "GLAccount", ColumnId = "GLAccount_Id",PropertyType = "GLAccount")]
        public GLAccount GLAccount
		{
			// Loaded lazily by GLAccount_Id; the row is listed under GLAccountDisallowedExpenses
			// on the account.
			get { return Bind(ref _gLAccount, GLAccount_Id); }
            set { Set(ref _gLAccount, value, (p) => { GLAccount_Id = p; }); }
		}
		private GLAccount _gLAccount;
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: DisallowedExpense_Id<para/>
		/// Description: La dépense rejetée<para/>
		/// </summary>
		[DbIgnore]
        [MetaInfo(PropertyName = "DisallowedExpense", ColumnId = "DisallowedExpense_Id",PropertyType = "DisallowedExpense")]
        public DisallowedExpense DisallowedExpense
		{
			get { return Bind(ref _disallowedExpense, DisallowedExpense_Id); }
            // Setting the expense copies its Id into DisallowedExpense_Id through the callback.
            set { Set(ref _disallowedExpense, value, (p) => { DisallowedExpense_Id = p; }); }
		}
		private DisallowedExpense _disallowedExpense;
		#endregion

		#region Special Methods

		/// <summary>
		/// Clone this object, return a new instance with the same data
		/// </summary>
		public GLAccount_DisallowedExpense CloneObject()
		{
			// Only columns are copied; Folder_Id is read through its getter, so an attached
			// folder's Id ends up in the clone.
			return new GLAccount_DisallowedExpense 
			{
			
				 Id=this.Id,
				 Version=this.Version,
				 Modified=this.Modified,
				 ModifiedBy=this.ModifiedBy,
				 Created=this.Created,
				 CreatedBy=this.CreatedBy,
				 Folder_Id=this.Folder_Id,
				 GLAccount_Id=this.GLAccount_Id,
				 DisallowedExpense_Id=this.DisallowedExpense_Id,
				 ValidFrom=this.ValidFrom,
				 ValidTo=this.ValidTo,
				 Rate=this.Rate
				
			};
		}

		/// <summary>
		/// Three mappings resolve the folder, account and disallowed expense codes; each
		/// PropertyName becomes a key in the result.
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
					// The account code field is taken from BaseGLAccount.Names, the class that
					// defines the Code column.
					info.FieldReturn = Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Code;
					info.ObjectPropertyType = typeof(GLAccount);
					info.PropertyReferenceFrom = Names.GLAccount_Id;
					info.PropertyReferenceTo = "Id";
					info.PropertyName = "GLAccount";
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
			    
			// The generic argument must be this type so the lookup reads this row by Id.
			return this.GetSubCode<GLAccount_DisallowedExpense>(this.Id,myMappings);
        }

		/// <summary>
		/// Constructor
		/// </summary>
		public GLAccount_DisallowedExpense()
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
			/// Returns: GLAccount_Id, Field name: [GLAccount_Id]
			/// </summary>
			public static string GLAccount_Id { get { return "GLAccount_Id"; } }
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
			/// Gets the General account info
			/// </summary>
			public static string GLAccount { get { return "GLAccount"; } }
			/// <summary>
			/// Gets the Disallowed expense info
			/// </summary>
			public static string DisallowedExpense { get { return "DisallowedExpense"; } }
		}
		#endregion
	}
}
