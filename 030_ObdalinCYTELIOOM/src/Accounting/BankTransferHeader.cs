/*
 * Stores one bank transfer header as a persisted object, with audit stamps, a folder, book year
 * and book period ids, a nullable status, an execution date and a description. Each value is
 * written through SetProperty, using a key from the nested Names class. BookYear, Folder and
 * BookPeriod are resolved from their id columns through Bind. Their setters hand Set a lambda that
 * writes the matching id property. The detail lines come from BindList, matched on
 * BankTransferDetail's BankTransferHeader_Id against this Id.
 */
namespace Obdalin.CYTELIO.OM.Accounting
{
	using System;
	using System.Collections.Generic;
public class BankTransferHeader : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
{
	private int _version;
	/// <summary>
	/// Every setter here goes through SetProperty with its Names key instead of writing the field
	/// directly, so assignments made by CloneObject take the same path as ordinary ones.
	/// </summary>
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
		// The setter is internal, so code outside this assembly cannot assign Folder_Id directly.
		// The public Folder setter below can still reach it because its lambda runs inside this
		// class.
		internal set { this.SetProperty(ref this._folder_Id, Names.Folder_Id, value); }
	}

	private Guid _bookYear_Id;
	public virtual Guid BookYear_Id
	{
		get { return this._bookYear_Id; }
		set { this.SetProperty(ref this._bookYear_Id, Names.BookYear_Id, value); }
	}

	private Guid _bookPeriod_Id;
	public virtual Guid BookPeriod_Id
	{
		get { return this._bookPeriod_Id; }
		set { this.SetProperty(ref this._bookPeriod_Id, Names.BookPeriod_Id, value); }
	}

	private short? _status;
	public virtual short? Status
	{
		get { return this._status; }
		set { this.SetProperty(ref this._status, Names.Status, value); }
	}

	private DateTime? _executionDate;
	public virtual DateTime? ExecutionDate
	{
		get { return this._executionDate; }
		set { this.SetProperty(ref this._executionDate, Names.ExecutionDate, value); }
	}

	private string _description;
	public virtual string Description
	{
		get { return this._description; }
		set { this.SetProperty(ref this._description, Names.Description, value); }
	}

	private BookYear _bookYear;
	[MetaInfo(PropertyName = "BookYear", ColumnId = "BookYear_Id", PropertyType = "BookYear")]
	[DbIgnore]
	public BookYear BookYear
	{
		get
		{
			// Resolves the book year from the current BookYear_Id and keeps the result in
			// _bookYear. [DbIgnore] leaves the object itself out of the columns, and MetaInfo
			// names BookYear_Id as its column.
			return this.Bind(ref this._bookYear, BookYear_Id, false,Names.BookYear);
		}
		set
		{
			// Set is handed a lambda that writes BookYear_Id, so the id column is updated through
			// its own setter. Here Set is passed true, while Bind above is passed false.
			this.Set(ref this._bookYear, value, p => BookYear_Id = p, true,Names.BookYear);
		}
	}

	private Folder _folder;
	[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
	[DbIgnore]
	public Folder Folder
	{
		get
		{
			return this.Bind(ref this._folder, Folder_Id, false,Names.Folder);
		}
		set
		{
			// Same pattern as BookYear, but the lambda writes Folder_Id, whose setter is internal,
			// making this the public route to changing the folder.
			this.Set(ref this._folder, value, p => Folder_Id = p, true,Names.Folder);
		}
	}

	private BookPeriod _bookPeriod;
	[MetaInfo(PropertyName = "BookPeriod", ColumnId = "BookPeriod_Id", PropertyType = "BookPeriod")]
	[DbIgnore]
	public BookPeriod BookPeriod
	{
		get
		{
			return this.Bind(ref this._bookPeriod, BookPeriod_Id, false,Names.BookPeriod);
		}
		set
		{
			this.Set(ref this._bookPeriod, value, p => BookPeriod_Id = p, true,Names.BookPeriod);
		}
	}

	private IList<BankTransferDetail> _bankTransferDetails;
	[MetaInfo(PropertyName = "BankTransferDetails", IsList = true, PropertyType = "BankTransferDetail", ReferenceColumn = "BankTransferHeader_Id", ColumnId = "Id")]
	[DbIgnore]
	public virtual IList<BankTransferDetail> BankTransferDetails
	{
		get
		{
			// Matches BankTransferDetail's BankTransferHeader_Id column against this header's Id,
			// as the MetaInfo ReferenceColumn also states. The setter replaces the list through
			// SetList.
			return this.BindList(ref this._bankTransferDetails, BankTransferDetail.Names.BankTransferHeader_Id, Id, false, null, Names.BankTransferDetails);
		}
		set
		{
			this.SetList(ref this._bankTransferDetails, value,false,Names.BankTransferDetails);
		}
	}

	/// <summary>
	/// Copies the scalar columns only. BookYear, Folder, BookPeriod and BankTransferDetails are not
	/// copied, so on the clone their getters start from the copied ids.
	/// </summary>
	public BankTransferHeader CloneObject()
	{
		return new BankTransferHeader()
		{
		Id = this.Id,
		Version = this.Version,
		Modified = this.Modified,
		ModifiedBy = this.ModifiedBy,
		Created = this.Created,
		CreatedBy = this.CreatedBy,
		Folder_Id = this.Folder_Id,
		BookYear_Id = this.BookYear_Id,
		BookPeriod_Id = this.BookPeriod_Id,
		Status = this.Status,
		ExecutionDate = this.ExecutionDate,
		Description = this.Description,
		};
	}

	 public override IDictionary<string,string> GetSubCodes()
	 {
		// Returns null, because this class defines no sub-code lookups.
		return null;
	 }

	/// <summary>
	/// new hides the base class's Names. These strings are the keys handed to SetProperty, Bind,
	/// Set and BindList, so changing one changes that property's key.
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

	public static  string BookYear_Id
	{ get {return "BookYear_Id"; }}

	public static  string BookPeriod_Id
	{ get {return "BookPeriod_Id"; }}

	public static  string Status
	{ get {return "Status"; }}

	public static  string ExecutionDate
	{ get {return "ExecutionDate"; }}

	public static  string Description
	{ get {return "Description"; }}

	public static  string BookYear
	{ get {return "BookYear"; }}

	public static  string Folder
	{ get {return "Folder"; }}

	public static  string BookPeriod
	{ get {return "BookPeriod"; }}

	public static  string BankTransferDetails
	{ get {return "BankTransferDetails"; }}
	}
}
}
