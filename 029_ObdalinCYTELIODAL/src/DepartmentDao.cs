/*
 * Reads departments from the folder category data, with a default filter on IType equal to "D".
 * GetObject gets a state-bound instance from CreateInternalInstance, lets GetFolderCategory copy
 * the common columns, and calls EndBinding. GetInstance and GetDepartment forward to GetObject.
 */
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Implémentation de DataAccessObject pour la classe métier DEPARTMENT.
    /// </summary>
    public class DepartmentDAO : FolderCategoryGenericDAO<Department>
    {		
        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition> { Condition.Eq(FolderCategory.Names.IType, "D") };
        }

        internal override Department GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override Department GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            // No BeginBinding is called here. The state goes to CreateInternalInstance instead,
            // and EndBinding follows the column copy.
            Department obj = CreateInternalInstance(state);
            GetFolderCategory(row, obj);
            obj.EndBinding();

            return obj;
        }

        internal Department GetDepartment(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }
    }
}
