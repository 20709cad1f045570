/*
 * Holds one folder record: scalar columns and foreign-key Guids sit in private fields, and each is
 * written through the base class's SetProperty with a key from the nested Names class. The related
 * Root, Licence, Currency, Currency2, LegislationCountry and Language objects, and seven child or
 * linked collections, sit in [NonSerialized] fields. The Bind and BindList calls reach them from
 * the stored ids and this folder's Id, so binary serialization carries the ids but not the loaded
 * objects. GetMappings describes the collections to the mapping layer, MandatoryField lists the
 * required columns, CloneObject copies the scalar state, and GetSubCodes asks for the codes of
 * four referenced entities.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    /// <summary>
    /// The class is marked serializable so the object can be binary-serialized. The fields flagged
    /// [NonSerialized] below are skipped, so a deserialized Folder keeps its ids and scalar values
    /// but starts with null navigation and list fields.
    /// </summary>
    [Serializable]
    public class Folder : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IObdalinGlobal
    {
        #region Fields

        #region VersionOM Fields

        /// <summary>
        /// The version stamp behind IVersionOM. CloneObject copies it, so a clone starts with the
        /// same version number as its source.
        /// </summary>
        private int _version;
        /// <summary>
        /// Declared as DateTime? rather than DateTime, so the field can hold no value; the Guid
        /// audit field beside it cannot be null and defaults to Guid.Empty instead.
        /// </summary>
        private DateTime? _modified;
        private Guid _modifiedBy;

        #endregion //VersionOM Fields

        #region AuditLogOM Fields

        /// <summary>
        /// Nullable like _modified, while _createdBy is a value-type Guid that starts as Guid.Empty
        /// until it is set.
        /// </summary>
        private DateTime? _created;
        private Guid _createdBy;

        #endregion //AuditLogOM Fields

        /// <summary>
        /// Only code in this assembly can change it, because the Deleted property exposes an
        /// internal setter.
        /// </summary>
        private bool _deleted;
        /// <summary>
        /// These foreign-key Guids are the part of each relation that survives serialization; the
        /// navigation properties further down pass them to Bind, and their Set lambdas write back
        /// into them.
        /// </summary>
        private Guid _root_Id;
        private Guid _licence_Id;
        private Guid _currency_Id;
        private Guid _currency2_Id;
        /// <summary>
        /// Backs the relation exposed as LegislationCountry, not as a property called Country; the
        /// MetaInfo and custom-display attributes on LegislationCountry and the GetSubCodes entry
        /// pair the two names.
        /// </summary>
        private Guid _country_Id;
        private Guid _language_Id;
        private string _code;
        private string _name;
        private string _password;
        private string _lastVersionNumber;
        private string _previousVersionNumber;
        private bool _isSupportAllowed;
        private bool _isHidden;
        private bool _isInvoicing;
        private Int32 _migrationStatus;
        private FolderType _type;
        private Guid _signature;
        private Guid _signatureOriginal;
        private string _vatNumber;
        /// <summary>
        /// This is a nullable date separate from _modified; each has its own Names key and
        /// property, and nothing in this class keeps the two in step.
        /// </summary>
        private DateTime? _lastModified;
        private MemoType _memoType;
        private string _memo;
        /// <summary>
        /// Both bounds are nullable and are stored independently; this class enforces no ordering
        /// between ValidFrom and ValidTo.
        /// </summary>
        private DateTime? _validFrom;
        private DateTime? _validTo;
        private bool _isOrderManagement;
        private bool _isStock;
        private bool _isSubscription;
        private bool _isBatchSerial;
        private bool _isCompoundItem;
        /// <summary>
        /// These are cached related objects, dropped from binary serialization by [NonSerialized].
        /// Each getter below passes the matching _Id field to Bind together with this field, so the
        /// reference can be obtained again after deserialization.
        /// </summary>
        [NonSerialized]
        private Root _root;
        [NonSerialized]
        private Licence _licence;
        [NonSerialized]
        private Currency _currency;
        [NonSerialized]
        private Currency _currency2;
        [NonSerialized]
        private Country _legislationCountry;
        [NonSerialized]
        private Language _language;
        /// <summary>
        /// These are backing lists for the collection properties. Like the single references they
        /// are not serialized, and they are filled through BindList keyed on this folder's Id
        /// rather than on a stored id field.
        /// </summary>
        [NonSerialized]
        private IList<DALEventEntry> _dALEventEntries; //evententry
        [NonSerialized]
        private IList<CustomAssembly> _customAssemblies; //CustomAssembly
        [NonSerialized]
        private IList<Backup> _backups; //Backup
        [NonSerialized]
        private IList<User> _users; //User
        [NonSerialized]
        private IList<CustomClassEntry> _customClassEntries; //CustomClassEntry
        [NonSerialized]
        private IList<LinkedAccountEntry> _linkedAccountEntries; //LinkedAccountEntry
        /// <summary>
        /// Of the seven lists, this is the only one whose BindList call adds a condition and passes
        /// FileEntry.Names.Name.
        /// </summary>
        [NonSerialized]
        private IList<FileEntry> _files; //FileEntry 

        #endregion //Fields

        #region Overridable Methods

        #region GetMappings Method

        /// <summary>
        /// Get Orm mapping collection
        /// </summary>
        /// <returns></returns>
        internal override IList<MapItem> GetMappings()
        {
            // Builds a new list on each call. The entries come in two shapes: three one-to-many
            // children keyed by their own Folder_Id column with Cascade.DeleteOnly, and four
            // many-to-many relations reached through a link type with Cascade.None.
            List<MapItem> mappings = new List<MapItem>();

            // This is a one-to-many entry: LinkedAccountEntry rows point at this folder through
            // LinkedAccountEntry.Folder_Id, and it has the same Cascade.DeleteOnly setting as the
            // CustomClassEntries and Files entries that follow.
            mappings.Add(new MapItem(Names.LinkedAccountEntries, typeof(LinkedAccountEntry), LinkedAccountEntry.Names.Folder_Id, Cascade.DeleteOnly, true, true));    //LinkedAccountEntry
            mappings.Add(new MapItem(Names.CustomClassEntries, typeof(CustomClassEntry), CustomClassEntry.Names.Folder_Id, Cascade.DeleteOnly, true, true));    //CustomClassEntry
            mappings.Add(new MapItem(Names.Files, typeof(FileEntry), FileEntry.Names.Folder_Id, Cascade.DeleteOnly, true, true));    //FileEntry
            // This is a many-to-many entry through User_Folder. The target's Id is matched against
            // User_Folder.User_Id, and User_Folder.Folder_Id holds this folder's id. Cascade.None
            // is used for every link-table relation here, unlike the three direct child lists
            // above.
            mappings.Add(new MapItem(Names.Users, typeof(User), User.Names.Id, typeof(User_Folder), User_Folder.Names.User_Id, User_Folder.Names.Folder_Id, Cascade.None, true, true));    //User
            // Folder_Backup, the link type defined in the next file, is the middle type; its
            // Backup_Id and Folder_Id columns connect Backup.Id to this folder.
            mappings.Add(new MapItem(Names.Backups, typeof(Backup), Backup.Names.Id, typeof(Folder_Backup), Folder_Backup.Names.Backup_Id, Folder_Backup.Names.Folder_Id, Cascade.None, true, true));    //Backup
            mappings.Add(new MapItem(Names.DALEventEntries, typeof(DALEventEntry), DALEventEntry.Names.Id, typeof(DALEventEntry_Folder), DALEventEntry_Folder.Names.DALEventEntry_Id, DALEventEntry_Folder.Names.Folder_Id, Cascade.None, true, true));    //DALEventEntry
            // The first argument of every entry is the Names key of the matching list property. A
            // renamed list property needs the same key here, in its BindList and SetList calls,
            // and in the Names class.
            mappings.Add(new MapItem(Names.CustomAssemblies, typeof(CustomAssembly), CustomAssembly.Names.Id, typeof(CustomAssembly_Folder), CustomAssembly_Folder.Names.CustomAssembly_Id, CustomAssembly_Folder.Names.Folder_Id,Cascade.None,true,true));    //CustomAssembly 

            return mappings;
        }

        #endregion

        #endregion //Overridable Methods

        #region Public Properties

        #region VersionOM Public Properties

        /// <summary>
        /// Gets or sets version of object
        /// </summary>
        public virtual int Version
        {
            // Reads return the field directly; writes go through SetProperty with the Names key.
            // Every scalar property below follows this pattern.
            get { return _version; }

            // The field is passed by reference so SetProperty itself performs the assignment;
            // Names.Version must match the key used elsewhere for this column.
            set { SetProperty(ref _version, Names.Version, value); }
        }

        /// <summary>
        /// Gets or sets modified date of object
        /// </summary>
        public virtual DateTime? Modified
        {
            // This is a plain read of the nullable field; a folder whose Modified was never set
            // returns null here.
            get { return _modified; }

            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        /// <summary>
        /// Gets or sets modified by
        /// </summary>
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }

            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        #endregion //VersionOM Public Properties

        #region AuditLogOM Public Properties

        /// <summary>
        /// Gets or sets creation date of object
        /// </summary>
        public virtual DateTime? Created
        {
            get { return _created; }

            // Every audit and version setter is public, so callers can overwrite Created and
            // CreatedBy like any other column.
            set { SetProperty(ref _created, Names.Created, value); }
        }

        /// <summary>
        /// Gets or sets created by
        /// </summary>
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }

            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        #endregion //AuditLogOM Public Properties

        /// <summary>
        /// Gets or sets deleted
        /// </summary>
        public virtual bool Deleted
        {
            get { return _deleted; }

            // The setter is internal, so outside this assembly the flag is read-only; CloneObject
            // is inside the class and still copies it.
            internal set { SetProperty(ref _deleted, Names.Deleted, value); }
        }

        /// <summary>
        /// Gets or sets root_Id
        /// </summary>
        public virtual Guid Root_Id
        {
            // Unlike Folder_Backup.Folder_Id, this getter returns only the stored field, even when
            // _root already holds an object.
            get { return _root_Id; }

            // Assigning the id directly goes only through SetProperty; the Root property's setter
            // also writes here through the lambda it hands to Set.
            set { SetProperty(ref _root_Id, Names.Root_Id, value); }
        }

        /// <summary>
        /// Gets or sets licence_Id
        /// </summary>
        public virtual Guid Licence_Id
        {
            get { return _licence_Id; }

            // Licence_Id is one of the three foreign keys listed in MandatoryField, so leaving it
            // as Guid.Empty is what that list is there to catch.
            set { SetProperty(ref _licence_Id, Names.Licence_Id, value); }
        }

        /// <summary>
        /// Gets or sets currency_Id
        /// </summary>
        public virtual Guid Currency_Id
        {
            get { return _currency_Id; }

            set { SetProperty(ref _currency_Id, Names.Currency_Id, value); }
        }

        /// <summary>
        /// Gets or sets currency2_Id
        /// </summary>
        public virtual Guid Currency2_Id
        {
            get { return _currency2_Id; }

            // This is a second currency id with its own Names key; it is not in MandatoryField and
            // GetSubCodes does not request its code.
            set { SetProperty(ref _currency2_Id, Names.Currency2_Id, value); }
        }

        /// <summary>
        /// Gets or sets country_Id
        /// </summary>
        public virtual Guid Country_Id
        {
            // This is the backing id for LegislationCountry; there is no property named Country_Id
            // on a Country navigation.
            get { return _country_Id; }

            set { SetProperty(ref _country_Id, Names.Country_Id, value); }
        }

        /// <summary>
        /// Gets or sets language_Id
        /// </summary>
        public virtual Guid Language_Id
        {
            get { return _language_Id; }

            // Language_Id is optional as far as MandatoryField is concerned, but GetSubCodes does
            // ask for its Code.
            set { SetProperty(ref _language_Id, Names.Language_Id, value); }
        }

        /// <summary>
        /// Gets or sets code
        /// </summary>
        public virtual string Code
        {
            get { return _code; }

            // Other entities read Folder.Names.Code when they request this folder's code, as
            // Folder_Backup.GetSubCodes does.
            set { SetProperty(ref _code, Names.Code, value); }
        }

        /// <summary>
        /// Gets or sets name
        /// </summary>
        public virtual string Name
        {
            get { return _name; }

            // Name is the only non-id value in MandatoryField, listed with an empty navigation
            // name.
            set { SetProperty(ref _name, Names.Name, value); }
        }

        /// <summary>
        /// Gets or sets password
        /// </summary>
        public virtual string Password
        {
            get { return _password; }

            // The value is stored and cloned like every other string field, with no transformation
            // in this class.
            set { SetProperty(ref _password, Names.Password, value); }
        }

        /// <summary>
        /// Gets or sets lastVersionNumber
        /// </summary>
        public virtual string LastVersionNumber
        {
            get { return _lastVersionNumber; }

            set { SetProperty(ref _lastVersionNumber, Names.LastVersionNumber, value); }
        }

        /// <summary>
        /// Gets or sets previousVersionNumber
        /// </summary>
        public virtual string PreviousVersionNumber
        {
            get { return _previousVersionNumber; }

            set { SetProperty(ref _previousVersionNumber, Names.PreviousVersionNumber, value); }
        }

        /// <summary>
        /// Gets or sets isSupportAllowed
        /// </summary>
        public virtual bool IsSupportAllowed
        {
            get { return _isSupportAllowed; }

            set { SetProperty(ref _isSupportAllowed, Names.IsSupportAllowed, value); }
        }

        /// <summary>
        /// Gets or sets isHidden
        /// </summary>
        public virtual bool IsHidden
        {
            get { return _isHidden; }

            set { SetProperty(ref _isHidden, Names.IsHidden, value); }
        }

        /// <summary>
        /// Gets or sets isInvoicing
        /// </summary>
        public virtual bool IsInvoicing
        {
            get { return _isInvoicing; }

            set { SetProperty(ref _isInvoicing, Names.IsInvoicing, value); }
        }

        /// <summary>
        /// Gets or sets migrationStatus
        /// </summary>
        public virtual Int32 MigrationStatus
        {
            get { return _migrationStatus; }

            // The value is a raw Int32 with no range check; any integer is accepted.
            set { SetProperty(ref _migrationStatus, Names.MigrationStatus, value); }
        }

        /// <summary>
        /// Gets or sets type
        /// </summary>
        public virtual FolderType Type
        {
            get { return _type; }

            // FolderType is an enum stored through SetProperty like the scalar fields; no
            // conversion happens here.
            set { SetProperty(ref _type, Names.Type, value); }
        }

        /// <summary>
        /// Gets or sets signature
        /// </summary>
        public virtual Guid Signature
        {
            get { return _signature; }

            set { SetProperty(ref _signature, Names.Signature, value); }
        }

        /// <summary>
        /// Gets or sets signatureOriginal
        /// </summary>
        public virtual Guid SignatureOriginal
        {
            get { return _signatureOriginal; }

            // Signature and SignatureOriginal are separate fields with separate keys; CloneObject
            // copies both.
            set { SetProperty(ref _signatureOriginal, Names.SignatureOriginal, value); }
        }

        /// <summary>
        /// Gets or sets vatNumber
        /// </summary>
        public virtual string VatNumber
        {
            get { return _vatNumber; }

            set { SetProperty(ref _vatNumber, Names.VatNumber, value); }
        }

        /// <summary>
        /// Gets or sets lastModified
        /// </summary>
        public virtual DateTime? LastModified
        {
            get { return _lastModified; }

            // This is distinct from Modified: it has its own Names key, and setting one does not
            // touch the other.
            set { SetProperty(ref _lastModified, Names.LastModified, value); }
        }

        #region Implementation of IMemo

        /// <summary>
        /// Gets or sets memoType
        /// </summary>
        public virtual MemoType MemoType
        {
            get { return _memoType; }

            // MemoType and Memo together implement IMemo and are set independently, so no
            // consistency between the two is enforced here.
            set { SetProperty(ref _memoType, Names.MemoType, value); }
        }

        /// <summary>
        /// Gets or sets memo
        /// </summary>
        public virtual string Memo
        {
            get { return _memo; }

            set { SetProperty(ref _memo, Names.Memo, value); }
        }

        #endregion //Implementation of IMemo

        /// <summary>
        /// Gets or sets validFrom
        /// </summary>
        public virtual DateTime? ValidFrom
        {
            get { return _validFrom; }

            // The field is nullable, so null is accepted here as well as any date.
            set { SetProperty(ref _validFrom, Names.ValidFrom, value); }
        }

        /// <summary>
        /// Gets or sets validTo
        /// </summary>
        public virtual DateTime? ValidTo
        {
            get { return _validTo; }

            set { SetProperty(ref _validTo, Names.ValidTo, value); }
        }

        /// <summary>
        /// Gets or sets isOrderManagement
        /// </summary>
        public virtual bool IsOrderManagement
        {
            get { return _isOrderManagement; }

            // The five module flags from here to IsCompoundItem are independent bools with no rule
            // linking them in this class.
            set { SetProperty(ref _isOrderManagement, Names.IsOrderManagement, value); }
        }

        /// <summary>
        /// Gets or sets isStock
        /// </summary>
        public virtual bool IsStock
        {
            get { return _isStock; }

            set { SetProperty(ref _isStock, Names.IsStock, value); }
        }

        /// <summary>
        /// Gets or sets isSubscription
        /// </summary>
        public virtual bool IsSubscription
        {
            get { return _isSubscription; }

            set { SetProperty(ref _isSubscription, Names.IsSubscription, value); }
        }

        /// <summary>
        /// Gets or sets isBatchSerial
        /// </summary>
        public virtual bool IsBatchSerial
        {
            get { return _isBatchSerial; }

            set { SetProperty(ref _isBatchSerial, Names.IsBatchSerial, value); }
        }

        /// <summary>
        /// Gets or sets isCompoundItem
        /// </summary>
        public virtual bool IsCompoundItem
        {
            get { return _isCompoundItem; }

            // This is the last scalar property; CloneObject ends with it, so a new scalar column
            // must be added there as well.
            set { SetProperty(ref _isCompoundItem, Names.IsCompoundItem, value); }
        }

        /// <summary>
        /// Mandatory fields (use for EntLib validation)
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {

            // Builds a new list on every read, so changes a caller makes to the returned list do
            // not affect later reads.
            get
            {
                // Four required fields are listed: Root_Id, Licence_Id and Currency_Id, each
                // paired with the navigation property that carries it, and Name, which has no
                // navigation property and gets an empty string. Currency2_Id, Country_Id and
                // Language_Id are not listed.
                return new List<MandatoryField>()
                    {
                        new MandatoryField(Names.Root_Id,typeof(Guid),Names.Root)        //: Root
                        , new MandatoryField(Names.Licence_Id,typeof(Guid),Names.Licence)        //: Licence
                        , new MandatoryField(Names.Currency_Id,typeof(Guid),Names.Currency)        //: Currency
                        , new MandatoryField(Names.Name,typeof(string),"")

                };
            }
        }

        /// <summary>
        /// Root
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Root", ColumnId = "Root_Id", PropertyType = "Root")]
        public Root Root
        {
            // Bind receives the cached field by reference along with the current Root_Id and the
            // Names key, so the object and its id are handled together. The false flag is the same
            // one passed by every single-reference binding in this class.
            get { return Bind(ref _root, this.Root_Id, false, OM.Global.Folder.Names.Root); }

            // Set stores the object in _root and is given a lambda that writes Root_Id, which is
            // the route by which assigning an object also updates the stored foreign key.
            set { Set(ref _root, value, p => this.Root_Id = p, false, OM.Global.Folder.Names.Root); }
        }

        /// <summary>
        /// Licence
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Licence", ColumnId = "Licence_Id", PropertyType = "Licence")]
        public Licence Licence
        {
            // Licence binds from Licence_Id in the same way as Root; the MetaInfo above names
            // Licence_Id as its ColumnId.
            get { return Bind(ref _licence, this.Licence_Id, false, OM.Global.Folder.Names.Licence); }

            set { Set(ref _licence, value, p => this.Licence_Id = p, false, OM.Global.Folder.Names.Licence); }
        }

        /// <summary>
        /// Currency
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType = "Currency")]
        public Currency Currency
        {
            get { return Bind(ref _currency, this.Currency_Id, false, OM.Global.Folder.Names.Currency); }

            // Assigning a Currency writes Currency_Id through the lambda, never Currency2_Id.
            set { Set(ref _currency, value, p => this.Currency_Id = p, false, OM.Global.Folder.Names.Currency); }
        }

        /// <summary>
        /// Currency2
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Currency2", ColumnId = "Currency2_Id", PropertyType = "Currency")]
        public Currency Currency2
        {
            // This has the same Currency type as the property above but its own backing field, id
            // and Names key, so the two references never share a cached object field.
            get { return Bind(ref _currency2, this.Currency2_Id, false, OM.Global.Folder.Names.Currency2); }

            set { Set(ref _currency2, value, p => this.Currency2_Id = p, false, OM.Global.Folder.Names.Currency2); }
        }

        /// <summary>
        /// Country
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "LegislationCountry", ReferenceField = "Country_Id")]
        [MetaInfo(PropertyName = "LegislationCountry", ColumnId = "Country_Id", PropertyType = "Country")]
        public Country LegislationCountry
        {
            // The property name and the column differ: the object is LegislationCountry, but its
            // id lives in Country_Id, which the custom-display attribute above also records as
            // ReferenceField.
            get { return Bind(ref _legislationCountry, this.Country_Id, false, OM.Global.Folder.Names.LegislationCountry); }

            // The lambda writes Country_Id, so setting LegislationCountry changes the value that
            // Country_Id returns.
            set { Set(ref _legislationCountry, value, p => this.Country_Id = p, false, OM.Global.Folder.Names.LegislationCountry); }
        }

        /// <summary>
        /// Language
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Language", ColumnId = "Language_Id", PropertyType = "Language")]
        public Language Language
        {
            get { return Bind(ref _language, this.Language_Id, false, OM.Global.Folder.Names.Language); }

            // Language follows the same Bind and Set pattern, with the Language_Id column.
            set { Set(ref _language, value, p => this.Language_Id = p, false, OM.Global.Folder.Names.Language); }
        }


        /// <summary>
        /// DALEventEntries
        /// </summary>
        [DbIgnore]
        [MetaInfo(IsList = true, PropertyType = "DALEventEntry", MiddleType = "Obdalin.CYTELIO.OM.Global.DALEventEntry_Folder", LinkColumn = "DALEventEntry_Id", MainColumn = "Folder_Id", MainId = "Id")]
        public virtual IList<DALEventEntry> DALEventEntries
        {
            // This binds through the DALEventEntry_Folder link type: this folder's Id is matched
            // on Folder_Id, and the linked ids come from DALEventEntry_Id. It is the only list
            // here that passes the link row's OrderIndex key, where the other link-table lists
            // pass null in that position.
            get{return BindList(ref _dALEventEntries, typeof(DALEventEntry_Folder), DALEventEntry_Folder.Names.DALEventEntry_Id, DALEventEntry_Folder.Names.Folder_Id, this.Id, false, DALEventEntry_Folder.Names.OrderIndex, null, OM.Global.Folder.Names.DALEventEntries);}
            // SetList takes the same false flag as the link-table BindList call, while the direct
            // child lists pass true to both calls.
            set { SetList(ref _dALEventEntries, value, false, OM.Global.Folder.Names.DALEventEntries); }
        }

        /// <summary>
        /// CustomAssemblies
        /// </summary>
        [DbIgnore]
        [MetaInfo(IsList = true, PropertyType = "CustomAssembly", MiddleType = "Obdalin.CYTELIO.OM.Global.CustomAssembly_Folder", LinkColumn = "CustomAssembly_Id", MainColumn = "Folder_Id", MainId = "Id")]
        public virtual IList<CustomAssembly> CustomAssemblies
        {
            // This is the same link-table form as above, with CustomAssembly_Folder as the middle
            // type and null where DALEventEntries passes OrderIndex.
            get { return BindList(ref _customAssemblies, typeof(CustomAssembly_Folder), CustomAssembly_Folder.Names.CustomAssembly_Id, CustomAssembly_Folder.Names.Folder_Id, this.Id, false, null,null, OM.Global.Folder.Names.CustomAssemblies); }
            set { SetList(ref _customAssemblies, value, false, OM.Global.Folder.Names.CustomAssemblies); }
        }

        /// <summary>
        /// Backups
        /// </summary>
        [DbIgnore]
        [MetaInfo(IsList = true, PropertyType = "Backup", MiddleType = "Obdalin.CYTELIO.OM.Global.Folder_Backup", LinkColumn = "Backup_Id", MainColumn = "Folder_Id", MainId = "Id")]
        public virtual IList<Backup> Backups
        {
            // Backups are read through Folder_Backup rows: Folder_Id is matched to this Id and
            // Backup_Id supplies the linked Backup ids, matching the Backups entry in GetMappings.
            get { return BindList(ref _backups, typeof(Folder_Backup), Folder_Backup.Names.Backup_Id, Folder_Backup.Names.Folder_Id, this.Id, false, null,null, OM.Global.Folder.Names.Backups); }
            set { SetList(ref _backups, value, false, OM.Global.Folder.Names.Backups); }
        }

        /// <summary>
        /// Users
        /// </summary>
        [DbIgnore]
        [MetaInfo(IsList = true, PropertyType = "User", MiddleType = "Obdalin.CYTELIO.OM.Global.User_Folder", LinkColumn = "User_Id", MainColumn = "Folder_Id", MainId = "Id")]
        public virtual IList<User> Users
        {
            // Users come through User_Folder, and the getter keys on this.Id, so an unsaved
            // folder's Id is what the lookup uses.
            get { return BindList(ref _users, typeof(User_Folder), User_Folder.Names.User_Id, User_Folder.Names.Folder_Id, this.Id, false, null,null, OM.Global.Folder.Names.Users); }
            set { SetList(ref _users, value, false, OM.Global.Folder.Names.Users); }
        }

        /// <summary>
        /// CustomClassEntries
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "CustomClassEntries", IsList = true, PropertyType = "CustomClassEntry", ReferenceColumn = "Folder_Id", ColumnId = "Id")]
        public virtual IList<CustomClassEntry> CustomClassEntries
        {
            // This is a direct binding: CustomClassEntry rows are matched on their own Folder_Id
            // against this Id, with no link type. The direct lists pass true where the link-table
            // lists pass false, in both BindList and SetList.
            get { return BindList(ref _customClassEntries, CustomClassEntry.Names.Folder_Id, this.Id, true, null,  OM.Global.Folder.Names.CustomClassEntries); }
            set { SetList(ref _customClassEntries, value, true, OM.Global.Folder.Names.CustomClassEntries); }
        }

        /// <summary>
        /// LinkedAccountEntries
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "LinkedAccountEntries", IsList = true, PropertyType = "LinkedAccountEntry", ReferenceColumn = "Folder_Id", ColumnId = "Id")]
        public virtual IList<LinkedAccountEntry> LinkedAccountEntries
        {
            // This uses the same direct form as CustomClassEntries, keyed on
            // LinkedAccountEntry.Folder_Id, and it is one of the three Cascade.DeleteOnly entries
            // in GetMappings.
            get { return BindList(ref _linkedAccountEntries, LinkedAccountEntry.Names.Folder_Id, this.Id, true, null, OM.Global.Folder.Names.LinkedAccountEntries); }
            set { SetList(ref _linkedAccountEntries, value, true, OM.Global.Folder.Names.LinkedAccountEntries); }
        }

        /// <summary>
        /// Files
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Files", IsList = true, PropertyType = "FileEntry", ReferenceColumn = "Folder_Id", ColumnId = "Id")]
        public virtual IList<FileEntry> Files
        {
            // Besides matching FileEntry.Folder_Id to this Id, the call passes a condition that
            // Parent_Id is null, so entries with a parent set are not part of this list. It also
            // passes FileEntry.Names.Name in the position where the other direct lists pass null.
            get { return BindList(ref _files, FileEntry.Names.Folder_Id, this.Id,new ConditionExpress(OperatorExpress.IsNull,FileEntry.Names.Parent_Id),true, FileEntry.Names.Name, OM.Global.Folder.Names.Files); }
            // SetList does not receive the Parent_Id condition, so a list assigned here is stored
            // as given.
            set { SetList(ref _files, value, true, OM.Global.Folder.Names.Files); }
        }

        #endregion //Public Properties

        #region Public Methods

        /// <summary>
        /// Create object clone
        /// </summary>
        public Folder CloneObject()
        {
            // Produces a new Folder with Id and every scalar and foreign-key value copied through
            // the public setters, so each copy runs through SetProperty like a normal write. The
            // navigation fields and lists are left unset; the clone reaches them later through the
            // same ids and Id.
            return new Folder()
            {
                  Id = this.Id
                 , Version = this.Version
                 , Modified = this.Modified
                 , ModifiedBy = this.ModifiedBy
                 , Created = this.Created
                 , CreatedBy = this.CreatedBy
                 , Deleted = this.Deleted
                 , Root_Id = this.Root_Id
                 , Licence_Id = this.Licence_Id
                 , Currency_Id = this.Currency_Id
                 , Currency2_Id = this.Currency2_Id
                 , Country_Id = this.Country_Id
                 , Language_Id = this.Language_Id
                 , Code = this.Code
                 , Name = this.Name
                 , Password = this.Password
                 , LastVersionNumber = this.LastVersionNumber
                 , PreviousVersionNumber = this.PreviousVersionNumber
                 , IsSupportAllowed = this.IsSupportAllowed
                 , IsHidden = this.IsHidden
                 , IsInvoicing = this.IsInvoicing
                 , MigrationStatus = this.MigrationStatus
                 , Type = this.Type
                 , Signature = this.Signature
                 , SignatureOriginal = this.SignatureOriginal
                 , VatNumber = this.VatNumber
                 , LastModified = this.LastModified
                 , MemoType = this.MemoType
                 , Memo = this.Memo
                 , ValidFrom = this.ValidFrom
                 , ValidTo = this.ValidTo
                 , IsOrderManagement = this.IsOrderManagement
                 , IsStock = this.IsStock
                 , IsSubscription = this.IsSubscription
                 , IsBatchSerial = this.IsBatchSerial
                 , IsCompoundItem = this.IsCompoundItem
            };
        }

        /// <summary>
        /// Get Sub-Entity code list
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            // Describes the references whose Code should be looked up. Each entry gives the Folder
            // column holding the id, the related type, the column matched on that type, and the
            // property name it is reported under. The list goes to GetSubCode with this folder's
            // Id; Currency and Currency2 are not included.
            List<SubPropertyInfo> subProperties = new List<SubPropertyInfo>();

            SubPropertyInfo root = new SubPropertyInfo();
            // FieldReturn names the column read from the related type, here Root's Code.
            root.FieldReturn = Obdalin.CYTELIO.OM.Global.Root.Names.Code;
            root.ObjectPropertyType = typeof(Root);
            root.PropertyReferenceFrom = Folder.Names.Root_Id;
            // The related type's Id column is the match target; it is written as a literal here,
            // while the other names come from Names classes.
            root.PropertyReferenceTo = "Id";
            root.PropertyName = OM.Global.Folder.Names.Root;
            subProperties.Add(root);

            SubPropertyInfo licence = new SubPropertyInfo();
            licence.FieldReturn = Obdalin.CYTELIO.OM.Global.Licence.Names.Code;
            licence.ObjectPropertyType = typeof(Licence);
            licence.PropertyReferenceFrom = Folder.Names.Licence_Id;
            licence.PropertyReferenceTo = "Id";
            licence.PropertyName = OM.Global.Folder.Names.Licence;
            subProperties.Add(licence);

            // The column used is Country_Id, but the property name reported is LegislationCountry,
            // matching the navigation property rather than the column.
            SubPropertyInfo country = new SubPropertyInfo();
            country.FieldReturn = OM.Global.Country.Names.Code;
            country.ObjectPropertyType = typeof(Country);
            country.PropertyReferenceFrom = Folder.Names.Country_Id;
            country.PropertyReferenceTo = "Id";
            country.PropertyName = OM.Global.Folder.Names.LegislationCountry;
            subProperties.Add(country);

            SubPropertyInfo language = new SubPropertyInfo();
            language.FieldReturn = Obdalin.CYTELIO.OM.Global.Language.Names.Code;
            language.ObjectPropertyType = typeof(Language);
            language.PropertyReferenceFrom = Folder.Names.Language_Id;
            language.PropertyReferenceTo = "Id";
            language.PropertyName = OM.Global.Folder.Names.Language;
            subProperties.Add(language);

            // The result is typed by Folder and keyed by this Id; the four entries above, in
            // order, are everything requested.
            return GetSubCode<Folder>(Id, subProperties);
        }

        #endregion //Public Methods

        #region Names

        /// <summary>
        /// Defines property names for Folder
        /// </summary>
        public class Names
        {
            /// <summary>
            /// Id
            /// </summary>
            public static string Id { get { return "Id"; } } 

            /// <summary>
            /// Version
            /// </summary>
            public static string Version { get { return "Version"; } } 

            /// <summary>
            /// Modified
            /// </summary>
            public static string Modified { get { return "Modified"; } } 

            /// <summary>
            /// ModifiedBy
            /// </summary>
            public static string ModifiedBy { get { return "ModifiedBy"; } } 

            /// <summary>
            /// Created
            /// </summary>
            public static string Created { get { return "Created"; } } 

            /// <summary>
            /// CreatedBy
            /// </summary>
            public static string CreatedBy { get { return "CreatedBy"; } } 

            /// <summary>
            /// Deleted
            /// </summary>
            public static string Deleted { get { return "Deleted"; } } 

            /// <summary>
            /// Root_Id
            /// </summary>
            public static string Root_Id { get { return "Root_Id"; } } 

            /// <summary>
            /// Licence_Id
            /// </summary>
            public static string Licence_Id { get { return "Licence_Id"; } } 

            /// <summary>
            /// Currency_Id
            /// </summary>
            public static string Currency_Id { get { return "Currency_Id"; } } 

            /// <summary>
            /// Currency2_Id
            /// </summary>
            public static string Currency2_Id { get { return "Currency2_Id"; } } 

            /// <summary>
            /// Country_Id
            /// </summary>
            public static string Country_Id { get { return "Country_Id"; } } 

            /// <summary>
            /// Language_Id
            /// </summary>
            public static string Language_Id { get { return "Language_Id"; } } 

            /// <summary>
            /// Code
            /// </summary>
            public static string Code { get { return "Code"; } } 

            /// <summary>
            /// Name
            /// </summary>
            public static string Name { get { return "Name"; } } 

            /// <summary>
            /// Password
            /// </summary>
            public static string Password { get { return "Password"; } } 

            /// <summary>
            /// LastVersionNumber
            /// </summary>
            public static string LastVersionNumber { get { return "LastVersionNumber"; } } 

            /// <summary>
            /// PreviousVersionNumber
            /// </summary>
            public static string PreviousVersionNumber { get { return "PreviousVersionNumber"; } } 

            /// <summary>
            /// IsSupportAllowed
            /// </summary>
            public static string IsSupportAllowed { get { return "IsSupportAllowed"; } } 

            /// <summary>
            /// IsHidden
            /// </summary>
            public static string IsHidden { get { return "IsHidden"; } } 

            /// <summary>
            /// IsInvoicing
            /// </summary>
            public static string IsInvoicing { get { return "IsInvoicing"; } } 

            /// <summary>
            /// MigrationStatus
            /// </summary>
            public static string MigrationStatus { get { return "MigrationStatus"; } } 

            /// <summary>
            /// Type
            /// </summary>
            public static string Type { get { return "Type"; } } 

            /// <summary>
            /// Signature
            /// </summary>
            public static string Signature { get { return "Signature"; } } 

            /// <summary>
            /// SignatureOriginal
            /// </summary>
            public static string SignatureOriginal { get { return "SignatureOriginal"; } } 

            /// <summary>
            /// VatNumber
            /// </summary>
            public static string VatNumber { get { return "VatNumber"; } } 

            /// <summary>
            /// LastModified
            /// </summary>
            public static string LastModified { get { return "LastModified"; } } 
            /// <summary>
            /// MemoType
            /// </summary>
            public static string MemoType { get { return "MemoType"; } } 
            /// <summary>
            /// Memo
            /// </summary>
            public static string Memo { get { return "Memo"; } } 

            /// <summary>
            /// ValidFrom
            /// </summary>
            public static string ValidFrom { get { return "ValidFrom"; } } 

            /// <summary>
            /// ValidTo
            /// </summary>
            public static string ValidTo { get { return "ValidTo"; } } 

            /// <summary>
            /// IsOrderManagement
            /// </summary>
            public static string IsOrderManagement { get { return "IsOrderManagement"; } } 

            /// <summary>
            /// IsStock
            /// </summary>
            public static string IsStock { get { return "IsStock"; } } 

            /// <summary>
            /// IsSubscription
            /// </summary>
            public static string IsSubscription { get { return "IsSubscription"; } } 

            /// <summary>
            /// IsBatchSerial
            /// </summary>
            public static string IsBatchSerial { get { return "IsBatchSerial"; } } 

            /// <summary>
            /// IsCompoundItem
            /// </summary>
            public static string IsCompoundItem { get { return "IsCompoundItem"; } } 

            /// <summary>
            /// Root
            /// </summary>
            public static string Root { get { return "Root"; } } 

            /// <summary>
            /// Licence
            /// </summary>
            public static string Licence { get { return "Licence"; } } 

            /// <summary>
            /// Currency
            /// </summary>
            public static string Currency { get { return "Currency"; } } 

            /// <summary>
            /// Currency2
            /// </summary>
            public static string Currency2 { get { return "Currency2"; } } 

            /// <summary>
            /// LegislationCountry
            /// </summary>
            public static string LegislationCountry { get { return "LegislationCountry"; } } 

            /// <summary>
            /// Language
            /// </summary>
            public static string Language { get { return "Language"; } } 

            /// <summary>
            /// CustomClassEntries
            /// </summary>
            public static string CustomClassEntries { get { return "CustomClassEntries"; } } 

            /// <summary>
            /// LinkedAccountEntries
            /// </summary>
            public static string LinkedAccountEntries { get { return "LinkedAccountEntries"; } } 

            /// <summary>
            /// Files
            /// </summary>
            public static string Files { get { return "Files"; } }

            /// <summary>
            /// DALEventEntries
            /// </summary>
            public static string DALEventEntries { get { return "DALEventEntries"; } }

            /// <summary>
            /// CustomAssemblies
            /// </summary>
            public static string CustomAssemblies { get { return "CustomAssemblies"; } }
            
            /// <summary>
            /// Backups
            /// </summary>
            public static string Backups { get { return "Backups"; } }

            /// <summary>
            /// Users
            /// </summary>
            public static string Users { get { return "Users"; } }
        }

        #endregion //Names
    }
}
