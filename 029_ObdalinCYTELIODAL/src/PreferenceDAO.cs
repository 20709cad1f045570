/*
 * Reads preferences. GetStringValue fetches one stored string by key, and GetObject maps a data
 * row to a Preference with its typed value slots, audit fields, index and user.
 */
namespace Obdalin.CYTELIO.DAL
{
    public class PreferenceDAO : BaseDAO<Obdalin.CYTELIO.OM.Preference>
    {
        /// <summary>
        /// Filters on Key, projects only the ValueString column and takes the first row (offset 0,
        /// at most one). No other condition or order is set, so when several preferences share a
        /// key, for example under different users, whichever row the query returns first is used.
        /// </summary>
        internal string GetStringValue(string key)
        {
           return CreateCriteria()
                .Add(Condition.Eq(Obdalin.CYTELIO.OM.Preference.Names.Key, key))
                .SetProjection(Projections.Property(Obdalin.CYTELIO.OM.Preference.Names.ValueString))
                .SetFirstResult(0)
                .SetMaxResults(1)
                .UniqueResult<string>();
        }

        protected override Obdalin.CYTELIO.OM.Preference GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // compute the target
            if (row == null)
            {
                // The base decides what an absent row yields.
                return base.GetObject(null, state);
            }
            Obdalin.CYTELIO.OM.Preference returnedObject = new Obdalin.CYTELIO.OM.Preference();
            // tells the object that the binding must begin
            returnedObject.BeginBinding(state);
            // -----------------------------------
            // #region default (starts here)
            returnedObject.Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Preference.Names.Id]);
            returnedObject.Version = DbConverter.ToInt32(row[Obdalin.CYTELIO.OM.Preference.Names.Version]);
            returnedObject.Key = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Preference.Names.Key]);
            // The column value is first turned into text with Convert.ToString, which gives an
            // empty string for DBNull; that text is then converted to PreferenceType.
            returnedObject.Type = DbConverter.ToEnum<Obdalin.CYTELIO.OM.PreferenceType>(System.Convert.ToString(row[Obdalin.CYTELIO.OM.Preference.Names.Type]));
            // The value slots use nullable converters (64-bit for ValueInt), so an empty slot
            // stays null, while Version and Index use the plain ToInt32.
            returnedObject.ValueInt = DbConverter.ToInt64Nullable(row[Obdalin.CYTELIO.OM.Preference.Names.ValueInt]);
            returnedObject.ValueDateTime = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Preference.Names.ValueDateTime]);
            returnedObject.ValueDecimal = DbConverter.ToDecimalNullable(row[Obdalin.CYTELIO.OM.Preference.Names.ValueDecimal]);
            returnedObject.ValueString = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Preference.Names.ValueString]);
            returnedObject.ValueBinary = DbConverter.ToByteArray(row[Obdalin.CYTELIO.OM.Preference.Names.ValueBinary]);
            returnedObject.ValueGuid = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Preference.Names.ValueGuid]);
            returnedObject.Created = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Preference.Names.Created]);
            returnedObject.CreatedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Preference.Names.CreatedBy]);
            returnedObject.Modified = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Preference.Names.Modified]);
            returnedObject.ModifiedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Preference.Names.ModifiedBy]);
            returnedObject.Index = DbConverter.ToInt32(row[Obdalin.CYTELIO.OM.Preference.Names.Index]);
            // User_Id ties the preference to a user; DowngradeController keeps it when copying
            // preferences to the global store.
            returnedObject.User_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Preference.Names.User_Id]);
            // #endregion default (ends here)
            // ----------------------------------
            // tells the object that the binding has ended
            returnedObject.EndBinding();
            return returnedObject;
        }
    }
}
