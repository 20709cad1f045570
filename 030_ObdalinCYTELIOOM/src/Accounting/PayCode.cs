/*
 * Stores one payment condition: a code and a name, two optional day counts and an end-of-month
 * flag, along with audit, version and owning-folder fields. Each scalar setter passes its backing
 * field by reference to SetProperty, together with the matching key string from the nested Names
 * class. The owning folder is loaded lazily through Folder, and Folder_Id reports that folder's Id
 * once it is loaded. Customers and Suppliers are lists of the records whose PayCode_Id equals this
 * record's Id. CloneObject and GetSubCodes both work from the same scalar fields and the same
 * folder link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;


namespace Obdalin.CYTELIO.OM.Accounting
{
    public class PayCode : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId, Obdalin.CYTELIO.OM.ILocalized, ILocThird, ILocalizable
    {
    	private int _version;
    	private Nullable<System.DateTime> _modified;
    	private System.Guid _modifiedBy;
    	private Nullable<System.DateTime> _created;
    	private System.Guid _createdBy;
    	private System.Guid _folder_Id;
    	private string _code;
    	private string _name;
    	/// <summary>
    	/// Days1 and Days2 are nullable, so null is kept apart from zero; no setter in this class
    	/// rejects negative counts.
    	/// </summary>
    	private Nullable<int> _days1;
    	private bool _endOfMonth;
    	private Nullable<int> _days2;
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
			// Once a Folder object has been loaded or assigned, its Id takes precedence over the
			// stored _folder_Id. For example, right after Folder is set to folder X, this getter
			// returns X.Id.
			get
			{
				if (_folder != null)
					return _folder.Id;

				return _folder_Id;
			}
			// Internal, so code outside this assembly cannot change the owner through this
			// property and must go through Folder or the assembly's own code.
			internal set
			{				
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}

        /// <summary>
        /// Code of the payment condition.
        /// </summary>
    	public virtual string Code
    	{
			get
			{
				return _code;
			}
			set
			{				
				SetProperty(ref _code, Names.Code, value);
			}
		}

        /// <summary>
        /// Name of the payment condition.
        /// </summary>
    	public virtual string Name
    	{
			get
			{
				return _name;
			}
			set
			{				
				SetProperty(ref _name, Names.Name, value);
			}
		}

    	public virtual Nullable<int> Days1
    	{
			get
			{
				return _days1;
			}
			set
			{				
				SetProperty(ref _days1, Names.Days1, value);
			}
		}

        /// <summary>
        /// Indicates that the day of payment will be at the end of each month.
        /// </summary>
    	public virtual bool EndOfMonth
    	{
			get
			{
				return _endOfMonth;
			}
			set
			{				
				SetProperty(ref _endOfMonth, Names.EndOfMonth, value);
			}
		}

    	public virtual Nullable<int> Days2
    	{
			get
			{
				return _days2;
			}
			set
			{				
				SetProperty(ref _days2, Names.Days2, value);
			}
		}



        /// <summary>
        /// Each key returns its own property's name as a string. The setters, the localisation
        /// members and GetSubCodes pass these keys rather than literals.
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
            public static string Code  { get { return "Code"; } }
            public static string Name  { get { return "Name"; } }
            public static string Days1  { get { return "Days1"; } }
            public static string EndOfMonth  { get { return "EndOfMonth"; } }
            public static string Days2  { get { return "Days2"; } }
            public static string Folder  { get { return "Folder"; } }
            public static string Customers  { get { return "Customers"; } }
            public static string Suppliers  { get { return "Suppliers"; } }
            public static string Localized  { get { return "Localized"; } }
            public static string NameLocalized  { get { return "NameLocalized"; } }
        }

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on every read, so a caller that edits the result does not
                // change later reads. Code and Name are the required fields, both strings, each
                // with an empty third argument.
                return new List<MandatoryField>
                {
                    new MandatoryField("Code", typeof(string), ""),
                    new MandatoryField("Name", typeof(string), ""),
                };
            }
        }


        #region ILocalized

        public virtual string[] LocalizedProperties
		{
		    get
		    {
		        // Name is the only localized property; its single entry sits at the same position
		        // as the single LocData column in LocalizedColumns.
		        return new string[]
		                   {
                               Names.Name
                               
		                   };
		    }
		}

		/// <summary>
		/// LocData columns name for getting the localized properties
		/// </summary>
		public virtual string[] LocalizedColumns
		{
		    get { return new[]
		                     {
		                         LocData.Names.Name
		                         
		                     }; }
		}

		#endregion ILocalized



		[DbIgnore]
		public string NameLocalized
		{
			// Passes the Name key and the stored Name together, so the lookup has the plain value
			// alongside the key.
			get { return GetLocalizedValue( Names.Name, Name); }
		}
		/// <summary>
		///  owner
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
		    // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
		    get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
		        // _folder can still be null here only when GetLocalFolder returned null, so Bind
		        // is then given the same stored id and receives _folder by reference. Once _folder
		        // holds a folder, later reads skip both calls.
		        return _folder ?? Bind(ref _folder, _folder_Id);
		    }
		    // Set receives a callback that writes the assigned folder's id through the internal
		    // Folder_Id setter, so the id and the object are updated together.
		    internal set { Set(ref _folder, value, p => Folder_Id = p); }
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Customers",
		IsList = true, PropertyType = "Customer", ReferenceColumn = "PayCode_Id", ColumnId = "Id")]
		public virtual IList<Customer> Customers
		{
			// Binds the Customer records whose PayCode_Id column equals this record's Id, as the
			// MetaInfo ReferenceColumn and ColumnId state; the list is cached in _customers, which
			// is declared further down.
			get { return BindList<Customer>(ref _customers, BaseCustomer.Names.PayCode_Id, Id); }
			set { SetList(ref _customers, value); }
		}
		[DbIgnore]
		[MetaInfo(PropertyName = "Suppliers",
		IsList = true, PropertyType = "Supplier", ReferenceColumn = "PayCode_Id", ColumnId = "Id")]
		public virtual IList<Supplier> Suppliers
		{
			// Same pattern as Customers, keyed on the supplier's PayCode_Id column and cached in
			// _suppliers.
			get { return BindList<Supplier>(ref _suppliers, BaseSupplier.Names.PayCode_Id, Id); }
			set { SetList(ref _suppliers, value); }
		}
	    public PayCode CloneObject()
	    {
	        // Copies Id and every scalar field, so the clone stands for the same record rather
	        // than a new one. _folder, _customers and _suppliers are not copied; the clone's
	        // getters fetch them afresh. Folder_Id is read through its getter, so a loaded
	        // folder's Id is the value the clone receives.
	        return new PayCode
	        {
	            Id = Id,
	            Version = Version,
	            Modified = Modified,
	            ModifiedBy = ModifiedBy,
	            Created = Created,
	            CreatedBy = CreatedBy,
	            Folder_Id = Folder_Id,
	            Code = Code,
	            Name = Name,
	            Days1 = Days1,
	            EndOfMonth = EndOfMonth,
	            Days2 = Days2,
	        };
	    }
	    private IList<Customer> _customers;
	    private IList<Supplier> _suppliers;
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> listSubProperties = new List<SubPropertyInfo>();
            SubPropertyInfo spi = new SubPropertyInfo();
            // Inside this class, Folder.Names resolves to the Folder type's nested class, not to
            // the Folder property, so building this entry does not load a folder.
            spi.FieldReturn = Folder.Names.Code;
            spi.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Folder);
            spi.PropertyReferenceFrom = PayCode.Names.Folder_Id;
            // The entry describes one join: follow Folder_Id to the Folder whose Id matches it,
            // and return that folder's Code under the key Folder.
            spi.PropertyReferenceTo = "Id";
            spi.PropertyName = "Folder";
            listSubProperties.Add(spi);
            // The map holds this single Folder entry and is resolved for this record's Id.
            return GetSubCode<PayCode>(Id, listSubProperties);
        }
    }
}
