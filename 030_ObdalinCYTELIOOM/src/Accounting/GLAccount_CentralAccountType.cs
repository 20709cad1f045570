using System;
using System.Collections.Generic;
using Obdalin;

namespace Obdalin.CYTELIO.OM.Accounting
{
	/// <summary>
	/// Class Representing a GLAccount_CentralAccountType in ObdaLin.
	/// </summary>
	public class GLAccount_CentralAccountType : BaseOM, IHasId, IVersionOM
	{
		#region .NET Privates
		/// <summary>
		/// Version is tracked, but there are no audit columns; IsCustomized is a plain flag stored
		/// with each link row.
		/// </summary>
		private int _version;
		private System.Guid _gLAccount_Id;
		private System.Guid _centralAccountType_Id;
		/// <summary>
		/// IsCustomized defaults to false on a new instance and is not in the mandatory list.
		/// </summary>
		private bool _isCustomized;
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
		/// Field name: CentralAccountType_Id<para/>
		/// Description: Type de Compte Central
		/// </summary>
        public virtual System.Guid CentralAccountType_Id
		{
			get { return _centralAccountType_Id; }
			set { SetProperty<System.Guid>(ref _centralAccountType_Id, Names.CentralAccountType_Id, value); }
		}
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: IsCustomized<para/>
		/// Description: Est personnalisé
		/// </summary>
        public virtual bool IsCustomized
		{
			get { return _isCustomized; }
			set { SetProperty<bool>(ref _isCustomized, Names.IsCustomized, value); }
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
                // Both keys must be set before insert; the third argument names the related entity
                // each key points to.
                return new List<MandatoryField>()
                {
					    new MandatoryField("GLAccount_Id",typeof(System.Guid),"GLAccount"),
					    new MandatoryField("CentralAccountType_Id",typeof(System.Guid),"CentralAccountType")
                };
            }
        }

		#endregion

		#region CLS ManyToOne Relations Maps

		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: GLAccount_Id<para/>
		/// Description: Le compte général<para/>
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "GLAccount", ColumnId = "GLAccount_Id",PropertyType = "GLAccount")]
        public GLAccount GLAccount
		{
			// The related account is loaded lazily from GLAccount_Id and cached in _gLAccount.
			get { return Bind(ref _gLAccount, GLAccount_Id); }
            set { Set(ref _gLAccount, value, (p) => { GLAccount_Id = p; }); }
		}
		private GLAccount _gLAccount;
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: CentralAccountType_Id<para/>
		/// Description: Le type de compte central<para/>
		/// </summary>
		[DbIgnore]
        [MetaInfo(PropertyName = "CentralAccountType", ColumnId = "CentralAccountType_Id",PropertyType = "CentralAccountType")]
        public CentralAccountType CentralAccountType
		{
			get { return Bind(ref _centralAccountType, CentralAccountType_Id); }
            // Assigning the type object also writes its Id to CentralAccountType_Id, keeping the
            // pair in step.
            set { Set(ref _centralAccountType, value, (p) => { CentralAccountType_Id = p; }); }
		}
		private CentralAccountType _centralAccountType;
		#endregion

		#region Special Methods

		/// <summary>
		/// Clone this object, return a new instance with the same data
		/// </summary>
		public GLAccount_CentralAccountType CloneObject()
		{
			// The clone keeps the same Id and Version, so saving it targets the same row as the
			// source.
			return new GLAccount_CentralAccountType 
			{
			
				 Id=this.Id,
				 Version=this.Version,
				 GLAccount_Id=this.GLAccount_Id,
				 CentralAccountType_Id=this.CentralAccountType_Id,
				 IsCustomized=this.IsCustomized
				
			};
		}

		/// <summary>
		/// Resolves the account code and the central account type code for this row, each through
		/// its own key.
		/// </summary>
		public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            System.Collections.Generic.List<SubPropertyInfo> myMappings = new System.Collections.Generic.List<SubPropertyInfo>();
            
    				{
					SubPropertyInfo info = new SubPropertyInfo();
					info.FieldReturn = Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Code;
					info.ObjectPropertyType = typeof(GLAccount);
					info.PropertyReferenceFrom = Names.GLAccount_Id;
					info.PropertyReferenceTo = "Id";
					info.PropertyName = "GLAccount";
					myMappings.Add(info);
				}						
				{
					SubPropertyInfo info = new SubPropertyInfo();
					info.FieldReturn = Obdalin.CYTELIO.OM.Accounting.CentralAccountType.Names.Code;
					info.ObjectPropertyType = typeof(CentralAccountType);
					info.PropertyReferenceFrom = Names.CentralAccountType_Id;
					info.PropertyReferenceTo = "Id";
					info.PropertyName = "CentralAccountType";
					myMappings.Add(info);
				}						
			    
			// GetSubCode looks up this row by Id and returns codes keyed by the PropertyName
			// values.
			return this.GetSubCode<GLAccount_CentralAccountType>(this.Id,myMappings);
        }

		/// <summary>
		/// Constructor
		/// </summary>
		public GLAccount_CentralAccountType()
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
			/// Returns: GLAccount_Id, Field name: [GLAccount_Id]
			/// </summary>
			public static string GLAccount_Id { get { return "GLAccount_Id"; } }
			/// <summary>
			/// Returns: CentralAccountType_Id, Field name: [CentralAccountType_Id]
			/// </summary>
			public static string CentralAccountType_Id { get { return "CentralAccountType_Id"; } }
			/// <summary>
			/// Gets the General account info
			/// </summary>
			public static string GLAccount { get { return "GLAccount"; } }
			/// <summary>
			/// Gets the Central account type info
			/// </summary>
			public static string CentralAccountType { get { return "CentralAccountType"; } }
			/// <summary>
			/// Returns: IsCustomized, Field name: [IsCustomized]
			/// </summary>
			public static string IsCustomized { get { return "IsCustomized"; } }
		}
		#endregion
	}
}
