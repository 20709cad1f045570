/*
 * Maps a DataRow onto a DebitNoteStatus for BaseGlobalDAO. Each column is read by its name in
 * DebitNoteStatus.Names and converted with DbConverter between BeginBinding and EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class DebitNoteStatusDAO : BaseGlobalDAO<DebitNoteStatus>
    {
        protected override DebitNoteStatus GetObject(DataRow row, ResultState state)
        {
            // Null rows are passed to the base GetObject, as in the other DAOs.
            if (row == null)
                return base.GetObject(null, state);

            DebitNoteStatus o = new DebitNoteStatus();
            o.BeginBinding(state);
            o.Id = DbConverter.ToGuid(row[DebitNoteStatus.Names.Id]);
            o.Version = DbConverter.ToInt32(row[DebitNoteStatus.Names.Version]);
            o.Modified = DbConverter.ToDateTimeNullable(row[DebitNoteStatus.Names.Modified]);
            o.ModifiedBy = DbConverter.ToGuid(row[DebitNoteStatus.Names.ModifiedBy]);
            o.Created = DbConverter.ToDateTimeNullable(row[DebitNoteStatus.Names.Created]);
            o.CreatedBy = DbConverter.ToGuid(row[DebitNoteStatus.Names.CreatedBy]);
            o.DebitNoteHeader_Id = DbConverter.ToGuid(row[DebitNoteStatus.Names.DebitNoteHeader_Id]);
            // Date uses the non-nullable conversion, unlike Modified and Created.
            o.Date = DbConverter.ToDateTime(row[DebitNoteStatus.Names.Date]);
            // Status is first turned into a string by Convert.ToString, then
            // DbConverter.ToEnum<DebitStatus> resolves the enum from that text.
            o.Status = DbConverter.ToEnum<DebitStatus>(Convert.ToString(row[DebitNoteStatus.Names.Status]));
            o.User = DbConverter.ToString(row[DebitNoteStatus.Names.User]);
            o.Comment = DbConverter.ToString(row[DebitNoteStatus.Names.Comment]);

            o.EndBinding();
            return o;
        }
    }
}
