/*
 * Holds the depreciation settings record for one asset: raw Guid reference columns, the
 * depreciation method and rate, a hidden flag and audit fields. It also has lazily bound
 * navigation properties for the folder, the asset, the start and end periods and four GL accounts.
 * Every scalar setter writes through SetProperty with a key from the nested Names class. Each
 * navigation getter hands its id to Bind, and each navigation setter gives Set a callback that
 * writes the id back, so the ids and the objects stay paired. MandatoryField lists the required
 * values, CloneObject copies values without bound objects, and GetSubCodes describes how to fetch
 * the Code of each referenced folder, asset and account.
 */
namespace Obdalin.CYTELIO.OM.Accounting
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Id is not declared in this class yet is read and written by CloneObject and GetSubCodes, so
    /// it is inherited from BaseOM.
    /// </summary>
    public class AssetSetting : BaseOM, IHasId, IVersionOM, IHidden, IAuditLog, IHasFolderId
    {
        /// <summary>
        /// Each property returns nameof of itself, which is the literal member name; for example
        /// Names.GLAccount2_Id yields "GLAccount2_Id". These strings are the keys passed to
        /// SetProperty, MandatoryField and SubPropertyInfo. Because nameof here names the Names
        /// member and not the entity property, renaming an entity property without renaming its
        /// Names member keeps the old string in use.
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

            public static string BookPeriod_Id
            {
                get
                {
                    return nameof(BookPeriod_Id);
                }
            }

            public static string BookPeriod2_Id
            {
                get
                {
                    return nameof(BookPeriod2_Id);
                }
            }

            public static string GLAccount_Id
            {
                get
                {
                    return nameof(GLAccount_Id);
                }
            }

            public static string GLAccount2_Id
            {
                get
                {
                    return nameof(GLAccount2_Id);
                }
            }

            public static string GLAccount3_Id
            {
                get
                {
                    return nameof(GLAccount3_Id);
                }
            }

            public static string GLAccount4_Id
            {
                get
                {
                    return nameof(GLAccount4_Id);
                }
            }

            public static string DepreciationMethod
            {
                get
                {
                    return nameof(DepreciationMethod);
                }
            }

            public static string DepreciationRate
            {
                get
                {
                    return nameof(DepreciationRate);
                }
            }

            public static string IsHidden
            {
                get
                {
                    return nameof(IsHidden);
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

            public static string BookPeriodStart
            {
                get
                {
                    return nameof(BookPeriodStart);
                }
            }

            public static string BookPeriodEnd
            {
                get
                {
                    return nameof(BookPeriodEnd);
                }
            }

            public static string FixedAssetAccount
            {
                get
                {
                    return nameof(FixedAssetAccount);
                }
            }

            public static string DepreciationAccount
            {
                get
                {
                    return nameof(DepreciationAccount);
                }
            }

            public static string RevaluationAccount
            {
                get
                {
                    return nameof(RevaluationAccount);
                }
            }

            public static string DepreciationAllocationAccount
            {
                get
                {
                    return nameof(DepreciationAllocationAccount);
                }
            }
        }

        /// <summary>
        /// Backing fields start at their type defaults until set: Guid ids at Guid.Empty, Modified
        /// and Created at null, DepreciationRate at 0 and IsHidden at false.
        /// </summary>
        private int _version;
        private Nullable<DateTime> _modified;
        private Guid _modifiedBy;
        private Nullable<DateTime> _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _asset_Id;
        private Guid _bookPeriod_Id;
        private Guid _bookPeriod2_Id;
        private Guid _gLAccount_Id;
        private Guid _gLAccount2_Id;
        private Guid _gLAccount3_Id;
        private Guid _gLAccount4_Id;
        private AssetDepreciationMethod _depreciationMethod;
        private decimal _depreciationRate;
        private bool _isHidden;
        /// <summary>
        /// Caches for the referenced objects. They are filled by the navigation getters or setters,
        /// and CloneObject does not copy them.
        /// </summary>
        private Folder _folder;
        private Asset _asset;
        private Period _bookPeriodStart;
        private Period _bookPeriodEnd;
        private GLAccount _fixedAssetAccount;
        private GLAccount _depreciationAccount;
        private GLAccount _revaluationAccount;
        private GLAccount _depreciationAllocationAccount;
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
                // Each scalar setter in this class passes the field by reference and its Names key
                // to SetProperty instead of assigning the field directly, so all writes follow one
                // path.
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
                // A cached folder object wins over the raw id. For example, if _folder_Id holds A
                // but the cached _folder has Id B, this getter returns B.
                if (this._folder == null)
                {
                    return this._folder_Id;
                }

                return this._folder.Id;
            }

            // Writing this setter alone leaves a cached _folder in place, so the getter keeps
            // returning that folder's Id; change the folder through the Folder setter instead.
            // Both setters are internal, so code outside this assembly cannot move the record to
            // another folder.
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
                // Unlike Folder_Id, this getter always returns the stored id even when an Asset
                // object is cached, and the Asset getter resolves from this id.
                return this._asset_Id;
            }

            set
            {
                SetProperty(ref this._asset_Id, Names.Asset_Id, value);
            }
        }

        /// <summary>
        /// Mandatory  - Period start
        /// </summary>
        public virtual Guid BookPeriod_Id
        {
            get
            {
                return this._bookPeriod_Id;
            }

            set
            {
                SetProperty(ref this._bookPeriod_Id, Names.BookPeriod_Id, value);
            }
        }

        /// <summary>
        /// Optional - Period end
        /// </summary>
        public virtual Guid BookPeriod2_Id
        {
            get
            {
                return this._bookPeriod2_Id;
            }

            set
            {
                SetProperty(ref this._bookPeriod2_Id, Names.BookPeriod2_Id, value);
            }
        }

        /// <summary>
        /// Optional - Fixed assed account
        /// </summary>
        public virtual Guid GLAccount_Id
        {
            get
            {
                return this._gLAccount_Id;
            }

            set
            {
                SetProperty(ref this._gLAccount_Id, Names.GLAccount_Id, value);
            }
        }

        /// <summary>
        /// Optional - Depreciation account (credit account during posting)
        /// </summary>
        public virtual Guid GLAccount2_Id
        {
            get
            {
                return this._gLAccount2_Id;
            }

            set
            {
                SetProperty(ref this._gLAccount2_Id, Names.GLAccount2_Id, value);
            }
        }

        /// <summary>
        /// Optional - Revaluation account (debit account during posting)
        /// </summary>
        public virtual Guid GLAccount3_Id
        {
            get
            {
                return this._gLAccount3_Id;
            }

            set
            {
                SetProperty(ref this._gLAccount3_Id, Names.GLAccount3_Id, value);
            }
        }

        /// <summary>
        /// Optional - Depreciation allocation account
        /// </summary>
        public virtual Guid GLAccount4_Id
        {
            get
            {
                return this._gLAccount4_Id;
            }

            set
            {
                SetProperty(ref this._gLAccount4_Id, Names.GLAccount4_Id, value);
            }
        }

        /// <summary>
        /// Not listed in MandatoryField; when never set, it holds the enum's zero value.
        /// </summary>
        public virtual AssetDepreciationMethod DepreciationMethod
        {
            get
            {
                return this._depreciationMethod;
            }

            set
            {
                SetProperty(ref this._depreciationMethod, Names.DepreciationMethod, value);
            }
        }

        /// <summary>
        /// Mandatory  - Depreciation rate in %
        /// </summary>
        public virtual decimal DepreciationRate
        {
            get
            {
                return this._depreciationRate;
            }

            set
            {
                SetProperty(ref this._depreciationRate, Names.DepreciationRate, value);
            }
        }

        /// <summary>
        /// Is this row hidden by the user without posting it ?
        /// </summary>
        public virtual bool IsHidden
        {
            get
            {
                return this._isHidden;
            }

            set
            {
                SetProperty(ref this._isHidden, Names.IsHidden, value);
            }
        }

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on every read, so changes to the returned list are not kept.
                // Each entry gives the property name, its CLR type and the navigation property
                // that displays it. DepreciationRate has no navigation, so its display name is the
                // empty interpolated string. BookPeriod2_Id, the four GLAccount ids and
                // DepreciationMethod are not listed.
                return new List<MandatoryField>() {
                        { new MandatoryField($"{Names.Asset_Id}", typeof(Guid), $"{Names.Asset}" )},
                        { new MandatoryField($"{Names.BookPeriod_Id}", typeof(Guid), $"{Names.BookPeriodStart}" )},
                        { new MandatoryField($"{Names.DepreciationRate}", typeof(decimal), $"" )}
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
                // Once _folder is non-null, Folder_Id reports _folder.Id, so a folder obtained
                // here also changes what Folder_Id returns from then on.
                return this._folder ?? Bind(ref this._folder, this._folder_Id);
            }

            internal set
            {
                // Set receives a callback that writes the new value into Folder_Id through its
                // internal setter, which keeps the cached object and the raw id paired.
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
                // Marked DbIgnore with MetaInfo naming Asset_Id as its column, so the object is
                // resolved from the id rather than stored itself; the _asset field is passed by
                // reference as the cache.
                return this.Bind(ref this._asset, this.Asset_Id);
            }

            set
            {
                // The callback keeps Asset_Id matched to the assigned object.
                this.Set(ref this._asset, value, p => this.Asset_Id = p);
            }
        }

        /// <summary>
        /// Mandatory  - Period start
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = nameof(BookPeriodStart), ReferenceField = nameof(BookPeriod_Id))]
        [MetaInfo(PropertyName = nameof(BookPeriodStart), ColumnId = nameof(BookPeriod_Id), PropertyType = "Period")]
        public Period BookPeriodStart
        {
            get
            {
                // The start period pairs with BookPeriod_Id and the end period pairs with
                // BookPeriod2_Id. MetaInfo and ObdaLinSerializeCustomDisplay record this same
                // pairing, so keep all three in agreement when editing.
                return this.Bind(ref this._bookPeriodStart, this.BookPeriod_Id);
            }

            set
            {
                this.Set(ref this._bookPeriodStart, value, p => this.BookPeriod_Id = p);
            }
        }

        /// <summary>
        /// Optional - Period end
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = nameof(BookPeriodEnd), ReferenceField = nameof(BookPeriod2_Id))]
        [MetaInfo(PropertyName = nameof(BookPeriodEnd), ColumnId = nameof(BookPeriod2_Id), PropertyType = "Period")]
        public Period BookPeriodEnd
        {
            get
            {
                // Bound from BookPeriod2_Id, which is optional and may still be Guid.Empty.
                return this.Bind(ref this._bookPeriodEnd, this.BookPeriod2_Id);
            }

            set
            {
                this.Set(ref this._bookPeriodEnd, value, p => this.BookPeriod2_Id = p);
            }
        }

        /// <summary>
        /// Optional - Fixed assed account
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = nameof(FixedAssetAccount), ReferenceField = nameof(GLAccount_Id))]
        [MetaInfo(PropertyName = nameof(FixedAssetAccount), ColumnId = nameof(GLAccount_Id), PropertyType = "GLAccount")]
        public GLAccount FixedAssetAccount
        {
            get
            {
                // The numbered GL ids map as follows: GLAccount_Id to FixedAssetAccount,
                // GLAccount2_Id to DepreciationAccount, GLAccount3_Id to RevaluationAccount and
                // GLAccount4_Id to DepreciationAllocationAccount. The same mapping appears again
                // in the attributes and in GetSubCodes.
                return this.Bind(ref this._fixedAssetAccount, this.GLAccount_Id);
            }

            set
            {
                this.Set(ref this._fixedAssetAccount, value, p => this.GLAccount_Id = p);
            }
        }

        /// <summary>
        /// Depreciation account (credit account during posting)
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = nameof(DepreciationAccount), ReferenceField = nameof(GLAccount2_Id))]
        [MetaInfo(PropertyName = nameof(DepreciationAccount), ColumnId = nameof(GLAccount2_Id), PropertyType = "GLAccount")]
        public GLAccount DepreciationAccount
        {
            get
            {
                // Bound from GLAccount2_Id, not from GLAccount_Id.
                return this.Bind(ref this._depreciationAccount, this.GLAccount2_Id);
            }

            set
            {
                this.Set(ref this._depreciationAccount, value, p => this.GLAccount2_Id = p);
            }
        }

        /// <summary>
        /// Revaluation account (debit account during posting)
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = nameof(RevaluationAccount), ReferenceField = nameof(GLAccount3_Id))]
        [MetaInfo(PropertyName = nameof(RevaluationAccount), ColumnId = nameof(GLAccount3_Id), PropertyType = "GLAccount")]
        public GLAccount RevaluationAccount
        {
            get
            {
                // Bound from GLAccount3_Id.
                return this.Bind(ref this._revaluationAccount, this.GLAccount3_Id);
            }

            set
            {
                this.Set(ref this._revaluationAccount, value, p => this.GLAccount3_Id = p);
            }
        }

        /// <summary>
        /// Depreciation allocation account
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = nameof(DepreciationAllocationAccount), ReferenceField = nameof(GLAccount4_Id))]
        [MetaInfo(PropertyName = nameof(DepreciationAllocationAccount), ColumnId = nameof(GLAccount4_Id), PropertyType = "GLAccount")]
        public GLAccount DepreciationAllocationAccount
        {
            get
            {
                // Bound from GLAccount4_Id.
                return this.Bind(ref this._depreciationAllocationAccount, this.GLAccount4_Id);
            }

            set
            {
                this.Set(ref this._depreciationAllocationAccount, value, p => this.GLAccount4_Id = p);
            }
        }

        public AssetSetting CloneObject()
        {
            // Copies Id and every scalar and id value through the public setters, so each write
            // goes through SetProperty on the new instance. No cached navigation object is copied,
            // so the clone resolves them again through Bind on first read. Folder_Id is read
            // through its getter, so if a folder object is cached, the clone receives that
            // folder's Id rather than the raw _folder_Id.
            return new AssetSetting
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                Asset_Id = this.Asset_Id,
                BookPeriod_Id = this.BookPeriod_Id,
                BookPeriod2_Id = this.BookPeriod2_Id,
                GLAccount_Id = this.GLAccount_Id,
                GLAccount2_Id = this.GLAccount2_Id,
                GLAccount3_Id = this.GLAccount3_Id,
                GLAccount4_Id = this.GLAccount4_Id,
                DepreciationMethod = this.DepreciationMethod,
                DepreciationRate = this.DepreciationRate,
                IsHidden = this.IsHidden,
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            // Each SubPropertyInfo describes one reference: take the FieldReturn column of
            // ObjectPropertyType where its PropertyReferenceTo column ("Id") equals this record's
            // PropertyReferenceFrom column, and report it under PropertyName. For example, the
            // fixed-asset entry takes the Code of the GLAccount whose Id equals GLAccount_Id,
            // under "FixedAssetAccount". Six references are listed; the two period references are
            // not.
            List<SubPropertyInfo> subProperty = new List<SubPropertyInfo>();

            SubPropertyInfo itemFolder = new SubPropertyInfo();
            // Under C#'s rule for a member named like its type, Folder.Names resolves to the
            // Folder type's nested class. This reads a static string and does not run the Folder
            // getter, and the same holds for Asset.Names below.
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

            SubPropertyInfo itemFixedAssetAccount = new SubPropertyInfo();
            // All four account entries take the Code name from BaseGLAccount.Names, while their
            // object type is GLAccount.
            itemFixedAssetAccount.FieldReturn = BaseGLAccount.Names.Code;
            itemFixedAssetAccount.ObjectPropertyType = typeof(GLAccount);
            itemFixedAssetAccount.PropertyReferenceFrom = Names.GLAccount_Id;
            itemFixedAssetAccount.PropertyReferenceTo = nameof(this.Id);
            itemFixedAssetAccount.PropertyName = Names.FixedAssetAccount;
            subProperty.Add(itemFixedAssetAccount);

            SubPropertyInfo itemDepreciationAccount = new SubPropertyInfo();
            itemDepreciationAccount.FieldReturn = BaseGLAccount.Names.Code;
            itemDepreciationAccount.ObjectPropertyType = typeof(GLAccount);
            itemDepreciationAccount.PropertyReferenceFrom = Names.GLAccount2_Id;
            itemDepreciationAccount.PropertyReferenceTo = nameof(this.Id);
            itemDepreciationAccount.PropertyName = Names.DepreciationAccount;
            subProperty.Add(itemDepreciationAccount);

            SubPropertyInfo itemRevaluationAccount = new SubPropertyInfo();
            itemRevaluationAccount.FieldReturn = BaseGLAccount.Names.Code;
            itemRevaluationAccount.ObjectPropertyType = typeof(GLAccount);
            itemRevaluationAccount.PropertyReferenceFrom = Names.GLAccount3_Id;
            itemRevaluationAccount.PropertyReferenceTo = nameof(this.Id);
            itemRevaluationAccount.PropertyName = Names.RevaluationAccount;
            subProperty.Add(itemRevaluationAccount);

            SubPropertyInfo itemDepreciationAllocationAccount = new SubPropertyInfo();
            itemDepreciationAllocationAccount.FieldReturn = BaseGLAccount.Names.Code;
            itemDepreciationAllocationAccount.ObjectPropertyType = typeof(GLAccount);
            itemDepreciationAllocationAccount.PropertyReferenceFrom = Names.GLAccount4_Id;
            itemDepreciationAllocationAccount.PropertyReferenceTo = nameof(this.Id);
            itemDepreciationAllocationAccount.PropertyName = Names.DepreciationAllocationAccount;
            subProperty.Add(itemDepreciationAllocationAccount);

            // The record's own Id and the six descriptions go to GetSubCode with AssetSetting as
            // the type argument, and its dictionary is returned unchanged.
            return this.GetSubCode<AssetSetting>(this.Id, subProperty);
        }
    }
}
