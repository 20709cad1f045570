/*
 * Builds a ContactReference from one data row. A new object is opened with BeginBinding, every
 * column is copied through DbConverter, and EndBinding closes the object before it is returned. A
 * null row is passed to the base GetObject instead of producing an empty object.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Implémentation de DataAccessObject pour la classe métier CONTACTREFERENCE.
    /// </summary>
    public class ContactReferenceDAO : BaseDAO<ContactReference>
    {
        protected override ContactReference GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            ContactReference obj = new ContactReference();
            // The incoming state goes to BeginBinding first, and every property assignment must
            // stay between this call and EndBinding.
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[ContactReference.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[ContactReference.Names.Version]);
            obj.Created = DbConverter.ToDateTimeNullable(row[ContactReference.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[ContactReference.Names.CreatedBy]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[ContactReference.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[ContactReference.Names.ModifiedBy]);
            // Four Guid references are read here. Each DataRow indexer lookup throws if the result
            // set has no column with that name.
            obj.Contact_Id = DbConverter.ToGuid(row[ContactReference.Names.Contact_Id]);
            obj.CrmContact_Id = DbConverter.ToGuid(row[ContactReference.Names.CrmContact_Id]);
            obj.CrmParentContact_Id = DbConverter.ToGuid(row[ContactReference.Names.CrmParentContact_Id]);
            obj.Account_Id = DbConverter.ToGuid(row[ContactReference.Names.Account_Id]);
            obj.IsFromWb = DbConverter.ToBool(row[ContactReference.Names.IsFromWb]);
            obj.EndBinding();

            return obj;
        }
    }
}
