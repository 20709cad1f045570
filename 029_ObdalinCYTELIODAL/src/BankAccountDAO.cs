/*
 * Builds a BankAccount from one data row. Each column, looked up by the name in BankAccount.Names,
 * goes through the DbConverter method that matches the property's type, and the assignments are
 * bracketed by BeginBinding and EndBinding. A null row is not mapped here; it is passed to the
 * base class GetObject with the same state.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class BankAccountDAO : BaseDAO<BankAccount>
    {
        protected override BankAccount GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }
            BankAccount result = new BankAccount();

            result.BeginBinding(state);

            result.Id = DbConverter.ToGuid(row[BankAccount.Names.Id]);
            result.Version = DbConverter.ToInt32(row[BankAccount.Names.Version]);
            // Modified and Created use the nullable date converter, so these dates may be left
            // empty on the object, while ModifiedBy and CreatedBy are read with the plain ToGuid.
            result.Modified = DbConverter.ToDateTimeNullable(row[BankAccount.Names.Modified]);
            result.ModifiedBy = DbConverter.ToGuid(row[BankAccount.Names.ModifiedBy]);
            result.Created = DbConverter.ToDateTimeNullable(row[BankAccount.Names.Created]);
            result.CreatedBy = DbConverter.ToGuid(row[BankAccount.Names.CreatedBy]);
            result.Folder_Id = DbConverter.ToGuid(row[BankAccount.Names.Folder_Id]);
            result.Third_Id = DbConverter.ToGuid(row[BankAccount.Names.Third_Id]);
            result.BankAddress_Id = DbConverter.ToGuid(row[BankAccount.Names.BankAddress_Id]);
            result.GLAccount_Id = DbConverter.ToGuid(row[BankAccount.Names.GLAccount_Id]);
            result.IsDefault = DbConverter.ToBool(row[BankAccount.Names.IsDefault]);
            result.Number = DbConverter.ToString(row[BankAccount.Names.Number]);
            result.Name = DbConverter.ToString(row[BankAccount.Names.Name]);
            result.BankCode = DbConverter.ToString(row[BankAccount.Names.BankCode]);
            result.BankName = DbConverter.ToString(row[BankAccount.Names.BankName]);
            result.IBAN = DbConverter.ToString(row[BankAccount.Names.IBAN]);
            result.CodeBic = DbConverter.ToString(row[BankAccount.Names.CodeBic]);
            // CreditLimit, Cost and Payments are read with nullable converters, so each can stay
            // without a value rather than holding a number.
            result.CreditLimit = DbConverter.ToDecimalNullable(row[BankAccount.Names.CreditLimit]);
            result.IsHidden = DbConverter.ToBool(row[BankAccount.Names.IsHidden]);
            // MemoType is first turned into text with Convert.ToString, then given to ToEnum to
            // get a MemoType.
            result.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[BankAccount.Names.MemoType]));
            result.Memo = DbConverter.ToString(row[BankAccount.Names.Memo]);
            result.Cost = DbConverter.ToInt16Nullable(row[BankAccount.Names.Cost]);
            result.Payments = DbConverter.ToInt16Nullable(row[BankAccount.Names.Payments]);
            result.Owner_Id = DbConverter.ToGuid(row[BankAccount.Names.Owner_Id]);


            result.EndBinding();

            return result;
        }
    }
}
