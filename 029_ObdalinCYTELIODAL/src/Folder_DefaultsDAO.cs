/*
 * Turns a DataRow into a Folder_Defaults object that holds the folder Id and five category or type
 * Ids, all read as Guids.
 */
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class Folder_DefaultsDAO : BaseDAO<Folder_Defaults>
	{
		protected override Folder_Defaults GetObject(System.Data.DataRow row, ResultState state)
		{
			// A null row is passed to the base implementation, which decides the result.
			if (row == null) return base.GetObject(null, state);

			Folder_Defaults retVal = new Folder_Defaults();

		// Seven columns are copied between BeginBinding and EndBinding. The DataRow string indexer
		// throws if a named column is absent from the row's table.
		retVal.BeginBinding(state);

		retVal.Folder_Id = DbConverter.ToGuid(row[Folder_Defaults.Names.Folder_Id]);
		retVal.CustomerCategory_Id = DbConverter.ToGuid(row[Folder_Defaults.Names.CustomerCategory_Id]);
		retVal.SupplierCategory_Id = DbConverter.ToGuid(row[Folder_Defaults.Names.SupplierCategory_Id]);
		retVal.ALCategory_Id = DbConverter.ToGuid(row[Folder_Defaults.Names.ALCategory_Id]);
		retVal.GLCategory_Id = DbConverter.ToGuid(row[Folder_Defaults.Names.GLCategory_Id]);
		retVal.CentralAccountType_Id = DbConverter.ToGuid(row[Folder_Defaults.Names.CentralAccountType_Id]);
		retVal.Id = DbConverter.ToGuid(row[Folder_Defaults.Names.Id]);

		retVal.EndBinding();

			return retVal;
		}
	}
}
