/*
 * Holds a customer's debit, credit and total for one book period of one book year inside a folder,
 * as a Balance subclass. Those amounts and the year and period ids come from Balance. This class
 * adds the customer id in Parent_Id, the folder id, and version and audit stamps. The
 * four-argument constructor sets the customer, period, year and folder ids in one step. Customer,
 * Folder and BookYear resolve their ids through Bind and write ids back through Set callbacks.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    public class CustomerBalance : Balance, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {

        /// <summary>
        /// Also lists the columns inherited from Balance, from BookYear_Id through Total. BookYear
        /// has no entry, so MandatoryField spells it as a literal.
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
            public static string BookYear_Id { get { return "BookYear_Id"; } }
            public static string BookPeriod_Id { get { return "BookPeriod_Id"; } }
            public static string Debit { get { return "Debit"; } }
            public static string Credit { get { return "Credit"; } }
            public static string Total { get { return "Total"; } }

            public static string Customer { get { return "Customer"; } }
            public static string Folder { get { return "Folder"; } }
            public static string BookPeriod { get { return "BookPeriod"; } }
        }

        public CustomerBalance()
        {
        }

        /// <summary>
        /// Argument order is customer, period, year, folder. All four are Guid, so the compiler
        /// cannot catch a swapped pair.
        /// </summary>
        public CustomerBalance(Guid parentId, Guid periodId, Guid bookYearId, Guid folderId)
        {
            Parent_Id = parentId;
            BookPeriod_Id = periodId;
            BookYear_Id = bookYearId;
            Folder_Id = folderId;
        }

        #region Members
        /// <summary>
        /// Cache for the BookYear property, declared here although BookYear_Id itself comes from
        /// Balance.
        /// </summary>
        private BookYear _bookyear;
        private Int32 _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _parent_Id;
        #endregion

        /// <summary>
        /// Gets or sets the book year.
        /// </summary>
        /// <value>The book year.</value>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        public BookYear BookYear { get { return Bind<BookYear>(ref _bookyear, BookYear_Id); } set { Set<BookYear>(ref _bookyear, value, p => BookYear_Id = p); } }

        #region Properties
        public virtual Int32 Version { get { return _version; } set { SetProperty(ref _version, Names.Version, value); } }
        public virtual DateTime? Modified { get { return _modified; } set { SetProperty(ref _modified, Names.Modified, value); } }
        public virtual Guid ModifiedBy { get { return _modifiedBy; } set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); } }
        public virtual DateTime? Created { get { return _created; } set { SetProperty(ref _created, Names.Created, value); } }
        public virtual Guid CreatedBy { get { return _createdBy; } set { SetProperty(ref _createdBy, Names.CreatedBy, value); } }
        public virtual Guid Folder_Id { get { return _folder_Id; } internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); } }
        public virtual Guid Parent_Id { get { return _parent_Id; } set { SetProperty(ref _parent_Id, Names.Parent_Id, value); } }

        #region Functional programming helpers

        #region MandatoryFields
        /// <summary>
        /// Parent_Id, BookYear_Id and BookPeriod_Id are all required Guids. The first two take
        /// literal third arguments and the third takes Names.BookPeriod. Folder_Id is not listed,
        /// and the list is rebuilt on each read.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField(Names.Parent_Id, typeof(Guid), "Parent"), new MandatoryField(Names.BookYear_Id, typeof(Guid), "BookYear"), new MandatoryField(Names.BookPeriod_Id, typeof(Guid), Names.BookPeriod) }; } }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the <see cref="OM.Accounting.Customer"/> associated with this <see cref="OM.Accounting.CustomerBalance"/>.
        /// </summary>
        /// <value>A <see cref="OM.Accounting.Customer"/> instance.</value>
        [DbIgnore]
        [MetaInfo(PropertyName = "Customer", ColumnId = "Parent_Id", PropertyType = "Customer")]
        public Customer Customer
        {
            // The customer's id is stored in Parent_Id, not in a Customer_Id column. The setter
            // passes true as an extra argument to Set, as the Folder setter does, while BookYear's
            // setter does not.
            get { return Bind<Customer>(ref _customer, Parent_Id); }
            set { Set<Customer>(ref _customer, value, p => Parent_Id = p, true); }
        }

        /// <summary>
        /// This Folder resolves from the stored Folder_Id through Bind. Its setter is public even
        /// though Folder_Id's own setter is internal, so code outside the assembly can change the
        /// folder only through this property.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder { get { return Bind<Folder>(ref _folder, Folder_Id); } set { Set<Folder>(ref _folder, value, p => Folder_Id = p, true); } }
        #region Private property backings for functional code
        Customer _customer;
        Folder _folder;
        #endregion
        #endregion
        #endregion
        #endregion
        #region Methods

        #region CloneObject
        /// <summary>
        /// Hides any base CloneObject through new. It copies the inherited year, period and amount
        /// fields too, but none of the cached objects.
        /// </summary>
        public new CustomerBalance CloneObject()
        {
            return new CustomerBalance()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                Parent_Id = Parent_Id,
                BookYear_Id = BookYear_Id,
                BookPeriod_Id = BookPeriod_Id,
                Debit = Debit,
                Credit = Credit,
                Total = Total
            };

        }
        #endregion

        /// <summary>
        /// Returns null, so callers of GetSubCodes must handle null for balances.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }
        #endregion
    }
}
