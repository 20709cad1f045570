/*
 * Holds one record linking an asset to up to four asset transactions, along with audit fields and
 * a folder id. Each id property writes through the inherited SetProperty, using its name from
 * Names. Each navigation property resolves through Bind from its id or, when assigned, writes an
 * id back through a callback handed to Set. There is no Folder navigation property, so Folder_Id
 * simply returns its stored field. CloneObject copies the id and audit values, and GetSubCodes
 * asks only for the linked asset's Code.
 */
using System; 
using System.Collections.Generic; 
using Obdalin;

namespace Obdalin.CYTELIO.OM.Accounting
{
  public class Asset_AssetTransaction : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
  {
    /// <summary>
    /// Property name strings. The SetProperty calls and the GetSubCodes reference column rely on
    /// these matching the property names exactly.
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
        public static string Asset_Id { get { return "Asset_Id"; } }
        public static string AssetTransaction_Id { get { return "AssetTransaction_Id"; } }
        public static string AssetTransaction2_Id { get { return "AssetTransaction2_Id"; } }
        public static string AssetTransaction3_Id { get { return "AssetTransaction3_Id"; } }
        public static string AssetTransaction4_Id { get { return "AssetTransaction4_Id"; } }
        public static string Asset { get { return "Asset"; } }
        public static string AcquisitionTransaction { get { return "AcquisitionTransaction"; } }
        public static string RevaluationSurplusTransaction { get { return "RevaluationSurplusTransaction"; } }
        public static string DepreciationOnAcquisitionTransaction { get { return "DepreciationOnAcquisitionTransaction"; } }
        public static string DepreciationOnRevaluationSurplusTransaction { get { return "DepreciationOnRevaluationSurplusTransaction"; } }
    }
    private int _version;
    private System.Nullable<DateTime> _modified;
    private System.Guid _modifiedBy;
    private System.Nullable<DateTime> _created;
    private System.Guid _createdBy;
    private System.Guid _folder_Id;
    private System.Guid _asset_Id;
    private System.Guid _assetTransaction_Id;
    private System.Guid _assetTransaction2_Id;
    private System.Guid _assetTransaction3_Id;
    private System.Guid _assetTransaction4_Id;
    
    /// <summary>
    /// Cached referenced objects, passed by reference to Bind and Set. CloneObject does not copy
    /// them, so a clone starts with all five null.
    /// </summary>
    private Asset _asset;
    private AssetTransaction _acquisitionTransaction;
    private AssetTransaction _revaluationSurplusTransaction;
    private AssetTransaction _depreciationOnAcquisitionTransaction;
    private AssetTransaction _depreciationOnRevaluationSurplusTransaction;
    
    /// <summary>
    /// The audit properties follow the same pattern as the id properties: the getter reads the
    /// field, and the setter routes the write through SetProperty with the name from Names.
    /// </summary>
    public virtual int Version
    {
      get
      {
        return this._version;
      }
      set
      {
        this.SetProperty<int>(ref this._version, Asset_AssetTransaction.Names.Version, value);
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
        this.SetProperty<System.Nullable<DateTime>>(ref this._modified, Asset_AssetTransaction.Names.Modified, value);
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
        this.SetProperty<System.Guid>(ref this._modifiedBy, Asset_AssetTransaction.Names.ModifiedBy, value);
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
        this.SetProperty<System.Nullable<DateTime>>(ref this._created, Asset_AssetTransaction.Names.Created, value);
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
        this.SetProperty<System.Guid>(ref this._createdBy, Asset_AssetTransaction.Names.CreatedBy, value);
      }
    }
    /// <summary>
    /// Returns the stored id only, because no cached folder takes precedence here. The setter is
    /// internal, so only code in this assembly, such as CloneObject, can assign it.
    /// </summary>
    public virtual System.Guid Folder_Id
    {
      get
      {
        return this._folder_Id;
      }
      internal set
      {
        this.SetProperty<System.Guid>(ref this._folder_Id, Asset_AssetTransaction.Names.Folder_Id, value);
      }
    }
    /// <summary>
    /// Asset_Id and AssetTransaction_Id are the two fields MandatoryField lists. The numbered
    /// transaction ids 2 to 4 are not in that list.
    /// </summary>
    public virtual System.Guid Asset_Id
    {
      get
      {
        return this._asset_Id;
      }
      set
      {
        this.SetProperty<System.Guid>(ref this._asset_Id, Asset_AssetTransaction.Names.Asset_Id, value);
      }
    }
    /// <summary>
    /// AssetTransaction_Id backs AcquisitionTransaction. AssetTransaction2_Id, AssetTransaction3_Id
    /// and AssetTransaction4_Id back RevaluationSurplusTransaction,
    /// DepreciationOnAcquisitionTransaction and DepreciationOnRevaluationSurplusTransaction, in
    /// that order.
    /// </summary>
    public virtual System.Guid AssetTransaction_Id
    {
      get
      {
        return this._assetTransaction_Id;
      }
      set
      {
        this.SetProperty<System.Guid>(ref this._assetTransaction_Id, Asset_AssetTransaction.Names.AssetTransaction_Id, value);
      }
    }
    public virtual System.Guid AssetTransaction2_Id
    {
      get
      {
        return this._assetTransaction2_Id;
      }
      set
      {
        this.SetProperty<System.Guid>(ref this._assetTransaction2_Id, Asset_AssetTransaction.Names.AssetTransaction2_Id, value);
      }
    }
    public virtual System.Guid AssetTransaction3_Id
    {
      get
      {
        return this._assetTransaction3_Id;
      }
      set
      {
        this.SetProperty<System.Guid>(ref this._assetTransaction3_Id, Asset_AssetTransaction.Names.AssetTransaction3_Id, value);
      }
    }
    public virtual System.Guid AssetTransaction4_Id
    {
      get
      {
        return this._assetTransaction4_Id;
      }
      set
      {
        this.SetProperty<System.Guid>(ref this._assetTransaction4_Id, Asset_AssetTransaction.Names.AssetTransaction4_Id, value);
      }
    }
    
  	/// <summary>
  	/// Builds a new list on each read with two entries, both of type Guid: Asset_Id labelled Asset,
  	/// and AssetTransaction_Id labelled AcquisitionTransaction.
  	/// </summary>
  	[ObdaLinSerializeIgnore]
  	public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField("Asset_Id", typeof(System.Guid), "Asset"), new MandatoryField("AssetTransaction_Id", typeof(System.Guid), "AcquisitionTransaction") };} }
	  
  	/// <summary>
  	/// Unlike the four transaction properties below, Asset carries no ObdaLinSerializeCustomDisplay
  	/// attribute.
  	/// </summary>
  	[DbIgnore]
  	[MetaInfo(PropertyName="Asset", ColumnId="Asset_Id", PropertyType="Asset")]
    public Obdalin.CYTELIO.OM.Accounting.Asset Asset
    {
      get
      {
        // Bind receives the cache field by reference and the current Asset_Id, which is read again
        // on each get.
        return Bind<Obdalin.CYTELIO.OM.Accounting.Asset>(ref _asset, Asset_Id);
      }
      set
      {
        // Assignment routes an id through the callback into Asset_Id, and so through SetProperty.
        Set<Obdalin.CYTELIO.OM.Accounting.Asset>(ref _asset, value, new Action<System.Guid>(p => Asset_Id = p));
      }
    }
  	/// <summary>
  	/// All four transaction properties share the type AssetTransaction and differ only in which
  	/// numbered id they use. The number must match across the attributes, the Bind call and the Set
  	/// callback, or the property reads one id and writes another.
  	/// </summary>
  	[DbIgnore]
  	[ObdaLinSerializeCustomDisplay(Name="AcquisitionTransaction", ReferenceField="AssetTransaction_Id")]
  	[MetaInfo(PropertyName="AcquisitionTransaction", ColumnId="AssetTransaction_Id", PropertyType="AssetTransaction")]
    public Obdalin.CYTELIO.OM.Accounting.AssetTransaction AcquisitionTransaction
    {
      get
      {
        return Bind<Obdalin.CYTELIO.OM.Accounting.AssetTransaction>(ref _acquisitionTransaction, AssetTransaction_Id);
      }
      set
      {
        Set<Obdalin.CYTELIO.OM.Accounting.AssetTransaction>(ref _acquisitionTransaction, value, new Action<System.Guid>(p => AssetTransaction_Id = p));
      }
    }
  	[DbIgnore]
  	[ObdaLinSerializeCustomDisplay(Name="RevaluationSurplusTransaction", ReferenceField="AssetTransaction2_Id")]
  	[MetaInfo(PropertyName="RevaluationSurplusTransaction", ColumnId="AssetTransaction2_Id", PropertyType="AssetTransaction")]
    public Obdalin.CYTELIO.OM.Accounting.AssetTransaction RevaluationSurplusTransaction
    {
      get
      {
        return Bind<Obdalin.CYTELIO.OM.Accounting.AssetTransaction>(ref _revaluationSurplusTransaction, AssetTransaction2_Id);
      }
      set
      {
        Set<Obdalin.CYTELIO.OM.Accounting.AssetTransaction>(ref _revaluationSurplusTransaction, value, new Action<System.Guid>(p => AssetTransaction2_Id = p));
      }
    }
  	[DbIgnore]
  	[ObdaLinSerializeCustomDisplay(Name="DepreciationOnAcquisitionTransaction", ReferenceField="AssetTransaction3_Id")]
  	[MetaInfo(PropertyName="DepreciationOnAcquisitionTransaction", ColumnId="AssetTransaction3_Id", PropertyType="AssetTransaction")]
    public Obdalin.CYTELIO.OM.Accounting.AssetTransaction DepreciationOnAcquisitionTransaction
    {
      get
      {
        return Bind<Obdalin.CYTELIO.OM.Accounting.AssetTransaction>(ref _depreciationOnAcquisitionTransaction, AssetTransaction3_Id);
      }
      set
      {
        Set<Obdalin.CYTELIO.OM.Accounting.AssetTransaction>(ref _depreciationOnAcquisitionTransaction, value, new Action<System.Guid>(p => AssetTransaction3_Id = p));
      }
    }
  	[DbIgnore]
  	[ObdaLinSerializeCustomDisplay(Name="DepreciationOnRevaluationSurplusTransaction", ReferenceField="AssetTransaction4_Id")]
  	[MetaInfo(PropertyName="DepreciationOnRevaluationSurplusTransaction", ColumnId="AssetTransaction4_Id", PropertyType="AssetTransaction")]
    public Obdalin.CYTELIO.OM.Accounting.AssetTransaction DepreciationOnRevaluationSurplusTransaction
    {
      get
      {
        return Bind<Obdalin.CYTELIO.OM.Accounting.AssetTransaction>(ref _depreciationOnRevaluationSurplusTransaction, AssetTransaction4_Id);
      }
      set
      {
        Set<Obdalin.CYTELIO.OM.Accounting.AssetTransaction>(ref _depreciationOnRevaluationSurplusTransaction, value, new Action<System.Guid>(p => AssetTransaction4_Id = p));
      }
    }
    
    /// <summary>
    /// Copies Id, the audit values and all six foreign-key ids. Folder_Id can be assigned here
    /// because its internal setter is visible inside this assembly. The cached Asset and
    /// transaction objects are left null in the copy.
    /// </summary>
    public Asset_AssetTransaction CloneObject()
    {
      return new Asset_AssetTransaction
      {
        Id = this.Id, Version = this.Version, Modified = this.Modified, ModifiedBy = this.ModifiedBy, Created = this.Created, CreatedBy = this.CreatedBy, Folder_Id = this.Folder_Id, Asset_Id = this.Asset_Id, AssetTransaction_Id = this.AssetTransaction_Id, AssetTransaction2_Id = this.AssetTransaction2_Id, AssetTransaction3_Id = this.AssetTransaction3_Id, AssetTransaction4_Id = this.AssetTransaction4_Id      };
    }

    /// <summary>
    /// Only the Asset reference is described: Asset_Id is matched to the asset's Id, and
    /// Asset.Names.Code is the field requested. The four transaction ids are not passed to
    /// GetSubCode.
    /// </summary>
    public override IDictionary<string, string> GetSubCodes()
    {
        List<SubPropertyInfo> subpropertyInfo = new List<SubPropertyInfo>();
        subpropertyInfo.Add(new SubPropertyInfo { FieldReturn = Obdalin.CYTELIO.OM.Accounting.Asset.Names.Code, ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Accounting.Asset), PropertyReferenceFrom = Asset_AssetTransaction.Names.Asset_Id, PropertyReferenceTo = "Id", PropertyName = "Asset" });
        // This record's Id and the one-entry list go to GetSubCode, and its dictionary is returned
        // as is.
        return GetSubCode<Asset_AssetTransaction>(Id, subpropertyInfo);
    }

  }
}
