/*
 * Defines the abstract base for accounting periods: a named span with Begin and End dates, an
 * optional Number and IType, separate closing flags for each journal kind and for cost accounting,
 * archive and VAT flags, and an optional related month and year. Each scalar setter passes its
 * field and its Names key to SetProperty. Folder_Id reports a loaded Folder's Id, and BookYear_Id
 * is the id through which ChildPeriod binds another Period. GLAccounts is a many-to-many list
 * reached through GLAccount_BookYear rows, and GetMappings declares that same link with
 * Cascade.CreateUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Obdalin.CYTELIO.OM;


namespace Obdalin.CYTELIO.OM.Accounting
{
    public abstract class Period : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId, Obdalin.CYTELIO.OM.ILocalized, IComponent, ILocReporting, ILocalizable
    {
    	/// <summary>
    	/// Cache for GLAccounts; BindList fills it and SetList replaces it, both receiving it by
    	/// reference.
    	/// </summary>
    	private IList<GLAccount> _glAccounts;
    	private int _version;
    	private Nullable<System.DateTime> _modified;
    	private System.Guid _modifiedBy;
    	private Nullable<System.DateTime> _created;
    	private System.Guid _createdBy;
    	private System.Guid _folder_Id;
    	/// <summary>
    	/// Holds the Id of another Period, which ChildPeriod binds; it plays no part in the
    	/// GLAccounts link.
    	/// </summary>
    	private System.Guid _bookYear_Id;
    	private string _iType;
    	private Nullable<int> _number;
    	private string _name;
    	private System.DateTime _begin;
    	private System.DateTime _end;
    	private bool _isClosed;
    	private bool _isSalesClosed;
    	private bool _isPurchaseClosed;
    	private bool _isCashbookClosed;
    	private bool _isMiscellaneousOperationClosed;
    	private bool _isCashbookCostAccountingClosed;
    	private bool _isMiscellaneousOperationCostAccountingClosed;
    	private bool _isPurchaseCostAccountingClosed;
    	private bool _isSalesCostAccountingClosed;
    	private bool _isCostAccountingClosed;
    	private bool _archived;
    	private Nullable<int> _relatedMonth;
    	private Nullable<int> _relatedYear;
    	private bool _isVatDone;
    	private Folder _folder;

        /// <summary>
        /// Collection containing the GLAccounts of this object
        /// </summary>
        [DbIgnore]
        public virtual IList<GLAccount> GLAccounts
        {
            get
            {
                // Reads GLAccount_BookYear link rows whose BookYear_Id column equals this Period's
                // own Id, and yields the GLAccount each row names through GLAccount_Id. The value
                // of this record's BookYear_Id field is not used here.
                return BindList<GLAccount>(ref _glAccounts, typeof(GLAccount_BookYear),
                                           GLAccount_BookYear.Names.GLAccount_Id,
                                           GLAccount_BookYear.Names.BookYear_Id, Id, true);
            }
            // Internal, so only this assembly can replace the list; it passes the same trailing
            // flag as the getter.
            internal set { SetList(ref _glAccounts, value, true); }
        }
        internal override IList<MapItem> GetMappings()
        {
            // Mirrors the GLAccounts getter: the same link type and the same two link columns,
            // with GLAccount matched on its Id. A change to one of the two needs the same change
            // in the other.
            return new List<MapItem>()
                       {
                           new MapItem("GLAccounts", typeof(GLAccount), BaseGLAccount.Names.Id, typeof(GLAccount_BookYear), GLAccount_BookYear.Names.BookYear_Id, GLAccount_BookYear.Names.GLAccount_Id, Cascade.CreateUpdate, true, true)
                       };
        }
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

    	public virtual Nullable<System.DateTime> Modified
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

    	public virtual System.Guid ModifiedBy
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

    	public virtual Nullable<System.DateTime> Created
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

    	public virtual System.Guid CreatedBy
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

    	public virtual System.Guid Folder_Id
    	{
			get
			{
				// A loaded Folder's Id takes precedence over _folder_Id; for example, after Folder
				// is assigned folder X, this returns X.Id.
				if (_folder != null)
					return _folder.Id;

				return _folder_Id;
			}
			// Internal, so code outside this assembly changes the owner through the Folder setter
			// instead.
			internal set
			{				
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}

        public virtual System.Guid BookYear_Id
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

        public virtual string IType
    	{
			get
			{
				return _iType;
			}
			set
			{				
				SetProperty(ref _iType, Names.IType, value);
			}
		}

        public virtual Nullable<int> Number
    	{
			get
			{
				return _number;
			}
			set
			{				
				SetProperty(ref _number, Names.Number, value);
			}
		}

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

        public virtual System.DateTime Begin
    	{
			get
			{
				return _begin;
			}
			// Accepts any value, including one later than End; nothing in this class keeps Begin
			// at or before End.
			set
			{				
				SetProperty(ref _begin, Names.Begin, value);
			}
		}

        public virtual System.DateTime End
    	{
			get
			{
				return _end;
			}
			set
			{				
				SetProperty(ref _end, Names.End, value);
			}
		}

        /// <summary>
        /// Each closing flag below is stored on its own. Setting IsClosed does not change the
        /// per-journal or cost-accounting flags in this class, and no flag is derived from the
        /// others.
        /// </summary>
        public virtual bool IsClosed
    	{
			get
			{
				return _isClosed;
			}
			set
			{				
				SetProperty(ref _isClosed, Names.IsClosed, value);
			}
		}

        public virtual bool IsSalesClosed
    	{
			get
			{
				return _isSalesClosed;
			}
			set
			{				
				SetProperty(ref _isSalesClosed, Names.IsSalesClosed, value);
			}
		}

        public virtual bool IsPurchaseClosed
    	{
			get
			{
				return _isPurchaseClosed;
			}
			set
			{				
				SetProperty(ref _isPurchaseClosed, Names.IsPurchaseClosed, value);
			}
		}

        public virtual bool IsCashbookClosed
    	{
			get
			{
				return _isCashbookClosed;
			}
			set
			{				
				SetProperty(ref _isCashbookClosed, Names.IsCashbookClosed, value);
			}
		}

        public virtual bool IsMiscellaneousOperationClosed
    	{
			get
			{
				return _isMiscellaneousOperationClosed;
			}
			set
			{				
				SetProperty(ref _isMiscellaneousOperationClosed, Names.IsMiscellaneousOperationClosed, value);
			}
		}

        public virtual bool IsCashbookCostAccountingClosed
    	{
			get
			{
				return _isCashbookCostAccountingClosed;
			}
			set
			{				
				SetProperty(ref _isCashbookCostAccountingClosed, Names.IsCashbookCostAccountingClosed, value);
			}
		}

        public virtual bool IsMiscellaneousOperationCostAccountingClosed
    	{
			get
			{
				return _isMiscellaneousOperationCostAccountingClosed;
			}
			set
			{				
				SetProperty(ref _isMiscellaneousOperationCostAccountingClosed, Names.IsMiscellaneousOperationCostAccountingClosed, value);
			}
		}

        public virtual bool IsPurchaseCostAccountingClosed
    	{
			get
			{
				return _isPurchaseCostAccountingClosed;
			}
			set
			{				
				SetProperty(ref _isPurchaseCostAccountingClosed, Names.IsPurchaseCostAccountingClosed, value);
			}
		}

        public virtual bool IsSalesCostAccountingClosed
    	{
			get
			{
				return _isSalesCostAccountingClosed;
			}
			set
			{				
				SetProperty(ref _isSalesCostAccountingClosed, Names.IsSalesCostAccountingClosed, value);
			}
		}

        /// <summary>
        /// Also stored separately from the four per-journal cost-accounting flags above; setting it
        /// changes none of them.
        /// </summary>
        public virtual bool IsCostAccountingClosed
    	{
			get
			{
				return _isCostAccountingClosed;
			}
			set
			{				
				SetProperty(ref _isCostAccountingClosed, Names.IsCostAccountingClosed, value);
			}
		}

        /// <summary>
        /// Tells if exercise is archived or not
        /// </summary>
    	public virtual bool Archived
    	{
			get
			{
				return _archived;
			}
			set
			{				
				SetProperty(ref _archived, Names.Archived, value);
			}
		}

        /// <summary>
        /// RelatedMonth and RelatedYear are nullable and unchecked, so any int is accepted, such as
        /// 0 or 13 for a month, and null stays distinct from zero.
        /// </summary>
        public virtual Nullable<int> RelatedMonth
    	{
			get
			{
				return _relatedMonth;
			}
			set
			{				
				SetProperty(ref _relatedMonth, Names.RelatedMonth, value);
			}
		}

        public virtual Nullable<int> RelatedYear
    	{
			get
			{
				return _relatedYear;
			}
			set
			{				
				SetProperty(ref _relatedYear, Names.RelatedYear, value);
			}
		}

        public virtual bool IsVatDone
    	{
			get
			{
				return _isVatDone;
			}
			set
			{				
				SetProperty(ref _isVatDone, Names.IsVatDone, value);
			}
		}



        /// <summary>
        /// Each key returns its own property's name as a string; the setters and lookups pass these
        /// keys rather than literals.
        /// </summary>
        public class Names
        {

            public static string Id  { get { return "Id"; } }
            public static string Version  { get { return "Version"; } }
            public static string Modified  { get { return "Modified"; } }
            public static string ModifiedBy  { get { return "ModifiedBy"; } }
            public static string Created  { get { return "Created"; } }
            public static string CreatedBy  { get { return "CreatedBy"; } }
            public static string Folder_Id  { get { return "Folder_Id"; } }
            public static string BookYear_Id  { get { return "BookYear_Id"; } }
            public static string IType  { get { return "IType"; } }
            public static string Number  { get { return "Number"; } }
            public static string Name  { get { return "Name"; } }
            public static string Begin  { get { return "Begin"; } }
            public static string End  { get { return "End"; } }
            public static string IsClosed  { get { return "IsClosed"; } }
            public static string IsSalesClosed  { get { return "IsSalesClosed"; } }
            public static string IsPurchaseClosed  { get { return "IsPurchaseClosed"; } }
            public static string IsCashbookClosed  { get { return "IsCashbookClosed"; } }
            public static string IsMiscellaneousOperationClosed  { get { return "IsMiscellaneousOperationClosed"; } }
            public static string IsCashbookCostAccountingClosed  { get { return "IsCashbookCostAccountingClosed"; } }
            public static string IsMiscellaneousOperationCostAccountingClosed  { get { return "IsMiscellaneousOperationCostAccountingClosed"; } }
            public static string IsPurchaseCostAccountingClosed  { get { return "IsPurchaseCostAccountingClosed"; } }
            public static string IsSalesCostAccountingClosed  { get { return "IsSalesCostAccountingClosed"; } }
            public static string IsCostAccountingClosed  { get { return "IsCostAccountingClosed"; } }
            public static string Archived  { get { return "Archived"; } }
            public static string RelatedMonth  { get { return "RelatedMonth"; } }
            public static string RelatedYear  { get { return "RelatedYear"; } }
            public static string IsVatDone  { get { return "IsVatDone"; } }
            public static string Folder  { get { return "Folder"; } }
            public static string BookYear  { get { return "BookYear"; } }
            public static string Localized  { get { return "Localized"; } }
            public static string NameLocalized  { get { return "NameLocalized"; } }
        }

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on each read. Begin and End are the required fields, both
                // DateTime, each with an empty third argument. An unset DateTime holds its default
                // value rather than null.
                return new List<MandatoryField>
                {
                    new MandatoryField("Begin", typeof(System.DateTime), ""),
                    new MandatoryField("End", typeof(System.DateTime), ""),
                };
            }
        }


        #region ILocalized

        public virtual string[] LocalizedProperties
		{
		    get
		    {
		        // Name is the only localized property; it pairs with the single LocData Name
		        // column in LocalizedColumns.
		        return new string[]
		                   {
                               Names.Name
                               
		                   };
		    }
		}

		/// <summary>
		/// LocData columns name for getting the localized properties
		/// </summary>
		public virtual string[] LocalizedColumns
		{
		    get { return new[]
		                     {
		                         LocData.Names.Name
		                         
		                     }; }
		}

		#endregion ILocalized



		[DbIgnore]
		public string NameLocalized
		{
			// Passes the Name key together with the stored Name, so the lookup has the plain value
			// alongside the key.
			get { return GetLocalizedValue( Names.Name, Name); }
		}
		/// <summary>
		///  owner
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
		    // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
		    get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
		        // _folder is still null here only when GetLocalFolder returned null, so Bind is
		        // then tried with the same stored id. Once _folder holds a folder, later reads
		        // skip both calls.
		        return _folder ?? Bind(ref _folder, _folder_Id);
		    }
		    // The callback writes the assigned folder's id through the internal Folder_Id setter,
		    // so the id and the object change together.
		    internal set { Set(ref _folder, value, p => Folder_Id = p); }
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "ChildPeriod",
		ColumnId = "BookYear_Id", PropertyType = "Period")]
		public Period ChildPeriod
		{
			// Binds the Period whose Id equals BookYear_Id, as the MetaInfo ColumnId states.
			// Because Period is abstract, any object returned is an instance of a derived type.
			get { return Bind(ref _childPeriod, BookYear_Id); }
			// Assigning a period writes its id back into BookYear_Id through the callback, so
			// BookYear_Id and ChildPeriod stay in step.
			set { Set(ref _childPeriod, value, p => BookYear_Id = p); }
		}
	    private Period _childPeriod;
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> listSubProperties = new List<SubPropertyInfo>();
            SubPropertyInfo spi = new SubPropertyInfo();
            // Folder.Names here resolves to the Folder type's nested class, not to the property,
            // so no folder is loaded while the entry is built.
            spi.FieldReturn = Folder.Names.Code;
            spi.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Folder);
            spi.PropertyReferenceFrom = Period.Names.Folder_Id;
            // The entry follows Folder_Id to the Folder whose Id matches it and returns that
            // folder's Code under the key Folder.
            spi.PropertyReferenceTo = "Id";
            spi.PropertyName = "Folder";
            listSubProperties.Add(spi);
            // The map holds this single Folder entry and is resolved for this Period's Id.
            return GetSubCode<Period>(Id, listSubProperties);
        }
    }
}
