/*
 * Defines an account record whose scalar values each go through SetProperty under a key string
 * from the nested Names class, alongside Guid keys behind lazily read references to a folder, a
 * category, a dimension and another account. Each reference getter reads its object through Bind
 * using the matching key. Each reference setter calls Set with a lambda that lets it write that
 * key back. Three child lists are loaded by BindList against this record's Id, and two of them are
 * declared in GetMappings with delete-orphan cascade. GetSubCodes collects, for each referenced
 * record, the field named by its Code key.
 */
namespace Obdalin.CYTELIO.OM.Accounting
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Obdalin.CYTELIO.OM;
    using System.Web.ModelBinding;

    public class ALAccount : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId, IHasLock, ILocalized, ILocReporting, ILocalizable
    {
        #region Properties
        /// <summary>
        /// Each entry pairs a list key from Names with the child type and the child's column that
        /// holds this account's Id, the same column the matching list getter passes to BindList;
        /// both entries use Cascade.AllDeleteOrphan, and a new list is built on every call.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            return new List<MapItem>
            {
                new MapItem(Names.ALSubAccounts, typeof(ALSubAccount), ALSubAccount.Names.ParentALAccount_Id, Cascade.AllDeleteOrphan, true, true),
                new MapItem(Names.DictionaryBookings, typeof(ALDimensionTemplateBooking), ALDimensionTemplateBooking.Names.ALAccount_Id, Cascade.AllDeleteOrphan, true, true),
            };
        }

        /// <summary>
        /// Key strings for columns, references and lists; the setters, the MapItem entries and
        /// GetSubCodes take their keys from here, so changing a value changes the key every one of
        /// those callers uses. Each property returns a literal, so repeated reads give equal
        /// strings.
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
            public static string ALCategory_Id { get { return "ALCategory_Id"; } }
            public static string ALDimension_Id { get { return "ALDimension_Id"; } }
            /// <summary>
            /// Key of this account's own column that points at another account, the one exposed as
            /// ChildALAccount; child types keep their own ALAccount_Id key that points back here.
            /// </summary>
            public static string ALAccount_Id { get { return "ALAccount_Id"; } }
            public static string Name { get { return "Name"; } }
            public static string Code { get { return "Code"; } }
            public static string IsLocked { get { return "IsLocked"; } }
            public static string IsMultipleAccount { get { return "IsMultipleAccount"; } }
            public static string IsHidden { get { return "IsHidden"; } }
            public static string MemoType { get { return "MemoType"; } }
            public static string Memo { get { return "Memo"; } }

            public static string Folder { get { return "Folder"; } }
            public static string Category { get { return "Category"; } }
            public static string Dimension { get { return "Dimension"; } }
            public static string ALAccount { get { return "ALAccount"; } }
            public static string ALTransactionDimensions { get { return "ALTransactionDimensions"; } }
            public static string DictionaryBookings { get { return "DictionaryBookings"; } }
            public static string ALSubAccounts { get { return "ALSubAccounts"; } }
            public static string Localized { get { return "Localized"; } }
            public static string NameLocalized { get { return "NameLocalized"; } }

        }

        private int _version;
        /// <summary>
        /// Like every scalar below, the setter hands the backing field by reference, its key from
        /// Names and the new value to SetProperty instead of assigning the field, so each change
        /// goes through that one path.
        /// </summary>
        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }

        private DateTime? _modified;
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        private Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }
        private DateTime? _created;
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        private Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        /// <summary>
        /// Stored key of the folder; the Folder getter looks it up while no Folder object is held.
        /// </summary>
        private Guid _folder_Id;
        public virtual Guid Folder_Id
        {
            // Once a Folder object is held, its Id is returned instead of the stored key.
            get => _folder == null ? _folder_Id : _folder.Id;
            // Writable only inside this assembly. While a Folder object is held, a write here
            // changes the stored key but not what the getter returns: with a held folder whose Id
            // is A, setting B still reads back A.
            internal set
            {
                SetProperty(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        private Guid _aLCategory_Id;
        public virtual Guid ALCategory_Id
        {
            get { return _aLCategory_Id; }
            set { SetProperty(ref _aLCategory_Id, Names.ALCategory_Id, value); }
        }

        private Guid _aLDimension_Id;
        public virtual Guid ALDimension_Id
        {
            get { return _aLDimension_Id; }
            set { SetProperty(ref _aLDimension_Id, Names.ALDimension_Id, value); }
        }

        /// <summary>
        /// Key of the account reached through ChildALAccount and through the self-referencing entry
        /// in GetSubCodes.
        /// </summary>
        private Guid _aLAccount_Id;
        public virtual Guid ALAccount_Id
        {
            get { return _aLAccount_Id; }
            set { SetProperty(ref _aLAccount_Id, Names.ALAccount_Id, value); }
        }

        private string _name;
        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }

        private string _code;
        public virtual string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, Names.Code, value); }
        }

        private bool _isLocked;
        public virtual bool IsLocked
        {
            get { return _isLocked; }
            set { SetProperty(ref _isLocked, Names.IsLocked, value); }
        }

        private bool _isMultipleAccount;
        public virtual bool IsMultipleAccount
        {
            get { return _isMultipleAccount; }
            set { SetProperty(ref _isMultipleAccount, Names.IsMultipleAccount, value); }
        }

        private bool _isHidden;
        public virtual bool IsHidden
        {
            get { return _isHidden; }
            set { SetProperty(ref _isHidden, Names.IsHidden, value); }
        }

        private MemoType _memoType;
        public virtual MemoType MemoType
        {
            get { return _memoType; }
            set { SetProperty(ref _memoType, Names.MemoType, value); }
        }

        private string _memo;
        public virtual string Memo
        {
            get { return _memo; }
            set { SetProperty(ref _memo, Names.Memo, value); }
        }
        /// <summary>
        /// Both arrays hold one entry for Name: the first gives this class's property key, the
        /// second the Name column key of LocData. Each read builds a new array, so a caller that
        /// edits one leaves later reads untouched.
        /// </summary>
        public virtual string[] LocalizedProperties
        {
            get
            {
                return new string[] { Names.Name };
            }
        }
        public virtual string[] LocalizedColumns
        {
            get
            {
                return new string[] { LocData.Names.Name };
            }
        }
        /// <summary>
        /// Code, typed as string, is the only mandatory field; the list is rebuilt on each read, so
        /// edits to it are not kept.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>{new MandatoryField(Names.Code, typeof(string)),
                                                };
            }
        }
        [DbIgnore]
        public string NameLocalized => GetLocalizedValue(Names.Name, Name);
        private Folder _folder;
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            // The result of GetLocalFolder is assigned to _folder, so once it is non-null, later
            // reads skip both lookups and Folder_Id reports that folder's Id instead of the stored
            // key.
            get
            {
                // The local folder when no key is stored or the key names it; otherwise the stored
                // folder is bound.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
                return _folder ?? Bind(ref _folder, _folder_Id, false);
            }
            // Set receives a lambda that writes Folder_Id through its internal setter, so the
            // stored key can follow the new folder; this setter is internal too.
            internal set
            {
                Set(ref _folder, value, p => Folder_Id = p, false);
            }
        }

        private ALCategory _category;
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Category", ReferenceField = "ALCategory_Id")]
        [MetaInfo(PropertyName = "Category", ColumnId = "ALCategory_Id", PropertyType = "ALCategory")]
        public ALCategory Category
        {
            get
            {
                // Bind gets the _category field by reference and the key read through
                // ALCategory_Id; Dimension and ChildALAccount read the same way from their own
                // keys.
                return Bind(ref _category, ALCategory_Id, false);
            }
            set
            {
                // Writing the object hands Set a lambda for ALCategory_Id, so the object and its
                // key change through one call; Dimension and ChildALAccount follow the same
                // pattern.
                Set(ref _category, value, p => ALCategory_Id = p, false);
            }
        }

        private ALDimension _dimension;
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Dimension", ReferenceField = "ALDimension_Id")]
        [MetaInfo(PropertyName = "Dimension", ColumnId = "ALDimension_Id", PropertyType = "ALDimension")]
        public ALDimension Dimension
        {
            get
            {
                return Bind(ref _dimension, ALDimension_Id, false);
            }
            set
            {
                Set(ref _dimension, value, p => ALDimension_Id = p, false);
            }
        }

        private ALAccount _childALAccount;
        [DbIgnore]
        [MetaInfo(PropertyName = "ChildALAccount", ColumnId = "ALAccount_Id", PropertyType = "ALAccount")]
        public ALAccount ChildALAccount
        {
            get
            {
                return Bind(ref _childALAccount, ALAccount_Id, false);
            }
            set
            {
                Set(ref _childALAccount, value, p => ALAccount_Id = p, false);
            }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "ALTransactionDimensions", IsList = true, PropertyType = "ALTransactionDimension", ReferenceColumn = "ALAccount_Id", ColumnId = "Id")]
        public virtual IList<ALTransactionDimension> ALTransactionDimensions
        {
            // Loaded by BindList on ALTransactionDimension's ALAccount_Id column, matched against
            // this account's Id; the backing field is declared just after the property.
            get { return BindList(ref _aLTransactionDimensions, ALTransactionDimension.Names.ALAccount_Id, Id); }
            set { SetList(ref _aLTransactionDimensions, value); }
        }
        private IList<ALTransactionDimension> _aLTransactionDimensions;

        [DbIgnore]
        [MetaInfo(PropertyName = "DictionaryBookings", IsList = true, PropertyType = "ALDimensionTemplateBooking", ReferenceColumn = "ALAccount_Id", ColumnId = "Id")]
        public virtual IList<ALDimensionTemplateBooking> DictionaryBookings
        {
            get { return BindList(ref _dictionaryBookings, ALDimensionTemplateBooking.Names.ALAccount_Id, Id); }
            set { SetList(ref _dictionaryBookings, value); }
        }
        private IList<ALDimensionTemplateBooking> _dictionaryBookings;

        [DbIgnore]
        [MetaInfo(PropertyName = "ALSubAccounts", IsList = true, PropertyType = "ALSubAccount", ReferenceColumn = "ParentALAccount_Id", ColumnId = "Id")]
        public virtual IList<ALSubAccount> ALSubAccounts
        {
            // Sub-accounts are matched on their ParentALAccount_Id column, not ALAccount_Id, and
            // that is the same column GetMappings names for this list.
            get { return BindList(ref _aLSubAccounts, ALSubAccount.Names.ParentALAccount_Id, Id); }
            set { SetList(ref _aLSubAccounts, value); }
        }
        private IList<ALSubAccount> _aLSubAccounts;
        #endregion

        /// <summary>
        /// Copies Id and every stored scalar and key, so the copy stands for the same record. The
        /// held Folder, Category, Dimension and ChildALAccount objects and the three lists are left
        /// empty, so the copy's getters go to GetLocalFolder, Bind or BindList again. Folder_Id is
        /// read through its getter, so a held folder's Id is copied instead of the stored key.
        /// </summary>
        public ALAccount CloneObject()
        {
            return new ALAccount
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                ALCategory_Id = ALCategory_Id,
                ALDimension_Id = ALDimension_Id,
                ALAccount_Id = ALAccount_Id,
                Name = Name,
                Code = Code,
                IsLocked = IsLocked,
                IsMultipleAccount = IsMultipleAccount,
                IsHidden = IsHidden,
                MemoType = MemoType,
                Memo = Memo,
            };
        }

        /// <summary>
        /// Each SubPropertyInfo names the key column on this account, the Id column it points to on
        /// the target type, and the field to return from that target. The four entries and this
        /// account's Id go to GetSubCode, whose dictionary is returned.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var properties = new List<SubPropertyInfo>
            {
                {
                    new SubPropertyInfo()
                    {
                        FieldReturn = Folder.Names.Code,
                        ObjectPropertyType = typeof(Folder),
                        PropertyReferenceFrom = Names.Folder_Id,
                        PropertyReferenceTo = "Id",
                        PropertyName = "Folder"
                    }
                }
                ,
                {
                    new SubPropertyInfo()
                    {
                        FieldReturn = FolderCategory.Names.Code,
                        ObjectPropertyType = typeof(ALCategory),
                        PropertyReferenceFrom = Names.ALCategory_Id,
                        PropertyReferenceTo = "Id",
                        PropertyName = "Category"
                    }
                }
                ,
                {
                    new SubPropertyInfo()
                    {
                        FieldReturn = ALDimension.Names.Code,
                        ObjectPropertyType = typeof(ALDimension),
                        PropertyReferenceFrom = Names.ALDimension_Id,
                        PropertyReferenceTo = "Id",
                        PropertyName = "Dimension"
                    }
                }
                ,
                {
                    new SubPropertyInfo()
                    {
                        // This is the self-reference: it follows ALAccount_Id to another ALAccount
                        // and asks for that account's Code.
                        FieldReturn = ALAccount.Names.Code,
                        ObjectPropertyType = typeof(ALAccount),
                        PropertyReferenceFrom = Names.ALAccount_Id,
                        PropertyReferenceTo = "Id",
                        PropertyName = "childALAccount"
                    }
                }
            };
            return GetSubCode<ALAccount>(Id, properties);

        }
    }
}
