/*
 * Reads contract statuses from the shared folder category data, limited by a default filter on
 * IType. GetInstance and GetContractStatus both forward to GetObject. GetObject creates the
 * instance through CreateInternalInstance, fills the common folder category columns and ends
 * binding.
 */
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Implémentation de DataAccessObject pour la classe métier CONTRACTSTATUS.
    /// </summary>
    public class ContractStatusDAO : FolderCategoryGenericDAO<ContractStatus>
    {
        /// <summary>
        /// Only rows whose IType column equals "W" match this default filter.
        /// </summary>
        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition> { Condition.Eq(FolderCategory.Names.IType, "W") };
        }

        internal override ContractStatus GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override ContractStatus GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            ContractStatus obj = CreateInternalInstance(state);
            GetFolderCategory(row, obj);
            obj.EndBinding();

            return obj;
        }

        internal ContractStatus GetContractStatus(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }
    }
}
