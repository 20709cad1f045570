/*
 * Reads folder categories whose IType is "C" and builds CustomerCategory objects from them,
 * leaving the shared column copying to FolderCategoryGenericDAO.GetFolderCategory.
 */
using System.Collections;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class CustomerCategoryDAO : FolderCategoryGenericDAO<CustomerCategory>
    {

        /// <summary>
        /// Queries through this DAO are limited to rows with IType "C", which keeps them apart from
        /// other kinds, such as the "B" rows of CustomerDiscountCategoryDAO.
        /// </summary>
        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition> { Condition.Eq(FolderCategory.Names.IType, "C") };
        }

        internal override CustomerCategory GetInstance(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override CustomerCategory GetObject(System.Data.DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            CustomerCategory result = CreateInternalInstance(state);
            base.GetFolderCategory(row, result);
            result.EndBinding();
            return result;
        }

        internal CustomerCategory GetCustomerCategory(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

    }
}
