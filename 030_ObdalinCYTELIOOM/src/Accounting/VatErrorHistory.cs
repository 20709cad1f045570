/*
 * Models one VAT error history row linked to an AdministrationHistory record. It holds audit and
 * version fields, a folder id, customer identity strings, a nullable amount and two nullable
 * 16-bit codes. Writes go through the inherited SetProperty, keyed by the strings in Names, and
 * the history object is bound through its id. Unlike the other VAT classes here, it neither
 * overrides MandatoryField nor has an IsAddedByUser flag.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
	public class VatErrorHistory : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
	#region Properties

		public virtual int Version
		{
			get { return _version; }
			// As in the sibling classes, each setter passes the backing field by reference and its
			// Names key to SetProperty instead of assigning the field directly.
			set { SetProperty(ref _version, Names.Version, value); }
		}

		public virtual DateTime? Modified
		{
			get { return _modified; }
			set { SetProperty(ref _modified, Names.Modified, value); }
		}

		public virtual Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
		}

		public virtual DateTime? Created
		{
			get { return _created; }
			set { SetProperty(ref _created, Names.Created, value); }
		}

		public virtual Guid CreatedBy
		{
			get { return _createdBy; }
			set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
		}

		public virtual Guid Folder_Id
		{
			get { return _folder_Id; }
			// Internal setter: only code in this assembly, such as CloneObject, can change the
			// folder id.
			internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}

		/// <summary>
		/// Id behind the AdministrationHistory binding property; setting that property gives Set a
		/// lambda that writes a Guid here.
		/// </summary>
		public virtual Guid AdministrationHistory_Id
		{
			get { return _administrationHistory_Id; }
			set { SetProperty(ref _administrationHistory_Id, Names.AdministrationHistory_Id, value); }
		}

		public virtual string CustomerCode
		{
			get { return _customerCode; }
			set { SetProperty(ref _customerCode, Names.CustomerCode, value); }
		}

		public virtual string CustomerName
		{
			get { return _customerName; }
			set { SetProperty(ref _customerName, Names.CustomerName, value); }
		}

		public virtual string CustomerVatCountryCode
		{
			get { return _customerVatCountryCode; }
			set { SetProperty(ref _customerVatCountryCode, Names.CustomerVatCountryCode, value); }
		}

		public virtual string CustomerVatNumber
		{
			get { return _customerVatNumber; }
			set { SetProperty(ref _customerVatNumber, Names.CustomerVatNumber, value); }
		}

		/// <summary>
		/// Amount, CheckCode and ErrorType are all nullable, so a new row holds null in each until
		/// set; both codes are Int16 values.
		/// </summary>
		public virtual Decimal? Amount
		{
			get { return _amount; }
			set { SetProperty(ref _amount, Names.Amount, value); }
		}

		public virtual Int16? CheckCode
		{
			get { return _checkCode; }
			set { SetProperty(ref _checkCode, Names.CheckCode, value); }
		}

		public virtual Int16? ErrorType
		{
			get { return _errorType; }
			set { SetProperty(ref _errorType, Names.ErrorType, value); }
		}

		#endregion
			#region Binding properties

		/// <summary>
		/// Excluded from the database by DbIgnore and tied by MetaInfo to the
		/// AdministrationHistory_Id column. Reads go through Bind with the cached field and the
		/// current id, and writes go through Set with a lambda that updates the id.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "AdministrationHistory", ColumnId = "AdministrationHistory_Id", PropertyType = "AdministrationHistory")]
		public AdministrationHistory AdministrationHistory
		{
			get { return Bind(ref _administrationHistory, AdministrationHistory_Id); }
			set { Set(ref _administrationHistory, value, p => AdministrationHistory_Id = p); }
		}

		#endregion
		/// <summary>
		/// Copies Id and all fourteen stored values through the public setters. The cached
		/// AdministrationHistory object is not carried over, so the clone holds only the id.
		/// </summary>
		public VatErrorHistory CloneObject()
		{
			return new VatErrorHistory
			{
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Folder_Id = Folder_Id,
				AdministrationHistory_Id = AdministrationHistory_Id,
				CustomerCode = CustomerCode,
				CustomerName = CustomerName,
				CustomerVatCountryCode = CustomerVatCountryCode,
				CustomerVatNumber = CustomerVatNumber,
				Amount = Amount,
				CheckCode = CheckCode,
				ErrorType = ErrorType
			};
		}

		#region GetSubCode

		/// <summary>
		/// Returns null, so an error history row contributes no sub-codes.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			return null;
		}

		#endregion GetSubCode


		#region Internal Variables

		/// <summary>
		/// Backing fields, written only by being passed by reference to SetProperty.
		/// </summary>
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _administrationHistory_Id;
		private string _customerCode;
		private string _customerName;
		private string _customerVatCountryCode;
		private string _customerVatNumber;
		private Decimal? _amount;
		private Int16? _checkCode;
		private Int16? _errorType;

		private AdministrationHistory _administrationHistory;

		#endregion

		/// <summary>
		/// Keys passed to SetProperty; each one returns the literal name of its property.
		/// </summary>
		public class Names
		{
			public static string Id  => "Id";
			public static string Version  => "Version";
			public static string Modified  => "Modified";
			public static string ModifiedBy  => "ModifiedBy";
			public static string Created  => "Created";
			public static string CreatedBy  => "CreatedBy";
			public static string Folder_Id  => "Folder_Id";
			public static string AdministrationHistory_Id  => "AdministrationHistory_Id";
			public static string CustomerCode  => "CustomerCode";
			public static string CustomerName  => "CustomerName";
			public static string CustomerVatCountryCode  => "CustomerVatCountryCode";
			public static string CustomerVatNumber  => "CustomerVatNumber";
			public static string Amount  => "Amount";
			public static string CheckCode  => "CheckCode";
			public static string ErrorType  => "ErrorType";

			/// <summary>
			/// Name of the binding property, not of a stored column.
			/// </summary>
			public static String AdministrationHistory  => "AdministrationHistory";
		} 
	}
}
