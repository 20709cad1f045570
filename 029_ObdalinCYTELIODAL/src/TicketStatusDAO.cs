/*
 * Loads ticket statuses as folder categories, limited by default to rows whose IType equals "4",
 * and fills each one from the shared folder-category columns.
 */
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class TicketStatusDAO : FolderCategoryGenericDAO<OM.TicketStatus>
    {
        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition>(){ Condition.Eq(FolderCategory.Names.IType, "4") };
        }

        /// <summary>
        /// GetInstance and GetTicketStatus both forward to GetObject, so the null-row handling
        /// applies to each.
        /// </summary>
        internal override OM.TicketStatus GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override OM.TicketStatus GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);

            // The instance comes from CreateInternalInstance with the given state, and
            // GetFolderCategory fills it before EndBinding.
            TicketStatus result = CreateInternalInstance(state);
            GetFolderCategory(row, result);
            result.EndBinding();
            return result;
        }
        internal OM.TicketStatus GetTicketStatus(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }
    }
}
