/*
 * Maps FolderCategory rows whose IType is "F" to Gender objects, with the column copying done by
 * the shared GetFolderCategory.
 */
using System.Collections;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class GenderDAO : FolderCategoryGenericDAO<Gender>
    {

        /// <summary>
        /// Only rows with IType "F" reach this DAO through its default filter.
        /// </summary>
        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition> { Condition.Eq(FolderCategory.Names.IType, "F") };
        }

        internal override Gender GetInstance(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override Gender GetObject(System.Data.DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            Gender result = CreateInternalInstance(state);
            // GetFolderCategory fills the Id, audit, code, name, display and memo columns; Gender
            // adds none of its own here.
            base.GetFolderCategory(row, result);
            result.EndBinding();
            return result;
        }

        internal Gender GetGender(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

    }
}
