/*
 * Links a supplier to a provider and an account, with a parent account, an account reference
 * string, an IsFromWb flag and audit columns. Scalar properties write through SetProperty with
 * column names from Names. The Supplier property resolves the supplier from Supplier_Id through
 * Bind, and assigning it writes the new id back through a callback. Supplier_Id is the only
 * mandatory field. GetSubCodes describes one hop, from Supplier_Id to the supplier's Id, returning
 * the supplier's Code, and passes that description with this entity's Id to GetSubCode.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// <para>Holds info to link a supplier to a supplier provided by an external system</para>
    /// </summary>
    public class SupplierReference : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        #region Fields

        /// <summary>
        /// In this class the fields are assigned only through the property setters; the getters
        /// read them directly.
        /// </summary>
        private int _version;
        private DateTime? _created;
        private Guid _createdBy;
        private DateTime? _modified;
        private Guid _modifiedBy;
        /// <summary>
        /// Provider_Id, Account_Id and ParentAccount_Id are plain Guids with no navigation property
        /// here, so they read Guid.Empty until set.
        /// </summary>
        private Guid _provider_Id;
        private Guid _supplier_Id;
        private Guid _account_Id;
        private Guid _parentAccount_Id;
        private bool _isFromWb;
        private string _accountReference;
        /// <summary>
        /// Cached supplier object behind the Supplier property. CloneObject does not copy it.
        /// </summary>
        private Supplier _supplier;

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public SupplierReference()
        {
        }

        #region Properties

        /// <summary>
        /// The getter returns the field. The setter passes SetProperty the field by reference, the
        /// column name from Names and the value, as every property below does.
        /// </summary>
        public virtual int Version { get { return _version; } set { this.SetProperty<int>(ref _version, SupplierReference.Names.Version, value); } }

        public virtual DateTime? Created { get { return _created; } set { this.SetProperty<DateTime?>(ref _created, SupplierReference.Names.Created, value); } }

        public virtual Guid CreatedBy { get { return _createdBy; } set { this.SetProperty<Guid>(ref _createdBy, SupplierReference.Names.CreatedBy, value); } }

        public virtual DateTime? Modified { get { return _modified; } set { this.SetProperty<DateTime?>(ref _modified, SupplierReference.Names.Modified, value); } }

        public virtual Guid ModifiedBy { get { return _modifiedBy; } set { this.SetProperty<Guid>(ref _modifiedBy, SupplierReference.Names.ModifiedBy, value); } }

        public virtual Guid Provider_Id { get { return _provider_Id; } set { this.SetProperty<Guid>(ref _provider_Id, SupplierReference.Names.Provider_Id, value); } }

        /// <summary>
        /// The foreign key that the Supplier getter hands to Bind and that the Supplier setter's
        /// callback writes.
        /// </summary>
        public virtual Guid Supplier_Id { get { return _supplier_Id; } set { this.SetProperty<Guid>(ref _supplier_Id, SupplierReference.Names.Supplier_Id, value); } }

        public virtual Guid Account_Id { get { return _account_Id; } set { this.SetProperty<Guid>(ref _account_Id, SupplierReference.Names.Account_Id, value); } }

        public virtual Guid ParentAccount_Id { get { return _parentAccount_Id; } set { this.SetProperty<Guid>(ref _parentAccount_Id, SupplierReference.Names.ParentAccount_Id, value); } }

        public virtual bool IsFromWb { get { return _isFromWb; } set { this.SetProperty<bool>(ref _isFromWb, SupplierReference.Names.IsFromWb, value); } }

        public virtual string AccountReference { get { return _accountReference; } set { this.SetProperty<string>(ref _accountReference, SupplierReference.Names.AccountReference, value); } }

        /// <summary>
        /// The mandatory fields of the entity
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Only Supplier_Id is required, and its third argument names the Supplier
                // navigation property. A new list is built on each read.
                return new List<MandatoryField>()
                {
                    new MandatoryField("Supplier_Id", typeof(Guid), "Supplier")
                };
            }
        }

        #endregion

        #region Reference properties

        /// <summary>
        /// DbIgnore keeps this property apart from the stored columns. MetaInfo ties it to the
        /// Supplier_Id column.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Supplier", ColumnId = "Supplier_Id", PropertyType = "Supplier")]
        public Supplier Supplier
        {
            // Bind gets the cached field by reference along with the current Supplier_Id, so the
            // id it receives is whatever Supplier_Id holds at read time.
            get { return this.Bind<Supplier>(ref _supplier, Supplier_Id, false, "Supplier"); }
            // The callback assigns Supplier_Id through its setter, so the foreign key is written
            // via SetProperty rather than to the raw field.
            set { this.Set<Supplier>(ref _supplier, value, new Action<Guid>(id => { Supplier_Id = id; }), false, "Supplier"); }
        }

        #endregion

        /// <summary>
        /// Returns a copy of the entity
        /// </summary>
        public SupplierReference CloneObject()
        {
            // Copies Id and all scalar columns but not the cached Supplier. Reading the clone's
            // Supplier therefore goes through Bind with the copied Supplier_Id.
            return new SupplierReference()
            {
                Id = Id,
                Version = Version,
                Created = Created,
                CreatedBy = CreatedBy,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Provider_Id = Provider_Id,
                Supplier_Id = Supplier_Id,
                Account_Id = Account_Id,
                ParentAccount_Id = ParentAccount_Id,
                IsFromWb = IsFromWb,
                AccountReference = AccountReference
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            // Holds one SubPropertyInfo per related object; here the list has a single entry, for
            // the supplier.
            List<SubPropertyInfo> subProperties = new List<SubPropertyInfo>();
            SubPropertyInfo supplierInfo = new SubPropertyInfo();
            // The field to return from the supplier: its Code column name from BaseSupplier.Names.
            supplierInfo.FieldReturn = BaseSupplier.Names.Code;
            supplierInfo.ObjectPropertyType = typeof(Supplier);
            // Joins this entity's Supplier_Id to the supplier's Id column. For example, a
            // reference whose Supplier_Id equals supplier S's Id leads to S's Code.
            supplierInfo.PropertyReferenceFrom = SupplierReference.Names.Supplier_Id;
            supplierInfo.PropertyReferenceTo = "Id";
            supplierInfo.PropertyName = "Supplier";
            subProperties.Add(supplierInfo);
            // GetSubCode receives the entity type, this Id and the description list, and its
            // result is returned as is.
            return this.GetSubCode<SupplierReference>(Id, subProperties);
        }

        /// <summary>
        /// Names class for SupplierReference
        /// </summary>
        public class Names
        {

            /// <summary>
            /// Entity Id = actual column name
            /// </summary>
            public static string Id  { get { return "Id"; } }

            /// <summary>
            /// Entity Version column name
            /// </summary>
            public static string Version  { get { return "Version"; } }

            /// <summary>
            /// Entity Created column name
            /// </summary>
            public static string Created  { get { return "Created"; } }

            /// <summary>
            /// Entity CreatedBy column name
            /// </summary>
            public static string CreatedBy  { get { return "CreatedBy"; } }

            /// <summary>
            /// Entity Modified column name
            /// </summary>
            public static string Modified  { get { return "Modified"; } }

            /// <summary>
            /// Entity ModifiedBy column name
            /// </summary>
            public static string ModifiedBy  { get { return "ModifiedBy"; } }

            /// <summary>
            /// Entity Provider_Id column name
            /// </summary>
            public static string Provider_Id  { get { return "Provider_Id"; } }

            /// <summary>
            /// Entity Supplier_Id column name
            /// </summary>
            public static string Supplier_Id  { get { return "Supplier_Id"; } }

            /// <summary>
            /// Entity Account_Id column name
            /// </summary>
            public static string Account_Id  { get { return "Account_Id"; } }

            /// <summary>
            /// Entity ParentAccount_Id column name
            /// </summary>
            public static string ParentAccount_Id  { get { return "ParentAccount_Id"; } }

            /// <summary>
            /// Entity IsFromWb column name
            /// </summary>
            public static string IsFromWb  { get { return "IsFromWb"; } }

            /// <summary>
            /// Entity AccountReference column name
            /// </summary>
            public static string AccountReference  { get { return "AccountReference"; } }

            #region Reference properties
            /// <summary>
            /// Entity Supplier column name
            /// </summary>
            public static string Supplier  { get { return "Supplier"; } }

            #endregion

            #region Sub Objects Collections

            #endregion
        }
    }
}
