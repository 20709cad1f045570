/*
 * Turns one data row into a new JournalLogTypeNext entity for BaseDAO<JournalLogTypeNext>. It
 * follows the same pattern as the other DAOs here: a null row goes to the base, otherwise the
 * entity is opened with BeginBinding(state), filled column by column through DbConverter, and
 * closed with EndBinding.
 */
using System;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class JournalLogTypeNextDAO : BaseDAO<JournalLogTypeNext>
    {
        protected override JournalLogTypeNext GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // A null row is delegated to the base implementation.
            if(row == null) return base.GetObject(null, state);
            JournalLogTypeNext _journaltypenext = new JournalLogTypeNext();

            _journaltypenext.BeginBinding(state);
            _journaltypenext.Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogTypeNext.Names.Id]);
            _journaltypenext.Version = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.JournalLogTypeNext.Names.Version]);
            _journaltypenext.Modified = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.JournalLogTypeNext.Names.Modified]);
            _journaltypenext.ModifiedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogTypeNext.Names.ModifiedBy]);
            _journaltypenext.Created = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.JournalLogTypeNext.Names.Created]);
            _journaltypenext.CreatedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogTypeNext.Names.CreatedBy]);
            _journaltypenext.Folder_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogTypeNext.Names.Folder_Id]);
            // Each row carries two type ids, ParentType_Id and NextType_Id, plus an Order value.
            // Only the Guids are copied; neither type object is loaded here.
            _journaltypenext.ParentType_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogTypeNext.Names.ParentType_Id]);
            _journaltypenext.NextType_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogTypeNext.Names.NextType_Id]);
            _journaltypenext.Order = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.JournalLogTypeNext.Names.Order]);
            // Transformation is read as text and parsed into TransformationType by
            // DbConverter.ToEnum.
            _journaltypenext.Transformation = DbConverter.ToEnum<CYTELIO.OM.TransformationType>(Convert.ToString(row[CYTELIO.OM.Logistics.JournalLogTypeNext.Names.Transformation]));

            // EndBinding closes the binding opened with the caller's state just before the entity
            // is returned.
            _journaltypenext.EndBinding();
            return _journaltypenext;
        }

    }
}
