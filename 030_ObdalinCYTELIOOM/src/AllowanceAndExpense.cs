/*
 * Holds one allowance or expense record as a BaseOM entity: version and audit fields, a code and
 * name, a type, three amounts, a percent, a memo and a Currency reference. Each scalar setter
 * hands its backing field by ref to the inherited SetProperty along with the matching string from
 * Names, so those strings have to stay equal to the property names. The Currency object is reached
 * through Currency_Id by way of the inherited Bind and Set. CloneObject copies only the scalar
 * values, and GetSubCodes builds one lookup descriptor for the currency's code. Name is also
 * offered in localized form through GetLocalizedValue.
 */
using System;
using System.Collections.Generic;
namespace Obdalin.CYTELIO.OM
{
    public class AllowanceAndExpense : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, ILocalized, ILocReporting, ILocalizable
    {
        #region Generated
        /// <summary>
        /// Property-name strings, one per stored column plus the Currency and localized entries.
        /// Each returns a literal equal to the member it names, and the setters,
        /// LocalizedProperties and GetSubCodes read names from here instead of writing their own
        /// literals.
        /// </summary>
        public class Names
        {
            public static string		Id          {get {  return "Id";}}
            public static string		Version          {get {  return "Version";}}
            public static string		Modified          {get {  return "Modified";}}
            public static string		ModifiedBy          {get {  return "ModifiedBy";}}
            public static string		Created          {get {  return "Created";}}
            public static string		CreatedBy          {get {  return "CreatedBy";}}
            public static string		Code          {get {  return "Code";}}
            public static string		Name          {get {  return "Name";}}
            public static string		Type          {get {  return "Type";}}
            public static string		IsExpense          {get {  return "IsExpense";}}
            public static string		Currency_Id          {get {  return "Currency_Id";}}
            public static string		Amount          {get {  return "Amount";}}
            public static string		Amount2          {get {  return "Amount2";}}
            public static string		AmountCurrency          {get {  return "AmountCurrency";}}
            public static string		Percent          {get {  return "Percent";}}
            public static string		Memo          {get {  return "Memo";}}
            public static string		MemoType          {get {  return "MemoType";}}
            public static string		IsOpen          {get {  return "IsOpen";}}
            public static string		Currency          {get {  return "Currency";}} 
            public static string		Localized          {get {  return "Localized";}}
public static string		NameLocalized          {get {  return "NameLocalized";}}
        }        
        /// <summary>
        /// Version and the audit members below keep a private backing field that the getter returns
        /// directly. Only writes go through SetProperty, so code that assigns a backing field
        /// directly skips that call.
        /// </summary>
        private int _version;
        public virtual int Version
        {
            get
            {
                return _version;
            }
            set
            {
                SetProperty<int>(ref _version, Names.Version, value);
            }
        }
        private DateTime? _modified;
        public virtual DateTime? Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                SetProperty<DateTime?>(ref _modified, Names.Modified, value);
            }
        }
        private Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get
            {
                return _modifiedBy;
            }
            set
            {
                SetProperty<Guid>(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }
        private DateTime? _created;
        public virtual DateTime? Created
        {
            get
            {
                return _created;
            }
            set
            {
                SetProperty<DateTime?>(ref _created, Names.Created, value);
            }
        }
        private Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get
            {
                return _createdBy;
            }
            set
            {
                SetProperty<Guid>(ref _createdBy, Names.CreatedBy, value);
            }
        }
        private string _code;
        public virtual string Code
        {
            get
            {
                return _code;
            }
            set
            {
                SetProperty<string>(ref _code, Names.Code, value);
            }
        }
        private string _name;
        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty<string>(ref _name, Names.Name, value);
            }
        }
        private int _type;
        public virtual int Type
        {
            get
            {
                return _type;
            }
            set
            {
                SetProperty<int>(ref _type, Names.Type, value);
            }
        }
        private bool _isExpense;
        public virtual bool IsExpense
        {
            get
            {
                return _isExpense;
            }
            set
            {
                SetProperty<bool>(ref _isExpense, Names.IsExpense, value);
            }
        }
        /// <summary>
        /// Currency_Id is the stored foreign key. The Currency property below reads and writes the
        /// related object through it, and GetSubCodes matches it against Id on Currency.
        /// </summary>
        private Guid _currency_Id;
        public virtual Guid Currency_Id
        {
            get
            {
                return _currency_Id;
            }
            set
            {
                SetProperty<Guid>(ref _currency_Id, Names.Currency_Id, value);
            }
        }
        /// <summary>
        /// Amount, Amount2 and AmountCurrency are separate decimals with no rule linking them here.
        /// Nothing in this class converts between them or checks their sign.
        /// </summary>
        private decimal _amount;
        public virtual decimal Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                SetProperty<decimal>(ref _amount, Names.Amount, value);
            }
        }
        private decimal _amount2;
        public virtual decimal Amount2
        {
            get
            {
                return _amount2;
            }
            set
            {
                SetProperty<decimal>(ref _amount2, Names.Amount2, value);
            }
        }
        private decimal _amountCurrency;
        public virtual decimal AmountCurrency
        {
            get
            {
                return _amountCurrency;
            }
            set
            {
                SetProperty<decimal>(ref _amountCurrency, Names.AmountCurrency, value);
            }
        }
        /// <summary>
        /// Percent is stored as given; this class does not limit it to any range.
        /// </summary>
        private decimal _percent;
        public virtual decimal Percent
        {
            get
            {
                return _percent;
            }
            set
            {
                SetProperty<decimal>(ref _percent, Names.Percent, value);
            }
        }
        private string _memo;
        public virtual string Memo
        {
            get
            {
                return _memo;
            }
            set
            {
                SetProperty<string>(ref _memo, Names.Memo, value);
            }
        }
        private short _memoType;
        public virtual short MemoType
        {
            get
            {
                return _memoType;
            }
            set
            {
                SetProperty<short>(ref _memoType, Names.MemoType, value);
            }
        }
        private bool _isOpen;
        public virtual bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                SetProperty<bool>(ref _isOpen, Names.IsOpen, value);
            }
        }
        /// <summary>
        /// Returns a new one-element array on each call, naming Name as the only localized
        /// property. LocalizedColumns returns the matching LocData column name, and it also holds a
        /// single entry.
        /// </summary>
        public virtual string[] LocalizedProperties
        {
            get
            {
                return new string[] { Names.Name };
            }
        }
        public virtual string[] LocalizedColumns
        {
            get
            {
                return new string[] { LocData.Names.Name };
            }
        }
        /// <summary>
        /// Cached Currency object. The Currency property passes this field by ref to Bind and Set.
        /// CloneObject does not copy it, so a clone starts without it.
        /// </summary>
        private Currency _currency;
        /// <summary>
        /// Builds a new list on every read, with Code as the only required field, typed string and
        /// with an empty third argument. The name is a literal rather than Names.Code, so renaming
        /// Code means updating this string as well.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>() 
            {
            
                        new MandatoryField("Code",  typeof(string), ""),
          
            
            };
            }
        }
        /// <summary>
        /// Passes the Names.Name key and the current Name to the inherited GetLocalizedValue. It is
        /// marked DbIgnore and has no setter.
        /// </summary>
        [DbIgnore]
        public string NameLocalized { get { return GetLocalizedValue(Names.Name, Name); } }
        /// <summary>
        /// The getter calls Bind with the cache field, Currency_Id and the name Currency. The
        /// setter calls Set with a callback that assigns its argument to Currency_Id. Both pass
        /// false and the same name.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType = "Currency")]
        public Currency Currency
        {
            get
            {
                return Bind(ref _currency, Currency_Id, false, "Currency");
            }
            set
            {
                Set(ref _currency, value, (p) => Currency_Id = p, false, "Currency");
            }
        }
        #endregion
        /// <summary>
        /// Creates a new instance and copies Id, the version and audit fields and every scalar
        /// value through the public setters, so each copy goes through SetProperty. The cached
        /// Currency object is not copied; the clone keeps only Currency_Id.
        /// </summary>
        public AllowanceAndExpense CloneObject()
        {
            AllowanceAndExpense instance = new AllowanceAndExpense();
            instance.Id = Id;
            instance.Version = Version;
            instance.Modified = Modified;
            instance.ModifiedBy = ModifiedBy;
            instance.Created = Created;
            instance.CreatedBy = CreatedBy;
            instance.Code = Code;
            instance.Name = Name;
            instance.Type = Type;
            instance.IsExpense = IsExpense;
            instance.Currency_Id = Currency_Id;
            instance.Amount = Amount;
            instance.Amount2 = Amount2;
            instance.AmountCurrency = AmountCurrency;
            instance.Percent = Percent;
            instance.Memo = Memo;
            instance.MemoType = MemoType;
            instance.IsOpen = IsOpen;
            return instance;
        }
        /// <summary>
        /// Builds one descriptor for the inherited GetSubCode. It pairs this object's Currency_Id
        /// with Id on Currency and names Currency's Code as the field to return, under the property
        /// name Currency. For example, if Currency_Id holds a given Guid, the descriptor points at
        /// the Currency whose Id is that Guid and asks for its Code. The dictionary returned is
        /// whatever GetSubCode produces for this Id.
        /// </summary>
        public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> subPropertyInfos = new List<SubPropertyInfo>();
            SubPropertyInfo subPropertyInfo1 = new SubPropertyInfo();
            subPropertyInfo1.FieldReturn = Obdalin.CYTELIO.OM.Currency.Names.Code;
            subPropertyInfo1.ObjectPropertyType = typeof(Currency);
            subPropertyInfo1.PropertyReferenceFrom = Names.Currency_Id;
            subPropertyInfo1.PropertyReferenceTo = "Id";
            subPropertyInfo1.PropertyName = "Currency";
            subPropertyInfos.Add(subPropertyInfo1);
            return GetSubCode<AllowanceAndExpense>(Id, subPropertyInfos);
        }
    }
}
