/*
 * Reads the folder categories whose IType is "9" and maps each row with the shared
 * GetFolderCategory routine.
 */
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL
{
	#region CashHeaderCategoryDAO

	public class CashHeaderCategoryDAO : FolderCategoryGenericDAO<CashHeaderCategory>
	{
		/// <summary>
		/// Added to queries as a default condition, so only rows with IType "9" are returned.
		/// </summary>
		protected override IList<Condition> GetDefaultFilter()
		{
			return new List<Condition>() { Condition.Eq(FolderCategory.Names.IType, "9") };
		}

		internal override CashHeaderCategory GetInstance(System.Data.DataRow row, ResultState state)
		{
			return this.GetObject(row, state);
		}
		protected override CashHeaderCategory GetObject(DataRow row, ResultState state)
		{
			if (row == null) return base.GetObject(null, state);
			// CreateInternalInstance receives the state, and EndBinding closes the binding once
			// GetFolderCategory has filled the fields.
			var obj = CreateInternalInstance(state);
			this.GetFolderCategory(row, obj);
			obj.EndBinding();
			return obj;
		}

		internal CashHeaderCategory GetCashHeaderCategory(DataRow row, ResultState state)
		{
			return this.GetObject(row, state);
		}
    }

	#endregion
}
