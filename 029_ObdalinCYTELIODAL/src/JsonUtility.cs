/*
 * Serializes and deserializes objects with Json.NET, keeping the runtime type of each element in
 * one object-array property. WriteJsonWithArrayObject writes the object's properties and sends the
 * named array through WriteArrayTypeElement, which collects element types. It then appends those
 * types as a JSON array of shortened assembly-qualified names. ReadJsonWithArrayObject reverses
 * this: ReadArrayObjectElement pairs each element with its recorded type, and ReadNormalObject
 * fills every other property. DeserializeField pulls one value out of raw JSON text by regex, and
 * JsonSetting hands out one shared settings instance.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Obdalin.CYTELIO.DAL
{
    public class JsonUtility
    {
        /// <summary>
        /// Backing store for JsonSetting; it stays null until the first read of that property.
        /// </summary>
        private static JsonSerializerSettings _jsonSetting;

        public static T DeserializeField<T>(string fieldName, string serializeStr)
        {
            if (!string.IsNullOrWhiteSpace(fieldName))
            {
                string strKey = "Key";

                // Takes the text after the first `"fieldName":` plus exactly one whitespace
                // character, up to the next comma. Example: in `"Count": 5, "Name": "a"` with
                // fieldName Count, the group is "5", and an int result is 5.
                Match m = Regex.Match(serializeStr, $"\"{fieldName}\":\\s(?<{strKey}>[^,]+)");
                if (m != null && m.Groups != null && m.Groups.Count > 0)
                {
                    // With no match the named group still exists but its Value is empty, so that
                    // case returns default(T).
                    Group grp = m.Groups[strKey];
                    if (grp != null && !string.IsNullOrEmpty(grp.Value))
                    {
                        Type type = typeof(T);
                        // The captured text is converted as is, so a string result keeps its
                        // quotes. Types other than IConvertible and Guid get default(T).
                        if (typeof(IConvertible).IsAssignableFrom(type))
                            return (T)Convert.ChangeType(grp.Value, type);
                        else if (type == typeof(Guid))
                        {
                            // A Guid in the last field can capture a line break and the closing
                            // brace, so these and the quotes are stripped. Text that still fails
                            // to parse gives Guid.Empty.
                            string id = Convert.ToString(grp.Value).Replace("\"", "").Replace(Environment.NewLine, "").Replace("}", "");
                            Guid output = Guid.Empty;
                            Guid.TryParse(id, out output);
                            return (T)(object)output;
                        }
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Removes the Version=, Culture= and PublicKeyToken= parts, also inside generic-argument
        /// brackets. Example: 'Ns.Foo, Asm, Version=v, Culture=neutral, PublicKeyToken=null' loses
        /// each part with its leading space. Each doubled comma is collapsed, and Trim(',') leaves
        /// 'Ns.Foo, Asm'.
        /// </summary>
        public static string GetAssemblyQualifiedSortName(string assemblyQualifiedName)
        {
            if (string.IsNullOrEmpty(assemblyQualifiedName))
                return string.Empty;

            var lstSplit = assemblyQualifiedName.Split(',').ToList();
            string result = assemblyQualifiedName;
            foreach (var sp in lstSplit)
            {
                var lstTmp = sp.Split('[', ']').ToList();
                foreach (var tmp in lstTmp)
                {
                    if (tmp.Trim().StartsWith("Version=") || tmp.Trim().StartsWith("Culture=") || tmp.Trim().StartsWith("PublicKeyToken="))
                    {
                        result = result.Replace(tmp, string.Empty);
                        result = result.Replace(",,", ",").Trim(',');
                    }
                }
            }
            return result.Replace(",]", "]");
        }

        #region Application Object Structure

        /// <summary>
        /// Returns true for the named property whenever a non-empty type list exists, even if
        /// nothing is assigned, so the caller skips its normal read.
        /// </summary>
        public static bool ReadArrayObjectElement(object deserializeObject, JObject jsonObject, PropertyInfo propertyInfo, string objectPropertyName, string typePropertyName)
        {
            if (propertyInfo.Name != objectPropertyName)
                return false;

            if (jsonObject[typePropertyName] == null)
                return false;

            var arrayType = (Type[])JsonConvert.DeserializeObject(jsonObject[typePropertyName].ToString(), typeof(Type[]));
            if (arrayType == null || arrayType.Length == 0)
                return false;

            var arrayObject = JArray.Parse(jsonObject[propertyInfo.Name].ToString());
            // Elements pair with types by position. The property receives an object[] only when
            // both lists have the same non-zero length; otherwise it keeps its value.
            if (arrayObject != null && arrayObject.Count > 0 && arrayObject.Count == arrayType.Length)
            {
                var values = new object[arrayObject.Count];
                for (int i = 0; i < arrayObject.Count; i++)
                {
                    values[i] = JsonConvert.DeserializeObject(arrayObject[i].ToString(), arrayType[i]);
                }
                propertyInfo.SetValue(deserializeObject, values, null);
            }
            return true;
        }

        public static void ReadNormalObject(object deserializeObject, JObject jsonObject, PropertyInfo propertyInfo)
        {
            var strPropertyName = propertyInfo.Name;
            // Missing JSON entries and read-only properties are left as the instance already has
            // them.
            if (jsonObject[strPropertyName] == null || !propertyInfo.CanWrite)
                return;

            var obj = JsonConvert.DeserializeObject(jsonObject[strPropertyName].ToString(), propertyInfo.PropertyType, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore });
            propertyInfo.SetValue(deserializeObject, obj, null);
        }

        /// <summary>
        /// Serializes each element on its own and appends its runtime type to lstType in the same
        /// order, or object for a null element; ReadArrayObjectElement depends on that order. The
        /// value must be castable to IEnumerable&lt;object&gt;.
        /// </summary>
        public static bool WriteArrayTypeElement(JsonWriter writer, PropertyInfo propertyInfo, string comparePropertyName, object propertyValue, List<Type> lstType)
        {
            if (propertyInfo.Name != comparePropertyName || propertyValue == null)
                return false;

            var arrayObject = (IEnumerable<object>)propertyValue;
            writer.WritePropertyName(propertyInfo.Name);
            writer.WriteStartArray();
            foreach (var obj in arrayObject)
            {
                var json = JsonConvert.SerializeObject(obj, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                writer.WriteRawValue(json);
                lstType.Add(obj?.GetType() ?? typeof(object));
            }
            writer.WriteEndArray();
            return true;
        }

        public static string WriteJsonTypeString(List<Type> lstType)
        {
            // Produces one quoted name per collected type, duplicates included, e.g. ["Ns.A,
            // Asm","Ns.B, Asm"].
            var propNames = lstType.Select(prop => "\"" + GetAssemblyQualifiedSortName(prop.AssemblyQualifiedName) + "\"").ToArray();
            return "[" + string.Join(",", propNames) + "]";
        }

        public static void WriteJsonWithArrayObject(JsonWriter writer, object value, string arrayObjectProperty, string arrayTypeProperty)
        {
            //write start object
            writer.WriteStartObject();

            //write name
            var properties = value.GetType().GetProperties();
            var lstType = new List<Type>();
            foreach (PropertyInfo propertyInfo in properties)
            {
                // Properties marked JsonIgnore are skipped here, and null values are skipped
                // below.
                if (Attribute.IsDefined(propertyInfo, typeof(JsonIgnoreAttribute)))
                    continue;
                var propertyValue = propertyInfo.GetValue(value, null);
                //write element 
                if (!WriteArrayTypeElement(writer, propertyInfo, arrayObjectProperty, propertyValue, lstType))
                {
                    if (propertyValue == null)
                        continue;
                    writer.WritePropertyName(propertyInfo.Name);
                    var json = JsonConvert.SerializeObject(propertyValue, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                    writer.WriteRawValue(json);
                }
            }
            //Writer Type
            if (lstType != null && lstType.Count > 0)
            {
                var typeString = WriteJsonTypeString(lstType);
                if (!string.IsNullOrEmpty(typeString))
                {
                    writer.WritePropertyName(arrayTypeProperty);
                    writer.WriteRawValue(typeString);
                }
            }
            //write end object
            writer.WriteEndObject();
        }

        public static object ReadJsonWithArrayObject(JsonReader reader, Type objectType, object existingValue, string arrayObjectProperty, string arrayTypeProperty)
        {
            // Loading the whole object first lets the type list be found wherever it appears.
            // Without an existing instance, objectType needs a public parameterless constructor.
            JObject jObject = JObject.Load(reader);
            //create object if it not existed
            if (existingValue == null)
                existingValue = Activator.CreateInstance(objectType);

            //read properties
            var properties = objectType.GetProperties();
            foreach (var propertyInfo in properties)
            {
                //Load array object element
                if (ReadArrayObjectElement(existingValue, jObject, propertyInfo, arrayObjectProperty, arrayTypeProperty))
                {
                    continue;
                }
                //Load String element
                ReadNormalObject(existingValue, jObject, propertyInfo);
            }
            return existingValue;
        }

        #endregion Application Object Structure

        public static JsonSerializerSettings JsonSetting
        {
            get
            {
                // Built once and then shared by every caller, so any change to the returned
                // instance affects all later users.
                if (_jsonSetting is null)
                {
                    _jsonSetting = new JsonSerializerSettings();
                    _jsonSetting.DateFormatHandling = DateFormatHandling.IsoDateFormat;
                    _jsonSetting.ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor;
                    _jsonSetting.Formatting = Formatting.None;
                    _jsonSetting.NullValueHandling = NullValueHandling.Ignore;
                    _jsonSetting.Converters.Add(new CriteriaConverter());
                }

                return _jsonSetting;
            }
        }
    }
}
