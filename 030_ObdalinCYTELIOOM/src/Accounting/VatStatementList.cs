/*
 * Holds one VAT statement list record: an amount with optional calculated and difference amounts,
 * a grid number, audit fields and links to a folder and an administration history entry. Each
 * scalar property keeps its value in a private field and writes through SetProperty, keyed by a
 * column name from Names. The Folder and AdministrationHistory properties resolve objects from
 * their stored Ids and cache them. When either is assigned, the Id is written back through a
 * callback. CloneObject copies only the scalar values, and GetSubCodes describes how to reach the
 * folder's code through Folder_Id.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
	public class VatStatementList : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
	#region Properties

		public virtual int Version
		{
			get { return _version; }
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
			// Once the Folder getter has run and found a folder, that folder's Id wins over the
			// stored field.
			get { return _folder == null ? _folder_Id : _folder.Id; }
			// Because the getter prefers a cached folder, setting this after Folder has resolved
			// changes the stored field but not what Folder_Id returns.
			internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}

		public virtual Guid AdministrationHistory_Id
		{
			get { return _administrationHistory_Id; }
			set { SetProperty(ref _administrationHistory_Id, Names.AdministrationHistory_Id, value); }
		}

		public virtual String GridNumber
		{
			get { return _gridNumber; }
			set { SetProperty(ref _gridNumber, Names.GridNumber, value); }
		}

		public virtual Decimal Amount
		{
			get { return _amount; }
			set { SetProperty(ref _amount, Names.Amount, value); }
		}

		/// <summary>
		/// Nothing in this class derives AmountCalc or AmountDiff from Amount; both stay null until
		/// assigned.
		/// </summary>
		public virtual Decimal? AmountCalc
		{
			get { return _amountCalc; }
			set { SetProperty(ref _amountCalc, Names.AmountCalc, value); }
		}

		public virtual Decimal? AmountDiff
		{
			get { return _amountDiff; }
			set { SetProperty(ref _amountDiff, Names.AmountDiff, value); }
		}

		public virtual Boolean IsAddedByUser
		{
			get { return _isAddedByUser; }
			set { SetProperty(ref _isAddedByUser, Names.IsAddedByUser, value); }
		}

		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				// Each read builds a new list, so a caller that changes the result does not affect
				// later reads. Only the AdministrationHistory_Id entry carries a related property
				// name in its third argument.
				return new List<MandatoryField>
				{
					new MandatoryField(Names.AdministrationHistory_Id, typeof(Guid), Names.AdministrationHistory),
					new MandatoryField(Names.GridNumber, typeof(String), String.Empty),
					new MandatoryField(Names.Amount, typeof(Decimal), String.Empty)
				};
			}
		}

		#endregion
			#region Binding properties

		/// <summary>
		/// Kept out of serialization and database mapping; only Folder_Id is stored.
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			get
			{
				// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
				if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				return _folder ?? Bind(ref _folder, _folder_Id);
			}
			// The callback writes the Id it is given into Folder_Id, which keeps the stored column
			// in step with the assigned folder.
			internal set { Set(ref _folder, value, p => Folder_Id = p); }
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "AdministrationHistory", ColumnId = "AdministrationHistory_Id", PropertyType = "AdministrationHistory")]
		public AdministrationHistory AdministrationHistory
		{
			// Unlike Folder, there is no local lookup first; Bind gets the current
			// AdministrationHistory_Id on each read.
			get { return Bind(ref _administrationHistory, AdministrationHistory_Id); }
			set { Set(ref _administrationHistory, value, p => AdministrationHistory_Id = p); }
		}

		#endregion

		/// <summary>
		/// Folder_Id here goes through the getter, so a resolved folder's Id is copied.
		/// </summary>
		public VatStatementList CloneObject()
		{
			// The cached _folder and _administrationHistory are not copied, so the clone resolves
			// them again on first access.
			return new VatStatementList
			{
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Folder_Id = Folder_Id,
				AdministrationHistory_Id = AdministrationHistory_Id,
				GridNumber = GridNumber,
				Amount = Amount,
				AmountCalc = AmountCalc,
				AmountDiff = AmountDiff,
				IsAddedByUser = IsAddedByUser
			};
		}

		#region GetSubCode

		public override IDictionary<String, String> GetSubCodes()
		{
			List<SubPropertyInfo> subCodes = new List<SubPropertyInfo> ();
			// Asks for the Folder's Code value, matching this record's Folder_Id to Folder.Id, and
			// reports it under the name "Folder".
			subCodes.Add (new SubPropertyInfo {FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code, ObjectPropertyType = typeof (Folder), PropertyReferenceFrom = Names.Folder_Id, PropertyReferenceTo = "Id", PropertyName = "Folder"});

			// The lookup is keyed by this record's Id.
			return GetSubCode<VatStatementList>(Id, subCodes);
		}

		#endregion GetSubCode


		#region Internal Variables

		private Int32 _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _administrationHistory_Id;
		private String _gridNumber;
		private Decimal _amount;
		private Decimal? _amountCalc;
		private Decimal? _amountDiff;
		private Boolean _isAddedByUser;

		/// <summary>
		/// These stay null until the navigation property is first read or assigned.
		/// </summary>
		private Folder _folder;
		private AdministrationHistory _administrationHistory;

		#endregion

		/// <summary>
		/// These strings are the property and column names passed to SetProperty and
		/// MandatoryField. Folder and AdministrationHistory name navigation properties, not stored
		/// columns.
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
			public static String GridNumber  => "GridNumber";
			public static String Amount  => "Amount";
			public static String AmountCalc  => "AmountCalc";
			public static String AmountDiff  => "AmountDiff";
			public static String IsAddedByUser  => "IsAddedByUser";

			public static String Folder  => "Folder";
			public static String AdministrationHistory  => "AdministrationHistory";
		} 
	}
}
