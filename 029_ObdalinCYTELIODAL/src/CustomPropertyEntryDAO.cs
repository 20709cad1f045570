/*
 * Maps one DataRow into a CustomPropertyEntry, the property-level counterpart of
 * CustomClassEntryDAO. Audit columns, column name and index, property name, type, referenced type
 * name and the owning class entry's Id are copied through DbConverter, and a null row goes to
 * BaseDAO.
 */
using Obdalin.CYTELIO.OM;
using System;
using System.Data;
using Newtonsoft.Json;

namespace Obdalin.CYTELIO.DAL
{
    public class CustomPropertyEntryDAO : BaseDAO<CustomPropertyEntry>
    {
        protected override CustomPropertyEntry GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            CustomPropertyEntry customPropertyEntry = new CustomPropertyEntry();
            // Every column assignment sits between BeginBinding and EndBinding, so any added
            // column belongs inside that span.
            customPropertyEntry.BeginBinding(state);

            customPropertyEntry.Id = DbConverter.ToGuid(row[CustomPropertyEntry.Names.Id]);
            customPropertyEntry.Version = DbConverter.ToInt32(row[CustomPropertyEntry.Names.Version]);
            customPropertyEntry.Created = DbConverter.ToDateTimeNullable(row[CustomPropertyEntry.Names.Created]);
            customPropertyEntry.CreatedBy = DbConverter.ToGuid(row[CustomPropertyEntry.Names.CreatedBy]);
            customPropertyEntry.Modified = DbConverter.ToDateTimeNullable(row[CustomPropertyEntry.Names.Modified]);
            customPropertyEntry.ModifiedBy = DbConverter.ToGuid(row[CustomPropertyEntry.Names.ModifiedBy]);
            customPropertyEntry.ColumnName = DbConverter.ToString(row[CustomPropertyEntry.Names.ColumnName]);
            customPropertyEntry.ColumnIndex = DbConverter.ToInt32(row[CustomPropertyEntry.Names.ColumnIndex]);
            customPropertyEntry.PropertyName = DbConverter.ToString(row[CustomPropertyEntry.Names.PropertyName]);
            // Type is read as text and parsed into CustomPropertyType, the same way
            // CustomClassEntryDAO reads CustomClassType.
            customPropertyEntry.Type = DbConverter.ToEnum<CustomPropertyType>(Convert.ToString(row[CustomPropertyEntry.Names.Type]));
            customPropertyEntry.ReferencedTypeName = DbConverter.ToString(row[CustomPropertyEntry.Names.ReferencedTypeName]);
            // CustomClassEntry_Id links this property to its CustomClassEntry row by Guid.
            customPropertyEntry.CustomClassEntry_Id = DbConverter.ToGuid(row[CustomPropertyEntry.Names.CustomClassEntry_Id]);

            customPropertyEntry.EndBinding();
            return customPropertyEntry;
        }
    }
}
