/*
 * Serves GL categories: the default filter selects FolderCategory rows with IType "G", and each
 * one becomes a GLCategory filled by GetFolderCategory.
 */
using System.Collections;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class GLCategoryDAO : FolderCategoryGenericDAO<GLCategory>
    {

        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition> { Condition.Eq(FolderCategory.Names.IType, "G") };
        }

        internal override GLCategory GetInstance(System.Data.DataRow row, ResultState state)
        {
            // GetInstance, GetObject and GetGLCategory all end in the same mapping, so changes
            // belong in GetObject.
            return GetObject(row, state);
        }

        protected override GLCategory GetObject(System.Data.DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            // The object is made with the row's state before any column is copied onto it.
            GLCategory result = CreateInternalInstance(state);
            base.GetFolderCategory(row, result);
            result.EndBinding();
            return result;
        }

        internal GLCategory GetGLCategory(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

    }
}
