/*
 * Maps one customer reference row onto a new CustomerReference, calling BeginBinding before the
 * column copies and EndBinding after them. A null row is passed to the base GetObject.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Implémentation de DataAccessObject pour la classe métier CUSTOMERREFERENCE.
    /// </summary>
    public class CustomerReferenceDAO : BaseDAO<CustomerReference>
    {
        protected override CustomerReference GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            CustomerReference obj = new CustomerReference();
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[CustomerReference.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[CustomerReference.Names.Version]);
            obj.Created = DbConverter.ToDateTimeNullable(row[CustomerReference.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[CustomerReference.Names.CreatedBy]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[CustomerReference.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[CustomerReference.Names.ModifiedBy]);
            // Provider_Id, Customer_Id, Account_Id and ParentAccount_Id are each read with ToGuid.
            // The row must have a column under every one of these names, or the DataRow indexer
            // throws.
            obj.Provider_Id = DbConverter.ToGuid(row[CustomerReference.Names.Provider_Id]);
            obj.Customer_Id = DbConverter.ToGuid(row[CustomerReference.Names.Customer_Id]);
            obj.Account_Id = DbConverter.ToGuid(row[CustomerReference.Names.Account_Id]);
            obj.ParentAccount_Id = DbConverter.ToGuid(row[CustomerReference.Names.ParentAccount_Id]);
            // IsFromWb is read as a bool and AccountReference as a string, both after the Guid
            // links and before EndBinding closes the object.
            obj.IsFromWb = DbConverter.ToBool(row[CustomerReference.Names.IsFromWb]);
            obj.AccountReference = DbConverter.ToString(row[CustomerReference.Names.AccountReference]);
            obj.EndBinding();

            return obj;
        }
    }
}
