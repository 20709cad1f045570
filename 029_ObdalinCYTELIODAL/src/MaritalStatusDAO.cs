using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// The DAO class for <see cref="MaritalStatus"/> which adds query filters on IType = "M", to get only categories of type <see cref="MaritalStatus"/> from the FolderCategory table.
	/// </summary>
	public class MaritalStatusDAO : FolderCategoryGenericDAO<MaritalStatus>
	{
		/// <summary>
		/// Fetch all categories with IType = 'M'
		/// </summary>
		/// <returns>The default filter</returns>
		protected override IList<Condition> GetDefaultFilter()
		{
			// Only FolderCategory rows with IType "M" are read, so only this kind of category is
			// returned.
			return new List<Condition>()
			{
				Condition.Eq(FolderCategory.Names.IType, "M")
			};
		}

		/// <summary>
		/// Delegates to GetObject so the generic base builds instances through the same mapping.
		/// </summary>
		internal override MaritalStatus GetInstance(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}

		protected override MaritalStatus GetObject(DataRow row, ResultState state)
		{
			// The null row is cast to DataRow so the base overload taking a row is the one called.
			if (row == null)
				return base.GetObject(null, state);

			// The instance comes from CreateInternalInstance and is filled by GetFolderCategory
			// before EndBinding.
			MaritalStatus item = CreateInternalInstance(state);
			GetFolderCategory(row, item);
			item.EndBinding();
			return item;
		}

		internal MaritalStatus GetMaritalStatus(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}
	}
}
