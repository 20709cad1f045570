using System;
using System.Data;
using System.Data.Common;
using Obdalin.CYTELIO.OM;


namespace Obdalin.CYTELIO.DAL
{
	public class LanguageDAO : BaseDAO<Language>
	{
		/// <summary>
		/// Maps a row to a Language, including Code, ZALRINEXCode and the English and native names. A
		/// null row is handed to the base implementation.
		/// </summary>
		protected override Language GetObject(DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			Language result = new Language();
			result.BeginBinding(state);       
			result.Id = row[Language.Names.Id].ToGuid();
			result.Version = row[Language.Names.Version].ToInt32();
			result.Modified = row[Language.Names.Modified].ToDateTimeNullable();
			result.ModifiedBy = row[Language.Names.ModifiedBy].ToGuid();
			result.Created = row[Language.Names.Created].ToDateTimeNullable();
			result.CreatedBy = row[Language.Names.CreatedBy].ToGuid();
			result.Folder_Id = row[Language.Names.Folder_Id].ToGuid();
			result.Code = DbConverter.ToString(row[Language.Names.Code]);
			result.ZALRINEXCode = DbConverter.ToString(row[Language.Names.ZALRINEXCode]);
			result.Name = DbConverter.ToString(row[Language.Names.Name]);
			result.NameNative = DbConverter.ToString(row[Language.Names.NameNative]);
			result.EndBinding();
			return result;
		}
	}
}
