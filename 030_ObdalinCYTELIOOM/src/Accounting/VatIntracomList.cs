/*
 * Models one customer row of a VAT intracom list linked to an AdministrationHistory record. It
 * holds audit and version fields, a folder id, customer identity strings, an operation type, a
 * customer amount with a nullable second amount, a nullable related period and year, and an
 * IsAddedByUser flag. Each setter routes its value through the inherited SetProperty with a key
 * from Names. The history object is bound through its id, CloneObject copies the stored values,
 * and MandatoryField marks the history id, the operation type and the customer amount as
 * mandatory.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
	public class VatIntracomList : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
	#region Properties

		public virtual int Version
		{
			get { return _version; }
			// Like every scalar property in this class, the write goes through SetProperty with
			// the backing field by reference and its Names key.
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
			// Internal setter, so only code in this assembly, such as CloneObject, can change
			// which folder the row belongs to.
			internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}

		/// <summary>
		/// Id behind the AdministrationHistory binding property; that property's setter gives Set a
		/// lambda that writes a Guid here.
		/// </summary>
		public virtual Guid AdministrationHistory_Id
		{
			get { return _administrationHistory_Id; }
			set { SetProperty(ref _administrationHistory_Id, Names.AdministrationHistory_Id, value); }
		}

		public virtual String CustomerCode
		{
			get { return _customerCode; }
			set { SetProperty(ref _customerCode, Names.CustomerCode, value); }
		}

		public virtual String CustomerName
		{
			get { return _customerName; }
			set { SetProperty(ref _customerName, Names.CustomerName, value); }
		}

		public virtual String CustomerVatCountryCode
		{
			get { return _customerVatCountryCode; }
			set { SetProperty(ref _customerVatCountryCode, Names.CustomerVatCountryCode, value); }
		}

		public virtual String CustomerVatNumber
		{
			get { return _customerVatNumber; }
			set { SetProperty(ref _customerVatNumber, Names.CustomerVatNumber, value); }
		}

		/// <summary>
		/// A plain string with no null default; MandatoryField lists it as a mandatory string
		/// value.
		/// </summary>
		public virtual String OperationType
		{
			get { return _operationType; }
			set { SetProperty(ref _operationType, Names.OperationType, value); }
		}

		/// <summary>
		/// CustomerAmount is a non-nullable decimal that defaults to 0 and is mandatory, while
		/// CustomerAmount2 is nullable and stays null unless set.
		/// </summary>
		public virtual Decimal CustomerAmount
		{
			get { return _customerAmount; }
			set { SetProperty(ref _customerAmount, Names.CustomerAmount, value); }
		}

		public virtual Decimal? CustomerAmount2
		{
			get { return _customerAmount2; }
			set { SetProperty(ref _customerAmount2, Names.CustomerAmount2, value); }
		}

		/// <summary>
		/// RelatedPeriod is a nullable Int16 and RelatedYear a nullable Int32, so either may be
		/// null independently of the other.
		/// </summary>
		public virtual Int16? RelatedPeriod
		{
			get { return _relatedPeriod; }
			set { SetProperty(ref _relatedPeriod, Names.RelatedPeriod, value); }
		}

		public virtual Int32? RelatedYear
		{
			get { return _relatedYear; }
			set { SetProperty(ref _relatedYear, Names.RelatedYear, value); }
		}

		/// <summary>
		/// Defaults to false; CloneObject copies it like every other stored value.
		/// </summary>
		public virtual Boolean IsAddedByUser
		{
			get { return _isAddedByUser; }
			set { SetProperty(ref _isAddedByUser, Names.IsAddedByUser, value); }
		}

		/// <summary>
		/// A fresh list is built on each read, so changing the returned list does not affect later
		/// reads; the property is skipped by ObdaLin serialization. Only the history id entry names
		/// a binding property as its third argument; the operation type and customer amount pass
		/// String.Empty.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>
				{
					new MandatoryField(Names.AdministrationHistory_Id, typeof(Guid), Names.AdministrationHistory),
					new MandatoryField(Names.OperationType, typeof(string), String.Empty),
					new MandatoryField(Names.CustomerAmount, typeof(Decimal), String.Empty)
				};
			}
		}

		#endregion

			#region Binding properties

		/// <summary>
		/// DbIgnore keeps it out of storage, and MetaInfo links it to the AdministrationHistory_Id
		/// column. The getter asks Bind with the cached field and the current id; the setter hands
		/// Set a lambda that updates that id.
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
		/// Returns a new instance with Id and every stored value set through the public setters, so
		/// each copy goes through SetProperty. The cached AdministrationHistory object is not
		/// copied.
		/// </summary>
		public VatIntracomList CloneObject()
		{
			return new VatIntracomList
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
				OperationType = OperationType,
				CustomerAmount = CustomerAmount,
				CustomerAmount2 = CustomerAmount2,
				RelatedPeriod = RelatedPeriod,
				RelatedYear = RelatedYear,
				IsAddedByUser = IsAddedByUser
			};
		}

		#region GetSubCode

		/// <summary>
		/// Returns null, so this row has no sub-codes.
		/// </summary>
		public override IDictionary<String, String> GetSubCodes()
		{
			return null;
		}

		#endregion GetSubCode


		#region Internal Variables

		/// <summary>
		/// Backing fields, each written only by being passed by reference to SetProperty.
		/// </summary>
		private Int32 _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _administrationHistory_Id;
		private String _customerCode;
		private String _customerName;
		private String _customerVatCountryCode;
		private String _customerVatNumber;
		private String _operationType;
		private Decimal _customerAmount;
		private Decimal? _customerAmount2;
		private Int16? _relatedPeriod;
		private Int32? _relatedYear;
		private Boolean _isAddedByUser;

		/// <summary>
		/// Cache passed by reference to Bind and Set by the AdministrationHistory binding property.
		/// </summary>
		private AdministrationHistory _administrationHistory;

		#endregion

		/// <summary>
		/// Keys for SetProperty and MandatoryField; each returns the literal name of its property.
		/// </summary>
		public class Names
		{
			public static String Id  => "Id";
			public static String Version  => "Version";
			public static String Modified  => "Modified";
			public static String ModifiedBy  => "ModifiedBy";
			public static String Created  => "Created";
			public static String CreatedBy  => "CreatedBy";
			public static String Folder_Id  => "Folder_Id";
			public static String AdministrationHistory_Id  => "AdministrationHistory_Id";
			public static String CustomerCode  => "CustomerCode";
			public static String CustomerName  => "CustomerName";
			public static String CustomerVatCountryCode  => "CustomerVatCountryCode";
			public static String CustomerVatNumber  => "CustomerVatNumber";
			public static String OperationType  => "OperationType";
			public static String CustomerAmount  => "CustomerAmount";
			public static String CustomerAmount2  => "CustomerAmount2";
			public static String RelatedPeriod  => "RelatedPeriod";
			public static String RelatedYear  => "RelatedYear";
			public static String IsAddedByUser  => "IsAddedByUser";

			/// <summary>
			/// Binding property name used as the third argument of the history entry in
			/// MandatoryField.
			/// </summary>
			public static String AdministrationHistory  => "AdministrationHistory";
		} 
	}
}
