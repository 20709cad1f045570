using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	///<summary>Class that handles the database interaction related to ReservationHeaders.</summary>
	public class ReservationHeaderDAO : BaseDAO<ReservationHeader>
	{
        /// <summary>Creates an object with the properties defined in a data row.</summary>
        /// <param name="row">Source data row.</param>
		/// <param name="state">State of the object to be created.</param>
        /// <returns>The created object, or null if row is null.</returns>
        protected override ReservationHeader GetObject(System.Data.DataRow row, ResultState state)
        {
            // A null row is handed to the base mapper so the empty-row result matches the other
            // DAOs.
            if (row == null) { return base.GetObject(null, state); }
            
            ReservationHeader databaseObject = new ReservationHeader();

            // Fields are loaded inside the binding window; an assignment outside it counts as an
            // ordinary property change.
            databaseObject.BeginBinding(state);

					databaseObject.Id = DbConverter.ToGuid(row[ReservationHeader.Names.Id]);
					databaseObject.Version = DbConverter.ToInt32(row[ReservationHeader.Names.Version]);
					databaseObject.Modified = DbConverter.ToDateTimeNullable(row[ReservationHeader.Names.Modified]);
					databaseObject.ModifiedBy = DbConverter.ToGuid(row[ReservationHeader.Names.ModifiedBy]);
					databaseObject.Created = DbConverter.ToDateTimeNullable(row[ReservationHeader.Names.Created]);
					databaseObject.CreatedBy = DbConverter.ToGuid(row[ReservationHeader.Names.CreatedBy]);
					databaseObject.Item_Id = DbConverter.ToGuid(row[ReservationHeader.Names.Item_Id]);
					// The validity dates and times use the non-nullable converters, unlike the
					// audit dates, so these columns are expected to hold a value on every row.
					databaseObject.ValidFromDate = DbConverter.ToDateTime(row[ReservationHeader.Names.ValidFromDate]);
					databaseObject.ValidToDate = DbConverter.ToDateTime(row[ReservationHeader.Names.ValidToDate]);
					databaseObject.ValidFromTime = DbConverter.ToTimeSpan(row[ReservationHeader.Names.ValidFromTime]);
					databaseObject.ValidToTime = DbConverter.ToTimeSpan(row[ReservationHeader.Names.ValidToTime]);
					// MinCount and MaxCount are nullable, so a missing bound stays null rather
					// than zero.
					databaseObject.MinCount = DbConverter.ToInt32Nullable(row[ReservationHeader.Names.MinCount]);
					databaseObject.MaxCount = DbConverter.ToInt32Nullable(row[ReservationHeader.Names.MaxCount]);
            databaseObject.EndBinding();
            return databaseObject;
        }
    }
}
