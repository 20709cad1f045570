using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// The DAO class for <see cref="OpportunityType"/> which adds query filters on IType = "2", to get only categories of type <see cref="OpportunityType"/> from the FolderCategory table.
	/// </summary>
	public class OpportunityTypeDAO : FolderCategoryGenericDAO<OpportunityType>
	{
		/// <summary>
		/// Fetch all categories with IType = '2'
		/// </summary>
		/// <returns>The default filter</returns>
		protected override IList<Condition> GetDefaultFilter()
		{
			// IType here is the string "2", and only those FolderCategory rows are read as
			// opportunity types.
			return new List<Condition>()
			{
				Condition.Eq(FolderCategory.Names.IType, "2")
			};
		}

		/// <summary>
		/// Delegates to GetObject so the generic base uses the same mapping.
		/// </summary>
		internal override OpportunityType GetInstance(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}

		protected override OpportunityType GetObject(DataRow row, ResultState state)
		{
			// Casting null to DataRow selects the base overload that takes a row.
			if (row == null)
				return base.GetObject(null, state);

			// CreateInternalInstance supplies the object, GetFolderCategory fills the shared
			// columns, and EndBinding closes the load.
			OpportunityType item = CreateInternalInstance(state);
			GetFolderCategory(row, item);
			item.EndBinding();
			return item;
		}

		internal OpportunityType GetOpportunityType(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}
	}
}
