/*
 * Turns one data row into a new JournalLogTypeStatus entity for BaseDAO<JournalLogTypeStatus>. A
 * null row goes to the base implementation. Otherwise the entity is opened with
 * BeginBinding(state) and given the audit fields, JournalLogType_Id, Code, Name and Order. A run
 * of boolean flags follows, and EndBinding closes the entity. Each value is looked up by its
 * constant in JournalLogTypeStatus.Names and converted by DbConverter.
 */
using System;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class JournalLogTypeStatusDAO : BaseDAO<JournalLogTypeStatus>
    {
        protected override JournalLogTypeStatus GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // A null row is passed to the base implementation rather than mapped here.
            if(row == null) return base.GetObject(null, state);
            JournalLogTypeStatus _journaltypestatus = new JournalLogTypeStatus();

            // The caller's result state is applied before any property is assigned.
            _journaltypestatus.BeginBinding(state);
            _journaltypestatus.Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.Id]);
            _journaltypestatus.Version = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.Version]);
            _journaltypestatus.Modified = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.Modified]);
            _journaltypestatus.ModifiedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.ModifiedBy]);
            _journaltypestatus.Created = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.Created]);
            _journaltypestatus.CreatedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.CreatedBy]);
            _journaltypestatus.Folder_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.Folder_Id]);
            // JournalLogType_Id is copied as a Guid only; no JournalLogType object is loaded by
            // this mapping.
            _journaltypestatus.JournalLogType_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.JournalLogType_Id]);
            _journaltypestatus.Code = DbConverter.ToString(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.Code]);
            _journaltypestatus.Name = DbConverter.ToString(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.Name]);
            // Order is read with the non-nullable ToInt32 here, while PayModeDAO reads its Order
            // with ToInt32Nullable.
            _journaltypestatus.Order = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.Order]);
            // The nine flags from IsInitial through IsIgnoredEDI are each read with
            // DbConverter.ToBool; none is mapped as nullable.
            _journaltypestatus.IsInitial = DbConverter.ToBool(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.IsInitial]);
            _journaltypestatus.IsOutput = DbConverter.ToBool(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.IsOutput]);
            _journaltypestatus.IsSigned = DbConverter.ToBool(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.IsSigned]);
            _journaltypestatus.IsNextPartial = DbConverter.ToBool(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.IsNextPartial]);
            _journaltypestatus.IsNextTotal = DbConverter.ToBool(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.IsNextTotal]);
            _journaltypestatus.IsSentByEmail = DbConverter.ToBool(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.IsSentByEmail]);
            _journaltypestatus.IsSentByEDI = DbConverter.ToBool(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.IsSentByEDI]);
            _journaltypestatus.IsGenerated = DbConverter.ToBool(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.IsGenerated]);
            _journaltypestatus.IsIgnoredEDI = DbConverter.ToBool(row[CYTELIO.OM.Logistics.JournalLogTypeStatus.Names.IsIgnoredEDI]);

            // Binding ends only after every flag is set, and then the entity is returned.
            _journaltypestatus.EndBinding();
            return _journaltypestatus;
        }

    }
}
