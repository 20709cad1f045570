/*
 * Maps one database row to an InstallationToken. A null row defers to the base reader. Otherwise a
 * new object is bound with the result state, each column is copied through DbConverter, and
 * binding is closed before the object is returned. The public and private key columns are read as
 * plain strings, with no further processing.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;


namespace Obdalin.CYTELIO.DAL.Global
{
	public class InstallationTokenDAO : BaseGlobalDAO<InstallationToken>
	{

		#region IInternalReadDAO

		protected override InstallationToken GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);

			InstallationToken installationToken = new InstallationToken();
			// Every property assignment sits between BeginBinding and EndBinding, and a new column
			// belongs inside that pair.
			installationToken.BeginBinding(state);
			installationToken.Id = DbConverter.ToGuid(row[InstallationToken.Names.Id]);
			installationToken.Version = DbConverter.ToInt32(row[InstallationToken.Names.Version]);
			installationToken.LicenceToken_Id = DbConverter.ToGuid(row[InstallationToken.Names.LicenceToken_Id]);
			installationToken.Host_Id = DbConverter.ToGuid(row[InstallationToken.Names.Host_Id]);
			installationToken.ComputerCode = DbConverter.ToString(row[InstallationToken.Names.ComputerCode]);
			installationToken.ComputerDetail = DbConverter.ToString(row[InstallationToken.Names.ComputerDetail]);
			installationToken.SenderPublicKey = DbConverter.ToString(row[InstallationToken.Names.SenderPublicKey]);
			installationToken.SenderPrivateKey = DbConverter.ToString(row[InstallationToken.Names.SenderPrivateKey]);
			installationToken.ReceiverPublicKey = DbConverter.ToString(row[InstallationToken.Names.ReceiverPublicKey]);
			installationToken.ReceiverPrivateKey = DbConverter.ToString(row[InstallationToken.Names.ReceiverPrivateKey]);
			// Expired, Created and Modified use ToDateTimeNullable, so these properties are
			// nullable dates.
			installationToken.Expired = DbConverter.ToDateTimeNullable(row[InstallationToken.Names.Expired]);
			installationToken.Created = DbConverter.ToDateTimeNullable(row[InstallationToken.Names.Created]);
			installationToken.Modified = DbConverter.ToDateTimeNullable(row[InstallationToken.Names.Modified]);
            installationToken.EndBinding();
			return installationToken;
		}

		#endregion

    }
}
