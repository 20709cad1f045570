/*
 * Defines the persisted model of one GL template booking line: amounts, VAT and currency figures,
 * comments and Guid links to related records. Each stored value sits in a private field and is
 * written through SetProperty under its key from the nested Names class. Each Guid column has a
 * DbIgnore navigation property that resolves the related object from that Guid with Bind, caches
 * it, and writes the Guid back through Set when assigned. Child lists are loaded with BindList by
 * matching a foreign-key column against this row's Id. CloneObject, GetSubCodes and GetMappings
 * read the same columns for copying, code lookup and cascade mapping.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// Holds two kinds of state side by side: Guid columns that are persisted, and cached related
    /// objects or lists marked DbIgnore. A maintainer adding a relation needs a Guid field with a
    /// SetProperty setter, a Names entry, a cached field with Bind/Set accessors and, where codes
    /// are shown, a GetSubCodes entry.
    /// </summary>
    public class GLTemplateBooking : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        /// <summary>
        /// Cache for other GLTemplateBooking rows that point at this one; it stays null until the
        /// getter first passes it to BindList.
        /// </summary>
        private IList<GLTemplateBooking> _subGLTemplateBookings;

        [DbIgnore]
        public virtual IList<GLTemplateBooking> SubGLTemplateBookings
        {
            get
            {
                // Matches rows whose GLTemplateBooking_Id column equals this row's Id. The field
                // goes by ref, so BindList can fill the cache and later reads can reuse it.
                return this.BindList(ref _subGLTemplateBookings, Names.GLTemplateBooking_Id, this.Id, true);
            }
            set
            {
                // Stores the given list in the backing field as it is; the next read hands that
                // same field to BindList by ref.
                _subGLTemplateBookings = value;
            }
        }

        /// <summary>
        /// Declares the child relations that the mapping layer handles for this entity. Only
        /// ALTemplateBookings is listed here; SubGLTemplateBookings has no entry.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            var mapItems = new List<MapItem>();
            // Links ALTemplateBooking rows by their GLTemplateBooking_Id column with
            // Cascade.AllButDelete. The key is taken from ALTemplateBooking.Names, not from this
            // class's Names, because the column belongs to the child type.
            mapItems.Add(new MapItem("ALTemplateBookings", typeof(ALTemplateBooking), Obdalin.CYTELIO.OM.Accounting.ALTemplateBooking.Names.GLTemplateBooking_Id, Cascade.AllButDelete, true, true));
            return mapItems;
        }

        #region Properties


        private int _version;

        public virtual int Version
        {
            get { return _version; }
            // Every scalar setter below follows this shape: the field goes by ref together with
            // its Names key, so the base class gets both the storage and the column name. Writing
            // the field directly would bypass that call.
            set { SetProperty(ref _version, Names.Version, value); }
        }

        /// <summary>
        /// Created and Modified are nullable, so a row can exist without timestamps; the matching
        /// CreatedBy and ModifiedBy are plain Guids and default to Guid.Empty.
        /// </summary>
        private DateTime? _modified;

        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        private Guid _modifiedBy;

        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        private DateTime? _created;

        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        private Guid _createdBy;

        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        private Guid _folder_Id;

        public virtual Guid Folder_Id
        {
            // Once a Folder object is cached, its Id wins over the stored column. After Folder is
            // set or loaded, this getter therefore reports that folder's Id even if _folder_Id
            // holds an older value.
            get { return this._folder != null ? this._folder.Id : _folder_Id; }
            // The setter is internal, so code outside the assembly changes the folder only through
            // the Folder property.
            internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }

        private Guid _gLTemplate_Id;

        public virtual Guid GLTemplate_Id
        {
            get { return _gLTemplate_Id; }
            set { SetProperty(ref _gLTemplate_Id, Names.GLTemplate_Id, value); }
        }

        private Guid _vat_Id;

        public virtual Guid Vat_Id
        {
            get { return _vat_Id; }
            set { SetProperty(ref _vat_Id, Names.Vat_Id, value); }
        }

        private Guid _currency_Id;

        public virtual Guid Currency_Id
        {
            get { return _currency_Id; }
            set { SetProperty(ref _currency_Id, Names.Currency_Id, value); }
        }

        private Guid _gLAccount_Id;

        public virtual Guid GLAccount_Id
        {
            get { return _gLAccount_Id; }
            set { SetProperty(ref _gLAccount_Id, Names.GLAccount_Id, value); }
        }

        private Guid _supplier_Id;

        public virtual Guid Supplier_Id
        {
            get { return _supplier_Id; }
            set { SetProperty(ref _supplier_Id, Names.Supplier_Id, value); }
        }

        private Guid _customer_Id;

        public virtual Guid Customer_Id
        {
            get { return _customer_Id; }
            set { SetProperty(ref _customer_Id, Names.Customer_Id, value); }
        }

        /// <summary>
        /// Points at another GLTemplateBooking. ChildGLTemplateBooking resolves that row, while
        /// SubGLTemplateBookings finds the rows whose value here equals this Id.
        /// </summary>
        private Guid _gLTemplateBooking_Id;

        public virtual Guid GLTemplateBooking_Id
        {
            get { return _gLTemplateBooking_Id; }
            set { SetProperty(ref _gLTemplateBooking_Id, Names.GLTemplateBooking_Id, value); }
        }

        /// <summary>
        /// The three base amounts are non-nullable decimals defaulting to 0, and they are the
        /// fields MandatoryField lists; the currency counterparts below are nullable.
        /// </summary>
        private decimal _amount;

        public virtual decimal Amount
        {
            get { return _amount; }
            set { SetProperty(ref _amount, Names.Amount, value); }
        }

        private decimal _vatBaseAmount;

        public virtual decimal VatBaseAmount
        {
            get { return _vatBaseAmount; }
            set { SetProperty(ref _vatBaseAmount, Names.VatBaseAmount, value); }
        }

        private decimal _vatTaxAmount;

        public virtual decimal VatTaxAmount
        {
            get { return _vatTaxAmount; }
            set { SetProperty(ref _vatTaxAmount, Names.VatTaxAmount, value); }
        }

        /// <summary>
        /// Null here is distinct from 0, so code reading these should check HasValue rather than
        /// treat a missing currency amount as zero.
        /// </summary>
        private decimal? _currencyAmount;

        public virtual decimal? CurrencyAmount
        {
            get { return _currencyAmount; }
            set { SetProperty(ref _currencyAmount, Names.CurrencyAmount, value); }
        }

        private decimal? _currencyVatBaseAmount;

        public virtual decimal? CurrencyVatBaseAmount
        {
            get { return _currencyVatBaseAmount; }
            set { SetProperty(ref _currencyVatBaseAmount, Names.CurrencyVatBaseAmount, value); }
        }

        private decimal? _currencyVatTaxAmount;

        public virtual decimal? CurrencyVatTaxAmount
        {
            get { return _currencyVatTaxAmount; }
            set { SetProperty(ref _currencyVatTaxAmount, Names.CurrencyVatTaxAmount, value); }
        }

        private bool _isNegativeBooking;

        public virtual bool IsNegativeBooking
        {
            get { return _isNegativeBooking; }
            set { SetProperty(ref _isNegativeBooking, Names.IsNegativeBooking, value); }
        }

        private string _commentBooking;

        public virtual string CommentBooking
        {
            get { return _commentBooking; }
            set { SetProperty(ref _commentBooking, Names.CommentBooking, value); }
        }

        private string _commentBooking2;

        public virtual string CommentBooking2
        {
            get { return _commentBooking2; }
            set { SetProperty(ref _commentBooking2, Names.CommentBooking2, value); }
        }

        private string _commentExternal;

        public virtual string CommentExternal
        {
            get { return _commentExternal; }
            set { SetProperty(ref _commentExternal, Names.CommentExternal, value); }
        }

        /// <summary>
        /// Plain int with no range check; the position it records is whatever callers assign.
        /// </summary>
        private int _lineOrder;

        public virtual int LineOrder
        {
            get { return _lineOrder; }
            set { SetProperty(ref _lineOrder, Names.LineOrder, value); }
        }

        private bool _isVatInputByUser;

        public virtual bool IsVatInputByUser
        {
            get { return _isVatInputByUser; }
            set { SetProperty(ref _isVatInputByUser, Names.IsVatInputByUser, value); }
        }

        private bool _isVatAllocation;

        public virtual bool IsVatAllocation
        {
            get { return _isVatAllocation; }
            set { SetProperty(ref _isVatAllocation, Names.IsVatAllocation, value); }
        }

        private Guid _deductibilityRate_Id;

        public virtual Guid DeductibilityRate_Id
        {
            get { return _deductibilityRate_Id; }
            set { SetProperty(ref _deductibilityRate_Id, Names.DeductibilityRate_Id, value); }
        }

        private string _reference;

        public virtual string Reference
        {
            get { return _reference; }
            set { SetProperty(ref _reference, Names.Reference, value); }
        }

        /// <summary>
        /// A second GL account column, resolved by GLAccount2 with the same GLAccount type as
        /// GLAccount_Id.
        /// </summary>
        private Guid _gLAccount2_Id;

        public virtual Guid GLAccount2_Id
        {
            get { return _gLAccount2_Id; }
            set { SetProperty(ref _gLAccount2_Id, Names.GLAccount2_Id, value); }
        }
        #endregion
        #region Public Properties




        /// <summary>
        /// Excluded from serialization; it describes which fields are required rather than holding
        /// row data.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on every read, so callers may modify the result without
                // affecting later reads. Each entry pairs a Names key with decimal and an empty
                // third argument.
                return new List<MandatoryField>{
                    { new MandatoryField(Names.Amount, typeof(decimal), "") },
                    { new MandatoryField(Names.VatBaseAmount, typeof(decimal), "") },
                    { new MandatoryField(Names.VatTaxAmount, typeof(decimal), "") }
                };
            }
        }

        /// <summary>
        /// Cached Folder object; its presence changes what Folder_Id returns.
        /// </summary>
        private Folder _folder;


        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        [ObdaLinSerializeIgnore]
        public Folder Folder
        {
            get
            {
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (this._folder == null) this._folder = DataProviderUtilities.GetLocalFolder(this._folder_Id);
                // Reached through Bind only when GetLocalFolder gave null. At that point _folder
                // is null, so the field _folder_Id and the Folder_Id property hold the same value.
                return this._folder ?? Bind(ref this._folder, this._folder_Id);
            }
            internal set
            {
                // The lambda writes the Guid it receives through Folder_Id's internal setter, so
                // the column changes via SetProperty as well as the cached object.
                this.Set(ref _folder, value, p => Folder_Id = p);
            }
        }



        /// <summary>
        /// Cache for GLTemplate; the same cache-plus-Guid pattern repeats for each reference
        /// property below.
        /// </summary>
        private Template _gLTemplate;


        [DbIgnore]
        [MetaInfo(PropertyName = "GLTemplate", ColumnId = "GLTemplate_Id", PropertyType = "Template")]
        public Template GLTemplate
        {
            get
            {
                // Reads the Id through the public GLTemplate_Id property and passes the cache by
                // ref, so Bind can reuse or fill it.
                return this.Bind(ref _gLTemplate, this.GLTemplate_Id);
            }
            set
            {
                // Assigning the object also updates GLTemplate_Id through the callback; assigning
                // GLTemplate_Id alone leaves this cache untouched.
                this.Set(ref _gLTemplate, value, p => GLTemplate_Id = p);
            }
        }



        private VatAccount _vat;


        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Vat", ReferenceField = "Vat_Id")]
        [MetaInfo(PropertyName = "Vat", ColumnId = "Vat_Id", PropertyType = "VatAccount")]
        public VatAccount Vat
        {
            get
            {
                // The property type is VatAccount while the column is Vat_Id; the serializer
                // attribute displays it under the name Vat using that column.
                return this.Bind(ref _vat, this.Vat_Id);
            }
            set
            {
                this.Set(ref _vat, value, p => Vat_Id = p);
            }
        }



        private Currency _currency;


        [DbIgnore]
        [MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType = "Currency")]
        public Currency Currency
        {
            get
            {
                // Resolved from Currency_Id, which also governs the nullable Currency amounts.
                return this.Bind(ref _currency, this.Currency_Id);
            }
            set
            {
                this.Set(ref _currency, value, p => Currency_Id = p);
            }
        }



        private GLAccount _gLAccount;


        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccount", ColumnId = "GLAccount_Id", PropertyType = "GLAccount")]
        public GLAccount GLAccount
        {
            get
            {
                return this.Bind(ref _gLAccount, this.GLAccount_Id);
            }
            set
            {
                this.Set(ref _gLAccount, value, p => GLAccount_Id = p);
            }
        }



        private GLAccount _gLAccount2;


        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccount2", ColumnId = "GLAccount2_Id", PropertyType = "GLAccount")]
        public GLAccount GLAccount2
        {
            get
            {
                // Uses its own cache field, so GLAccount and GLAccount2 can hold different
                // accounts of the same type.
                return this.Bind(ref _gLAccount2, this.GLAccount2_Id);
            }
            set
            {
                this.Set(ref _gLAccount2, value, p => GLAccount2_Id = p);
            }
        }



        private Supplier _supplier;


        [DbIgnore]
        [MetaInfo(PropertyName = "Supplier", ColumnId = "Supplier_Id", PropertyType = "Supplier")]
        public Supplier Supplier
        {
            get
            {
                return this.Bind(ref _supplier, this.Supplier_Id);
            }
            set
            {
                this.Set(ref _supplier, value, p => Supplier_Id = p);
            }
        }



        private Customer _customer;


        [DbIgnore]
        [MetaInfo(PropertyName = "Customer", ColumnId = "Customer_Id", PropertyType = "Customer")]
        public Customer Customer
        {
            get
            {
                return this.Bind(ref _customer, this.Customer_Id);
            }
            set
            {
                this.Set(ref _customer, value, p => Customer_Id = p);
            }
        }



        /// <summary>
        /// Cached booking named by this row's GLTemplateBooking_Id.
        /// </summary>
        private GLTemplateBooking _childGLTemplateBooking;


        [DbIgnore]
        [MetaInfo(PropertyName = "ChildGLTemplateBooking", ColumnId = "GLTemplateBooking_Id", PropertyType = "GLTemplateBooking")]
        public GLTemplateBooking ChildGLTemplateBooking
        {
            get
            {
                // Resolves the booking whose Id is stored in this row, the reverse direction of
                // SubGLTemplateBookings.
                return this.Bind(ref _childGLTemplateBooking, this.GLTemplateBooking_Id);
            }
            set
            {
                this.Set(ref _childGLTemplateBooking, value, p => GLTemplateBooking_Id = p);
            }
        }



        private DeductibilityRate _deductibilityRate;


        [DbIgnore]
        [MetaInfo(PropertyName = "DeductibilityRate", ColumnId = "DeductibilityRate_Id", PropertyType = "DeductibilityRate")]
        public DeductibilityRate DeductibilityRate
        {
            get
            {
                return this.Bind(ref _deductibilityRate, this.DeductibilityRate_Id);
            }
            set
            {
                this.Set(ref _deductibilityRate, value, p => DeductibilityRate_Id = p);
            }
        }



        /// <summary>
        /// Cache for ALTemplateBooking rows whose GLTemplateBooking_Id equals this Id.
        /// </summary>
        private IList<ALTemplateBooking> _aLTemplateBookings;


        [DbIgnore]
        [MetaInfo(PropertyName = "ALTemplateBookings", IsList = true, PropertyType = "ALTemplateBooking", ReferenceColumn = "GLTemplateBooking_Id", ColumnId = "Id"
            )]
        public virtual IList<ALTemplateBooking> ALTemplateBookings
        {
            get
            {
                // Uses the same BindList key that GetMappings declares for this relation.
                return this.BindList(ref _aLTemplateBookings, Obdalin.CYTELIO.OM.Accounting.ALTemplateBooking.Names.GLTemplateBooking_Id, this.Id, true);
            }
            set
            {
                // Unlike SubGLTemplateBookings, assignment goes through SetList with the same true
                // flag used by BindList.
                this.SetList(ref _aLTemplateBookings, value, true);
            }
        }
        #endregion

        #region Clone
        /// <summary>
        /// Builds a new instance from the column values only. Cached navigation objects and both
        /// child lists are not copied, so the clone resolves them again from its own Guid values on
        /// first read.
        /// </summary>
        public GLTemplateBooking CloneObject()
        {
            // Id is copied too, so the clone carries the same identity as the source. Folder_Id is
            // read through its getter, so a cached folder's Id is copied rather than the raw
            // column.
            return new GLTemplateBooking
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                GLTemplate_Id = this.GLTemplate_Id,
                Vat_Id = this.Vat_Id,
                Currency_Id = this.Currency_Id,
                GLAccount_Id = this.GLAccount_Id,
                Supplier_Id = this.Supplier_Id,
                Customer_Id = this.Customer_Id,
                GLTemplateBooking_Id = this.GLTemplateBooking_Id,
                Amount = this.Amount,
                VatBaseAmount = this.VatBaseAmount,
                VatTaxAmount = this.VatTaxAmount,
                CurrencyAmount = this.CurrencyAmount,
                CurrencyVatBaseAmount = this.CurrencyVatBaseAmount,
                CurrencyVatTaxAmount = this.CurrencyVatTaxAmount,
                IsNegativeBooking = this.IsNegativeBooking,
                CommentBooking = this.CommentBooking,
                CommentBooking2 = this.CommentBooking2,
                CommentExternal = this.CommentExternal,
                LineOrder = this.LineOrder,
                IsVatInputByUser = this.IsVatInputByUser,
                IsVatAllocation = this.IsVatAllocation,
                DeductibilityRate_Id = this.DeductibilityRate_Id,
                Reference = this.Reference,
                GLAccount2_Id = this.GLAccount2_Id
            };
        }


        #endregion

        #region Subcodes
        /// <summary>
        /// Builds one SubPropertyInfo per reference column, naming the related type, the join from
        /// this row's Guid column to the related Id, and the field to return. GetSubCode then
        /// receives the list together with this row's Id.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var propertiesToInclude = new List<SubPropertyInfo>();
            propertiesToInclude.Add(new SubPropertyInfo
            {
                FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code,
                ObjectPropertyType = typeof(Folder),
                PropertyReferenceFrom = Names.Folder_Id,
                PropertyReferenceTo = Names.Id,
                PropertyName = Names.Folder
            });
            propertiesToInclude.Add(new SubPropertyInfo
            {
                FieldReturn = Template.Names.Code,
                ObjectPropertyType = typeof(Template),
                PropertyReferenceFrom = Names.GLTemplate_Id,
                PropertyReferenceTo = Names.Id,
                PropertyName = Names.GLTemplate
            });
            propertiesToInclude.Add(new SubPropertyInfo
            {
                FieldReturn = Obdalin.CYTELIO.OM.Accounting.Vat.Names.Code,
                ObjectPropertyType = typeof(VatAccount),
                PropertyReferenceFrom = Names.Vat_Id,
                PropertyReferenceTo = Names.Id,
                PropertyName = Names.Vat
            });
            propertiesToInclude.Add(new SubPropertyInfo
            {
                FieldReturn = Obdalin.CYTELIO.OM.Currency.Names.Code,
                ObjectPropertyType = typeof(Currency),
                PropertyReferenceFrom = Names.Currency_Id,
                PropertyReferenceTo = Names.Id,
                PropertyName = Names.Currency
            });
            propertiesToInclude.Add(new SubPropertyInfo
            {
                FieldReturn = BaseGLAccount.Names.Code,
                ObjectPropertyType = typeof(GLAccount),
                PropertyReferenceFrom = Names.GLAccount_Id,
                PropertyReferenceTo = Names.Id,
                PropertyName = Names.GLAccount
            });
            // The literal "GLAccount2" is used because Names has no GLAccount2 member;
            // GLAccount2_Id supplies the join column.
            propertiesToInclude.Add(new SubPropertyInfo
            {
                FieldReturn = BaseGLAccount.Names.Code,
                ObjectPropertyType = typeof(GLAccount),
                PropertyReferenceFrom = Names.GLAccount2_Id,
                PropertyReferenceTo = Names.Id,
                PropertyName = "GLAccount2"
            });
            propertiesToInclude.Add(new SubPropertyInfo
            {
                FieldReturn = BaseSupplier.Names.Code,
                ObjectPropertyType = typeof(Supplier),
                PropertyReferenceFrom = Names.Supplier_Id,
                PropertyReferenceTo = Names.Id,
                PropertyName = Names.Supplier
            });
            propertiesToInclude.Add(new SubPropertyInfo
            {
                FieldReturn = BaseCustomer.Names.Code,
                ObjectPropertyType = typeof(Customer),
                PropertyReferenceFrom = Names.Customer_Id,
                PropertyReferenceTo = Names.Id,
                PropertyName = Names.Customer
            });
            // For this reference the returned field is the Name column, not a Code column as in
            // the other entries.
            propertiesToInclude.Add(new SubPropertyInfo
            {
                FieldReturn = Obdalin.CYTELIO.OM.Accounting.DeductibilityRate.Names.Name,
                ObjectPropertyType = typeof(DeductibilityRate),
                PropertyReferenceFrom = Names.DeductibilityRate_Id,
                PropertyReferenceTo = Names.Id,
                PropertyName = Names.DeductibilityRate
            });

            // Passes this row's Id so the lookup starts from this booking.
            return GetSubCode<GLTemplateBooking>(Id, propertiesToInclude);
        }
        #endregion
    



        /// <summary>
        /// Static keys used by SetProperty, BindList, GetMappings and GetSubCodes. Each getter
        /// returns a string equal to its member name, so renaming a member here without its
        /// matching column changes the key the data layer receives.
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

            public static string GLTemplate_Id
            {
                get { return "GLTemplate_Id"; }
            }

            public static string Vat_Id
            {
                get { return "Vat_Id"; }
            }

            public static string Currency_Id
            {
                get { return "Currency_Id"; }
            }

            public static string GLAccount_Id
            {
                get { return "GLAccount_Id"; }
            }

            public static string Supplier_Id
            {
                get { return "Supplier_Id"; }
            }

            public static string Customer_Id
            {
                get { return "Customer_Id"; }
            }

            public static string GLTemplateBooking_Id
            {
                get { return "GLTemplateBooking_Id"; }
            }

            public static string Amount
            {
                get { return "Amount"; }
            }

            public static string VatBaseAmount
            {
                get { return "VatBaseAmount"; }
            }

            public static string VatTaxAmount
            {
                get { return "VatTaxAmount"; }
            }

            public static string CurrencyAmount
            {
                get { return "CurrencyAmount"; }
            }

            public static string CurrencyVatBaseAmount
            {
                get { return "CurrencyVatBaseAmount"; }
            }

            public static string CurrencyVatTaxAmount
            {
                get { return "CurrencyVatTaxAmount"; }
            }

            public static string IsNegativeBooking
            {
                get { return "IsNegativeBooking"; }
            }

            public static string CommentBooking
            {
                get { return "CommentBooking"; }
            }

            public static string CommentBooking2
            {
                get { return "CommentBooking2"; }
            }

            public static string CommentExternal
            {
                get { return "CommentExternal"; }
            }

            public static string LineOrder
            {
                get { return "LineOrder"; }
            }

            public static string IsVatInputByUser
            {
                get { return "IsVatInputByUser"; }
            }

            public static string IsVatAllocation
            {
                get { return "IsVatAllocation"; }
            }

            public static string DeductibilityRate_Id
            {
                get { return "DeductibilityRate_Id"; }
            }

            public static string Reference
            {
                get { return "Reference"; }
            }
            /// <summary>
            /// From here the keys name navigation properties rather than columns, such as Folder
            /// beside Folder_Id; GetSubCodes uses them as PropertyName values.
            /// </summary>
            public static string Folder
            {
                get { return "Folder"; }
            }
            public static string GLTemplate
            {
                get { return "GLTemplate"; }
            }
            public static string Vat
            {
                get { return "Vat"; }
            }
            public static string Currency
            {
                get { return "Currency"; }
            }
            public static string GLAccount
            {
                get { return "GLAccount"; }
            }
            public static string Supplier
            {
                get { return "Supplier"; }
            }
            public static string Customer
            {
                get { return "Customer"; }
            }
            public static string GLTemplateBooking
            {
                get { return "GLTemplateBooking"; }
            }
            public static string DeductibilityRate
            {
                get { return "DeductibilityRate"; }
            }
            public static string ALTemplateBookings
            {
                get { return "ALTemplateBookings"; }
            }

            /// <summary>
            /// Column key for the second GL account. The CloneObject and GetSubCodes entries for
            /// this column use it.
            /// </summary>
            public static string GLAccount2_Id
            {
                get { return "GLAccount2_Id"; }
            }
        }
    }
}
