/*
 * Stores one central account type: a code, a localizable name, a Class held in the column Type, an
 * optional SubType, a DirectBooking setting and three DifPayment settings. Values are written
 * through SetProperty with keys from Names. NameLocalized reads the name through
 * GetLocalizedValue, with LocalizedProperties and LocalizedColumns naming the localized field.
 * Linked GLAccount rows are many-to-many through GLAccount_CentralAccountType. That link is
 * declared in GetMappings and read by BindList in GLAccounts.
 */
namespace Obdalin.CYTELIO.OM.Accounting
{
	using System;
	using System.Collections.Generic;
public class CentralAccountType : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId, ILocalized, ILocReporting, ILocalizable
{
	/// <summary>
	/// Declares the GLAccounts link. GLAccount rows keyed by BaseGLAccount.Names.Id are joined
	/// through GLAccount_CentralAccountType on its GLAccount_Id and CentralAccountType_Id columns,
	/// with Cascade.DeleteIfNotExist as the cascade rule. A new list is built on every call.
	/// </summary>
	internal override IList<MapItem> GetMappings()
	{
		return new List<MapItem>()
		{
				new MapItem("GLAccounts", typeof(GLAccount), BaseGLAccount.Names.Id, typeof(GLAccount_CentralAccountType), GLAccount_CentralAccountType.Names.GLAccount_Id, GLAccount_CentralAccountType.Names.CentralAccountType_Id, Cascade.DeleteIfNotExist, true, true)
		};
	}

	private int _version;
	public virtual int Version
	{
		get { return this._version; }
		set { this.SetProperty(ref this._version, Names.Version, value); }
	}

	private DateTime? _modified;
	public virtual DateTime? Modified
	{
		get { return this._modified; }
		set { this.SetProperty(ref this._modified, Names.Modified, value); }
	}

	private Guid _modifiedBy;
	public virtual Guid ModifiedBy
	{
		get { return this._modifiedBy; }
		set { this.SetProperty(ref this._modifiedBy, Names.ModifiedBy, value); }
	}

	private DateTime? _created;
	public virtual DateTime? Created
	{
		get { return this._created; }
		set { this.SetProperty(ref this._created, Names.Created, value); }
	}

	private Guid _createdBy;
	public virtual Guid CreatedBy
	{
		get { return this._createdBy; }
		set { this.SetProperty(ref this._createdBy, Names.CreatedBy, value); }
	}

	private Guid _folder_Id;
	public virtual Guid Folder_Id
	{
		get { return this._folder_Id; }
		internal set { this.SetProperty(ref this._folder_Id, Names.Folder_Id, value); }
	}

	private string _code;
	public virtual string Code
	{
		get { return this._code; }
		set { this.SetProperty(ref this._code, Names.Code, value); }
	}

	private string _name;
	public virtual string Name
	{
		get { return this._name; }
		set { this.SetProperty(ref this._name, Names.Name, value); }
	}

	private CAClass _class;
	/// <summary>
	/// The property is named Class, but RealNameInDB maps it to the column Type. Names.Class also
	/// returns "Type", so SetProperty is keyed by the column name, not the property name.
	/// </summary>
	[RealNameInDB(Name="Type")]
	public virtual CAClass Class
	{
		get { return this._class; }
		set { this.SetProperty(ref this._class, Names.Class, value); }
	}

	/// <summary>
	/// Nullable, so an unset subtype stays null rather than 0.
	/// </summary>
	private int? _subType;
	public virtual int? SubType
	{
		get { return this._subType; }
		set { this.SetProperty(ref this._subType, Names.SubType, value); }
	}

	private CADirectBooking _directBooking;
	public virtual CADirectBooking DirectBooking
	{
		get { return this._directBooking; }
		set { this.SetProperty(ref this._directBooking, Names.DirectBooking, value); }
	}

	/// <summary>
	/// A plain int, so it holds 0 until assigned. The class puts no range on it.
	/// </summary>
	private int _difPaymentOrder;
	public virtual int DifPaymentOrder
	{
		get { return this._difPaymentOrder; }
		set { this.SetProperty(ref this._difPaymentOrder, Names.DifPaymentOrder, value); }
	}

	private bool _splitDifPaymentOnThird;
	public virtual bool SplitDifPaymentOnThird
	{
		get { return this._splitDifPaymentOnThird; }
		set { this.SetProperty(ref this._splitDifPaymentOnThird, Names.SplitDifPaymentOnThird, value); }
	}

	private bool _isDifPaymentPositive;
	public virtual bool IsDifPaymentPositive
	{
		get { return this._isDifPaymentPositive; }
		set { this.SetProperty(ref this._isDifPaymentPositive, Names.IsDifPaymentPositive, value); }
	}

	public virtual string[] LocalizedProperties
	{
		// A new array is built on each read. Name is the only localized property, and
		// LocalizedColumns gives the matching LocData.Names.Name column.
		get
		{
			return new string[] { Names.Name };
		}
	}

	public virtual string[] LocalizedColumns
	{
		get
		{
			return new string[] { LocData.Names.Name };
		}
	}

	[ObdaLinSerializeIgnore]
	public override List<MandatoryField> MandatoryField
	{
		// A new list is returned on every read, so changes made to the returned list are not kept.
		// Code, Name, Class and DirectBooking are listed by property name, here the literal
		// "Class" rather than the "Type" key from Names.Class.
		get
		{
			return	new List<MandatoryField>(){
			new MandatoryField("Code", typeof(string), ""), 
			new MandatoryField("Name", typeof(string), ""), 
			new MandatoryField("Class", typeof(CAClass), ""), 
			new MandatoryField("DirectBooking", typeof(CADirectBooking), "")
			};
		}
	}

	/// <summary>
	/// Read-only. Passes the Names.Name key and the stored Name to GetLocalizedValue, and
	/// [DbIgnore] keeps it out of the columns.
	/// </summary>
	[DbIgnore]
	public string NameLocalized { get { return base.GetLocalizedValue(Names.Name, Name); } }

	private IList<GLAccount> _gLAccounts;
	[MetaInfo(IsList = true, PropertyType = "GLAccount", MiddleType = "Obdalin.CYTELIO.OM.Accounting.GLAccount_CentralAccountType", LinkColumn="GLAccount_Id", MainColumn="CentralAccountType_Id", MainId="Id")]
	[DbIgnore]
	public virtual IList<GLAccount> GLAccounts
	{
		get
		{
			// Reads accounts through the link rows whose CentralAccountType_Id equals this Id, the
			// same link GetMappings declares. The setter replaces the list through SetList.
			return this.BindList(ref this._gLAccounts, typeof(GLAccount_CentralAccountType), GLAccount_CentralAccountType.Names.GLAccount_Id, GLAccount_CentralAccountType.Names.CentralAccountType_Id, Id, false, null, null, Names.GLAccounts);
		}
		set
		{
			this.SetList(ref this._gLAccounts, value,false,Names.GLAccounts);
		}
	}

	/// <summary>
	/// Copies every scalar column, including Class and the DifPayment settings, but not the
	/// GLAccounts list.
	/// </summary>
	public CentralAccountType CloneObject()
	{
		return new CentralAccountType()
		{
		Id = this.Id,
		Version = this.Version,
		Modified = this.Modified,
		ModifiedBy = this.ModifiedBy,
		Created = this.Created,
		CreatedBy = this.CreatedBy,
		Folder_Id = this.Folder_Id,
		Code = this.Code,
		Name = this.Name,
		Class = this.Class,
		SubType = this.SubType,
		DirectBooking = this.DirectBooking,
		DifPaymentOrder = this.DifPaymentOrder,
		SplitDifPaymentOnThird = this.SplitDifPaymentOnThird,
		IsDifPaymentPositive = this.IsDifPaymentPositive,
		};
	}

	 /// <summary>
	 /// Returns null, because this type defines no sub-code lookups.
	 /// </summary>
	 public override IDictionary<string,string> GetSubCodes()
	 {
		return null;
	 }

	public new class Names
	{
	public static  string Id
	{ get {return "Id"; }}

	public static  string Version
	{ get {return "Version"; }}

	public static  string Modified
	{ get {return "Modified"; }}

	public static  string ModifiedBy
	{ get {return "ModifiedBy"; }}

	public static  string Created
	{ get {return "Created"; }}

	public static  string CreatedBy
	{ get {return "CreatedBy"; }}

	public static  string Folder_Id
	{ get {return "Folder_Id"; }}

	public static  string Code
	{ get {return "Code"; }}

	public static  string Name
	{ get {return "Name"; }}

	/// <summary>
	/// Returns "Type", the column behind the Class property, not the property's own name.
	/// </summary>
	public static  string Class
	{ get {return "Type"; }}

	public static  string SubType
	{ get {return "SubType"; }}

	public static  string DirectBooking
	{ get {return "DirectBooking"; }}

	public static  string DifPaymentOrder
	{ get {return "DifPaymentOrder"; }}

	public static  string SplitDifPaymentOnThird
	{ get {return "SplitDifPaymentOnThird"; }}

	public static  string IsDifPaymentPositive
	{ get {return "IsDifPaymentPositive"; }}

	public static  string GLAccounts
	{ get {return "GLAccounts"; }}

	public static  string Localized
	{ get {return "Localized"; }}

	/// <summary>
	/// Key for the read-only NameLocalized property, which has no column of its own.
	/// </summary>
	public static  string NameLocalized
	{ get {return "NameLocalized"; }}
	}
}
}
