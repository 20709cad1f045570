/*
 * A persisted record tying a GLAccount to an ALDimension, with an optional ALAccount, a Folder, a
 * quantity, a date, flags and a free string. Every scalar setter goes through SetProperty, keyed
 * by the matching string in Names. Each reference object is loaded lazily by Bind from its *_Id
 * value and cached in a private field. Setting a reference through Set writes the object's id back
 * into the *_Id property, so the id and the object stay aligned. GetMappings, MandatoryField and
 * GetSubCodes describe the relations, the required ids and the code lookups to the base class.
 */
namespace Obdalin.CYTELIO.OM.Accounting
{
  public class GLAccountALDimension : BaseOM, IHasId, IVersionOM, IHidden, IAuditLog, IHasFolderId
  {
    /// <summary>
    /// Holds property names as strings so that SetProperty, Bind, Set, the mappings and the
    /// sub-code lookups all use the same keys. If a property is renamed, its entry here must change
    /// with it, or those calls will address a stale name.
    /// </summary>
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
      public static string ALDimension_Id { get { return "ALDimension_Id"; } }
      public static string ALAccount_Id { get { return "ALAccount_Id"; } }
      public static string Quantity { get { return "Quantity"; } }
      public static string Date { get { return "Date"; } }
      public static string IsMandatory { get { return "IsMandatory"; } }
      public static string IsHidden { get { return "IsHidden"; } }
      public static string String { get { return "String"; } }
      public static string Folder { get { return "Folder"; } }
      public static string GLAccount { get { return "GLAccount"; } }
      public static string ALDimension { get { return "ALDimension"; } }
      public static string ALAccount { get { return "ALAccount"; } }
    }
          
    #region Fields
    private int _version;
   	private System.Nullable<System.DateTime> _modified;
    private System.Guid _modifiedBy;
   	private System.Nullable<System.DateTime> _created;
    private System.Guid _createdBy;
    /// <summary>
    /// The raw stored folder id. The public Folder_Id getter ignores it whenever _folder is held.
    /// </summary>
    private System.Guid _folder_Id;
    private System.Guid _gLAccount_Id;
    private System.Guid _aLDimension_Id;
    private System.Guid _aLAccount_Id;
   	private System.Nullable<decimal> _quantity;
   	private System.Nullable<System.DateTime> _date;
    private bool _isMandatory;
    private bool _isHidden;
    private string _string;
    /// <summary>
    /// Cached reference objects. Each stays null until its getter binds it or its setter assigns
    /// it.
    /// </summary>
    private Folder _folder;
    private GLAccount _gLAccount;
    private ALDimension _aLDimension;
    private ALAccount _aLAccount;
    #endregion
    /// <summary>
    /// Only ALDimension is mapped here, through the local ALDimension_Id column with Cascade.All.
    /// Folder, GLAccount and ALAccount have no entry, so they take no part in this mapping.
    /// </summary>
    internal override System.Collections.Generic.IList<MapItem> GetMappings()
    {
      return new System.Collections.Generic.List<MapItem>{
        new MapItem(Names.ALDimension, typeof(ALDimension), 
          Names.ALDimension_Id, // local
          Cascade.All
        ),
      };
    }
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
    /// Prefers the held Folder's Id over _folder_Id. For example, with _folder null it returns
    /// _folder_Id; once a Folder is held, it returns that folder's Id even if _folder_Id still
    /// holds an older value.
    /// </summary>
    public virtual System.Guid Folder_Id
    {
      get
      {
        if (_folder == null)
        {
          return _folder_Id;
        }
        else
        {
          return _folder.Id;
        }      
      }
      // Internal, so outside the assembly the folder can change only through code here, such as
      // the Folder setter's lambda.
      internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
    }
                          
    public virtual System.Guid GLAccount_Id
    {
      get { return _gLAccount_Id; }
      set { SetProperty(ref _gLAccount_Id, Names.GLAccount_Id, value); }
    }
    
    public virtual System.Guid ALDimension_Id
    {
      get { return _aLDimension_Id; }
      set { SetProperty(ref _aLDimension_Id, Names.ALDimension_Id, value); }
    }
    
    public virtual System.Guid ALAccount_Id
    {
      get { return _aLAccount_Id; }
      set { SetProperty(ref _aLAccount_Id, Names.ALAccount_Id, value); }
    }
    
    public virtual System.Nullable<decimal> Quantity
    {
      get { return _quantity; }
      set { SetProperty(ref _quantity, Names.Quantity, value); }
    }
    
    public virtual System.Nullable<System.DateTime> Date
    {
      get { return _date; }
      set { SetProperty(ref _date, Names.Date, value); }
    }
    
    public virtual bool IsMandatory
    {
      get { return _isMandatory; }
      set { SetProperty(ref _isMandatory, Names.IsMandatory, value); }
    }
    
    public virtual bool IsHidden
    {
      get { return _isHidden; }
      set { SetProperty(ref _isHidden, Names.IsHidden, value); }
    }
    
    public virtual string String
    {
      get { return _string; }
      set { SetProperty(ref _string, Names.String, value); }
    }
    
    [ObdaLinSerializeIgnore]
    public override System.Collections.Generic.List<MandatoryField> MandatoryField
    {
      get { 
        return new System.Collections.Generic.List<MandatoryField>(){
          new MandatoryField("GLAccount_Id", typeof(System.Guid), "GLAccount"),
          new MandatoryField("ALDimension_Id", typeof(System.Guid), "ALDimension")
        };
      }
    }
    #endregion
    #region Properties
    
    #region Folder
    /// <summary>
    /// The local folder when Folder_Id is empty or names it, else bound from Folder_Id.
    /// </summary>
    [ObdaLinSerializeIgnore]
    [DbIgnore()]
    [MetaInfo(PropertyName = "Folder",
      ColumnId = "Folder_Id",
      PropertyType = "Folder")]
    public Folder Folder
    {
      get
      {
        // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
        if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
        return _folder ?? Bind(ref _folder, _folder_Id);
      }
      internal set
      {
        // The lambda routes the new folder's id through the internal Folder_Id setter, so
        // SetProperty records the change under the Folder_Id key.
        Set(ref _folder, value, p => Folder_Id = p, false, ColumnId: Names.Folder);
      }
    }
    #endregion
    
    #region GLAccount
    [DbIgnore()]
    [MetaInfo(PropertyName = "GLAccount",
      ColumnId = "GLAccount_Id",
      PropertyType = "GLAccount")]
    public GLAccount GLAccount
    {
      get
      {
        // Resolves the account from GLAccount_Id and caches it in _gLAccount; later reads return
        // the cached object.
        return Bind(ref _gLAccount, GLAccount_Id, false, ColumnId: Names.GLAccount);
      }
      set
      {
        // Assigning an account also rewrites GLAccount_Id through the lambda, so the stored id
        // follows the object.
        Set(ref _gLAccount, value, p => GLAccount_Id = p, false, ColumnId: Names.GLAccount);
      }
    }
    #endregion
    
    #region ALDimension
    [DbIgnore()]
    [MetaInfo(PropertyName = "ALDimension",
      ColumnId = "ALDimension_Id",
      PropertyType = "ALDimension")]
    public ALDimension ALDimension
    {
      get
      {
        // Passes true where the other three references pass false. ALDimension is also the only
        // relation listed in GetMappings.
        return Bind(ref _aLDimension, ALDimension_Id, true, ColumnId: Names.ALDimension);
      }
      set
      {
        // As with GLAccount, the lambda keeps ALDimension_Id in step with the assigned dimension.
        Set(ref _aLDimension, value, p => ALDimension_Id = p, true, ColumnId: Names.ALDimension);
      }
    }
    #endregion
    
    #region ALAccount
    [DbIgnore()]
    [MetaInfo(PropertyName = "ALAccount",
      ColumnId = "ALAccount_Id",
      PropertyType = "ALAccount")]
    public ALAccount ALAccount
    {
      get
      {
        // ALAccount_Id is not mandatory, so this may be called with an empty id; what Bind returns
        // then depends on Bind.
        return Bind(ref _aLAccount, ALAccount_Id, false, ColumnId: Names.ALAccount);
      }
      set
      {
        Set(ref _aLAccount, value, p => ALAccount_Id = p, false, ColumnId: Names.ALAccount);
      }
    }
    #endregion
    #endregion
    #region Clone
    /// <summary>
    /// Folder_Id is read through its getter, so a held Folder's Id is copied.
    /// </summary>
    public GLAccountALDimension CloneObject()
    {
      // Only ids and scalar values are copied; the cached reference objects are not. The clone
      // therefore binds its own Folder, GLAccount, ALDimension and ALAccount from the copied ids
      // on first access.
      return new GLAccountALDimension(){
        Id = Id, 
        Version = Version, 
        Modified = Modified, 
        ModifiedBy = ModifiedBy, 
        Created = Created, 
        CreatedBy = CreatedBy, 
        Folder_Id = Folder_Id, 
        GLAccount_Id = GLAccount_Id, 
        ALDimension_Id = ALDimension_Id, 
        ALAccount_Id = ALAccount_Id, 
        Quantity = Quantity, 
        Date = Date, 
        IsMandatory = IsMandatory, 
        IsHidden = IsHidden, 
        String = String
      };
    }
    #endregion
    #region GetSubCode
    public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
    {
      // One entry per reference. Each says to follow this object's *_Id column to the target
      // type's Id and return that object's Code field.
      var properties = new System.Collections.Generic.List<SubPropertyInfo>();      
      properties.Add(new SubPropertyInfo()
      {
        FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code,
        ObjectPropertyType = typeof(Folder),
        PropertyReferenceFrom = Names.Folder_Id,
        PropertyReferenceTo = "Id",
        PropertyName = "Folder"        
      });
      properties.Add(new SubPropertyInfo()
      {
        FieldReturn = BaseGLAccount.Names.Code,
        ObjectPropertyType = typeof(GLAccount),
        PropertyReferenceFrom = Names.GLAccount_Id,
        PropertyReferenceTo = "Id",
        PropertyName = "GLAccount"        
      });
      properties.Add(new SubPropertyInfo()
      {
        FieldReturn = Obdalin.CYTELIO.OM.Accounting.ALDimension.Names.Code,
        ObjectPropertyType = typeof(ALDimension),
        PropertyReferenceFrom = Names.ALDimension_Id,
        PropertyReferenceTo = "Id",
        PropertyName = "ALDimension"        
      });
      properties.Add(new SubPropertyInfo()
      {
        FieldReturn = Obdalin.CYTELIO.OM.Accounting.ALAccount.Names.Code,
        ObjectPropertyType = typeof(ALAccount),
        PropertyReferenceFrom = Names.ALAccount_Id,
        PropertyReferenceTo = "Id",
        PropertyName = "ALAccount"        
      });
      // Hands this object's Id and the four lookups to the base GetSubCode, which builds the
      // returned dictionary.
      return base.GetSubCode<GLAccountALDimension>(Id, properties);      
    }
    #endregion

  }
}
