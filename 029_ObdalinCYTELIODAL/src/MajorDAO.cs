using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// The DAO class for <see cref="Major"/> which adds query filters on IType = "J", to get only categories of type <see cref="Major"/> from the FolderCategory table.
	/// </summary>
	public class MajorDAO : FolderCategoryGenericDAO<Major>
	{
		/// <summary>
		/// Fetch all categories with IType = 'J'
		/// </summary>
		/// <returns>The default filter</returns>
		protected override IList<Condition> GetDefaultFilter()
		{
			// Only FolderCategory rows with IType "J" are read, which keeps other category kinds
			// out.
			return new List<Condition>()
			{
				Condition.Eq(FolderCategory.Names.IType, "J")
			};
		}

		/// <summary>
		/// Delegates to GetObject so the generic base uses the same mapping.
		/// </summary>
		internal override Major GetInstance(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}

		protected override Major GetObject(DataRow row, ResultState state)
		{
			// The cast to DataRow picks the base overload that takes a row.
			if (row == null)
				return base.GetObject(null, state);

			// CreateInternalInstance supplies the object, GetFolderCategory fills the shared
			// columns, and EndBinding closes the load.
			Major item = CreateInternalInstance(state);
			GetFolderCategory(row, item);
			item.EndBinding();
			return item;
		}

		internal Major GetMajor(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}
	}
}
