/*
 * An asset account record that links one folder and four general-ledger accounts by Guid and
 * carries version and created/modified audit fields. Scalar properties write through SetProperty,
 * keyed by the matching string from the nested Names class. Each object property resolves its
 * target from the matching Guid through Bind. When assigned, it passes Set a callback that writes
 * a Guid into the matching Id property. The object properties carry DbIgnore, so the Guid columns
 * are what get stored. CloneObject copies only Guids and scalars, and GetSubCodes maps each
 * reference to its target's Code.
 */
using System; 
using System.Collections.Generic; 
using Obdalin;

namespace Obdalin.CYTELIO.OM.Accounting
{
  public class AssetAccount : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
  {
    /// <summary>
    /// Each string equals its property's name, and the same strings appear in the MetaInfo
    /// attributes and in GetSubCodes, so renaming a property means changing all of them together.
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
        public static string GLAccount2_Id { get { return "GLAccount2_Id"; } }
        public static string GLAccount3_Id { get { return "GLAccount3_Id"; } }
        public static string GLAccount4_Id { get { return "GLAccount4_Id"; } }
        public static string Folder { get { return "Folder"; } }
        public static string FixedAssetAccount { get { return "FixedAssetAccount"; } }
        public static string DepreciationAccount { get { return "DepreciationAccount"; } }
        public static string RevaluationAllocationAccount { get { return "RevaluationAllocationAccount"; } }
        public static string DepreciationAllocationAccount { get { return "DepreciationAllocationAccount"; } }
    }
    /// <summary>
    /// Backing fields for the scalar and Guid properties; the Guid fields are the stored foreign
    /// keys.
    /// </summary>
    private int _version;
    private System.Nullable<DateTime> _modified;
    private System.Guid _modifiedBy;
    private System.Nullable<DateTime> _created;
    private System.Guid _createdBy;
    private System.Guid _folder_Id;
    private System.Guid _gLAccount_Id;
    private System.Guid _gLAccount2_Id;
    private System.Guid _gLAccount3_Id;
    private System.Guid _gLAccount4_Id;
    
    /// <summary>
    /// Cached navigation objects, null until a getter binds one or a setter assigns one.
    /// </summary>
    private Folder _folder;
    private GLAccount _fixedAssetAccount;
    private GLAccount _depreciationAccount;
    private GLAccount _revaluationAllocationAccount;
    private GLAccount _depreciationAllocationAccount;
    
    public virtual int Version
    {
      get
      {
        return this._version;
      }
      set
      {
        // SetProperty gets both the field and its name, so every scalar assignment goes through
        // the base class's change handling rather than writing the field directly.
        this.SetProperty<int>(ref this._version, AssetAccount.Names.Version, value);
      }
    }
    public virtual System.Nullable<DateTime> Modified
    {
      get
      {
        return this._modified;
      }
      set
      {
        this.SetProperty<System.Nullable<DateTime>>(ref this._modified, AssetAccount.Names.Modified, value);
      }
    }
    public virtual System.Guid ModifiedBy
    {
      get
      {
        return this._modifiedBy;
      }
      set
      {
        this.SetProperty<System.Guid>(ref this._modifiedBy, AssetAccount.Names.ModifiedBy, value);
      }
    }
    public virtual System.Nullable<DateTime> Created
    {
      get
      {
        return this._created;
      }
      set
      {
        this.SetProperty<System.Nullable<DateTime>>(ref this._created, AssetAccount.Names.Created, value);
      }
    }
    public virtual System.Guid CreatedBy
    {
      get
      {
        return this._createdBy;
      }
      set
      {
        this.SetProperty<System.Guid>(ref this._createdBy, AssetAccount.Names.CreatedBy, value);
      }
    }
    /// <summary>
    /// Once a Folder object is cached, its Id takes precedence over the stored _folder_Id.
    /// </summary>
    public virtual System.Guid Folder_Id
    {
      get
      {
        // Reading Folder can fill _folder, so a later read here may return that folder's Id
        // instead of _folder_Id, without any SetProperty call.
        if (this._folder == null)
          return this._folder_Id;
        else
          return this._folder.Id;
      }
      // Only code in this assembly can set it. While a Folder is cached, the getter keeps
      // returning the cached folder's Id, so setting this alone does not change what readers see.
      internal set
      {
        this.SetProperty<System.Guid>(ref this._folder_Id, AssetAccount.Names.Folder_Id, value);
      }
    }
    /// <summary>
    /// Backs FixedAssetAccount. Unlike Folder_Id, this getter and the three below return the stored
    /// Guid even when a cached account object exists.
    /// </summary>
    public virtual System.Guid GLAccount_Id
    {
      get
      {
        return this._gLAccount_Id;
      }
      set
      {
        this.SetProperty<System.Guid>(ref this._gLAccount_Id, AssetAccount.Names.GLAccount_Id, value);
      }
    }
    /// <summary>
    /// Backs DepreciationAccount.
    /// </summary>
    public virtual System.Guid GLAccount2_Id
    {
      get
      {
        return this._gLAccount2_Id;
      }
      set
      {
        this.SetProperty<System.Guid>(ref this._gLAccount2_Id, AssetAccount.Names.GLAccount2_Id, value);
      }
    }
    /// <summary>
    /// Backs RevaluationAllocationAccount.
    /// </summary>
    public virtual System.Guid GLAccount3_Id
    {
      get
      {
        return this._gLAccount3_Id;
      }
      set
      {
        this.SetProperty<System.Guid>(ref this._gLAccount3_Id, AssetAccount.Names.GLAccount3_Id, value);
      }
    }
    /// <summary>
    /// Backs DepreciationAllocationAccount.
    /// </summary>
    public virtual System.Guid GLAccount4_Id
    {
      get
      {
        return this._gLAccount4_Id;
      }
      set
      {
        this.SetProperty<System.Guid>(ref this._gLAccount4_Id, AssetAccount.Names.GLAccount4_Id, value);
      }
    }
    
    /// <summary>
    /// A new list is built on each read. It names only GLAccount_Id as required, shown under the
    /// label FixedAssetAccount; the other three account Guids and Folder_Id are not required here.
    /// </summary>
    [ObdaLinSerializeIgnore]
    public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField("GLAccount_Id", typeof(System.Guid), "FixedAssetAccount") };} }
  
    /// <summary>
    /// The local folder from DataProviderUtilities when _folder_Id is empty or names it, else
    /// bound from _folder_Id. It is excluded from both serialization and storage.
    /// </summary>
    [ObdaLinSerializeIgnore]
  	[DbIgnore]
  	[MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
    public Obdalin.CYTELIO.OM.Folder Folder
    {
      get
      {
        // The local-folder lookup is tried first, and only while nothing is cached; once _folder
        // is set, neither lookup runs again.
        if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
        // If the local lookup returned null, Bind resolves the folder from _folder_Id instead.
        return _folder ?? Bind(ref _folder, _folder_Id);
      }
      internal set
      {
        // The callback assigns Folder_Id through its internal setter, so the stored key goes
        // through SetProperty as well.
        Set<Obdalin.CYTELIO.OM.Folder>(ref _folder, value, new Action<System.Guid>(p => Folder_Id = p));
      }
    }
  	[DbIgnore]
  	[ObdaLinSerializeCustomDisplay(Name="FixedAssetAccount", ReferenceField="GLAccount_Id")]
  	[MetaInfo(PropertyName="FixedAssetAccount", ColumnId="GLAccount_Id", PropertyType="GLAccount")]
    public Obdalin.CYTELIO.OM.Accounting.GLAccount FixedAssetAccount
    {
      get
      {
        // Bind is handed the current GLAccount_Id, so the cached object and the stored key are
        // tied together by Bind rather than by this getter.
        return Bind<Obdalin.CYTELIO.OM.Accounting.GLAccount>(ref _fixedAssetAccount, GLAccount_Id);
      }
      set
      {
        // The callback writes GLAccount_Id; the same pattern is used by the three account
        // properties below with their own Id property.
        Set<Obdalin.CYTELIO.OM.Accounting.GLAccount>(ref _fixedAssetAccount, value, new Action<System.Guid>(p => GLAccount_Id = p));
      }
    }
  	[DbIgnore]
  	[ObdaLinSerializeCustomDisplay(Name="DepreciationAccount", ReferenceField="GLAccount2_Id")]
  	[MetaInfo(PropertyName="DepreciationAccount", ColumnId="GLAccount2_Id", PropertyType="GLAccount")]
    public Obdalin.CYTELIO.OM.Accounting.GLAccount DepreciationAccount
    {
      get
      {
        // Resolved from GLAccount2_Id.
        return Bind<Obdalin.CYTELIO.OM.Accounting.GLAccount>(ref _depreciationAccount, GLAccount2_Id);
      }
      set
      {
        Set<Obdalin.CYTELIO.OM.Accounting.GLAccount>(ref _depreciationAccount, value, new Action<System.Guid>(p => GLAccount2_Id = p));
      }
    }
  	[DbIgnore]
  	[ObdaLinSerializeCustomDisplay(Name="RevaluationAllocationAccount", ReferenceField="GLAccount3_Id")]
  	[MetaInfo(PropertyName="RevaluationAllocationAccount", ColumnId="GLAccount3_Id", PropertyType="GLAccount")]
    public Obdalin.CYTELIO.OM.Accounting.GLAccount RevaluationAllocationAccount
    {
      get
      {
        // Resolved from GLAccount3_Id.
        return Bind<Obdalin.CYTELIO.OM.Accounting.GLAccount>(ref _revaluationAllocationAccount, GLAccount3_Id);
      }
      set
      {
        Set<Obdalin.CYTELIO.OM.Accounting.GLAccount>(ref _revaluationAllocationAccount, value, new Action<System.Guid>(p => GLAccount3_Id = p));
      }
    }
  	[DbIgnore]
  	[ObdaLinSerializeCustomDisplay(Name="DepreciationAllocationAccount", ReferenceField="GLAccount4_Id")]
  	[MetaInfo(PropertyName="DepreciationAllocationAccount", ColumnId="GLAccount4_Id", PropertyType="GLAccount")]
    public Obdalin.CYTELIO.OM.Accounting.GLAccount DepreciationAllocationAccount
    {
      get
      {
        // Resolved from GLAccount4_Id.
        return Bind<Obdalin.CYTELIO.OM.Accounting.GLAccount>(ref _depreciationAllocationAccount, GLAccount4_Id);
      }
      set
      {
        Set<Obdalin.CYTELIO.OM.Accounting.GLAccount>(ref _depreciationAllocationAccount, value, new Action<System.Guid>(p => GLAccount4_Id = p));
      }
    }
    
    /// <summary>
    /// No cached objects are copied, so the clone binds its folder and accounts afresh from the
    /// Guids. Folder_Id is copied through its getter, so if this object has a cached folder, the
    /// clone stores that folder's Id as its raw key.
    /// </summary>
    public AssetAccount CloneObject()
    {
      return new AssetAccount
      {
        Id = this.Id, Version = this.Version, Modified = this.Modified, ModifiedBy = this.ModifiedBy, Created = this.Created, CreatedBy = this.CreatedBy, Folder_Id = this.Folder_Id, GLAccount_Id = this.GLAccount_Id, GLAccount2_Id = this.GLAccount2_Id, GLAccount3_Id = this.GLAccount3_Id, GLAccount4_Id = this.GLAccount4_Id      };
    }

    /// <summary>
    /// Builds one entry per reference, five in all. Each entry names the Code field to return, the
    /// target type, the property on this object holding the key, the target's Id column it joins
    /// to, and the navigation property the result belongs to.
    /// </summary>
    public override IDictionary<string, string> GetSubCodes()
    {
        List<SubPropertyInfo> subpropertyInfo = new List<SubPropertyInfo>();
        // The folder entry takes Code from Folder.Names, while the four account entries take it
        // from BaseGLAccount.Names but query the GLAccount type.
        subpropertyInfo.Add(new SubPropertyInfo { FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code, ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Folder), PropertyReferenceFrom = AssetAccount.Names.Folder_Id, PropertyReferenceTo = "Id", PropertyName = "Folder" });
        subpropertyInfo.Add(new SubPropertyInfo { FieldReturn = Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Code, ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Accounting.GLAccount), PropertyReferenceFrom = AssetAccount.Names.GLAccount_Id, PropertyReferenceTo = "Id", PropertyName = "FixedAssetAccount" });
        subpropertyInfo.Add(new SubPropertyInfo { FieldReturn = Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Code, ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Accounting.GLAccount), PropertyReferenceFrom = AssetAccount.Names.GLAccount2_Id, PropertyReferenceTo = "Id", PropertyName = "DepreciationAccount" });
        subpropertyInfo.Add(new SubPropertyInfo { FieldReturn = Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Code, ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Accounting.GLAccount), PropertyReferenceFrom = AssetAccount.Names.GLAccount3_Id, PropertyReferenceTo = "Id", PropertyName = "RevaluationAllocationAccount" });
        subpropertyInfo.Add(new SubPropertyInfo { FieldReturn = Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Code, ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Accounting.GLAccount), PropertyReferenceFrom = AssetAccount.Names.GLAccount4_Id, PropertyReferenceTo = "Id", PropertyName = "DepreciationAllocationAccount" });
        // The list and this record's Id are handed to GetSubCode, which returns the dictionary of
        // codes.
        return GetSubCode<AssetAccount>(Id, subpropertyInfo);
    }

  }
}
