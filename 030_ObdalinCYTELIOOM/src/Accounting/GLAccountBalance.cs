/*
 * Stores one balance row for a general-ledger account in one book period of one book year, scoped
 * to a folder. The debit, credit and total amounts and the book-year and period ids are inherited
 * from Balance. Parent_Id holds the account id, and the GLAccount property resolves it through
 * Bind and writes it back through Set. The four-argument constructor fills the keys in one step.
 * CloneObject copies keys, audit fields and amounts but not the loaded objects.
 */
namespace Obdalin.CYTELIO.OM.Accounting
{
  public class GLAccountBalance : Balance, IHasId, IVersionOM, IAuditLog, IHasFolderId
  {
    public class Names
    {
      public static string Id { get { return "Id"; } }
      public static string Version { get { return "Version"; } }
      public static string Modified { get { return "Modified"; } }
      public static string ModifiedBy { get { return "ModifiedBy"; } }
      public static string Created { get { return "Created"; } }
      public static string CreatedBy { get { return "CreatedBy"; } }
      public static string Folder_Id { get { return "Folder_Id"; } }
      public static string Parent_Id { get { return "Parent_Id"; } }
      public static string BookYear_Id { get { return "BookYear_Id"; } }
      public static string BookPeriod_Id { get { return "BookPeriod_Id"; } }
      public static string Debit { get { return "Debit"; } }
      public static string Credit { get { return "Credit"; } }
      public static string Total { get { return "Total"; } }
      public static string GLAccount { get { return "GLAccount"; } }
      public static string Folder { get { return "Folder"; } }
      public static string BookPeriod { get { return "BookPeriod"; } }

    }
          
    #region Fields
    private int _version;
   	private System.Nullable<System.DateTime> _modified;
    private System.Guid _modifiedBy;
   	private System.Nullable<System.DateTime> _created;
    private System.Guid _createdBy;
    private System.Guid _folder_Id;
    private System.Guid _parent_Id;
    private GLAccount _gLAccount;
    private Folder _folder;
    #endregion
    #region Construct
    /// <summary>
    /// Leaves every id at Guid.Empty; CloneObject uses this constructor and then fills the values
    /// through its initializer.
    /// </summary>
    public GLAccountBalance()
    {
    }

    /// <summary>
    /// Assigns through the property setters rather than the fields, so each key passes through
    /// SetProperty; parentId is the account id that the GLAccount property resolves.
    /// </summary>
    public GLAccountBalance(System.Guid parentId, System.Guid periodId, System.Guid bookYearId, System.Guid folderId)
    {
      this.Parent_Id = parentId;
      this.BookPeriod_Id = periodId;
      this.BookYear_Id = bookYearId;
      this.Folder_Id = folderId;
    }
    #endregion
    #region Properties
    public virtual int Version
    {
      get { return _version; }
      set { SetProperty(ref _version, Names.Version, value); }
    }
    
    public virtual System.Nullable<System.DateTime> Modified
    {
      get { return _modified; }
      set { SetProperty(ref _modified, Names.Modified, value); }
    }
    
    public virtual System.Guid ModifiedBy
    {
      get { return _modifiedBy; }
      set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
    }
    
    public virtual System.Nullable<System.DateTime> Created
    {
      get { return _created; }
      set { SetProperty(ref _created, Names.Created, value); }
    }
    
    public virtual System.Guid CreatedBy
    {
      get { return _createdBy; }
      set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
    }
    
      
    /// <summary>
    /// Returns the stored field only, unlike GLAccountALDimension; the Folder property below
    /// resolves a folder from this id with Bind.
    /// </summary>
    public virtual System.Guid Folder_Id
    {
      get { return _folder_Id; }
      internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
    }
                    
    public virtual System.Guid Parent_Id
    {
      get { return _parent_Id; }
      set { SetProperty(ref _parent_Id, Names.Parent_Id, value); }
    }
    
    /// <summary>
    /// Requires the account, book year and period ids; Folder_Id is not listed. A new list is built
    /// on each read.
    /// </summary>
    [ObdaLinSerializeIgnore]
    public override System.Collections.Generic.List<MandatoryField> MandatoryField
    {
      get { 
        return new System.Collections.Generic.List<MandatoryField>(){
          new MandatoryField("Parent_Id", typeof(System.Guid), "Parent"),
          new MandatoryField("BookYear_Id", typeof(System.Guid), "BookYear"),
          new MandatoryField("BookPeriod_Id", typeof(System.Guid), "BookPeriod")
        };
      }
    }
    #endregion
    #region Properties
    
    #region GLAccount
    /// <summary>
    /// Keyed on Parent_Id, so the MetaInfo ColumnId is Parent_Id while the Names entry passed to
    /// Bind and Set is GLAccount. Bind is passed false and Set true, both here and for Folder.
    /// </summary>
    [DbIgnore()]
    [MetaInfo(PropertyName = "GLAccount",
      ColumnId = "Parent_Id",
      PropertyType = "GLAccount")]
    public GLAccount GLAccount
    {
      get
      {
        return Bind(ref _gLAccount, Parent_Id, false, ColumnId: Names.GLAccount);
      }
      set
      {
        Set(ref _gLAccount, value, p => Parent_Id = p, true, ColumnId: Names.GLAccount);
      }
    }
    #endregion
    
    #region Folder
    [DbIgnore()]
    [MetaInfo(PropertyName = "Folder",
      ColumnId = "Folder_Id",
      PropertyType = "Folder")]
    public Folder Folder
    {
      get
      {
        return Bind(ref _folder, Folder_Id, false, ColumnId: Names.Folder);
      }
      set
      {
        Set(ref _folder, value, p => Folder_Id = p, true, ColumnId: Names.Folder);
      }
    }
    #endregion
        #endregion
    #region Clone
    public GLAccountBalance CloneObject()
    {
      return new GLAccountBalance(){
        Id = Id, 
        Version = Version, 
        Modified = Modified, 
        ModifiedBy = ModifiedBy, 
        Created = Created, 
        CreatedBy = CreatedBy, 
        Folder_Id = Folder_Id, 
        Parent_Id = Parent_Id, 
        BookYear_Id = BookYear_Id, 
        BookPeriod_Id = BookPeriod_Id, 
        Debit = Debit, 
        Credit = Credit, 
        Total = Total
      };
    }
    #endregion
    #region GetSubCode
    /// <summary>
    /// Returns null rather than an empty dictionary, so callers asking a balance row for sub-codes
    /// must handle null.
    /// </summary>
    public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
    {
      
      return null;      
    }
    #endregion

  }
}
