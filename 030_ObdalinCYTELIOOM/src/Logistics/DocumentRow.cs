/*
 * Holds a document row: names, prices, a discount rate, a tax rate, a comment and audit values,
 * plus Guid ids for its Folder, Vat and Item. Each id's target is exposed as a reference property
 * that the base class resolves from that id when read. The child DocumentDetails are fetched by
 * matching their DocumentRow_Id against this row's Id. Every setter passes its value to
 * SetProperty with a key from the nested Names class, and each key's text equals its property
 * name. CloneObject copies the stored values, and GetSubCodes describes how to fetch the Code of
 * the referenced Folder, Vat and Item.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Logistics
{
    using Accounting;
    public class DocumentRow : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        #region Properties

        /// <summary>
        /// Backing fields for the scalar and id properties; in this class each is written only
        /// through SetProperty in its property setter.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _vat_Id;
        private Guid _item_Id;
        private string _name;
        private string _name2;
        private decimal _unitPrice;
        private decimal? _unitPriceVatIncluded;
        private decimal _discountRate;
        private string _comment;
        private decimal? _taxRate;
        /// <summary>
        /// Cached reference objects, null until the matching getter resolves them or a setter
        /// assigns them; CloneObject does not copy them.
        /// </summary>
        private Folder _folder;
        private Vat _vat;
        private Item _item;
        /// <summary>
        /// Cached child list, filled by BindList from this row's Id and replaced as a whole by
        /// SetList.
        /// </summary>
        private IList<DocumentDetail> _documentDetails;

        public virtual int Version { get { return this._version; } set { this.SetProperty(ref this._version, Names.Version, value); } }
        public virtual DateTime? Modified { get { return this._modified; } set { this.SetProperty(ref this._modified, Names.Modified, value); } }
        public virtual Guid ModifiedBy { get { return this._modifiedBy; } set { this.SetProperty(ref this._modifiedBy, Names.ModifiedBy, value); } }
        public virtual DateTime? Created { get { return this._created; } set { this.SetProperty(ref this._created, Names.Created, value); } }
        public virtual Guid CreatedBy { get { return this._createdBy; } set { this.SetProperty(ref this._createdBy, Names.CreatedBy, value); } }
        /// <summary>
        /// Reads the cached folder's Id once one is loaded and the stored id otherwise; with
        /// _folder_Id A and a cached folder whose Id is B, this returns B. The setter is internal
        /// and writes only _folder_Id, so while a folder is cached a value written here is not what
        /// reads return.
        /// </summary>
        public virtual Guid Folder_Id
        {
            get { return this._folder == null ? this._folder_Id : this._folder.Id; }
            internal set { this.SetProperty(ref this._folder_Id, Names.Folder_Id, value); }
        }
        public virtual Guid Vat_Id { get { return this._vat_Id; } set { this.SetProperty(ref this._vat_Id, Names.Vat_Id, value); } }
        public virtual Guid Item_Id { get { return this._item_Id; } set { this.SetProperty(ref this._item_Id, Names.Item_Id, value); } }
        public virtual string Name { get { return this._name; } set { this.SetProperty(ref this._name, Names.Name, value); } }
        public virtual string Name2 { get { return this._name2; } set { this.SetProperty(ref this._name2, Names.Name2, value); } }

        /// <summary>
        /// Name and UnitPrice are the required fields, and a fresh list is built on every read.
        /// UnitPrice is a non-nullable decimal, so it always holds a value, zero by default.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>
                {
                    new MandatoryField(Names.Name, typeof(string), ""),
                    new MandatoryField(Names.UnitPrice, typeof(decimal), ""),
                };
            }
        }

        #endregion

        #region References
        /// <summary>
        /// Get and set the link with class Folder
        ///</summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            get
            {
                // Loads the folder lazily from the stored Folder_Id. A row with no stored folder,
                // or with the local one, takes the local folder. After any read, Folder_Id reports
                // that folder's Id.
                if (this._folder == null)
                    this._folder = DataProviderUtilities.GetLocalFolder(this._folder_Id);
                // The ?? means Bind runs only while _folder is still null after the local lookup.
                // Once either step fills _folder, later reads return the cache and call neither
                // again.
                return this._folder ?? this.Bind<Folder>(ref this._folder, this._folder_Id);
            }
            // Internal, so only this assembly can repoint the folder; Set is handed a callback
            // that writes Folder_Id.
            internal set { this.Set(ref this._folder, value, p => this.Folder_Id = p); }
        }

        /// <summary>
        /// Get and set the link with class Vat
        ///</summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Vat", ColumnId = "Vat_Id", PropertyType = "Vat")]
        public Vat Vat
        {
            // Unlike Folder, this has no local-folder step and no serialize-ignore attribute: the
            // object comes straight from Bind on Vat_Id, and assigning one hands Set a callback
            // that writes Vat_Id.
            get { return this.Bind<Vat>(ref this._vat, this.Vat_Id); }
            set { this.Set(ref this._vat, value, p => this.Vat_Id = p); }
        }

        /// <summary>
        /// Get and set the link with class Item
        ///</summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Item", ColumnId = "Item_Id", PropertyType = "Item")]
        public Item Item
        {
            // Same pattern as Vat, resolved from and written back to Item_Id.
            get { return this.Bind<Item>(ref this._item, this.Item_Id); }
            set { this.Set(ref this._item, value, p => this.Item_Id = p); }
        }

        /// <summary>
        /// Get and set the list auf child DocumentDetails
        ///</summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "DocumentDetails", IsList = true, PropertyType = "DocumentDetail", ReferenceColumn = "DocumentRow_Id", ColumnId = "Id")]
        public virtual IList<DocumentDetail> DocumentDetails
        {
            // Children are found by DocumentDetail's DocumentRow_Id column against this row's Id,
            // matching the ReferenceColumn and ColumnId given in MetaInfo. A row whose Id is not
            // yet set therefore has nothing to match.
            get { return this.BindList(ref this._documentDetails, DocumentDetail.Names.DocumentRow_Id, this.Id); }
            set { this.SetList(ref this._documentDetails, value); }
        }


        /// <summary>
        /// UnitPrice and DiscountRate are non-nullable and default to zero, while
        /// UnitPriceVatIncluded and TaxRate are nullable and stay null until set.
        /// </summary>
        public virtual decimal UnitPrice { get { return this._unitPrice; } set { this.SetProperty(ref this._unitPrice, Names.UnitPrice, value); } }
        public virtual decimal? UnitPriceVatIncluded { get { return this._unitPriceVatIncluded; } set { this.SetProperty(ref this._unitPriceVatIncluded, Names.UnitPriceVatIncluded, value); } }
        public virtual decimal DiscountRate { get { return this._discountRate; } set { this.SetProperty(ref this._discountRate, Names.DiscountRate, value); } }
        public virtual string Comment { get { return this._comment; } set { this.SetProperty(ref this._comment, Names.Comment, value); } }
        public virtual decimal? TaxRate { get { return this._taxRate; } set { this.SetProperty(ref this._taxRate, Names.TaxRate, value); } }
        #endregion

        /// <summary>
        /// Builds a new row with the same Id and every stored scalar and id value, written through
        /// the public setters so each copy goes through SetProperty. The clone gets no cached
        /// Folder, Vat, Item or DocumentDetails list, only the ids they are resolved from.
        /// </summary>
        public DocumentRow CloneObject()
        {
            var objClone = new DocumentRow();
            objClone.Id = this.Id;
            objClone.Version = this.Version;
            objClone.Modified = this.Modified;
            objClone.ModifiedBy = this.ModifiedBy;
            objClone.Created = this.Created;
            objClone.CreatedBy = this.CreatedBy;
            // Reads through the Folder_Id getter, so when a folder is cached its Id is copied
            // rather than the stored field.
            objClone.Folder_Id = this.Folder_Id;
            objClone.Vat_Id = this.Vat_Id;
            objClone.Item_Id = this.Item_Id;
            objClone.Name = this.Name;
            objClone.Name2 = this.Name2;
            objClone.UnitPrice = this.UnitPrice;
            objClone.UnitPriceVatIncluded = this.UnitPriceVatIncluded;
            objClone.DiscountRate = this.DiscountRate;
            objClone.Comment = this.Comment;
            objClone.TaxRate = this.TaxRate;
            return objClone;
        }

        /// <summary>
        /// Builds one lookup for each of Folder, Vat and Item, in that order. Each lookup goes from
        /// this row's id column to the target's Id and returns the target's Code column. GetSubCode
        /// then runs the list for this row's Id.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var lSubCode = new List<SubPropertyInfo>();
            lSubCode.Add(new SubPropertyInfo
            {
                FieldReturn = Folder.Names.Code,
                ObjectPropertyType = typeof(Folder),
                PropertyReferenceFrom = Names.Folder_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Folder",
            });
            lSubCode.Add(new SubPropertyInfo
            {
                FieldReturn = Vat.Names.Code,
                ObjectPropertyType = typeof(Vat),
                PropertyReferenceFrom = Names.Vat_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Vat",
            });
            lSubCode.Add(new SubPropertyInfo
            {
                FieldReturn = Item.Names.Code,
                ObjectPropertyType = typeof(Item),
                PropertyReferenceFrom = Names.Item_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Item",
            });
            return this.GetSubCode<DocumentRow>(this.Id, lSubCode);
        }

        /// <summary>
        /// Key strings used by SetProperty, MandatoryField and GetSubCodes in this class, each
        /// returning text equal to its member name, with keys for the references and the child list
        /// as well.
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
            public static string Vat_Id { get { return "Vat_Id"; } }
            public static string Item_Id { get { return "Item_Id"; } }
            public static string Name { get { return "Name"; } }
            public static string Name2 { get { return "Name2"; } }
            public static string UnitPrice { get { return "UnitPrice"; } }
            public static string UnitPriceVatIncluded { get { return "UnitPriceVatIncluded"; } }
            public static string DiscountRate { get { return "DiscountRate"; } }
            public static string Comment { get { return "Comment"; } }
            public static string TaxRate { get { return "TaxRate"; } }
            public static string Folder { get { return "Folder"; } }
            public static string Vat { get { return "Vat"; } }
            public static string Item { get { return "Item"; } }
            public static string DocumentDetails { get { return "DocumentDetails"; } }
        }
    }
}
