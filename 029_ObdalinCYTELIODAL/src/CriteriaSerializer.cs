/*
 * Converts criteria objects to and from JSON through custom Json.NET converters. Serialize and
 * Deserialize both use the settings from GetJsonSerializerSettings, which register
 * CriteriaConverter. Its ReadJson builds a generic root for the entity type named in the JSON,
 * then fills the members of the root's IWriterCriteria-typed property through
 * JsonUtility.ReadNormalObject. DetachedCriteriaConverter reuses that read loop with a
 * DetachedCriteria root. Projection and condition values go through JsonUtility's array helpers,
 * and join aliases are read and written flat. On writing, Type values become quoted strings built
 * by JsonUtility.GetAssemblyQualifiedSortName.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Handles criteria types by reading a fully loaded JSON object and writing each non-ignored,
    /// non-null public property.
    /// </summary>
    class CriteriaConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Matches only types whose immediate base class is Criteria; Criteria itself and
            // deeper descendants are not taken.
            return objectType.BaseType == typeof(Criteria);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loading the whole object first lets EntityType be read before the instance is built,
            // wherever it sits in the JSON. The JSON must carry EntityType, and its text must
            // resolve through Type.GetType, or building the generic root fails.
            JObject jo = JObject.Load(reader);

            //Extract the entity type from json for creating the appropriate structure
            Type entityType = Type.GetType(jo["EntityType"].ToString());//Sample: "Obdalin.CYTELIO.DAL.PersonOriginal, Obdalin.CYTELIO.DAL.dll"

            //We create the correct json structure to deserialize
            existingValue = CreateRootInstance(jo, existingValue, entityType);

            //Retrieve the property with the ICriteria type
            PropertyInfo propertyICriteria = existingValue.GetType().GetProperty(typeof(IWriterCriteria).Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty);
            // The target is the non-public instance property named after the IWriterCriteria
            // interface. Without it, the freshly built root is returned with nothing filled in.
            if (propertyICriteria == null)
            {
                return existingValue;
            }

            // Properties are taken from the declared type of that property, not from the root, so
            // only its members are read back from the JSON.
            var properties = propertyICriteria.PropertyType.GetProperties();

            foreach (PropertyInfo property in properties)
            {
                // JsonIgnore members are skipped here just as WriteJson skips them, which keeps
                // reading and writing symmetric.
                if (Attribute.IsDefined(property, typeof(JsonIgnoreAttribute)))
                {
                    continue;
                }

                JsonUtility.ReadNormalObject(existingValue, jo, property);
            }

            return existingValue;
        }

        /// <summary>
        /// Create the root instance
        /// </summary>
        /// <param name="jsonObject"></param>
        /// <param name="existingValue"></param>
        /// <param name="entityType">class of root item</param>
        /// <returns></returns>
        protected virtual object CreateRootInstance(JObject jsonObject, object existingValue, Type entityType)
        {
            // For entity type Person this builds CriteriaExecute<Person>. An instance supplied by
            // Json.NET is kept as is, and creating a new one needs a public parameterless
            // constructor.
            Type objectType = typeof(CriteriaExecute<>).MakeGenericType(entityType);
            //
            // Create the object if the value has not be created yet
            //
            if (existingValue == null)
            {
                existingValue = Activator.CreateInstance(objectType);
            }
            return existingValue;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Each value is serialized on its own, with only reference-loop ignoring set, and
            // written raw. The serializer argument and its converters therefore play no part in
            // nested values.
            writer.DateFormatHandling = DateFormatHandling.IsoDateFormat;
            writer.WriteStartObject();

            foreach (PropertyInfo property in value.GetType().GetProperties())
            {
                if (Attribute.IsDefined(property, typeof(JsonIgnoreAttribute)))
                {
                    continue;
                }

                object propertyValue = property.GetValue(value, null);
                // Null properties are left out entirely rather than written as null.
                if (propertyValue == null)
                {
                    continue;
                }
                writer.WritePropertyName(property.Name);
                
                //Translate the system type to assembly qualified name string
                string strValue;
                if (propertyValue is Type)
                {
                    // A Type value becomes a quoted string built by
                    // JsonUtility.GetAssemblyQualifiedSortName from its assembly-qualified name.
                    strValue = "\"" + JsonUtility.GetAssemblyQualifiedSortName((propertyValue as Type).AssemblyQualifiedName) + "\"";
                }
                else
                {
                    strValue = JsonConvert.SerializeObject(propertyValue, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                }
                writer.WriteRawValue(strValue);
            }
            
            writer.WriteEndObject();
        }
    }



    /// <summary>
    /// Shares the base read loop but roots it in a DetachedCriteria built from the entity type and
    /// the JSON's Alias value. Any instance passed in by Json.NET is discarded.
    /// </summary>
    class DetachedCriteriaConverter : CriteriaConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Matches only types whose immediate base class is DetachedCriteria.
            return objectType.BaseType == typeof(DetachedCriteria);
        }

        protected override object CreateRootInstance(JObject jsonObject, object existingValue, Type entityType)
        {
            //We create the detached criteria for the corresponding type
            string aliasValue = Convert.ToString(jsonObject["Alias"]);
            return DetachedCriteria.For(entityType, aliasValue);
        }
    }

    class ProjectionConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType.BaseType == typeof(Projections);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
                // Reading and writing both hand the "Values" and "ValueTypes" property names to
                // JsonUtility, so the two directions must keep the same names.
                return JsonUtility.ReadJsonWithArrayObject(reader, objectType, existingValue, "Values", "ValueTypes");
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.DateFormatHandling = DateFormatHandling.IsoDateFormat;
            JsonUtility.WriteJsonWithArrayObject(writer, value, "Values", "ValueTypes");
        }
    }

    /// <summary>
    /// Same delegation as ProjectionConverter, for types whose immediate base class is Condition.
    /// </summary>
    class ConditionConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType.BaseType == typeof(Condition);
        }


        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.DateFormatHandling = DateFormatHandling.IsoDateFormat;
            JsonUtility.WriteJsonWithArrayObject(writer, value, "Values", "ValueTypes");
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return JsonUtility.ReadJsonWithArrayObject(reader, objectType, existingValue, "Values", "ValueTypes"); 
        }
    }

    class JoinAliasConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType.BaseType == typeof(JoinAlias);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jo = JObject.Load(reader);

            if (existingValue == null)
            {
                // A new instance needs a public parameterless constructor.
                existingValue = Activator.CreateInstance(objectType);
            }

            //since JoinAlias is a concrete class, there is no need for recursivity
            //We can load directly the "normal" objects
            foreach (PropertyInfo property in objectType.GetProperties())
            {
                // Unlike CriteriaConverter, every public property of the target type is read,
                // including ones marked JsonIgnore that WriteJson never writes.
                JsonUtility.ReadNormalObject(existingValue, jo, property);
            }
            return existingValue;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();

            var properties = value.GetType().GetProperties();
            string propValue = string.Empty;
            foreach (PropertyInfo property in properties)
            {
                if (Attribute.IsDefined(property, typeof(JsonIgnoreAttribute)))
                {
                    continue;
                }

                object objectValue = property.GetValue(value, null);
                if (objectValue == null)
                {
                    continue;
                }
                writer.WritePropertyName(property.Name);

                //Translate the system type to assembly qualified name string
                if (property.Name == "Type" && objectValue is Type)
                {
                    // Only a property named Type that holds a Type is written as a short name
                    // string; a Type held under any other name goes through JsonConvert.
                    propValue = "\"" + JsonUtility.GetAssemblyQualifiedSortName((objectValue as Type).AssemblyQualifiedName) + "\"";
                }
                else
                {
                    propValue = JsonConvert.SerializeObject(objectValue, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                }
                writer.WriteRawValue(propValue);
            }
            
            writer.WriteEndObject();
        }
    }

    public class CriteriaSerializer
    {
        public static string Serialize(ICriteria criteria)
        {
            return JsonConvert.SerializeObject(criteria, GetJsonSerializerSettings());
        }

        /// <summary>
        /// Null or empty input returns null. The target is the non-generic CriteriaExecute, and
        /// CriteriaConverter takes over only if its immediate base class is Criteria, building the
        /// generic form named by EntityType.
        /// </summary>
        public static ICriteria Deserialize(string serializeString)
        {
            if (string.IsNullOrEmpty(serializeString))
            {
                return null;
            }
            // need to return ICriteria here 
            // to activate again some private setter
            // of Some private properties
            return (ICriteria)JsonConvert.DeserializeObject(serializeString, typeof(CriteriaExecute), GetJsonSerializerSettings());
        }


        /// <summary>
        /// Return the JsonSerializerSettings for serialization of criteria
        /// </summary>
        public static JsonSerializerSettings GetJsonSerializerSettings()
        {
            // A new settings object is built on each call, so callers may change it freely.
            // AllowNonPublicDefaultConstructor lets Json.NET create types with a private
            // parameterless constructor, null values are dropped, and only CriteriaConverter is
            // registered.
            var settings = new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                Formatting = Formatting.None,
                NullValueHandling = NullValueHandling.Ignore,
                Converters = { new CriteriaConverter() }
            };
            return settings;
        }
    }
}
