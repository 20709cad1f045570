/*
 * Models one customer row of a VAT annual list as a stored object. It holds audit and version
 * fields, a folder id, a link to an AdministrationHistory record, customer identity strings, and
 * turnover and VAT amounts, each amount paired with a nullable second value. Every setter hands
 * its value to the inherited SetProperty together with a string key from the nested Names class,
 * and each key is the literal name of its property. The AdministrationHistory object is reached
 * through its id. CloneObject copies the stored values, and MandatoryField lists three of them as
 * mandatory.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
	public class VatAnnualList : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
	#region Properties

		public virtual int Version
		{
			get { return _version; }
			// Every scalar setter in this class has this shape: the backing field goes by
			// reference to SetProperty with its Names key, rather than being assigned directly, so
			// each write passes through the base class.
			set { SetProperty(ref _version, Names.Version, value); }
		}

		/// <summary>
		/// Modified and Created are nullable, so they hold null until set, while the ModifiedBy and
		/// CreatedBy ids default to Guid.Empty.
		/// </summary>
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
			// The setter is internal, so only code in this assembly, such as CloneObject, can
			// change the folder id; other callers can only read it.
			internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}

		/// <summary>
		/// Holds the id behind the AdministrationHistory binding property. Setting that property
		/// hands Set a lambda that writes a Guid into this id.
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
		/// Turnover and VAT amount come in pairs. The first of each pair is a non-nullable decimal
		/// that defaults to 0 and is listed in MandatoryField; the second is nullable and stays
		/// null unless set.
		/// </summary>
		public virtual Decimal CustomerTurnover
		{
			get { return _customerTurnover; }
			set { SetProperty(ref _customerTurnover, Names.CustomerTurnover, value); }
		}

		public virtual Decimal? CustomerTurnover2
		{
			get { return _customerTurnover2; }
			set { SetProperty(ref _customerTurnover2, Names.CustomerTurnover2, value); }
		}

		public virtual Decimal CustomerVatAmount
		{
			get { return _customerVatAmount; }
			set { SetProperty(ref _customerVatAmount, Names.CustomerVatAmount, value); }
		}

		public virtual Decimal? CustomerVatAmount2
		{
			get { return _customerVatAmount2; }
			set { SetProperty(ref _customerVatAmount2, Names.CustomerVatAmount2, value); }
		}

		public virtual Boolean IsAddedByUser
		{
			get { return _isAddedByUser; }
			set { SetProperty(ref _isAddedByUser, Names.IsAddedByUser, value); }
		}

		/// <summary>
		/// Builds a new list on every read, so a caller changing the returned list does not affect
		/// later reads. The property is left out of ObdaLin serialization. Only the history id
		/// entry carries a third argument, the name of its binding property; the two amounts pass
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
					new MandatoryField(Names.CustomerTurnover, typeof(Decimal), String.Empty),
					new MandatoryField(Names.CustomerVatAmount, typeof(Decimal), String.Empty)
				};
			}
		}

		#endregion
			#region Binding properties

		/// <summary>
		/// Not stored as a column (DbIgnore); MetaInfo ties it to the AdministrationHistory_Id
		/// column. The getter passes the cached field and the current id to Bind, and the setter
		/// passes Set a lambda that stores a Guid into AdministrationHistory_Id.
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
		/// Returns a new instance with the inherited Id and every stored value copied through the
		/// public setters, so each copy also goes through SetProperty. The cached
		/// AdministrationHistory object is not copied, so the clone carries only the copied id.
		/// </summary>
		public VatAnnualList CloneObject()
		{
			return new VatAnnualList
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
				CustomerTurnover = CustomerTurnover,
				CustomerTurnover2 = CustomerTurnover2,
				CustomerVatAmount = CustomerVatAmount,
				CustomerVatAmount2 = CustomerVatAmount2,
				IsAddedByUser = IsAddedByUser
			};
		}

		#region GetSubCode

		/// <summary>
		/// Returns null, so this row supplies no sub-codes, unlike VatStatementList, which builds
		/// one for its folder.
		/// </summary>
		public override IDictionary<String, String> GetSubCodes()
		{
			return null;
		}

		#endregion GetSubCode


		#region Internal Variables

		/// <summary>
		/// Backing fields for the properties above; the setters write them only by passing them by
		/// reference to SetProperty.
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
		private Decimal _customerTurnover;
		private Decimal? _customerTurnover2;
		private Decimal _customerVatAmount;
		private Decimal? _customerVatAmount2;
		private Boolean _isAddedByUser;

		/// <summary>
		/// Cache handed by reference to Bind and Set by the AdministrationHistory binding property.
		/// </summary>
		private AdministrationHistory _administrationHistory;

		#endregion

		/// <summary>
		/// String keys, each equal to the name of its member, used by the setters and
		/// MandatoryField. Each key is an expression-bodied property, so every access returns the
		/// same literal.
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
			public static String CustomerTurnover  => "CustomerTurnover";
			public static String CustomerTurnover2  => "CustomerTurnover2";
			public static String CustomerVatAmount  => "CustomerVatAmount";
			public static String CustomerVatAmount2  => "CustomerVatAmount2";
			public static String IsAddedByUser  => "IsAddedByUser";

			/// <summary>
			/// Key of the binding property rather than a stored column; MandatoryField pairs it
			/// with AdministrationHistory_Id.
			/// </summary>
			public static String AdministrationHistory  => "AdministrationHistory";
		} 
	}
}
