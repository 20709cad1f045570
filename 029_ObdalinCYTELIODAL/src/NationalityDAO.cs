using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// The DAO class for <see cref="Nationality"/> which adds query filters on IType = "N", to get only categories of type <see cref="Nationality"/> from the FolderCategory table.
	/// </summary>
	public class NationalityDAO : FolderCategoryGenericDAO<Nationality>
	{
		/// <summary>
		/// Fetch all categories with IType = 'N'
		/// </summary>
		/// <returns>The default filter</returns>
		protected override IList<Condition> GetDefaultFilter()
		{
			// Only FolderCategory rows with IType "N" are read, so other category kinds are left
			// out.
			return new List<Condition>()
			{
				Condition.Eq(FolderCategory.Names.IType, "N")
			};
		}

		/// <summary>
		/// Delegates to GetObject so the generic base uses the same mapping.
		/// </summary>
		internal override Nationality GetInstance(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}

		protected override Nationality GetObject(DataRow row, ResultState state)
		{
			// Casting null to DataRow selects the base overload that takes a row.
			if (row == null)
				return base.GetObject(null, state);

			// CreateInternalInstance supplies the object and GetFolderCategory fills the shared
			// columns before EndBinding.
			Nationality item = CreateInternalInstance(state);
			GetFolderCategory(row, item);
			item.EndBinding();
			return item;
		}

		internal Nationality GetNationality(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}
	}
}
