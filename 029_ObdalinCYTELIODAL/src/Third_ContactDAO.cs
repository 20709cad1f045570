/*
 * Maps a data row to a Third_Contact, the record that links a Third_Id to a Contact_Id within a
 * folder. A null row is handed to the base GetObject. Otherwise the audit fields, the folder and
 * link ids, four IsDefault flags and an index are read by column name between BeginBinding and
 * EndBinding.
 */
namespace Obdalin.CYTELIO.DAL
{
    public class Third_ContactDAO : BaseDAO<Obdalin.CYTELIO.OM.Third_Contact>
    {
        protected override Obdalin.CYTELIO.OM.Third_Contact GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // compute the target
            if (row == null)
            {
                // The base decides what an absent row yields.
                return base.GetObject(null, state);
            }
            Obdalin.CYTELIO.OM.Third_Contact returnedObject = new Obdalin.CYTELIO.OM.Third_Contact();
            // tells the object that the binding must begin
            returnedObject.BeginBinding(state);
            // -----------------------------------
            // #region default (starts here)
            returnedObject.Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Third_Contact.Names.Id]);
            returnedObject.Version = DbConverter.ToInt32(row[Obdalin.CYTELIO.OM.Third_Contact.Names.Version]);
            returnedObject.Modified = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Third_Contact.Names.Modified]);
            returnedObject.ModifiedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Third_Contact.Names.ModifiedBy]);
            returnedObject.Created = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Third_Contact.Names.Created]);
            returnedObject.CreatedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Third_Contact.Names.CreatedBy]);
            // Folder_Id, Third_Id and Contact_Id are all read as guids; the Third_Id and
            // Contact_Id pair is what the record links.
            returnedObject.Folder_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Third_Contact.Names.Folder_Id]);
            returnedObject.Third_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Third_Contact.Names.Third_Id]);
            returnedObject.Contact_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Third_Contact.Names.Contact_Id]);
            // The four IsDefault flags are read independently with ToBool, so one record can be
            // default for accounting, invoicing, delivery and commercial use at once, or for none.
            returnedObject.IsDefaultAccounting = DbConverter.ToBool(row[Obdalin.CYTELIO.OM.Third_Contact.Names.IsDefaultAccounting]);
            returnedObject.IsDefaultInvoicing = DbConverter.ToBool(row[Obdalin.CYTELIO.OM.Third_Contact.Names.IsDefaultInvoicing]);
            returnedObject.IsDefaultDelivery = DbConverter.ToBool(row[Obdalin.CYTELIO.OM.Third_Contact.Names.IsDefaultDelivery]);
            returnedObject.IsDefaultCommercial = DbConverter.ToBool(row[Obdalin.CYTELIO.OM.Third_Contact.Names.IsDefaultCommercial]);
            // Index is read with the non-nullable ToInt32, like Version.
            returnedObject.Index = DbConverter.ToInt32(row[Obdalin.CYTELIO.OM.Third_Contact.Names.Index]);
            // #endregion default (ends here)
            // ----------------------------------
            // tells the object that the binding has ended
            returnedObject.EndBinding();
            return returnedObject;
        }
    }
}
