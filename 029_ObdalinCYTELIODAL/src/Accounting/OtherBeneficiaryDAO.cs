/*
 * Turns one DataRow into an OtherBeneficiary for the generic base data-access class. Each column
 * is read by its key in OtherBeneficiary.Names, converted per type through DbConverter and
 * assigned between BeginBinding and EndBinding. A null row is handed to the base implementation
 * instead.
 */
namespace Obdalin.CYTELIO.DAL.Accounting
{

    using System.Data;
    using Obdalin.CYTELIO.OM;
    using Obdalin.CYTELIO.OM.Accounting;

    public class OtherBeneficiaryDAO : BaseDAO<OtherBeneficiary>
    {
        protected override OtherBeneficiary GetObject(DataRow row, ResultState state)
        {
            // For a null row the base result comes back and no object is built.
            if(row == null) return base.GetObject(null, state);
            OtherBeneficiary _OtherBeneficiary = new OtherBeneficiary();
            // Every mapping below must stay inside the BeginBinding and EndBinding pair.
            _OtherBeneficiary.BeginBinding(state);
            _OtherBeneficiary.Id = DbConverter.ToGuid(row[OtherBeneficiary.Names.Id]);
            _OtherBeneficiary.Version = DbConverter.ToInt32(row[OtherBeneficiary.Names.Version]);
            _OtherBeneficiary.Modified = DbConverter.ToDateTimeNullable(row[OtherBeneficiary.Names.Modified]);
            _OtherBeneficiary.ModifiedBy = DbConverter.ToGuid(row[OtherBeneficiary.Names.ModifiedBy]);
            _OtherBeneficiary.Created = DbConverter.ToDateTimeNullable(row[OtherBeneficiary.Names.Created]);
            _OtherBeneficiary.CreatedBy = DbConverter.ToGuid(row[OtherBeneficiary.Names.CreatedBy]);
            _OtherBeneficiary.Folder_Id = DbConverter.ToGuid(row[OtherBeneficiary.Names.Folder_Id]);
            _OtherBeneficiary.Third_Id = DbConverter.ToGuid(row[OtherBeneficiary.Names.Third_Id]);
            _OtherBeneficiary.GLAccount_Id = DbConverter.ToGuid(row[OtherBeneficiary.Names.GLAccount_Id]);
            _OtherBeneficiary.Currency_Id = DbConverter.ToGuid(row[OtherBeneficiary.Names.Currency_Id]);
            // Amount is the only amount read with the non-nullable decimal converter; Amount2,
            // AmountDue and CurrencyAmount use the nullable one. Each is copied from its own
            // column, none computed from another.
            _OtherBeneficiary.Amount = DbConverter.ToDecimal(row[OtherBeneficiary.Names.Amount]);
            _OtherBeneficiary.Amount2 = DbConverter.ToDecimalNullable(row[OtherBeneficiary.Names.Amount2]);
            _OtherBeneficiary.AmountDue = DbConverter.ToDecimalNullable(row[OtherBeneficiary.Names.AmountDue]);
            _OtherBeneficiary.CurrencyAmount = DbConverter.ToDecimalNullable(row[OtherBeneficiary.Names.CurrencyAmount]);
            // Comment and CommentExternal are separate string columns, both copied as stored.
            _OtherBeneficiary.Comment = DbConverter.ToString(row[OtherBeneficiary.Names.Comment]);
            _OtherBeneficiary.CommentExternal = DbConverter.ToString(row[OtherBeneficiary.Names.CommentExternal]);
            _OtherBeneficiary.EndBinding();
            return _OtherBeneficiary;
        }
    }
}
