/*
 * Creates a CustomAssembly from one data row. A new object is bound with the given state, its
 * columns are copied through DbConverter, and the binding ends before the object is returned. A
 * null row is passed to the base GetObject.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Implémentation de DataAccessObject pour la classe métier CUSTOMASSEMBLY.
    /// </summary>
    public class CustomAssemblyDAO : BaseDAO<CustomAssembly>
    {
        protected override CustomAssembly GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            CustomAssembly obj = new CustomAssembly();
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[CustomAssembly.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[CustomAssembly.Names.Version]);
            obj.Created = DbConverter.ToDateTimeNullable(row[CustomAssembly.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[CustomAssembly.Names.CreatedBy]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[CustomAssembly.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[CustomAssembly.Names.ModifiedBy]);
            obj.Name = DbConverter.ToString(row[CustomAssembly.Names.Name]);
            obj.PartialName = DbConverter.ToString(row[CustomAssembly.Names.PartialName]);
            // XmlMappings is copied as a plain string, and nothing here parses it.
            obj.XmlMappings = DbConverter.ToString(row[CustomAssembly.Names.XmlMappings]);
            // The Type column is first turned into text by Convert.ToString and then parsed by
            // ToEnum into a CustomAssemblyType value.
            obj.Type = DbConverter.ToEnum<CustomAssemblyType>(Convert.ToString(row[CustomAssembly.Names.Type]));
            obj.EndBinding();

            return obj;
        }
    }
}
