/*
 * Holds one exchange rate that links two currencies through Currency_Id and RefCurrency_Id,
 * carries a ValidFrom date and an optional ValidTo, and stores a non-nullable Rate. Scalar setters
 * go through SetProperty with keys from Names. Currency and RefCurrency resolve through Bind from
 * their id properties, and their setters write the new id back through a callback.
 * Currency.GetMappings ties these rows to their parent by Currency_Id.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    public class CurrencyRate : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _currency_Id;
        private Guid _refCurrency_Id;
        /// <summary>
        /// Non-nullable, so an unset ValidFrom is DateTime.MinValue rather than null, while ValidTo
        /// may stay null.
        /// </summary>
        private DateTime _validFrom;
        private DateTime? _validTo;
        /// <summary>
        /// A new instance starts with a rate of 0, not null.
        /// </summary>
        private decimal _rate;
        private Folder _folder;
        private Currency _currency;
        private Currency _refCurrency;

        public virtual int Version
        {
            get { return _version; }
            set { this.SetProperty<int>(ref _version, CurrencyRate.Names.Version, value); }
        }

        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { this.SetProperty<DateTime?>(ref _modified, CurrencyRate.Names.Modified, value); }
        }

        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { this.SetProperty<Guid>(ref _modifiedBy, CurrencyRate.Names.ModifiedBy, value); }
        }

        public virtual DateTime? Created
        {
            get { return _created; }
            set { this.SetProperty<DateTime?>(ref _created, CurrencyRate.Names.Created, value); }
        }

        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { this.SetProperty<Guid>(ref _createdBy, CurrencyRate.Names.CreatedBy, value); }
        }

        /// <summary>
        /// Returns the held folder's Id whenever _folder is set, otherwise the stored _folder_Id.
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
            internal set { this.SetProperty<Guid>(ref _folder_Id, CurrencyRate.Names.Folder_Id, value); }
        }

        /// <summary>
        /// Plain stored id: unlike Folder_Id, this getter ignores _currency. It and the Currency
        /// object stay aligned only through the callback in the Currency setter.
        /// </summary>
        public virtual Guid Currency_Id
        {
            get { return _currency_Id; }
            set { this.SetProperty<Guid>(ref _currency_Id, CurrencyRate.Names.Currency_Id, value); }
        }

        public virtual Guid RefCurrency_Id
        {
            get { return _refCurrency_Id; }
            set { this.SetProperty<Guid>(ref _refCurrency_Id, CurrencyRate.Names.RefCurrency_Id, value); }
        }

        public virtual DateTime ValidFrom
        {
            get { return _validFrom; }
            set { this.SetProperty<DateTime>(ref _validFrom, CurrencyRate.Names.ValidFrom, value); }
        }

        public virtual DateTime? ValidTo
        {
            get { return _validTo; }
            set { this.SetProperty<DateTime?>(ref _validTo, CurrencyRate.Names.ValidTo, value); }
        }

        public virtual decimal Rate
        {
            get { return _rate; }
            set { this.SetProperty<decimal>(ref _rate, CurrencyRate.Names.Rate, value); }
        }

        /// <summary>
        /// Lists four required fields. The two Guid ids name their navigation properties in the
        /// third argument, while ValidFrom and Rate pass empty strings. ValidFrom and Rate are
        /// value types, so they always hold a value (MinValue or 0) even when never set.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>()
                {
                    new MandatoryField("Currency_Id", typeof(Guid), "Currency"),
                    new MandatoryField("RefCurrency_Id", typeof(Guid), "RefCurrency"),
                    new MandatoryField("ValidFrom", typeof(DateTime), ""),
                    new MandatoryField("Rate", typeof(decimal), "")
                };
            }
        }

        /// <summary>
        /// After the getter runs, _folder holds the local folder or the bound one, and Folder_Id
        /// reports that object's Id from then on.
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
        /// Binds _currency from the Currency_Id property with a false flag. The setter gives Set a
        /// callback that stores the new Guid in Currency_Id and passes true where Folder passes
        /// false.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType = "Currency")]
        public Currency Currency
        {
            get { return this.Bind<Currency>(ref _currency, Currency_Id, false, "Currency"); }
            set { this.Set<Currency>(ref _currency, value, p => Currency_Id = p, true, "Currency"); }
        }

        /// <summary>
        /// Follows the same pattern as Currency but uses RefCurrency_Id and its own cache
        /// _refCurrency, so the two links never share a field and loading one leaves the other
        /// untouched.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "RefCurrency", ColumnId = "RefCurrency_Id", PropertyType = "Currency")]
        public Currency RefCurrency
        {
            get { return this.Bind<Currency>(ref _refCurrency, RefCurrency_Id, false, "RefCurrency"); }
            set { this.Set<Currency>(ref _refCurrency, value, p => RefCurrency_Id = p, true, "RefCurrency"); }
        }

        /// <summary>
        /// Copies Id and every scalar, including both currency ids. The cached Folder, Currency and
        /// RefCurrency objects are not copied, so those fields start null in the clone.
        /// </summary>
        public CurrencyRate CloneObject()
        {
            return new CurrencyRate() { Id = Id, Version = Version, Modified = Modified, ModifiedBy = ModifiedBy, Created = Created, CreatedBy = CreatedBy, Folder_Id = Folder_Id, Currency_Id = Currency_Id, RefCurrency_Id = RefCurrency_Id, ValidFrom = ValidFrom, ValidTo = ValidTo, Rate = Rate };
        }

        /// <summary>
        /// Describes one hop from Folder_Id to a Folder's Id that returns its Code.
        /// GetSubCode&lt;CurrencyRate&gt; receives that list with this Id.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> subProperties = new List<SubPropertyInfo>();
            SubPropertyInfo folderInfo = new SubPropertyInfo();
            folderInfo.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;
            folderInfo.ObjectPropertyType = typeof(Folder);
            folderInfo.PropertyReferenceFrom = CurrencyRate.Names.Folder_Id;
            folderInfo.PropertyReferenceTo = "Id";
            folderInfo.PropertyName = "Folder";
            subProperties.Add(folderInfo);
            return this.GetSubCode<CurrencyRate>(Id, subProperties);
        }

        /// <summary>
        /// Each static property returns its own name; setters pass these keys to SetProperty.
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
            public static string Currency_Id { get { return "Currency_Id"; } }
            public static string RefCurrency_Id { get { return "RefCurrency_Id"; } }
            public static string ValidFrom { get { return "ValidFrom"; } }
            public static string ValidTo { get { return "ValidTo"; } }
            public static string Rate { get { return "Rate"; } }
            public static string Folder { get { return "Folder"; } }
            public static string Currency { get { return "Currency"; } }
            public static string RefCurrency { get { return "RefCurrency"; } }
        }
    }
}
