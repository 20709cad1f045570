/*
 * Maps DataRow columns into Folder_LanguageReporting objects. After each save or update, it asks
 * the current DAL context, if there is one, to refresh its reporting languages.
 */
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class Folder_LanguageReportingDAO : BaseDAO<Folder_LanguageReporting>
	{
		protected override bool OnAfterSaveOrUpdate(Folder_LanguageReporting savedObject)
		{
            // The context may be null, so the refresh is skipped rather than throwing. It runs
            // before the base hook's result is returned.
            if (DALEngine.CurrentContext != null)
                DALEngine.CurrentContext.RefreshReportingLanguages(false);

			return base.OnAfterSaveOrUpdate(savedObject);
		}
		protected override Folder_LanguageReporting GetObject(System.Data.DataRow row, ResultState state)
		{
			if (row == null) return base.GetObject(null, state);

			Folder_LanguageReporting retVal = new Folder_LanguageReporting();

		// Three Guid columns and the integer Order are read between BeginBinding and EndBinding.
		retVal.BeginBinding(state);

		retVal.Id = DbConverter.ToGuid(row[Folder_LanguageReporting.Names.Id]);
		retVal.Folder_Id = DbConverter.ToGuid(row[Folder_LanguageReporting.Names.Folder_Id]);
		retVal.Language_Id = DbConverter.ToGuid(row[Folder_LanguageReporting.Names.Language_Id]);
		retVal.Order = DbConverter.ToInt32(row[Folder_LanguageReporting.Names.Order]);

		retVal.EndBinding();

			return retVal;
		}
	}
}
