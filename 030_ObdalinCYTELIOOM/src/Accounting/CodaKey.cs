/*
 * Holds a stored record that ties a Key string and an IsUsed flag to a general-ledger account, a
 * customer and a supplier, each kept as a Guid id inside a folder, along with version and audit
 * stamps. Each stored property writes through the inherited SetProperty, passing its constant from
 * Names. Each of the three object-valued properties pairs its id with a cached backing field: Bind
 * reads through that field, and Set writes back into the id through a callback. GetSubCodes
 * describes the same three links, each with the Code field to return. CloneObject copies only the
 * id and value fields.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    public class CodaKey : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        /// <summary>
        /// Property names as string constants, where each getter returns its literal. The same text
        /// goes to SetProperty and SubPropertyInfo, so it must match the property it names exactly.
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
            public static string Customer_Id { get { return "Customer_Id"; } }
            public static string Supplier_Id { get { return "Supplier_Id"; } }
            public static string Key { get { return "Key"; } }
            public static string IsUsed { get { return "IsUsed"; } }

            /// <summary>
            /// These three name the object-valued link properties rather than stored columns, and
            /// GetSubCodes passes them as PropertyName.
            /// </summary>
            public static string GLAccount { get { return "GLAccount"; } }
            public static string Customer { get { return "Customer"; } }
            public static string Supplier { get { return "Supplier"; } }
        }

        #region Members
        private Int32 _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        /// <summary>
        /// Folder_Id has an internal setter, so code outside this assembly can read the folder but
        /// cannot assign it directly.
        /// </summary>
        private Guid _folder_Id;
        private Guid _gLAccount_Id;
        private Guid _customer_Id;
        private Guid _supplier_Id;
        private String _key;
        private Boolean _isUsed;
        #endregion

        #region Properties
        public virtual Int32 Version { get { return _version; } set { SetProperty(ref _version, Names.Version, value); } }
        public virtual DateTime? Modified { get { return _modified; } set { SetProperty(ref _modified, Names.Modified, value); } }
        public virtual Guid ModifiedBy { get { return _modifiedBy; } set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); } }
        public virtual DateTime? Created { get { return _created; } set { SetProperty(ref _created, Names.Created, value); } }
        public virtual Guid CreatedBy { get { return _createdBy; } set { SetProperty(ref _createdBy, Names.CreatedBy, value); } }
        public virtual Guid Folder_Id { get { return _folder_Id; } internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); } }
        public virtual Guid GLAccount_Id { get { return _gLAccount_Id; } set { SetProperty(ref _gLAccount_Id, Names.GLAccount_Id, value); } }
        public virtual Guid Customer_Id { get { return _customer_Id; } set { SetProperty(ref _customer_Id, Names.Customer_Id, value); } }
        public virtual Guid Supplier_Id { get { return _supplier_Id; } set { SetProperty(ref _supplier_Id, Names.Supplier_Id, value); } }
        public virtual String Key { get { return _key; } set { SetProperty(ref _key, Names.Key, value); } }
        public virtual Boolean IsUsed { get { return _isUsed; } set { SetProperty(ref _isUsed, Names.IsUsed, value); } }

        #region Functional programming helpers

        #region MandatoryFields
        /// <summary>
        /// Builds a new list on every read, so changes made to a returned list are not kept. Key is
        /// the only field it names as mandatory, typed as string.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField(Names.Key, typeof(string), "") }; } }
        #endregion

        #region Properties
        /// <summary>
        /// GLAccount_Id is the stored link. The getter hands the cached _gLAccount and that id to
        /// Bind. The setter gives Set a callback so the new account's id lands in GLAccount_Id.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccount", ColumnId = "GLAccount_Id", PropertyType = "GLAccount")]
        public GLAccount GLAccount
        {
            get { return Bind<GLAccount>(ref _gLAccount, GLAccount_Id); }
            set { Set<GLAccount>(ref _gLAccount, value, p => GLAccount_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "Customer", ColumnId = "Customer_Id", PropertyType = "Customer")]
        public Customer Customer
        {
            get { return Bind<Customer>(ref _customer, Customer_Id); }
            set { Set<Customer>(ref _customer, value, p => Customer_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "Supplier", ColumnId = "Supplier_Id", PropertyType = "Supplier")]
        public Supplier Supplier
        {
            get { return Bind<Supplier>(ref _supplier, Supplier_Id); }
            set { Set<Supplier>(ref _supplier, value, p => Supplier_Id = p); }
        }
        #region Private property backings for functional code
        /// <summary>
        /// Caches behind the link properties. CloneObject does not copy them, so a clone starts
        /// with them empty and carries only the copied ids.
        /// </summary>
        GLAccount _gLAccount;
        Customer _customer;
        Supplier _supplier;
        #endregion
        #endregion
        #endregion
        #endregion
        #region Methods

        #region CloneObject
        /// <summary>
        /// Declared with new, so it hides any base CloneObject, and a call through a BaseOM-typed
        /// reference does not reach this one. It copies Id, version, audit, folder and the three
        /// link ids along with Key and IsUsed, but not the cached linked objects.
        /// </summary>
        public new CodaKey CloneObject()
        {
            return new CodaKey()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                GLAccount_Id = GLAccount_Id,
                Customer_Id = Customer_Id,
                Supplier_Id = Supplier_Id,
                Key = Key,
                IsUsed = IsUsed
            };

        }
        #endregion

        /// <summary>
        /// Builds one SubPropertyInfo per link, in account, customer, supplier order. Each maps
        /// this record's id column to the target's Id and names the target's Code as the field to
        /// return. The list then goes to GetSubCode together with this record's Id.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {

            var subProps = new List<SubPropertyInfo>();
            subProps.Add(new SubPropertyInfo() { FieldReturn = BaseGLAccount.Names.Code, ObjectPropertyType = typeof(GLAccount), PropertyReferenceFrom = Names.GLAccount_Id, PropertyReferenceTo = Names.Id, PropertyName = Names.GLAccount });
            subProps.Add(new SubPropertyInfo() { FieldReturn = BaseCustomer.Names.Code, ObjectPropertyType = typeof(Customer), PropertyReferenceFrom = Names.Customer_Id, PropertyReferenceTo = Names.Id, PropertyName = Names.Customer });
            subProps.Add(new SubPropertyInfo() { FieldReturn = BaseSupplier.Names.Code, ObjectPropertyType = typeof(Supplier), PropertyReferenceFrom = Names.Supplier_Id, PropertyReferenceTo = Names.Id, PropertyName = Names.Supplier });


            return GetSubCode<CodaKey>(Id, subProps);
        }
        #endregion
    }
}
