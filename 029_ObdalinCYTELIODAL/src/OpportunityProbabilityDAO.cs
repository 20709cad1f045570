using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// The DAO class for <see cref="OpportunityProbability"/> which adds query filters on IType = "Y", to get only categories of type <see cref="OpportunityProbability"/> from the FolderCategory table.
	/// </summary>
	public class OpportunityProbabilityDAO : FolderCategoryGenericDAO<OpportunityProbability>
	{
		/// <summary>
		/// Fetch all categories with IType = 'Y'
		/// </summary>
		/// <returns>The default filter</returns>
		protected override IList<Condition> GetDefaultFilter()
		{
			// Only FolderCategory rows with IType "Y" are read, so only opportunity probability
			// categories come back.
			return new List<Condition>()
			{
				Condition.Eq(FolderCategory.Names.IType, "Y")
			};
		}

		/// <summary>
		/// Delegates to GetObject so the generic base builds instances through the same mapping.
		/// </summary>
		internal override OpportunityProbability GetInstance(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}

		protected override OpportunityProbability GetObject(DataRow row, ResultState state)
		{
			// The null row is cast to DataRow so the base overload taking a row is the one called.
			if (row == null)
				return base.GetObject(null, state);

			// CreateInternalInstance supplies the object, GetFolderCategory fills the shared
			// columns, then EndBinding closes the load.
			OpportunityProbability item = CreateInternalInstance(state);
			GetFolderCategory(row, item);
			item.EndBinding();
			return item;
		}

		internal OpportunityProbability GetOpportunityProbability(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}
	}
}
