/*
 * Maps DataRow columns into Folder_LanguageThird objects. After each save or update, it asks the
 * current DAL context, when present, to refresh its third-party languages.
 */
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class Folder_LanguageThirdDAO : BaseDAO<Folder_LanguageThird>
	{
		protected override bool OnAfterSaveOrUpdate(Folder_LanguageThird savedObject)
		{
			// The null check keeps a save from failing when no context is active.
			if (DALEngine.CurrentContext != null)
			   DALEngine.CurrentContext.RefreshThirdLanguages(false);

			return base.OnAfterSaveOrUpdate(savedObject);
		}
		protected override Folder_LanguageThird GetObject(System.Data.DataRow row, ResultState state)
		{
			if (row == null) return base.GetObject(null, state);

			Folder_LanguageThird retVal = new Folder_LanguageThird();

		// Order is read with ToInt32, not the nullable converter.
		retVal.BeginBinding(state);

		retVal.Id = DbConverter.ToGuid(row[Folder_LanguageThird.Names.Id]);
		retVal.Folder_Id = DbConverter.ToGuid(row[Folder_LanguageThird.Names.Folder_Id]);
		retVal.Language_Id = DbConverter.ToGuid(row[Folder_LanguageThird.Names.Language_Id]);
		retVal.Order = DbConverter.ToInt32(row[Folder_LanguageThird.Names.Order]);

		retVal.EndBinding();

			return retVal;
		}
	}
}
