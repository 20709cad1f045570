/*
 * Reads Preference records and merges the global preferences with those of one folder.
 * GetPreferencesGlobal selects the rows whose Folder_Id is null. GetPreferencesByFolder takes that
 * list and appends the rows whose Folder_Id matches the given folder. GetObject converts each row,
 * and it stores the typed values in separate nullable columns next to the Type enum.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    using Preference = Obdalin.CYTELIO.OM.Global.Preference;
	public class PreferenceDAO : BaseGlobalDAO<Preference>
	{		
		public IList<Preference> GetPreferencesGlobal()
		{			
			// Global preferences are the rows with no Folder_Id. The query runs on a fresh
			// PreferenceDAO, so no criteria from this instance carry over.
			return new PreferenceDAO().CreateCriteria().Add(Condition.IsNull(Preference.Names.Folder_Id)).List<Preference>();		
		}		
		public IList<Preference> GetPreferencesByFolder(Guid folderId)
		{			
			IList<Preference> listGlobalPref = GetPreferencesGlobal();			
			// The folder rows are fetched with their own DAO and criteria, separately from the
			// global list.
			IList<Preference> listPrefByFolder = new PreferenceDAO().CreateCriteria().Add(Condition.Eq(Preference.Names.Folder_Id, folderId)).List<Preference>();			
			if (!listPrefByFolder.IsNULLOrEmpty())			
			{				
				// The folder rows are appended only when the list returned is a List<Preference>.
				// With any other IList only the global entries come back. For example, 3 global
				// and 2 folder rows give 5 items, with the global rows first. A key that appears
				// in both lists is kept twice.
				if(listGlobalPref as List<Preference> != null)				
				{					
					(listGlobalPref as List<Preference>).AddRange(listPrefByFolder);				
				}			
			}			
			return listGlobalPref;		
		}
		protected override Preference GetObject(DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			Preference p = new Preference();
			p.BeginBinding(state);
			p.Id = DbConverter.ToGuid(row[Preference.Names.Id]);
			p.Folder_Id = DbConverter.ToGuid(row[Preference.Names.Folder_Id]);
			p.User_Id = DbConverter.ToGuid(row[Preference.Names.User_Id]);
			p.Key = DbConverter.ToString(row[Preference.Names.Key]);
			p.Type = DbConverter.ToEnum <OM.PreferenceType>(Convert.ToString(row[Preference.Names.Type]));
			// Each value column has its own converter, and each one except ValueString,
			// ValueBinary and ValueGuid is nullable. Which column is meaningful is left to the
			// caller together with Type.
			p.ValueInt = DbConverter.ToInt64Nullable(row[Preference.Names.ValueInt]);
			p.ValueDateTime = DbConverter.ToDateTimeNullable(row[Preference.Names.ValueDateTime]);
			p.ValueDecimal = DbConverter.ToDecimalNullable(row[Preference.Names.ValueDecimal]);
			p.ValueString = DbConverter.ToString(row[Preference.Names.ValueString]);
			p.ValueBinary = DbConverter.ToByteArray(row[Preference.Names.ValueBinary]);
			p.ValueGuid = DbConverter.ToGuid(row[Preference.Names.ValueGuid]);
			p.Index = DbConverter.ToInt32Nullable(row[Preference.Names.Index]);
			p.EndBinding();

			return p;
		}
	}
}
