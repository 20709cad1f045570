/*
 * Turns one contract row into a Contract. A new object is bound with the supplied state,
 * DbConverter converts each column into the matching property, and binding ends before the object
 * is returned. A null row goes to the base GetObject instead. The set of columns is fixed, so
 * every query that feeds this DAO must return all of these named columns.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Implémentation de DataAccessObject pour la classe métier CONTRACT.
    /// </summary>
    public class ContractDAO : BaseDAO<Contract>
    {
        protected override Contract GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            Contract obj = new Contract();
            obj.BeginBinding(state);

            // The audit fields come first. Created and Modified use the nullable date converter,
            // while Id and the user columns go through ToGuid.
            obj.Id = DbConverter.ToGuid(row[Contract.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[Contract.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[Contract.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[Contract.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[Contract.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[Contract.Names.CreatedBy]);
            obj.Code = DbConverter.ToString(row[Contract.Names.Code]);
            obj.Description = DbConverter.ToString(row[Contract.Names.Description]);
            // Each of the six For*_Id columns is read on its own, and nothing here checks how many
            // of them are set.
            obj.ForUser_Id = DbConverter.ToGuid(row[Contract.Names.ForUser_Id]);
            obj.ForContact_Id = DbConverter.ToGuid(row[Contract.Names.ForContact_Id]);
            obj.ForCustomer_Id = DbConverter.ToGuid(row[Contract.Names.ForCustomer_Id]);
            obj.ForSupplier_Id = DbConverter.ToGuid(row[Contract.Names.ForSupplier_Id]);
            obj.ForPerson_Id = DbConverter.ToGuid(row[Contract.Names.ForPerson_Id]);
            obj.ForProspect_Id = DbConverter.ToGuid(row[Contract.Names.ForProspect_Id]);
            obj.BankAccount_Id = DbConverter.ToGuid(row[Contract.Names.BankAccount_Id]);
            obj.Type_Id = DbConverter.ToGuid(row[Contract.Names.Type_Id]);
            obj.Status_Id = DbConverter.ToGuid(row[Contract.Names.Status_Id]);
            obj.BeginDate = DbConverter.ToDateTimeNullable(row[Contract.Names.BeginDate]);
            obj.EndDate = DbConverter.ToDateTimeNullable(row[Contract.Names.EndDate]);
            obj.AniversaryDate = DbConverter.ToDateTimeNullable(row[Contract.Names.AniversaryDate]);
            obj.Currency_Id = DbConverter.ToGuid(row[Contract.Names.Currency_Id]);
            // Amount, Amount2 and CurrencyAmount use the non-nullable decimal converter, while
            // LineOrder below is read as a nullable int.
            obj.Amount = DbConverter.ToDecimal(row[Contract.Names.Amount]);
            obj.Amount2 = DbConverter.ToDecimal(row[Contract.Names.Amount2]);
            obj.CurrencyAmount = DbConverter.ToDecimal(row[Contract.Names.CurrencyAmount]);
            obj.LineOrder = DbConverter.ToInt32Nullable(row[Contract.Names.LineOrder]);
            // SalaryCategory is first turned into text by Convert.ToString and then parsed by
            // ToEnum into the SalaryCategory enum.
            obj.SalaryCategory = DbConverter.ToEnum<SalaryCategory>(Convert.ToString(row[Contract.Names.SalaryCategory]));
            obj.EndBinding();

            return obj;
        }
    }
}
