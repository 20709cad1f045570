/*
 * Holds one customer's reminder data as a bindable object: the ids of a customer, two contacts and
 * a process, an e-mail address, decimal amounts, int levels and status, and six nullable Trans
 * totals. Every column setter routes through the base class's SetProperty with the matching string
 * from Names, so Names and the properties must stay in step. The three navigation properties are
 * read through Bind from their id columns, and when assigned they hand Set a callback that writes
 * the id back. MandatoryField lists the fields a client should check, CloneObject copies the
 * column values into a fresh instance, and GetSubCodes asks the base class for the customer code
 * linked through Customer_Id.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// Id is set in CloneObject and passed to GetSubCode without being declared here, so it comes
    /// from a base type, while Names.Id still supplies its name string.
    /// </summary>
    public class RemindersCustomer : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        /// <summary>
        /// the names of the properties of this class
        /// </summary>
        public class Names
        {
            /// <summary>
            /// Each getter returns the literal property name, and these strings are what the
            /// setters, MandatoryField and GetSubCodes pass on, so renaming a property without
            /// changing its entry here leaves them naming the old property.
            /// </summary>
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Select { get { return "Select"; } }
            public static string Customer_Id { get { return "Customer_Id"; } }
            public static string Contact_Id { get { return "Contact_Id"; } }
            public static string AccountingContact_Id { get { return "AccountingContact_Id"; } }
            public static string Email { get { return "Email"; } }
            public static string Balance { get { return "Balance"; } }
            public static string Falling { get { return "Falling"; } }
            public static string Due { get { return "Due"; } }
            public static string Other { get { return "Other"; } }
            public static string ReceivedLevel { get { return "ReceivedLevel"; } }
            public static string SentLevel { get { return "SentLevel"; } }
            public static string TransAmount { get { return "TransAmount"; } }
            public static string TransDueMore90 { get { return "TransDueMore90"; } }
            public static string TransDueMore60 { get { return "TransDueMore60"; } }
            public static string TransDueMore30 { get { return "TransDueMore30"; } }
            public static string TransDueLess30 { get { return "TransDueLess30"; } }
            public static string TransFallingLess30 { get { return "TransFallingLess30"; } }
            public static string TransFallingMore30 { get { return "TransFallingMore30"; } }
            public static string Status { get { return "Status"; } }
            public static string Interest { get { return "Interest"; } }
            public static string Cost { get { return "Cost"; } }
            public static string RealCost { get { return "RealCost"; } }
            public static string Process_Id { get { return "Process_Id"; } }
            public static string Customer { get { return "Customer"; } }
            public static string Contact { get { return "Contact"; } }
            public static string AccountingContact { get { return "AccountingContact"; } }
        }

        /// <summary>
        /// Version and the four audit fields below follow the same pattern as every other column: a
        /// private backing field read directly by the getter and written only through SetProperty.
        /// </summary>
        private int _version;
        /// <summary>
        /// the version of the memory object
        /// </summary>
        public virtual int Version
        { get { return _version; } set { SetProperty(ref _version, Names.Version, value); } }

        private DateTime? _modified;
        /// <summary>
        /// the date of the last modification of this object
        /// </summary>
        public virtual DateTime? Modified
        { get { return _modified; } set { SetProperty(ref _modified, Names.Modified, value); } }

        private Guid _modifiedBy;
        /// <summary>
        /// the id of the login that made the last change of this object
        /// </summary>
        public virtual Guid ModifiedBy
        { get { return _modifiedBy; } set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); } }

        private DateTime? _created;
        /// <summary>
        /// the date when this object has been created
        /// </summary>
        public virtual DateTime? Created
        { get { return _created; } set { SetProperty(ref _created, Names.Created, value); } }

        private Guid _createdBy;
        /// <summary>
        /// the id of the login that created this object
        /// </summary>
        public virtual Guid CreatedBy
        { get { return _createdBy; } set { SetProperty(ref _createdBy, Names.CreatedBy, value); } }

        /// <summary>
        /// Select is a plain flag with no entry in MandatoryField, and CloneObject copies it like
        /// the other columns.
        /// </summary>
        private bool _select;
        public virtual bool Select
        { get { return _select; } set { SetProperty(ref _select, Names.Select, value); } }

        /// <summary>
        /// Customer_Id is the key the Customer property binds from and the link GetSubCodes follows
        /// to the customer code; MandatoryField requires it, whereas Contact_Id and
        /// AccountingContact_Id below are not listed there.
        /// </summary>
        private Guid _customer_Id;
        public virtual Guid Customer_Id
        { get { return _customer_Id; } set { SetProperty(ref _customer_Id, Names.Customer_Id, value); } }

        private Guid _contact_Id;
        public virtual Guid Contact_Id
        { get { return _contact_Id; } set { SetProperty(ref _contact_Id, Names.Contact_Id, value); } }

        private Guid _accountingContact_Id;
        public virtual Guid AccountingContact_Id
        { get { return _accountingContact_Id; } set { SetProperty(ref _accountingContact_Id, Names.AccountingContact_Id, value); } }

        /// <summary>
        /// Email is a reference type and is not in MandatoryField, so it may stay null; CloneObject
        /// copies the reference.
        /// </summary>
        private String _email;
        public virtual string Email
        { get { return _email; } set { SetProperty(ref _email, Names.Email, value); } }

        /// <summary>
        /// Balance, Falling, Due and Other are non-nullable decimals, so an unset amount reads as 0
        /// rather than null, and all four are in MandatoryField.
        /// </summary>
        private decimal _balance;
        public virtual decimal Balance
        { get { return _balance; } set { SetProperty(ref _balance, Names.Balance, value); } }

        private decimal _falling;
        public virtual decimal Falling
        { get { return _falling; } set { SetProperty(ref _falling, Names.Falling, value); } }

        private decimal _due;
        public virtual decimal Due
        { get { return _due; } set { SetProperty(ref _due, Names.Due, value); } }

        private decimal _other;
        public virtual decimal Other
        { get { return _other; } set { SetProperty(ref _other, Names.Other, value); } }

        /// <summary>
        /// ReceivedLevel and SentLevel are plain ints defaulting to 0 and both are mandatory, while
        /// Status further down is an int that is not.
        /// </summary>
        private int _receivedLevel;
        public virtual int ReceivedLevel
        { get { return _receivedLevel; } set { SetProperty(ref _receivedLevel, Names.ReceivedLevel, value); } }

        private int _sentLevel;
        public virtual int SentLevel
        { get { return _sentLevel; } set { SetProperty(ref _sentLevel, Names.SentLevel, value); } }

        private decimal _transAmount;
        public virtual decimal TransAmount
        { get { return _transAmount; } set { SetProperty(ref _transAmount, Names.TransAmount, value); } }

        /// <summary>
        /// The six Trans totals are Decimal?, so a missing value stays null and is distinct from 0;
        /// none of them is mandatory, and CloneObject carries a null across as is.
        /// </summary>
        private Decimal? _transDueMore90;
        public virtual Decimal? TransDueMore90
        { get { return _transDueMore90; } set { SetProperty(ref _transDueMore90, Names.TransDueMore90, value); } }

        private Decimal? _transDueMore60;
        public virtual Decimal? TransDueMore60
        { get { return _transDueMore60; } set { SetProperty(ref _transDueMore60, Names.TransDueMore60, value); } }

        private Decimal? _transDueMore30;
        public virtual Decimal? TransDueMore30
        { get { return _transDueMore30; } set { SetProperty(ref _transDueMore30, Names.TransDueMore30, value); } }

        private Decimal? _transDueLess30;
        public virtual Decimal? TransDueLess30
        { get { return _transDueLess30; } set { SetProperty(ref _transDueLess30, Names.TransDueLess30, value); } }

        private Decimal? _transFallingLess30;
        public virtual Decimal? TransFallingLess30
        { get { return _transFallingLess30; } set { SetProperty(ref _transFallingLess30, Names.TransFallingLess30, value); } }

        private Decimal? _transFallingMore30;
        public virtual Decimal? TransFallingMore30
        { get { return _transFallingMore30; } set { SetProperty(ref _transFallingMore30, Names.TransFallingMore30, value); } }

        private int _status;
        public virtual int Status
        { get { return _status; } set { SetProperty(ref _status, Names.Status, value); } }

        /// <summary>
        /// Interest, Cost and RealCost are mandatory decimals that default to 0.
        /// </summary>
        private decimal _interest;
        public virtual decimal Interest
        { get { return _interest; } set { SetProperty(ref _interest, Names.Interest, value); } }

        private decimal _cost;
        public virtual decimal Cost
        { get { return _cost; } set { SetProperty(ref _cost, Names.Cost, value); } }

        private decimal _realCost;
        public virtual decimal RealCost
        { get { return _realCost; } set { SetProperty(ref _realCost, Names.RealCost, value); } }

        /// <summary>
        /// Process_Id is mandatory but, unlike the customer and contact ids, has no matching
        /// navigation property in this class.
        /// </summary>
        private Guid _process_Id;
        public virtual Guid Process_Id
        { get { return _process_Id; } set { SetProperty(ref _process_Id, Names.Process_Id, value); } }

        /// <summary>
        /// clients of this class may use this info to warn the
        /// user when mandatory fields do not have values...
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on every read, so changes to a returned list do not carry
                // into the next read; Customer_Id and Process_Id carry literal labels, while the
                // other ten labels come from the resource manager keyed by the property name.
                return new List<MandatoryField>
                 {
                    new MandatoryField(Names.Customer_Id, typeof(Guid),"Customer"),
                    new MandatoryField(Names.Balance, typeof(decimal),ObdaLinResourceManager.Resources.GetResource("Balance")),
                    new MandatoryField(Names.Falling, typeof(decimal),ObdaLinResourceManager.Resources.GetResource("Falling")),
                    new MandatoryField(Names.Due, typeof(decimal),ObdaLinResourceManager.Resources.GetResource("Due")),
                    new MandatoryField(Names.Other, typeof(decimal),ObdaLinResourceManager.Resources.GetResource("Other")),
                    new MandatoryField(Names.ReceivedLevel, typeof(int),ObdaLinResourceManager.Resources.GetResource("ReceivedLevel")),
                    new MandatoryField(Names.SentLevel, typeof(int),ObdaLinResourceManager.Resources.GetResource("SentLevel")),
                    new MandatoryField(Names.TransAmount, typeof(decimal),ObdaLinResourceManager.Resources.GetResource("TransAmount")),
                    new MandatoryField(Names.Interest, typeof(decimal),ObdaLinResourceManager.Resources.GetResource("Interest")),
                    new MandatoryField(Names.Cost, typeof(decimal),ObdaLinResourceManager.Resources.GetResource("Cost")),
                    new MandatoryField(Names.RealCost, typeof(decimal),ObdaLinResourceManager.Resources.GetResource("RealCost")),
                    new MandatoryField(Names.Process_Id, typeof(Guid),"Process"),
                 };
            }
        }

        /// <summary>
        /// The cached Customer is read through Bind with Customer_Id and written through Set, which
        /// is given a callback that assigns Customer_Id; the false flag and the name from Names go
        /// unchanged to both calls.
        /// </summary>
        private Customer _customer;
        [DbIgnore]
        [MetaInfo(PropertyName = "Customer", PropertyType = "Customer", ColumnId = "Customer_Id")]
        public Customer Customer { get { return Bind(ref _customer, Customer_Id, false, Names.Customer); } set { Set(ref _customer, value, p => Customer_Id = p, false, Names.Customer); } }
        /// <summary>
        /// Contact follows the same pattern as Customer, keyed by Contact_Id.
        /// </summary>
        private Contact _contact;
        [DbIgnore]
        [MetaInfo(PropertyName = "Contact", PropertyType = "Contact", ColumnId = "Contact_Id")]
        public Contact Contact { get { return Bind(ref _contact, Contact_Id, false, Names.Contact); } set { Set(ref _contact, value, p => Contact_Id = p, false, Names.Contact); } }
        /// <summary>
        /// AccountingContact is also a Contact but has its own cache field and binds from
        /// AccountingContact_Id, so it can hold a different contact from Contact.
        /// </summary>
        private Contact _accountingContact;
        [DbIgnore]
        [MetaInfo(PropertyName = "AccountingContact", PropertyType = "Contact", ColumnId = "AccountingContact_Id")]
        public Contact AccountingContact { get { return Bind(ref _accountingContact, AccountingContact_Id, false, Names.AccountingContact); } set { Set(ref _accountingContact, value, p => AccountingContact_Id = p, false, Names.AccountingContact); } }
        /// <summary>
        /// returns a clone 
        /// </summary>
        /// <returns>a clone</returns>
        public RemindersCustomer CloneObject()
        {
            // Copies Id and every column property through their setters, but not the cached
            // _customer, _contact or _accountingContact objects, so the clone's navigation getters
            // start from null caches and the copied ids.
            return new RemindersCustomer
            {
                Id = Id,Version = Version,Modified = Modified,ModifiedBy = ModifiedBy,Created = Created,CreatedBy = CreatedBy,Select = Select,Customer_Id = Customer_Id,Contact_Id = Contact_Id,AccountingContact_Id = AccountingContact_Id,Email = Email,Balance = Balance,Falling = Falling,Due = Due,Other = Other,ReceivedLevel = ReceivedLevel,SentLevel = SentLevel,TransAmount = TransAmount,TransDueMore90 = TransDueMore90,TransDueMore60 = TransDueMore60,TransDueMore30 = TransDueMore30,TransDueLess30 = TransDueLess30,TransFallingLess30 = TransFallingLess30,TransFallingMore30 = TransFallingMore30,Status = Status,Interest = Interest,Cost = Cost,RealCost = RealCost,Process_Id = Process_Id,
            };
        }

        /// <summary>
        /// Builds one SubPropertyInfo and lets the base GetSubCode resolve it for this object's Id,
        /// passing back the string dictionary it returns unchanged.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> infos = new List<SubPropertyInfo>();
            SubPropertyInfo info;
            // The link reads Customer_Id on this row, matches it against Id on a Customer, and
            // asks for that customer's Code field, with PropertyName set to Customer.
            info = new SubPropertyInfo
            {
                FieldReturn = BaseCustomer.Names.Code,
                ObjectPropertyType = typeof(Customer),
                PropertyReferenceFrom = Names.Customer_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Customer"
            };
            infos.Add(info);

            return GetSubCode<RemindersCustomer>(Id, infos);
        }

    }
}
