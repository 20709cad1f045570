/*
 * Builds a DocumentTerm entity from a DataRow for BaseDAO<T>. Each term row links a document
 * header to a pay code and carries a due date, a rate and an amount to pay. Null rows are handed
 * to the base GetObject; otherwise the fields are bound between BeginBinding and EndBinding.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class DocumentTermDAO: BaseDAO<Obdalin.CYTELIO.OM.Logistics.DocumentTerm>
    {
        #region GetObject

        protected override Obdalin.CYTELIO.OM.Logistics.DocumentTerm  GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Logistics.DocumentTerm item = new Obdalin.CYTELIO.OM.Logistics.DocumentTerm();
            // The incoming state goes to BeginBinding before any property is set, so any new
            // column read belongs between this call and EndBinding.
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[DocumentTerm.Names.Id]);
            item.Version = DbConverter.ToInt32(row[DocumentTerm.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[DocumentTerm.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[DocumentTerm.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[DocumentTerm.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[DocumentTerm.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[DocumentTerm.Names.Folder_Id]);
            item.DocumentHeader_Id = DbConverter.ToGuid(row[DocumentTerm.Names.DocumentHeader_Id]);
            item.PayCode_Id = DbConverter.ToGuid(row[DocumentTerm.Names.PayCode_Id]);
            // DueDate, Rate and ToPay all use non-nullable converters.
            item.DueDate = DbConverter.ToDateTime(row[DocumentTerm.Names.DueDate]);
            item.Rate = DbConverter.ToDecimal(row[DocumentTerm.Names.Rate]);
            item.ToPay = DbConverter.ToDecimal(row[DocumentTerm.Names.ToPay]);
            item.EndBinding();
            return item;
        }
        #endregion
    }
}
