/*
 * Serves FolderCategory rows with IType "5", turning each into a HealhthStatus through the shared
 * GetFolderCategory mapping.
 */
using System.Collections;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class HealhthStatusDAO : FolderCategoryGenericDAO<HealhthStatus>
    {

        protected override IList<Condition> GetDefaultFilter()
        {
            // The IType value here is the digit "5", compared as a string like the letters used by
            // the sibling DAOs.
            return new List<Condition> { Condition.Eq(FolderCategory.Names.IType, "5") };
        }

        internal override HealhthStatus GetInstance(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override HealhthStatus GetObject(System.Data.DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            // The object is created with the row's state, filled, then closed with EndBinding
            // before it is returned.
            HealhthStatus result = CreateInternalInstance(state);
            base.GetFolderCategory(row, result);
            result.EndBinding();
            return result;
        }

        internal HealhthStatus GetHealhthStatus(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

    }
}
