/*
 * Holds the header of a general-ledger transaction: scalar columns for numbering, dates, reminder
 * and payment state, conditional discount and VAT flags, each written through the base class's
 * SetProperty under a column name taken from the nested Names class. Four object properties
 * (Folder, BookPeriod, Journal, PayCode) each pair a cached object with its Guid column, and
 * GLTransactions loads the GLTrans lines whose GLTransHeader_Id equals this header's Id, sorted by
 * LineOrder. GetMappings attaches a filter condition to the GLTransactions map item.
 * MandatoryField marks DocNumber and BookDate as required. CloneObject copies the scalar columns
 * into a new header, and GetSubCodes asks for the Code of the folder, journal and pay code that
 * the header points to.
 */
using System;
using System.Collections.Generic;
using Obdalin;
using Obdalin.CYTELIO.OM.Logistics;
namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// The Guid reference columns below (Folder_Id, BookPeriod_Id, Journal_Id, PayCode_Id) are
    /// non-nullable, so an unset reference holds Guid.Empty rather than null. That Guid.Empty value
    /// is what the matching object getter then passes on to Bind or GetLocalFolder.
    /// </summary>
    public class GLTransHeader : BaseOM, IHasEvent, IHasId, IVersionOM, IMemo, IAuditLog, IHasFolderId, IHasLock
    {
        #region Basic properties
        /// <summary>
        /// Version
        /// </summary>	
        private int _version;/// <summary>
        /// Modified
        /// </summary>	
        private DateTime? _modified;/// <summary>
        /// ModifiedBy
        /// </summary>	
        private System.Guid _modifiedBy;/// <summary>
        /// Created
        /// </summary>	
        private DateTime? _created;/// <summary>
        /// CreatedBy
        /// </summary>	
        private System.Guid _createdBy;/// <summary>
        /// Folder_Id
        /// </summary>	
        private System.Guid _folder_Id;/// <summary>
        /// BookPeriod_Id
        /// </summary>	
        private System.Guid _bookPeriod_Id;/// <summary>
        /// Journal_Id
        /// </summary>	
        private System.Guid _journal_Id;/// <summary>
        /// DocNumber
        /// </summary>	
        private long _docNumber;/// <summary>
        /// BookDate
        /// </summary>	
        private DateTime _bookDate;/// <summary>
        /// DueDate
        /// </summary>	
        private DateTime? _dueDate;/// <summary>
        /// ReminderLevel
        /// </summary>	
        private short? _reminderLevel;/// <summary>
        /// ReminderDate
        /// </summary>	
        private DateTime? _reminderDate;/// <summary>
        /// PaymentStatus
        /// </summary>	
        private short? _paymentStatus;/// <summary>
        /// IsLocked
        /// </summary>	
        private bool _isLocked;/// <summary>
        /// IsImported
        /// </summary>	
        private bool _isImported;/// <summary>
        /// IsTemp
        /// </summary>	
        private bool _isTemp;/// <summary>
        /// IsChecked
        /// </summary>	
        private bool _isChecked;/// <summary>
        /// IsDoc
        /// </summary>	
        private bool _isDoc;/// <summary>
        /// CommentPayment
        /// </summary>	
        private string _commentPayment;/// <summary>
        /// Reference
        /// </summary>	
        private string _reference;/// <summary>
        /// MemoType
        /// </summary>	
        private MemoType _memoType;/// <summary>
        /// Memo
        /// </summary>	
        private string _memo;/// <summary>
        /// JournalCurrencyRate
        /// </summary>	
        private decimal? _journalCurrencyRate;/// <summary>
        /// ConditionalDiscountRate
        /// </summary>	
        private decimal? _conditionalDiscountRate;/// <summary>
        /// ConditionalDiscountAmount
        /// </summary>	
        private decimal? _conditionalDiscountAmount;/// <summary>
        /// ConditionalDiscountAmount2
        /// </summary>	
        private decimal? _conditionalDiscountAmount2;/// <summary>
        /// ConditionalDiscountCurrencyAmount
        /// </summary>	
        private decimal? _conditionalDiscountCurrencyAmount;/// <summary>
        /// ConditionalDiscountDueDate
        /// </summary>	
        private DateTime? _conditionalDiscountDueDate;/// <summary>
        /// PayCode_Id
        /// </summary>	
        private System.Guid _payCode_Id;/// <summary>
        /// VatStatus
        /// </summary>	
        private VatStatus _vatStatus;/// <summary>
        /// IsVatCompletelyDeclared
        /// </summary>	
        private bool _isVatCompletelyDeclared;
        #endregion
        /// <summary>
        /// Version
        /// </summary>	
        public virtual int Version
        {
          get  { return  _version; }
          // SetProperty receives the backing field by reference together with the column name from
          // Names, so the base class performs the write. Every setter in this class follows this
          // pattern, so renaming an entry in Names changes the name passed for that column.
          set	{ SetProperty(ref _version, Names.Version, value); }
        }

        /// <summary>
        /// Modified
        /// </summary>	
        public virtual DateTime? Modified
        {
          // Modified and Created are nullable, so a header that has never been stamped reads null
          // here instead of DateTime.MinValue.
          get  { return  _modified; }
          set	{ SetProperty(ref _modified, Names.Modified, value); }
        }

        /// <summary>
        /// ModifiedBy
        /// </summary>	
        public virtual System.Guid ModifiedBy
        {
          get  { return  _modifiedBy; }
          set	{ SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        /// <summary>
        /// Created
        /// </summary>	
        public virtual DateTime? Created
        {
          get  { return  _created; }
          set	{ SetProperty(ref _created, Names.Created, value); }
        }

        /// <summary>
        /// CreatedBy
        /// </summary>	
        public virtual System.Guid CreatedBy
        {
          get  { return  _createdBy; }
          set	{ SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        /// <summary>
        /// Folder_Id
        /// </summary>	
        public virtual System.Guid Folder_Id
        {
          // The getter prefers the Id of a loaded Folder over the stored field; the setter only
          // writes the field, so a value set here is hidden whenever _folder is non-null.
          get  { return _folder == null ? _folder_Id : _folder.Id; }
		  // The setter is internal, so only code in this assembly, such as CloneObject and the
		  // callback given by the Folder setter, can write the stored Id. A value written here is
		  // only reported by the getter while no Folder object is cached.
		  internal set	{ SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }

        /// <summary>
        /// BookPeriod_Id
        /// </summary>	
        public virtual System.Guid BookPeriod_Id
        {
          get  { return  _bookPeriod_Id; }
          set	{ SetProperty(ref _bookPeriod_Id, Names.BookPeriod_Id, value); }
        }

        /// <summary>
        /// Journal_Id
        /// </summary>	
        public virtual System.Guid Journal_Id
        {
          get  { return  _journal_Id; }
          set	{ SetProperty(ref _journal_Id, Names.Journal_Id, value); }
        }

        /// <summary>
        /// DocNumber
        /// </summary>	
        public virtual long DocNumber
        {
          // DocNumber is a non-nullable long, so a new header reads 0 until it is assigned;
          // MandatoryField lists it with typeof(long).
          get  { return  _docNumber; }
          set	{ SetProperty(ref _docNumber, Names.DocNumber, value); }
        }

        /// <summary>
        /// BookDate
        /// </summary>	
        public virtual DateTime BookDate
        {
          // BookDate is non-nullable, so an unassigned header holds default(DateTime), which is
          // DateTime.MinValue, rather than null. It is the second entry in MandatoryField.
          get  { return  _bookDate; }
          set	{ SetProperty(ref _bookDate, Names.BookDate, value); }
        }

        /// <summary>
        /// DueDate
        /// </summary>	
        public virtual DateTime? DueDate
        {
          get  { return  _dueDate; }
          set	{ SetProperty(ref _dueDate, Names.DueDate, value); }
        }

        /// <summary>
        /// ReminderLevel
        /// </summary>	
        public virtual short? ReminderLevel
        {
          // ReminderLevel and PaymentStatus are nullable shorts, so null (never set) is a distinct
          // state from 0.
          get  { return  _reminderLevel; }
          set	{ SetProperty(ref _reminderLevel, Names.ReminderLevel, value); }
        }

        /// <summary>
        /// ReminderDate
        /// </summary>	
        public virtual DateTime? ReminderDate
        {
          get  { return  _reminderDate; }
          set	{ SetProperty(ref _reminderDate, Names.ReminderDate, value); }
        }

        /// <summary>
        /// PaymentStatus
        /// </summary>	
        public virtual short? PaymentStatus
        {
          get  { return  _paymentStatus; }
          set	{ SetProperty(ref _paymentStatus, Names.PaymentStatus, value); }
        }

        /// <summary>
        /// IsLocked
        /// </summary>	
        public virtual bool IsLocked
        {
          get  { return  _isLocked; }
          set	{ SetProperty(ref _isLocked, Names.IsLocked, value); }
        }

        /// <summary>
        /// IsImported
        /// </summary>	
        public virtual bool IsImported
        {
          get  { return  _isImported; }
          set	{ SetProperty(ref _isImported, Names.IsImported, value); }
        }

        /// <summary>
        /// IsTemp
        /// </summary>	
        public virtual bool IsTemp
        {
          get  { return  _isTemp; }
          set	{ SetProperty(ref _isTemp, Names.IsTemp, value); }
        }

        /// <summary>
        /// IsChecked
        /// </summary>	
        public virtual bool IsChecked
        {
          get  { return  _isChecked; }
          set	{ SetProperty(ref _isChecked, Names.IsChecked, value); }
        }

        /// <summary>
        /// IsDoc
        /// </summary>	
        public virtual bool IsDoc
        {
          get  { return  _isDoc; }
          set	{ SetProperty(ref _isDoc, Names.IsDoc, value); }
        }

        /// <summary>
        /// CommentPayment
        /// </summary>	
        public virtual string CommentPayment
        {
          get  { return  _commentPayment; }
          set	{ SetProperty(ref _commentPayment, Names.CommentPayment, value); }
        }

        /// <summary>
        /// Reference
        /// </summary>	
        public virtual string Reference
        {
          get  { return  _reference; }
          set	{ SetProperty(ref _reference, Names.Reference, value); }
        }

        /// <summary>
        /// MemoType
        /// </summary>	
        public virtual MemoType MemoType
        {
          get  { return  _memoType; }
          set	{ SetProperty(ref _memoType, Names.MemoType, value); }
        }

        /// <summary>
        /// Memo
        /// </summary>	
        public virtual string Memo
        {
          get  { return  _memo; }
          set	{ SetProperty(ref _memo, Names.Memo, value); }
        }

        /// <summary>
        /// JournalCurrencyRate
        /// </summary>	
        public virtual decimal? JournalCurrencyRate
        {
          // The currency rate and every conditional-discount amount, rate and date are nullable,
          // so each can be absent independently of the others. No code in this class derives one
          // of them from another.
          get  { return  _journalCurrencyRate; }
          set	{ SetProperty(ref _journalCurrencyRate, Names.JournalCurrencyRate, value); }
        }

        /// <summary>
        /// ConditionalDiscountRate
        /// </summary>	
        public virtual decimal? ConditionalDiscountRate
        {
          get  { return  _conditionalDiscountRate; }
          set	{ SetProperty(ref _conditionalDiscountRate, Names.ConditionalDiscountRate, value); }
        }

        /// <summary>
        /// ConditionalDiscountAmount
        /// </summary>	
        public virtual decimal? ConditionalDiscountAmount
        {
          get  { return  _conditionalDiscountAmount; }
          set	{ SetProperty(ref _conditionalDiscountAmount, Names.ConditionalDiscountAmount, value); }
        }

        /// <summary>
        /// ConditionalDiscountAmount2
        /// </summary>	
        public virtual decimal? ConditionalDiscountAmount2
        {
          get  { return  _conditionalDiscountAmount2; }
          set	{ SetProperty(ref _conditionalDiscountAmount2, Names.ConditionalDiscountAmount2, value); }
        }

        /// <summary>
        /// ConditionalDiscountCurrencyAmount
        /// </summary>	
        public virtual decimal? ConditionalDiscountCurrencyAmount
        {
          get  { return  _conditionalDiscountCurrencyAmount; }
          set	{ SetProperty(ref _conditionalDiscountCurrencyAmount, Names.ConditionalDiscountCurrencyAmount, value); }
        }

        /// <summary>
        /// ConditionalDiscountDueDate
        /// </summary>	
        public virtual DateTime? ConditionalDiscountDueDate
        {
          get  { return  _conditionalDiscountDueDate; }
          set	{ SetProperty(ref _conditionalDiscountDueDate, Names.ConditionalDiscountDueDate, value); }
        }

        /// <summary>
        /// PayCode_Id
        /// </summary>	
        public virtual System.Guid PayCode_Id
        {
          get  { return  _payCode_Id; }
          set	{ SetProperty(ref _payCode_Id, Names.PayCode_Id, value); }
        }

        /// <summary>
        /// VatStatus
        /// </summary>	
        public virtual VatStatus VatStatus
        {
          get  { return  _vatStatus; }
          set	{ SetProperty(ref _vatStatus, Names.VatStatus, value); }
        }

        /// <summary>
        /// IsVatCompletelyDeclared
        /// </summary>	
        public virtual bool IsVatCompletelyDeclared
        {
          get  { return  _isVatCompletelyDeclared; }
          set	{ SetProperty(ref _isVatCompletelyDeclared, Names.IsVatCompletelyDeclared, value); }
        }

	#region Mapping
	#region Additional Mappings
    
	/// <summary>
	/// DocNumber and BookDate are mandatory
	/// </summary>	
	[ObdaLinSerializeIgnore]
	public override List<MandatoryField> MandatoryField
	{
		// A new list is built on every read, so a caller that changes the returned list does not
		// affect later reads. Each entry pairs a Names column with its CLR type, which is
		// typeof(long) for DocNumber and typeof(DateTime) for BookDate.
		get { return new List<MandatoryField>{
                 new MandatoryField(Names.DocNumber, typeof(long), ""),
                 new MandatoryField(Names.BookDate, typeof(DateTime), "")};
        }
    }
    #endregion

        /// <summary>
        /// Returns one map item, linking the GLTransactions property to GLTrans through GLTrans.Id.
        /// The condition attached to it decides which lines the item covers.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            return new List<MapItem>
            {
                new MapItem("GLTransactions",typeof(GLTrans),GLTrans.Names.Id, 0, true, true) { 
                // A line passes when GLAccount_Id is not null, or when GLAccount_Id and
                // VatPeriod_Id are both null. For example, a line with GLAccount_Id null and
                // VatPeriod_Id set fails the first branch and also fails the second, so it is
                // excluded. A line with an account passes whatever its VatPeriod_Id holds.
                ConditionExpress = ConditionExpress.Or(new ConditionExpress(OperatorExpress.IsNotNull, GLTrans.Names.GLAccount_Id),
                        ConditionExpress.And(new ConditionExpress(OperatorExpress.IsNull, GLTrans.Names.GLAccount_Id), 
                        new ConditionExpress(OperatorExpress.IsNull, GLTrans.Names.VatPeriod_Id)))}
            };
        }
        #region Semantic properties
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            get
            {
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
                // When GetLocalFolder returns null, Bind is asked to fill _folder from _folder_Id.
                // Once _folder is non-null, later reads return it without calling either method,
                // and Folder_Id reports _folder.Id from then on.
                return _folder ?? Bind(ref _folder, _folder_Id);
            }
            // Set stores the assigned object in _folder and receives a callback that writes
            // Folder_Id through the internal setter, so the stored column can follow the assigned
            // object.
            internal set	{ Set(ref _folder, value, p  => Folder_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "BookPeriod", ColumnId = "BookPeriod_Id", PropertyType = "BookPeriod")]
        [ObdaLinSerializeCustomDisplay(Name = "BookPeriod", ReferenceField = "BookPeriod_Id")]
        public BookPeriod BookPeriod
        {
            // Bind receives the cache field by reference and the current BookPeriod_Id. Unlike
            // Folder_Id, BookPeriod_Id reads only its stored field and never the cached object's
            // Id.
            get	{ return Bind(ref _bookPeriod, BookPeriod_Id); }
            // Assignment goes through Set with a callback that writes BookPeriod_Id, so the object
            // and the column are updated together from one assignment.
            set	{ Set(ref _bookPeriod, value, p  => BookPeriod_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "Journal", ColumnId = "Journal_Id", PropertyType = "Journal")]
        public Journal Journal
        {
            // Same pattern as BookPeriod: the Journal_Id column drives Bind, and assigning a
            // Journal writes Journal_Id back through the callback.
            get	{ return Bind(ref _journal, Journal_Id); }
            set	{ Set(ref _journal, value, p  => Journal_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "PayCode", ColumnId = "PayCode_Id", PropertyType = "PayCode")]
        public PayCode PayCode
        {
            // Same pattern for PayCode, keyed on PayCode_Id. PayCode is one of the three codes
            // requested by GetSubCodes.
            get	{ return Bind(ref _payCode, PayCode_Id); }
            set	{ Set(ref _payCode, value, p  => PayCode_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "GLTransactions", IsList = true, PropertyType = "GLTrans", ReferenceColumn = "GLTransHeader_Id", ColumnId = "Id")]
        public virtual IList<GLTrans> GLTransactions
        {
            // Loads the GLTrans rows whose GLTransHeader_Id equals this header's Id, sorted by
            // GLTrans.LineOrder. Both BindList and SetList are passed true, which matches the true
            // arguments of the GLTransactions map item in GetMappings.
            get { return BindList(ref _gLTransactions, GLTrans.Names.GLTransHeader_Id, Id, true, GLTrans.Names.LineOrder); }
            set { SetList(ref _gLTransactions, value, true); }
        }

        #endregion

        #region PrivateMember
        /// <summary>
        /// Caches for the object and list properties. They are written only by the property
        /// accessors, through Bind, Set, BindList, SetList or the GetLocalFolder assignment, and
        /// CloneObject does not copy them.
        /// </summary>
        private Folder _folder;        private BookPeriod _bookPeriod;        private Journal _journal;        private PayCode _payCode;        private IList<GLTrans> _gLTransactions;	
        #endregion

        /// <summary>
        /// Copies Id and every backed column through the public setters, so each value goes through
        /// SetProperty on the new object. The clone's object and list caches start out null.
        /// Folder_Id is read through its getter, so when this header has a cached Folder, the clone
        /// receives that folder's Id rather than the stored field.
        /// </summary>
        public GLTransHeader CloneObject()
        {
            return new GLTransHeader()
            {
			Id = this.Id
			,
			Version = this.Version
			,
			Modified = this.Modified
			,
			ModifiedBy = this.ModifiedBy
			,
			Created = this.Created
			,
			CreatedBy = this.CreatedBy
			,
			Folder_Id = this.Folder_Id
			,
			BookPeriod_Id = this.BookPeriod_Id
			,
			Journal_Id = this.Journal_Id
			,
			DocNumber = this.DocNumber
			,
			BookDate = this.BookDate
			,
			DueDate = this.DueDate
			,
			ReminderLevel = this.ReminderLevel
			,
			ReminderDate = this.ReminderDate
			,
			PaymentStatus = this.PaymentStatus
			,
			IsLocked = this.IsLocked
			,
			IsImported = this.IsImported
			,
			IsTemp = this.IsTemp
			,
			IsChecked = this.IsChecked
			,
			IsDoc = this.IsDoc
			,
			CommentPayment = this.CommentPayment
			,
			Reference = this.Reference
			,
			MemoType = this.MemoType
			,
			Memo = this.Memo
			,
			JournalCurrencyRate = this.JournalCurrencyRate
			,
			ConditionalDiscountRate = this.ConditionalDiscountRate
			,
			ConditionalDiscountAmount = this.ConditionalDiscountAmount
			,
			ConditionalDiscountAmount2 = this.ConditionalDiscountAmount2
			,
			ConditionalDiscountCurrencyAmount = this.ConditionalDiscountCurrencyAmount
			,
			ConditionalDiscountDueDate = this.ConditionalDiscountDueDate
			,
			PayCode_Id = this.PayCode_Id
			,
			VatStatus = this.VatStatus
			,
			IsVatCompletelyDeclared = this.IsVatCompletelyDeclared
};
        }

        /// <summary>
        /// Builds one lookup for each of three references. Each lookup matches a column on this
        /// header (PropertyReferenceFrom) to Id on the target type, and returns that type's Code
        /// column under the property name from Names. BookPeriod has no entry. The list goes to
        /// GetSubCode together with this header's Id, and the resulting dictionary is returned as
        /// is.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> fields = new List<SubPropertyInfo>();

            SubPropertyInfo field0 = new SubPropertyInfo();
            field0.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;
            field0.ObjectPropertyType = typeof(Folder);
            // PropertyReferenceFrom and PropertyReferenceTo are literal strings here rather than
            // Names entries, so renaming a column in Names does not update them.
            field0.PropertyReferenceFrom = "Folder_Id";
            field0.PropertyReferenceTo = "Id";
            field0.PropertyName = Names.Folder;
            fields.Add(field0);

            SubPropertyInfo field1 = new SubPropertyInfo();
            field1.FieldReturn = Obdalin.CYTELIO.OM.Accounting.Journal.Names.Code;
            field1.ObjectPropertyType = typeof(Journal);
            field1.PropertyReferenceFrom = "Journal_Id";
            field1.PropertyReferenceTo = "Id";
            field1.PropertyName = Names.Journal;
            fields.Add(field1);

            SubPropertyInfo field2 = new SubPropertyInfo();
            field2.FieldReturn = Obdalin.CYTELIO.OM.Accounting.PayCode.Names.Code;
            field2.ObjectPropertyType = typeof(PayCode);
            field2.PropertyReferenceFrom = "PayCode_Id";
            field2.PropertyReferenceTo = "Id";
            field2.PropertyName = Names.PayCode;
            fields.Add(field2);
            return GetSubCode<GLTransHeader>(this.Id, fields);
        }

        #region Names class
        /// <summary>
        /// Supplies the column and property names as strings for SetProperty, MandatoryField and
        /// GetSubCodes. Each getter returns a literal equal to its own member name.
        /// </summary>
        public class Names
        {
            public static string Id
            { 
                get { return "Id"; }
            }

            public static string Version
            { 
                get { return "Version"; }
            }

            public static string Modified
            { 
                get { return "Modified"; }
            }

            public static string ModifiedBy
            { 
                get { return "ModifiedBy"; }
            }

            public static string Created
            { 
                get { return "Created"; }
            }

            public static string CreatedBy
            { 
                get { return "CreatedBy"; }
            }

            public static string Folder_Id
            { 
                get { return "Folder_Id"; }
            }

            public static string BookPeriod_Id
            { 
                get { return "BookPeriod_Id"; }
            }

            public static string Journal_Id
            { 
                get { return "Journal_Id"; }
            }

            public static string DocNumber
            { 
                get { return "DocNumber"; }
            }

            public static string BookDate
            { 
                get { return "BookDate"; }
            }

            public static string DueDate
            { 
                get { return "DueDate"; }
            }

            public static string ReminderLevel
            { 
                get { return "ReminderLevel"; }
            }

            public static string ReminderDate
            { 
                get { return "ReminderDate"; }
            }

            public static string PaymentStatus
            { 
                get { return "PaymentStatus"; }
            }

            public static string IsLocked
            { 
                get { return "IsLocked"; }
            }

            public static string IsImported
            { 
                get { return "IsImported"; }
            }

            public static string IsTemp
            { 
                get { return "IsTemp"; }
            }

            public static string IsChecked
            { 
                get { return "IsChecked"; }
            }

            public static string IsDoc
            { 
                get { return "IsDoc"; }
            }

            public static string CommentPayment
            { 
                get { return "CommentPayment"; }
            }

            public static string Reference
            { 
                get { return "Reference"; }
            }

            public static string MemoType
            { 
                get { return "MemoType"; }
            }

            public static string Memo
            { 
                get { return "Memo"; }
            }

            public static string JournalCurrencyRate
            { 
                get { return "JournalCurrencyRate"; }
            }

            public static string ConditionalDiscountRate
            { 
                get { return "ConditionalDiscountRate"; }
            }

            public static string ConditionalDiscountAmount
            { 
                get { return "ConditionalDiscountAmount"; }
            }

            public static string ConditionalDiscountAmount2
            { 
                get { return "ConditionalDiscountAmount2"; }
            }

            public static string ConditionalDiscountCurrencyAmount
            { 
                get { return "ConditionalDiscountCurrencyAmount"; }
            }

            public static string ConditionalDiscountDueDate
            { 
                get { return "ConditionalDiscountDueDate"; }
            }

            public static string PayCode_Id
            { 
                get { return "PayCode_Id"; }
            }

            public static string VatStatus
            { 
                get { return "VatStatus"; }
            }

            public static string IsVatCompletelyDeclared
            { 
                get { return "IsVatCompletelyDeclared"; }
            }

            /// <summary>
            /// The entries from here on name the object and list properties rather than backed
            /// fields. Folder, Journal and PayCode supply the PropertyName values used in
            /// GetSubCodes.
            /// </summary>
            public static string Folder
            { 
                get { return "Folder"; }
            }

            public static string BookPeriod
            { 
                get { return "BookPeriod"; }
            }

            public static string Journal
            { 
                get { return "Journal"; }
            }

            public static string PayCode
            { 
                get { return "PayCode"; }
            }

            public static string GLTransactions
            { 
                get { return "GLTransactions"; }
            }
        }
        #endregion
	#endregion
    }
}
