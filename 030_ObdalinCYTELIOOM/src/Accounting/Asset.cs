/*
 * Represents a fixed asset: code, name, description, depreciation settings and values, flags for
 * title, sold, locked and hidden rows, a memo, and links to a folder, a parent asset and an asset
 * category. Scalar setters go through SetProperty with keys from the nested Names class. Single
 * relations resolve through Bind from their Guid keys and write keys back through Set, while three
 * child lists (settings, transactions and asset-transaction links) load through BindList by this
 * asset's Id. GetMappings declares those same lists as delete-cascading children. The folder is
 * handled apart from the other relations: a cached folder overrides the stored key, and a local
 * lookup runs before Bind.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    public class Asset : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId, IHasLock, ILocalized, ILocReporting, ILocalizable
    {

        /// <summary>
        /// Keys whose values equal the member names. The setters pass them to SetProperty, and
        /// GetSubCodes uses Code, Folder_Id, Parent_Id and AssetCategory_Id as column names.
        /// Entries for the child lists and the localized forms name members marked DbIgnore or not
        /// declared here, and Id is listed although the Id property is inherited.
        /// </summary>
        public class Names
        {
            public static string Id
            {
                get { return "Id"; }
            }

            public static string Version
            {
                get { return "Version"; }
            }

            public static string Modified
            {
                get { return "Modified"; }
            }

            public static string ModifiedBy
            {
                get { return "ModifiedBy"; }
            }

            public static string Created
            {
                get { return "Created"; }
            }

            public static string CreatedBy
            {
                get { return "CreatedBy"; }
            }

            public static string Folder_Id
            {
                get { return "Folder_Id"; }
            }

            public static string Parent_Id
            {
                get { return "Parent_Id"; }
            }

            public static string AssetCategory_Id
            {
                get { return "AssetCategory_Id"; }
            }

            public static string Code
            {
                get { return "Code"; }
            }

            public static string Name
            {
                get { return "Name"; }
            }

            public static string Description
            {
                get { return "Description"; }
            }

            public static string DepreciationStartDate
            {
                get { return "DepreciationStartDate"; }
            }

            public static string LastDepreciationDate
            {
                get { return "LastDepreciationDate"; }
            }

            public static string DepreciationFrequency
            {
                get { return "DepreciationFrequency"; }
            }

            public static string ProrataDays
            {
                get { return "ProrataDays"; }
            }

            public static string NetValue
            {
                get { return "NetValue"; }
            }

            public static string IsTitle
            {
                get { return "IsTitle"; }
            }

            public static string IsFullAnnualCharge
            {
                get { return "IsFullAnnualCharge"; }
            }

            public static string IsDepreciable
            {
                get { return "IsDepreciable"; }
            }

            public static string IsSold
            {
                get { return "IsSold"; }
            }

            public static string Type
            {
                get { return "Type"; }
            }

            public static string IsLocked
            {
                get { return "IsLocked"; }
            }

            public static string IsHidden
            {
                get { return "IsHidden"; }
            }

            public static string MemoType
            {
                get { return "MemoType"; }
            }

            public static string Memo
            {
                get { return "Memo"; }
            }

            public static string NetValue2
            {
                get { return "NetValue2"; }
            }

            public static string CurrencyNetValue
            {
                get { return "CurrencyNetValue"; }
            }

            public static string ProrataType
            {
                get { return "ProrataType"; }
            }

            public static string IsEqualForEachMonth
            {
                get { return "IsEqualForEachMonth"; }
            }

            public static string Folder
            {
                get { return "Folder"; }
            }

            public static string Parent
            {
                get { return "Parent"; }
            }

            public static string AssetCategory
            {
                get { return "AssetCategory"; }
            }

            public static string AssetSettings
            {
                get { return "AssetSettings"; }
            }

            public static string AssetTransactions
            {
                get { return "AssetTransactions"; }
            }

            public static string AssetAssetTransactions
            {
                get { return "AssetAssetTransactions"; }
            }
            public static string Localized
            {
                get { return "Localized"; }
            }
            public static string NameLocalized
            {
                get { return "NameLocalized"; }
            }
            public static string DescriptionLocalized
            {
                get { return "DescriptionLocalized"; }
            }

            public static string Quantity
            {
                get { return "Quantity"; }
            }

            public static string CurrentQuantity
            {
                get { return "CurrentQuantity"; }
            }

        }

        /// <summary>
        /// Backing fields. DepreciationStartDate, NetValue, the flags and the enum fields are
        /// non-nullable and start at their defaults. LastDepreciationDate, ProrataDays, the
        /// secondary values and the quantities start as null, so for them null means never set, as
        /// distinct from zero.
        /// </summary>
        int _version;

        System.DateTime? _modified;

        System.Guid _modifiedBy;

        System.DateTime? _created;

        System.Guid _createdBy;

        System.Guid _folder_Id;

        System.Guid _parent_Id;

        System.Guid _assetCategory_Id;

        string _code;

        string _name;

        string _description;

        System.DateTime _depreciationStartDate;

        System.DateTime? _lastDepreciationDate;

        AssetDepreciationFrequency _depreciationFrequency;

        int? _prorataDays;

        decimal _netValue;

        bool _isTitle;

        bool _isFullAnnualCharge;

        bool _isDepreciable;

        bool _isSold;

        AssetType _type;

        bool _isLocked;

        bool _isHidden;

        MemoType _memoType;

        string _memo;

        decimal? _netValue2;

        decimal? _currencyNetValue;

        short? _prorataType;

        bool _isEqualForEachMonth;

        decimal? _quantity;

        decimal? _currentQuantity;

        /// <summary>
        /// Relation caches. The Folder_Id getter also reads _folder, so once it holds a folder,
        /// that folder's Id replaces the stored key wherever Folder_Id is read.
        /// </summary>
        Folder _folder;

        Asset _parent;

        AssetCategory _assetCategory;
        /// <summary>
        /// Declares the three child collections, each with its element type and the child column
        /// Asset_Id that points back at this asset, and marks all three Cascade.DeleteCascade. The
        /// first argument of each MapItem equals the name of the matching list property and its
        /// Names entry, and the child column matches the ReferenceColumn in that property's
        /// MetaInfo, so these must change together.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            return new List<MapItem>{
                new MapItem("AssetAssetTransactions", typeof(Asset_AssetTransaction),
				    Asset_AssetTransaction.Names.Asset_Id, Cascade.DeleteCascade, true, true)
                ,new MapItem("AssetTransactions", typeof(AssetTransaction),
				    AssetTransaction.Names.Asset_Id, Cascade.DeleteCascade, true, true)
                ,new MapItem("AssetSettings", typeof(AssetSetting),
				    AssetSetting.Names.Asset_Id, Cascade.DeleteCascade, true, true)
						};
        }

        /// <summary>
        /// Caches for the child lists; they hold null until handed by reference to BindList or
        /// SetList.
        /// </summary>
        IList<AssetSetting> _assetSettings;

        IList<AssetTransaction> _assetTransactions;

        IList<Asset_AssetTransaction> _assetAssetTransactions;
    

        public virtual int Version
        {
            get
            {
                return _version;
            }
            set
            {
                SetProperty(ref _version, Names.Version, value);
            }
        }

        public virtual System.DateTime? Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                SetProperty(ref _modified, Names.Modified, value);
            }
        }

        public virtual System.Guid ModifiedBy
        {
            get
            {
                return _modifiedBy;
            }
            set
            {
                SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }

        public virtual System.DateTime? Created
        {
            get
            {
                return _created;
            }
            set
            {
                SetProperty(ref _created, Names.Created, value);
            }
        }

        public virtual System.Guid CreatedBy
        {
            get
            {
                return _createdBy;
            }
            set
            {
                SetProperty(ref _createdBy, Names.CreatedBy, value);
            }
        }


        /// <summary>
        /// When a folder object is cached, its Id wins over the stored key.
        /// </summary>
        public virtual System.Guid Folder_Id
        {
            // Example: with _folder_Id holding key A and a cached folder whose Id is B, this
            // returns B. Nothing in this class clears _folder, so while a folder is cached a later
            // write to the key does not change what this getter reports.
            get
            {
                if (_folder == null)
                    return _folder_Id;
                else
                    return _folder.Id;
            }
            // Writes only _folder_Id, so the value read back does not change while _folder is
            // cached. The setter is internal, so only this assembly can change the key.
            internal set
            {
                SetProperty(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        /// <summary>
        /// Unlike Folder_Id, this getter returns the stored key even when a Parent object is
        /// cached.
        /// </summary>
        public virtual System.Guid Parent_Id
        {
            get
            {
                return _parent_Id;
            }
            set
            {
                SetProperty(ref _parent_Id, Names.Parent_Id, value);
            }
        }

        public virtual System.Guid AssetCategory_Id
        {
            get
            {
                return _assetCategory_Id;
            }
            set
            {
                SetProperty(ref _assetCategory_Id, Names.AssetCategory_Id, value);
            }
        }

        public virtual string Code
        {
            get
            {
                return _code;
            }
            set
            {
                SetProperty(ref _code, Names.Code, value);
            }
        }

        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty(ref _name, Names.Name, value);
            }
        }

        public virtual string Description
        {
            get
            {
                return _description;
            }
            set
            {
                SetProperty(ref _description, Names.Description, value);
            }
        }

        /// <summary>
        /// Non-nullable and listed in MandatoryField; an asset built without setting it holds
        /// default(DateTime).
        /// </summary>
        public virtual System.DateTime DepreciationStartDate
        {
            get
            {
                return _depreciationStartDate;
            }
            set
            {
                SetProperty(ref _depreciationStartDate, Names.DepreciationStartDate, value);
            }
        }

        /// <summary>
        /// Nullable, unlike DepreciationStartDate, so an asset can carry a start date with no last
        /// date recorded.
        /// </summary>
        public virtual System.DateTime? LastDepreciationDate
        {
            get
            {
                return _lastDepreciationDate;
            }
            set
            {
                SetProperty(ref _lastDepreciationDate, Names.LastDepreciationDate, value);
            }
        }

        public virtual AssetDepreciationFrequency DepreciationFrequency
        {
            get
            {
                return _depreciationFrequency;
            }
            set
            {
                SetProperty(ref _depreciationFrequency, Names.DepreciationFrequency, value);
            }
        }

        public virtual int? ProrataDays
        {
            get
            {
                return _prorataDays;
            }
            set
            {
                SetProperty(ref _prorataDays, Names.ProrataDays, value);
            }
        }

        public virtual decimal NetValue
        {
            get
            {
                return _netValue;
            }
            set
            {
                SetProperty(ref _netValue, Names.NetValue, value);
            }
        }

        public virtual bool IsTitle
        {
            get
            {
                return _isTitle;
            }
            set
            {
                SetProperty(ref _isTitle, Names.IsTitle, value);
            }
        }

        public virtual bool IsFullAnnualCharge
        {
            get
            {
                return _isFullAnnualCharge;
            }
            set
            {
                SetProperty(ref _isFullAnnualCharge, Names.IsFullAnnualCharge, value);
            }
        }

        public virtual bool IsDepreciable
        {
            get
            {
                return _isDepreciable;
            }
            set
            {
                SetProperty(ref _isDepreciable, Names.IsDepreciable, value);
            }
        }

        public virtual bool IsSold
        {
            get
            {
                return _isSold;
            }
            set
            {
                SetProperty(ref _isSold, Names.IsSold, value);
            }
        }

        public virtual AssetType Type
        {
            get
            {
                return _type;
            }
            set
            {
                SetProperty(ref _type, Names.Type, value);
            }
        }

        public virtual bool IsLocked
        {
            get
            {
                return _isLocked;
            }
            set
            {
                SetProperty(ref _isLocked, Names.IsLocked, value);
            }
        }

        public virtual bool IsHidden
        {
            get
            {
                return _isHidden;
            }
            set
            {
                SetProperty(ref _isHidden, Names.IsHidden, value);
            }
        }

        public virtual MemoType MemoType
        {
            get
            {
                return _memoType;
            }
            set
            {
                SetProperty(ref _memoType, Names.MemoType, value);
            }
        }

        public virtual string Memo
        {
            get
            {
                return _memo;
            }
            set
            {
                SetProperty(ref _memo, Names.Memo, value);
            }
        }

        /// <summary>
        /// NetValue2 and CurrencyNetValue are nullable while NetValue is not, so only these two can
        /// report that no value has been set.
        /// </summary>
        public virtual decimal? NetValue2
        {
            get
            {
                return _netValue2;
            }
            set
            {
                SetProperty(ref _netValue2, Names.NetValue2, value);
            }
        }

        public virtual decimal? CurrencyNetValue
        {
            get
            {
                return _currencyNetValue;
            }
            set
            {
                SetProperty(ref _currencyNetValue, Names.CurrencyNetValue, value);
            }
        }

        public virtual short? ProrataType
        {
            get
            {
                return _prorataType;
            }
            set
            {
                SetProperty(ref _prorataType, Names.ProrataType, value);
            }
        }

        public virtual bool IsEqualForEachMonth
        {
            get
            {
                return _isEqualForEachMonth;
            }
            set
            {
                SetProperty(ref _isEqualForEachMonth, Names.IsEqualForEachMonth, value);
            }
        }

        /// <summary>
        /// Built fresh on each read. This array and LocalizedColumns hold matching entries at
        /// matching positions: Name with LocData.Names.Name, and Description with
        /// LocData.Names.largestring0.
        /// </summary>
        public virtual string[] LocalizedProperties
        {
            get
            {
                return new string[]
                {
				    Names.Name, Names.Description
                };
            }
        }

        public virtual string[] LocalizedColumns
        {
            get
            {
                return new string[]
                {
				    LocData.Names.Name, LocData.Names.largestring0
                };
            }
        }

        /// <summary>
        /// A new list on each read, requiring Code and DepreciationStartDate. Both entries pass an
        /// empty relation name, since neither is the key of a relation property.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override System.Collections.Generic.List<MandatoryField> MandatoryField
        {
            get
            {
                return new System.Collections.Generic.List<MandatoryField>
			    {
				    new MandatoryField("Code",typeof(System.String),""),new MandatoryField("DepreciationStartDate",typeof(System.DateTime),"")
			    };
            }
        }

        public virtual decimal? Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                SetProperty(ref _quantity, Names.Quantity, value);
            }
        }

        public virtual decimal? CurrentQuantity
        {
            get
            {
                return _currentQuantity;
            }
            set
            {
                SetProperty(ref _currentQuantity, Names.CurrentQuantity, value);
            }
        }

        /// <summary>
        /// Read-only and not stored. It passes the Names key together with the current Name to
        /// GetLocalizedValue, so the result can change when either Name or the localized data
        /// changes.
        /// </summary>
        [DbIgnore]
        public string NameLocalized
        {
            get
            {
                return GetLocalizedValue(Names.Name, Name);
            }
        }

        /// <summary>
        /// Same as NameLocalized but for Description, which LocalizedColumns pairs with
        /// LocData.Names.largestring0.
        /// </summary>
        [DbIgnore]
        public string DescriptionLocalized
         {
             get
             {
                 return GetLocalizedValue(Names.Description, Description);
             }
         }

        /// <summary>
        /// The local folder when Folder_Id is empty or names it, else bound from Folder_Id; a
        /// folder assigned through the internal setter is kept. The property is not serialized.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            get
            {
                // The local lookup runs only while the cache is empty, and its result is stored,
                // so a found folder is reused on later reads and also takes over Folder_Id. It
                // reads the field _folder_Id, which here equals Folder_Id because the cache is
                // empty.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
                // Bind runs only when the local lookup returned null. It gets the same key but not
                // the flag and name that the other relation getters pass.
                return _folder ?? Bind(ref _folder, _folder_Id);
            }
            internal set
            {
                // The lambda writes the key through the internal Folder_Id setter, which keeps
                // _folder_Id in step with the assigned folder.
                Set(ref _folder, value, p => Folder_Id = p, false, "Folder");
            }
        }

        /// <summary>
        /// Self-reference: Parent_Id holds another Asset's Id, and the getter binds it into its own
        /// cache. The ObdaLinSerializeCustomDisplay attribute names Parent_Id as its reference
        /// field.
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Parent", ReferenceField = "Parent_Id")]
        [MetaInfo(PropertyName = "Parent", ColumnId = "Parent_Id", PropertyType = "Asset")]
        public Asset Parent
        {
            get
            {
                return Bind(ref _parent, Parent_Id, false, "Parent");
            }
            set
            {
                Set(ref _parent, value, p => Parent_Id = p, false, "Parent");
            }
        }

        /// <summary>
        /// Same pattern as Parent, keyed on AssetCategory_Id with its own cache.
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "AssetCategory", ReferenceField = "AssetCategory_Id")]
        [MetaInfo(PropertyName = "AssetCategory", ColumnId = "AssetCategory_Id", PropertyType = "AssetCategory")]
        public AssetCategory AssetCategory
        {
            get
            {
                return Bind(ref _assetCategory, AssetCategory_Id, false, "AssetCategory");
            }
            set
            {
                Set(ref _assetCategory, value, p => AssetCategory_Id = p, false, "AssetCategory");
            }
        }

        /// <summary>
        /// BindList receives the child column AssetSetting.Names.Asset_Id and this asset's Id,
        /// which selects children whose Asset_Id equals Id. The getter and SetList both pass true
        /// and the property name. The other two lists follow the same shape with their own child
        /// types.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "AssetSettings", IsList = true, PropertyType = "AssetSetting", ReferenceColumn = "Asset_Id", ColumnId = "Id")]
        public virtual IList<AssetSetting> AssetSettings
        {
            get
            {
                return BindList(ref _assetSettings, AssetSetting.Names.Asset_Id, Id, true, null, "AssetSettings");
            }
            set
            {
                SetList(ref _assetSettings, value, true, "AssetSettings");
            }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "AssetTransactions", IsList = true, PropertyType = "AssetTransaction", ReferenceColumn = "Asset_Id", ColumnId = "Id")]
        public virtual IList<AssetTransaction> AssetTransactions
        {
            get
            {
                return BindList(ref _assetTransactions, AssetTransaction.Names.Asset_Id, Id, true, null, "AssetTransactions");
            }
            set
            {
                SetList(ref _assetTransactions, value, true, "AssetTransactions");
            }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "AssetAssetTransactions", IsList = true, PropertyType = "Asset_AssetTransaction", ReferenceColumn = "Asset_Id", ColumnId = "Id")]
        public virtual IList<Asset_AssetTransaction> AssetAssetTransactions
        {
            get
            {
                return BindList(ref _assetAssetTransactions, Asset_AssetTransaction.Names.Asset_Id, Id, true, null, "AssetAssetTransactions");
            }
            set
            {
                SetList(ref _assetAssetTransactions, value, true, "AssetAssetTransactions");
            }
        }

        /// <summary>
        /// Copies the stored scalar and key values under the same Id, so the copy stands for the
        /// same record. Cached relations and child lists are not copied and load again from the
        /// copied keys. Folder_Id is read through its getter, so if a folder is cached, the clone
        /// receives that folder's Id as its key.
        /// </summary>
        public Asset CloneObject()
        {
            return new Asset
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                Parent_Id = this.Parent_Id,
                AssetCategory_Id = this.AssetCategory_Id,
                Code = this.Code,
                Name = this.Name,
                Description = this.Description,
                DepreciationStartDate = this.DepreciationStartDate,
                LastDepreciationDate = this.LastDepreciationDate,
                DepreciationFrequency = this.DepreciationFrequency,
                ProrataDays = this.ProrataDays,
                NetValue = this.NetValue,
                IsTitle = this.IsTitle,
                IsFullAnnualCharge = this.IsFullAnnualCharge,
                IsDepreciable = this.IsDepreciable,
                IsSold = this.IsSold,
                Type = this.Type,
                IsLocked = this.IsLocked,
                IsHidden = this.IsHidden,
                MemoType = this.MemoType,
                Memo = this.Memo,
                NetValue2 = this.NetValue2,
                CurrencyNetValue = this.CurrencyNetValue,
                ProrataType = this.ProrataType,
                IsEqualForEachMonth = this.IsEqualForEachMonth,
            };
        }

        /// <summary>
        /// Builds three lookups, each naming a key column on this asset, the type it points to, the
        /// target column Id and the field to return, then passes them with this asset's Id to
        /// GetSubCode. Folder.Names resolves to the Folder type, not the property, so building the
        /// list does not run the local lookup in the Folder getter.
        /// </summary>
        public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> subs = new List<SubPropertyInfo>();

            SubPropertyInfo subInfo = new SubPropertyInfo();
            subInfo.FieldReturn = Folder.Names.Code;
            subInfo.ObjectPropertyType = typeof(Folder);
            subInfo.PropertyReferenceFrom = Names.Folder_Id;
            subInfo.PropertyReferenceTo = "Id";
            subInfo.PropertyName = "Folder";
            subs.Add(subInfo);

            SubPropertyInfo subInfo1 = new SubPropertyInfo();
            // Names.Code here is Asset's own key, since the parent is another Asset.
            subInfo1.FieldReturn = Names.Code;
            subInfo1.ObjectPropertyType = typeof(Asset);
            subInfo1.PropertyReferenceFrom = Names.Parent_Id;
            subInfo1.PropertyReferenceTo = "Id";
            subInfo1.PropertyName = "Parent";
            subs.Add(subInfo1);

            SubPropertyInfo subInfo2 = new SubPropertyInfo();
            // The category entry targets AssetCategory rows through AssetCategory_Id and reports
            // under the name AssetCategory.
            subInfo2.FieldReturn = FolderCategory.Names.Code;
            subInfo2.ObjectPropertyType = typeof(AssetCategory);
            subInfo2.PropertyReferenceFrom = Names.AssetCategory_Id;
            subInfo2.PropertyReferenceTo = "Id";
            subInfo2.PropertyName = "AssetCategory";
            subs.Add(subInfo2);

            return GetSubCode<Asset>(Id, subs);
        }
    }
}
