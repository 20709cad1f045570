/*
 * Holds a customer's book-year totals the same way as CustomerBalance_Tot, and adds an IsAmount2
 * flag that is stored, cloned and named like the other scalar properties. Each scalar setter
 * passes its backing field and its Names string to SetProperty. The type declares no object
 * properties, so Parent_Id, BookYear_Id and Folder_Id exist only as raw keys, with nothing here to
 * resolve them. CloneObject copies every scalar, including Id and the seven TotalBalance amounts.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
	#region CustomerBalance_TotCurrency class

	/// <summary>
	/// Obdalin.CYTELIO.OM.Accounting.CustomerBalance_TotCurrency objects
	/// </summary>
	public class CustomerBalance_TotCurrency : TotalBalance, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Declarations
		
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _parent_Id;
		/// <summary>
		/// Backing field for IsAmount2. It is the only stored value this type has beyond what
		/// CustomerBalance_Tot keeps.
		/// </summary>
		private bool _isAmount2;
		
		#endregion

		#region Constructors

		public CustomerBalance_TotCurrency()
		{
		}

		/// <summary>
		/// Goes through the property setters, so each key is written by SetProperty. IsAmount2
		/// stays false until it is set explicitly.
		/// </summary>
		public CustomerBalance_TotCurrency(Guid parentId, Guid bookYearId, Guid folderId)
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
			// The setter is internal, so code outside the assembly can give Folder_Id a value only
			// through the three-argument constructor.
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
			// Parent_Id has a public setter, unlike Folder_Id, so any caller can change it after
			// construction.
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
			// Passes Names.IsAmount2 to SetProperty. This is the same string that the Names class
			// below returns for this property.
			set { SetProperty(ref _isAmount2, Names.IsAmount2, value); }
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
				// Returns a new list on each read, so callers that change it do not change what
				// the next read returns. Only Parent_Id and BookYear_Id are required.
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
		public CustomerBalance_TotCurrency CloneObject()
		{
			// IsAmount2 is copied along with Id, the audit fields and the seven amounts, so a
			// clone keeps the flag of its source.
			return new CustomerBalance_TotCurrency()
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
				, IsAmount2 = this.IsAmount2
			};
		}
		/// <summary>
		/// Get Sub Values
		/// </summary>
		/// <returns>Dictionary with attribute and value</returns>
		public override IDictionary<string,string> GetSubCodes()
		{
			// Returns null rather than an empty dictionary, so callers of GetSubCodes on this type
			// have to handle a null result.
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
			/// Each constant returns its own property name as a string. Initial through
			/// FinalCredit, BookYear_Id and Id name members inherited from TotalBalance.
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
			public static string IsAmount2 { get { return "IsAmount2"; } }

			#endregion Properties
		}

	}
	#endregion
}
