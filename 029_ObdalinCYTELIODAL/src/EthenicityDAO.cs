/*
 * Reads FolderCategory rows with IType "E" as Ethenicity objects; the column copying is shared
 * with the other category DAOs through GetFolderCategory.
 */
using System.Collections;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class EthenicityDAO : FolderCategoryGenericDAO<Ethenicity>
    {

        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition> { Condition.Eq(FolderCategory.Names.IType, "E") };
        }

        internal override Ethenicity GetInstance(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override Ethenicity GetObject(System.Data.DataRow row, ResultState state)
        {
            // A null row is passed to BaseDAO before any instance is created, so
            // CreateInternalInstance is never called for it.
            if (row == null)
                return base.GetObject(null, state);

            Ethenicity result = CreateInternalInstance(state);
            base.GetFolderCategory(row, result);
            result.EndBinding();
            return result;
        }

        /// <summary>
        /// Gives the same result as GetObject, reachable from code inside this assembly.
        /// </summary>
        internal Ethenicity GetEthenicity(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

    }
}
