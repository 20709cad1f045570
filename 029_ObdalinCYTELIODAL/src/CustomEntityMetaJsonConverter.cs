/*
 * Json.NET converter for any type assignable to IDictionary<Type, CustomEntityMeta>. Writing hands
 * the value back to the serializer. Reading consumes the whole JSON token and returns a new empty
 * dictionary, so stored entries are never restored.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.DAL
{
    public class CustomEntityMetaJsonConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return typeof(IDictionary<System.Type, CustomEntityMeta>).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The token is read even though it is discarded. This moves the reader past the value,
            // so the next property parses from the right place.
            JToken.ReadFrom(reader);
            return new Dictionary<System.Type, CustomEntityMeta>();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }
}
