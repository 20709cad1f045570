/*
 * Stores one CodaCard record: a code, a localizable name, a short Type, a CodeTerminal string,
 * start and end positions for Gross, Cost and Type, a TypeInformation string and two GLAccount
 * ids. Values are written through SetProperty with keys from Names. GrossToPayGLAccount and
 * CommissionGLAccount resolve GLAccount objects from GLAccount_Id and GLAccount2_Id through Bind,
 * and write ids back through Set. GetSubCodes describes how to read each referenced account's
 * Code. It then passes that description and this card's Id to GetSubCode.
 */
namespace Obdalin.CYTELIO.OM.Accounting
{
	using System;
	using System.Collections.Generic;
public class CodaCard : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId, ILocalized, ILocReporting, ILocalizable
{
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

	/// <summary>
	/// Id behind GrossToPayGLAccount. GetSubCodes follows it to GLAccount's Id to read that
	/// account's Code.
	/// </summary>
	private Guid _gLAccount_Id;
	public virtual Guid GLAccount_Id
	{
		get { return this._gLAccount_Id; }
		set { this.SetProperty(ref this._gLAccount_Id, Names.GLAccount_Id, value); }
	}

	/// <summary>
	/// Id behind CommissionGLAccount. It is a separate column, so the two references can point at
	/// different accounts or at the same one.
	/// </summary>
	private Guid _gLAccount2_Id;
	public virtual Guid GLAccount2_Id
	{
		get { return this._gLAccount2_Id; }
		set { this.SetProperty(ref this._gLAccount2_Id, Names.GLAccount2_Id, value); }
	}

	/// <summary>
	/// Type is the only field MandatoryField lists. As a non-nullable short, it holds 0 until
	/// assigned.
	/// </summary>
	private short _type;
	public virtual short Type
	{
		get { return this._type; }
		set { this.SetProperty(ref this._type, Names.Type, value); }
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

	private string _codeTerminal;
	public virtual string CodeTerminal
	{
		get { return this._codeTerminal; }
		set { this.SetProperty(ref this._codeTerminal, Names.CodeTerminal, value); }
	}

	/// <summary>
	/// The six int positions, in start and end pairs for Gross, Cost and Type, are stored as given.
	/// This class sets no relation between a start and its end, and each is 0 until assigned.
	/// </summary>
	private int _grossStartPosition;
	public virtual int GrossStartPosition
	{
		get { return this._grossStartPosition; }
		set { this.SetProperty(ref this._grossStartPosition, Names.GrossStartPosition, value); }
	}

	private int _grossEndPosition;
	public virtual int GrossEndPosition
	{
		get { return this._grossEndPosition; }
		set { this.SetProperty(ref this._grossEndPosition, Names.GrossEndPosition, value); }
	}

	private int _costStartPosition;
	public virtual int CostStartPosition
	{
		get { return this._costStartPosition; }
		set { this.SetProperty(ref this._costStartPosition, Names.CostStartPosition, value); }
	}

	private int _costEndPosition;
	public virtual int CostEndPosition
	{
		get { return this._costEndPosition; }
		set { this.SetProperty(ref this._costEndPosition, Names.CostEndPosition, value); }
	}

	private int _typeStartPosition;
	public virtual int TypeStartPosition
	{
		get { return this._typeStartPosition; }
		set { this.SetProperty(ref this._typeStartPosition, Names.TypeStartPosition, value); }
	}

	private int _typeEndPosition;
	public virtual int TypeEndPosition
	{
		get { return this._typeEndPosition; }
		set { this.SetProperty(ref this._typeEndPosition, Names.TypeEndPosition, value); }
	}

	/// <summary>
	/// Stored unchanged. Nothing in this class reads or parses it.
	/// </summary>
	private string _typeInformation;
	public virtual string TypeInformation
	{
		get { return this._typeInformation; }
		set { this.SetProperty(ref this._typeInformation, Names.TypeInformation, value); }
	}

	public virtual string[] LocalizedProperties
	{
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
		// Only Type is required, named through Names.Type. A new list is built on each read, so
		// edits to the returned list are lost.
		get
		{
			return	new List<MandatoryField>(){
			new MandatoryField(Names.Type, typeof(short), "")
			};
		}
	}

	[DbIgnore]
	public string NameLocalized { get { return base.GetLocalizedValue(Names.Name, Name); } }

	private GLAccount _grossToPayGLAccount;
	[MetaInfo(PropertyName = "GrossToPayGLAccount", ColumnId = "GLAccount_Id", PropertyType = "GLAccount")]
	[ObdaLinSerializeCustomDisplay(Name="GrossToPayGLAccount", ReferenceField="GLAccount_Id")]
	[DbIgnore]
	public GLAccount GrossToPayGLAccount
	{
		get
		{
			// Resolves the account from GLAccount_Id and keeps it in _grossToPayGLAccount. The
			// serialization attribute names the same GLAccount_Id as its ReferenceField.
			return this.Bind(ref this._grossToPayGLAccount, GLAccount_Id, false,Names.GrossToPayGLAccount);
		}
		set
		{
			// Set is handed a lambda that writes GLAccount_Id. The flag here is false, whereas
			// BankTransferHeader's reference setters pass true.
			this.Set(ref this._grossToPayGLAccount, value, p => GLAccount_Id = p, false,Names.GrossToPayGLAccount);
		}
	}

	private GLAccount _commissionGLAccount;
	[MetaInfo(PropertyName = "CommissionGLAccount", ColumnId = "GLAccount2_Id", PropertyType = "GLAccount")]
	[ObdaLinSerializeCustomDisplay(Name="CommissionGLAccount", ReferenceField="GLAccount2_Id")]
	[DbIgnore]
	public GLAccount CommissionGLAccount
	{
		get
		{
			// Same pattern keyed by GLAccount2_Id, so the two account references are bound and
			// cached separately.
			return this.Bind(ref this._commissionGLAccount, GLAccount2_Id, false,Names.CommissionGLAccount);
		}
		set
		{
			this.Set(ref this._commissionGLAccount, value, p => GLAccount2_Id = p, false,Names.CommissionGLAccount);
		}
	}

	/// <summary>
	/// Copies both account ids and every scalar column, but not the cached GrossToPayGLAccount and
	/// CommissionGLAccount objects.
	/// </summary>
	public CodaCard CloneObject()
	{
		return new CodaCard()
		{
		Id = this.Id,
		Version = this.Version,
		Modified = this.Modified,
		ModifiedBy = this.ModifiedBy,
		Created = this.Created,
		CreatedBy = this.CreatedBy,
		Folder_Id = this.Folder_Id,
		GLAccount_Id = this.GLAccount_Id,
		GLAccount2_Id = this.GLAccount2_Id,
		Type = this.Type,
		Code = this.Code,
		Name = this.Name,
		CodeTerminal = this.CodeTerminal,
		GrossStartPosition = this.GrossStartPosition,
		GrossEndPosition = this.GrossEndPosition,
		CostStartPosition = this.CostStartPosition,
		CostEndPosition = this.CostEndPosition,
		TypeStartPosition = this.TypeStartPosition,
		TypeEndPosition = this.TypeEndPosition,
		TypeInformation = this.TypeInformation,
		};
	}

	 public override IDictionary<string,string> GetSubCodes()
	 {
		// Builds one SubPropertyInfo per account reference. Each says which GLAccount Code to
		// read, which id column of this card leads to it, and under which property name to report
		// it.
		var subCodes = new List<SubPropertyInfo>();
		SubPropertyInfo _subProperty;
		 // A new instance is created before each entry. Reusing the first object would leave both
		 // list entries as the same object, holding the last-written settings.
		 _subProperty = new SubPropertyInfo();
		_subProperty.FieldReturn = BaseGLAccount.Names.Code;
		_subProperty.ObjectPropertyType = typeof( GLAccount);
		// Traced: this card's GLAccount_Id is matched against GLAccount's "Id", and that account's
		// Code is the value described for GrossToPayGLAccount.
		_subProperty.PropertyReferenceFrom = Names.GLAccount_Id;
		_subProperty.PropertyReferenceTo = "Id";
		// This literal equals Names.GrossToPayGLAccount and the MetaInfo PropertyName, so renaming
		// the property means changing all three.
		_subProperty.PropertyName= "GrossToPayGLAccount";
		subCodes.Add(_subProperty);
		 _subProperty = new SubPropertyInfo();
		_subProperty.FieldReturn = BaseGLAccount.Names.Code;
		_subProperty.ObjectPropertyType = typeof( GLAccount);
		// The second entry differs only in following GLAccount2_Id and reporting under
		// CommissionGLAccount.
		_subProperty.PropertyReferenceFrom = Names.GLAccount2_Id;
		_subProperty.PropertyReferenceTo = "Id";
		_subProperty.PropertyName= "CommissionGLAccount";
		subCodes.Add(_subProperty);
		// Passes this card's Id and both descriptions to GetSubCode<CodaCard> and returns its
		// dictionary unchanged.
		return this.GetSubCode<CodaCard>(Id, subCodes);
	 }

	/// <summary>
	/// new hides the base class's Names. Here each key equals its property name, unlike
	/// CentralAccountType, where Class maps to "Type".
	/// </summary>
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

	public static  string GLAccount_Id
	{ get {return "GLAccount_Id"; }}

	public static  string GLAccount2_Id
	{ get {return "GLAccount2_Id"; }}

	public static  string Type
	{ get {return "Type"; }}

	public static  string Code
	{ get {return "Code"; }}

	public static  string Name
	{ get {return "Name"; }}

	public static  string CodeTerminal
	{ get {return "CodeTerminal"; }}

	public static  string GrossStartPosition
	{ get {return "GrossStartPosition"; }}

	public static  string GrossEndPosition
	{ get {return "GrossEndPosition"; }}

	public static  string CostStartPosition
	{ get {return "CostStartPosition"; }}

	public static  string CostEndPosition
	{ get {return "CostEndPosition"; }}

	public static  string TypeStartPosition
	{ get {return "TypeStartPosition"; }}

	public static  string TypeEndPosition
	{ get {return "TypeEndPosition"; }}

	public static  string TypeInformation
	{ get {return "TypeInformation"; }}

	/// <summary>
	/// Keys for the two account references. They name properties, while the stored columns stay
	/// GLAccount_Id and GLAccount2_Id.
	/// </summary>
	public static  string GrossToPayGLAccount
	{ get {return "GrossToPayGLAccount"; }}

	public static  string CommissionGLAccount
	{ get {return "CommissionGLAccount"; }}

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
