/*
 * Holds one customer balance row for a book period and a book year: Debit, Credit and Total come
 * from the Balance base, and this type adds audit stamps, a version and an IsAmount2 flag. Each
 * scalar setter passes its backing field and the matching Names string to SetProperty, so each
 * Names constant has to stay equal to its property name. The Customer and Folder objects are found
 * through Bind from Parent_Id and Folder_Id, and assigning either object writes its key back into
 * that id. CloneObject copies the scalar state property by property, and MandatoryField names the
 * three ids this type marks as required.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
	#region CustomerBalanceCurrency class

	/// <summary>
	/// Obdalin.CYTELIO.OM.Accounting.CustomerBalanceCurrency objects
	/// </summary>
	public class CustomerBalanceCurrency : Balance, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Declarations
		
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _parent_Id;
		private bool _isAmount2;
		/// <summary>
		/// Cached Customer filled by Bind from Parent_Id. CloneObject does not copy it, so this
		/// field starts null in a clone.
		/// </summary>
		private Customer _customer;
		private Folder _folder;
		
		#endregion

		#region Constructors

		public CustomerBalanceCurrency()
		{
		}

		/// <summary>
		/// Sets the four keys through their property setters, so each assignment goes through
		/// SetProperty. The setter of Folder_Id is internal, but it can be reached here because
		/// this code is inside the class. Debit, Credit, Total and the audit fields keep their
		/// default values.
		/// </summary>
		public CustomerBalanceCurrency(Guid parentId, Guid periodId, Guid bookYearId, Guid folderId)
		{
			Parent_Id = parentId;
			BookPeriod_Id = periodId;
			BookYear_Id = bookYearId;
			Folder_Id = folderId;
		}

		#endregion Constructors

		#region BindableProperties

		#region Version

		/// <summary>
		/// Gets or Sets Version
		/// </summary>
		public virtual int Version
		{
			get { return this._version; }
			// SetProperty gets the field by ref together with Names.Version. If the property is
			// renamed, the Names entry has to be renamed with it or the two no longer match.
			set { SetProperty(ref _version, Names.Version, value); }
		}

		#endregion

		#region Modified

		/// <summary>
		/// Gets or Sets Modified
		/// </summary>
		public virtual DateTime? Modified
		{
			get { return this._modified; }
			set { SetProperty(ref _modified, Names.Modified, value); }
		}

		#endregion

		#region ModifiedBy

		/// <summary>
		/// Gets or Sets ModifiedBy
		/// </summary>
		public virtual Guid ModifiedBy
		{
			get { return this._modifiedBy; }
			set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
		}

		#endregion

		#region Created

		/// <summary>
		/// Gets or Sets Created
		/// </summary>
		public virtual DateTime? Created
		{
			get { return this._created; }
			set { SetProperty(ref _created, Names.Created, value); }
		}

		#endregion

		#region CreatedBy

		/// <summary>
		/// Gets or Sets CreatedBy
		/// </summary>
		public virtual Guid CreatedBy
		{
			get { return this._createdBy; }
			set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
		}

		#endregion

		#region Folder_Id

		/// <summary>
		/// Gets or Sets Folder_Id
		/// </summary>
		public virtual Guid Folder_Id
		{
			get { return this._folder_Id; }
			// The setter is internal, so code outside the assembly can change this key only
			// through the constructor or through the public Folder setter, whose callback also
			// assigns Folder_Id.
			internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}

		#endregion

		#region Parent_Id

		/// <summary>
		/// Gets or Sets Parent_Id
		/// </summary>
		public virtual Guid Parent_Id
		{
			get { return this._parent_Id; }
			set { SetProperty(ref _parent_Id, Names.Parent_Id, value); }
		}

		#endregion

		#region IsAmount2

		/// <summary>
		/// Gets or Sets IsAmount2
		/// </summary>
		public virtual bool IsAmount2
		{
			get { return this._isAmount2; }
			set { SetProperty(ref _isAmount2, Names.IsAmount2, value); }
		}

		#endregion

		#endregion

		#region ForeignKeyProperties
		#region Customer

		[DbIgnore()]
		[MetaInfo(PropertyName="Customer", ColumnId="Parent_Id", PropertyType="Customer")]
		
		public  Customer Customer
		{
			// Bind receives the cached field and Parent_Id, so the Customer is looked up by the
			// Parent_Id key, which is the column that MetaInfo ColumnId names. DbIgnore marks this
			// object property as not being a database column.
			get { return Bind<Customer>(ref _customer, this.Parent_Id); }
			// Set stores the new Customer and passes a callback that writes the given key into
			// Parent_Id, so the id and the object reference stay paired.
			set { Set<Customer>(ref _customer, value, p => Parent_Id = p, true); }
		}

		#endregion
		#region Folder

		[DbIgnore()]
		[MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
		
		public  Folder Folder
		{
			get { return Bind<Folder>(ref _folder, this.Folder_Id); }
			set { Set<Folder>(ref _folder, value, p => Folder_Id = p, true); }
		}

		#endregion
		#endregion

		#region Non DB Properties

		#region MandatoryFields

		[ObdaLinSerializeIgnore()]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				// A new list is built on every read, so a caller that changes the returned list
				// does not change what the next read returns. Folder_Id is not in the list,
				// although the four-argument constructor sets it.
				return new List<MandatoryField>()
				{
					new MandatoryField("Parent_Id", typeof(Guid), "Parent")
					, new MandatoryField("BookYear_Id", typeof(Guid), "BookYear")
					, new MandatoryField("BookPeriod_Id", typeof(Guid), "BookPeriod")
				};
			}
		}

		#endregion

		#endregion

		#region Methods

		#region Clone

		/// <summary>
		/// Clone this object
		/// </summary>
		/// <returns>Clone of this object</returns>
		public CustomerBalanceCurrency CloneObject()
		{
			// Id is copied too, so the clone has the same identity as the source. The cached
			// Customer and Folder objects are not copied.
			return new CustomerBalanceCurrency()
			{
				  Id = this.Id
				, Version = this.Version
				, Modified = this.Modified
				, ModifiedBy = this.ModifiedBy
				, Created = this.Created
				, CreatedBy = this.CreatedBy
				, Folder_Id = this.Folder_Id
				, Parent_Id = this.Parent_Id
				, BookYear_Id = this.BookYear_Id
				, BookPeriod_Id = this.BookPeriod_Id
				, Debit = this.Debit
				, Credit = this.Credit
				, Total = this.Total
				, IsAmount2 = this.IsAmount2
			};
		}
		/// <summary>
		/// Get Sub Values
		/// </summary>
		/// <returns>Dictionary with attribute and value</returns>
		public override IDictionary<string,string> GetSubCodes()
		{
			// Returns null rather than an empty dictionary, so any caller of GetSubCodes on this
			// type has to handle a null result.
			return null;
		}

		#endregion Clone

		#endregion Methods

		/// <summary>
		/// Class that allow easily access Property names
		/// </summary>
		public class Names
		{
			#region Constructors

			/// <summary>
			/// Constructor
			/// </summary>
			public Names() { }
			#endregion Constructors

			#region Properties

			/// <summary>
			/// BookYear_Id, BookPeriod_Id, Debit, Credit and Total name properties that are not
			/// declared in this class and come from its base class chain.
			/// </summary>
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string Parent_Id { get { return "Parent_Id"; } }
			public static string BookYear_Id { get { return "BookYear_Id"; } }
			public static string BookPeriod_Id { get { return "BookPeriod_Id"; } }
			public static string Debit { get { return "Debit"; } }
			public static string Credit { get { return "Credit"; } }
			public static string Total { get { return "Total"; } }
			public static string IsAmount2 { get { return "IsAmount2"; } }
			public static string Customer { get { return "Customer"; } }
			public static string Folder { get { return "Folder"; } }
			public static string BookPeriod { get { return "BookPeriod"; } }
			#endregion Properties
		}

	}
	#endregion
}
