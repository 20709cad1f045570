/*
 * Newtonsoft.Json converter for generic types whose first generic argument is Type, such as
 * List<Type>. It writes each type as a quoted short assembly-qualified name inside a JSON array,
 * and reading is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Obdalin.CYTELIO.DAL;

namespace Obdalin.Serializer
{
    public class ListTypeConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Only generic types are indexed here, and those have at least one generic argument,
            // so [0] is always present.
            if (objectType.IsGenericType && objectType.GetGenericArguments()[0] == typeof(Type))
                return true;

            return false;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartArray();
            // A null value or one that is not an IList<Type> still produces an empty array "[]".
            if (value != null && value is IList<Type>)
            {
                var typeList = (IList<Type>)value;
                var arrayBlockTypeList = new List<string>();
                foreach (var item in typeList)
                {
                    if (item == null)
                    {
                        // Null entries become the JSON literal null, so [typeof(string), null] is
                        // written as a quoted name followed by ,null.
                        arrayBlockTypeList.Add("null");
                    }
                    else
                    {
                        // Quotes are added by hand around the string returned by
                        // JsonUtility.GetAssemblyQualifiedSortName, because the joined text is
                        // written raw.
                        arrayBlockTypeList.Add(
                            "\"" + JsonUtility.GetAssemblyQualifiedSortName(item.AssemblyQualifiedName) + "\"");
                    }
                }

                string value2Parse = string.Join(",", arrayBlockTypeList);
                // The whole comma-joined list is written as one raw value between WriteStartArray
                // and WriteEndArray, so the writer does not escape it.
                writer.WriteRawValue(value2Parse);
            }

            writer.WriteEndArray();
        }
    }

}
