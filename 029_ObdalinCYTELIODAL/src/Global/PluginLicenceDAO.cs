/*
 * Converts a database row into a PluginLicence, or defers to the base reader for a null row. Each
 * column is copied through DbConverter between BeginBinding and EndBinding. The object's
 * identifiers are Guids, the plugin details and activation key are strings, and the validity
 * bounds are nullable dates.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;


namespace Obdalin.CYTELIO.DAL.Global
{
	public class PluginLicenceDAO : BaseGlobalDAO<PluginLicence>
	{

		#region IInternalReadDAO

		protected override PluginLicence GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);

			PluginLicence pluginLicence = new PluginLicence();
			pluginLicence.BeginBinding(state);
			pluginLicence.Id = DbConverter.ToGuid(row[PluginLicence.Names.Id]);
			pluginLicence.Version = DbConverter.ToInt32(row[PluginLicence.Names.Version]);
			pluginLicence.Modified = DbConverter.ToDateTimeNullable(row[PluginLicence.Names.Modified]);
			pluginLicence.ModifiedBy = DbConverter.ToGuid(row[PluginLicence.Names.ModifiedBy]);
			pluginLicence.Created = DbConverter.ToDateTimeNullable(row[PluginLicence.Names.Created]);
			pluginLicence.CreatedBy = DbConverter.ToGuid(row[PluginLicence.Names.CreatedBy]);
			pluginLicence.Licence_Id = DbConverter.ToGuid(row[PluginLicence.Names.Licence_Id]);
			pluginLicence.Dealer_Id = DbConverter.ToGuid(row[PluginLicence.Names.Dealer_Id]);
			// Licence_Id, Dealer_Id and InstalledAssembly_Id are each read as Guids.
			pluginLicence.InstalledAssembly_Id = DbConverter.ToGuid(row[PluginLicence.Names.InstalledAssembly_Id]);
			pluginLicence.PluginName = DbConverter.ToString(row[PluginLicence.Names.PluginName]);
			pluginLicence.PluginVersion = DbConverter.ToString(row[PluginLicence.Names.PluginVersion]);
			// Modules is kept as a single string, with no parsing here.
			pluginLicence.Modules = DbConverter.ToString(row[PluginLicence.Names.Modules]);
			pluginLicence.ValidFrom = DbConverter.ToDateTimeNullable(row[PluginLicence.Names.ValidFrom]);
			// Uses the property and column name ValueTo exactly as the object model declares it.
			// Like ValidFrom, it is nullable.
			pluginLicence.ValueTo = DbConverter.ToDateTimeNullable(row[PluginLicence.Names.ValueTo]);
			pluginLicence.ActivationKey = DbConverter.ToString(row[PluginLicence.Names.ActivationKey]);
            pluginLicence.EndBinding();
			return pluginLicence;
		}

		#endregion

    }
}
