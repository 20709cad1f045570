/*
 * Holds one currency row, whose scalar setters pass their fields and Names keys to SetProperty.
 * Folder_Id prefers the held Folder's Id over its stored field. CurrencyRates binds the rate rows
 * whose Currency_Id equals this Id. GetMappings declares that same list as a child mapping with
 * Cascade.Update and Cascade.Delete set. A second constructor seeds the code, decimals and name
 * from the Global Currency.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.OM
{
    public class Currency : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private string _code;
        private string _codeISO;
        private string _name;
        /// <summary>
        /// Nullable, so an unseeded currency has no decimal count. Rate and RateDate are likewise
        /// null until set, unlike CurrencyRate.Rate, which is a plain decimal.
        /// </summary>
        private short? _numberOfDecimals;
        private decimal? _rate;
        private DateTime? _rateDate;
        private bool _isRateInverse;
        private bool _isLinkedToTransaction;
        private Folder _folder;
        private IList<CurrencyRate> _currencyRates;

        public Currency() { }
        /// <summary>
        /// Copies Code, NumberOfDecimals and Name from the Global currency and fills CodeISO from
        /// that same Code value. Rate, RateDate and both flags keep their defaults (null, null,
        /// false), as do the audit fields and Folder_Id. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public Currency(Obdalin.CYTELIO.OM.Global.Currency currency)
        {
            Code = currency.Code;
            NumberOfDecimals = currency.NumberOfDecimals;
            Name = currency.Name;
            CodeISO = currency.Code;
        }

        /// <summary>
        /// Declares a single mapping: CurrencyRates holds CurrencyRate rows joined by their
        /// Currency_Id. The two Cascade flags are combined with bitwise OR, so both Update and
        /// Delete are set. The list name and key column match the MetaInfo on CurrencyRates, so a
        /// rename has to touch both places.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            return new List<MapItem>() { new MapItem("CurrencyRates", typeof(CurrencyRate), CurrencyRate.Names.Currency_Id, Cascade.Update | Cascade.Delete, true, true) };
        }

        public virtual int Version
        {
            get { return _version; }
            set { this.SetProperty<int>(ref _version, Currency.Names.Version, value); }
        }

        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { this.SetProperty<DateTime?>(ref _modified, Currency.Names.Modified, value); }
        }

        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { this.SetProperty<Guid>(ref _modifiedBy, Currency.Names.ModifiedBy, value); }
        }

        public virtual DateTime? Created
        {
            get { return _created; }
            set { this.SetProperty<DateTime?>(ref _created, Currency.Names.Created, value); }
        }

        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { this.SetProperty<Guid>(ref _createdBy, Currency.Names.CreatedBy, value); }
        }

        /// <summary>
        /// Returns the held folder's Id in preference to _folder_Id. A read made before Folder has
        /// been touched gets the stored value.
        /// </summary>
        public virtual Guid Folder_Id
        {
            get
            {
                if (_folder == null)
                {
                    return _folder_Id;
                }
                return _folder.Id;
            }
            internal set { this.SetProperty<Guid>(ref _folder_Id, Currency.Names.Folder_Id, value); }
        }

        public virtual string Code
        {
            get { return _code; }
            set { this.SetProperty<string>(ref _code, Currency.Names.Code, value); }
        }

        public virtual string CodeISO
        {
            get { return _codeISO; }
            set { this.SetProperty<string>(ref _codeISO, Currency.Names.CodeISO, value); }
        }

        public virtual string Name
        {
            get { return _name; }
            set { this.SetProperty<string>(ref _name, Currency.Names.Name, value); }
        }

        public virtual short? NumberOfDecimals
        {
            get { return _numberOfDecimals; }
            set { this.SetProperty<short?>(ref _numberOfDecimals, Currency.Names.NumberOfDecimals, value); }
        }

        public virtual decimal? Rate
        {
            get { return _rate; }
            set { this.SetProperty<decimal?>(ref _rate, Currency.Names.Rate, value); }
        }

        public virtual DateTime? RateDate
        {
            get { return _rateDate; }
            set { this.SetProperty<DateTime?>(ref _rateDate, Currency.Names.RateDate, value); }
        }

        public virtual bool IsRateInverse
        {
            get { return _isRateInverse; }
            set { this.SetProperty<bool>(ref _isRateInverse, Currency.Names.IsRateInverse, value); }
        }

        public virtual bool IsLinkedToTransaction
        {
            get { return _isLinkedToTransaction; }
            set { this.SetProperty<bool>(ref _isLinkedToTransaction, Currency.Names.IsLinkedToTransaction, value); }
        }

        /// <summary>
        /// Returns a new list on each read, with Code as the one required string field and an empty
        /// third argument.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>() { new MandatoryField("Code", typeof(string), "") };
            }
        }

        /// <summary>
        /// The setter's callback writes the new folder's Guid into Folder_Id, so a later read of
        /// Folder_Id and this object agree.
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
            internal set
            {
                this.Set<Folder>(ref _folder, value, p => Folder_Id = p, false, "Folder");
            }
        }

        /// <summary>
        /// Binds the CurrencyRate rows whose Currency_Id equals this Id. Both BindList and SetList
        /// receive true here, while the country lists pass false, and this is the list named in
        /// GetMappings.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "CurrencyRates", IsList = true, PropertyType = "CurrencyRate", ReferenceColumn = "Currency_Id", ColumnId = "Id")]
        public virtual IList<CurrencyRate> CurrencyRates
        {
            get { return this.BindList<CurrencyRate>(ref _currencyRates, CurrencyRate.Names.Currency_Id, Id, true, null, "CurrencyRates"); }
            set { this.SetList<IList<CurrencyRate>>(ref _currencyRates, value, true, "CurrencyRates"); }
        }

        /// <summary>
        /// Copies Id and every scalar, including Rate, RateDate and the two flags. _currencyRates
        /// and _folder stay null in the copy, so the rate rows are not carried over.
        /// </summary>
        public Currency CloneObject()
        {
            return new Currency() { Id = Id, Version = Version, Modified = Modified, ModifiedBy = ModifiedBy, Created = Created, CreatedBy = CreatedBy, Folder_Id = Folder_Id, Code = Code, CodeISO = CodeISO, Name = Name, NumberOfDecimals = NumberOfDecimals, Rate = Rate, RateDate = RateDate, IsRateInverse = IsRateInverse, IsLinkedToTransaction = IsLinkedToTransaction };
        }

        /// <summary>
        /// Builds one SubPropertyInfo that follows Folder_Id to a Folder's Id and returns its Code.
        /// It then hands that list and this Id to GetSubCode&lt;Currency&gt;.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> subProperties = new List<SubPropertyInfo>();
            SubPropertyInfo folderInfo = new SubPropertyInfo();
            folderInfo.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;
            folderInfo.ObjectPropertyType = typeof(Folder);
            folderInfo.PropertyReferenceFrom = Currency.Names.Folder_Id;
            folderInfo.PropertyReferenceTo = "Id";
            folderInfo.PropertyName = "Folder";
            subProperties.Add(folderInfo);
            return this.GetSubCode<Currency>(Id, subProperties);
        }

        /// <summary>
        /// Each static property returns its own name; the setters and GetMappings pass these
        /// strings as keys.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string Code { get { return "Code"; } }
            public static string CodeISO { get { return "CodeISO"; } }
            public static string Name { get { return "Name"; } }
            public static string NumberOfDecimals { get { return "NumberOfDecimals"; } }
            public static string Rate { get { return "Rate"; } }
            public static string RateDate { get { return "RateDate"; } }
            public static string IsRateInverse { get { return "IsRateInverse"; } }
            public static string IsLinkedToTransaction { get { return "IsLinkedToTransaction"; } }
            public static string Folder { get { return "Folder"; } }
            public static string CurrencyRates { get { return "CurrencyRates"; } }
        }
    }
}
