/*
 * Builds ALCategory objects from data rows: default queries are limited to rows whose IType is
 * "A", and each object is filled by the shared folder-category loader.
 */
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// 账户分类
    /// </summary>
    public class ALCategoryDAO : FolderCategoryGenericDAO<ALCategory>
    {
        protected override IList<Condition> GetDefaultFilter()
        {
            // A new list is built on every call, so a caller that adds conditions does not change
            // later defaults.
            return new List<Condition>()
            {
                Condition.Eq(FolderCategory.Names.IType, "A")
            };
        }

        internal override ALCategory GetInstance(DataRow row, ResultState state)
        {
            // GetInstance and GetALCategory both end in GetObject, so mapping changes belong
            // there.
            return this.GetObject(row, state);
        }

        internal ALCategory GetALCategory(DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }

        protected override ALCategory GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            var o = CreateInternalInstance(state);
            // The folder-category columns are copied first, and EndBinding comes last, just before
            // returning.
            base.GetFolderCategory(row, o);
            o.EndBinding();

            return o;
        }
    }
}
