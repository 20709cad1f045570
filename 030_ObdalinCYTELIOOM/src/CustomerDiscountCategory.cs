using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Category
    /// </summary>
    public class CustomerDiscountCategory : FolderCategory
    {
        // BEGIN USER CODE

        public const string CategoryType = "B";
        /// <summary>
        /// Fixes IType to "B" so discount categories are kept apart from other categories that
        /// share the FolderCategory storage.
        /// </summary>
        public CustomerDiscountCategory() : base()
        {
            IType = CategoryType;
        }

        /// <summary>
        /// Used during loading: binding starts before IType is set, with the state passed in by the
        /// loader.
        /// </summary>
        internal CustomerDiscountCategory(ResultState state = ResultState.None)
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
            PropertyType = "Customer", ReferenceColumn = "DiscountCategory_Id", ColumnId = "Id")]
        public virtual IList<Customer> Customers
        {
            // Loads customers whose DiscountCategory_Id equals this Id; the same category can
            // therefore also be linked from items.
            get { return BindList(ref _customers, Customer.Names.DiscountCategory_Id, this.Id, false, null, "Customers"); }
            set { SetList(ref _customers, value, false, "Customers"); }
        }

        private IList<Discount> _discounts;

        /// <summary>
        ///  Reference to the Discounts
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Discounts", IsList = true,
            PropertyType = "Discount", ReferenceColumn = "CustomerDiscountCategory_Id", ColumnId = "Id")]
        public virtual IList<Discount> Discounts
        {
            // Loads discounts by CustomerDiscountCategory_Id, the discount's customer-category column.
            get { return BindList(ref _discounts, Discount.Names.CustomerDiscountCategory_Id, this.Id, false, null, "Discounts"); }
            set { SetList(ref _discounts, value, false, "Discounts"); }
        }

        // END USER CODE
        // BEGIN USER CODE

        public class Names : FolderCategory.Names
        {
            /// <summary>
            /// Adds the Customers and Discounts list names to the inherited FolderCategory names.
            /// </summary>
            public static string Customers { get { return "Customers"; } }
            public static string Discounts { get { return "Discounts"; } }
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
        public CustomerDiscountCategory CloneObject()
        {
            // Copies stored columns including Id and IType; neither the Customers list nor the
            // Discounts list is copied.
            return new CustomerDiscountCategory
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
