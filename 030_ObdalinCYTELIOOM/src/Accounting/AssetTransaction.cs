/*
 * Holds one asset operation: ids of the asset and of the AssetSetting it uses, an operation type,
 * an optional number of periods, three comment texts and a child list of AssetTransaction_GLTrans
 * rows. Scalar writes go through SetProperty keyed by the nested Names class. Folder, Asset and
 * AssetSetting resolve from their ids through Bind, and the child list resolves through BindList
 * keyed on this record's Id. GetMappings declares that child list to the base class with
 * Cascade.All. CloneObject copies values only, and GetSubCodes describes Code lookups for the
 * folder and the asset.
 */
namespace Obdalin.CYTELIO.OM.Accounting
{
    using System;
    using System.Collections.Generic;

    public class AssetTransaction : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        /// <summary>
        /// Each property returns its own member name via nameof, for example Names.AssetSetting_Id
        /// yields "AssetSetting_Id". Renaming an entity property therefore needs the matching Names
        /// member renamed too.
        /// </summary>
        public class Names
        {
            public static string Id
            {
                get
                {
                    return nameof(Id);
                }
            }

            public static string Version
            {
                get
                {
                    return nameof(Version);
                }
            }

            public static string Modified
            {
                get
                {
                    return nameof(Modified);
                }
            }

            public static string ModifiedBy
            {
                get
                {
                    return nameof(ModifiedBy);
                }
            }

            public static string Created
            {
                get
                {
                    return nameof(Created);
                }
            }

            public static string CreatedBy
            {
                get
                {
                    return nameof(CreatedBy);
                }
            }

            public static string Folder_Id
            {
                get
                {
                    return nameof(Folder_Id);
                }
            }

            public static string Asset_Id
            {
                get
                {
                    return nameof(Asset_Id);
                }
            }

            public static string AssetSetting_Id
            {
                get
                {
                    return nameof(AssetSetting_Id);
                }
            }

            public static string OperationType
            {
                get
                {
                    return nameof(OperationType);
                }
            }

            public static string DepreciationNoOfPeriod
            {
                get
                {
                    return nameof(DepreciationNoOfPeriod);
                }
            }

            public static string CommentBooking
            {
                get
                {
                    return nameof(CommentBooking);
                }
            }

            public static string CommentBooking2
            {
                get
                {
                    return nameof(CommentBooking2);
                }
            }

            public static string CommentExternal
            {
                get
                {
                    return nameof(CommentExternal);
                }
            }

            public static string Folder
            {
                get
                {
                    return nameof(Folder);
                }
            }

            public static string Asset
            {
                get
                {
                    return nameof(Asset);
                }
            }

            public static string AssetSetting
            {
                get
                {
                    return nameof(AssetSetting);
                }
            }
            public static string AssetTransactionGLTransactions
            {
                get
                {
                    return nameof(AssetTransactionGLTransactions);
                }
            }
        }

        /// <summary>
        /// Ids default to Guid.Empty, Modified, Created and DepreciationNoOfPeriod to null, and the
        /// comment strings to null until set.
        /// </summary>
        private int _version;
        private Nullable<DateTime> _modified;
        private Guid _modifiedBy;
        private Nullable<DateTime> _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _asset_Id;
        private Guid _assetSetting_Id;
        private AssetOperationType _operationType;
        private Nullable<int> _depreciationNoOfPeriod;
        private string _commentBooking;
        private string _commentBooking2;
        private string _commentExternal;
        private Folder _folder;
        private Asset _asset;
        private AssetSetting _assetSetting;
        /// <summary>
        /// Cache for the child rows, passed by reference to both BindList and SetList.
        /// </summary>
        private IList<AssetTransaction_GLTrans> _assetTransactionGLTransactions;
        internal override IList<MapItem> GetMappings()
        {
            // Declares one child collection: the property name via nameof (here the
            // AssetTransactionGLTransactions property itself), the child type, the child's
            // AssetTransaction_Id column as the link back to this record's Id, and Cascade.All.
            return new List<MapItem>()
            {
               new MapItem(nameof(AssetTransactionGLTransactions), typeof(AssetTransaction_GLTrans), AssetTransaction_GLTrans.Names.AssetTransaction_Id, Cascade.All,  true, true),
            };
        }
        /// <summary>
        /// Mandatory  - Concurrency token 
        /// </summary>
        public virtual int Version
        {
            get
            {
                return this._version;
            }

            set
            {
                SetProperty(ref this._version, Names.Version, value);
            }
        }

        /// <summary>
        /// Mandatory  - Modification timestamp
        /// </summary>
        public virtual Nullable<DateTime> Modified
        {
            get
            {
                return this._modified;
            }

            set
            {
                SetProperty(ref this._modified, Names.Modified, value);
            }
        }

        /// <summary>
        /// Mandatory  - The user that made the modification
        /// </summary>
        public virtual Guid ModifiedBy
        {
            get
            {
                return this._modifiedBy;
            }

            set
            {
                SetProperty(ref this._modifiedBy, Names.ModifiedBy, value);
            }
        }

        /// <summary>
        /// Mandatory  - Creation timestamp
        /// </summary>
        public virtual Nullable<DateTime> Created
        {
            get
            {
                return this._created;
            }

            set
            {
                SetProperty(ref this._created, Names.Created, value);
            }
        }

        /// <summary>
        /// Mandatory  - The user that created this record
        /// </summary>
        public virtual Guid CreatedBy
        {
            get
            {
                return this._createdBy;
            }

            set
            {
                SetProperty(ref this._createdBy, Names.CreatedBy, value);
            }
        }

        /// <summary>
        /// Mandatory  - The folder reference
        /// </summary>
        public virtual Guid Folder_Id
        {
            get
            {
                // As in AssetSetting, a cached folder's Id wins over _folder_Id, and writing
                // Folder_Id alone does not replace the cached object.
                if (this._folder == null)
                {
                    return this._folder_Id;
                }

                return this._folder.Id;
            }

            internal set
            {
                SetProperty(ref this._folder_Id, Names.Folder_Id, value);
            }
        }

        /// <summary>
        /// Mandatory  - The assed that was posted
        /// </summary>
        public virtual Guid Asset_Id
        {
            get
            {
                return this._asset_Id;
            }

            set
            {
                SetProperty(ref this._asset_Id, Names.Asset_Id, value);
            }
        }

        /// <summary>
        /// Mandatory  - Asset settings reference
        /// </summary>
        public virtual Guid AssetSetting_Id
        {
            get
            {
                // Stored independently of Asset_Id; nothing in this class derives either id from
                // the other or from the referenced AssetSetting, so callers set both.
                return this._assetSetting_Id;
            }

            set
            {
                SetProperty(ref this._assetSetting_Id, Names.AssetSetting_Id, value);
            }
        }

        public virtual AssetOperationType OperationType
        {
            get
            {
                return this._operationType;
            }

            set
            {
                SetProperty(ref this._operationType, Names.OperationType, value);
            }
        }

        public virtual Nullable<int> DepreciationNoOfPeriod
        {
            // Nullable, so null is distinct from 0 periods; it is not listed in MandatoryField.
            get
            {
                return this._depreciationNoOfPeriod;
            }

            set
            {
                SetProperty(ref this._depreciationNoOfPeriod, Names.DepreciationNoOfPeriod, value);
            }
        }

        public virtual string CommentBooking
        {
            // None of the three comment texts is listed in MandatoryField, so each may stay null.
            get
            {
                return this._commentBooking;
            }

            set
            {
                SetProperty(ref this._commentBooking, Names.CommentBooking, value);
            }
        }

        public virtual string CommentBooking2
        {
            get
            {
                return this._commentBooking2;
            }

            set
            {
                SetProperty(ref this._commentBooking2, Names.CommentBooking2, value);
            }
        }

        public virtual string CommentExternal
        {
            get
            {
                return this._commentExternal;
            }

            set
            {
                SetProperty(ref this._commentExternal, Names.CommentExternal, value);
            }
        }

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Rebuilt on every read. Only Asset_Id and AssetSetting_Id are required; each is
                // shown through its navigation property.
                return new List<MandatoryField>() {
                        { new MandatoryField($"{Names.Asset_Id}", typeof(Guid), $"{Names.Asset}" )},
                        { new MandatoryField($"{Names.AssetSetting_Id}", typeof(Guid), $"{Names.AssetSetting}" )}
                        };
            }
        }       

        /// <summary>
        /// Mandatory  - The folder reference
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = nameof(Folder), ColumnId = nameof(Folder_Id), PropertyType = "Folder")]
        public Folder Folder
        {
            get
            {
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (this._folder == null) this._folder = DataProviderUtilities.GetLocalFolder(this._folder_Id);
                // As in AssetSetting, a folder cached here also becomes the source of Folder_Id.
                return this._folder ?? Bind(ref this._folder, this._folder_Id);
            }

            internal set
            {
                this.Set(ref this._folder, value, p => this.Folder_Id = p);
            }
        }

        /// <summary>
        /// Mandatory  - The asset that was posted
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = nameof(Asset), ColumnId = nameof(Asset_Id), PropertyType = "Asset")]
        public Asset Asset
        {
            get
            {
                return this.Bind(ref this._asset, this.Asset_Id);
            }

            set
            {
                this.Set(ref this._asset, value, p => this.Asset_Id = p);
            }
        }


        /// <summary>
        /// Marked DbIgnore with MetaInfo naming AssetSetting_Id as its column, so the setting
        /// object is resolved from that id through Bind.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = nameof(AssetSetting), ColumnId = nameof(AssetSetting_Id), PropertyType = "AssetSetting")]
        public AssetSetting AssetSetting
        {
            get
            {
                return this.Bind(ref this._assetSetting, this.AssetSetting_Id);
            }

            set
            {
                this.Set(ref this._assetSetting, value, p => this.AssetSetting_Id = p);
            }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = nameof(AssetTransactionGLTransactions), IsList = true, PropertyType = "AssetTransaction_GLTrans", ReferenceColumn = "AssetTransaction_Id", ColumnId = nameof(Id))]
        public virtual IList<AssetTransaction_GLTrans> AssetTransactionGLTransactions
        {
            get
            {
                // BindList receives the child's AssetTransaction_Id column name and this record's
                // Id as the value. For example, for a transaction with Id X, the key pair is
                // AssetTransaction_Id and X. The propertyName literal must match
                // nameof(AssetTransactionGLTransactions) in GetMappings and the MetaInfo
                // PropertyName, so a rename must also change the literal here and in the setter.
                return this.BindList(ref this._assetTransactionGLTransactions, AssetTransaction_GLTrans.Names.AssetTransaction_Id, this.Id, includeNull: true, propertyName: "AssetTransactionGLTransactions");
            }

            set
            {
                // SetList receives the same cache field and the same property-name literal as the
                // getter.
                this.SetList(ref this._assetTransactionGLTransactions, value, true, propertyName: "AssetTransactionGLTransactions");
            }
        }

        public AssetTransaction CloneObject()
        {
            // The child list is not copied. Because Id is copied, the clone's list getter passes
            // the same Id to BindList as the original does. Folder_Id is read through its getter,
            // so a cached folder's Id is what the clone receives.
            return new AssetTransaction
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                Asset_Id = this.Asset_Id,
                AssetSetting_Id = this.AssetSetting_Id,
                OperationType = this.OperationType,
                DepreciationNoOfPeriod = this.DepreciationNoOfPeriod,
                CommentBooking = this.CommentBooking,
                CommentBooking2 = this.CommentBooking2,
                CommentExternal = this.CommentExternal,
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            // Only the folder and the asset are described; AssetSetting_Id gets no Code lookup
            // here.
            List<SubPropertyInfo> subProperty = new List<SubPropertyInfo>();

            SubPropertyInfo itemFolder = new SubPropertyInfo();
            // Folder.Names resolves to the Folder type's nested class, not to the Folder property,
            // so no folder is bound while building this list.
            itemFolder.FieldReturn = Folder.Names.Code;
            itemFolder.ObjectPropertyType = typeof(Folder);
            itemFolder.PropertyReferenceFrom = Names.Folder_Id;
            itemFolder.PropertyReferenceTo = nameof(this.Id);
            itemFolder.PropertyName = Names.Folder;
            subProperty.Add(itemFolder);

            SubPropertyInfo itemAsset = new SubPropertyInfo();
            itemAsset.FieldReturn = Asset.Names.Code;
            itemAsset.ObjectPropertyType = typeof(Asset);
            itemAsset.PropertyReferenceFrom = Names.Asset_Id;
            itemAsset.PropertyReferenceTo = nameof(this.Id);
            itemAsset.PropertyName = Names.Asset;
            subProperty.Add(itemAsset);

            // Passes this record's Id and the two descriptions to GetSubCode with AssetTransaction
            // as the type argument, and returns its dictionary unchanged.
            return this.GetSubCode<AssetTransaction>(this.Id, subProperty);
        }
    }
}
