/*
 * Holds one opportunity record for the service layer. Plain columns and Guid foreign keys live in
 * private fields and are written only through SetProperty, which gets the property's name. Each
 * DbIgnore navigation property pairs one of those keys with a referenced object, reading it
 * through Bind and writing it through Set. The nested Names class gives the same names as strings
 * for callers and for GetSubCodes, which describes six of the references so the base class can
 * fetch their codes. CloneObject copies column values, not referenced objects.
 */
using System;
using System.Collections.Generic;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object OM used by the service layer 
    /// Represents a Opportunity
    /// </summary>
    public class Opportunity : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog
    {
        #region Attributs
        //int
        private int _version;
        //System.Nullable`1
        private Nullable<System.DateTime> _modified;
        //System.Guid
        private System.Guid _modifiedBy;
        //System.Nullable`1
        private Nullable<System.DateTime> _created;
        //System.Guid
        private System.Guid _createdBy;
        //string
        private string _name;
        //string
        private string _description;
        //System.Guid
        private System.Guid _type_Id;
        //System.Guid
        private System.Guid _source_Id;
        //System.Nullable`1
        private Nullable<System.DateTime> _date;
        //System.Guid
        private System.Guid _probability_Id;
        //System.Guid
        private System.Guid _currency_Id;
        //System.Nullable`1
        private Nullable<decimal> _expectedIncome;
        //System.Nullable`1
        private Nullable<System.DateTime> _expectedClosingDate;
        //System.Guid
        private System.Guid _rating_Id;
        //bool
        private bool _isOpen;
        //System.Guid
        private System.Guid _status_Id;
        //string
        private string _code;
        //decimal
        private decimal _budgetCost;
        //int
        private int _percentageDone;
        //System.Guid
        private System.Guid _project_Id;
        //short
        private short _timeTrackingType;
        //FolderCategory
        private FolderCategory _type;
        //OpportunitySource
        private OpportunitySource _source;
        //OpportunityProbability
        private OpportunityProbability _probability;
        //Currency
        private Currency _currency;
        //Rating
        private Rating _rating;
        //OpportunityStatus
        private OpportunityStatus _status;
        //Opportunity
        private Opportunity _project;
        #endregion
        #region Properties
        /// <summary>
        /// int 
        ///Based on version of the dataset/database. 
        ///All newly created records have version 0. 
        ///Needed when the service is installed automatically, 
        ///so the update of the client_dataset can be done in a simple automated manner.
        /// </summary>
        public virtual int Version
        {
            // Reads in this class go straight to the backing field; only writes pass through the
            // base class.
            get
            {
                return _version;
            }
            set
            {
                // Every setter here hands SetProperty the backing field by ref and a name literal.
                // That literal matches the property name and its Names entry, so renaming a
                // property means changing all three together.
                SetProperty(ref _version, "Version", value);
            }
        }
        /// <summary>
        /// AuditLog
        /// </summary>
        public virtual Nullable<System.DateTime> Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Modified, ModifiedBy, Created and CreatedBy together serve IAuditLog. No code in
                // this class fills them, so their values come only from whoever calls these
                // setters.
                SetProperty(ref _modified, "Modified", value);
            }
        }
        /// <summary>
        /// AuditLog
        /// </summary>
        public virtual System.Guid ModifiedBy
        {
            get
            {
                return _modifiedBy;
            }
            set
            {
                // ModifiedBy is a non-nullable Guid, so an unset value is Guid.Empty rather than
                // null, unlike the nullable Modified timestamp beside it.
                SetProperty(ref _modifiedBy, "ModifiedBy", value);
            }
        }
        /// <summary>
        /// AuditLog
        /// </summary>
        public virtual Nullable<System.DateTime> Created
        {
            get
            {
                // Created is nullable, so a record that has not been stamped reads as null rather
                // than DateTime.MinValue.
                return _created;
            }
            set
            {
                SetProperty(ref _created, "Created", value);
            }
        }
        /// <summary>
        /// AuditLog
        /// </summary>
        public virtual System.Guid CreatedBy
        {
            get
            {
                return _createdBy;
            }
            set
            {
                // CreatedBy, like ModifiedBy, defaults to Guid.Empty on a new instance.
                SetProperty(ref _createdBy, "CreatedBy", value);
            }
        }
        /// <summary>
        /// string 
        ///Name of the opportunity
        /// </summary>
        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Name has no MandatoryField entry in this class; any requirement on it is not
                // enforced here.
                SetProperty(ref _name, "Name", value);
            }
        }
        /// <summary>
        /// string 
        ///Description of the opportunity
        /// </summary>
        public virtual string Description
        {
            get
            {
                return _description;
            }
            set
            {
                SetProperty(ref _description, "Description", value);
            }
        }
        /// <summary>
        /// System.Guid foreign field of
        /// FolderCategory
        ///Type achieved for this opportunity
        /// </summary>
        public virtual System.Guid Type_Id
        {
            get
            {
                return _type_Id;
            }
            set
            {
                // Type_Id is the stored column behind the Type navigation property below;
                // Guid.Empty is its value until a type is assigned.
                SetProperty(ref _type_Id, "Type_Id", value);
            }
        }
        /// <summary>
        /// System.Guid foreign field of
        /// OpportunitySource
        ///Source achieved for this opportunity
        /// </summary>
        public virtual System.Guid Source_Id
        {
            get
            {
                // Source_Id is the key that GetSubCodes uses to look up the OpportunitySource
                // code.
                return _source_Id;
            }
            set
            {
                SetProperty(ref _source_Id, "Source_Id", value);
            }
        }
        /// <summary>
        /// System.Nullable`1
        ///Opening Date of the case of the opportunity
        /// </summary>
        public virtual Nullable<System.DateTime> Date
        {
            get
            {
                return _date;
            }
            set
            {
                // Date is nullable, so a record can exist without an opening date, and null stays
                // distinct from DateTime.MinValue.
                SetProperty(ref _date, "Date", value);
            }
        }
        /// <summary>
        /// System.Guid foreign field of
        /// OpportunityProbability
        ///Probabilty Percentage between 1 and 100
        /// </summary>
        public virtual System.Guid Probability_Id
        {
            get
            {
                return _probability_Id;
            }
            set
            {
                // The stored value is a Guid key of an OpportunityProbability row, not a numeric
                // percentage.
                SetProperty(ref _probability_Id, "Probability_Id", value);
            }
        }
        /// <summary>
        /// System.Guid foreign field of
        /// Currency
        ///Currency for dealing with Opportunities
        /// </summary>
        public virtual System.Guid Currency_Id
        {
            get
            {
                return _currency_Id;
            }
            set
            {
                // Currency_Id is the only reference whose looked-up code name comes from
                // Currency.Names rather than FolderCategory.Names.
                SetProperty(ref _currency_Id, "Currency_Id", value);
            }
        }
        /// <summary>
        /// System.Nullable`1
        ///Expected Income Amount
        /// </summary>
        public virtual Nullable<decimal> ExpectedIncome
        {
            get
            {
                return _expectedIncome;
            }
            set
            {
                // ExpectedIncome is a nullable decimal, so an unknown income is null. BudgetCost
                // below is a plain decimal and starts at 0.
                SetProperty(ref _expectedIncome, "ExpectedIncome", value);
            }
        }
        /// <summary>
        /// System.Nullable`1
        ///Date of expected Closing date
        /// </summary>
        public virtual Nullable<System.DateTime> ExpectedClosingDate
        {
            get
            {
                return _expectedClosingDate;
            }
            set
            {
                // ExpectedClosingDate is nullable and is not compared with Date anywhere in this
                // class, so no ordering between the two dates is enforced here.
                SetProperty(ref _expectedClosingDate, "ExpectedClosingDate", value);
            }
        }
        /// <summary>
        /// System.Guid foreign field of
        /// Rating
        ///Rating assign to the opportunity
        /// </summary>
        public virtual System.Guid Rating_Id
        {
            get
            {
                return _rating_Id;
            }
            set
            {
                // Rating_Id is the key behind the Rating navigation property and its GetSubCodes
                // entry.
                SetProperty(ref _rating_Id, "Rating_Id", value);
            }
        }
        /// <summary>
        /// bool 
        ///Flag to Know if the opportunity is  open or close
        /// </summary>
        public virtual bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                // IsOpen is a plain bool and defaults to false, so a freshly constructed
                // Opportunity reads as closed until this is set.
                SetProperty(ref _isOpen, "IsOpen", value);
            }
        }
        /// <summary>
        /// System.Guid foreign field of
        /// OpportunityStatus
        ///Status for the Opportunity
        /// </summary>
        public virtual System.Guid Status_Id
        {
            get
            {
                return _status_Id;
            }
            set
            {
                // Status_Id is the key behind the Status navigation property and its GetSubCodes
                // entry.
                SetProperty(ref _status_Id, "Status_Id", value);
            }
        }
        /// <summary>
        /// string 
        ///An arbitrary code
        /// </summary>
        public virtual string Code
        {
            get
            {
                return _code;
            }
            set
            {
                // Code satisfies IHasCode. This class does not override MandatoryField, so it does
                // not itself list Code as required.
                SetProperty(ref _code, "Code", value);
            }
        }
        /// <summary>
        /// decimal 
        ///Budget allocated to the opportunity
        /// </summary>
        public virtual decimal BudgetCost
        {
            get
            {
                return _budgetCost;
            }
            set
            {
                SetProperty(ref _budgetCost, "BudgetCost", value);
            }
        }
        /// <summary>
        /// int 
        ///Percentage done of the opportunity
        /// </summary>
        public virtual int PercentageDone
        {
            get
            {
                return _percentageDone;
            }
            set
            {
                // This setter applies no range check of its own before calling SetProperty.
                SetProperty(ref _percentageDone, "PercentageDone", value);
            }
        }
        /// <summary>
        /// System.Guid foreign field of
        /// Opportunity
        /// </summary>
        public virtual System.Guid Project_Id
        {
            get
            {
                return _project_Id;
            }
            set
            {
                // Project_Id points to another Opportunity row, making this a reference from the
                // type to itself; Guid.Empty means no link.
                SetProperty(ref _project_Id, "Project_Id", value);
            }
        }
        /// <summary>
        /// short 
        ///Time Tracking Type 
        ///Normal , consume or bonus. Used in the TTDetailLine when we enter new tracking items
        /// </summary>
        public virtual short TimeTrackingType
        {
            get
            {
                return _timeTrackingType;
            }
            set
            {
                // TimeTrackingType is stored as a raw short with no enum in this class, and its
                // allowed values are not checked here.
                SetProperty(ref _timeTrackingType, "TimeTrackingType", value);
            }
        }
        /// <summary>
        /// FolderCategory class.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "Type", ColumnId = "Type_Id", PropertyType = "FolderCategory")]
        public FolderCategory Type
        {
            get
            {
                // Bind receives the cached field by ref together with the current Type_Id, so the
                // object it returns is tied to that key. Type is typed as the base FolderCategory,
                // as its MetaInfo PropertyType also says, unlike the narrower types used by the
                // other references.
                return Bind(ref _type, Type_Id, false, "Type");
            }
            set
            {
                // The lambda gives Set a way to write the new object's key into Type_Id. Assigning
                // Type therefore also goes through the Type_Id setter and its SetProperty call.
                Set(ref _type, value, (p) => Type_Id = p, false, "Type");
            }
        }
        /// <summary>
        /// OpportunitySource class.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name="Source", ReferenceField = "Source_Id")]
        [MetaInfo(PropertyName = "Source", ColumnId = "Source_Id", PropertyType = "OpportunitySource")]
        public OpportunitySource Source
        {
            get
            {
                // Source, Probability, Rating, Status and Project carry
                // ObdaLinSerializeCustomDisplay naming their key field; Type and Currency do not.
                return Bind(ref _source, Source_Id, false, "Source");
            }
            set
            {
                // As with Type, assigning Source writes its key into Source_Id through the lambda.
                Set(ref _source, value, (p) => Source_Id = p, false, "Source");
            }
        }
        /// <summary>
        /// OpportunityProbability class.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name="Probability", ReferenceField = "Probability_Id")]
        [MetaInfo(PropertyName = "Probability", ColumnId = "Probability_Id", PropertyType = "OpportunityProbability")]
        public OpportunityProbability Probability
        {
            get
            {
                // Every Bind and Set call passes false as the flag, except the two in Project.
                return Bind(ref _probability, Probability_Id, false, "Probability");
            }
            set
            {
                Set(ref _probability, value, (p) => Probability_Id = p, false, "Probability");
            }
        }
        /// <summary>
        /// Currency class.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType = "Currency")]
        public Currency Currency
        {
            get
            {
                return Bind(ref _currency, Currency_Id, false, "Currency");
            }
            set
            {
                // Currency follows the same pattern: the object and Currency_Id are kept paired
                // through the lambda.
                Set(ref _currency, value, (p) => Currency_Id = p, false, "Currency");
            }
        }
        /// <summary>
        /// Rating class.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name="Rating", ReferenceField = "Rating_Id")]
        [MetaInfo(PropertyName = "Rating", ColumnId = "Rating_Id", PropertyType = "Rating")]
        public Rating Rating
        {
            get
            {
                // Rating is bound from Rating_Id the same way as the other references.
                return Bind(ref _rating, Rating_Id, false, "Rating");
            }
            set
            {
                Set(ref _rating, value, (p) => Rating_Id = p, false, "Rating");
            }
        }
        /// <summary>
        /// OpportunityStatus class.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name="Status", ReferenceField = "Status_Id")]
        [MetaInfo(PropertyName = "Status", ColumnId = "Status_Id", PropertyType = "OpportunityStatus")]
        public OpportunityStatus Status
        {
            get
            {
                // Status is bound from Status_Id; its setter below writes the key back the same
                // way.
                return Bind(ref _status, Status_Id, false, "Status");
            }
            set
            {
                Set(ref _status, value, (p) => Status_Id = p, false, "Status");
            }
        }
        /// <summary>
        /// Opportunity class.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name="Project", ReferenceField = "Project_Id")]
        [MetaInfo(PropertyName = "Project", ColumnId = "Project_Id", PropertyType = "Opportunity")]
        public Opportunity Project
        {
            get
            {
                // Project is the only reference that passes true to Bind and Set, and the only one
                // whose target type is Opportunity itself.
                return Bind(ref _project, Project_Id, true, "Project");
            }
            set
            {
                // Assigning Project writes its key into Project_Id through the lambda. Set gets
                // the same true flag as Bind above, so the read and write sides stay in agreement.
                Set(ref _project, value, (p) => Project_Id = p, true, "Project");
            }
        }
        #endregion
        /// <summary>
        /// Names returns each property's name as a string matching the literals passed to
        /// SetProperty, Bind and Set. GetSubCodes uses these names instead of literals for its
        /// reference keys. Each getter holds no state and returns the same text every time.
        /// </summary>
        public class Names
        {
            public static string Id
            {
                get { return "Id"; }
            }
            public static string Version
            {
                get { return "Version"; }
            }
            public static string Modified
            {
                get { return "Modified"; }
            }
            public static string ModifiedBy
            {
                get { return "ModifiedBy"; }
            }
            public static string Created
            {
                get { return "Created"; }
            }
            public static string CreatedBy
            {
                get { return "CreatedBy"; }
            }
            public static string Name
            {
                get { return "Name"; }
            }
            public static string Description
            {
                get { return "Description"; }
            }
            /// <summary>
            /// Names entries for the key columns are what GetSubCodes puts into
            /// PropertyReferenceFrom.
            /// </summary>
            public static string Type_Id
            {
                get { return "Type_Id"; }
            }
            public static string Source_Id
            {
                get { return "Source_Id"; }
            }
            public static string Date
            {
                get { return "Date"; }
            }
            public static string Probability_Id
            {
                get { return "Probability_Id"; }
            }
            public static string Currency_Id
            {
                get { return "Currency_Id"; }
            }
            public static string ExpectedIncome
            {
                get { return "ExpectedIncome"; }
            }
            public static string ExpectedClosingDate
            {
                get { return "ExpectedClosingDate"; }
            }
            public static string Rating_Id
            {
                get { return "Rating_Id"; }
            }
            public static string IsOpen
            {
                get { return "IsOpen"; }
            }
            public static string Status_Id
            {
                get { return "Status_Id"; }
            }
            public static string Code
            {
                get { return "Code"; }
            }
            public static string BudgetCost
            {
                get { return "BudgetCost"; }
            }
            public static string PercentageDone
            {
                get { return "PercentageDone"; }
            }
            public static string Project_Id
            {
                get { return "Project_Id"; }
            }
            public static string TimeTrackingType
            {
                get { return "TimeTrackingType"; }
            }
            /// <summary>
            /// Names also lists the navigation properties, even though they are marked DbIgnore.
            /// </summary>
            public static string Type
            {
                get { return "Type"; }
            }
            public static string Source
            {
                get { return "Source"; }
            }
            public static string Probability
            {
                get { return "Probability"; }
            }
            public static string Currency
            {
                get { return "Currency"; }
            }
            public static string Rating
            {
                get { return "Rating"; }
            }
            public static string Status
            {
                get { return "Status"; }
            }
            public static string Project
            {
                get { return "Project"; }
            }
        }
        /// <summary>
        /// Builds a new Opportunity through the public constructor and an object initializer,
        /// copying Id and every column value. The cached objects such as _type and _project are not
        /// copied, so the clone carries only their key fields. Each assignment runs the property
        /// setter, so it passes through SetProperty like any other write.
        /// </summary>
        public Opportunity CloneObject()
        {
            return new Opportunity
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Name = this.Name,
                Description = this.Description,
                Type_Id = this.Type_Id,
                Source_Id = this.Source_Id,
                Date = this.Date,
                Probability_Id = this.Probability_Id,
                Currency_Id = this.Currency_Id,
                ExpectedIncome = this.ExpectedIncome,
                ExpectedClosingDate = this.ExpectedClosingDate,
                Rating_Id = this.Rating_Id,
                IsOpen = this.IsOpen,
                Status_Id = this.Status_Id,
                Code = this.Code,
                BudgetCost = this.BudgetCost,
                PercentageDone = this.PercentageDone,
                Project_Id = this.Project_Id,
                TimeTrackingType = this.TimeTrackingType
            };
        }
        /// <summary>
        /// Describes which referenced records to read codes from. Each SubPropertyInfo names the
        /// Opportunity key field, the referenced type, the column that key is matched against, the
        /// field to return and the property name. Project has no entry, so its code is not
        /// requested.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var lSearch = new List<SubPropertyInfo>();
            SubPropertyInfo FCType = new SubPropertyInfo();
            // Every entry except Currency takes its returned field name from
            // FolderCategory.Names.Code.
            FCType.FieldReturn = Obdalin.CYTELIO.OM.FolderCategory.Names.Code;
            // ObjectPropertyType here is the base FolderCategory, matching the declared type of
            // the Type property.
            FCType.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.FolderCategory);
            FCType.PropertyReferenceFrom = Obdalin.CYTELIO.OM.Opportunity.Names.Type_Id;
            // PropertyReferenceTo is the literal "Id" in every entry, so each key is matched
            // against the referenced row's Id.
            FCType.PropertyReferenceTo = "Id";
            FCType.PropertyName = "Type";
            lSearch.Add(FCType);
            SubPropertyInfo OSSource = new SubPropertyInfo();
            OSSource.FieldReturn = Obdalin.CYTELIO.OM.FolderCategory.Names.Code;
            // Source, Probability and Status name their own FolderCategory subtypes as the object
            // type, unlike Type.
            OSSource.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.OpportunitySource);
            OSSource.PropertyReferenceFrom = Obdalin.CYTELIO.OM.Opportunity.Names.Source_Id;
            OSSource.PropertyReferenceTo = "Id";
            OSSource.PropertyName = "Source";
            lSearch.Add(OSSource);
            SubPropertyInfo OPProbability = new SubPropertyInfo();
            OPProbability.FieldReturn = Obdalin.CYTELIO.OM.FolderCategory.Names.Code;
            OPProbability.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.OpportunityProbability);
            OPProbability.PropertyReferenceFrom = Obdalin.CYTELIO.OM.Opportunity.Names.Probability_Id;
            OPProbability.PropertyReferenceTo = "Id";
            OPProbability.PropertyName = "Probability";
            lSearch.Add(OPProbability);
            SubPropertyInfo CCurrency = new SubPropertyInfo();
            // Currency's returned field name comes from Currency.Names.Code.
            CCurrency.FieldReturn = Obdalin.CYTELIO.OM.Currency.Names.Code;
            CCurrency.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Currency);
            CCurrency.PropertyReferenceFrom = Obdalin.CYTELIO.OM.Opportunity.Names.Currency_Id;
            CCurrency.PropertyReferenceTo = "Id";
            CCurrency.PropertyName = "Currency";
            lSearch.Add(CCurrency);
            SubPropertyInfo FRating = new SubPropertyInfo();
            FRating.FieldReturn = Obdalin.CYTELIO.OM.FolderCategory.Names.Code;
            // Rating is listed with its own type, Rating, while its returned field name still
            // comes from FolderCategory.Names.Code.
            FRating.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Rating);
            FRating.PropertyReferenceFrom = Obdalin.CYTELIO.OM.Opportunity.Names.Rating_Id;
            FRating.PropertyReferenceTo = "Id";
            FRating.PropertyName = "Rating";
            lSearch.Add(FRating);
            SubPropertyInfo OSStatus = new SubPropertyInfo();
            OSStatus.FieldReturn = Obdalin.CYTELIO.OM.FolderCategory.Names.Code;
            OSStatus.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.OpportunityStatus);
            OSStatus.PropertyReferenceFrom = Obdalin.CYTELIO.OM.Opportunity.Names.Status_Id;
            OSStatus.PropertyReferenceTo = "Id";
            OSStatus.PropertyName = "Status";
            lSearch.Add(OSStatus);
            // GetSubCode receives this record's Id and the six descriptors, and this method
            // returns its dictionary as is.
            return GetSubCode<Obdalin.CYTELIO.OM.Opportunity>(Id, lSearch);
        }
    }
}
