using Obdalin;
using System;
using System.Data.SqlTypes;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM.Accounting

{
	/// <summary>
	/// Template is a business object stored in the Template table
	/// </summary>
	public abstract class Template : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId, ILocalized, ILocThird
	{
		/// <summary>
		/// Backing fields start at their type defaults, so an unsaved Template has empty Guids for
		/// every link and null for the dates and for JournalType.
		/// </summary>
		private int _version = default(int);
		private DateTime? _modified = default(DateTime?);
		private Guid _modifiedBy = default(Guid);
		private DateTime? _created = default(DateTime?);
		private Guid _createdBy = default(Guid);
		/// <summary>
		/// Holds the folder id only while no Folder object is cached; once _folder is set,
		/// Folder_Id reads the object's Id.
		/// </summary>
		private Guid _folder_Id = default(Guid);
		private Guid _customer_Id = default(Guid);
		private Guid _supplier_Id = default(Guid);
		private Guid _gLTemplate_Id = default(Guid);
		private Guid _currency_Id = default(Guid);
		private string _iType = default(string);
		private string _code = default(string);
		private string _name = default(string);
		private int? _journalType = default(int?);
		/// <summary>
		/// Order and Counter start at zero rather than being left unset, so an unsaved template has
		/// a defined position and count.
		/// </summary>
		private int _order = 0;
		private int _counter = 0;
		private MemoType _memoType = default(MemoType);
		private string _memo = default(string);
		private bool _isHidden = false;
		private Folder _folder;
		private Customer _customer;
		private Supplier _supplier;
		private Template _childTemplate;
		private Currency _currency;

		#region Public Properties
		
		/// <summary>
		/// Gets or sets Version property
		/// </summary>
		public virtual int Version { get { return _version; } set { SetProperty<int>(ref _version, Names.Version, value); } }
		
		/// <summary>
		/// Gets or sets Modified property
		/// </summary>
		public virtual DateTime? Modified { get { return _modified; } set { SetProperty<DateTime?>(ref _modified, Names.Modified, value); } }
		
		/// <summary>
		/// Gets or sets ModifiedBy property
		/// </summary>
		public virtual Guid ModifiedBy { get { return _modifiedBy; } set { SetProperty<Guid>(ref _modifiedBy, Names.ModifiedBy, value); } }
		
		/// <summary>
		/// Gets or sets Created property
		/// </summary>
		public virtual DateTime? Created { get { return _created; } set { SetProperty<DateTime?>(ref _created, Names.Created, value); } }
		
		/// <summary>
		/// Gets or sets CreatedBy property
		/// </summary>
		public virtual Guid CreatedBy { get { return _createdBy; } set { SetProperty<Guid>(ref _createdBy, Names.CreatedBy, value); } }
		
		/// <summary>
		/// Gets or sets Folder_Id property
		/// </summary>
		public virtual Guid Folder_Id { get { return _folder != null ? _folder.Id : _folder_Id; } internal set { SetProperty<Guid>(ref _folder_Id, Names.Folder_Id, value); } }
		
		/// <summary>
		/// Gets or sets Customer_Id property
		/// </summary>
		public virtual Guid Customer_Id { get { return _customer_Id; } set { SetProperty<Guid>(ref _customer_Id, Names.Customer_Id, value); } }
		
		/// <summary>
		/// Gets or sets Supplier_Id property
		/// </summary>
		public virtual Guid Supplier_Id { get { return _supplier_Id; } set { SetProperty<Guid>(ref _supplier_Id, Names.Supplier_Id, value); } }
		
		/// <summary>
		/// Gets or sets GLTemplate_Id property
		/// </summary>
		public virtual Guid GLTemplate_Id { get { return _gLTemplate_Id; } set { SetProperty<Guid>(ref _gLTemplate_Id, Names.GLTemplate_Id, value); } }
		
		/// <summary>
		/// Gets or sets Currency_Id property
		/// </summary>
		public virtual Guid Currency_Id { get { return _currency_Id; } set { SetProperty<Guid>(ref _currency_Id, Names.Currency_Id, value); } }
		
		/// <summary>
		/// Gets or sets IType property
		/// </summary>
		public virtual string IType { get { return _iType; } set { SetProperty<string>(ref _iType, Names.IType, value); } }
		
		/// <summary>
		/// Gets or sets Code property
		/// </summary>
		public virtual string Code { get { return _code; } set { SetProperty<string>(ref _code, Names.Code, value); } }
		
		/// <summary>
		/// Gets or sets Name property
		/// </summary>
		public virtual string Name { get { return _name; } set { SetProperty<string>(ref _name, Names.Name, value); } }
		
		/// <summary>
		/// Gets or sets JournalType property
		/// </summary>
		[RealNameInDB(Name="Flag")]
		public virtual int? JournalType { get { return _journalType; } set { SetProperty<int?>(ref _journalType, Names.JournalType, value); } }
		
		/// <summary>
		/// Gets or sets Order property
		/// </summary>
		public virtual int Order { get { return _order; } set { SetProperty<int>(ref _order, Names.Order, value); } }
		
		/// <summary>
		/// Gets or sets Counter property
		/// </summary>
		public virtual int Counter { get { return _counter; } set { SetProperty<int>(ref _counter, Names.Counter, value); } }
		
		/// <summary>
		/// Gets or sets MemoType property
		/// </summary>
		public virtual MemoType MemoType { get { return _memoType; } set { SetProperty<MemoType>(ref _memoType, Names.MemoType, value); } }
		
		/// <summary>
		/// Gets or sets Memo property
		/// </summary>
		public virtual string Memo { get { return _memo; } set { SetProperty<string>(ref _memo, Names.Memo, value); } }

		/// <summary>
		/// Gets or sets IsHidden property
		/// </summary>
		public virtual bool IsHidden { get { return _isHidden; } set { SetProperty<bool>(ref _isHidden, Names.IsHidden, value); } }


        /// <summary>
        /// Get properties to be localized
        /// </summary>
        public virtual String[] LocalizedProperties
        {
            // A new array is built on every read, so callers may change the result without
            // touching the object.
            get
            {
                return new String[]
                {
                    Names.Name
                };
            }
        }

        /// <summary>
        /// Get columns to be localized
        /// </summary>
        public virtual String[] LocalizedColumns
        {
            get
            {
                // These are column names in the localization data (LocData), matched by position
                // to LocalizedProperties; keep both arrays the same length and order.
                return new String[]
                {
                    LocData.Names.Name
                };
            }
        }


        /// <summary>
        /// Get a dictionary of sub code for a given object associating the fieldreturn to a value. Supposes the object has been loaded with GetSubProperties(true)
        /// </summary>
        public override System.Collections.Generic.IDictionary<String, String> GetSubCodes()
        {
            // Each entry maps a foreign-key property to the Code of the row it points to, so the
            // result holds one code per link.
            System.Collections.Generic.List<SubPropertyInfo> subProperties = new System.Collections.Generic.List<SubPropertyInfo>();

            // Folder's code is looked up through Folder_Id, which reads the cached folder's Id
            // when one is loaded.
            SubPropertyInfo spinfo__1 = new SubPropertyInfo();
            spinfo__1.FieldReturn = Folder.Names.Code;
            spinfo__1.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Folder);
            spinfo__1.PropertyReferenceFrom = Names.Folder_Id;
            spinfo__1.PropertyReferenceTo = "Id";
            spinfo__1.PropertyName = "Folder";
            subProperties.Add(spinfo__1);
            

            // The customer code comes from BaseCustomer.Names, while the type looked up is
            // Customer.
            SubPropertyInfo spinfo__8 = new SubPropertyInfo();
            spinfo__8.FieldReturn = BaseCustomer.Names.Code;
            spinfo__8.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Customer);
            spinfo__8.PropertyReferenceFrom = Names.Customer_Id;
            spinfo__8.PropertyReferenceTo = "Id";
            spinfo__8.PropertyName = "Customer";
            subProperties.Add(spinfo__8);
            

            SubPropertyInfo spinfo__9 = new SubPropertyInfo();
            spinfo__9.FieldReturn = BaseSupplier.Names.Code;
            spinfo__9.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Supplier);
            spinfo__9.PropertyReferenceFrom = Names.Supplier_Id;
            spinfo__9.PropertyReferenceTo = "Id";
            spinfo__9.PropertyName = "Supplier";
            subProperties.Add(spinfo__9);
            

            // Self reference: GLTemplate_Id points at another Template row and returns its Code
            // under the property name childGLTemplate.
            SubPropertyInfo spinfo__10 = new SubPropertyInfo();
            spinfo__10.FieldReturn = Names.Code;
            spinfo__10.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Accounting.Template);
            spinfo__10.PropertyReferenceFrom = Names.GLTemplate_Id;
            spinfo__10.PropertyReferenceTo = "Id";
            spinfo__10.PropertyName = "childGLTemplate";
            subProperties.Add(spinfo__10);
            

            SubPropertyInfo spinfo__11 = new SubPropertyInfo();
            spinfo__11.FieldReturn = Obdalin.CYTELIO.OM.Currency.Names.Code;
            spinfo__11.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Currency);
            spinfo__11.PropertyReferenceFrom = Names.Currency_Id;
            spinfo__11.PropertyReferenceTo = "Id";
            spinfo__11.PropertyName = "Currency";
            subProperties.Add(spinfo__11);
            

            // The lookup is keyed by this object's Id, so an unsaved object with an empty Id has
            // no stored links to resolve.
            return GetSubCode<Template>(Id, subProperties);
        }




        /// <summary>
        /// Provide mandatory fields of Template as an attribute, providing a default text and the type information
        /// <seealso cref="BaseOM.Validate()"/>
        /// <seealso cref="MandatoryField"/>
        /// </summary>
        [ObdaLinSerializeIgnore()]
        public override System.Collections.Generic.List<MandatoryField> MandatoryField
        {
            // A new list is returned on each read, so Validate checks IType and Code against a
            // list that callers cannot change between reads.
            get {
                return new System.Collections.Generic.List<MandatoryField>()
                {new MandatoryField("IType",typeof(String),""), new MandatoryField("Code",typeof(String),"")};
            }
        }
		#endregion
		
		#region Third Properties
		/// <summary>
		/// Get a localized Name (depends on system locale). Depends on Name
		/// </summary>
		[DbIgnore]
		public String NameLocalized { get { return GetLocalizedValue(Names.Name, Name); } } 
		

		/// <summary>
		/// Gets or sets Folder
		/// </summary>
		[MetaInfo(PropertyName="Folder", ColumnId = "Folder_Id", PropertyType="Folder")]
        [ObdaLinSerializeIgnore()]
        [DbIgnore]
		public Folder Folder
		{
			get
			{
				
				// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
				if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				return _folder ?? Bind(ref _folder, _folder_Id);
			}
			internal set
			{
				// The lambda copies the new folder's id into Folder_Id; the setter is internal,
				// like Folder_Id's.
				Set<Folder>(ref _folder, value, p=> Folder_Id = p,false, "Folder");
			}

		}
		

		/// <summary>
		/// Gets or sets Customer
		/// </summary>
		[MetaInfo(PropertyName="Customer", ColumnId = "Customer_Id", PropertyType="Customer")]
        [DbIgnore]
		public Customer Customer
		{
			get
			{
				// Loads the customer lazily from Customer_Id and caches it in _customer.
				return Bind<Customer>(ref _customer, Customer_Id);
			}
			set
			{
				Set<Customer>(ref _customer, value, p=> Customer_Id = p,false, "Customer");
			}

		}
		

		/// <summary>
		/// Gets or sets Supplier
		/// </summary>
		[MetaInfo(PropertyName="Supplier", ColumnId = "Supplier_Id", PropertyType="Supplier")]
        [DbIgnore]
		public Supplier Supplier
		{
			get
			{
				return Bind<Supplier>(ref _supplier, Supplier_Id);
			}
			set
			{
				Set<Supplier>(ref _supplier, value, p=> Supplier_Id = p,false, "Supplier");
			}

		}
		

		/// <summary>
		/// Gets or sets ChildTemplate
		/// </summary>
		[MetaInfo(PropertyName="ChildTemplate", ColumnId = "GLTemplate_Id", PropertyType="Template")]
        [DbIgnore]
		public Template ChildTemplate
		{
			get
			{
				// Loads the linked template lazily from GLTemplate_Id; the metadata maps this
				// property to the GLTemplate_Id column.
				return Bind<Template>(ref _childTemplate, GLTemplate_Id);
			}
			set
			{
				// Assigning a template also writes its id into GLTemplate_Id through the lambda.
				Set<Template>(ref _childTemplate, value, p=> GLTemplate_Id = p,false, "ChildTemplate");
			}

		}
		

		/// <summary>
		/// Gets or sets Currency
		/// </summary>
		[MetaInfo(PropertyName="Currency", ColumnId = "Currency_Id", PropertyType="Currency")]
        [DbIgnore]
		public Currency Currency
		{
			get
			{
				return Bind<Currency>(ref _currency, Currency_Id);
			}
			set
			{
				Set<Currency>(ref _currency, value, p=> Currency_Id = p,false, "Currency");
			}

		}
		#endregion

		#region Names
		/// <summary>
		/// Names of the properties of Template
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
			public static string Customer_Id { get { return "Customer_Id"; } }
			public static string Supplier_Id { get { return "Supplier_Id"; } }
			public static string GLTemplate_Id { get { return "GLTemplate_Id"; } }
			public static string Currency_Id { get { return "Currency_Id"; } }
			public static string IType { get { return "IType"; } }
			public static string Code { get { return "Code"; } }
			public static string Name { get { return "Name"; } }
			/// <summary>
			/// JournalType is stored in the Flag column, as the RealNameInDB attribute also states,
			/// so name-based lookups must use "Flag".
			/// </summary>
			public static string JournalType { get { return "Flag"; } }
			public static string Order { get { return "Order"; } }
			public static string Counter { get { return "Counter"; } }
			public static string MemoType { get { return "MemoType"; } }
			public static string Memo { get { return "Memo"; } }
			public static string IsHidden { get { return "IsHidden"; } }
			public static string Folder { get { return "Folder"; } }
			public static string Customer { get { return "Customer"; } }
			public static string Supplier { get { return "Supplier"; } }
			/// <summary>
			/// Names.GLTemplate is "GLTemplate", while the navigation property is ChildTemplate and
			/// GetSubCodes uses "childGLTemplate".
			/// </summary>
			public static string GLTemplate { get { return "GLTemplate"; } }
			public static string Currency { get { return "Currency"; } }
			public static string Localized { get { return "Localized"; } }
			public static string NameLocalized { get { return "NameLocalized"; } }
		}
		#endregion

	}

}
