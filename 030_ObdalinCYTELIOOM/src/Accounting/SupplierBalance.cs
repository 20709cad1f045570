/*
 * Holds one supplier's debit, credit and total for a book period within a book year; the amounts
 * and the year and period keys come from Balance. Each property declared here stores into a
 * private field through SetProperty, passing the matching key from the nested Names class. The
 * Supplier and Folder navigation properties are tied to the Parent_Id and Folder_Id keys. Reading
 * one hands its cached field and key to Bind, and writing one hands Set a callback that writes the
 * new key back. CloneObject builds a fresh instance from the keys, audit values and amounts.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// Supplier Balance Document
    /// </summary>
    public class SupplierBalance
    : Balance ,
    IHasId , IVersionOM , IAuditLog , IHasFolderId
    {

    #region Metadata

        /// <summary>
        /// Static name keys, each returning the text of the property it names. The setters below
        /// pass these to SetProperty, so a renamed property needs its entry here changed to match.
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
        public static string Parent_Id { get { return "Parent_Id"; } }
                public static string BookYear_Id { get { return "BookYear_Id";     } }
        public static string BookPeriod_Id { get { return "BookPeriod_Id"; } }
            
            /// <summary>
            /// Keys for amounts that are declared on Balance rather than in this class.
            /// </summary>
            public static string Debit { get { return "Debit"; } }
            public static string Credit { get { return "Credit"; } }
            public static string Total { get { return "Total"; } }
            
            /// <summary>
            /// Keys for the navigation objects; Supplier and Folder match the navigation properties
            /// below.
            /// </summary>
            public static string Supplier { get { return "Supplier"; } }
            public static string Folder { get { return "Folder"; } }
            public static string BookPeriod { get { return "BookPeriod"; } }
        }

        /// <summary>
        /// Builds a new list on every read, so edits to a returned list are not kept. It names
        /// Parent_Id, BookYear_Id and BookPeriod_Id as required Guid fields, each paired with a
        /// label.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>
                {
                    new MandatoryField( "Parent_Id" , typeof( Guid ) , "Parent" ) ,
                    new MandatoryField( "BookYear_Id" , typeof( Guid ) , "BookYear" ) ,
                    new MandatoryField( "BookPeriod_Id" , typeof( Guid ) , "BookPeriod" )
                };
            }
        }

    #endregion

    #region Constructors
        /// <summary>
        /// Leaves the fields declared here at their defaults: Guid.Empty keys, null dates and
        /// Version 0. CloneObject starts from this constructor.
        /// </summary>
        public SupplierBalance()
        {

        }
        /// <summary>
        /// Chains to the default constructor first, then assigns the four keys through their
        /// property setters. No key is checked, so Guid.Empty is accepted for any of them.
        /// </summary>
        public SupplierBalance( Guid parentId,  Guid periodId, Guid bookYearId, Guid folderId ) : this()
        {
        this.Parent_Id = parentId;
            this.BookPeriod_Id = periodId;
            this.BookYear_Id = bookYearId;
        this.Folder_Id = folderId;
        }
    #endregion

    #region Private members fields
        /// <summary>
        /// Backing fields for the properties below. _supplier and _folder hold the navigation
        /// objects that are passed by reference to Bind and Set.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _parent_Id;
        private Supplier _supplier;
        private Folder _folder;
    #endregion

    #region Public properties

        /// <summary>
        /// Contains the version of the balance
        /// </summary>
        public virtual int Version
        {
            get{ return _version; }
            // Like every property declared in this class, the setter goes through SetProperty with
            // its Names key instead of assigning the field directly.
            set { SetProperty(ref _version, Names.Version , value); }
        }

        /// <summary>
        /// When the balance was modified
        /// </summary>
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        /// <summary>
        /// Contains the Id of the user that did the modifications
        /// </summary>
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        /// <summary>
        /// When the balance was created
        /// </summary>
        public virtual DateTime? Created
        {
            get { return _created;  }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        /// <summary>
        /// Contains the Id of the user that did the creation
        /// </summary>
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy , value); }
        }

        /// <summary>
        /// Contains the folder Id
        /// </summary>
        public virtual Guid Folder_Id
        {
            get { return _folder_Id; }
            // The setter is internal, so code outside this assembly changes the folder through the
            // constructor or the Folder property.
            internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }

        /// <summary>
        /// Parent_Id is the supplier key: the Supplier property reads and writes through it, and
        /// MandatoryField lists it as required.
        /// </summary>
        public virtual Guid Parent_Id
        {
            get { return _parent_Id; }
            set { SetProperty(ref _parent_Id, Names.Parent_Id , value ); }
        }
    #endregion

#region Navigation Properties

    /// <summary>
    /// MetaInfo maps this property to the Parent_Id column with the Supplier type.
    /// </summary>
    [DbIgnore]
    [MetaInfo(PropertyName = "Supplier", ColumnId = "Parent_Id", PropertyType = "Supplier")]
    public Supplier Supplier
    {
      // Passes the cached _supplier field and the current Parent_Id to Bind and returns its
      // result.
      get { return Bind(ref _supplier, Parent_Id ); }
      // The lambda given to Set stores a key into Parent_Id, so assigning a supplier can move
      // Parent_Id along with it.
      set { Set( ref _supplier , value , ( p => Parent_Id  = p ) , true ); }
    }

    [DbIgnore]
    [MetaInfo( PropertyName = "Folder" , ColumnId = "Folder_Id" , PropertyType = "Folder" )]
    public Folder Folder
    {
      // Passes the cached _folder field and the current Folder_Id to Bind.
      get { return Bind( ref _folder , Folder_Id ); }
      // The callback runs inside this class, so it can reach the internal Folder_Id setter.
      set { Set( ref _folder , value , (p => Folder_Id = p) , true ); }
    }

#endregion

    #region Other members

        /// <summary>
        /// Copies Id, the audit fields, all four keys and the three amounts through their setters,
        /// so each copy passes through SetProperty. _supplier and _folder are not copied, so the
        /// clone's Supplier and Folder are read through Bind with the copied keys.
        /// </summary>
        public SupplierBalance CloneObject()
        {
            return new SupplierBalance()
            {
                      Id = this.Id,
                      Version = this.Version,
                      Modified = this.Modified,
                      ModifiedBy = this.ModifiedBy,
                      Created = this.Created,
                      CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                Parent_Id = this.Parent_Id,
          BookYear_Id = this.BookYear_Id ,
                BookPeriod_Id = this.BookPeriod_Id ,
                Debit = this.Debit ,
                Credit = this.Credit ,
                Total = this.Total ,
            };
        }

       
        #endregion

        #region Implementation IHasSubCode


       
        /// <summary>
        /// Returns null rather than an empty dictionary, so callers must check for null before
        /// using the result.
        /// </summary>
        public override IDictionary<string , string> GetSubCodes()
        {
            return null;
        }

    #endregion
    }
}
