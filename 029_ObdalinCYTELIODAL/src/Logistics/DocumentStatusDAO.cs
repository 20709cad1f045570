/*
 * Maps a DataRow into a DocumentStatus entity for BaseDAO<T>, linking the status entry to its
 * document header and status type through Guid columns. A null row goes straight to the base
 * GetObject without reading any column. Otherwise the entity is built and filled inside one
 * BeginBinding/EndBinding pair.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class DocumentStatusDAO: BaseDAO<Obdalin.CYTELIO.OM.Logistics.DocumentStatus>
    {
        #region GetObject

        protected override Obdalin.CYTELIO.OM.Logistics.DocumentStatus  GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Logistics.DocumentStatus item = new Obdalin.CYTELIO.OM.Logistics.DocumentStatus();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[DocumentStatus.Names.Id]);
            item.Version = DbConverter.ToInt32(row[DocumentStatus.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[DocumentStatus.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[DocumentStatus.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[DocumentStatus.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[DocumentStatus.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[DocumentStatus.Names.Folder_Id]);
            item.JournalLogTypeStatus_Id = DbConverter.ToGuid(row[DocumentStatus.Names.JournalLogTypeStatus_Id]);
            item.DocumentHeader_Id = DbConverter.ToGuid(row[DocumentStatus.Names.DocumentHeader_Id]);
            // Date uses the non-nullable converter, unlike the Modified and Created audit dates
            // above, so the entity's Date property has no empty state.
            item.Date = DbConverter.ToDateTime(row[DocumentStatus.Names.Date]);
            // User is read as text, apart from the Guid-typed CreatedBy and ModifiedBy columns.
            item.User = DbConverter.ToString(row[DocumentStatus.Names.User]);
            item.Comment = DbConverter.ToString(row[DocumentStatus.Names.Comment]);
            item.EndBinding();
            return item;
        }
        #endregion
    }
}
