using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	///<summary>Class that handles the database interaction related to SupplierReferences.</summary>
	public class SupplierReferenceDAO : BaseDAO<SupplierReference>
	{
        /// <summary>Creates an object with the properties defined in a data row.</summary>
        /// <param name="row">Source data row.</param>
		/// <param name="state">State of the object to be created.</param>
        /// <returns>The created object, or null if row is null.</returns>
        protected override SupplierReference GetObject(System.Data.DataRow row, ResultState state)
        {
            // A null row is handed to the base mapper so the empty-row result matches the other
            // DAOs.
            if (row == null) { return base.GetObject(null, state); }
            
            SupplierReference databaseObject = new SupplierReference();

            // Fields are loaded inside the binding window; an assignment outside it counts as an
            // ordinary property change.
            databaseObject.BeginBinding(state);

					databaseObject.Id = DbConverter.ToGuid(row[SupplierReference.Names.Id]);
					databaseObject.Version = DbConverter.ToInt32(row[SupplierReference.Names.Version]);
					databaseObject.Created = DbConverter.ToDateTimeNullable(row[SupplierReference.Names.Created]);
					databaseObject.CreatedBy = DbConverter.ToGuid(row[SupplierReference.Names.CreatedBy]);
					databaseObject.Modified = DbConverter.ToDateTimeNullable(row[SupplierReference.Names.Modified]);
					databaseObject.ModifiedBy = DbConverter.ToGuid(row[SupplierReference.Names.ModifiedBy]);
					// The provider, supplier, account and parent account links are all read as
					// Guids with the same converter.
					databaseObject.Provider_Id = DbConverter.ToGuid(row[SupplierReference.Names.Provider_Id]);
					databaseObject.Supplier_Id = DbConverter.ToGuid(row[SupplierReference.Names.Supplier_Id]);
					databaseObject.Account_Id = DbConverter.ToGuid(row[SupplierReference.Names.Account_Id]);
					databaseObject.ParentAccount_Id = DbConverter.ToGuid(row[SupplierReference.Names.ParentAccount_Id]);
					// IsFromWb and AccountReference are copied as stored, through the shared
					// converters.
					databaseObject.IsFromWb = DbConverter.ToBool(row[SupplierReference.Names.IsFromWb]);
					databaseObject.AccountReference = DbConverter.ToString(row[SupplierReference.Names.AccountReference]);
            databaseObject.EndBinding();
            return databaseObject;
        }
    }
}
