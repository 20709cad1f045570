/*
 * Maps a result row into a Support record. The record holds the Created/Modified audit fields,
 * links to a user, a dealer and a licence, a start and end window with a duration, several small
 * integer codes, product details and free text. A null row is passed to the base GetObject.
 */
#region

using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

#endregion

namespace Obdalin.CYTELIO.DAL.Global
{
    public class SupportDAO : BaseGlobalDAO<Support>
    {
        #region Object creation

        protected override Support GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            var obj = new Support();
            // Every column assignment stays between BeginBinding(state) and EndBinding().
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[Support.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[Support.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[Support.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[Support.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[Support.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[Support.Names.CreatedBy]);
            obj.User_Id = DbConverter.ToGuid(row[Support.Names.User_Id]);
            obj.Dealer_Id = DbConverter.ToGuid(row[Support.Names.Dealer_Id]);
            obj.Licence_Id = DbConverter.ToGuid(row[Support.Names.Licence_Id]);
            obj.TicketNumber = DbConverter.ToInt32(row[Support.Names.TicketNumber]);
            // StartDatetime uses the required DateTime converter, while EndDatetime and
            // DurationMinutes use nullable ones, so a record can lack both an end and a duration.
            obj.StartDatetime = DbConverter.ToDateTime(row[Support.Names.StartDatetime]);
            obj.EndDatetime = DbConverter.ToDateTimeNullable(row[Support.Names.EndDatetime]);
            obj.DurationMinutes = DbConverter.ToInt32Nullable(row[Support.Names.DurationMinutes]);
            // Type, Media, Product and Status are read as nullable 16-bit integers rather than
            // enums, and stay raw numbers on the object.
            obj.Type = DbConverter.ToInt16Nullable(row[Support.Names.Type]);
            obj.Media = DbConverter.ToInt16Nullable(row[Support.Names.Media]);
            obj.Product = DbConverter.ToInt16Nullable(row[Support.Names.Product]);
            // ProductVersion and Module are kept as plain strings, not numeric codes.
            obj.ProductVersion = DbConverter.ToString(row[Support.Names.ProductVersion]);
            obj.Module = DbConverter.ToString(row[Support.Names.Module]);
            obj.Summary = DbConverter.ToString(row[Support.Names.Summary]);
            obj.Note = DbConverter.ToString(row[Support.Names.Note]);
            obj.Status = DbConverter.ToInt16Nullable(row[Support.Names.Status]);
            
            obj.EndBinding();
            return obj;
        }

        #endregion
    }
}
