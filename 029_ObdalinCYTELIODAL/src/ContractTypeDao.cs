/*
 * Loads contract types from the folder category data, using IType "V" as the default filter.
 * GetObject creates the object with CreateInternalInstance, copies the shared columns through
 * GetFolderCategory and ends binding. GetInstance and GetContractType are internal routes to the
 * same GetObject.
 */
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Implémentation de DataAccessObject pour la classe métier CONTRACTTYPE.
    /// </summary>
    public class ContractTypeDAO : FolderCategoryGenericDAO<ContractType>
    {
        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition> { Condition.Eq(FolderCategory.Names.IType, "V") };
        }

        internal override ContractType GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override ContractType GetObject(DataRow row, ResultState state)
        {
            // A null row is passed to the base GetObject rather than building an empty
            // ContractType.
            if (row == null)
                return base.GetObject(null, state);

            ContractType obj = CreateInternalInstance(state);
            GetFolderCategory(row, obj);
            obj.EndBinding();

            return obj;
        }

        internal ContractType GetContractType(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }
    }
}
