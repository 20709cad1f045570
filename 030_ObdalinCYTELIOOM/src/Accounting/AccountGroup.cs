/*
 * Represents an accounting group record that carries version and audit fields, a folder, a tax
 * rate and Guid references to a third account group, an item account group, a GL account and a VAT
 * record. Each scalar setter passes its Names key to SetProperty. Each navigation property is
 * resolved lazily from its matching _Id value through Bind. Assigning a navigation property goes
 * through Set with a callback that writes the matching _Id property. MandatoryField and
 * GetSubCodes describe those same references by their Names strings, so the Names class ties the
 * whole type together.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM.Accounting
{
    public class AccountGroup : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {

        #region Variables

		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _thirdAccountGroup_Id;
		private Guid _itemAccountGroup_Id;
		private Guid _gLAccount_Id;
		private Guid _vat_Id;
		private decimal? _taxRate;

		#endregion


		#region Property

		public virtual int Version { get { return this._version; } set { SetProperty(ref _version, Names.Version, value); } }
		public virtual DateTime? Modified { get { return this._modified; } set { SetProperty(ref _modified, Names.Modified, value); } }
		public virtual Guid ModifiedBy { get { return this._modifiedBy; } set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); } }
		public virtual DateTime? Created { get { return this._created; } set { SetProperty(ref _created, Names.Created, value); } }
		public virtual Guid CreatedBy { get { return this._createdBy; } set { SetProperty(ref _createdBy, Names.CreatedBy, value); } }
		/// <summary>
		/// The getter prefers the Id of an already loaded or assigned Folder over the stored
		/// _folder_Id. Once _folder is set, the two can differ, and the object's Id wins. The
		/// setter is internal, so outside the assembly the folder can only be set through this
		/// property's owner code.
		/// </summary>
		public virtual Guid Folder_Id { get { if (_folder == null) { return _folder_Id; } else { return _folder.Id; } } internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); } }
		public virtual Guid ThirdAccountGroup_Id { get { return this._thirdAccountGroup_Id; } set { SetProperty(ref _thirdAccountGroup_Id, Names.ThirdAccountGroup_Id, value); } }
		public virtual Guid ItemAccountGroup_Id { get { return this._itemAccountGroup_Id; } set { SetProperty(ref _itemAccountGroup_Id, Names.ItemAccountGroup_Id, value); } }
		public virtual Guid GLAccount_Id { get { return this._gLAccount_Id; } set { SetProperty(ref _gLAccount_Id, Names.GLAccount_Id, value); } }
		public virtual Guid Vat_Id { get { return this._vat_Id; } set { SetProperty(ref _vat_Id, Names.Vat_Id, value); } }
		public virtual decimal? TaxRate { get { return this._taxRate; } set { SetProperty(ref _taxRate, Names.TaxRate, value); } }

        
		#endregion

        /// <summary>
        /// A new list is built on every read. It marks the four reference ids as required, each as
        /// a Guid with its navigation name. Folder_Id and TaxRate are not required.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get => new List<MandatoryField> { new MandatoryField(Names.ThirdAccountGroup_Id, typeof(Guid), Names.ThirdAccountGroup), 
											new MandatoryField(Names.ItemAccountGroup_Id, typeof(Guid), Names.ItemAccountGroup), 
											new MandatoryField(Names.GLAccount_Id, typeof(Guid), Names.GLAccount), 
											new MandatoryField(Names.Vat_Id, typeof(Guid), Names.Vat)}; }

		#region OneToMany 

	/// <summary>
	/// Cached navigation objects stay null until first read or assignment. After that, the getters
	/// return the cached object.
	/// </summary>
	private Folder _folder;
	private ThirdAccountGroup _thirdAccountGroup;
	private ItemAccountGroup _itemAccountGroup;
	private GLAccount _gLAccount;
	private Vat _vat;

	/// <summary>
	/// Folder first tries a local lookup keyed by the raw _folder_Id field, not the Folder_Id
	/// property. It falls back to Bind only when that lookup gives null. A found folder is cached
	/// in _folder, so later reads skip both lookups.
	/// </summary>
	[ObdaLinSerializeIgnore]
	[DbIgnore]
	[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
	public Folder Folder { get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id); return _folder ?? Bind(ref _folder, _folder_Id); } internal set { Set(ref _folder, value, p => this.Folder_Id = p); } }
	/// <summary>
	/// Unlike Folder, the remaining navigation properties bind straight from their public _Id
	/// property and have public setters. The MetaInfo ColumnId names the id property that backs
	/// each one.
	/// </summary>
	[DbIgnore]
	[MetaInfo(PropertyName = "ThirdAccountGroup", ColumnId = "ThirdAccountGroup_Id", PropertyType = "ThirdAccountGroup")]
	public ThirdAccountGroup ThirdAccountGroup { get { return Bind(ref _thirdAccountGroup, ThirdAccountGroup_Id); } set { Set(ref _thirdAccountGroup, value, p => this.ThirdAccountGroup_Id = p); } }
	[DbIgnore]
	[MetaInfo(PropertyName = "ItemAccountGroup", ColumnId = "ItemAccountGroup_Id", PropertyType = "ItemAccountGroup")]
	public ItemAccountGroup ItemAccountGroup { get { return Bind(ref _itemAccountGroup, ItemAccountGroup_Id); } set { Set(ref _itemAccountGroup, value, p => this.ItemAccountGroup_Id = p); } }
	[DbIgnore]
	[MetaInfo(PropertyName = "GLAccount", ColumnId = "GLAccount_Id", PropertyType = "GLAccount")]
	public GLAccount GLAccount { get { return Bind(ref _gLAccount, GLAccount_Id); } set { Set(ref _gLAccount, value, p => this.GLAccount_Id = p); } }
	[DbIgnore]
	[MetaInfo(PropertyName = "Vat", ColumnId = "Vat_Id", PropertyType = "Vat")]
	public Vat Vat { get { return Bind(ref _vat, Vat_Id); } set { Set(ref _vat, value, p => this.Vat_Id = p); } }

		#endregion 

		/// <summary>
		/// Copies Id, the audit fields, the reference ids and TaxRate, but not the cached
		/// navigation objects, so the clone resolves its references again on first access.
		/// Folder_Id is read through its getter, so a loaded folder's Id is what gets copied.
		/// </summary>
		public AccountGroup CloneObject() => new AccountGroup() { Id = Id, Version = Version, Modified=Modified, ModifiedBy=ModifiedBy, Created = Created , CreatedBy = CreatedBy, Folder_Id = Folder_Id, ThirdAccountGroup_Id=ThirdAccountGroup_Id, ItemAccountGroup_Id=ItemAccountGroup_Id, GLAccount_Id=GLAccount_Id, Vat_Id=Vat_Id, TaxRate=TaxRate};
		#region SubProperty 
		/// <summary>
		/// Builds one SubPropertyInfo per reference, five in all including Folder. Each tells
		/// GetSubCode to return the referenced type's Code field by matching this object's _Id
		/// property against the target's Id column. For example, the Vat entry joins Vat_Id to
		/// Vat.Id and yields Vat.Code under the name "Vat".
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> subPropInfos = new List<SubPropertyInfo>();
			{
				// Each brace block scopes its own subPropInfo, so the same variable name can be
				// reused for every entry.
				SubPropertyInfo subPropInfo = new SubPropertyInfo();
				subPropInfo.FieldReturn = Folder.Names.Code;
				subPropInfo.ObjectPropertyType = typeof(Folder);
				subPropInfo.PropertyReferenceFrom = Names.Folder_Id;
				subPropInfo.PropertyReferenceTo = "Id";
				subPropInfo.PropertyName = Names.Folder;
				subPropInfos.Add(subPropInfo);
			}
			{
				SubPropertyInfo subPropInfo = new SubPropertyInfo();
				subPropInfo.FieldReturn = ThirdAccountGroup.Names.Code;
				subPropInfo.ObjectPropertyType = typeof(ThirdAccountGroup);
				subPropInfo.PropertyReferenceFrom = Names.ThirdAccountGroup_Id;
				subPropInfo.PropertyReferenceTo = "Id";
				subPropInfo.PropertyName = Names.ThirdAccountGroup;
				subPropInfos.Add(subPropInfo);
			}
			{
				SubPropertyInfo subPropInfo = new SubPropertyInfo();
				subPropInfo.FieldReturn = ItemAccountGroup.Names.Code;
				subPropInfo.ObjectPropertyType = typeof(ItemAccountGroup);
				subPropInfo.PropertyReferenceFrom = Names.ItemAccountGroup_Id;
				subPropInfo.PropertyReferenceTo = "Id";
				subPropInfo.PropertyName = Names.ItemAccountGroup;
				subPropInfos.Add(subPropInfo);
			}
			{
				SubPropertyInfo subPropInfo = new SubPropertyInfo();
				// The Code field name comes from BaseGLAccount.Names, while the looked-up type is
				// GLAccount.
				subPropInfo.FieldReturn = BaseGLAccount.Names.Code;
				subPropInfo.ObjectPropertyType = typeof(GLAccount);
				subPropInfo.PropertyReferenceFrom = Names.GLAccount_Id;
				subPropInfo.PropertyReferenceTo = "Id";
				subPropInfo.PropertyName = Names.GLAccount;
				subPropInfos.Add(subPropInfo);
			}
			{
				SubPropertyInfo subPropInfo = new SubPropertyInfo();
				subPropInfo.FieldReturn = Vat.Names.Code;
				subPropInfo.ObjectPropertyType = typeof(Vat);
				subPropInfo.PropertyReferenceFrom = Names.Vat_Id;
				subPropInfo.PropertyReferenceTo = "Id";
				subPropInfo.PropertyName = Names.Vat;
				subPropInfos.Add(subPropInfo);
			}

            // The resulting dictionary is whatever GetSubCode<AccountGroup> produces for this Id
            // and the five entries above.
            return this.GetSubCode<AccountGroup>(Id, subPropInfos);
        }
		#endregion

		#region Names
		/// <summary>
		/// Hides the base Names class with new. Each string equals its property name, so renaming a
		/// property means updating the matching string used by SetProperty, MandatoryField and
		/// GetSubCodes.
		/// </summary>
		public new class Names
	{
		public static string Id { get { return "Id"; } }
		public static string Version { get { return "Version"; } }
		public static string Modified { get { return "Modified"; } }
		public static string ModifiedBy { get { return "ModifiedBy"; } }
		public static string Created { get { return "Created"; } }
		public static string CreatedBy { get { return "CreatedBy"; } }
		public static string Folder_Id { get { return "Folder_Id"; } }
		public static string ThirdAccountGroup_Id { get { return "ThirdAccountGroup_Id"; } }
		public static string ItemAccountGroup_Id { get { return "ItemAccountGroup_Id"; } }
		public static string GLAccount_Id { get { return "GLAccount_Id"; } }
		public static string Vat_Id { get { return "Vat_Id"; } }
		public static string TaxRate { get { return "TaxRate"; } }

		/// <summary>
		/// Navigation property names are used as display or target names in MandatoryField and as
		/// PropertyName in GetSubCodes.
		/// </summary>
		public static string Folder { get { return "Folder"; } }
		public static string ThirdAccountGroup { get { return "ThirdAccountGroup"; } }
		public static string ItemAccountGroup { get { return "ItemAccountGroup"; } }
		public static string GLAccount { get { return "GLAccount"; } }
		public static string Vat { get { return "Vat"; } }

	}
		#endregion
}
}
