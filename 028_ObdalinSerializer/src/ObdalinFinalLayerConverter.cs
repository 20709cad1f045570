/*
 * Converts OM objects to and from a flat JSON shape for Json.NET, for any type that CanConvert
 * accepts by interface. WriteJson2 writes "$type", a fixed "TotalLevel", plain property values,
 * companion "_Types" and "_ListValueTypes" keys, sub codes as "<Name>Code" keys, and the
 * UpdatedProperties/UpdatedValues change log with a Type_UpdatedValues list; nested generic
 * properties go through a fresh converter instance. ReadJson2 reads that shape back by reflection
 * along two paths: without a current session, referenced BaseOM objects are rebuilt as stubs
 * holding only a code and a foreign Id, and with a session they are loaded through DAO types found
 * by a naming convention. Both paths end by replaying the change log onto the BaseOM. The fields
 * IsShowId, IsInstallation and calculate configure one instance and decide which keys the writer
 * emits.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Diagnostics;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.DAL;


namespace Obdalin.Serializer
{
    /// <summary>
    /// This is a converter and should not be used univerelly. This is used to output the final layer, 
    /// or when we reach a condition [for example, IsShowId aka json output id] and we need to output the full thing.
    /// 
    /// If we auto output everything, we are going to have some concern about the level of data. 
    /// For example, we only use the converter to output the final layer, therefore we are, by default, not outputing indefinately.
    /// 
    /// </summary>
    /// <remarks>
    /// Several important notes about serializing/deserializing BaseOmObject list - we need this to serialize/deserialize properly:
    /// 1. To serializ, use https:/stackoverflow.com/questions/22546593/newtonsoft-json-jsonconvert-serializeobject-including-type-with-system-type
    /// 
    /// 2. To deserialize, if you try to deserialize to IList<BaseOMObj>, it deserialize to JArray. Instead, you need to change 'new InAppInfo(){ InAppInfo_New_Install = sub1.ToObject<BaseOMObj>()'
    /// To: 'new InAppInfo(){ InAppInfo_New_Install = (BaseOMObj)Newtonsoft.Json.JsonConvert.DeserializeObject(sub1.ToString(), typeof(List<BaseOMObj>))'.
    /// We need to do the deserialization manually.
    /// 
    /// 3. If you deserialize an abstract property, it gives you an exception. https:/stackoverflow.com/questions/19925575/newtonsoft-json-cannot-deserialize-the-current-json-object
    /// You can set what type to deserialize into https:/stackoverflow.com/questions/8030538/how-to-implement-a-binder-with-json-net for a sample implementation.
    /// </remarks>
    /// 
    /// <remarks>
    /// "Unable to deserialize Guid back to Guid."
    /// This creates a problem for us. We need to customize the converter so we deserialize it back to Guid Type instead of the object GUID type.
    /// </remarks>
    internal class ObdalinFinalLayerConverter : JsonConverter
    {
        //For UI Use: We pass it ShowId = True for the OMExporter based on the UI Request
        public bool IsShowId = false;
        /// <summary>
        /// When true, WriteJson2 does not fetch sub codes from the object, so no "&lt;Name&gt;Code"
        /// keys are written at the end and no change-log codes are substituted. It also drops
        /// properties whose type is a BaseOM subclass from the plain-value output.
        /// </summary>
        public bool IsInstallation = false;

        /// <summary>
        /// Layer counter shared with WriteJson2, which reads currentLayer once per call and passes
        /// every written property to AddObject together with that layer plus one. The default
        /// instance is built with 100. The three-argument constructor lets a caller hand in its own
        /// counter so several converters add to the same one.
        /// </summary>
        public CalculateCountingObj calculate = new CalculateCountingObj(100);

        public string IndexProperty = "";

        /// <summary>
        /// A single static logger for all instances. Every catch block in this class writes the
        /// stack trace from ExceptionUtility to it and then rethrows.
        /// </summary>
        static ILog Log = LogManager.GetLogger(typeof(ObdalinFinalLayerConverter));

        /// <summary>
        /// Keeps every default: IsShowId and IsInstallation false and a new counter. WriteJson2
        /// uses this constructor for the converter that serializes nested lists, so those lists
        /// never inherit this instance's flags.
        /// </summary>
        public ObdalinFinalLayerConverter()
        {
        }
        
        /// <summary>
        /// isInstallation is optional and defaults to false. The counter stays the default new
        /// instance created by the field initializer.
        /// </summary>
        public ObdalinFinalLayerConverter(bool isShowId, bool isInstallation = false) 
        {
            IsShowId = isShowId;
            IsInstallation = isInstallation;
        }
        
        /// <summary>
        /// Uses a counter supplied by the caller instead of the field default and leaves
        /// IsInstallation false. It suits a caller that wants layer counts from several converters
        /// collected in one object.
        /// </summary>
        public ObdalinFinalLayerConverter(bool isShowId, CalculateCountingObj calculated)
        {
            IsShowId = isShowId;
            calculate = calculated;
        }

        /// <summary>
        /// A type is accepted only if it implements an interface found by the simple name of
        /// IObdalinOM or IHasId. GetInterface(string) matches on that name alone, so namespaces are
        /// not compared.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            var retVal = true;
            
            if (objectType.GetInterface(typeof(IObdalinOM).Name) == null
                && objectType.GetInterface(typeof(IHasId).Name) == null)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Only delegates to ReadJson2 and logs on failure. The bare throw rethrows the original
        /// exception with its stack unchanged. ReadJson2 also logs in its own catch, so a failure
        /// passing through here is logged by both layers.
        /// </summary>
        public override object ReadJson(JsonReader reader, 
            Type objectType,
            object existingValue, 
            JsonSerializer serializer)
        {
            try
            {
                return ReadJson2(reader, objectType, existingValue, serializer);
            }
            catch (Exception ex)
            {
                Log.Error(ExceptionUtility.GetExceptionStackTrace(ex));
                throw;
            }
        }

        /// <summary>
        /// Loads the whole JSON object first and then sets properties one by one by reflection
        /// instead of letting the serializer populate the instance. The property names and
        /// companion keys it looks for are the ones WriteJson2 emits. It returns the instance it
        /// populated, which for a BaseOM also carries the rebuilt change log.
        /// </summary>
        public object ReadJson2(JsonReader reader,
            Type objectType,
            object existingValue,
            JsonSerializer serializer)
        {
            try
            {
                // JObject.Load consumes the complete object from the reader. This leaves the
                // reader past the object's end token, which is where Json.NET expects a converter
                // to leave it.
                JObject jObj = JObject.Load(reader);
                // These settings are used only when ordinary property values are deserialized one
                // at a time further down.
                var jsonSettings = ObdalinSerializeHelper.GetJsonSerializerSettings();

                // A concrete target with no existing value is created through its parameterless
                // constructor. An abstract target can only be instantiated from the "$type" key
                // that WriteJson2 writes first. If that key is missing, no instance is created
                // here.
                if (existingValue == null && !objectType.IsAbstract)
                {
                    existingValue = Activator.CreateInstance(objectType);
                }
                else if (existingValue == null)
                {
                    if (jObj["$type"] != null)
                    {
                        // The declared type name is checked against objectType before it is
                        // instantiated. objectType is then replaced, so the reflection below walks
                        // the concrete type's properties and not the abstract ones.
                        var type = ResolveDeclaredType(jObj["$type"].Value<string>(), objectType);

                        existingValue = Activator.CreateInstance(type);
                        objectType = type;
                    }
                }

                // With no current session, referenced objects cannot be loaded by this reader.
                // Instead they are rebuilt from the codes and Ids found in the JSON. This path
                // returns on its own and never reaches the session-based loop further down.
                if(TSessionManager.Instance.GetCurrentSession() == null)
                {
                    // Non-public instance properties are included. Properties with private
                    // setters, or internal ones, are filled as well.
                    List<PropertyInfo> lstProperty = objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).ToList();
                    foreach (PropertyInfo propItem in lstProperty)
                    {
                        
                        // A single BaseOM reference, not a generic list, is rebuilt from the
                        // sibling key "<Name>Code" that WriteJson2 writes from the object's sub
                        // codes. For example, a property named Country is filled only when
                        // "CountryCode" is present and not empty.
                        if (propItem.PropertyType.IsSubclassOf(typeof(BaseOM)) &&
                            !ObdalinSerializeHelper.IsGenericList(propItem.PropertyType))
                        {
                            if (jObj[propItem.Name + "Code"] != null &&
                                !String.IsNullOrEmpty(jObj[propItem.Name + "Code"].ToString()))
                            {
                                //No Session!!
                                IHasCode objValue = null;
                                // When the declared type is abstract, the concrete type comes from
                                // the "<Name>_Types" key that the writer emits for abstract
                                // properties, checked by ResolveDeclaredType. Otherwise the
                                // declared type itself is created. The created type must implement
                                // IHasCode for the code to be assigned.
                                if (propItem.PropertyType.IsAbstract &&
                                    propItem.PropertyType.IsSubclassOf(typeof(BaseOM)) &&
                                    jObj[propItem.Name + "_Types"] != null)
                                {
                                    objValue = Activator.CreateInstance(ResolveDeclaredType(
                                        jObj[propItem.Name + "_Types"].Value<string>(),
                                        propItem.PropertyType
                                        )) as IHasCode;
                                }
                                else
                                {
                                    objValue = Activator.CreateInstance(propItem.PropertyType) as IHasCode;
                                }

                                // The stub gets only its code. CleanUpdatedData is then called on
                                // it, before any foreign key is attached.
                                objValue.Code = jObj[propItem.Name + "Code"].ToString();
                                (objValue as BaseOM).CleanUpdatedData();
                                //Support for foreignkey
                                var foreignKeyRef = propItem.GetCustomAttributes(typeof(MetaInfo), false).FirstOrDefault();
                                // MetaInfo.ColumnId names a Guid property on the parent that holds
                                // the foreign key. Its value is read from existingValue as it
                                // stands at this point in the property loop, so it only carries a
                                // value from the JSON if that property was handled earlier in the
                                // loop.
                                if(foreignKeyRef != null)
                                {
                                    string propertyNameInvole = ((MetaInfo)foreignKeyRef).ColumnId;
                                    if (!String.IsNullOrEmpty(propertyNameInvole))
                                    {
                                        PropertyInfo objGuidProperty = lstProperty.Where(prop => prop.Name == propertyNameInvole).FirstOrDefault();
                                        if(objGuidProperty != null && objGuidProperty.PropertyType == typeof(Guid))
                                        {
                                            Guid foreignId = (Guid)objGuidProperty.GetValue(existingValue, null);
                                            // An empty Guid leaves the stub without an Id, so it
                                            // is identified only by its code.
                                            if(foreignId != Guid.Empty)
                                                ((BaseOM)objValue).SetIdWithoutSpecifiedId(foreignId);
                                        }
                                    }
                                }

                                // The stub is assigned whether or not a foreign key was found, and
                                // it replaces any value the constructor set.
                                propItem.SetValue(existingValue, objValue, null);
                            }
                        }//Support Dictionary
                        else if (propItem.PropertyType == typeof(IDictionary<string, object>))
                        {
                            // A dictionary is restored only when the "<Name>_ListValueTypes" key
                            // is also present. That key holds the runtime type of each non-null
                            // value in the order the writer enumerated them. Without it the
                            // property keeps whatever the constructor gave it.
                            if (jObj[propItem.Name + "_ListValueTypes"] != null && jObj[propItem.Name] != null)
                            {
                                var valueListValueTypesStr = jObj[propItem.Name + "_ListValueTypes"].ToString(Formatting.None);
                                // The type list is decoded from its compact JSON text and passed
                                // through CheckValueTypes before it is used for indexing.
                                var listValueTypes = ObdalinSerializeHelper.CheckValueTypes(JsonConvert.DeserializeObject<List<Type>>(valueListValueTypesStr));

                                if (valueListValueTypesStr != null)
                                {
                                    var jsonStr = jObj[propItem.Name].ToString(Formatting.None);
                                    // Deserializing into IDictionary<string, object> leaves each
                                    // value as a Json.NET primitive or token. Each value is
                                    // therefore converted a second time to its recorded type
                                    // below.
                                    var dObj = JsonConvert.DeserializeObject<IDictionary<string, object>>(jsonStr);
                                    IDictionary<string, object> retVal = new Dictionary<string, object>();

                                    if (dObj != null && dObj.Any())
                                    {
                                        // i indexes the type list and moves forward only for
                                        // non-null values, which matches the writer recording
                                        // types only for non-null values. Null entries are left
                                        // out of the rebuilt dictionary. Example:
                                        // {"a":1,"b":null,"c":"x"} with types [Int32, String]
                                        // gives a=1 as int, c="x", and no key b.
                                        var i = 0;

                                        foreach (var item in dObj)
                                        {
                                            if (item.Value != null)
                                            {
                                                var value = item.Value.ToString();

                                                if (item.Value is bool)
                                                {
                                                    // Boolean.ToString gives "True" or "False", and
                                                    // lowering it gives the JSON literal form. This text
                                                    // is only used when the recorded type is string.
                                                    value = value.ToLower();
                                                }

                                                // String targets take the text directly. Every other
                                                // type makes a round trip: the value is serialized
                                                // again and then deserialized as the recorded type.
                                                // For example, a value that Json.NET read as long 5
                                                // and recorded as Int32 comes back as int 5.
                                                var itemValue = (listValueTypes[i] == typeof(string))
                                                    ? value
                                                    : JsonConvert.DeserializeObject(JsonConvert.SerializeObject(item.Value), listValueTypes[i]);
                                                
                                                retVal.Add(item.Key, itemValue);
                                                i++;
                                            }

                                        }
                                    }

                                    // The rebuilt dictionary replaces the property entirely. When
                                    // the JSON dictionary is empty, it becomes a new empty
                                    // dictionary.
                                    propItem.SetValue(existingValue, retVal, null);
                                }
                            }
                        }//Support Guid Properties
                        else if (propItem.PropertyType == typeof(Guid) &&
                            propItem.Name.EndsWith("Id"))
                        {
                            // Only Guid properties whose names end in "Id" reach this branch. A
                            // missing, unparsable or empty value leaves the property unchanged.
                            Guid objId = new Guid();

                            if (jObj[propItem.Name] != null &&
                                Guid.TryParse(jObj[propItem.Name].ToString(), out objId) &&
                                objId != Guid.Empty)
                            {
                                // The object's own Id is set through SetIdWithoutSpecifiedId on
                                // the BaseOM and not through the property setter. Any other Guid,
                                // such as "Country_Id", is set directly.
                                if (propItem.Name == "Id")
                                {
                                    ((BaseOM)existingValue).SetIdWithoutSpecifiedId(objId);
                                }
                                else
                                {
                                    propItem.SetValue(existingValue, objId, null);
                                }
                            }
                        }//Support Others Properties
                        else if (jObj[propItem.Name] != null &&
                            (propItem.GetSetMethod() != null || propItem.GetSetMethod(true) != null))
                        {
                            // Any other settable property found in the JSON is deserialized from
                            // the compact text of its own token using the shared settings. Unlike
                            // the session path, a null result is still assigned here.
                            propItem.SetValue(existingValue, JsonConvert.DeserializeObject(jObj[propItem.Name].ToString(Formatting.None), propItem.PropertyType, jsonSettings), null);
                        }
                    }

                    //Take Care of Updated Value
                    if (objectType.IsSubclassOf(typeof(BaseOM)))
                    {
                        // Once all properties are set, CleanUpdatedData is called before the
                        // change log is replayed from the JSON. The pairs added afterwards are
                        // therefore applied on top of that cleanup.
                        var baseOm = existingValue as BaseOM;
                        baseOm.CleanUpdatedData();

                        var resultUpdateValues = jObj["UpdatedValues"];
                        var resultUpdateProperty = jObj["UpdatedProperties"];

                        // Both arrays must be present. The writer emits them only when IsShowId is
                        // false and the two arrays have equal length. Entries are paired by index.
                        if (resultUpdateValues != null && resultUpdateProperty != null)
                        {
                            var updateValues = resultUpdateValues.ToObject<object[]>();
                            var ressultUpdateProperty = resultUpdateProperty.ToObject<string[]>();

                            if (updateValues != null && ressultUpdateProperty != null)
                            {
                                for (var i = 0; i < ressultUpdateProperty.Length; i++)
                                {
                                    // Names containing "_Id", or equal to "Id", hold Guids.
                                    // Json.NET returns those values as strings inside object[], so
                                    // they are turned back into Guid, and new Guid throws on text
                                    // that is not a Guid. All other values are stored exactly as
                                    // Json.NET produced them, for example long for integers.
                                    if (ressultUpdateProperty[i].Contains("_Id") ||
                                        ressultUpdateProperty[i] == "Id")
                                    {
                                        var val = new Guid(updateValues[i].ToString());

                                        baseOm.AddUpdateProperty(ressultUpdateProperty[i], val);
                                    }
                                    else
                                    {
                                        baseOm.AddUpdateProperty(ressultUpdateProperty[i], updateValues[i]);
                                    }
                                }
                            }
                        }

                        // The session-less path ends here, so none of the DAO loading below runs
                        // for it.
                        return baseOm;
                    }
                    else
                    {
                        return existingValue;
                    }
                }

                ObdalinSerializer.GetSubBaseOMInside(objectType);
                // Kept for the change-log rebuild at the end, which looks up "_Id" properties by
                // name.
                PropertyInfo[] lstPropertyInfo = objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                foreach (PropertyInfo propItem in objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // With a session, a BaseOM reference is loaded through a DAO. The DAO name
                    // comes from PropertyInfo.ToString, whose first token is the property type's
                    // full name: every "OM" is replaced with "DAL", then "DAO" and the assembly
                    // name are appended. Example: Obdalin.CYTELIO.OM.Country becomes
                    // "Obdalin.CYTELIO.DAL.CountryDAO, Obdalin.CYTELIO.DAL". Type.GetType returns
                    // null when no such type exists.
                    if (propItem.PropertyType.IsSubclassOf(typeof(BaseOM)))
                    {
                        var assemblyName = propItem.ToString().Split(' ').First().Replace("OM", "DAL") + "DAO, " + "Obdalin.CYTELIO.DAL";
                        Type objType = Type.GetType(assemblyName);

                        var hasMetaInfo = propItem.GetCustomAttributes(typeof(MetaInfo), false).FirstOrDefault();

                        // With MetaInfo, the DAO's Load method is called with the Guid stored
                        // under the ColumnId key. Without MetaInfo, LoadByCode is called with the
                        // "<Name>Code" value instead.
                        if (hasMetaInfo != null)
                        {
                            var propId = ((MetaInfo)hasMetaInfo).ColumnId;
                            if (!String.IsNullOrEmpty(propId) && jObj[propId] != null)
                            {
                                // new Guid throws on text that is not a Guid. An empty Guid skips
                                // the load, so the property keeps its current value.
                                var id = new Guid(jObj[propId].Value<string>());
                                if (id != Guid.Empty)
                                {
                                    if (jObj[propId].Value<string>() != Guid.Empty.ToString())
                                    {
                                        object daoObj = Activator.CreateInstance(objType);
                                        object item = objType.InvokeMember("Load", BindingFlags.InvokeMethod,
                                            null, daoObj, new object[] { id });

                                        // Only a BaseOM result is assigned. A null result, meaning
                                        // nothing was found, leaves the property as it was.
                                        if (item != null && item is BaseOM)
                                        {

                                            propItem.SetValue(existingValue, item, null);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no MetaInfo, the reference is resolved from the same
                            // "<Name>Code" key that the session-less path uses.
                            var propCode = propItem.Name + "Code";

                            if (jObj[propCode] != null)
                            {
                                var code = jObj[propCode].ToString();
                                object daoObj = Activator.CreateInstance(objType);
                                
                                object item = objType.InvokeMember("LoadByCode", BindingFlags.InvokeMethod,
                                    null, daoObj, new object[] { code });

                                // A null result leaves the property unchanged.
                                if (item != null)
                                {
                                    propItem.SetValue(existingValue, item, null);
                                }
                            }
                        }


                    }//Support Dictionary
                    else if (propItem.PropertyType == typeof(IDictionary<string, object>))
                    {
                        // Same dictionary restoration as the session-less branch. It relies on the
                        // writer's type list and on the index i advancing only for non-null
                        // values.
                        if(jObj[propItem.Name+"_ListValueTypes"] != null && jObj[propItem.Name] != null)
                        {
                            var valueListValueTypesStr = jObj[propItem.Name + "_ListValueTypes"].ToString(Formatting.None);
                            var listValueTypes = ObdalinSerializeHelper.CheckValueTypes(JsonConvert.DeserializeObject<List<Type>>(valueListValueTypesStr));

                            if(valueListValueTypesStr != null)
                            {
                                var jsonStr = jObj[propItem.Name].ToString(Formatting.None);
                                var dObj = JsonConvert.DeserializeObject<IDictionary<string, object>>(jsonStr);
                                IDictionary<string, object> retVal = new Dictionary<string, object>();

                                if(dObj != null && dObj.Any())
                                {
                                    var i = 0;
                                    
                                    foreach(var item in dObj)
                                    {
                                        if (item.Value != null)
                                        {
                                            var value = item.Value.ToString();

                                            if (item.Value is bool)
                                            {
                                                value = value.ToLower();
                                            }

                                            var itemValue = (listValueTypes[i] == typeof(string)) ? value : JsonConvert.DeserializeObject(JsonConvert.SerializeObject(item.Value), listValueTypes[i]);
                                            retVal.Add(item.Key, itemValue);
                                            i++;
                                        }
                                        
                                    }
                                }

                                propItem.SetValue(existingValue, retVal, null);
                            }
                        }
                    }//Support Id Property which are child of databaseobject.
                    else if (propItem.Name == "Id" &&
                        propItem.PropertyType == typeof(Guid))
                    {
                        // If the JSON has a Code but no Id, the DAO for the object's own type
                        // looks the record up by code and its Id is adopted. A code-only payload
                        // is thereby mapped onto an existing record. Otherwise a non-empty Id from
                        // the JSON is applied.
                        if (jObj["Code"] != null && jObj["Id"] == null)
                        {
                            var code = jObj["Code"].ToString();
                            var assemblyName = objectType.ToString().Split(' ').First().Replace("OM", "DAL") + "DAO, " + "Obdalin.CYTELIO.DAL";
                            Type objType = Type.GetType(assemblyName);
                            object daoObj = Activator.CreateInstance(objType);
                            //if i do a jobj.ToObject, there would be a StackOverflow .... since loadbycode is also a derivative obj, it would restart. So, basically, I have to recreate... that is the reason why this is so long.

                            object item = objType.InvokeMember("LoadByCode", BindingFlags.InvokeMethod,
                                null, daoObj, new object[] { code });
                            // If the code is not found, the object keeps the Id it had after
                            // construction.
                            if (item != null && item is IHasId)
                            {
                                ((BaseOM)existingValue).SetIdWithoutSpecifiedId(((IHasId)item).Id);
                            }
                        }
                        else if (jObj["Id"] != null && new Guid(jObj["Id"].ToString()) != Guid.Empty)
                        {
                            ((BaseOM)existingValue).SetIdWithoutSpecifiedId(new Guid(jObj["Id"].ToString()));
                        }
                    }
                    else if (ObdalinSerializeHelper.IsGenericList(propItem.PropertyType) &&
                        propItem.PropertyType.GetGenericArguments().Any() &&
                        propItem.PropertyType.GetGenericArguments()[0].IsSubclassOf(typeof(BaseOM)))
                    {
                        // A list of BaseOM is rebuilt element by element. Each element must be an
                        // object whose key equal to the element type's simple name holds the code.
                        // Example: for List<Country>, an element {"Country":"X1"} is loaded with
                        // LoadByCode("X1") and added.
                        if (jObj[propItem.Name] != null)
                        {
                            var resultStr = jObj[propItem.Name].ToString();
                            
                            var subJobj = (JArray)Newtonsoft.Json.JsonConvert.DeserializeObject(resultStr);
                            // The token must parse as a JSON array. An empty array, or one whose
                            // first element prints as "{}", leaves the property untouched.
                            if (subJobj != null && subJobj.Any() && subJobj.First().ToString() != "{}")
                            {
                                Type baseOmType = propItem.PropertyType.GetGenericArguments()[0];

                                //0. Create result;
                                object emptyGenericList = Activator.CreateInstance(typeof(List<>).MakeGenericType(baseOmType));

                                foreach (var jt in subJobj)
                                {
                                    //2. Get Type of DAO and Instantiate DAO
                                    var assemblyName = baseOmType.ToString().Split(' ').First().Replace("OM", "DAL") + "DAO, " + "Obdalin.CYTELIO.DAL";
                                    Type objType = Type.GetType(assemblyName);
                                    object daoObj = Activator.CreateInstance(objType);

                                    //3. Call LoadByCode
                                    object item = objType.InvokeMember("LoadByCode", BindingFlags.InvokeMethod,
                                        null, daoObj, new object[] { jt.Value<string>(baseOmType.Name) });

                                    //4. Call Add
                                    emptyGenericList.GetType().GetMethod("Add").Invoke(emptyGenericList, new[] { item });

                                }

                                propItem.SetValue(existingValue, emptyGenericList, null);
                            }


                        }
                    }//Support Others Properties
                    else
                    {
                        // Remaining settable properties present in the JSON are deserialized
                        // individually with the shared settings.
                        if (jObj[propItem.Name] != null && 
                            (propItem.GetSetMethod() != null || propItem.GetSetMethod(true) != null))
                        {
                            var result = JsonConvert.DeserializeObject(jObj[propItem.Name].ToString(Formatting.None), propItem.PropertyType, jsonSettings);
                            
                            //We check for null to prevent NPE when no value is serialized
                            if(result != null)
                            {
                                // A null result is skipped, so the value set by the constructor is
                                // kept.
                                propItem.SetValue(existingValue, result, null);
                            }
                        }
                    }
                }

                //Take Care of Updated Value
                if (objectType.BaseType != null && objectType.IsSubclassOf(typeof(BaseOM)))
                {
                    // The change log is rebuilt only for BaseOM subclasses. CleanUpdatedData runs
                    // before the pairs from the JSON are added back.
                    var baseOm = existingValue as BaseOM;
                    baseOm.CleanUpdatedData();


                    var resultUpdateValues = jObj["UpdatedValues"];
                    var resultUpdateProperty = jObj["UpdatedProperties"];

                    if(resultUpdateValues != null && resultUpdateProperty != null)
                    {
                        var updateValues = resultUpdateValues.ToObject<object[]>();
                        var ressultUpdateProperty = resultUpdateProperty.ToObject<string[]>();

                        if (updateValues != null && ressultUpdateProperty != null)
                        {
                            for (int i = 0; i < ressultUpdateProperty.Length; i++)
                            {

                                #region support for code
                                // Code and Id entries are mapped back to the Guid property:
                                // "XCodeCode" becomes "XCode_Id", "X_Id" stays the same, and
                                // "XCode" becomes "X_Id". This undoes the writer's change from
                                // "X_Id" to "XCode". Example: "CountryCode" maps to "Country_Id",
                                // and the value logged is the Guid currently held in that
                                // property, not the code from the JSON.
                                if (ressultUpdateProperty[i].EndsWith("Code") ||
                                    ressultUpdateProperty[i].EndsWith("_Id"))
                                {
                                    PropertyInfo objGuidProperty = null;
                                    if (ressultUpdateProperty[i].EndsWith("CodeCode"))
                                    {
                                        objGuidProperty = lstPropertyInfo.SingleOrDefault(pr => pr.Name == ressultUpdateProperty[i].Replace("CodeCode", "Code_Id"));
                                    }
                                    else if (ressultUpdateProperty[i].EndsWith("_Id"))
                                    {
                                        objGuidProperty = lstPropertyInfo.SingleOrDefault(pr => pr.Name == ressultUpdateProperty[i]);
                                    }
                                    else 
                                    {
                                        objGuidProperty = lstPropertyInfo.SingleOrDefault(pr => pr.Name == ressultUpdateProperty[i].Replace("Code", "_Id"));
                                    }
                                    
                                    if (objGuidProperty != null)
                                    {
                                        // The matched property must be a Guid for this cast to
                                        // succeed. If no property matches, the pair from the JSON
                                        // is kept unchanged.
                                        Guid reslGuid = (Guid)objGuidProperty.GetValue(baseOm, null);
                                        baseOm.AddUpdateProperty(objGuidProperty.Name, reslGuid);
                                    }
                                    else
                                    {
                                        baseOm.AddUpdateProperty(ressultUpdateProperty[i], updateValues[i]);
                                    }
                                }
                                #endregion
                                else if (jObj["Type_UpdatedValues"] != null)
                                {
                                    // Other entries are replayed only when Type_UpdatedValues is
                                    // present. That key holds a JSON string containing the
                                    // serialized type list, so ToString on the string token
                                    // returns the inner JSON. The list is indexed by the same i as
                                    // the properties. A null or string type keeps the raw value,
                                    // and an empty SqlBinary becomes SqlBinary.Null.
                                    var lstTypeUpdatedValues = JsonConvert.DeserializeObject(jObj["Type_UpdatedValues"].ToString(), typeof(List<Type>)) as List<Type>;
                                    if (lstTypeUpdatedValues != null && lstTypeUpdatedValues.Count > 0 && lstTypeUpdatedValues[i] != null && lstTypeUpdatedValues[i] != typeof(string))
                                        if (lstTypeUpdatedValues[i] == typeof(System.Data.SqlTypes.SqlBinary) && resultUpdateValues[i].ToString() == string.Empty)
                                            baseOm.AddUpdateProperty(ressultUpdateProperty[i], System.Data.SqlTypes.SqlBinary.Null);
                                        else
                                        {
                                            // The value's token is deserialized again as its
                                            // recorded type. For example, an entry recorded as
                                            // DateTime comes back as a DateTime and not as the
                                            // string Json.NET would otherwise produce.
                                            baseOm.AddUpdateProperty(ressultUpdateProperty[i], JsonConvert.DeserializeObject(resultUpdateValues[i].ToString(Formatting.None), lstTypeUpdatedValues[i], jsonSettings));
                                        }
                                    else
                                        baseOm.AddUpdateProperty(ressultUpdateProperty[i], updateValues[i]);
                                }
                            }
                        }

                        // Boolean to know if the ID has been updated
                        // otherwise the Id has just been affected but not updated (ex: new instance initialization).
                        JToken IsSpecifedId = jObj["IsSpecifiedId"];
                        // IsSpecifiedId is restored only when the key exists and a change log was
                        // present. Otherwise the flag keeps whatever value construction and
                        // SetIdWithoutSpecifiedId left.
                        if (IsSpecifedId != null)
                            baseOm.IsSpecifiedId = IsSpecifedId.Value<bool>();
                    }

                    // Returns the same instance that existingValue refers to, now populated and
                    // carrying its change log.
                    return baseOm;
                }
                else
                {
                    return existingValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ExceptionUtility.GetExceptionStackTrace(ex));
                throw;
            }
        }

        /// <summary>
        /// Resolves a type name taken from the JSON and only accepts concrete types assignable to
        /// the declared type. An unknown name, an abstract type or an unrelated type throws
        /// JsonSerializationException. Type.GetType finds a type without an assembly name only in
        /// the calling assembly or the core library.
        /// </summary>
        private static Type ResolveDeclaredType(string typeName, Type expectedType)
        {
            var type = Type.GetType(typeName);
            if (type == null || type.IsAbstract || !expectedType.IsAssignableFrom(type))
            {
                throw new JsonSerializationException(String.Format("Type '{0}' is not compatible with '{1}'.", typeName, expectedType));
            }
            return type;
        }

        /// <summary>
        /// Mirrors ReadJson: it delegates to WriteJson2 and logs any failure before the bare throw
        /// rethrows it unchanged.
        /// </summary>
        public override void WriteJson(JsonWriter writer,
            object value,
            JsonSerializer serializer)
        {
            try
            {
                WriteJson2(writer, value, serializer);
            }
            catch (Exception ex)
            {
                Log.Error(ExceptionUtility.GetExceptionStackTrace(ex));                
                throw;
            }
        }

        public void WriteJson2(JsonWriter writer, 
            object value, 
            JsonSerializer serializer)
        {
            try
            {
                // The layer number is computed once per call from the shared counter and is used
                // for every property written below. This method does not change currentLayer.
                var currentLayer = calculate.currentLayer + 1;

                Stopwatch stopWatch = Stopwatch.StartNew();

                // These settings are applied to the outer writer, so they stay in effect for
                // everything written after this object as well. Dates come out in the Microsoft
                // "\/Date(ms)\/" form, in UTC and without indentation.
                writer.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
                writer.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
                writer.Formatting = Formatting.None;
                writer.WriteStartObject();

                // "$type" comes first so that ReadJson2 can find the concrete type when the
                // declared type is abstract. The serialized Type is shortened by
                // GetShortAssemblyName and written raw.
                writer.WritePropertyName("$type");
                writer.WriteRawValue(ObdalinSerializeHelper.GetShortAssemblyName(Newtonsoft.Json.JsonConvert.SerializeObject(value.GetType(), Formatting.None)));

                // TotalLevel is always written as the constant 1.
                writer.WritePropertyName("TotalLevel");
                writer.WriteValue(1);


                IDictionary<string, string> subCodes = new Dictionary<string, string>();

                var objType = value.GetType();

                PropertyInfo[] lstInfo = objType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                BaseOM valueAsBaseOM = value as BaseOM;
                // Only BaseOM values get their properties written. Any other value produces an
                // object with just "$type" and "TotalLevel".
                if (valueAsBaseOM != null)
                {
                    IDictionary<string, string> getSubIds = null;

                    // Sub codes are fetched only outside installation mode and with a current
                    // session. They become the "<Name>Code" keys at the end and the codes used in
                    // the change log.
                    if (!IsInstallation && TSessionManager.Instance.GetCurrentSession() != null)
                    {
                        getSubIds = valueAsBaseOM.GetSubCodes();
                    }

                    foreach (var propObj in lstInfo)
                    {
                        // Properties marked ObdaLinSerializeIgnore produce no output at all.
                        if (!propObj.GetCustomAttributes(typeof(ObdaLinSerializeIgnore), false).Any())
                        {
                            //ObdalinSession != null
                            if (propObj.PropertyType.IsAbstract &&
                                propObj.PropertyType.IsSubclassOf(typeof(BaseOM)))
                            {
                                // An abstract BaseOM property never writes its value, only its
                                // runtime type under "<Name>_Types". ReadJson2 uses that key to
                                // choose a concrete type. With a session, the type name is
                                // shortened by GetShortAssemblyName.
                                if (TSessionManager.Instance.GetCurrentSession() != null)
                                {
                                    var objValue = propObj.GetValue(value, null);
                                    if (objValue != null)
                                    {
                                        writer.WritePropertyName(propObj.Name + "_Types");
                                        var objType2 = objValue.GetType();
                                        var valueSerialize = ObdalinSerializeHelper.GetShortAssemblyName(Newtonsoft.Json.JsonConvert.SerializeObject(objType2, Formatting.None));

                                        writer.WriteRawValue(valueSerialize);
                                    }
                                }
                                else //ObdalinSession == null
                                {
                                    // Without a session, the type is taken only from properties
                                    // carrying MetaInfo with a ColumnId that names a property on
                                    // the same object.
                                    if (propObj.GetCustomAttributes(typeof(MetaInfo), false).Any())
                                    {
                                        
                                        MetaInfo propInfo = (MetaInfo)propObj.GetCustomAttributes(typeof(MetaInfo), false).FirstOrDefault();
                                        if (propInfo.ColumnId != null)
                                        {
                                            PropertyInfo propIdRef = lstInfo.FirstOrDefault(p => p.Name == propInfo.ColumnId);
                                            if (propIdRef != null)
                                            {
                                                // The foreign-key property is set to Guid.Empty
                                                // while the getter of the referenced object is read,
                                                // and its saved value is written back right
                                                // afterwards. The getter therefore runs while the
                                                // object briefly has no key.
                                                var propRef = value;
                                                var savedId = propIdRef.GetValue(propRef, null);
                                                propIdRef.SetValue(propRef, Guid.Empty, null);

                                                var valueObj = propObj.GetValue(propRef, null);
                                                propIdRef.SetValue(propRef, savedId, null);
                                                if (valueObj != null)
                                                {
                                                    writer.WritePropertyName(propObj.Name + "_Types");

                                                    writer.WriteRawValue(JsonConvert.SerializeObject(valueObj.GetType()));
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                            else
                            {
                                if (propObj.GetCustomAttributes(typeof(ObdaLinSerializeIgnore), false).Any() == false)
                                {
                                    // A single BaseOM reference is skipped here, because it
                                    // travels only as a sub code. A generic type whose type
                                    // arguments include a BaseOM subclass is skipped too. Other
                                    // generic types continue.
                                    if (propObj.PropertyType.IsSubclassOf(typeof(BaseOM)) ||
                                        propObj.PropertyType.IsGenericType)
                                    {
                                        //If it is not a generic type, it is certainly not a array anyway. 
                                        if (!propObj.PropertyType.IsGenericType)
                                            continue;

                                        //If it is any array of itself, it is not allowed in the logic. 
                                        if (propObj.PropertyType.GetGenericArguments().Any(test => test.IsSubclassOf(typeof(BaseOM))))
                                            continue;

                                    }


                                    // Every property that passes the filters above is passed to
                                    // the counter with this call's layer number, before its value
                                    // is read.
                                    calculate.AddObject(propObj, currentLayer);

                                    if (ObdalinSerializeHelper.IsGenericList(propObj.PropertyType))
                                    {
                                        //We dont want the originalValues or originalProperties. Never. Because one we deserialize - it is originalValues is empty. All deserializations are un-initializedDate. Like - the comparer thinks null != string.empty => so it is wrong. 
                                        //The second problem is that - since the hash matching and the constructor match by string - it is already super long (23 vs 23 seconds - mainly because of this).
                                        //We also dont include this in the $ref matching in json.net.
                                        if ((propObj.Name == "UpdatedValues" ||
                                            propObj.Name == "UpdatedProperties") && !IsShowId)
                                            continue;

                                        // Generic values are serialized as a whole, with a fresh
                                        // converter pair and with null properties left out to keep
                                        // the output small.
                                        object subValue = propObj.GetValue(value, null);

                                        if (subValue != null)
                                        {
                                            // A dictionary also gets "<Name>_ListValueTypes": the
                                            // runtime type of each non-null value in enumeration
                                            // order, which ReadJson2 indexes by position. The
                                            // binder and ListTypeConverter control how those types
                                            // are written.
                                            if (subValue is IDictionary<string, object>)
                                            {
                                                List<Type> typeObjs = new List<Type>();

                                                foreach (var item in subValue as IDictionary<string, object>)
                                                {
                                                    if (item.Value != null)
                                                    {
                                                        typeObjs.Add(item.Value.GetType());
                                                    }
                                                }
                                                if (typeObjs.Any())
                                                {
                                                    writer.WritePropertyName(propObj.Name + "_ListValueTypes");
                                                    writer.WriteRawValue(JsonConvert.SerializeObject(typeObjs, new JsonSerializerSettings() { //using this settings, we  ALSO need a binder, so we know what type it is inside this assembly
                                                        Binder = new TypeAssemblyBinder(), 
                                                            Converters = new List<JsonConverter>() { new ListTypeConverter() },
                                                    }));
                                                }    
                                            }

                                            // The nested serializer uses a new parameterless
                                            // converter. IsShowId, IsInstallation and the counter
                                            // of this instance do not apply inside the list, where
                                            // the defaults are used.
                                            string valueSerialize = JsonConvert.SerializeObject(subValue, new JsonSerializerSettings()
                                            {
                                                TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple,
                                                Formatting = Newtonsoft.Json.Formatting.None,
                                                NullValueHandling = NullValueHandling.Ignore, //<-- This causes the smalest size in packaging. Because it only leaves the value that we use. In this case, for exampel, it is null value. So it doesnt write it out. 
                                                Converters = new List<JsonConverter>() { new ObdalinFinalLayerConverter(), new ObdalinGenericSpecialTypeConverter() },

                                            });

                                            writer.WritePropertyName(propObj.Name);
                                            writer.WriteRawValue(valueSerialize);
                                        }
                                    }
                                    else
                                    {
                                        // NameLocalized is not written for an IHasId value that
                                        // already has a non-empty Id.
                                        if (!(propObj.Name == "NameLocalized" && value is IHasId && (value as IHasId).Id != Guid.Empty))
                                        {
                                            object propValue = propObj.GetValue(value, null);


                                            if (propObj.PropertyType.IsAbstract &&
                                                        propObj.PropertyType.IsSubclassOf(typeof(BaseOM)) && propValue != null)
                                            {
                                                writer.WritePropertyName(propObj.Name + "_Types");
                                                writer.WriteValue(propValue.GetType());
                                            }

                                            //It basically checks for " .Id " and/or " _Id" of the object.
                                            //If it is HasCode and it has an .Id or xxx_Id then we dont do the writing. We also dont write if Id = a GUId
                                            //because that means that there is a hasCode, and Id and I dont want to send the Id over to the UI
                                            if (!((value is IHasCode && (propObj.Name == "Id" || propObj.Name.Contains("Id"))) ||
                                                (value is IHasId && propObj.Name != "Id" && propObj.Name.Contains("Id"))) ||
                                                !(propObj.PropertyType == typeof(Guid) && IsShowId == false))
                                            {
                                                // The Id filter above skips a property only if it is
                                                // a Guid, IsShowId is false, and the value is either
                                                // IHasCode with a name containing "Id" or IHasId
                                                // with an Id-bearing name other than "Id". Example:
                                                // a Guid Country_Id on an IHasCode value is dropped
                                                // unless IsShowId is true. This line also drops
                                                // BaseOM-typed properties in installation mode.
                                                if (!(propObj.PropertyType.BaseType != null && propObj.PropertyType.IsSubclassOf(typeof(BaseOM)) && propObj.PropertyType.IsEnum == false && IsInstallation == true))
                                                {
                                                    // A non-enum type whose full name contains BaseOM's
                                                    // namespace writes nothing. OM types therefore never
                                                    // appear as plain values.
                                                    if (!propObj.PropertyType.IsEnum && propObj.PropertyType.FullName.Contains(typeof(BaseOM).Namespace))
                                                    { }
                                                    else
                                                    {
                                                        writer.WritePropertyName(propObj.Name);
                                                        //Transform from culture info to only description (string) on culture info setter/getter doe not work.
                                                        //We do not want to transform that into json serialisable object like the deprecated one.
                                                        if (propValue != null && propValue.GetType() == typeof(CultureInfo))
                                                        {
                                                            propValue = ((CultureInfo)propValue).Name;
                                                        }
                                                        // WriteValue(object) uses the date settings applied
                                                        // at the start, so DateTime values come out in
                                                        // Microsoft format and UTC.
                                                        writer.WriteValue(propValue);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Write SubCode at the end
                    if (objType.IsSubclassOf(typeof(BaseOM)))
                    {
                        // Each sub code is written as "<Key>Code", and null codes are skipped.
                        // Example: key "Country" with code "X1" becomes "CountryCode":"X1", the
                        // key that ReadJson2 looks up by property name plus "Code".
                        if (getSubIds != null)
                        {
                            foreach (var subCode in getSubIds)
                            {
                                if (subCode.Value != null)
                                {
                                    writer.WritePropertyName(subCode.Key + "Code");
                                    writer.WriteValue(subCode.Value);
                                }
                            }
                        }

                    }

                    // The change log is written only when the type has both an UpdatedValues
                    // property and an UpdatedProperties property.
                    var updatedValuesProp = lstInfo.FirstOrDefault(prop => prop.Name == "UpdatedValues");
                    var updatedPropertyProp = lstInfo.FirstOrDefault(prop => prop.Name == "UpdatedProperties");

                    if (updatedValuesProp != null &&
                        updatedPropertyProp != null)
                    {
                        // The casts expect the getters to return object[] and string[].
                        var updatedValues = (object[])updatedValuesProp.GetValue(value, null);
                        var updatedProperties = (string[])updatedPropertyProp.GetValue(value, null);
                        
                        var listUpdatedTypes = new List<Type>();

                        if (updatedValues != null &&
                            updatedValues.Any())
                        {
                            // There is one type entry per value, null for a null value, so
                            // positions line up with UpdatedProperties for the reader's index.
                            foreach (var itemInUpdatedValues in updatedValues)
                            {
                                if (itemInUpdatedValues == null)
                                {
                                    listUpdatedTypes.Add(null);
                                }
                                else
                                {
                                    listUpdatedTypes.Add(itemInUpdatedValues.GetType());
                                }
                            }

                            // WriteValue writes the serialized list as a JSON string, not as raw
                            // JSON. The reader therefore parses the string's content.
                            writer.WritePropertyName("Type_UpdatedValues");
                            writer.WriteValue(JsonConvert.SerializeObject(listUpdatedTypes, new JsonSerializerSettings()
                            {
                                Binder = new TypeAssemblyBinder(),
                                Converters = new List<JsonConverter>() { new ListTypeConverter() },

                            }));
                        }

                        // Code substitution in the change log happens only when a session exists,
                        // which is the same condition under which sub codes are available.
                        var isDatabase = TSessionManager.Instance.GetCurrentSession() != null;


                        // The arrays are written only when the two lengths match and IsShowId is
                        // false. When IsShowId is true, this block writes nothing.
                        if (updatedProperties.Any() && 
                            updatedValues.Count() == updatedProperties.Count() && 
                            !IsShowId)
                        {
                            #region code

                            // Each "X_Id" entry is renamed to "XCode", and its value becomes
                            // getSubIds["X"]. Example: "Country_Id" with a Guid becomes
                            // "CountryCode" with the country's code. If there is no code for "X",
                            // the original name and Guid are kept. The edits are made on the
                            // arrays returned by the getters.
                            if (isDatabase)
                            {
                                for (int i = 0; i < updatedProperties.Count(); i++)
                                {
                                    if (updatedProperties[i].Contains("_Id"))
                                    {
                                        if (!subCodes.Any() ||
                                            !subCodes.ContainsKey(updatedProperties[i]))
                                        {
                                            var originalProperty = updatedProperties[i];
                                            updatedProperties[i] = updatedProperties[i].Replace("_Id", "Code");

                                            if (getSubIds != null && getSubIds.ContainsKey(originalProperty.Replace("_Id", String.Empty)))
                                            {
                                                updatedValues[i] = getSubIds[originalProperty.Replace("_Id", String.Empty)];
                                            }
                                            else
                                            {
                                                updatedProperties[i] = originalProperty;
                                            }
                                        }
                                        else
                                        {
                                            updatedProperties[i] = subCodes[updatedProperties[i]] + "Code";
                                            if (getSubIds != null)
                                            {
                                                updatedValues[i] = getSubIds[subCodes[updatedProperties[i]] + "Code"];
                                            }
                                        }
                                    }
                                }
                            }

                            // Both arrays are serialized compactly and written raw after
                            // Type_UpdatedValues. ReadJson2 pairs them again by index.
                            var resulUpdatedValues = JsonConvert.SerializeObject(updatedValues, Formatting.None);
                            var resultUpdatedProperty = JsonConvert.SerializeObject(updatedProperties, Formatting.None);

                            writer.WritePropertyName("UpdatedProperties");
                            writer.WriteRawValue(resultUpdatedProperty);
                            
                            writer.WritePropertyName("UpdatedValues");
                            writer.WriteRawValue(resulUpdatedValues);
                            #endregion
                        }
                    }



                }

                // The object is closed for every value, including non-BaseOM values that only
                // received "$type" and "TotalLevel".
                writer.WriteEndObject();
            }
            catch (Exception ex)
            {
                Log.Error(ExceptionUtility.GetExceptionStackTrace(ex));
                throw;
            }
        }
        
    }
}
