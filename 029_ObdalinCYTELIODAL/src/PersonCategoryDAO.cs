using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// The DAO class for <see cref="PersonCategory"/> which adds query filters on IType = "U", to get only categories of type <see cref="PersonCategory"/> from the FolderCategory table.
	/// </summary>
	public class PersonCategoryDAO : FolderCategoryGenericDAO<PersonCategory>
	{
		/// <summary>
		/// Fetch all categories with IType = 'U'
		/// </summary>
		/// <returns>The default filter</returns>
		protected override IList<Condition> GetDefaultFilter()
		{
			// Only FolderCategory rows with IType "U" are read, so only person categories are
			// returned.
			return new List<Condition>()
			{
				Condition.Eq(FolderCategory.Names.IType, "U")
			};
		}

		/// <summary>
		/// Delegates to GetObject so the generic base builds instances through the same mapping.
		/// </summary>
		internal override PersonCategory GetInstance(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}

		protected override PersonCategory GetObject(DataRow row, ResultState state)
		{
			// The null row is cast to DataRow so the base overload taking a row is the one called.
			if (row == null)
				return base.GetObject(null, state);

			// CreateInternalInstance supplies the object and GetFolderCategory fills the shared
			// columns before EndBinding.
			PersonCategory item = CreateInternalInstance(state);
			GetFolderCategory(row, item);
			item.EndBinding();
			return item;
		}

		internal PersonCategory GetPersonCategory(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}
	}
}
