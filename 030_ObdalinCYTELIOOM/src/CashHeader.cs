/*
 * Holds the header of a cash document: its number and date, an optional balance, memo values,
 * links to a CashHeaderCategory and a Currency, and the usual version and audit values. Setters
 * route through SetProperty with keys from the nested Names class. The category and currency links
 * each pair a Guid key with a cached object that is read through Bind and written through Set.
 * GetSubCodes describes both links so the base class can look up each target's Code for this
 * header. MandatoryField requires both keys, along with the number, date and memo type.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Class : CashHeader
    /// 
    /// </summary>
    public class CashHeader : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        #region Private Members
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        /// <summary>
        /// DocNumber is a mandatory long; nothing in this class assigns or checks it, so its value
        /// comes from whoever sets it.
        /// </summary>
        private long _docNumber;
        private DateTime _docDate;
        /// <summary>
        /// Balance is nullable and held as given; this class does not total any CashDetail lines
        /// into it.
        /// </summary>
        private decimal? _balance;
        private short _memoType;
        private string _memo;
        /// <summary>
        /// Both keys are mandatory, and unlike the other mandatory columns, their MandatoryField
        /// entries carry the Names key of the matching navigation property.
        /// </summary>
        private Guid _cashHeaderCategory_Id;
        private Guid _currency_Id;
        #endregion
        #region All Column names

        /// <summary>
        /// Internal names of all properties
        /// </summary>
        public class Names
        {
            /// <summary>
            /// Literal column keys; CashHeaderCategory and Currency use nameof and are the
            /// navigation keys that MandatoryField refers to.
            /// </summary>
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string DocNumber { get { return "DocNumber"; } }
            public static string DocDate { get { return "DocDate"; } }
            public static string Balance { get { return "Balance"; } }
            public static string MemoType { get { return "MemoType"; } }
            public static string Memo { get { return "Memo"; } }
            public static string CashHeaderCategory_Id { get { return "CashHeaderCategory_Id"; } }
            public static string Currency_Id { get { return "Currency_Id"; } }
            public static string CashHeaderCategory { get { return nameof(CashHeaderCategory); } }
            public static string Currency { get { return nameof(Currency); } }
        }
        #endregion
        #region Constructors
        public CashHeader()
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
            // Same SetProperty pattern as every setter in this class: field by reference, Names
            // key, new value.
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
        /// DocNumber
        /// </summary>
        public virtual long DocNumber
        {
            get { return _docNumber; }
            set { SetProperty(ref _docNumber, Names.DocNumber, value); }
        }

        /// <summary>
        /// DocDate
        /// </summary>
        public virtual DateTime DocDate
        {
            get { return _docDate; }
            set { SetProperty(ref _docDate, Names.DocDate, value); }
        }

        /// <summary>
        /// Balance
        /// </summary>
        public virtual decimal? Balance
        {
            get { return _balance; }
            set { SetProperty(ref _balance, Names.Balance, value); }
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
        /// CashHeaderCategory_Id
        /// </summary>
        public virtual Guid CashHeaderCategory_Id
        {
            get { return _cashHeaderCategory_Id; }
            set { SetProperty(ref _cashHeaderCategory_Id, Names.CashHeaderCategory_Id, value); }
        }

        /// <summary>
        /// Currency_Id
        /// </summary>
        public virtual Guid Currency_Id
        {
            get { return _currency_Id; }
            set { SetProperty(ref _currency_Id, Names.Currency_Id, value); }
        }
        #endregion;

        #region MandatoryField Fields
        /// <summary>
        /// Mandatory field
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField("DocNumber", typeof(long), ""), new MandatoryField("DocDate", typeof(DateTime), ""), new MandatoryField("MemoType", typeof(short), ""), new MandatoryField("CashHeaderCategory_Id", typeof(Guid), Names.CashHeaderCategory), new MandatoryField("Currency_Id", typeof(Guid), Names.Currency) }; } }
        #endregion

        /// <summary>
        /// Returns a Full clone copy of this object
        /// </summary>
        /// <returns>New Object</returns>
        public CashHeader CloneObject()
        {
            // The setters copy the stored values; _cashHeaderCategory and _currency are not
            // copied, so the clone resolves both through Bind from the copied keys.
            return new CashHeader()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                DocNumber = DocNumber,
                DocDate = DocDate,
                Balance = Balance,
                MemoType = MemoType,
                Memo = Memo,
                CashHeaderCategory_Id = CashHeaderCategory_Id,
                Currency_Id = Currency_Id
            };
        }

        /// <summary>
        /// Builds two lookup descriptions and passes them, together with this header's Id, to
        /// base.GetSubCode.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> lst = new List<SubPropertyInfo>();
            // The category's Code is named via FolderCategory.Names because CashHeaderCategory
            // derives from FolderCategory and inherits Code from it.
            lst.Add(new SubPropertyInfo() { FieldReturn = Obdalin.CYTELIO.OM.FolderCategory.Names.Code, ObjectPropertyType = typeof(CashHeaderCategory), PropertyReferenceFrom = Names.CashHeaderCategory_Id, PropertyReferenceTo = "Id", PropertyName = nameof(this.CashHeaderCategory) });
            // Currency lookup: match Currency_Id against Currency.Id and return the currency's
            // Code under the property name Currency.
            lst.Add(new SubPropertyInfo() { FieldReturn = Obdalin.CYTELIO.OM.Currency.Names.Code, ObjectPropertyType = typeof(Currency), PropertyReferenceFrom = Names.Currency_Id, PropertyReferenceTo = "Id", PropertyName = nameof(this.Currency) });
            return base.GetSubCode<CashHeader>(Id, lst);
        }
        #region Binding

        #region CashHeaderCategory (MetaInfo)
        /// <summary>
        /// ObdaLinSerializeCustomDisplay serializes the category for display, with
        /// CashHeaderCategory_Id as the reference field.
        /// </summary>
        [MetaInfo(PropertyName = nameof(CashHeaderCategory), ColumnId = nameof(CashHeaderCategory_Id), PropertyType = nameof(CashHeaderCategory))]
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = nameof(CashHeaderCategory), ReferenceField = nameof(CashHeaderCategory_Id))]
        public CashHeaderCategory CashHeaderCategory
        {
            // Reads go through Bind with the cached category and the current
            // CashHeaderCategory_Id.
            get { return Bind(ref _cashHeaderCategory, CashHeaderCategory_Id, false, nameof(CashHeaderCategory)); }
            // Set receives a callback that writes CashHeaderCategory_Id through its setter when a
            // category is assigned.
            set { Set(ref _cashHeaderCategory, value, (p) => CashHeaderCategory_Id = p, false, nameof(CashHeaderCategory)); }
        }
        private CashHeaderCategory _cashHeaderCategory;
        #endregion

        #region Currency (MetaInfo)
        [MetaInfo(PropertyName = nameof(Currency), ColumnId = nameof(Currency_Id), PropertyType = nameof(Currency))]
        [DbIgnore]
        public Currency Currency
        {
            // Same Bind pairing as the category, keyed by Currency_Id.
            get { return Bind(ref _currency, Currency_Id, false, nameof(Currency)); }
            // The callback writes Currency_Id through its setter when a Currency object is
            // assigned.
            set { Set(ref _currency, value, (p) => Currency_Id = p, false, nameof(Currency)); }
        }
        /// <summary>
        /// Cache of the bound Currency; CloneObject does not carry it over.
        /// </summary>
        private Currency _currency;
        #endregion
        #endregion
    }
}
