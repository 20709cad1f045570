/*
 * Loads tracking types as folder categories, filtered by default to IType "7", and fills each one
 * from the shared folder-category columns.
 */
using System.Collections.Generic;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
	public class TrackingTypeDAO : FolderCategoryGenericDAO<OM.TrackingType>
	{
		protected override IList<Condition> GetDefaultFilter()
		{
			return new List<Condition> { Condition.Eq(OM.FolderCategory.Names.IType, "7") };
		}
		/// <summary>
		/// GetInstance and GetTrackingType both forward to GetObject, so a null row reaches the
		/// base GetObject either way.
		/// </summary>
		internal override OM.TrackingType GetInstance(DataRow row, OM.ResultState state)
		{
			return GetObject(row, state);
		}

		protected override OM.TrackingType GetObject(DataRow row, OM.ResultState state)
		{
			if (row == null) return base.GetObject(null, state);
				
			OM.TrackingType result = CreateInternalInstance(state);
			GetFolderCategory(row, result);
			result.EndBinding();
			return result;
		}
		internal OM.TrackingType GetTrackingType(DataRow row, OM.ResultState state)
		{
			return GetObject(row, state);
		}
	}
}
