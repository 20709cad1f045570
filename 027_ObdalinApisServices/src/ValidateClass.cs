using Obdalin.CYTELIO.OM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Obdalin.Apis.Services
{
    public class ValidateClass
    {
        /// <summary>
        /// An entity is valid when each of its mandatory fields holds a value: a blank string, a
        /// null or an empty Guid is missing. A field tied to a related object (Third_Id to Third)
        /// also counts as filled when that object is set.
        /// </summary>
        public static bool ValidateWbObject(BaseOM entity)
        {
            if (entity == null)
                return false;
            var mandatoryFields = entity.MandatoryField;
            if (mandatoryFields == null)
                return true;
            Type entityType = entity.GetType();
            foreach (var field in mandatoryFields)
            {
                if (HasValue(entityType.GetProperty(field.FieldName), entity))
                    continue;
                if (!string.IsNullOrEmpty(field.InvolveObject) && HasValue(entityType.GetProperty(field.InvolveObject), entity))
                    continue;
                return false;
            }
            return true;
        }

        public static bool ValidateListWbObject<T>(IList<T> entities) where T : BaseOM
        {
            return entities.All(x => ValidateWbObject(x));
        }

        private static bool HasValue(PropertyInfo property, object entity)
        {
            if (property == null)
                return false;
            object value = property.GetValue(entity, null);
            if (value == null)
                return false;
            if (value is string)
                return !string.IsNullOrWhiteSpace((string)value);
            if (value is Guid)
                return (Guid)value != Guid.Empty;
            return true;
        }
    }
}
