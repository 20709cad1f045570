/*
 * Follows the same shape as CustomerCategoryDAO but for IType "B": the default filter selects
 * those folder category rows, and GetObject fills a CustomerDiscountCategory from the shared
 * FolderCategory columns.
 */
using System.Collections;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class CustomerDiscountCategoryDAO : FolderCategoryGenericDAO<CustomerDiscountCategory>
    {

        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition> { Condition.Eq(FolderCategory.Names.IType, "B") };
        }

        internal override CustomerDiscountCategory GetInstance(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override CustomerDiscountCategory GetObject(System.Data.DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            // The object is built by CreateInternalInstance with the row's state and filled by
            // GetFolderCategory. EndBinding is called only after every column has been copied.
            CustomerDiscountCategory result = CreateInternalInstance(state);
            base.GetFolderCategory(row, result);
            result.EndBinding();
            return result;
        }

        internal CustomerDiscountCategory GetCustomerDiscountCategory(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

    }
}
