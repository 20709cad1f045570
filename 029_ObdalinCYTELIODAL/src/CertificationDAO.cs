/*
 * Reads the folder categories whose IType is "H" and fills each one through the shared
 * folder-category mapping.
 */
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL
{
	#region CertificationDAO

	public class CertificationDAO : FolderCategoryGenericDAO<Certification>
	{
		protected override IList<Condition> GetDefaultFilter()
		{
			// The default filter restricts every query to rows with IType "H".
			return new List<Condition>() { Condition.Eq(FolderCategory.Names.IType, "H") };
		}

		internal override Certification GetInstance(System.Data.DataRow row, ResultState state)
		{
			return this.GetObject(row, state);
		}
		protected override Certification GetObject(DataRow row, ResultState state)
		{
			if (row == null) return base.GetObject(null, state);
			// Creates the instance with the given state, maps it, then calls EndBinding.
			var obj = CreateInternalInstance(state);
			this.GetFolderCategory(row, obj);
			obj.EndBinding();
			return obj;
		}

		internal Certification GetCertification(DataRow row, ResultState state)
		{
			return this.GetObject(row, state);
		}
    }

	#endregion
}
