using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// The DAO class for <see cref="OpportunitySource"/> which adds query filters on IType = "X", to get only categories of type <see cref="OpportunitySource"/> from the FolderCategory table.
	/// </summary>
	public class OpportunitySourceDAO : FolderCategoryGenericDAO<OpportunitySource>
	{
		/// <summary>
		/// Fetch all categories with IType = 'X'
		/// </summary>
		/// <returns>The default filter</returns>
		protected override IList<Condition> GetDefaultFilter()
		{
			// Only FolderCategory rows with IType "X" are read, so only opportunity source
			// categories come back.
			return new List<Condition>()
			{
				Condition.Eq(FolderCategory.Names.IType, "X")
			};
		}

		/// <summary>
		/// Delegates to GetObject so the generic base uses the same mapping.
		/// </summary>
		internal override OpportunitySource GetInstance(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}

		protected override OpportunitySource GetObject(DataRow row, ResultState state)
		{
			// Casting null to DataRow selects the base overload that takes a row.
			if (row == null)
				return base.GetObject(null, state);

			// The instance comes from CreateInternalInstance and is filled by GetFolderCategory
			// before EndBinding.
			OpportunitySource item = CreateInternalInstance(state);
			GetFolderCategory(row, item);
			item.EndBinding();
			return item;
		}

		internal OpportunitySource GetOpportunitySource(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}
	}
}
