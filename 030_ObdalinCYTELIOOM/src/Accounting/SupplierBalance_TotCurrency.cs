/*
 * Holds a supplier's year-level totals on top of TotalBalance, plus an IsAmount2 flag. The totals
 * are initial, total and final amounts with debit and credit splits. There is no book period key:
 * MandatoryField and the constructor deal only with parent, year and folder. Each property
 * declared here writes through SetProperty with its key from the nested Names class. CloneObject
 * copies the keys, audit values, amounts and flag into a new instance.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// Supplier Balance_Tot Document
    /// </summary>
    public class SupplierBalance_TotCurrency
    : TotalBalance ,
    IHasId , IVersionOM , IAuditLog , IHasFolderId
    {

    #region Metadata

        /// <summary>
        /// Static name keys, each returning the text of its property name; setters hand them to
        /// SetProperty.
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
            
            /// <summary>
            /// Keys for amounts inherited from TotalBalance.
            /// </summary>
            public static string Initial { get { return "Initial"; } }
            public static string Total { get { return "Total"; } }
            public static string Final { get { return "Final"; } }

            public static string TotalDebit { get { return "TotalDebit"; } }
            public static string TotalCredit { get { return "TotalCredit"; } }
            
            public static string FinalDebit { get { return "FinalDebit"; } }
            public static string FinalCredit { get { return "FinalCredit"; } }
            
                /// <summary>
                /// Key used by the IsAmount2 setter.
                /// </summary>
                public static string IsAmount2 { get { return "IsAmount2"; } }
        }
    
        /// <summary>
        /// Creates a fresh list each read, so changes to a returned list do not persist. It
        /// requires Parent_Id and BookYear_Id as Guid fields; IsAmount2 is not listed.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>
                {
                    new MandatoryField( "Parent_Id" , typeof( Guid ) , "Parent" ) ,
                    new MandatoryField( "BookYear_Id" , typeof( Guid ) , "BookYear" )
                };
            }
        }

    #endregion

    #region Constructors
        /// <summary>
        /// Fields declared here stay at their defaults: Guid.Empty keys, null dates, Version 0 and
        /// IsAmount2 false.
        /// </summary>
        public SupplierBalance_TotCurrency()
        {

        }
        /// <summary>
        /// Runs the default constructor, then assigns parent, year and folder keys through their
        /// setters. IsAmount2 stays false, and empty Guids pass through unchecked.
        /// </summary>
        public SupplierBalance_TotCurrency( Guid parentId,  Guid bookYearId, Guid folderId ) : this()
        {
        this.Parent_Id = parentId;
                this.BookYear_Id = bookYearId;
        this.Folder_Id = folderId;
        }
    #endregion

    #region Private members fields
        /// <summary>
        /// Backing fields for the properties below. There are no navigation fields, since this
        /// class exposes no Supplier or Folder object.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _parent_Id;
        private bool _isAmount2;
    #endregion

    #region Public properties

        /// <summary>
        /// Contains the version of the balance
        /// </summary>
        public virtual int Version
        {
            get{ return _version; }
            // Each property declared in this class writes through SetProperty with its Names key
            // rather than setting its field directly.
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
            // Internal setter: outside this assembly, the folder key can only be set through the
            // constructor.
            internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }

        /// <summary>
        /// Parent_Id is the parent key that MandatoryField requires.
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
                // Stored through SetProperty like the other properties; the bool default leaves it
                // false until set.
                set { SetProperty(ref _isAmount2, Names.IsAmount2 ,  value ); }
            }

   #endregion


        

    #region Other members

        /// <summary>
        /// Copies Id, the audit fields, the three keys, the seven amounts and IsAmount2 through
        /// their setters onto a new instance.
        /// </summary>
        public SupplierBalance_TotCurrency CloneObject()
        {
            return new SupplierBalance_TotCurrency()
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
                Initial = this.Initial ,
                Total = this.Total ,
                Final = this.Final ,
                TotalDebit = this.TotalDebit ,
                TotalCredit = this.TotalCredit ,
                FinalDebit = this.FinalDebit ,
                FinalCredit = this.FinalCredit ,
                IsAmount2 = this.IsAmount2 ,
            };
        }

       
        #endregion



        #region Implementation IHasSubCode



        /// <summary>
        /// Returns null, not an empty dictionary, so callers must null-check the result.
        /// </summary>
        public override IDictionary<string , string> GetSubCodes()
        {
            return null;
        }
    #endregion
    }
}
