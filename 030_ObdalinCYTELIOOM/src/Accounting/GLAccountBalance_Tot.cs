/*
 * Holds the yearly totals of one general-ledger account for one book year and folder. The initial,
 * total and final amounts and their debit and credit splits are inherited from TotalBalance.
 * Parent_Id carries the account id, and the Parent property resolves it through Bind and assigns
 * it through Set. Unlike GLAccountBalance there is no period key, so MandatoryField requires only
 * Parent_Id and BookYear_Id. CloneObject copies keys, audit fields and all seven amounts, and
 * GetSubCodes reports the parent account's Code.
 */
namespace Obdalin.CYTELIO.OM.Accounting
{
  public class GLAccountBalance_Tot : TotalBalance, IHasId, IVersionOM, IAuditLog, IHasFolderId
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
      public static string Initial { get { return "Initial"; } }
      public static string Total { get { return "Total"; } }
      public static string Final { get { return "Final"; } }
      public static string TotalDebit { get { return "TotalDebit"; } }
      public static string TotalCredit { get { return "TotalCredit"; } }
      public static string FinalDebit { get { return "FinalDebit"; } }
      public static string FinalCredit { get { return "FinalCredit"; } }
      public static string Parent { get { return "Parent"; } }

    }
          
    #region Fields
    private int _version;
   	private System.Nullable<System.DateTime> _modified;
    private System.Guid _modifiedBy;
   	private System.Nullable<System.DateTime> _created;
    private System.Guid _createdBy;
    private System.Guid _folder_Id;
    private System.Guid _parent_Id;
    private GLAccount _parent;
    #endregion
    #region Construct
    public GLAccountBalance_Tot()
    {
    }

    /// <summary>
    /// Takes no period id because these totals are per book year; values go through the property
    /// setters, so BookYear_Id is set on the inherited property.
    /// </summary>
    public GLAccountBalance_Tot(System.Guid parentId, System.Guid bookYearId, System.Guid folderId)
    {
      this.Parent_Id = parentId;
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
    /// The internal setter leaves the folder to the constructor or to code in this assembly; there
    /// is no Folder navigation property on this class.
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
    /// Built anew on each read; Folder_Id is not required.
    /// </summary>
    [ObdaLinSerializeIgnore]
    public override System.Collections.Generic.List<MandatoryField> MandatoryField
    {
      get { 
        return new System.Collections.Generic.List<MandatoryField>(){
          new MandatoryField("Parent_Id", typeof(System.Guid), "Parent"),
          new MandatoryField("BookYear_Id", typeof(System.Guid), "BookYear")
        };
      }
    }
    #endregion
    #region Properties
    
    #region Parent
    /// <summary>
    /// The MetaInfo name, the Names key and the property are all Parent here, while
    /// GLAccountBalance exposes the same Parent_Id as GLAccount; both Bind and Set receive false.
    /// </summary>
    [DbIgnore()]
    [MetaInfo(PropertyName = "Parent",
      ColumnId = "Parent_Id",
      PropertyType = "GLAccount")]
    public GLAccount Parent
    {
      get
      {
        return Bind(ref _parent, Parent_Id, false, ColumnId: Names.Parent);
      }
      set
      {
        Set(ref _parent, value, p => Parent_Id = p, false, ColumnId: Names.Parent);
      }
    }
    #endregion
    #endregion
    #region Clone
    /// <summary>
    /// Fills a new instance through its setters; the cached _parent account is not copied and stays
    /// null on the copy.
    /// </summary>
    public GLAccountBalance_Tot CloneObject()
    {
      return new GLAccountBalance_Tot(){
        Id = Id, 
        Version = Version, 
        Modified = Modified, 
        ModifiedBy = ModifiedBy, 
        Created = Created, 
        CreatedBy = CreatedBy, 
        Folder_Id = Folder_Id, 
        Parent_Id = Parent_Id, 
        BookYear_Id = BookYear_Id, 
        Initial = Initial, 
        Total = Total, 
        Final = Final, 
        TotalDebit = TotalDebit, 
        TotalCredit = TotalCredit, 
        FinalDebit = FinalDebit, 
        FinalCredit = FinalCredit
      };
    }
    #endregion
    #region GetSubCode
    /// <summary>
    /// A single lookup reads Parent_Id, matches it against GLAccount Id and returns the account
    /// Code under the Parent property name; the base GetSubCode turns it into the dictionary for
    /// this row's Id.
    /// </summary>
    public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
    {
      var properties = new System.Collections.Generic.List<SubPropertyInfo>();      
      properties.Add(new SubPropertyInfo()
      {
        FieldReturn = BaseGLAccount.Names.Code,
        ObjectPropertyType = typeof(GLAccount),
        PropertyReferenceFrom = Names.Parent_Id,
        PropertyReferenceTo = "Id",
        PropertyName = "Parent"        
      });
      return base.GetSubCode<GLAccountBalance_Tot>(Id, properties);      
    }
    #endregion

  }
}
