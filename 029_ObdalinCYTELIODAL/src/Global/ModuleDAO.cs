/*
 * Converts a database row into a Module object by overriding the row conversion of BaseGlobalDAO.
 * A null row is handed back to the base implementation. Otherwise each column is bound between
 * BeginBinding and EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class ModuleDAO : BaseGlobalDAO<Module>
	{
		protected override Module GetObject(DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}
			Module m = new Module();
			m.BeginBinding(state);
            m.Id = DbConverter.ToGuid(row[Module.Names.Id]);
			m.Version = DbConverter.ToInt32(row[Module.Names.Version]);
			m.Modified = DbConverter.ToDateTimeNullable(row[Module.Names.Modified]);
			m.ModifiedBy = DbConverter.ToGuid(row[Module.Names.ModifiedBy]);
			m.Created = DbConverter.ToDateTimeNullable(row[Module.Names.Created]);
			m.CreatedBy = DbConverter.ToGuid(row[Module.Names.CreatedBy]);
			m.AddIn = DbConverter.ToString(row[Module.Names.AddIn]);
			m.Name = DbConverter.ToString(row[Module.Names.Name]);
			m.AssemblyName = DbConverter.ToString(row[Module.Names.AssemblyName]);
			m.Description = DbConverter.ToString(row[Module.Names.Description]);
			m.Author = DbConverter.ToString(row[Module.Names.Author]);
            // Type is stored as text. Convert.ToString reads it and DbConverter.ToEnum then parses
            // it into OM.ModuleType.
            m.Type = DbConverter.ToEnum <OM.ModuleType>(Convert.ToString(row[Module.Names.Type]));
			m.Category = DbConverter.ToInt32(row[Module.Names.Category]);
			// The lower-case deleted column and property are bound as a boolean flag.
			m.deleted = DbConverter.ToBool(row[Module.Names.deleted]);
			m.EndBinding();
			return m;
		}
	}
}
