/*
 * Serialisation helpers shared by the record classes. One is a converter that writes nullable
 * decimals with exactly two decimals, and the other is a reflection check that the ShouldSerialize
 * methods use to leave out empty sub-objects.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Security;

namespace ObdaLin.Functions.JSONL;

internal class JsonTools
{
    public class DecimalTwoPlacesConverter : JsonConverter<decimal?>
    {
        public override void WriteJson(JsonWriter writer, decimal? value, JsonSerializer serializer)
        {
            if (value != null)
            {
                // WriteRawValue emits the text unquoted, so the value stays a JSON number. F2 with
                // the invariant culture uses a dot separator, so 0.1m becomes 0.10.
                writer.WriteRawValue(((decimal)value).ToString("F2", CultureInfo.InvariantCulture));
            }
            else
            {
                writer.WriteNull();
            }
        }

        public override decimal? ReadJson(JsonReader reader, Type objectType, decimal? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            else
            {
                // Converts the token value the reader produced, numeric or string, using the
                // invariant culture.
                return Convert.ToDecimal(reader.Value, CultureInfo.InvariantCulture);
            }
        }
    }

    internal static bool IsAllPropertiesNull(object obj)
    {
        if (obj == null) return true;

        // Checks every public instance property, read-only ones included, so a type with a
        // non-null read-only property never counts as empty.
        foreach (System.Reflection.PropertyInfo prop in obj.GetType().GetProperties())
        {
            var val = prop.GetValue(obj);
            if (val != null) return false;
        }
        return true;
    }
}
