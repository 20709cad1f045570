/*
 * Holds one cash detail line as a persisted object. Each stored column has a private field and a
 * virtual property whose setter calls SetProperty with the key from the nested Names class. Five
 * Guid columns (cash header, payee, document header, GL transaction and payer) also get an object
 * property. That property keeps its own cached field, passes the current id to Bind when read, and
 * writes a new id back through the id property's setter when assigned. MandatoryField lists four
 * required columns, CloneObject copies the stored columns but not the cached objects, and
 * GetSubCodes returns null.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Class : CashDetail
    /// 
    /// </summary>
    public class CashDetail : BaseOM, IHasId, IVersionOM, IAuditLog, IHasLock
    {
        #region Private Members
        /// <summary>
        /// Backing fields for the stored columns. In this class they are written only by reference
        /// through SetProperty in the setters below. Until a setter runs, Guid ids hold Guid.Empty,
        /// numbers hold 0 and strings hold null.
        /// </summary>
        private int _version;
        /// <summary>
        /// Modified and Created are nullable and stay null until set. ModifiedBy and CreatedBy are
        /// plain Guids, so an unset author reads as Guid.Empty rather than null.
        /// </summary>
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private int _cashType;
        private Guid _cashHeader_Id;
        private int _invoiceStatus;
        private int _interest;
        private Guid _payee_Id;
        /// <summary>
        /// Amount is a nullable decimal, so a line can carry no amount at all. Coef further down is
        /// not nullable and always has a value, 0 by default.
        /// </summary>
        private decimal? _amount;
        private short _memoType;
        private string _memo;
        private bool _isLocked;
        private bool _isBooked;
        private Guid _documentHeader_Id;
        private Guid _gLTrans_Id;
        private string _comment;
        private string _commentExternal;
        private Guid _payer_Id;
        private string _reference;
        /// <summary>
        /// Nullable bool, giving three states: null while undecided, then true or false. IsLocked,
        /// IsBooked and IsTransfered have only two states and default to false.
        /// </summary>
        private bool? _isApproved;
        private decimal _coef;
        private int _lineOrder;
        private bool _isTransfered;
        #endregion
        #region All Column names

        /// <summary>
        /// Internal names of all properties
        /// </summary>
        public class Names
        {
            /// <summary>
            /// Id has a key here although its property comes from the base class. The other entries
            /// name properties declared in this class, including the five object properties.
            /// </summary>
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string CashType { get { return "CashType"; } }
            public static string CashHeader_Id { get { return "CashHeader_Id"; } }
            public static string InvoiceStatus { get { return "InvoiceStatus"; } }
            public static string Interest { get { return "Interest"; } }
            public static string Payee_Id { get { return "Payee_Id"; } }
            public static string Amount { get { return "Amount"; } }
            public static string MemoType { get { return "MemoType"; } }
            public static string Memo { get { return "Memo"; } }
            public static string IsLocked { get { return "IsLocked"; } }
            public static string IsBooked { get { return "IsBooked"; } }
            public static string DocumentHeader_Id { get { return "DocumentHeader_Id"; } }
            public static string GLTrans_Id { get { return "GLTrans_Id"; } }
            public static string Comment { get { return "Comment"; } }
            public static string CommentExternal { get { return "CommentExternal"; } }
            public static string Payer_Id { get { return "Payer_Id"; } }
            public static string Reference { get { return "Reference"; } }
            public static string IsApproved { get { return "IsApproved"; } }
            public static string Coef { get { return "Coef"; } }
            public static string LineOrder { get { return "LineOrder"; } }
            /// <summary>
            /// From here the keys are built with nameof, which yields the same text as a literal
            /// would: nameof(CashHeader) gives "CashHeader". Renaming the property therefore
            /// renames the key with it.
            /// </summary>
            public static string CashHeader { get { return nameof(CashHeader); } }
            public static string Payee { get { return nameof(Payee); } }
            public static string DocumentHeader { get { return nameof(DocumentHeader); } }
            public static string GLTrans { get { return nameof(GLTrans); } }
            public static string Payer { get { return nameof(Payer); } }
            public static string IsTransfered { get { return nameof(IsTransfered); } }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Sets nothing, so every field keeps the defaults noted at the fields. CloneObject relies
        /// on object-initializer assignments after this constructor to fill a copy.
        /// </summary>
        public CashDetail()
        {

        }
        #endregion;
        #region Public Properties

        /// <summary>
        /// Version
        /// </summary>
        public virtual int Version
        {
            get { return _version; }
            // Every stored property follows this shape: the field by reference, its key from
            // Names, then the value. A new column needs a field, a Names entry and a setter of
            // this form, and the key must match the property name.
            set { SetProperty(ref _version, Names.Version, value); }
        }

        /// <summary>
        /// Modified
        /// </summary>
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }
        /// <summary>
        /// ModifiedBy
        /// </summary>
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }
        /// <summary>
        /// Created
        /// </summary>
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }
        /// <summary>
        /// CreatedBy
        /// </summary>
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        /// <summary>
        /// CashType
        /// </summary>
        public virtual int CashType
        {
            get { return _cashType; }
            set { SetProperty(ref _cashType, Names.CashType, value); }
        }

        /// <summary>
        /// CashHeader_Id
        /// </summary>
        public virtual Guid CashHeader_Id
        {
            get { return _cashHeader_Id; }
            // Besides direct assignment, this setter also runs when a CashHeader object is
            // assigned, through the lambda that the CashHeader property passes to Set.
            set { SetProperty(ref _cashHeader_Id, Names.CashHeader_Id, value); }
        }

        /// <summary>
        /// InvoiceStatus
        /// </summary>
        public virtual int InvoiceStatus
        {
            get { return _invoiceStatus; }
            set { SetProperty(ref _invoiceStatus, Names.InvoiceStatus, value); }
        }

        /// <summary>
        /// Interest
        /// </summary>
        public virtual int Interest
        {
            get { return _interest; }
            set { SetProperty(ref _interest, Names.Interest, value); }
        }

        /// <summary>
        /// Payee_Id
        /// </summary>
        public virtual Guid Payee_Id
        {
            get { return _payee_Id; }
            // Also written by the lambda in the Payee property's setter. Payer_Id below is a
            // separate column with its own object property.
            set { SetProperty(ref _payee_Id, Names.Payee_Id, value); }
        }

        /// <summary>
        /// Amount
        /// </summary>
        public virtual decimal? Amount
        {
            get { return _amount; }
            set { SetProperty(ref _amount, Names.Amount, value); }
        }

        /// <summary>
        /// MemoType
        /// </summary>
        public virtual short MemoType
        {
            get { return _memoType; }
            set { SetProperty(ref _memoType, Names.MemoType, value); }
        }

        /// <summary>
        /// Memo
        /// </summary>
        public virtual string Memo
        {
            get { return _memo; }
            set { SetProperty(ref _memo, Names.Memo, value); }
        }

        /// <summary>
        /// IsLocked
        /// </summary>
        public virtual bool IsLocked
        {
            get { return _isLocked; }
            set { SetProperty(ref _isLocked, Names.IsLocked, value); }
        }

        /// <summary>
        /// IsBooked
        /// </summary>
        public virtual bool IsBooked
        {
            get { return _isBooked; }
            set { SetProperty(ref _isBooked, Names.IsBooked, value); }
        }

        /// <summary>
        /// DocumentHeader_Id
        /// </summary>
        public virtual Guid DocumentHeader_Id
        {
            get { return _documentHeader_Id; }
            set { SetProperty(ref _documentHeader_Id, Names.DocumentHeader_Id, value); }
        }

        /// <summary>
        /// GLTrans_Id
        /// </summary>
        public virtual Guid GLTrans_Id
        {
            get { return _gLTrans_Id; }
            set { SetProperty(ref _gLTrans_Id, Names.GLTrans_Id, value); }
        }

        /// <summary>
        /// Comment
        /// </summary>
        public virtual string Comment
        {
            get { return _comment; }
            set { SetProperty(ref _comment, Names.Comment, value); }
        }

        /// <summary>
        /// CommentExternal
        /// </summary>
        public virtual string CommentExternal
        {
            get { return _commentExternal; }
            set { SetProperty(ref _commentExternal, Names.CommentExternal, value); }
        }

        /// <summary>
        /// Payer_Id
        /// </summary>
        public virtual Guid Payer_Id
        {
            get { return _payer_Id; }
            set { SetProperty(ref _payer_Id, Names.Payer_Id, value); }
        }

        /// <summary>
        /// Reference
        /// </summary>
        public virtual string Reference
        {
            get { return _reference; }
            set { SetProperty(ref _reference, Names.Reference, value); }
        }

        /// <summary>
        /// IsApproved
        /// </summary>
        public virtual bool? IsApproved
        {
            get { return _isApproved; }
            set { SetProperty(ref _isApproved, Names.IsApproved, value); }
        }

        /// <summary>
        /// Coef
        /// </summary>
        public virtual decimal Coef
        {
            get { return _coef; }
            // Coef is a non-nullable decimal, so a clone or a new line always carries a number
            // here, starting at 0.
            set { SetProperty(ref _coef, Names.Coef, value); }
        }

        /// <summary>
        /// LineOrder
        /// </summary>
        public virtual int LineOrder
        {
            get { return _lineOrder; }
            // LineOrder is one of the four entries returned by MandatoryField, together with
            // CashType, InvoiceStatus and MemoType. Each is declared there with the same CLR type
            // as its property here.
            set { SetProperty(ref _lineOrder, Names.LineOrder, value); }
        }

        /// <summary>
        /// IsTransfered
        /// </summary>
        public virtual bool IsTransfered
        {
            get { return _isTransfered; }
            set { SetProperty(ref _isTransfered, Names.IsTransfered, value); }
        }
        #endregion;

        #region MandatoryField Fields
        /// <summary>
        /// Mandatory field
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField("CashType", typeof(int), ""), new MandatoryField("InvoiceStatus", typeof(int), ""), new MandatoryField("MemoType", typeof(short), ""), new MandatoryField("LineOrder", typeof(int), "") }; } }
        #endregion

        /// <summary>
        /// Returns a Full clone copy of this object
        /// </summary>
        /// <returns>New Object</returns>
        public CashDetail CloneObject()
        {
            // The copy keeps Id, Version and audit data, so it stands for the same line.
            // IsTransfered is copied as well. Linked
            // objects are not copied and are resolved again from their ids.
            return new CashDetail()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                CashType = CashType,
                CashHeader_Id = CashHeader_Id,
                InvoiceStatus = InvoiceStatus,
                Interest = Interest,
                Payee_Id = Payee_Id,
                Amount = Amount,
                MemoType = MemoType,
                Memo = Memo,
                IsLocked = IsLocked,
                IsBooked = IsBooked,
                DocumentHeader_Id = DocumentHeader_Id,
                GLTrans_Id = GLTrans_Id,
                Comment = Comment,
                CommentExternal = CommentExternal,
                Payer_Id = Payer_Id,
                Reference = Reference,
                IsApproved = IsApproved,
                Coef = Coef,
                LineOrder = LineOrder,
                IsTransfered = IsTransfered
            };
        }

        /// <summary>
        /// Callers get null rather than an empty dictionary, so code that enumerates the result has
        /// to test for null first.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }
        #region Binding

        #region CashHeader (MetaInfo)
        /// <summary>
        /// ColumnId ties this object property to CashHeader_Id, and PropertyType names the linked
        /// type. DbIgnore sits on each of the five object properties and on none of the Guid
        /// columns they map to.
        /// </summary>
        [MetaInfo(PropertyName = nameof(CashHeader), ColumnId = nameof(CashHeader_Id), PropertyType = nameof(CashHeader))]
        [DbIgnore]
        public CashHeader CashHeader
        {
            // Bind receives the cached field by reference, the current CashHeader_Id, a false flag
            // and the property name. The setter passes the same flag and name to Set, so both
            // accessors stay paired.
            get { return Bind(ref _cashHeader, CashHeader_Id, false, nameof(CashHeader)); }
            // The lambda assigns through the CashHeader_Id property, not its field. A written-back
            // id therefore takes the same SetProperty path as a direct edit of the column.
            set { Set(ref _cashHeader, value, (p) => CashHeader_Id = p, false, nameof(CashHeader)); }
        }
        /// <summary>
        /// Cache for the linked object, kept apart from the id column. CloneObject leaves it unset
        /// on the copy.
        /// </summary>
        private CashHeader _cashHeader;
        #endregion

        #region Payee (MetaInfo)
        /// <summary>
        /// Payee and Payer both declare PropertyType Assignee, so the type alone does not tell the
        /// two links apart. ColumnId does: Payee_Id here, Payer_Id below.
        /// </summary>
        [MetaInfo(PropertyName = nameof(Payee), ColumnId = nameof(Payee_Id), PropertyType = nameof(Assignee))]
        [DbIgnore]
        public Assignee Payee
        {
            get { return Bind(ref _payee, Payee_Id, false, nameof(Payee)); }
            set { Set(ref _payee, value, (p) => Payee_Id = p, false, nameof(Payee)); }
        }
        private Assignee _payee;
        #endregion

        #region DocumentHeader (MetaInfo)
        /// <summary>
        /// The property type is written with its full Logistics namespace, while PropertyType in
        /// MetaInfo holds only the short name produced by nameof.
        /// </summary>
        [MetaInfo(PropertyName = nameof(DocumentHeader), ColumnId = nameof(DocumentHeader_Id), PropertyType = nameof(DocumentHeader))]
        [DbIgnore]
        public Obdalin.CYTELIO.OM.Logistics.DocumentHeader DocumentHeader
        {
            get { return Bind(ref _documentHeader, DocumentHeader_Id, false, nameof(DocumentHeader)); }
            set { Set(ref _documentHeader, value, (p) => DocumentHeader_Id = p, false, nameof(DocumentHeader)); }
        }
        private Obdalin.CYTELIO.OM.Logistics.DocumentHeader _documentHeader;
        #endregion

        #region GLTrans (MetaInfo)
        /// <summary>
        /// The full Accounting namespace fixes which GLTrans type is returned. As with the others,
        /// the id column it maps to is GLTrans_Id.
        /// </summary>
        [MetaInfo(PropertyName = nameof(GLTrans), ColumnId = nameof(GLTrans_Id), PropertyType = nameof(GLTrans))]
        [DbIgnore]
        public Obdalin.CYTELIO.OM.Accounting.GLTrans GLTrans
        {
            get { return Bind(ref _gLTrans, GLTrans_Id, false, nameof(GLTrans)); }
            set { Set(ref _gLTrans, value, (p) => GLTrans_Id = p, false, nameof(GLTrans)); }
        }
        private Obdalin.CYTELIO.OM.Accounting.GLTrans _gLTrans;
        #endregion

        #region Payer (MetaInfo)
        /// <summary>
        /// Mirrors Payee but reads and writes Payer_Id.
        /// </summary>
        [MetaInfo(PropertyName = nameof(Payer), ColumnId = nameof(Payer_Id), PropertyType = nameof(Assignee))]
        [DbIgnore]
        public Assignee Payer
        {
            // Uses Payer_Id in the getter and in the setter's lambda. Swapping in Payee_Id in
            // either place would still compile but would bind the wrong party.
            get { return Bind(ref _payer, Payer_Id, false, nameof(Payer)); }
            set { Set(ref _payer, value, (p) => Payer_Id = p, false, nameof(Payer)); }
        }
        private Assignee _payer;
        #endregion
        #endregion
    }
}
