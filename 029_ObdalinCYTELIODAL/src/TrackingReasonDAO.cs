/*
 * Loads tracking reasons as folder categories, filtered by default to IType "6", and fills each
 * one from the shared folder-category columns.
 */
using System.Collections.Generic;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
	public class TrackingReasonDAO : FolderCategoryGenericDAO<OM.TrackingReason>
	{
		protected override IList<Condition> GetDefaultFilter()
		{
			return new List<Condition> { Condition.Eq(OM.FolderCategory.Names.IType, "6") };
		}

		/// <summary>
		/// GetInstance and GetTrackingReason both forward to GetObject, so a null row reaches the
		/// base GetObject either way.
		/// </summary>
		internal override OM.TrackingReason GetInstance(DataRow row, OM.ResultState state)
		{
			return GetObject(row, state);
		}

		protected override OM.TrackingReason GetObject(DataRow row, OM.ResultState state)
		{
			if (row == null) return base.GetObject(null, state);
				
			OM.TrackingReason result = CreateInternalInstance(state);
			GetFolderCategory(row, result);
			result.EndBinding();
			return result;
		}
		internal OM.TrackingReason GetTrackingReason(DataRow row, OM.ResultState state)
		{
			return GetObject(row, state);
		}
	}
}
