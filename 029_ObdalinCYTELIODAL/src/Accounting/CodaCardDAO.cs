/*
 * Turns one DataRow into a CodaCard for the generic base data-access class. Each column is looked
 * up by its key in CodaCard.Names, converted with the DbConverter method for its type and assigned
 * between BeginBinding and EndBinding. A null row is left to the base implementation.
 */
namespace Obdalin.CYTELIO.DAL.Accounting
{

    using System.Data;
    using Obdalin.CYTELIO.OM;
    using Obdalin.CYTELIO.OM.Accounting;

    public class CodaCardDAO : BaseDAO<CodaCard>
    {
        protected override CodaCard GetObject(DataRow row, ResultState state)
        {
            // For a null row the base result is returned and no CodaCard is built.
            if(row == null) return base.GetObject(null, state);
            CodaCard _CodaCard = new CodaCard();
            // Keep every assignment below between this call and EndBinding.
            _CodaCard.BeginBinding(state);
            _CodaCard.Id = DbConverter.ToGuid(row[CodaCard.Names.Id]);
            _CodaCard.Version = DbConverter.ToInt32(row[CodaCard.Names.Version]);
            _CodaCard.Modified = DbConverter.ToDateTimeNullable(row[CodaCard.Names.Modified]);
            _CodaCard.ModifiedBy = DbConverter.ToGuid(row[CodaCard.Names.ModifiedBy]);
            _CodaCard.Created = DbConverter.ToDateTimeNullable(row[CodaCard.Names.Created]);
            _CodaCard.CreatedBy = DbConverter.ToGuid(row[CodaCard.Names.CreatedBy]);
            _CodaCard.Folder_Id = DbConverter.ToGuid(row[CodaCard.Names.Folder_Id]);
            _CodaCard.GLAccount_Id = DbConverter.ToGuid(row[CodaCard.Names.GLAccount_Id]);
            _CodaCard.GLAccount2_Id = DbConverter.ToGuid(row[CodaCard.Names.GLAccount2_Id]);
            // Type uses the non-nullable Int16 converter, unlike the Int32 position columns that
            // follow.
            _CodaCard.Type = DbConverter.ToInt16(row[CodaCard.Names.Type]);
            _CodaCard.Code = DbConverter.ToString(row[CodaCard.Names.Code]);
            _CodaCard.Name = DbConverter.ToString(row[CodaCard.Names.Name]);
            _CodaCard.CodeTerminal = DbConverter.ToString(row[CodaCard.Names.CodeTerminal]);
            // The three start/end position pairs are copied as stored, each through the
            // non-nullable Int32 converter; no arithmetic is done on them here, so a pair such as
            // 10 and 20 reaches the object unchanged.
            _CodaCard.GrossStartPosition = DbConverter.ToInt32(row[CodaCard.Names.GrossStartPosition]);
            _CodaCard.GrossEndPosition = DbConverter.ToInt32(row[CodaCard.Names.GrossEndPosition]);
            _CodaCard.CostStartPosition = DbConverter.ToInt32(row[CodaCard.Names.CostStartPosition]);
            _CodaCard.CostEndPosition = DbConverter.ToInt32(row[CodaCard.Names.CostEndPosition]);
            _CodaCard.TypeStartPosition = DbConverter.ToInt32(row[CodaCard.Names.TypeStartPosition]);
            _CodaCard.TypeEndPosition = DbConverter.ToInt32(row[CodaCard.Names.TypeEndPosition]);
            _CodaCard.TypeInformation = DbConverter.ToString(row[CodaCard.Names.TypeInformation]);
            _CodaCard.EndBinding();
            return _CodaCard;
        }
    }
}
