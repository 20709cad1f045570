using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	///<summary>Class that handles the database interaction related to SodaMappings.</summary>
	public class SodaMappingDAO : BaseDAO<SodaMapping>
	{
        /// <summary>Creates an object with the properties defined in a data row.</summary>
        /// <param name="row">Source data row.</param>
		/// <param name="state">State of the object to be created.</param>
        /// <returns>The created object, or null if row is null.</returns>
        protected override SodaMapping GetObject(System.Data.DataRow row, ResultState state)
        {
            // A null row is handed to the base mapper so the empty-row result matches the other
            // DAOs.
            if (row == null) { return base.GetObject(null, state); }
            
            SodaMapping databaseObject = new SodaMapping();

            // Fields are loaded inside the binding window; an assignment outside it counts as an
            // ordinary property change.
            databaseObject.BeginBinding(state);

					databaseObject.Id = DbConverter.ToGuid(row[SodaMapping.Names.Id]);
					databaseObject.Version = DbConverter.ToInt32(row[SodaMapping.Names.Version]);
					databaseObject.Modified = DbConverter.ToDateTimeNullable(row[SodaMapping.Names.Modified]);
					databaseObject.ModifiedBy = DbConverter.ToGuid(row[SodaMapping.Names.ModifiedBy]);
					databaseObject.Created = DbConverter.ToDateTimeNullable(row[SodaMapping.Names.Created]);
					databaseObject.CreatedBy = DbConverter.ToGuid(row[SodaMapping.Names.CreatedBy]);
					// Source and Destination are plain strings, copied through the converter with
					// no checks.
					databaseObject.Source = DbConverter.ToString(row[SodaMapping.Names.Source]);
					databaseObject.Destination = DbConverter.ToString(row[SodaMapping.Names.Destination]);
            databaseObject.EndBinding();
            return databaseObject;
        }
    }
}
