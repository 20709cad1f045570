/*
 * Stores a reference record tying a customer to provider and account Guids, with a reference
 * string, the IsFromWb flag and the usual version and audit fields. Scalar setters go through
 * SetProperty keyed by the nested Names strings. Only Customer_Id is mandatory, and the Customer
 * navigation property reads through Bind and writes through Set, with a callback that keeps
 * Customer_Id in step with the assigned object. GetSubCodes describes how to reach the linked
 * customer's Code and passes that description to the base GetSubCode helper.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Id is inherited; CloneObject and GetSubCodes read it, but it is not declared here.
    /// </summary>
    public class CustomerReference : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        public CustomerReference()
        {
        }

        private int _version;
        public virtual int Version
        {
            get { return _version; }
            set
            {
                SetProperty(ref _version, Names.Version, value);
            }
        }

        private DateTime? _created;
        public virtual DateTime? Created
        {
            get { return _created; }
            set
            {
                SetProperty(ref _created, Names.Created, value);
            }
        }

        private Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set
            {
                SetProperty(ref _createdBy, Names.CreatedBy, value);
            }
        }

        private DateTime? _modified;
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set
            {
                SetProperty(ref _modified, Names.Modified, value);
            }
        }

        private Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set
            {
                SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }

        /// <summary>
        /// Provider_Id, Account_Id and ParentAccount_Id are plain Guids with no navigation property
        /// and are not mandatory, so Guid.Empty stays when they are unset.
        /// </summary>
        private Guid _provider_Id;
        public virtual Guid Provider_Id
        {
            get { return _provider_Id; }
            set
            {
                SetProperty(ref _provider_Id, Names.Provider_Id, value);
            }
        }

        private Guid _customer_Id;
        public virtual Guid Customer_Id
        {
            get { return _customer_Id; }
            set
            {
                SetProperty(ref _customer_Id, Names.Customer_Id, value);
            }
        }

        private Guid _account_Id;
        public virtual Guid Account_Id
        {
            get { return _account_Id; }
            set
            {
                SetProperty(ref _account_Id, Names.Account_Id, value);
            }
        }

        private Guid _parentAccount_Id;
        public virtual Guid ParentAccount_Id
        {
            get { return _parentAccount_Id; }
            set
            {
                SetProperty(ref _parentAccount_Id, Names.ParentAccount_Id, value);
            }
        }

        /// <summary>
        /// Starts false explicitly, which is the same as the bool default.
        /// </summary>
        private bool _isFromWb = false;
        public virtual bool IsFromWb
        {
            get { return _isFromWb; }
            set
            {
                SetProperty(ref _isFromWb, Names.IsFromWb, value);
            }
        }

        private string _accountReference;
        public virtual string AccountReference
        {
            get { return _accountReference; }
            set
            {
                SetProperty(ref _accountReference, Names.AccountReference, value);
            }
        }

        /// <summary>
        /// Besides one key per stored property, Customer names the navigation property, used as the
        /// related-entity name in MandatoryField and as the property label in GetSubCodes.
        /// </summary>
        public class Names
        {
            public static string Id
            {
                get { return nameof(CustomerReference.Id); }
            }
            public static string Version
            {
                get { return nameof(CustomerReference.Version); }
            }
            public static string Created
            {
                get { return nameof(CustomerReference.Created); }
            }
            public static string CreatedBy
            {
                get { return nameof(CustomerReference.CreatedBy); }
            }
            public static string Modified
            {
                get { return nameof(CustomerReference.Modified); }
            }
            public static string ModifiedBy
            {
                get { return nameof(CustomerReference.ModifiedBy); }
            }
            public static string Provider_Id
            {
                get { return nameof(CustomerReference.Provider_Id); }
            }
            public static string Customer_Id
            {
                get { return nameof(CustomerReference.Customer_Id); }
            }
            public static string Account_Id
            {
                get { return nameof(CustomerReference.Account_Id); }
            }
            public static string ParentAccount_Id
            {
                get { return nameof(CustomerReference.ParentAccount_Id); }
            }
            public static string IsFromWb
            {
                get { return nameof(CustomerReference.IsFromWb); }
            }
            public static string AccountReference
            {
                get { return nameof(CustomerReference.AccountReference); }
            }
            public static string Customer
            {
                get { return nameof(CustomerReference.Customer); }
            }
        }

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            // Customer_Id is the single mandatory field, and its third argument names the Customer
            // property as the entity it points to.
            get
            {
                var _list = new List<MandatoryField>();
                _list.Add(new MandatoryField(Names.Customer_Id, typeof(Guid), Names.Customer));
                return _list;
            }
        }

        /// <summary>
        /// Cached Customer object, starting null; it is passed by ref to both Bind and Set, so
        /// either can fill or replace it.
        /// </summary>
        private Customer _customer = null;
        /// <summary>
        /// MetaInfo pairs this property with Customer_Id as its key column and Customer as its
        /// type.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = nameof(Customer), ColumnId = nameof(Customer_Id), PropertyType = nameof(Customer))]
        public Customer Customer
        {
            // Bind receives the cached field by ref together with the current Customer_Id value.
            get { return Bind(ref _customer, Customer_Id); }
            set {
                   // The callback stores a Guid into Customer_Id, so assigning a Customer also
                   // moves the key through that property's own SetProperty path.
                   Set(ref _customer, value, (Guid p) => { Customer_Id = p; });
             }
        }

        /// <summary>
        /// Copies Customer_Id but not the cached _customer, so the clone's Customer getter starts
        /// from null and goes through Bind with the copied key.
        /// </summary>
        public CustomerReference CloneObject()
        {
            return new CustomerReference
            {
                Id = this.Id,
                Version = this.Version,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Provider_Id = this.Provider_Id,
                Customer_Id = this.Customer_Id,
                Account_Id = this.Account_Id,
                ParentAccount_Id = this.ParentAccount_Id,
                IsFromWb = this.IsFromWb,
                AccountReference = this.AccountReference
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            // One link is described: start from Customer_Id, match it against "Id" on a Customer,
            // return that customer's Code and label the result with the Customer property name.
            var SubProperty = new List<SubPropertyInfo>();
            // Example: if Customer_Id holds X, this entry asks for the Code of the Customer whose
            // Id is X.
            SubProperty.Add(new SubPropertyInfo { FieldReturn = BaseCustomer.Names.Code, ObjectPropertyType = typeof(Customer), PropertyReferenceFrom = Names.Customer_Id, PropertyReferenceTo = "Id", PropertyName = Names.Customer });
            // Passes this record's Id and the link list to the generic base helper and returns its
            // dictionary as is.
            return GetSubCode<CustomerReference>(Id, SubProperty);
        }
    }
}
