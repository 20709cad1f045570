/*
 * Models a link record that ties one Third to one Address within a Folder, with flags marking the
 * address for delivery, posting or invoicing and a default flag for each, plus version and audit
 * fields. Every scalar setter passes its backing field, the column name from the nested Names
 * class and the new value to SetProperty. The Third, Address and Folder properties pair each Guid
 * with a cached object through Bind and Set. GetMappings and GetSubCodes describe the same
 * relations to the base class as map items and a sub-code query.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    public class Third_Address : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        protected int _version;
        public virtual int Version
        {
            get { return this._version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }
        protected DateTime? _modified;
        public virtual DateTime? Modified
        {
            get { return this._modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }
        protected Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get { return this._modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }
        protected DateTime? _created;
        public virtual DateTime? Created
        {
            get { return this._created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }
        protected Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get { return this._createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }
        /// <summary>
        /// Its setter is internal, so code outside the assembly can only change this value through
        /// the Folder property's callback.
        /// </summary>
        protected Guid _folder_Id;
        public virtual Guid Folder_Id
        {
            get { return this._folder_Id; }
            internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }
        protected Guid _third_Id;
        public virtual Guid Third_Id
        {
            get { return this._third_Id; }
            set { SetProperty(ref _third_Id, Names.Third_Id, value); }
        }
        protected Guid _address_Id;
        public virtual Guid Address_Id
        {
            get { return this._address_Id; }
            set { SetProperty(ref _address_Id, Names.Address_Id, value); }
        }
        protected bool _isDelivering;
        public virtual bool IsDelivering
        {
            get { return this._isDelivering; }
            set { SetProperty(ref _isDelivering, Names.IsDelivering, value); }
        }
        protected bool _isDeliveringDefault;
        public virtual bool IsDeliveringDefault
        {
            get { return this._isDeliveringDefault; }
            set { SetProperty(ref _isDeliveringDefault, Names.IsDeliveringDefault, value); }
        }
        protected bool _isPosting;
        public virtual bool IsPosting
        {
            get { return this._isPosting; }
            set { SetProperty(ref _isPosting, Names.IsPosting, value); }
        }
        protected bool _isPostingDefault;
        public virtual bool IsPostingDefault
        {
            get { return this._isPostingDefault; }
            set { SetProperty(ref _isPostingDefault, Names.IsPostingDefault, value); }
        }
        protected bool _isInvoicing;
        public virtual bool IsInvoicing
        {
            get { return this._isInvoicing; }
            set { SetProperty(ref _isInvoicing, Names.IsInvoicing, value); }
        }
        protected bool _isInvoicingDefault;
        public virtual bool IsInvoicingDefault
        {
            get { return this._isInvoicingDefault; }
            set { SetProperty(ref _isInvoicingDefault, Names.IsInvoicingDefault, value); }
        }
        /// <summary>
        /// Index has no range check here; any int, negative included, is accepted.
        /// </summary>
        protected int _index;
        public virtual int Index
        {
            get { return this._index; }
            set { SetProperty(ref _index, Names.Index, value); }
        }

        /// <summary>
        /// The Address is mapped with Cascade.All, so operations applied to this link are passed on
        /// to it; the Third is only referenced, as in Third_Contact.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            return new List<MapItem>
            {
                 new MapItem("Address", typeof(Address), Names.Address_Id, Cascade.All),
                 new MapItem("Third", typeof(Third), Names.Third_Id, Cascade.OnlyReferences),
            };
        }

        /// <summary>
        /// Cached object for Third_Id; it is null until Bind fills it and is not copied by
        /// CloneObject.
        /// </summary>
        Third _third;
        [DbIgnore]
        [MetaInfo(PropertyName = "Third", ColumnId = "Third_Id", PropertyType = "Third")]
        public Third Third
        {
            // Bind receives both the cache and the current Third_Id, so what it returns depends on
            // that id as well as on any object already cached.
            get { return Bind(ref _third, Third_Id); }
            set
            {
                // The lambda is how Set writes the chosen object's id back into Third_Id, so the
                // Guid column and the object stay paired.
                Set(ref _third,
                    value,
                    p => this.Third_Id = p);
            }
        }

        /// <summary>
        /// Cached object for Address_Id, handled the same way as the Third cache.
        /// </summary>
        Address _address;
        [DbIgnore]
        [MetaInfo(PropertyName = "Address", ColumnId = "Address_Id", PropertyType = "Address")]
        public Address Address
        {
            get { return Bind(ref _address, Address_Id); }
            set
            {
                Set(ref _address,
                    value,
                    p => this.Address_Id = p);
            }
        }
            

        /// <summary>
        /// Copies the Id and every scalar column into a new instance but leaves the three cached
        /// objects unset, so the clone's navigation getters have only the copied Guids to bind
        /// from.
        /// </summary>
        public Third_Address CloneObject()
        {
            // Folder_Id can be set in this initializer because its internal setter is reachable
            // from inside the class.
            return new Third_Address()
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                Third_Id = this.Third_Id,
                Address_Id = this.Address_Id,
                IsDelivering = this.IsDelivering,
                IsDeliveringDefault = this.IsDeliveringDefault,
                IsPosting = this.IsPosting,
                IsPostingDefault = this.IsPostingDefault,
                IsInvoicing = this.IsInvoicing,
                IsInvoicingDefault = this.IsInvoicingDefault,
                Index = this.Index
            };
        }


        /// <summary>
        /// Cached object for Folder_Id, handled like the other two caches.
        /// </summary>
        Folder _folder;
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            get { return Bind(ref _folder, Folder_Id); }
            set
            {
                // This public setter gives outside code a way to change Folder_Id, which it cannot
                // set directly, by handing Set a callback that assigns it.
                Set(ref _folder,
                    value,
                    p => this.Folder_Id = p);
            }
        }

        /// <summary>
        /// Only the Third relation is described, so only the Third's code is looked up here;
        /// Address and Folder add no sub-codes.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var queryData = new List<SubPropertyInfo>();
            // Describes one join: take this record's Third_Id, match it against the Id of a Third,
            // and read that Third's Code field; for a link whose Third_Id equals a given Third's
            // Id, the value sought is that Third's Code.
            var svThird = new SubPropertyInfo
            {
                FieldReturn = Third.Names.Code,
                ObjectPropertyType = typeof(Third),
                PropertyReferenceFrom = Third_Address.Names.Third_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Third",
            };
            queryData.Add(svThird);

            // The query is keyed by this record's own Id, so it is built around the stored row
            // rather than the Third_Id currently held in memory.
            return GetSubCode<Third_Address>(this.Id,queryData);
        }

        /// <summary>
        /// Each member returns the exact text of a property name; the setters and mappings rely on
        /// these matching the column names, so renaming a property means updating its entry here.
        /// </summary>
        public class Names
        {
            public static string Id { get => "Id"; }
            public static string Version { get => "Version"; }
            public static string Modified { get => "Modified"; }
            public static string ModifiedBy { get => "ModifiedBy"; }
            public static string Created { get => "Created"; }
            public static string CreatedBy { get => "CreatedBy"; }
            public static string Folder_Id { get => "Folder_Id"; }
            public static string Third_Id { get => "Third_Id"; }
            public static string Address_Id { get => "Address_Id"; }
            public static string IsDelivering { get => "IsDelivering"; }
            public static string IsDeliveringDefault { get => "IsDeliveringDefault"; }
            public static string IsPosting { get => "IsPosting"; }
            public static string IsPostingDefault { get => "IsPostingDefault"; }
            public static string IsInvoicing { get => "IsInvoicing"; }
            public static string IsInvoicingDefault { get => "IsInvoicingDefault"; }
            public static string Index { get => "Index"; }


            /// <summary>
            /// These three name the navigation properties, not columns; the matching columns are
            /// the _Id entries above.
            /// </summary>
            public static string Third { get => "Third"; }
            public static string Address { get => "Address"; }
            public static string Folder { get => "Folder"; }

        }
    }
}
