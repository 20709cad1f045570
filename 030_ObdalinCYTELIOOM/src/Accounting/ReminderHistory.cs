/*
 * Records one reminder addressed to a customer: customer and contact ids, reminder level, email
 * address, a sent flag, title, file name and type, amount and date, along with audit, version and
 * folder fields. Each scalar setter passes its field and its Names key to SetProperty. Customer_Id
 * is the only mandatory field and backs the Customer property, which binds on demand. Contact_Id
 * is stored as a bare id with no bound object in this class. CloneObject copies the scalar fields,
 * and GetSubCodes resolves both the folder code and the customer code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;


namespace Obdalin.CYTELIO.OM.Accounting
{
    public class ReminderHistory : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
    	private int _version;
    	private Nullable<System.DateTime> _modified;
    	private System.Guid _modifiedBy;
    	private Nullable<System.DateTime> _created;
    	private System.Guid _createdBy;
    	private System.Guid _folder_Id;
    	private System.Guid _customer_Id;
    	private System.Guid _contact_Id;
    	/// <summary>
    	/// A short with no range check, so any short value, including a negative one, is stored as
    	/// given.
    	/// </summary>
    	private short _reminderLevel;
    	private string _emailAddress;
    	private bool _sentSuccesfully;
    	private string _title;
    	private string _fileName;
    	private Nullable<short> _fileType;
    	/// <summary>
    	/// Amount and Date are nullable, so a reminder can be stored without either one.
    	/// </summary>
    	private Nullable<decimal> _amount;
    	private Nullable<System.DateTime> _date;
    	private Folder _folder;

    	public virtual int Version
    	{
			get
			{
				return _version;
			}
			set
			{				
				SetProperty(ref _version, Names.Version, value);
			}
		}

    	public virtual Nullable<System.DateTime> Modified
    	{
			get
			{
				return _modified;
			}
			set
			{				
				SetProperty(ref _modified, Names.Modified, value);
			}
		}

    	public virtual System.Guid ModifiedBy
    	{
			get
			{
				return _modifiedBy;
			}
			set
			{				
				SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
			}
		}

    	public virtual Nullable<System.DateTime> Created
    	{
			get
			{
				return _created;
			}
			set
			{				
				SetProperty(ref _created, Names.Created, value);
			}
		}

    	public virtual System.Guid CreatedBy
    	{
			get
			{
				return _createdBy;
			}
			set
			{				
				SetProperty(ref _createdBy, Names.CreatedBy, value);
			}
		}

    	public virtual System.Guid Folder_Id
    	{
			get
			{
				// A loaded Folder's Id takes precedence over _folder_Id, so after Folder is
				// assigned folder X, this returns X.Id.
				if (_folder != null)
					return _folder.Id;

				return _folder_Id;
			}
			// Internal, so code outside this assembly changes the owner through the Folder setter
			// instead.
			internal set
			{				
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}

        public virtual System.Guid Customer_Id
    	{
			get
			{
				return _customer_Id;
			}
			set
			{				
				SetProperty(ref _customer_Id, Names.Customer_Id, value);
			}
		}

        public virtual System.Guid Contact_Id
    	{
			get
			{
				return _contact_Id;
			}
			set
			{				
				SetProperty(ref _contact_Id, Names.Contact_Id, value);
			}
		}

        public virtual short ReminderLevel
    	{
			get
			{
				return _reminderLevel;
			}
			set
			{				
				SetProperty(ref _reminderLevel, Names.ReminderLevel, value);
			}
		}

        public virtual string EmailAddress
    	{
			get
			{
				return _emailAddress;
			}
			set
			{				
				SetProperty(ref _emailAddress, Names.EmailAddress, value);
			}
		}

        public virtual bool SentSuccesfully
    	{
			get
			{
				return _sentSuccesfully;
			}
			set
			{				
				SetProperty(ref _sentSuccesfully, Names.SentSuccesfully, value);
			}
		}

        public virtual string Title
    	{
			get
			{
				return _title;
			}
			set
			{				
				SetProperty(ref _title, Names.Title, value);
			}
		}

        public virtual string FileName
    	{
			get
			{
				return _fileName;
			}
			set
			{				
				SetProperty(ref _fileName, Names.FileName, value);
			}
		}

        public virtual Nullable<short> FileType
    	{
			get
			{
				return _fileType;
			}
			set
			{				
				SetProperty(ref _fileType, Names.FileType, value);
			}
		}

        public virtual Nullable<decimal> Amount
    	{
			get
			{
				return _amount;
			}
			set
			{				
				SetProperty(ref _amount, Names.Amount, value);
			}
		}

        public virtual Nullable<System.DateTime> Date
    	{
			get
			{
				return _date;
			}
			set
			{				
				SetProperty(ref _date, Names.Date, value);
			}
		}



        /// <summary>
        /// Each key returns its own property's name as a string; the setters and GetSubCodes pass
        /// these keys rather than literals.
        /// </summary>
        public class Names
        {

            public static string Id  { get { return "Id"; } }
            public static string Version  { get { return "Version"; } }
            public static string Modified  { get { return "Modified"; } }
            public static string ModifiedBy  { get { return "ModifiedBy"; } }
            public static string Created  { get { return "Created"; } }
            public static string CreatedBy  { get { return "CreatedBy"; } }
            public static string Folder_Id  { get { return "Folder_Id"; } }
            public static string Customer_Id  { get { return "Customer_Id"; } }
            public static string Contact_Id  { get { return "Contact_Id"; } }
            public static string ReminderLevel  { get { return "ReminderLevel"; } }
            public static string EmailAddress  { get { return "EmailAddress"; } }
            public static string SentSuccesfully  { get { return "SentSuccesfully"; } }
            public static string Title  { get { return "Title"; } }
            public static string FileName  { get { return "FileName"; } }
            public static string FileType  { get { return "FileType"; } }
            public static string Amount  { get { return "Amount"; } }
            public static string Date  { get { return "Date"; } }
            public static string Folder  { get { return "Folder"; } }
            public static string Customer  { get { return "Customer"; } }
        }

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Customer_Id is the only required field, and its third argument names the
                // Customer property that binds from it. Because the field is a non-nullable Guid,
                // an unset id holds Guid.Empty rather than null.
                return new List<MandatoryField>
                {
                    new MandatoryField("Customer_Id", typeof(System.Guid), "Customer"),
                };
            }
        }


        /// <summary>
		///  owner
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
		    // Loaded lazily from Folder_Id; the local folder is used when no folder id is stored or
		    // the id names it.
		    get { if (_folder == null)
		            _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
		        // Bind is given Folder_Id here rather than _folder_Id. Since _folder is null at
		        // this point, the Folder_Id getter returns _folder_Id, so both give the same id.
		        return _folder ?? Bind(ref _folder, Folder_Id);
		    }
		    internal set { Set(ref _folder, value, p => Folder_Id = p); }
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Customer",
		ColumnId = "Customer_Id", PropertyType = "Customer")]
		public Customer Customer
		{
			// Binds the Customer whose Id equals Customer_Id and receives _customer, declared
			// below, by reference.
			get { return Bind(ref _customer, Customer_Id); }
			// The callback writes the assigned customer's id into Customer_Id, so the id and the
			// object change together.
			set { Set(ref _customer, value, p => Customer_Id = p); }
		}
	    private Customer _customer;
	    public ReminderHistory CloneObject()
	    {
	        // Copies Id and all scalar fields, so the clone stands for the same record. The bound
	        // _folder and _customer are not copied, and Folder_Id is taken from a loaded folder's
	        // Id when there is one.
	        return new ReminderHistory
	        {
	            Id = Id,
	            Version = Version,
	            Modified = Modified,
	            ModifiedBy = ModifiedBy,
	            Created = Created,
	            CreatedBy = CreatedBy,
	            Folder_Id = Folder_Id,
	            Customer_Id = Customer_Id,
	            Contact_Id = Contact_Id,
	            ReminderLevel = ReminderLevel,
	            EmailAddress = this.EmailAddress,
	            SentSuccesfully = SentSuccesfully,
	            Title = Title,
	            FileName = FileName,
	            FileType = FileType,
	            Amount = Amount,
	            Date = Date,
	        };
	    }
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> listSubProperties = new List<SubPropertyInfo>();
            SubPropertyInfo spi = new SubPropertyInfo();
            // Folder.Names resolves to the Folder type's nested class, not to the Folder property,
            // so no folder is loaded here.
            spi.FieldReturn = Folder.Names.Code;
            spi.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Folder);
            spi.PropertyReferenceFrom = ReminderHistory.Names.Folder_Id;
            spi.PropertyReferenceTo = "Id";
            spi.PropertyName = "Folder";
            listSubProperties.Add(spi);
            // A fresh SubPropertyInfo is needed here. Refilling the first object would overwrite
            // the Folder entry already in the list, leaving two references to the customer
            // settings.
            spi = new SubPropertyInfo();
            // The key comes from BaseCustomer.Names while the object type is Customer. The entry
            // follows Customer_Id to the customer's Id and returns its Code under the key
            // Customer.
            spi.FieldReturn = BaseCustomer.Names.Code;
            spi.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Customer);
            spi.PropertyReferenceFrom = ReminderHistory.Names.Customer_Id;
            spi.PropertyReferenceTo = "Id";
            spi.PropertyName = "Customer";
            listSubProperties.Add(spi);
            // The map holds two entries, Folder and Customer, both resolved for this record's Id.
            return GetSubCode<ReminderHistory>(Id, listSubProperties);
        }
    }
}
