/*
 * Converts a database row into a LinkedAccountProvidersInLicence object, which links a licence to
 * a linked account provider and carries three enable flags (folders, licence, users). GetObject
 * overrides the row conversion inherited from BaseGlobalDAO. All of the field assignments sit
 * between BeginBinding and EndBinding on the new object.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
	public class LinkedAccountProvidersInLicenceDAO : BaseGlobalDAO<LinkedAccountProvidersInLicence>
	{
		protected override LinkedAccountProvidersInLicence GetObject(DataRow row, ResultState state)
		{
			// When there is no row, the base implementation decides what is returned, and no new
			// object is built here.
			if (row == null)
			{
				return base.GetObject(null, state);
			}
			LinkedAccountProvidersInLicence linkedAccountProvidersInLicence = new LinkedAccountProvidersInLicence();
			// BeginBinding takes the caller's result state before any property is set. Any column
			// added later belongs between this call and EndBinding.
			linkedAccountProvidersInLicence.BeginBinding(state);
			linkedAccountProvidersInLicence.Id = DbConverter.ToGuid(row[LinkedAccountProvidersInLicence.Names.Id]);
			linkedAccountProvidersInLicence.Version = DbConverter.ToInt32(row[LinkedAccountProvidersInLicence.Names.Version]);
			// Modified and Created are read as nullable dates. The Id, ModifiedBy, CreatedBy and
			// both foreign-key columns are read as Guids.
			linkedAccountProvidersInLicence.Modified = DbConverter.ToDateTimeNullable(row[LinkedAccountProvidersInLicence.Names.Modified]);
			linkedAccountProvidersInLicence.ModifiedBy = DbConverter.ToGuid(row[LinkedAccountProvidersInLicence.Names.ModifiedBy]);
			linkedAccountProvidersInLicence.Created = DbConverter.ToDateTimeNullable(row[LinkedAccountProvidersInLicence.Names.Created]);
			linkedAccountProvidersInLicence.CreatedBy = DbConverter.ToGuid(row[LinkedAccountProvidersInLicence.Names.CreatedBy]);
			linkedAccountProvidersInLicence.Licence_Id = DbConverter.ToGuid(row[LinkedAccountProvidersInLicence.Names.Licence_Id]);
			linkedAccountProvidersInLicence.LinkedAccountProvider_Id = DbConverter.ToGuid(row[LinkedAccountProvidersInLicence.Names.LinkedAccountProvider_Id]);
			// Each of the three enable flags is converted separately with DbConverter.ToBool, so
			// each column can differ from the others.
			linkedAccountProvidersInLicence.IsEnabledForFolders = DbConverter.ToBool(row[LinkedAccountProvidersInLicence.Names.IsEnabledForFolders]);
			linkedAccountProvidersInLicence.IsEnabledForLicence = DbConverter.ToBool(row[LinkedAccountProvidersInLicence.Names.IsEnabledForLicence]);
			linkedAccountProvidersInLicence.IsEnabledForUsers = DbConverter.ToBool(row[LinkedAccountProvidersInLicence.Names.IsEnabledForUsers]);
			linkedAccountProvidersInLicence.EndBinding();
			return linkedAccountProvidersInLicence;
		}
	}
}
