/*
 * Turns a DataRow into a Folder_LanguageVat object by copying three Guid columns: its Id, the
 * folder and the language.
 */
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class Folder_LanguageVatDAO : BaseDAO<Folder_LanguageVat>
	{
		protected override Folder_LanguageVat GetObject(System.Data.DataRow row, ResultState state)
		{
			if (row == null) return base.GetObject(null, state);

			Folder_LanguageVat retVal = new Folder_LanguageVat();

		// Unlike the other folder language mappings, this one has no Order column and no
		// after-save refresh hook.
		retVal.BeginBinding(state);

		retVal.Id = DbConverter.ToGuid(row[Folder_LanguageVat.Names.Id]);
		retVal.Folder_Id = DbConverter.ToGuid(row[Folder_LanguageVat.Names.Folder_Id]);
		retVal.Language_Id = DbConverter.ToGuid(row[Folder_LanguageVat.Names.Language_Id]);

		retVal.EndBinding();

			return retVal;
		}
	}
}
