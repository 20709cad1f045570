/*
 * Turns one data row into a new Tariff entity for BaseDAO<Tariff>. A null row goes to the base
 * implementation. Otherwise the entity is opened with BeginBinding(state), given its audit fields,
 * Currency_Id, Code, Name and Index, and closed with EndBinding.
 */
using System;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class TariffDAO : BaseDAO<Tariff>
    {
        protected override Tariff GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // A null row is delegated to the base implementation.
            if(row == null) return base.GetObject(null, state);
            Tariff _tariff = new Tariff();

            _tariff.BeginBinding(state);
            _tariff.Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Tariff.Names.Id]);
            _tariff.Version = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.Tariff.Names.Version]);
            _tariff.Modified = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.Tariff.Names.Modified]);
            _tariff.ModifiedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Tariff.Names.ModifiedBy]);
            _tariff.Created = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.Tariff.Names.Created]);
            _tariff.CreatedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Tariff.Names.CreatedBy]);
            _tariff.Folder_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Tariff.Names.Folder_Id]);
            // Currency_Id is copied as a Guid only; no currency object is loaded here.
            _tariff.Currency_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.Tariff.Names.Currency_Id]);
            _tariff.Code = DbConverter.ToString(row[CYTELIO.OM.Logistics.Tariff.Names.Code]);
            _tariff.Name = DbConverter.ToString(row[CYTELIO.OM.Logistics.Tariff.Names.Name]);
            // Index is read with the non-nullable ToInt32; besides Version, it is the only integer
            // in this mapping.
            _tariff.Index = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.Tariff.Names.Index]);

            // EndBinding closes the binding opened with the caller's state.
            _tariff.EndBinding();
            return _tariff;
        }

    }
}
