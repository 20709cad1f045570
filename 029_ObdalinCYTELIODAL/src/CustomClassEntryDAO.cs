/*
 * Turns one DataRow of custom class entry data into a CustomClassEntry for BaseDAO. Each column is
 * copied through DbConverter using the column names in CustomClassEntry.Names, and a null row is
 * handed back to the base implementation.
 */
using Obdalin.CYTELIO.OM;
using System;
using System.Data;
using Newtonsoft.Json;

namespace Obdalin.CYTELIO.DAL
{
    public class CustomClassEntryDAO : BaseDAO<CustomClassEntry>
    {
        protected override CustomClassEntry GetObject(DataRow row, ResultState state)
        {
            // A missing row is not mapped here; BaseDAO decides what a null row yields.
            if (row == null)
                return base.GetObject(null, state);

            CustomClassEntry customClassEntry = new CustomClassEntry();
            customClassEntry.BeginBinding(state);

            customClassEntry.Id = DbConverter.ToGuid(row[CustomClassEntry.Names.Id]);
            customClassEntry.Version = DbConverter.ToInt32(row[CustomClassEntry.Names.Version]);
            customClassEntry.Created = DbConverter.ToDateTimeNullable(row[CustomClassEntry.Names.Created]);
            customClassEntry.CreatedBy = DbConverter.ToGuid(row[CustomClassEntry.Names.CreatedBy]);
            customClassEntry.Modified = DbConverter.ToDateTimeNullable(row[CustomClassEntry.Names.Modified]);
            customClassEntry.ModifiedBy = DbConverter.ToGuid(row[CustomClassEntry.Names.ModifiedBy]);
            customClassEntry.ClassName = DbConverter.ToString(row[CustomClassEntry.Names.ClassName]);
            customClassEntry.SqlTableName = DbConverter.ToString(row[CustomClassEntry.Names.SqlTableName]);
            // The Type column is first turned into text with Convert.ToString, then parsed by
            // DbConverter.ToEnum into CustomClassType.
            customClassEntry.Type = DbConverter.ToEnum<CustomClassType>(Convert.ToString(row[CustomClassEntry.Names.Type]));

            customClassEntry.EndBinding();
            return customClassEntry;
        }
    }
}
