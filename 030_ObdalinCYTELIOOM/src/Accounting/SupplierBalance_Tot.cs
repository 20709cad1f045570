/*
 * Holds a supplier's year-level totals on top of TotalBalance: initial, total and final amounts
 * with debit and credit splits for the total and final figures. Unlike the per-period balances, it
 * carries no book period key. MandatoryField requires only the parent and year keys, and the
 * constructor takes only parent, year and folder. Each property declared here writes its private
 * field through SetProperty with the key from the nested Names class. CloneObject copies the keys,
 * audit values and seven amounts into a fresh instance.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// Supplier Balance_Tot Document
    /// </summary>
    public class SupplierBalance_Tot
    : TotalBalance ,
    IHasId , IVersionOM , IAuditLog , IHasFolderId
    {

    #region Metadata

        /// <summary>
        /// Static name keys returning the text of each property name; setters pass them to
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
            /// Keys for the amounts declared on TotalBalance rather than in this class.
            /// </summary>
            public static string Initial { get { return "Initial"; } }
            public static string Total { get { return "Total"; } }
            public static string Final { get { return "Final"; } }

            public static string TotalDebit { get { return "TotalDebit"; } }
            public static string TotalCredit { get { return "TotalCredit"; } }
            
            public static string FinalDebit { get { return "FinalDebit"; } }
            public static string FinalCredit { get { return "FinalCredit"; } }
            
        }
    
        /// <summary>
        /// Builds a new list on each read, so edits to a returned list are discarded. Only
        /// Parent_Id and BookYear_Id are required here, both as Guid fields with labels.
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
        /// Fields declared here start at their defaults: Guid.Empty keys, null dates and Version 0.
        /// CloneObject builds on this constructor.
        /// </summary>
        public SupplierBalance_Tot()
        {

        }
        /// <summary>
        /// Chains to the default constructor, then sets parent, year and folder keys through their
        /// setters. No period is taken, and empty Guids are not rejected.
        /// </summary>
        public SupplierBalance_Tot( Guid parentId,  Guid bookYearId, Guid folderId ) : this()
        {
        this.Parent_Id = parentId;
                this.BookYear_Id = bookYearId;
        this.Folder_Id = folderId;
        }
    #endregion

    #region Private members fields
        /// <summary>
        /// Backing fields for the properties below. There are no navigation fields, since this
        /// class has no Supplier or Folder property.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _parent_Id;
    #endregion

    #region Public properties

        /// <summary>
        /// Contains the version of the balance
        /// </summary>
        public virtual int Version
        {
            get{ return _version; }
            // Every property declared here writes through SetProperty with its Names key, never to
            // the field directly.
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
            // The setter is internal, so outside this assembly the folder key is set only through
            // the constructor.
            internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }

        /// <summary>
        /// Parent_Id is the parent key that MandatoryField lists as required.
        /// </summary>
        public virtual Guid Parent_Id
        {
            get { return _parent_Id; }
            set { SetProperty(ref _parent_Id, Names.Parent_Id , value ); }
        }
    #endregion


        

    #region Other members

        /// <summary>
        /// Copies Id, the audit fields, the three keys and the seven amounts through their setters,
        /// so each value passes through SetProperty on the new instance.
        /// </summary>
        public SupplierBalance_Tot CloneObject()
        {
            return new SupplierBalance_Tot()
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
            };
        }

       
        #endregion



        #region Implementation IHasSubCode



        /// <summary>
        /// Returns null instead of an empty dictionary, so callers must check for null.
        /// </summary>
        public override IDictionary<string , string> GetSubCodes()
        {
            return null;
        }
    #endregion
    }
}
