/*
 * Maps one data row onto a new Contact, converting each column named in Contact.Names with the
 * DbConverter method for its type between BeginBinding and EndBinding. A null row goes to the base
 * class GetObject with the same state.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class ContactDAO : BaseDAO<Contact>
    {
        protected override Contact GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }
            Contact result = new Contact();

            result.BeginBinding(state);

            result.Id = DbConverter.ToGuid(row[Contact.Names.Id]);
            // The dates Modified and Created are nullable, unlike Version and Index, which are
            // read with the non-nullable ToInt32.
            result.Modified = DbConverter.ToDateTimeNullable(row[Contact.Names.Modified]);
            result.ModifiedBy = DbConverter.ToGuid(row[Contact.Names.ModifiedBy]);
            result.Created = DbConverter.ToDateTimeNullable(row[Contact.Names.Created]);
            result.CreatedBy = DbConverter.ToGuid(row[Contact.Names.CreatedBy]);
            result.Version = DbConverter.ToInt32(row[Contact.Names.Version]);
            result.Folder_Id = DbConverter.ToGuid(row[Contact.Names.Folder_Id]);
            // ContactCivility_Id and Language_Id are stored as ids only; the related records are
            // not loaded here.
            result.ContactCivility_Id = DbConverter.ToGuid(row[Contact.Names.ContactCivility_Id]);
            result.Language_Id = DbConverter.ToGuid(row[Contact.Names.Language_Id]);
            result.Title = DbConverter.ToString(row[Contact.Names.Title]);
            result.FirstName = DbConverter.ToString(row[Contact.Names.FirstName]);
            result.MiddleName = DbConverter.ToString(row[Contact.Names.MiddleName]);
            result.LastName = DbConverter.ToString(row[Contact.Names.LastName]);
            result.Salutation = DbConverter.ToString(row[Contact.Names.Salutation]);
            // MemoType passes through Convert.ToString before ToEnum yields a MemoType.
            result.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[Contact.Names.MemoType]));
            result.Memo = DbConverter.ToString(row[Contact.Names.Memo]);
            result.Owner_Id = DbConverter.ToGuid(row[Contact.Names.Owner_Id]);
            result.Index = DbConverter.ToInt32(row[Contact.Names.Index]);


            result.EndBinding();

            return result;
        }
    }
}
