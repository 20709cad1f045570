/*
 * Holds a supplier's per-period debit, credit and total on top of Balance, plus an IsAmount2 flag.
 * The flag is stored, tracked under its own Names key and carried over by CloneObject. Each
 * property declared here writes its private field through SetProperty with the key from the nested
 * Names class. Supplier and Folder are navigation properties bound to the Parent_Id and Folder_Id
 * keys. Reads go through Bind, and writes go through Set with a callback that stores the new key.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// Supplier Balance Document
    /// </summary>
    public class SupplierBalanceCurrency
    : Balance ,
    IHasId , IVersionOM , IAuditLog , IHasFolderId
    {

    #region Metadata

        /// <summary>
        /// Static name keys, each returning the text of the property it names. Setters pass them to
        /// SetProperty, so an entry must change whenever its property is renamed.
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
            /// Keys for amounts inherited from Balance; none of them is declared in this class.
            /// </summary>
            public static string Debit { get { return "Debit"; } }
            public static string Credit { get { return "Credit"; } }
            public static string Total { get { return "Total"; } }
            
                /// <summary>
                /// Key used by the IsAmount2 setter.
                /// </summary>
                public static string IsAmount2 { get { return "IsAmount2"; } }
                
            public static string Supplier { get { return "Supplier"; } }
            public static string Folder { get { return "Folder"; } }
            public static string BookPeriod { get { return "BookPeriod"; } }
        }

        /// <summary>
        /// Creates a new list each time it is read, so changes made to a returned list are lost. It
        /// requires Parent_Id, BookYear_Id and BookPeriod_Id as Guid fields, each with a label.
        /// IsAmount2 is not among them.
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
        /// The fields declared here start at their defaults: Guid.Empty keys, null dates, Version 0
        /// and IsAmount2 false. CloneObject builds on this constructor.
        /// </summary>
        public SupplierBalanceCurrency()
        {

        }
        /// <summary>
        /// Runs the default constructor, then sets parent, period, year and folder keys through
        /// their setters. IsAmount2 stays false, and empty Guids are not rejected.
        /// </summary>
        public SupplierBalanceCurrency( Guid parentId,  Guid periodId, Guid bookYearId, Guid folderId ) : this()
        {
        this.Parent_Id = parentId;
            this.BookPeriod_Id = periodId;
            this.BookYear_Id = bookYearId;
        this.Folder_Id = folderId;
        }
    #endregion

    #region Private members fields
        /// <summary>
        /// Backing fields for the properties below. _supplier and _folder hold navigation objects
        /// that Bind and Set receive by reference.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _parent_Id;
        private bool _isAmount2;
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
            // The setter routes the change through SetProperty with the Names key, the same
            // pattern used by every property declared here.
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
            // Internal setter: outside this assembly, the folder key is set through the
            // constructor or the Folder property.
            internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }

        /// <summary>
        /// Parent_Id is the key the Supplier property reads and writes, and MandatoryField marks it
        /// as required.
        /// </summary>
        public virtual Guid Parent_Id
        {
            get { return _parent_Id; }
            set { SetProperty(ref _parent_Id, Names.Parent_Id , value ); }
        }
    
                /// <summary>
                /// Gets or sets the IsAmount2 property
                /// </summary>
                public virtual bool IsAmount2
            {
                    get { return _isAmount2; }   
                // Stored like the other properties through SetProperty. Because bool defaults to
                // false, an instance built by either constructor starts with IsAmount2 false.
                set { SetProperty(ref _isAmount2, Names.IsAmount2 ,  value ); }
            }

   #endregion


        #region Navigation Properties

            /// <summary>
            /// MetaInfo links this property to the Parent_Id column with the Supplier type.
            /// </summary>
            [DbIgnore]
    [MetaInfo(PropertyName = "Supplier", ColumnId = "Parent_Id", PropertyType = "Supplier")]
    public Supplier Supplier
    {
      // Hands the cached _supplier field and the current Parent_Id to Bind and returns what Bind
      // returns.
      get { return Bind(ref _supplier, Parent_Id ); }
      // Set gets a callback that writes a key into Parent_Id, so assigning a supplier can update
      // Parent_Id as well.
      set { Set( ref _supplier , value , ( p => Parent_Id  = p ) , true ); }
    }

    [DbIgnore]
    [MetaInfo( PropertyName = "Folder" , ColumnId = "Folder_Id" , PropertyType = "Folder" )]
    public Folder Folder
    {
      // Hands the cached _folder field and Folder_Id to Bind.
      get { return Bind( ref _folder , Folder_Id ); }
      // The callback runs inside the class, so it can use the internal Folder_Id setter.
      set { Set( ref _folder , value , (p => Folder_Id = p) , true ); }
    }

#endregion

    #region Other members

        /// <summary>
        /// Copies Id, the audit fields, the four keys, the three amounts and IsAmount2 through
        /// their setters. The cached _supplier and _folder are left out, so the clone resolves
        /// Supplier and Folder through Bind from the copied keys.
        /// </summary>
        public SupplierBalanceCurrency CloneObject()
        {
            return new SupplierBalanceCurrency()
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
                IsAmount2 = this.IsAmount2 ,
            };
        }

       
        #endregion

        #region Implementation IHasSubCode


       
        /// <summary>
        /// Returns null, not an empty dictionary; callers must null-check the result.
        /// </summary>
        public override IDictionary<string , string> GetSubCodes()
        {
            return null;
        }

    #endregion
    }
}
