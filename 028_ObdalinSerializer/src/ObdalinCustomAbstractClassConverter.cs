/*
 * Reads JSON into objects derived from BaseOM, either filling a given instance or building one
 * through ObdalinSerializeHelper.CreateInstance. Each JSON key is then copied by reflection onto
 * the public property of the same name. Nested BaseOM properties are read recursively by a new
 * converter seeded with the nested Id or Code. Generic collections of BaseOM are rebuilt as a new
 * List<T>, reusing existing items whose Id matches. Before copying, CustomModifyCode resolves keys
 * such as "CustomerCode" by loading the object through a data-access type. The object's Id is
 * cleared during the copy and put back at the end.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obdalin.CYTELIO.OM;

namespace Obdalin.Serializer
{
    public class ObdalinCustomAbstractClassConverter : CustomCreationConverter<BaseOM>
    {
        /// <summary>
        /// Identity hints for the object being read. When either one is set, ReadJson builds a new
        /// instance even if an existing value was passed in.
        /// </summary>
        string inputObjectCode = string.Empty;
        Guid inputObjectId = Guid.Empty;

        public ObdalinCustomAbstractClassConverter() : base()
        {

        }

        /// <summary>
        /// The hinted constructors are used by the nested-object path in ReadJson. An empty string
        /// or Guid.Empty counts as no hint.
        /// </summary>
        public ObdalinCustomAbstractClassConverter(string inputCode) : base()
        {
            inputObjectCode = inputCode;
        }

        public ObdalinCustomAbstractClassConverter(Guid inputId) : base()
        {
            inputObjectId = inputId;
        }

        public ObdalinCustomAbstractClassConverter(Guid inputId, string inputCode)
        {
            inputObjectCode = inputCode;
            inputObjectId = inputId;
        }

        /// <summary>
        /// IsSubclassOf excludes the type itself, so BaseOM matches only its strict subclasses and
        /// BaseOM itself does not.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            var result = objectType.IsSubclassOf(typeof(BaseOM));

            if (result)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null yields null without loading anything further.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            // The reader must be positioned on an object; JObject.Load throws for any other token.
            JObject jsonObject = JObject.Load(reader);
            Guid actualId = Guid.Empty;

            // A new instance is made when none was supplied or when a hint is set. A hinted
            // converter therefore discards the existingValue it receives.
            if (existingValue == null || inputObjectCode != string.Empty || inputObjectId != Guid.Empty)
            {
                existingValue = ObdalinSerializeHelper.CreateInstance(objectType, jsonObject, inputObjectId, inputObjectCode);

                if (existingValue == null)
                {
                    throw new JsonSerializationException("No object created.");
                }
            }

            // Registers a hint-free converter on the shared serializer. The type check prevents
            // duplicates on repeated calls, and the added converter stays on that serializer after
            // this call returns.
            if (!serializer.Converters.Any(x => x is ObdalinCustomAbstractClassConverter))
            {
                serializer.Converters.Add(new ObdalinCustomAbstractClassConverter());
            }

            BaseOM existingObj = (BaseOM)existingValue;

            // The Id is saved and zeroed so that the copy loop compares any JSON Id against Empty.
            // Example: existing Id A and JSON Id B; B is written during the loop, then A is
            // restored after the loop.
            if (existingObj != null && existingObj.Id != Guid.Empty)
            {
                actualId = existingObj.Id;
                existingObj.Id = Guid.Empty;
            }

            // Runs before the copy loop. An object loaded by code here becomes the existing value
            // handed to the recursive read if the JSON also holds that property.
            existingValue = CustomModifyCode(jsonObject, existingValue);

            // Uses the runtime type, so properties declared on a derived type are found even when
            // objectType is a base type.
            Type t = existingValue.GetType();

            if (jsonObject != null)
            {
                var properties = jsonObject.Properties();

                if (properties != null && properties.Count() > 0)
                {
                    foreach (var property in properties)
                    {
                        var propertyValue = jsonObject[property.Name];

                        // The name lookup is case-sensitive. A key with no property of that exact
                        // name is skipped, which includes most "XxxCode" keys already handled
                        // above.
                        PropertyInfo prop = t.GetProperty(property.Name);

                        if (prop != null)
                        {
                            if (prop.PropertyType.IsSubclassOf(typeof(BaseOM)))
                            {
                                if (propertyValue.Type == JTokenType.Null)
                                {
                                    continue;
                                }

                                var objToPass = prop.GetValue(existingValue, null);

                                ObdalinCustomAbstractClassConverter c = new ObdalinCustomAbstractClassConverter();
                                // A nested Id that is not a valid Guid string makes Guid.Parse
                                // throw. A missing Code gives an empty string, and a JSON null
                                // Code gives null.
                                var inputId = propertyValue["Id"] == null || propertyValue["Id"].Type == JTokenType.Null ? Guid.Empty : Guid.Parse(propertyValue["Id"].Value<string>());
                                var inputCode = propertyValue["Code"] == null ? string.Empty : propertyValue["Code"].Value<string>();

                                // Id takes precedence over Code. With an empty Id and an
                                // empty-string Code, the Code constructor runs but stores no hint,
                                // so it behaves as hint-free.
                                if (inputId == Guid.Empty && inputCode == null)
                                {
                                    c = new ObdalinCustomAbstractClassConverter();
                                }
                                else if (inputId != Guid.Empty)
                                {
                                    c = new ObdalinCustomAbstractClassConverter(inputId);
                                }
                                else if (inputCode != null)
                                {
                                    c = new ObdalinCustomAbstractClassConverter(inputCode);
                                }

                                // The current property value is passed as the existing instance;
                                // it is reused only when the nested JSON carried no Id or Code
                                // hint.
                                var output = c.ReadJson(propertyValue.CreateReader(), prop.PropertyType, objToPass, serializer);

                                if (output != null)
                                {
                                    prop.SetValue(existingValue, null);
                                    prop.SetValue(existingValue, output);
                                }
                            }
                            else if (prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericArguments()[0].IsSubclassOf(typeof(BaseOM)))
                            {
                                // Only the first generic argument is checked. The property is
                                // replaced by a new List<T>, so its declared type must accept a
                                // List<T>.
                                Type parameterType = prop.PropertyType.GetGenericArguments()[0];

                                // The token is reparsed from text. A JSON null gives null and
                                // leaves the property unchanged; a non-array value fails the cast.
                                JArray objArray = (JArray)JsonConvert.DeserializeObject(propertyValue.ToString(Newtonsoft.Json.Formatting.None));

                                if (objArray == null)
                                {
                                    continue;
                                }

                                Type ilist = typeof(List<>).MakeGenericType(parameterType);
                                IList existingCollection = (IList)prop.GetValue(existingValue, null);
                                IList objCollection = (IList)Activator.CreateInstance(ilist);

                                for (int i = 0; i < objArray.Count; i++)
                                {
                                    BaseOM objConvert = null;

                                    // Matching compares Guid.ToString(), which is lowercase with
                                    // hyphens, against the raw JSON text. An Id written in another
                                    // case or format finds no match and gets a fresh object.
                                    if (objArray[i]["Id"] != null)
                                    {
                                        string existingObjId = objArray[i]["Id"].ToString();
                                        foreach (var item in existingCollection)
                                        {
                                            if (item is BaseOM && ((BaseOM)item).Id != Guid.Empty)
                                            {
                                                if (((BaseOM)item).Id.ToString() == existingObjId)
                                                {
                                                    objConvert = (BaseOM)item;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // Removing a matched item prevents a later element with the
                                    // same Id from reusing that instance.
                                    existingCollection.Remove(objConvert);

                                    if (objConvert == null)
                                    {
                                        // An unmatched element is first deserialized plainly with
                                        // type names ignored. The same JSON is then applied again
                                        // through this converter on the next line.
                                        objConvert = (BaseOM)JsonConvert.DeserializeObject(objArray[i].ToString(), parameterType, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
                                    }

                                    var output = new ObdalinCustomAbstractClassConverter().ReadJson(objArray[i].CreateReader(), parameterType, objConvert, serializer);

                                    // Add is invoked by reflection because the list's element type
                                    // is known only at run time.
                                    objCollection.GetType().GetMethod("Add").Invoke(objCollection, new object[] { output });
                                }

                                prop.SetValue(existingValue, objCollection);
                            }
                            else if (property.Name != "Id" || propertyValue.Type != JTokenType.Null)
                            {
                                // Plain values go through a separate serializer call, so they do
                                // not use this converter or the caller's settings. A JSON null Id
                                // is read as no Id.
                                var value = JsonConvert.DeserializeObject(propertyValue.ToString(Newtonsoft.Json.Formatting.None), prop.PropertyType);

                                // A null result, for example from a JSON null on a reference-typed
                                // property, leaves the current value in place.
                                if (value != null)
                                {
                                    if (property.Name == "Id")
                                    {
                                        // The Id was zeroed earlier, so any non-empty JSON Id
                                        // counts as different and is written here.
                                        if ((Guid)value != ((BaseOM)existingValue).Id)
                                        {
                                            if (prop.CanWrite)
                                            {
                                                prop.SetValue(existingValue, value);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (prop.CanWrite)
                                        {
                                            prop.SetValue(existingValue, value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Restores the saved Id through SetIdWithoutSpecifiedId, overriding any Id copied from
            // the JSON during the loop.
            if (actualId != Guid.Empty)
            {
                ((BaseOM)existingValue).SetIdWithoutSpecifiedId(actualId);
            }

            return existingValue;
        }

        /// <summary>
        /// ReadJson never calls the base creation path; all instances come from the helper or from
        /// the caller.
        /// </summary>
        public override BaseOM Create(Type objectType)
        {
            throw new NotSupportedException();
        }

        internal object CustomModifyCode(JObject jsonObj, object existingObj)
        {
            Type t = existingObj.GetType();

            if (t.IsSubclassOf(typeof(BaseOM)))
            {
                foreach (var item in jsonObj)
                {
                    // Takes keys that end in "Code" other than "Code" itself. For example,
                    // "CustomerCode" has its last four characters removed to give "Customer".
                    if (item.Key != null && item.Value != null && item.Key.EndsWith("Code") && item.Key != "Code")
                    {
                        string nakedPropertyName = item.Key.Remove(item.Key.Length - 4, 4);

                        PropertyInfo prop = t.GetProperty(nakedPropertyName);

                        //if the property corresponds to an object in the business model and was submitted with a code property
                        if (prop != null && prop.PropertyType.IsSubclassOf(typeof(BaseOM)))
                        {
                            //find correct DAO
                            Type targetType = prop.PropertyType;

                            if (targetType.AssemblyQualifiedName != null)
                            {
                                // The data-access type is found by naming rule: the namespace
                                // segment Obdalin.CYTELIO.OM becomes Obdalin.CYTELIO.DAL and the type
                                // name gains "DAO", so a Customer in the OM namespace resolves to
                                // CustomerDAO in the DAL namespace.
                                Type dalClassType = Type.GetType(targetType.AssemblyQualifiedName.Replace("Obdalin.CYTELIO.OM", "Obdalin.CYTELIO.DAL").Replace(targetType.Name, targetType.Name + "DAO"));
                                // Type.GetType returns null when the derived name does not
                                // resolve, and Activator.CreateInstance then throws. The
                                // data-access type needs a public parameterless constructor.
                                object dalObject = Activator.CreateInstance(dalClassType);

                                // The code value is passed as a string. When the lookup returns
                                // null, the property is left as it was.
                                var respObj = ObdalinSerializeHelper.InvokeLoadByCode(dalClassType, dalObject, item.Value.Value<string>());

                                if (respObj != null)
                                {
                                    prop.SetValue(existingObj, respObj);
                                }
                            }
                        }
                    }
                }
            }

            return existingObj;
        }
    }
}
