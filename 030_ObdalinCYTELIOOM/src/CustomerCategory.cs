using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Category
    /// </summary>
    public class CustomerCategory : FolderCategory
    {
        // BEGIN USER CODE

        public const string CategoryType = "C";
        /// <summary>
        /// Fixes IType to "C" so these rows are kept apart from other categories that share the
        /// FolderCategory storage.
        /// </summary>
        public CustomerCategory() : base()
        {
            IType = CategoryType;
        }

        /// <summary>
        /// Used during loading: binding starts before IType is set, so this assignment goes through
        /// with the state passed in by the loader.
        /// </summary>
        internal CustomerCategory(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            IType = CategoryType;
        }

        // END USER CODE

        // BEGIN USER CODE

        private IList<Customer> _customers;

        /// <summary>
        ///  Reference to the Customers
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Customers", IsList = true,
            PropertyType = "Customer", ReferenceColumn = "CustomerCategory_Id", ColumnId = "Id")]
        public virtual IList<Customer> Customers
        {
            // Loads customers whose CustomerCategory_Id equals this Id; the result is cached after
            // the first read.
            get { return BindList(ref _customers, Customer.Names.CustomerCategory_Id, this.Id, false, null, "Customers"); }
            set { SetList(ref _customers, value, false, "Customers"); }
        }

        // END USER CODE
        // BEGIN USER CODE

        public class Names : FolderCategory.Names
        {
            /// <summary>
            /// Adds the Customers list name to the inherited FolderCategory names.
            /// </summary>
            public static string Customers { get { return "Customers"; } }
        }

        // END USER CODE

        /// <summary>
        /// Copy Constructor
        ///
        /// Copy the instance including this.Id
        ///
        /// </summary>
        /// <returns>A copy of object if copy constructor has been implemented, else returns null</returns>
        /// <developer>auto-generated</developer>
        public CustomerCategory CloneObject()
        {
            // Copies stored columns including Id and IType; the Customers list is not copied.
            return new CustomerCategory
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                IType = this.IType,

                Code = this.Code,
                Name = this.Name,
                IsHidden = this.IsHidden,
                MemoType = this.MemoType,
                Memo = this.Memo,
                Order = this.Order,
                BackColor = this.BackColor,
                ForeColor = this.ForeColor,
                SubType = this.SubType,
            };
        }
    }
}
