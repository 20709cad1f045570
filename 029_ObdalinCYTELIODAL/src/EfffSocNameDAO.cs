/*
 * Builds an EfffSocName from one DataRow for BaseDAO. Audit columns, the EfffMapping and Language
 * Ids it belongs to, and its Name are copied through DbConverter; a null row goes to the base
 * implementation.
 */
using Obdalin.CYTELIO.OM;
using System;
using System.Data;
using Newtonsoft.Json;

namespace Obdalin.CYTELIO.DAL
{
    public class EfffSocNameDAO : BaseDAO<EfffSocName>
    {
        protected override EfffSocName GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            EfffSocName efffSocName = new EfffSocName();
            efffSocName.BeginBinding(state);

            efffSocName.Id = DbConverter.ToGuid(row[EfffSocName.Names.Id]);
            efffSocName.Version = DbConverter.ToInt32(row[EfffSocName.Names.Version]);
            efffSocName.Modified = DbConverter.ToDateTimeNullable(row[EfffSocName.Names.Modified]);
            efffSocName.ModifiedBy = DbConverter.ToGuid(row[EfffSocName.Names.ModifiedBy]);
            efffSocName.Created = DbConverter.ToDateTimeNullable(row[EfffSocName.Names.Created]);
            efffSocName.CreatedBy = DbConverter.ToGuid(row[EfffSocName.Names.CreatedBy]);
            // EfffMapping_Id and Language_Id are kept as raw Guids; no related object is loaded
            // here.
            efffSocName.EfffMapping_Id = DbConverter.ToGuid(row[EfffSocName.Names.EfffMapping_Id]);
            efffSocName.Language_Id = DbConverter.ToGuid(row[EfffSocName.Names.Language_Id]);
            efffSocName.Name = DbConverter.ToString(row[EfffSocName.Names.Name]);

            // EndBinding closes the BeginBinding opened with the row's state, once all columns are
            // assigned.
            efffSocName.EndBinding();
            return efffSocName;
        }
    }
}
