/*
 * Builds LinkedAccountProvider objects from global data rows by overriding GetObject of
 * BaseGlobalDAO. A null row is passed to the base implementation. Otherwise each column is copied
 * between BeginBinding and EndBinding, from the audit fields through the client credentials,
 * enabled flag and host.
 */
using Obdalin.CYTELIO.OM.Global;
using System.Data;
using Obdalin.CYTELIO.OM;
using System;

namespace Obdalin.CYTELIO.DAL.Global
{
    #region LinkedAccountProviderDAO

    public class LinkedAccountProviderDAO : BaseGlobalDAO<LinkedAccountProvider>
    {
        protected override LinkedAccountProvider GetObject(DataRow row , ResultState state)
        {
            if (row == null)
                return base.GetObject(row, state);

            LinkedAccountProvider item = new LinkedAccountProvider();
            #region from database
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[LinkedAccountProvider.Names.Id]);
            item.Version = DbConverter.ToInt32(row[LinkedAccountProvider.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[LinkedAccountProvider.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[LinkedAccountProvider.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[LinkedAccountProvider.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[LinkedAccountProvider.Names.CreatedBy]);
            item.Code = DbConverter.ToString(row[LinkedAccountProvider.Names.Code]);
            item.Name = DbConverter.ToString(row[LinkedAccountProvider.Names.Name]);
            // ClientId and ClientSecret are read as plain strings with DbConverter.ToString, and
            // this DAO applies no transformation to them.
            item.ClientId = DbConverter.ToString(row[LinkedAccountProvider.Names.ClientId]);
            item.ClientSecret = DbConverter.ToString(row[LinkedAccountProvider.Names.ClientSecret]);
            // IsEnabled is read with ToBool, so the provider's enabled state comes straight from
            // the column.
            item.IsEnabled = DbConverter.ToBool(row[LinkedAccountProvider.Names.IsEnabled]);
            item.Host = DbConverter.ToString(row[LinkedAccountProvider.Names.Host]);
            item.EndBinding();
            #endregion
            return item;
        }
    }
    #endregion
}
