/*
 * Holds one barcode record tied to an item: audit and version fields, a folder key, an item key, a
 * code, a quantity and a default flag. Each value is written through SetProperty with the matching
 * name from Names. The Item and Folder properties resolve their objects from Item_Id and Folder_Id
 * through Bind. When assigned, each writes the linked key back through a lambda passed to Set.
 * MandatoryField requires the item key and code, GetSubCodes describes how to fetch the item's
 * code, and CloneObject copies the stored values.
 */
using System.Collections.Generic;
namespace Obdalin.CYTELIO.OM.Logistics
{

    public class Barcode : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {


        #region Properties

        private int _version;
        private System.Nullable<System.DateTime> _modified;
        private System.Guid _modifiedBy;
        private System.Nullable<System.DateTime> _created;
        private System.Guid _createdBy;
        /// <summary>
        /// Key and cached-object fields; _item and _folder hold the last bound objects and are not
        /// copied by CloneObject.
        /// </summary>
        private System.Guid _folder_Id;
        private System.Guid _item_Id;
        private string _code;
        private decimal _quantity;
        private bool _isDefault;
        private Item _item;
        private Folder _folder;

        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value);}
        }

        public virtual System.Nullable<System.DateTime> Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value);}
        }

        public virtual System.Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value);}
        }

        public virtual System.Nullable<System.DateTime> Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value);}
        }

        public virtual System.Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value);}
        }

        /// <summary>
        /// Unlike the agent's folder key, this getter always returns the stored value, whatever
        /// object is cached in _folder.
        /// </summary>
        public virtual System.Guid Folder_Id
        {
            get { return _folder_Id; }
            // Direct assignment is limited to this assembly; the public Folder setter can still
            // change the key through its lambda.
            internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value);}
        }

        public virtual System.Guid Item_Id
        {
            get { return _item_Id; }
            set { SetProperty(ref _item_Id, Names.Item_Id, value);}
        }

        public virtual string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, Names.Code, value);}
        }

        public virtual decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, Names.Quantity, value);}
        }

        public virtual bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, Names.IsDefault, value);}
        }

        #endregion

        #region Mandatory Fields

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A fresh list on each read; the item key carries nameof(Item) so the key is tied
                // to its object property.
                return new List<MandatoryField>()
                {
                    new MandatoryField("Item_Id", typeof(System.Guid), nameof(Item)),
                    new MandatoryField("Code", typeof(string)),
                };
            }
        }

        #endregion

        #region Object References

        [DbIgnore]
        [MetaInfo(PropertyName = "Item", ColumnId = "Item_Id", PropertyType = "Item")]
        public Item Item
        {
            // The item is resolved from the current Item_Id; changing Item_Id does not clear _item
            // here, Bind decides what is returned.
            get { return this.Bind(ref _item, Item_Id); }

            set { this.Set(ref _item, value, (p) => Item_Id = p); }
        }


        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            // Unlike Agent, the folder is bound from the stored Folder_Id rather than taken from
            // the local folder.
            get { return this.Bind(ref _folder, Folder_Id); }

            // Only this setter passes UpdateReference: true; the Item setter uses Set's default
            // for that argument, so the two references are updated differently.
            set { this.Set(ref _folder, value, (p) => Folder_Id = p, UpdateReference: true); }
        }
        #endregion

        #region Clone

        /// <summary>
        /// Copies Id and the scalar values; the clone's Item and Folder are bound again from the
        /// copied keys on first read.
        /// </summary>
        public Barcode CloneObject()
        {
            return new Barcode
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                Item_Id = this.Item_Id,
                Code = this.Code,
                Quantity = this.Quantity,
                IsDefault = this.IsDefault
            };
        }

        #endregion

        #region SubCodes

        public override IDictionary<string, string> GetSubCodes()
        {
            
            // A single lookup: follow Item_Id to an Item's Id and return that item's Code under
            // the name Item; the folder has no entry.
            var subpropertylist = new List<SubPropertyInfo>()
            {
                new SubPropertyInfo
                {
                    FieldReturn = Item.Names.Code,
                    ObjectPropertyType = typeof(Item),
                    PropertyReferenceFrom = Barcode.Names.Item_Id,
                    PropertyReferenceTo = "Id",
                    PropertyName = nameof(Item),
                },
                
            } ;
            // Passes this record's Id with the entry list so GetSubCode can build the dictionary.
            return this.GetSubCode<Barcode>(this.Id, subpropertylist);

        }

        #endregion

        #region Names Class

        /// <summary>
        /// Name strings used by the SetProperty calls and GetSubCodes; each must match its member
        /// name exactly.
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
			public static string Item_Id { get { return "Item_Id"; } }
			public static string Code { get { return "Code"; } }
			public static string Quantity { get { return "Quantity"; } }
			public static string IsDefault { get { return "IsDefault"; } }
			public static string Item { get { return "Item"; } }
			public static string Folder { get { return "Folder"; } }
        }
        #endregion
    }
}
