using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// The DAO class for <see cref="OpportunityStatus"/> which adds query filters on IType = "1", to get only categories of type <see cref="OpportunityStatus"/> from the FolderCategory table.
	/// </summary>
	public class OpportunityStatusDAO : FolderCategoryGenericDAO<OpportunityStatus>
	{
		/// <summary>
		/// Fetch all categories with IType = '1'
		/// </summary>
		/// <returns>The default filter</returns>
		protected override IList<Condition> GetDefaultFilter()
		{
			// IType here is the string "1", not a number, and only those FolderCategory rows are
			// read.
			return new List<Condition>()
			{
				Condition.Eq(FolderCategory.Names.IType, "1")
			};
		}

		/// <summary>
		/// Delegates to GetObject so the generic base builds instances through the same mapping.
		/// </summary>
		internal override OpportunityStatus GetInstance(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}

		protected override OpportunityStatus GetObject(DataRow row, ResultState state)
		{
			// The null row is cast to DataRow so the base overload taking a row is the one called.
			if (row == null)
				return base.GetObject(null, state);

			// CreateInternalInstance supplies the object and GetFolderCategory fills the shared
			// columns before EndBinding.
			OpportunityStatus item = CreateInternalInstance(state);
			GetFolderCategory(row, item);
			item.EndBinding();
			return item;
		}

		internal OpportunityStatus GetOpportunityStatus(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}
	}
}
