/*
 * Maps LinkedAccountEntry rows to objects for the global DAL and overrides only GetObject of
 * BaseGlobalDAO. Each entry ties together a provider-in-licence row, a folder, a licence and a
 * user by Guid. It keeps the authentication object and email address as strings.
 */
using Obdalin.CYTELIO.OM.Global;
using System.Data;
using Obdalin.CYTELIO.OM;
using System;

namespace Obdalin.CYTELIO.DAL.Global
{
    #region LinkedAccountEntryDAO

    public class LinkedAccountEntryDAO : BaseGlobalDAO<LinkedAccountEntry>
    {
        protected override LinkedAccountEntry GetObject(DataRow row , ResultState state)
        {
            // Null rows go to the base GetObject; any other row is bound column by column between
            // BeginBinding and EndBinding.
            if (row == null)
                return base.GetObject(row, state);

            LinkedAccountEntry item = new LinkedAccountEntry();
            #region from database
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[LinkedAccountEntry.Names.Id]);
            item.Version = DbConverter.ToInt32(row[LinkedAccountEntry.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[LinkedAccountEntry.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[LinkedAccountEntry.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[LinkedAccountEntry.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[LinkedAccountEntry.Names.CreatedBy]);
            item.LinkedAccountProvidersInLicence_Id = DbConverter.ToGuid(row[LinkedAccountEntry.Names.LinkedAccountProvidersInLicence_Id]);
            item.Folder_Id = DbConverter.ToGuid(row[LinkedAccountEntry.Names.Folder_Id]);
            item.Licence_Id = DbConverter.ToGuid(row[LinkedAccountEntry.Names.Licence_Id]);
            item.User_Id = DbConverter.ToGuid(row[LinkedAccountEntry.Names.User_Id]);
            // AuthenticationObject is kept as a plain string; this layer does not parse it.
            item.AuthenticationObject = DbConverter.ToString(row[LinkedAccountEntry.Names.AuthenticationObject]);
            item.EmailAddress = DbConverter.ToString(row[LinkedAccountEntry.Names.EmailAddress]);
            item.EndBinding();
            #endregion
            return item;
        }
    }
    #endregion
}
