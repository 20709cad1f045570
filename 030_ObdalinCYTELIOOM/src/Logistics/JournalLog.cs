using System;
using System.Collections.Generic;
using System.Linq;

//:Begin: TranslatableInheritances
using Obdalin.CYTELIO.OM.Accounting;
using System.Collections;
//:End: TranslatableInheritances


namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// : Journal log description
	/// </summary>
	public  class JournalLog: BaseOM , IHasCode , IHasId , IVersionOM , IAuditLog , IHasFolderId , IHasLock , ILocalized , ILocThird , ILocalizable
	{
		//:Begin: Variables
	private int _version;
	/// <summary>
	/// Audit fields are nullable dates but non-null Guids, so an unset user shows as Guid.Empty
	/// rather than null.
	/// </summary>
	private DateTime? _modified;
	private Guid _modifiedBy;
	private DateTime? _created;
	private Guid _createdBy;
	private Guid _folder_Id;
	/// <summary>
	/// Foreign keys are plain Guids; Guid.Empty means no link, since the type cannot hold null.
	/// </summary>
	private Guid _journalLogType_Id;
	private Guid _warehouse_Id;
	private Guid _warehouse2_Id;
	private string _code;
	private string _name;
	private bool _isDayOfDay;
	private bool _isFillQuantity;
	private bool _isInSleep;
	private bool _isVatIncluded;
	private bool _isChoiceLayouts;
	private bool _isLocked;
	private bool _isNotBooked;
	private bool _isNumberAlterable;
	private bool _isTaxes;
	private bool _isSplittingCost;
	private bool _isAlternativeLanguage;
	private bool _subscription;
	private bool _subscriptionAutomaticGeneration;
	private bool _subscriptionAutomaticSending;
	/// <summary>
	/// The subscription numbers and the deposit settings are nullable, so null means not set,
	/// separate from zero.
	/// </summary>
	private int? _subscriptionReevaluationUnitPrice;
	private int? _subscriptionInvoicedPeriod;
	private int? _subscriptionFrequencyCount;
	private int? _subscriptionFrequency;
	private bool _isSaleCondition;
	private bool _isIntrastat;
	private bool _isPrintComponentItem;
	private bool _isShowComponentItem;
	private bool _excludeXML;
	private bool _isPayment;
	/// <summary>
	/// Each Guid key beside an object field below is kept in step through the Set callbacks in the
	/// object getters.
	/// </summary>
	private Guid _linkedPaymentJournalLog_Id;
	private int? _minDepositType;
	private decimal? _minDeposit;
	private Guid _walkingCustomer_Id;
	private bool _isPOS;
	private Guid _transformToJournalLog_Id;
	private bool _transformToJournalLocked;
	/// <summary>
	/// Cached related objects are filled on first access by Bind and are not copied by CloneObject.
	/// </summary>
	private Folder _folder;
	private JournalLogType _journalLogType;
	private Warehouse _warehouseFrom;
	private Warehouse _warehouseTo;
	private JournalLog _childJournalLog;
	private Customer _walkingCustomer;
	private JournalLog _transformToJournalLog;
		//:End: Variables
		#region Collections

		
		IList<JournalLogLayout> _layouts;
		/// <summary>
		/// Fully qualified because the Accounting namespace is imported for the localization
		/// members.
		/// </summary>
		IList<Obdalin.CYTELIO.OM.Accounting.Journal> _journals;
		IList<StockTransaction> _stockTransactions;
		#endregion
		#region CascadeCollections

		/// <summary>
		/// Collection mapping to cascade save and delete the following ([Layouts])
		/// </summary>
		internal override IList<MapItem> GetMappings()
		{
			// Only Layouts cascade; Journals and StockTransactions are loaded by JournalLog_Id but
			// are neither saved nor deleted with this object.
			List<MapItem> result = new List<MapItem>();
			// Layouts are saved and deleted together with this journal and kept in the order given
			// by their Order column; adding another cascaded list here changes what a delete
			// removes.
			result.Add(new MapItem("Layouts", typeof(JournalLogLayout), JournalLogLayout.Names.JournalLog_Id, Cascade.SaveDelete, true, true) { OrderColumn = JournalLogLayout.Names.Order });
			return result;
		}
		#endregion
		#region Columns

		//:Begin: ColumnsORM
		public virtual int Version { get { return _version; } set { SetProperty<int>(ref _version, Names.Version, value); } }
		/// <summary>
		/// Every setter goes through SetProperty with the matching name from Names, so a property
		/// and its name string must be renamed together.
		/// </summary>
		public virtual DateTime? Modified { get { return _modified; } set { SetProperty<DateTime?>(ref _modified, Names.Modified, value); } }
		public virtual Guid ModifiedBy { get { return _modifiedBy; } set { SetProperty<Guid>(ref _modifiedBy, Names.ModifiedBy, value); } }
		public virtual DateTime? Created { get { return _created; } set { SetProperty<DateTime?>(ref _created, Names.Created, value); } }
		public virtual Guid CreatedBy { get { return _createdBy; } set { SetProperty<Guid>(ref _createdBy, Names.CreatedBy, value); } }
		/// <summary>
		/// Description:* Table Folder relation
		/// </summary>
		public virtual Guid Folder_Id { get { if (_folder != null) { return _folder.Id; } else { return _folder_Id; } } internal set { SetProperty<Guid>(ref _folder_Id, Names.Folder_Id, value); } }
		/// <summary>
		/// Description: * Type of the current fold
		/// </summary>
		public virtual Guid JournalLogType_Id { get { return _journalLogType_Id; } set { SetProperty<Guid>(ref _journalLogType_Id, Names.JournalLogType_Id, value); } }
		/// <summary>
		/// Description: *Used for stocks
		/// </summary>
		public virtual Guid Warehouse_Id { get { return _warehouse_Id; } set { SetProperty<Guid>(ref _warehouse_Id, Names.Warehouse_Id, value); } }
		/// <summary>
		/// Description: *Field valid only for the type of folder shipping transfer.
		/// </summary>
		public virtual Guid Warehouse2_Id { get { return _warehouse2_Id; } set { SetProperty<Guid>(ref _warehouse2_Id, Names.Warehouse2_Id, value); } }
		/// <summary>
		/// Description: *Code for each journal
		/// </summary>
		public virtual string Code { get { return _code; } set { SetProperty<string>(ref _code, Names.Code, value); } }
		/// <summary>
		/// Description: *Journal Name 
		/// </summary>
		public virtual string Name { get { return _name; } set { SetProperty<string>(ref _name, Names.Name, value); } }
		/// <summary>
		/// Description: * day-by-day journal 
		/// </summary>
		public virtual bool IsDayOfDay { get { return _isDayOfDay; } set { SetProperty<bool>(ref _isDayOfDay, Names.IsDayOfDay, value); } }
		/// <summary>
		/// Description: * Entry form are filled manually with a number of MouseOver (0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsFillQuantity { get { return _isFillQuantity; } set { SetProperty<bool>(ref _isFillQuantity, Names.IsFillQuantity, value); } }
		/// <summary>
		/// Description: *sleeping without any actions (0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsInSleep { get { return _isInSleep; } set { SetProperty<bool>(ref _isInSleep, Names.IsInSleep, value); } }
		/// <summary>
		/// Description: * price inclusive of VAT (entry of quantities) (0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsVatIncluded { get { return _isVatIncluded; } set { SetProperty<bool>(ref _isVatIncluded, Names.IsVatIncluded, value); } }
		/// <summary>
		/// Description: * editing in selection mode if just only one possibility for editing. Else use selection mode.(0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsChoiceLayouts { get { return _isChoiceLayouts; } set { SetProperty<bool>(ref _isChoiceLayouts, Names.IsChoiceLayouts, value); } }
		/// <summary>
		/// Description: Locked settings sales / purchases. Allows you to prevent changes to an existing logs. (0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsLocked { get { return _isLocked; } set { SetProperty<bool>(ref _isLocked, Names.IsLocked, value); } }
		/// <summary>
		/// Description: *return the status / done in all or part in purchase record. allows you to question the management of your logs. (0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsNotBooked { get { return _isNotBooked; } set { SetProperty<bool>(ref _isNotBooked, Names.IsNotBooked, value); } }
		/// <summary>
		/// Description: * Document number of the form Budget requests or purchase / sales (0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsNumberAlterable { get { return _isNumberAlterable; } set { SetProperty<bool>(ref _isNumberAlterable, Names.IsNumberAlterable, value); } }
		/// <summary>
		/// Description: * Form allows consultation of the stock taxes in purchase (0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsTaxes { get { return _isTaxes; } set { SetProperty<bool>(ref _isTaxes, Names.IsTaxes, value); } }
		/// <summary>
		/// Description: * Allows for purchases cost breakdown (0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsSplittingCost { get { return _isSplittingCost; } set { SetProperty<bool>(ref _isSplittingCost, Names.IsSplittingCost, value); } }
		/// <summary>
		/// Description: * Allows the alternative language (0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsAlternativeLanguage { get { return _isAlternativeLanguage; } set { SetProperty<bool>(ref _isAlternativeLanguage, Names.IsAlternativeLanguage, value); } }
		/// <summary>
		/// Description: * indicates if this journal is used for subscription purpose (0 - No 1 - Yes)
		/// </summary>
		public virtual bool Subscription { get { return _subscription; } set { SetProperty<bool>(ref _subscription, Names.Subscription, value); } }
		/// <summary>
		/// Description: * indicates if this journal can be generated automatically  (0 - No 1 - Yes)
		/// </summary>
		public virtual bool SubscriptionAutomaticGeneration { get { return _subscriptionAutomaticGeneration; } set { SetProperty<bool>(ref _subscriptionAutomaticGeneration, Names.SubscriptionAutomaticGeneration, value); } }
		/// <summary>
		/// Description: * indicates if the generated documents could be automaitcally be sent via email to the associated partners (0 - No 1 - Yes)
		/// </summary>
		public virtual bool SubscriptionAutomaticSending { get { return _subscriptionAutomaticSending; } set { SetProperty<bool>(ref _subscriptionAutomaticSending, Names.SubscriptionAutomaticSending, value); } }
		/// <summary>
		/// Description: indicates if the unit price of the  generated subscription item will be updated before the generation
		/// </summary>
		public virtual int? SubscriptionReevaluationUnitPrice { get { return _subscriptionReevaluationUnitPrice; } set { SetProperty<int?>(ref _subscriptionReevaluationUnitPrice, Names.SubscriptionReevaluationUnitPrice, value); } }
		/// <summary>
		/// Description: * value of the invoiced period  
		/// </summary>
		public virtual int? SubscriptionInvoicedPeriod { get { return _subscriptionInvoicedPeriod; } set { SetProperty<int?>(ref _subscriptionInvoicedPeriod, Names.SubscriptionInvoicedPeriod, value); } }
		/// <summary>
		/// Description: * value of the replay of the generation
		/// </summary>
		public virtual int? SubscriptionFrequencyCount { get { return _subscriptionFrequencyCount; } set { SetProperty<int?>(ref _subscriptionFrequencyCount, Names.SubscriptionFrequencyCount, value); } }
		/// <summary>
		/// Description: * frequency of the generation ( 1 - financial month, 2 - week, 3 - days)
		/// </summary>
		public virtual int? SubscriptionFrequency { get { return _subscriptionFrequency; } set { SetProperty<int?>(ref _subscriptionFrequency, Names.SubscriptionFrequency, value); } }
		/// <summary>
		/// Description: *price influenced by sales condition (0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsSaleCondition { get { return _isSaleCondition; } set { SetProperty<bool>(ref _isSaleCondition, Names.IsSaleCondition, value); } }
		/// <summary>
		/// Description: * enables to edit intrastat fields of the quantity of lines (0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsIntrastat { get { return _isIntrastat; } set { SetProperty<bool>(ref _isIntrastat, Names.IsIntrastat, value); } }
		/// <summary>
		/// Description: * If kit, it enables the display of the components on prints. (0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsPrintComponentItem { get { return _isPrintComponentItem; } set { SetProperty<bool>(ref _isPrintComponentItem, Names.IsPrintComponentItem, value); } }
		/// <summary>
		/// Description: * If kit, it enables the display of the components on the POS or editing form. (0 - No 1 - Yes)
		/// </summary>
		public virtual bool IsShowComponentItem { get { return _isShowComponentItem; } set { SetProperty<bool>(ref _isShowComponentItem, Names.IsShowComponentItem, value); } }
		/// <summary>
		/// Description: * To exclude this journal from the XML import/export (0 - No 1 - Yes)
		/// </summary>
		public virtual bool ExcludeXML { get { return _excludeXML; } set { SetProperty<bool>(ref _excludeXML, Names.ExcludeXML, value); } }
		/// <summary>
		/// Description: * indicates if the invoice paid
		/// </summary>
		public virtual bool IsPayment { get { return _isPayment; } set { SetProperty<bool>(ref _isPayment, Names.IsPayment, value); } }
		/// <summary>
		/// Description:* id of the log that paid on AccPac part (invoice). (id of the same structure: CP)
		/// </summary>
		public virtual Guid LinkedPaymentJournalLog_Id { get { return _linkedPaymentJournalLog_Id; } set { SetProperty<Guid>(ref _linkedPaymentJournalLog_Id, Names.LinkedPaymentJournalLog_Id, value); } }
		/// <summary>
		/// Description:* a minimum deposit is required to move forward and determine the type (0 - no 1 - percentage 2 - amount)
		/// </summary>
		public virtual int? MinDepositType { get { return _minDepositType; } set { SetProperty<int?>(ref _minDepositType, Names.MinDepositType, value); } }
		/// <summary>
		/// Description:* a minimum deposit is required to move forward 
		/// </summary>
		public virtual decimal? MinDeposit { get { return _minDeposit; } set { SetProperty<decimal?>(ref _minDeposit, Names.MinDeposit, value); } }
		/// <summary>
		/// Description:* The customer to use for the cash payment
		/// </summary>
		public virtual Guid WalkingCustomer_Id { get { return _walkingCustomer_Id; } set { SetProperty<Guid>(ref _walkingCustomer_Id, Names.WalkingCustomer_Id, value); } }
		/// <summary>
		/// Description: * Journal available in POS context (0 - no 1 - yes)
		/// </summary>
		public virtual bool IsPOS { get { return _isPOS; } set { SetProperty<bool>(ref _isPOS, Names.IsPOS, value); } }
		/// <summary>
		/// Description: * If not null, it contains a reference to the journal log to transform to
		/// </summary>
		public virtual Guid TransformToJournalLog_Id { get { return _transformToJournalLog_Id; } set { SetProperty<Guid>(ref _transformToJournalLog_Id, Names.TransformToJournalLog_Id, value); } }
		/// <summary>
		/// Description: * Indicated whether the transform on JL is locked or not
		/// </summary>
		public virtual bool TransformToJournalLocked { get { return _transformToJournalLocked; } set { SetProperty<bool>(ref _transformToJournalLocked, Names.TransformToJournalLocked, value); } }

		//:End: ColumnsORM
		#endregion

		#region Translatable Members
		//:Begin: TranslatableMembers

		public virtual string[] LocalizedProperties { get { return new [] { Names.Name }; } }
		/// <summary>
		/// LocalizedProperties and LocalizedColumns must stay aligned entry by entry: Name on this
		/// class maps to Name in the localization data.
		/// </summary>
		public virtual string[] LocalizedColumns { get { return new [] { LocData.Names.Name }; } }
		/// <summary>
		/// Not stored; the localized name is worked out on each read and falls back to Name when no
		/// translation is found.
		/// </summary>
		[DbIgnore]
		public string NameLocalized { get { return GetLocalizedValue(nameof(Name), Name); } }

		//:End: TranslatableMembers
		#endregion

		#region Methods
		#region Mandatory fields

		/// <summary>
		/// Gets the mandatory fields.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			// A new list is built on every read, so callers may change it without touching later
			// results.
			get
			{
				//:Begin: MandatoryFields
        var mandatoryFields = new List<MandatoryField>();

		// The third argument names the related property for the type check; Code and Name pass an
		// empty string because they are plain columns.
		mandatoryFields.Add(new MandatoryField("JournalLogType_Id", typeof(Guid), "JournalLogType"));
		// Code and Name are required together with the type, so a journal with neither cannot pass
		// the required-field check.
		mandatoryFields.Add(new MandatoryField("Code", typeof(string), ""));
		mandatoryFields.Add(new MandatoryField("Name", typeof(string), ""));

        return mandatoryFields;
		//:End: MandatoryFields
			}
		}

		#endregion

#region Object Getters

		/// <summary>
		/// Excluded from serialization and storage; the local folder when the stored key is empty
		/// or names it, else bound from the key.
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore()]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			get
			{
				// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
				if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				return _folder ?? Bind(ref _folder, _folder_Id);
			}
			// Assigning a folder also writes its Id into Folder_Id through the callback, keeping
			// the foreign key in step with the object.
			internal set { Set(ref _folder, value, p => Folder_Id = p); }
		}

		/// <summary>
		/// Loaded lazily from JournalLogType_Id; the setter writes the Id back, so the object and
		/// the key stay consistent.
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "JournalLogType", ColumnId = "JournalLogType_Id", PropertyType = "JournalLogType")]
		public JournalLogType JournalLogType { get { return Bind(ref _journalLogType, JournalLogType_Id); } set { Set(ref _journalLogType, value, p => JournalLogType_Id = p); } }


		/// <summary>
		/// Serialized under the display name WarehouseFrom, pointing back to Warehouse_Id; the
		/// column and property names differ, so both attributes are needed.
		/// </summary>
		[ObdaLinSerializeCustomDisplay(Name = "WarehouseFrom", ReferenceField = "Warehouse_Id")]
		[DbIgnore()]
		[MetaInfo(PropertyName = "WarehouseFrom", ColumnId = "Warehouse_Id", PropertyType = "Warehouse")]
		public Warehouse WarehouseFrom { get { return Bind(ref _warehouseFrom, Warehouse_Id); } set { Set(ref _warehouseFrom, value, p => Warehouse_Id = p); } }


		/// <summary>
		/// WarehouseTo maps to Warehouse2_Id, not to a column named after the property; keep both
		/// references when renaming.
		/// </summary>
		[ObdaLinSerializeCustomDisplay(Name = "WarehouseTo", ReferenceField = "Warehouse2_Id")]
		[DbIgnore()]
		[MetaInfo(PropertyName = "WarehouseTo", ColumnId = "Warehouse2_Id", PropertyType = "Warehouse")]
		public Warehouse WarehouseTo { get { return Bind(ref _warehouseTo, Warehouse2_Id); } set { Set(ref _warehouseTo, value, p => Warehouse2_Id = p); } }


		/// <summary>
		/// ChildJournalLog is bound through LinkedPaymentJournalLog_Id; the property name does not
		/// follow the column name, so searches by name miss it.
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "ChildJournalLog", ColumnId = "LinkedPaymentJournalLog_Id", PropertyType = "JournalLog")]
		public JournalLog ChildJournalLog { get { return Bind(ref _childJournalLog, LinkedPaymentJournalLog_Id); } set { Set(ref _childJournalLog, value, p => LinkedPaymentJournalLog_Id = p); } }


		/// <summary>
		/// Lazily bound customer used for cash sales; setting it rewrites WalkingCustomer_Id.
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "WalkingCustomer", ColumnId = "WalkingCustomer_Id", PropertyType = "Customer")]
		public Customer WalkingCustomer { get { return Bind(ref _walkingCustomer, WalkingCustomer_Id); } set { Set(ref _walkingCustomer, value, p => WalkingCustomer_Id = p); } }


		[DbIgnore()]
		[MetaInfo(PropertyName = "Layouts", IsList = true, PropertyType = "JournalLogLayout", ReferenceColumn ="JournalLog_Id" , ColumnId  = "Id")]

		public virtual IList<JournalLogLayout> Layouts { get { return BindList(ref _layouts, JournalLogLayout.Names.JournalLog_Id, Id, true, JournalLogLayout.Names.Order); } set { SetList(ref _layouts, value); } }

		[DbIgnore()]
		[MetaInfo(PropertyName = "Journals", IsList = true, PropertyType = "Journal", ReferenceColumn ="JournalLog_Id" , ColumnId  = "Id")]

		public virtual IList<Obdalin.CYTELIO.OM.Accounting.Journal> Journals { get { return BindList(ref _journals, Obdalin.CYTELIO.OM.Accounting.Journal.Names.JournalLog_Id, Id, true); } set { SetList(ref _journals, value); } }


		/// <summary>
		/// Another journal of the same type referenced by TransformToJournalLog_Id; a self
		/// reference is not prevented here.
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "TransformToJournalLog", ColumnId = "TransformToJournalLog_Id", PropertyType = "JournalLog")]
		public JournalLog TransformToJournalLog { get { return Bind(ref _transformToJournalLog, TransformToJournalLog_Id); } set { Set(ref _transformToJournalLog, value, p => TransformToJournalLog_Id = p); } }


//StockTransactions


		[DbIgnore()]
		[MetaInfo(PropertyName = "StockTransactions", IsList = true, PropertyType = "StockTransaction", ReferenceColumn ="JournalLog_Id" , ColumnId  = "Id")]

		public virtual IList<StockTransaction> StockTransactions { get { return BindList(ref _stockTransactions, StockTransaction.Names.JournalLog_Id, Id, true); } set { SetList(ref _stockTransactions, value); } }



#endregion

		//:Begin: Methods
		public JournalLog CloneObject()
			{
				// The clone copies only scalar columns and foreign keys, including Id and Version,
				// so it stands for the same row; cached related objects and lists are not copied
				// and bind again on first access.
				return new JournalLog()
					{
						Id = this.Id, Version = this.Version, Modified = this.Modified, ModifiedBy = this.ModifiedBy, Created = this.Created, CreatedBy = this.CreatedBy, Folder_Id = this.Folder_Id, JournalLogType_Id = this.JournalLogType_Id, Warehouse_Id = this.Warehouse_Id, Warehouse2_Id = this.Warehouse2_Id, Code = this.Code, Name = this.Name, IsDayOfDay = this.IsDayOfDay, IsFillQuantity = this.IsFillQuantity, IsInSleep = this.IsInSleep, IsVatIncluded = this.IsVatIncluded, IsChoiceLayouts = this.IsChoiceLayouts, IsLocked = this.IsLocked, IsNotBooked = this.IsNotBooked, IsNumberAlterable = this.IsNumberAlterable, IsTaxes = this.IsTaxes, IsSplittingCost = this.IsSplittingCost, IsAlternativeLanguage = this.IsAlternativeLanguage, Subscription = this.Subscription, SubscriptionAutomaticGeneration = this.SubscriptionAutomaticGeneration, SubscriptionAutomaticSending = this.SubscriptionAutomaticSending, SubscriptionReevaluationUnitPrice = this.SubscriptionReevaluationUnitPrice, SubscriptionInvoicedPeriod = this.SubscriptionInvoicedPeriod, SubscriptionFrequencyCount = this.SubscriptionFrequencyCount, SubscriptionFrequency = this.SubscriptionFrequency, IsSaleCondition = this.IsSaleCondition, IsIntrastat = this.IsIntrastat, IsPrintComponentItem = this.IsPrintComponentItem, IsShowComponentItem = this.IsShowComponentItem, ExcludeXML = this.ExcludeXML, IsPayment = this.IsPayment, LinkedPaymentJournalLog_Id = this.LinkedPaymentJournalLog_Id, MinDepositType = this.MinDepositType, MinDeposit = this.MinDeposit, WalkingCustomer_Id = this.WalkingCustomer_Id, IsPOS = this.IsPOS, TransformToJournalLog_Id = this.TransformToJournalLog_Id, TransformToJournalLocked = this.TransformToJournalLocked}
					// Because Id and Version are copied, saving the clone targets the same record
					// rather than creating a new one.
					;
			}
		/// <summary>
		/// Builds, for each foreign key, the code of the referenced record, keyed by the property
		/// name given here, so the display layer can show codes instead of Guids.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
			{
				List<SubPropertyInfo> subProperties = new List<SubPropertyInfo>();
				// Every entry takes the referenced record's Id as target, so each foreign key must
				// hold that record's Id or the code lookup finds nothing.
				subProperties.Add(new SubPropertyInfo() { FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code, ObjectPropertyType = typeof(Folder), PropertyReferenceFrom = Names.Folder_Id, PropertyReferenceTo = "Id", PropertyName = "Folder" }
				);
				subProperties.Add(new SubPropertyInfo() { FieldReturn = Logistics.JournalLogType.Names.Code, ObjectPropertyType = typeof(JournalLogType), PropertyReferenceFrom = Names.JournalLogType_Id, PropertyReferenceTo = "Id", PropertyName = "JournalLogType" }
				);
				subProperties.Add(new SubPropertyInfo() { FieldReturn = Warehouse.Names.Code, ObjectPropertyType = typeof(Warehouse), PropertyReferenceFrom = Names.Warehouse_Id, PropertyReferenceTo = "Id", PropertyName = "WarehouseFrom" }
				);
				subProperties.Add(new SubPropertyInfo() { FieldReturn = Warehouse.Names.Code, ObjectPropertyType = typeof(Warehouse), PropertyReferenceFrom = Names.Warehouse2_Id, PropertyReferenceTo = "Id", PropertyName = "WarehouseTo" }
				);
				// The property name differs from ChildJournalLog and from
				// Names.LinkedPaymentJournalLog; anything looking up this entry must use this
				// exact key.
				subProperties.Add(new SubPropertyInfo() { FieldReturn = Logistics.JournalLog.Names.Code, ObjectPropertyType = typeof(JournalLog), PropertyReferenceFrom = Names.LinkedPaymentJournalLog_Id, PropertyReferenceTo = "Id", PropertyName = "childLinkedPaymentJournalLog" }
				);
				// The code comes from BaseCustomer.Names while the object type is Customer; the
				// field names must match between the two.
				subProperties.Add(new SubPropertyInfo() { FieldReturn = BaseCustomer.Names.Code, ObjectPropertyType = typeof(Customer), PropertyReferenceFrom = Names.WalkingCustomer_Id, PropertyReferenceTo = "Id", PropertyName = "WalkingCustomer" }
				);
				// Both warehouse entries read the same Code field but stay apart through their
				// keys WarehouseFrom and WarehouseTo, so renaming either key breaks the lookup for
				// that side.
				return GetSubCode<JournalLog>(Id, subProperties);
			}
//:End: Methods


		#endregion
		#region ORMNames	
//:Begin:ORMNames 
		/// <summary>
		/// Contains field names
		/// </summary>
		public class Names
		{
			/// <summary>
			/// Field Id
			/// </summary>
			public static string Id { get { return "Id"; } }

			/// <summary>
			/// Field Version
			/// </summary>
			public static string Version { get { return "Version"; } }

			/// <summary>
			/// Field Modified
			/// </summary>
			public static string Modified { get { return "Modified"; } }

			/// <summary>
			/// Field ModifiedBy
			/// </summary>
			public static string ModifiedBy { get { return "ModifiedBy"; } }

			/// <summary>
			/// Field Created
			/// </summary>
			public static string Created { get { return "Created"; } }

			/// <summary>
			/// Field CreatedBy
			/// </summary>
			public static string CreatedBy { get { return "CreatedBy"; } }

			/// <summary>
			/// Field Folder_Id
			/// </summary>
			public static string Folder_Id { get { return "Folder_Id"; } }

			/// <summary>
			/// Field JournalLogType_Id
			/// </summary>
			public static string JournalLogType_Id { get { return "JournalLogType_Id"; } }

			/// <summary>
			/// Field Warehouse_Id
			/// </summary>
			public static string Warehouse_Id { get { return "Warehouse_Id"; } }

			/// <summary>
			/// Field Warehouse2_Id
			/// </summary>
			public static string Warehouse2_Id { get { return "Warehouse2_Id"; } }

			/// <summary>
			/// Field Code
			/// </summary>
			public static string Code { get { return "Code"; } }

			/// <summary>
			/// Field Name
			/// </summary>
			public static string Name { get { return "Name"; } }

			/// <summary>
			/// Field IsDayOfDay
			/// </summary>
			public static string IsDayOfDay { get { return "IsDayOfDay"; } }

			/// <summary>
			/// Field IsFillQuantity
			/// </summary>
			public static string IsFillQuantity { get { return "IsFillQuantity"; } }

			/// <summary>
			/// Field IsInSleep
			/// </summary>
			public static string IsInSleep { get { return "IsInSleep"; } }

			/// <summary>
			/// Field IsVatIncluded
			/// </summary>
			public static string IsVatIncluded { get { return "IsVatIncluded"; } }

			/// <summary>
			/// Field IsChoiceLayouts
			/// </summary>
			public static string IsChoiceLayouts { get { return "IsChoiceLayouts"; } }

			/// <summary>
			/// Field IsLocked
			/// </summary>
			public static string IsLocked { get { return "IsLocked"; } }

			/// <summary>
			/// Field IsNotBooked
			/// </summary>
			public static string IsNotBooked { get { return "IsNotBooked"; } }

			/// <summary>
			/// Field IsNumberAlterable
			/// </summary>
			public static string IsNumberAlterable { get { return "IsNumberAlterable"; } }

			/// <summary>
			/// Field IsTaxes
			/// </summary>
			public static string IsTaxes { get { return "IsTaxes"; } }

			/// <summary>
			/// Field IsSplittingCost
			/// </summary>
			public static string IsSplittingCost { get { return "IsSplittingCost"; } }

			/// <summary>
			/// Field IsAlternativeLanguage
			/// </summary>
			public static string IsAlternativeLanguage { get { return "IsAlternativeLanguage"; } }

			/// <summary>
			/// Field Subscription
			/// </summary>
			public static string Subscription { get { return "Subscription"; } }

			/// <summary>
			/// Field SubscriptionAutomaticGeneration
			/// </summary>
			public static string SubscriptionAutomaticGeneration { get { return "SubscriptionAutomaticGeneration"; } }

			/// <summary>
			/// Field SubscriptionAutomaticSending
			/// </summary>
			public static string SubscriptionAutomaticSending { get { return "SubscriptionAutomaticSending"; } }

			/// <summary>
			/// Field SubscriptionReevaluationUnitPrice
			/// </summary>
			public static string SubscriptionReevaluationUnitPrice { get { return "SubscriptionReevaluationUnitPrice"; } }

			/// <summary>
			/// Field SubscriptionInvoicedPeriod
			/// </summary>
			public static string SubscriptionInvoicedPeriod { get { return "SubscriptionInvoicedPeriod"; } }

			/// <summary>
			/// Field SubscriptionFrequencyCount
			/// </summary>
			public static string SubscriptionFrequencyCount { get { return "SubscriptionFrequencyCount"; } }

			/// <summary>
			/// Field SubscriptionFrequency
			/// </summary>
			public static string SubscriptionFrequency { get { return "SubscriptionFrequency"; } }

			/// <summary>
			/// Field IsSaleCondition
			/// </summary>
			public static string IsSaleCondition { get { return "IsSaleCondition"; } }

			/// <summary>
			/// Field IsIntrastat
			/// </summary>
			public static string IsIntrastat { get { return "IsIntrastat"; } }

			/// <summary>
			/// Field IsPrintComponentItem
			/// </summary>
			public static string IsPrintComponentItem { get { return "IsPrintComponentItem"; } }

			/// <summary>
			/// Field IsShowComponentItem
			/// </summary>
			public static string IsShowComponentItem { get { return "IsShowComponentItem"; } }

			/// <summary>
			/// Field ExcludeXML
			/// </summary>
			public static string ExcludeXML { get { return "ExcludeXML"; } }

			/// <summary>
			/// Field IsPayment
			/// </summary>
			public static string IsPayment { get { return "IsPayment"; } }

			/// <summary>
			/// Field LinkedPaymentJournalLog_Id
			/// </summary>
			public static string LinkedPaymentJournalLog_Id { get { return "LinkedPaymentJournalLog_Id"; } }

			/// <summary>
			/// Field MinDepositType
			/// </summary>
			public static string MinDepositType { get { return "MinDepositType"; } }

			/// <summary>
			/// Field MinDeposit
			/// </summary>
			public static string MinDeposit { get { return "MinDeposit"; } }

			/// <summary>
			/// Field WalkingCustomer_Id
			/// </summary>
			public static string WalkingCustomer_Id { get { return "WalkingCustomer_Id"; } }

			/// <summary>
			/// Field IsPOS
			/// </summary>
			public static string IsPOS { get { return "IsPOS"; } }

			/// <summary>
			/// Field Folder
			/// </summary>
			public static string Folder { get { return "Folder"; } }

			/// <summary>
			/// Field JournalLogType
			/// </summary>
			public static string JournalLogType { get { return "JournalLogType"; } }

			/// <summary>
			/// Field WarehouseFrom
			/// </summary>
			public static string WarehouseFrom { get { return "WarehouseFrom"; } }

			/// <summary>
			/// Field WarehouseTo
			/// </summary>
			public static string WarehouseTo { get { return "WarehouseTo"; } }

			/// <summary>
			/// Field LinkedPaymentJournalLog
			/// </summary>
			public static string LinkedPaymentJournalLog { get { return "LinkedPaymentJournalLog"; } }

			/// <summary>
			/// Field WalkingCustomer
			/// </summary>
			public static string WalkingCustomer { get { return "WalkingCustomer"; } }

			/// <summary>
			/// Field Layouts
			/// </summary>
			public static string Layouts { get { return "Layouts"; } }

			/// <summary>
			/// Field Journals
			/// </summary>
			public static string Journals { get { return "Journals"; } }

			/// <summary>
			/// Field StockTransactions
			/// </summary>
			public static string StockTransactions { get { return "StockTransactions"; } }

			/// <summary>
			/// Field Localized
			/// </summary>
			public static string Localized { get { return "Localized"; } }

			/// <summary>
			/// Field NameLocalized
			/// </summary>
			public static string NameLocalized { get { return "NameLocalized"; } }
			/// <summary>
			/// Field TransformToJournalLog_Id
			/// </summary>
			public static string TransformToJournalLog_Id { get { return "TransformToJournalLog_Id"; } }

			/// <summary>
			/// Field TransformToJournalLocked
			/// </summary>
			public static string TransformToJournalLocked { get { return "TransformToJournalLocked"; } }

		}
			#endregion
//:End:ORMNames	
	}
}
