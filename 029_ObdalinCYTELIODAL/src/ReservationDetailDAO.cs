using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	///<summary>Class that handles the database interaction related to ReservationDetails.</summary>
	public class ReservationDetailDAO : BaseDAO<ReservationDetail>
	{
        /// <summary>Creates an object with the properties defined in a data row.</summary>
        /// <param name="row">Source data row.</param>
		/// <param name="state">State of the object to be created.</param>
        /// <returns>The created object, or null if row is null.</returns>
        protected override ReservationDetail GetObject(System.Data.DataRow row, ResultState state)
        {
            // A null row is handed to the base mapper so the empty-row result matches the other
            // DAOs.
            if (row == null) { return base.GetObject(null, state); }
            
            ReservationDetail databaseObject = new ReservationDetail();

            // Fields are loaded inside the binding window; an assignment outside BeginBinding and
            // EndBinding counts as an ordinary property change.
            databaseObject.BeginBinding(state);

					databaseObject.Id = DbConverter.ToGuid(row[ReservationDetail.Names.Id]);
					databaseObject.Version = DbConverter.ToInt32(row[ReservationDetail.Names.Version]);
					databaseObject.Modified = DbConverter.ToDateTimeNullable(row[ReservationDetail.Names.Modified]);
					databaseObject.ModifiedBy = DbConverter.ToGuid(row[ReservationDetail.Names.ModifiedBy]);
					databaseObject.Created = DbConverter.ToDateTimeNullable(row[ReservationDetail.Names.Created]);
					databaseObject.CreatedBy = DbConverter.ToGuid(row[ReservationDetail.Names.CreatedBy]);
					// A detail row points to its header, a user and a person, all read as Guids
					// with the same converter as Id.
					databaseObject.ReservationHeader_Id = DbConverter.ToGuid(row[ReservationDetail.Names.ReservationHeader_Id]);
					databaseObject.User_Id = DbConverter.ToGuid(row[ReservationDetail.Names.User_Id]);
					databaseObject.Person_Id = DbConverter.ToGuid(row[ReservationDetail.Names.Person_Id]);
            databaseObject.EndBinding();
            return databaseObject;
        }
    }
}
