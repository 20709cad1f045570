/*
 * Stores the name of a general-ledger account in one language for one book year and folder. It is
 * keyed by GLAccount_Id, BookYear_Id and Language_Code. Plain values go through SetProperty with
 * their Names entry. The GLAccount and BookYear properties resolve and assign referenced objects
 * through Bind and Set, with Set writing the new id back into the matching _Id property.
 * MandatoryField makes all three keys and the name required, and GetSubCodes returns the account
 * Code.
 */
namespace Obdalin.CYTELIO.OM.Accounting
{
  public class GLAccount_Name : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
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
      public static string GLAccount_Id { get { return "GLAccount_Id"; } }
      public static string BookYear_Id { get { return "BookYear_Id"; } }
      public static string Language_Code { get { return "Language_Code"; } }
      public static string Name { get { return "Name"; } }
      public static string GLAccount { get { return "GLAccount"; } }
      public static string BookYear { get { return "BookYear"; } }

    }
          
    #region Fields
    private int _version;
   	private System.Nullable<System.DateTime> _modified;
    private System.Guid _modifiedBy;
   	private System.Nullable<System.DateTime> _created;
    private System.Guid _createdBy;
    private System.Guid _folder_Id;
    private System.Guid _gLAccount_Id;
    private System.Guid _bookYear_Id;
    /// <summary>
    /// Plain string with no format check in this class; MandatoryField only marks it required.
    /// </summary>
    private string _language_Code;
    private string _name;
    private GLAccount _gLAccount;
    /// <summary>
    /// The book year is held as a Period; BookYear_Id holds its id.
    /// </summary>
    private Period _bookYear;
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
    
      
    public virtual System.Guid Folder_Id
    {
      get { return _folder_Id; }
      internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
    }
                    
    public virtual System.Guid GLAccount_Id
    {
      get { return _gLAccount_Id; }
      set { SetProperty(ref _gLAccount_Id, Names.GLAccount_Id, value); }
    }
    
    public virtual System.Guid BookYear_Id
    {
      get { return _bookYear_Id; }
      set { SetProperty(ref _bookYear_Id, Names.BookYear_Id, value); }
    }
    
    public virtual string Language_Code
    {
      get { return _language_Code; }
      set { SetProperty(ref _language_Code, Names.Language_Code, value); }
    }
    
    public virtual string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, Names.Name, value); }
    }
    
    /// <summary>
    /// The two string entries pass an empty navigation name because they are plain values, not
    /// references; the list is rebuilt on each read.
    /// </summary>
    [ObdaLinSerializeIgnore]
    public override System.Collections.Generic.List<MandatoryField> MandatoryField
    {
      get { 
        return new System.Collections.Generic.List<MandatoryField>(){
          new MandatoryField("GLAccount_Id", typeof(System.Guid), "GLAccount"),
          new MandatoryField("BookYear_Id", typeof(System.Guid), "BookYear"),
          new MandatoryField("Language_Code", typeof(string), ""),
          new MandatoryField("Name", typeof(string), "")
        };
      }
    }
    #endregion
    #region Properties
    
    #region GLAccount
    [DbIgnore()]
    [MetaInfo(PropertyName = "GLAccount",
      ColumnId = "GLAccount_Id",
      PropertyType = "GLAccount")]
    public GLAccount GLAccount
    {
      get
      {
        return Bind(ref _gLAccount, GLAccount_Id, false, ColumnId: Names.GLAccount);
      }
      set
      {
        Set(ref _gLAccount, value, p => GLAccount_Id = p, false, ColumnId: Names.GLAccount);
      }
    }
    #endregion
    
    #region BookYear
    /// <summary>
    /// Resolves a Period, not a separate book-year type, from BookYear_Id; the MetaInfo
    /// PropertyType says Period to match.
    /// </summary>
    [DbIgnore()]
    [MetaInfo(PropertyName = "BookYear",
      ColumnId = "BookYear_Id",
      PropertyType = "Period")]
    public Period BookYear
    {
      get
      {
        return Bind(ref _bookYear, BookYear_Id, false, ColumnId: Names.BookYear);
      }
      set
      {
        Set(ref _bookYear, value, p => BookYear_Id = p, false, ColumnId: Names.BookYear);
      }
    }
    #endregion
    #endregion
    #region Clone
    /// <summary>
    /// Copies ids and text but not the cached GLAccount or Period objects; Folder_Id can be
    /// assigned here because its internal setter is visible inside this class.
    /// </summary>
    public GLAccount_Name CloneObject()
    {
      return new GLAccount_Name(){
        Id = Id, 
        Version = Version, 
        Modified = Modified, 
        ModifiedBy = ModifiedBy, 
        Created = Created, 
        CreatedBy = CreatedBy, 
        Folder_Id = Folder_Id, 
        GLAccount_Id = GLAccount_Id, 
        BookYear_Id = BookYear_Id, 
        Language_Code = Language_Code, 
        Name = Name
      };
    }
    #endregion
    #region GetSubCode
    /// <summary>
    /// Only the account is looked up, and the book year gets no entry, so the result carries just
    /// the GLAccount Code under the GLAccount property name.
    /// </summary>
    public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
    {
      var properties = new System.Collections.Generic.List<SubPropertyInfo>();      
      properties.Add(new SubPropertyInfo()
      {
        FieldReturn = BaseGLAccount.Names.Code,
        ObjectPropertyType = typeof(GLAccount),
        PropertyReferenceFrom = Names.GLAccount_Id,
        PropertyReferenceTo = "Id",
        PropertyName = "GLAccount"        
      });
      return base.GetSubCode<GLAccount_Name>(Id, properties);      
    }
    #endregion

  }
}
