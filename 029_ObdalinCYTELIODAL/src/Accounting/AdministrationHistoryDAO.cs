/*
 * Builds an AdministrationHistory object from one DataRow by overriding BaseDAO's GetObject. It
 * reads each column by its AdministrationHistory.Names constant and converts it with DbConverter.
 * The object then carries the book-period range, document type, amounts, file names and flags read
 * from that row.
 */
using System.Data;

using Ionic.Zip;

using Newtonsoft.Json;

using Obdalin.CYTELIO.DAL.Global;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class AdministrationHistoryDAO : BaseDAO<AdministrationHistory>
    {
        #region BaseDAO methods

        protected override AdministrationHistory GetObject(DataRow row, ResultState state)
        {
            // With no row there is nothing to map, so the null goes to the base GetObject together
            // with the state.
            if (row == null)
                return base.GetObject(null, state);

            var administrationHistory = new AdministrationHistory();
            // Assignments are wrapped in BeginBinding(state) and EndBinding(), the same bracket
            // the other DAOs use; any column added later belongs between these two calls.
            administrationHistory.BeginBinding(state);
            administrationHistory.Id = DbConverter.ToGuid(row[AdministrationHistory.Names.Id]);
            administrationHistory.Version = DbConverter.ToInt32(row[AdministrationHistory.Names.Version]);
            administrationHistory.Modified = DbConverter.ToDateTimeNullable(row[AdministrationHistory.Names.Modified]);
            administrationHistory.ModifiedBy = DbConverter.ToGuid(row[AdministrationHistory.Names.ModifiedBy]);
            administrationHistory.Created = DbConverter.ToDateTimeNullable(row[AdministrationHistory.Names.Created]);
            administrationHistory.CreatedBy = DbConverter.ToGuid(row[AdministrationHistory.Names.CreatedBy]);
            administrationHistory.Folder_Id = DbConverter.ToGuid(row[AdministrationHistory.Names.Folder_Id]);
            // Both ends of the book-period range are read with the non-nullable Guid converter,
            // unlike RelatedYear and the amounts, which use nullable converters.
            administrationHistory.BookPeriodFrom_Id = DbConverter.ToGuid(row[AdministrationHistory.Names.BookPeriodFrom_Id]);
            administrationHistory.BookPeriodTo_Id = DbConverter.ToGuid(row[AdministrationHistory.Names.BookPeriodTo_Id]);
            // DocumentType is read with ToInt16, so the property receives a short; widening the
            // column needs a matching converter change here.
            administrationHistory.DocumentType = DbConverter.ToInt16(row[AdministrationHistory.Names.DocumentType]);
            administrationHistory.RelatedYear = DbConverter.ToInt32Nullable(row[AdministrationHistory.Names.RelatedYear]);
            // Amount and AmountVAT both go through the nullable decimal converter, so either one
            // can hold no value independently of the other.
            administrationHistory.Amount = DbConverter.ToDecimalNullable(row[AdministrationHistory.Names.Amount]);
            administrationHistory.AmountVAT = DbConverter.ToDecimalNullable(row[AdministrationHistory.Names.AmountVAT]);
            administrationHistory.FileName = DbConverter.ToString(row[AdministrationHistory.Names.FileName]);
            administrationHistory.AcknowledgmentFileName = DbConverter.ToString(row[AdministrationHistory.Names.AcknowledgmentFileName]);
            administrationHistory.IsDefault = DbConverter.ToBool(row[AdministrationHistory.Names.IsDefault]);
            administrationHistory.IsOfficial = DbConverter.ToBool(row[AdministrationHistory.Names.IsOfficial]);
            administrationHistory.IsTemporary = DbConverter.ToBool(row[AdministrationHistory.Names.IsTemporary]);
            administrationHistory.IsAddedByUser = DbConverter.ToBool(row[AdministrationHistory.Names.IsAddedByUser]);
            // EndBinding closes the bracket opened by BeginBinding before the finished object is
            // returned to the base DAO.
            administrationHistory.EndBinding();
            return administrationHistory;
        }

        #endregion
    }
}
