/*
 * Holds one accounting journal: scalar fields such as Code, Name, Type and export periods, plus
 * Guid keys to a folder, book year, currency, general-ledger account, journal log and bank
 * account. Each scalar setter passes its backing field by reference to SetProperty, together with
 * the matching string from the nested Names class. Each reference property pairs a cached object
 * with its key, calling Bind on read and Set on write, and Set's callback writes the key property
 * back. Headers is read through BindList keyed on this journal's Id. CloneObject copies scalar and
 * key values into a new instance, and GetSubCodes asks GetSubCode for the Code of four referenced
 * objects.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    public class Journal : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId, IHasLock, ILocalized, ILocReporting, ILocalizable    {
        /// <summary>
        /// String names used by this class: setters pass them to SetProperty and Set, and
        /// GetSubCodes uses Folder_Id, Currency_Id, GLAccount_Id and JournalLog_Id as join sources,
        /// so changing a value here changes what those calls receive.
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

            public static string BookYear_Id
            {
                get { return "BookYear_Id"; }
            }

            public static string Currency_Id
            {
                get { return "Currency_Id"; }
            }

            public static string GLAccount_Id
            {
                get { return "GLAccount_Id"; }
            }

            public static string JournalLog_Id
            {
                get { return "JournalLog_Id"; }
            }

            public static string BankAccount_Id
            {
                get { return "BankAccount_Id"; }
            }

            public static string Code
            {
                get { return "Code"; }
            }

            public static string Name
            {
                get { return "Name"; }
            }

            public static string Type
            {
                get { return "Type"; }
            }

            public static string SubType
            {
                get { return "SubType"; }
            }

            public static string IsLocked
            {
                get { return "IsLocked"; }
            }

            public static string IsZalrinexReserved
            {
                get { return "IsZalrinexReserved"; }
            }

            public static string ExportFromPeriod
            {
                get { return "ExportFromPeriod"; }
            }

            public static string ExportToPeriod
            {
                get { return "ExportToPeriod"; }
            }

            public static string VatJournal
            {
                get { return "VatJournal"; }
            }

            public static string ExtractEncoding
            {
                get { return "ExtractEncoding"; }
            }

            public static string AllowedSigns
            {
                get { return "AllowedSigns"; }
            }

            public static string BusinessAccount
            {
                get { return "BusinessAccount"; }
            }

            public static string CodaNumberPosition
            {
                get { return "CodaNumberPosition"; }
            }

            public static string IsIntrastat
            {
                get { return "IsIntrastat"; }
            }

            public static string BatchBooking
            {
                get { return "BatchBooking"; }
            }

            public static string Folder
            {
                get { return "Folder"; }
            }

            public static string BookYear
            {
                get { return "BookYear"; }
            }

            public static string Currency
            {
                get { return "Currency"; }
            }

            public static string GLAccount
            {
                get { return "GLAccount"; }
            }

            public static string JournalLog
            {
                get { return "JournalLog"; }
            }

            public static string BankAccount
            {
                get { return "BankAccount"; }
            }

            public static string Headers
            {
                get { return "Headers"; }
            }

            /// <summary>
            /// nameof yields the identifier itself, so this returns "Localized" just as the literal
            /// getters above return their own names; NameLocalized below works the same way.
            /// </summary>
            public static string Localized
            {
                get { return nameof(Localized); }
            }

            public static string NameLocalized
            {
                get { return nameof(NameLocalized); }
            }
        }

        private int _version;

        private DateTime? _modified;

        private Guid _modifiedBy;

        private DateTime? _created;

        private Guid _createdBy;

        /// <summary>
        /// Stored folder key; the Folder_Id getter reads it only while no Folder object is cached
        /// in _folder.
        /// </summary>
        private Guid _folder_Id;

        private Guid _bookYear_Id;

        private Guid _currency_Id;

        private Guid _gLAccount_Id;

        private Guid _journalLog_Id;

        private Guid _bankAccount_Id;

        private string _code;

        private string _name;

        private JournalType _type;

        /// <summary>
        /// Nullable, so null means no sub-type has been set, unlike Type, which is a non-nullable
        /// JournalType and one of the mandatory fields.
        /// </summary>
        private byte? _subType;

        private bool _isLocked;

        private bool _isZalrinexReserved;

        /// <summary>
        /// The export period bounds are nullable shorts, so either end can be left unset on its
        /// own.
        /// </summary>
        private short? _exportFromPeriod;

        private short? _exportToPeriod;

        private bool _vatJournal;

        private bool _extractEncoding;

        private JournalAllowedSigns _allowedSigns;

        private string _businessAccount;

        private int _codaNumberPosition;

        private bool _isIntrastat;

        private short? _batchBooking;

        /// <summary>
        /// Cached referenced objects; each stays null until its property getter binds it or its
        /// setter assigns it, and CloneObject copies none of them.
        /// </summary>
        private Folder _folder;

        private BookYear _bookYear;

        private Currency _currency;

        private GLAccount _gLAccount;

        private Obdalin.CYTELIO.OM.Logistics.JournalLog _journalLog;

        private BankAccount _bankAccount;

		/// <summary>
		/// Cached transaction headers, filled by BindList in the Headers getter or replaced through
		/// SetList; CloneObject does not copy this list.
		/// </summary>
		private IList<GLTransHeader> _headers;

        
        /// <summary>
        /// Like every scalar property here, the setter hands the backing field by reference and its
        /// Names string to SetProperty rather than assigning the field directly.
        /// </summary>
        public virtual int Version
        {
            get
            {
                return _version;

            }
            set
            {
                SetProperty(ref _version, Names.Version, value);
            }
        }

        
    	
        public virtual DateTime? Modified
        {
            get
            {
                return _modified;

            }
            set
            {
                SetProperty(ref _modified, Names.Modified, value);
            }
        }

        
    	
        public virtual Guid ModifiedBy
        {
            get
            {
                return _modifiedBy;

            }
            set
            {
                SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }

        
    	
        public virtual DateTime? Created
        {
            get
            {
                return _created;

            }
            set
            {
                SetProperty(ref _created, Names.Created, value);
            }
        }

        
    	
        public virtual Guid CreatedBy
        {
            get
            {
                return _createdBy;

            }
            set
            {
                SetProperty(ref _createdBy, Names.CreatedBy, value);
            }
        }

        
    	
        /// <summary>
        /// Prefers the Id of a cached Folder over the stored key, so once the Folder getter has
        /// resolved a folder or one has been assigned, this returns that folder's Id; the internal
        /// setter is reached through the Folder setter's callback and CloneObject.
        /// </summary>
        public virtual Guid Folder_Id
        {
            get
            {
                if (_folder != null)
                    return _folder.Id;
                return _folder_Id;

            }
            internal set
            {
                SetProperty(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        
    	
        /// <summary>
        /// Unlike Folder_Id, this key and the ones below return only the stored field, even when
        /// the matching object is cached; BookYear_Id is listed in MandatoryField.
        /// </summary>
        public virtual Guid BookYear_Id
        {
            get
            {
                return _bookYear_Id;

            }
            set
            {
                SetProperty(ref _bookYear_Id, Names.BookYear_Id, value);
            }
        }

        
    	
        public virtual Guid Currency_Id
        {
            get
            {
                return _currency_Id;

            }
            set
            {
                SetProperty(ref _currency_Id, Names.Currency_Id, value);
            }
        }

        
    	
        public virtual Guid GLAccount_Id
        {
            get
            {
                return _gLAccount_Id;

            }
            set
            {
                SetProperty(ref _gLAccount_Id, Names.GLAccount_Id, value);
            }
        }

        
    	
        public virtual Guid JournalLog_Id
        {
            get
            {
                return _journalLog_Id;

            }
            set
            {
                SetProperty(ref _journalLog_Id, Names.JournalLog_Id, value);
            }
        }

        
    	
        public virtual Guid BankAccount_Id
        {
            get
            {
                return _bankAccount_Id;

            }
            set
            {
                SetProperty(ref _bankAccount_Id, Names.BankAccount_Id, value);
            }
        }

        
    	
        /// <summary>
        /// Code is listed in MandatoryField, so it is one of the three required values.
        /// </summary>
        public virtual string Code
        {
            get
            {
                return _code;

            }
            set
            {
                SetProperty(ref _code, Names.Code, value);
            }
        }

        
    	
        /// <summary>
        /// Name is the only localized property: LocalizedProperties lists it and NameLocalized
        /// reads its localized value from it.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return _name;

            }
            set
            {
                SetProperty(ref _name, Names.Name, value);
            }
        }

        
    	
        /// <summary>
        /// Type is a non-nullable enum and is listed in MandatoryField, so a new journal starts
        /// with the enum's default value rather than null.
        /// </summary>
        public virtual JournalType Type
        {
            get
            {
                return _type;

            }
            set
            {
                SetProperty(ref _type, Names.Type, value);
            }
        }

        
    	
        public virtual byte? SubType
        {
            get
            {
                return _subType;

            }
            set
            {
                SetProperty(ref _subType, Names.SubType, value);
            }
        }

        
    	
        public virtual bool IsLocked
        {
            get
            {
                return _isLocked;

            }
            set
            {
                SetProperty(ref _isLocked, Names.IsLocked, value);
            }
        }

        
    	
        public virtual bool IsZalrinexReserved
        {
            get
            {
                return _isZalrinexReserved;

            }
            set
            {
                SetProperty(ref _isZalrinexReserved, Names.IsZalrinexReserved, value);
            }
        }

        
    	
        public virtual short? ExportFromPeriod
        {
            get
            {
                return _exportFromPeriod;

            }
            set
            {
                SetProperty(ref _exportFromPeriod, Names.ExportFromPeriod, value);
            }
        }

        
    	
        public virtual short? ExportToPeriod
        {
            get
            {
                return _exportToPeriod;

            }
            set
            {
                SetProperty(ref _exportToPeriod, Names.ExportToPeriod, value);
            }
        }

        
    	
        public virtual bool VatJournal
        {
            get
            {
                return _vatJournal;

            }
            set
            {
                SetProperty(ref _vatJournal, Names.VatJournal, value);
            }
        }

        
    	
        public virtual bool ExtractEncoding
        {
            get
            {
                return _extractEncoding;

            }
            set
            {
                SetProperty(ref _extractEncoding, Names.ExtractEncoding, value);
            }
        }

        
    	
        public virtual JournalAllowedSigns AllowedSigns
        {
            get
            {
                return _allowedSigns;

            }
            set
            {
                SetProperty(ref _allowedSigns, Names.AllowedSigns, value);
            }
        }

        
    	
        public virtual string BusinessAccount
        {
            get
            {
                return _businessAccount;

            }
            set
            {
                SetProperty(ref _businessAccount, Names.BusinessAccount, value);
            }
        }

        
    	
        /// <summary>
        /// Plain int, so it reads 0 until set, unlike the nullable period and batch values.
        /// </summary>
        public virtual int CodaNumberPosition
        {
            get
            {
                return _codaNumberPosition;

            }
            set
            {
                SetProperty(ref _codaNumberPosition, Names.CodaNumberPosition, value);
            }
        }

        
        public virtual bool IsIntrastat
        {
            get
            {
                return _isIntrastat;

            }
            set
            {
                SetProperty(ref _isIntrastat, Names.IsIntrastat, value);
            }
        }

        
        /// <summary>
        /// Nullable short, so null means no batch value has been set.
        /// </summary>
        public virtual short? BatchBooking
        {
            get
            {
                return _batchBooking;

            }
            set
            {
                SetProperty(ref _batchBooking, Names.BatchBooking, value);
            }
        }

        /// <summary>
        /// Builds a fresh one-element array on each read; its entry names this class's Name
        /// property, while LocalizedColumns names the Name column of LocData.
        /// </summary>
        public virtual string[] LocalizedProperties
        {
            get
            {
                return new string[]{ Names.Name };
            }
        }
        
        public virtual string[] LocalizedColumns
        {
            get
            {
                return new string[]{ LocData.Names.Name };
            }
        }

        /// <summary>
        /// Returns a new list on each read with three entries: BookYear_Id typed Guid with BookYear
        /// as its third argument, and Code and Type with an empty third argument; the first
        /// arguments are literals that repeat the Names strings, so they must stay in step with
        /// Names.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField {
            get
            {
                return new List<MandatoryField>{
                    new MandatoryField("BookYear_Id", typeof(Guid), "BookYear"),new MandatoryField("Code", typeof(string), ""),new MandatoryField("Type", typeof(JournalType), "")
                };
            }
            
        }

        /// <summary>
        /// Passes the Name key and the current Name value to GetLocalizedValue; there is no setter,
        /// and unlike Name it carries DbIgnore.
        /// </summary>
        [DbIgnore]
        public string NameLocalized
        {
            get
            {
                return this.GetLocalizedValue(Names.Name,this.Name);
            }
        }

        /// <summary>
        /// Not serialized and not stored: the local folder when Folder_Id is empty or names it,
        /// else bound from Folder_Id.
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
                // When _folder is already set, the ?? returns it without calling Bind; the cached
                // object then also becomes the source of Folder_Id.
                return _folder ?? Bind(ref _folder, _folder_Id);
            }
            internal set
            {
                // Unlike the other reference setters this one is internal; the callback stores the
                // value p it receives through the internal Folder_Id setter.
                Set(ref _folder, value, (p) => { Folder_Id = p; },false,Names.Folder);
            }
        }

        /// <summary>
        /// Only BookYear carries ObdaLinSerializeCustomDisplay, which names BookYear_Id as its
        /// reference field.
        /// </summary>
        [DbIgnore]
		[ObdaLinSerializeCustomDisplay(Name = "BookYear", ReferenceField = "BookYear_Id")]
        [MetaInfo(PropertyName = "BookYear", ColumnId = "BookYear_Id", PropertyType = "BookYear")]
        public BookYear BookYear
        {
            get
            {
                // Binds _bookYear from BookYear_Id with false and the Names string; Currency,
                // GLAccount, JournalLog and BankAccount follow the same pattern with their own
                // keys.
                return Bind(ref _bookYear, BookYear_Id,false,Names.BookYear);
            }
            set
            {
                // Set gets a callback that writes BookYear_Id through its public setter, so
                // assigning an object keeps the stored key in step.
                Set(ref _bookYear, value, (p) => { BookYear_Id = p; },false,Names.BookYear);
            } 
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType = "Currency")]
        public Currency Currency
        {
            get
            {
                return Bind(ref _currency, Currency_Id,false,Names.Currency);
            }
            set
            {
                Set(ref _currency, value, (p) => { Currency_Id = p; },false,Names.Currency);
            } 
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccount", ColumnId = "GLAccount_Id", PropertyType = "GLAccount")]
        public GLAccount GLAccount
        {
            get
            {
                return Bind(ref _gLAccount, GLAccount_Id,false,Names.GLAccount);
            }
            set
            {
                Set(ref _gLAccount, value, (p) => { GLAccount_Id = p; },false,Names.GLAccount);
            } 
        }

        /// <summary>
        /// The property type is the JournalLog class from the Logistics namespace, written out in
        /// full here, in the field and in GetSubCodes.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "JournalLog", ColumnId = "JournalLog_Id", PropertyType = "JournalLog")]
        public Obdalin.CYTELIO.OM.Logistics.JournalLog JournalLog
        {
            get
            {
                return Bind(ref _journalLog, JournalLog_Id,false,Names.JournalLog);
            }
            set
            {
                Set(ref _journalLog, value, (p) => { JournalLog_Id = p; },false,Names.JournalLog);
            } 
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "BankAccount", ColumnId = "BankAccount_Id", PropertyType = "BankAccount")]
        public BankAccount BankAccount
        {
            get
            {
                return Bind(ref _bankAccount, BankAccount_Id,false,Names.BankAccount);
            }
            set
            {
                Set(ref _bankAccount, value, (p) => { BankAccount_Id = p; },false,Names.BankAccount);
            } 
        }

        /// <summary>
        /// MetaInfo describes a list of GLTransHeader whose Journal_Id column refers to this
        /// journal's Id, matching the arguments of the BindList call below.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Headers", IsList = true, PropertyType = "GLTransHeader", ReferenceColumn = "Journal_Id", ColumnId = "Id" )]
		public virtual IList<GLTransHeader> Headers
		{
			get 
			{
				// Binds the list by GLTransHeader's Journal_Id name against this object's Id, with
				// false and null as the remaining arguments.
				return BindList(ref _headers, GLTransHeader.Names.Journal_Id, Id, false,null,Names.Headers);               
			}
			set 
			{
				SetList(ref _headers, value, false,Names.Headers);
			}
		}

		/// <summary>
		/// Copies Id, the audit fields, every key and every scalar into a new Journal; cached
		/// objects and Headers stay unset on the copy, so its getters call Bind again. Because
		/// Folder_Id is read through its getter, the copy receives the cached folder's Id when one
		/// exists.
		/// </summary>
		public Journal CloneObject()
		{
			return new Journal()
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
					BookYear_Id = this.BookYear_Id
					,
					Currency_Id = this.Currency_Id
					,
					GLAccount_Id = this.GLAccount_Id
					,
					JournalLog_Id = this.JournalLog_Id
					,
					BankAccount_Id = this.BankAccount_Id
					,
					Code = this.Code
					,
					Name = this.Name
					,
					Type = this.Type
					,
					SubType = this.SubType
					,
					IsLocked = this.IsLocked
					,
					IsZalrinexReserved = this.IsZalrinexReserved
					,
					ExportFromPeriod = this.ExportFromPeriod
					,
					ExportToPeriod = this.ExportToPeriod
					,
					VatJournal = this.VatJournal
					,
					ExtractEncoding = this.ExtractEncoding
					,
					AllowedSigns = this.AllowedSigns
					,
					BusinessAccount = this.BusinessAccount
					,
					CodaNumberPosition = this.CodaNumberPosition
					,
					IsIntrastat = this.IsIntrastat
					,
					BatchBooking = this.BatchBooking
			};
		}

		/// <summary>
		/// Describes four references, Folder, Currency, GLAccount and JournalLog. Each entry reads
		/// the target type's Code field, joined from this journal's key column to the target's Id.
		/// The list and this object's Id then go to GetSubCode&lt;Journal&gt;, whose dictionary is
		/// returned.
		/// </summary>
		public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
		{
			var inf = new List<SubPropertyInfo>();
			inf.Add(new SubPropertyInfo{FieldReturn=Obdalin.CYTELIO.OM.Folder.Names.Code
										 , ObjectPropertyType=typeof(Folder)
										 , PropertyReferenceFrom = Journal.Names.Folder_Id
										 , PropertyReferenceTo = "Id"
										 , PropertyName = "Folder"});
			inf.Add(new SubPropertyInfo{FieldReturn=Obdalin.CYTELIO.OM.Currency.Names.Code 
										, ObjectPropertyType=typeof(Currency)
										 , PropertyReferenceFrom = Journal.Names.Currency_Id
										 , PropertyReferenceTo = "Id"
										 , PropertyName = "Currency"});
			// The GLAccount entry takes its Code name from BaseGLAccount.Names, while its object
			// type is GLAccount.
			inf.Add(new SubPropertyInfo{FieldReturn=Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Code 
										, ObjectPropertyType=typeof(GLAccount)
										 , PropertyReferenceFrom = Journal.Names.GLAccount_Id
										 , PropertyReferenceTo = "Id"
										 , PropertyName = "GLAccount"});
			inf.Add(new SubPropertyInfo{FieldReturn=Obdalin.CYTELIO.OM.Logistics.JournalLog.Names.Code 
										, ObjectPropertyType=typeof(Logistics.JournalLog)
										 , PropertyReferenceFrom = Journal.Names.JournalLog_Id
										 , PropertyReferenceTo = "Id"
										 , PropertyName = "JournalLog"});
			return GetSubCode<Journal>(Id,inf);
		}
	}
}
