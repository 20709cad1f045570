/*
 * Holds a customer's totals for one book year: the Initial, Total and Final amounts and their
 * debit and credit splits come from TotalBalance, and this type adds audit stamps and a version.
 * Each scalar setter sends its value through SetProperty with the matching Names string. The
 * BookYear property finds a Period from BookYear_Id through Bind, and assigning a Period writes
 * its key back into BookYear_Id. There is no Customer or Folder object property here, so Parent_Id
 * and Folder_Id are held only as raw keys.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
	#region CustomerBalance_Tot class

	/// <summary>
	/// Obdalin.CYTELIO.OM.Accounting.CustomerBalance_Tot objects
	/// </summary>
	public class CustomerBalance_Tot : TotalBalance, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Declarations
		
		/// <summary>
		/// Cached Period for BookYear, filled by Bind from BookYear_Id. CloneObject leaves it null
		/// in a clone.
		/// </summary>
		private Period _bookyear;
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _parent_Id;
		
		#endregion

		#region Constructors

		public CustomerBalance_Tot()
		{
		}

		/// <summary>
		/// Sets the three keys through their setters. There is no period key, because these totals
		/// belong to a book year, while CustomerBalanceCurrency rows also carry a BookPeriod_Id.
		/// </summary>
		public CustomerBalance_Tot(Guid parentId, Guid bookYearId, Guid folderId)
		{
			Parent_Id = parentId;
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
			// The setter is internal and no object property here assigns it, so code outside the
			// assembly can set Folder_Id only through this constructor.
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

		#endregion

		#region ForeignKeyProperties
		#region BookYear

		[ObdaLinSerializeIgnore()]
		[DbIgnore()]
		public Period BookYear
		{
			// Bind looks the Period up by BookYear_Id. ObdaLinSerializeIgnore and DbIgnore mark
			// this object as not serialized and not stored, so only BookYear_Id carries the link.
			get { return Bind<Period>(ref _bookyear, this.BookYear_Id); }
			// The callback writes the key of the assigned Period into BookYear_Id. Unlike the
			// Customer and Folder setters of CustomerBalanceCurrency, this call passes no trailing
			// true flag.
			set { Set<Period>(ref _bookyear, value, p => BookYear_Id = p); }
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
				// Built fresh on every read. It requires Parent_Id and BookYear_Id, which are two
				// of the three keys the constructor sets. Folder_Id is not listed.
				return new List<MandatoryField>()
				{
					new MandatoryField("Parent_Id", typeof(Guid), "Parent")
					, new MandatoryField("BookYear_Id", typeof(Guid), "BookYear")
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
		public CustomerBalance_Tot CloneObject()
		{
			// Copies Id, the audit data and all seven TotalBalance amounts. The cached BookYear
			// Period is not copied.
			return new CustomerBalance_Tot()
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
				, Initial = this.Initial
				, Total = this.Total
				, Final = this.Final
				, TotalDebit = this.TotalDebit
				, TotalCredit = this.TotalCredit
				, FinalDebit = this.FinalDebit
				, FinalCredit = this.FinalCredit
			};
		}
		/// <summary>
		/// Get Sub Values
		/// </summary>
		/// <returns>Dictionary with attribute and value</returns>
		public override IDictionary<string,string> GetSubCodes()
		{
			// Returns null rather than an empty dictionary, so callers have to handle a null
			// result.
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
			/// Initial through FinalCredit name properties that this class inherits from
			/// TotalBalance, as do BookYear_Id and Id.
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
			public static string Initial { get { return "Initial"; } }
			public static string Total { get { return "Total"; } }
			public static string Final { get { return "Final"; } }
			public static string TotalDebit { get { return "TotalDebit"; } }
			public static string TotalCredit { get { return "TotalCredit"; } }
			public static string FinalDebit { get { return "FinalDebit"; } }
			public static string FinalCredit { get { return "FinalCredit"; } }

			#endregion Properties
		}

	}
	#endregion
}
