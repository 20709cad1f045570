using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// The DAO class for <see cref="ItemDiscountCategory"/> which adds query filters on IType = "I", to get only categories of type <see cref="ItemDiscountCategory"/> from the FolderCategory table.
	/// </summary>
	public class ItemDiscountCategoryDAO : FolderCategoryGenericDAO<ItemDiscountCategory>
	{
		/// <summary>
		/// Fetch all categories with IType = 'I'
		/// </summary>
		/// <returns>The default filter</returns>
		protected override IList<Condition> GetDefaultFilter()
		{
			// Only FolderCategory rows whose IType is "I" are read, so this DAO never returns
			// other category kinds.
			return new List<Condition>()
			{
				Condition.Eq(FolderCategory.Names.IType, "I")
			};
		}

		/// <summary>
		/// Delegates to GetObject so the generic base builds instances through the same mapping.
		/// </summary>
		internal override ItemDiscountCategory GetInstance(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}

		protected override ItemDiscountCategory GetObject(DataRow row, ResultState state)
		{
			// The null row is cast to DataRow so the base overload taking a row is the one chosen.
			if (row == null)
				return base.GetObject(null, state);

			// The instance comes from CreateInternalInstance, and the shared fields are filled by
			// GetFolderCategory before EndBinding.
			ItemDiscountCategory item = CreateInternalInstance(state);
			GetFolderCategory(row, item);
			item.EndBinding();
			return item;
		}

		internal ItemDiscountCategory GetItemDiscountCategory(DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}
	}
}
