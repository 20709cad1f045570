/*
 * Converts object-model entities (types with an IObdalinOM or IHasId interface) to and from JSON
 * with Json.NET, descending into nested entities and entity lists up to a depth limit. Writing
 * emits a header ($type, $isShowId and, at the root, TotalLevel), then Id and/or Code, then each
 * property; nested entities go to a new instance of this converter one level deeper, or to
 * ObdalinFinalLayerConverter at the last level. A CalculateCountingObj shared by reference between
 * those instances counts written objects, stops the loops at its limit, and filters properties and
 * array items through its recorded path. Reading loads a JObject, restores the depth from
 * TotalLevel, creates or reuses the target and fills its properties, merging list items with
 * existing ones, then replays UpdatedProperties/UpdatedValues into the object's update tracking.
 * Both directions branch on whether TSessionManager has a current session, and depth state lives
 * in each instance, so every nested level gets its own converter.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Reflection;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;

namespace Obdalin.Serializer
{
    /// <summary>
    /// An Implicit Custom Converter for ObdaLin OM object or EntityBase.
    /// This converter is normally used for all OMs, and other classes and types of object, recursively with option of showing or hidding IDs.
    /// This Converter is "intelligent"
    /// It act according to the Settings and the OM properites
    /// </summary>
    internal class ObdalinCustomJsonConverter : JsonConverter
    {
        /// <summary>
        /// Logger that WriteJson uses to record an exception's stack trace before rethrowing it.
        /// </summary>
        private static ILog Log = LogManager.GetLogger(typeof(ObdalinFinalLayerConverter));
        /// <summary>
        /// Zero-based nesting level this instance handles; only level 0 writes TotalLevel and
        /// CheckingContinuePath and only level 0 reads TotalLevel back.
        /// </summary>
        private int currentDept = 0;
        private bool IsInstallation = false;
        private bool IsShowId = true;
        /// <summary>
        /// Depth limit: when maxDept is 1 or currentDept equals maxDept - 1, nested values are
        /// written by ObdalinFinalLayerConverter instead of a deeper instance of this class, and
        /// reading with maxDept 0 hands the whole object to that converter.
        /// </summary>
        private int maxDept = 1;
        private string IndexProperty = "";
        /// <summary>
        /// Fallback identity from the string constructor, used when the JSON has no Code (or no Id
        /// for the next field) while creating the target instance.
        /// </summary>
        private string inputObjectCode = string.Empty;
        private Guid inputObjectId = Guid.Empty;
        /// <summary>
        /// Counting and path state; the ref constructor replaces it with the caller's instance so
        /// that every level of one serialization counts toward the same limit of objects.
        /// </summary>
        public CalculateCountingObj calculate = new CalculateCountingObj(100);

        #region Constructors
        /// <summary>
        /// Constructor of Custom Converter
        /// </summary>
        /// <param name="isshowid">Whether We want to show Id of Object or not</param>
        public ObdalinCustomJsonConverter(bool isshowid)
        {
            // Only IsShowId changes here; depth stays 0 and maxDept 1, so when writing, every
            // nested value goes straight to the final-layer converter.
            this.IsShowId = isshowid;
        }

        /// <summary>
        /// ObdalinCustomJsonConverter execute overload constructor
        /// </summary>
        public ObdalinCustomJsonConverter()
        {
            // Leaves the field defaults: level 0, maxDept 1, Ids shown, no fallback identity.
            this.calculate = new CalculateCountingObj(100);
        }

        /// <summary>
        /// ObdalinCustomJsonConverter execute overload constructor
        /// </summary>
        /// <param name="objectCode"></param>
        /// <param name="calculateCounting"></param>
        public ObdalinCustomJsonConverter(string objectCode, CalculateCountingObj calculateCounting = null)
        {
            // The argument can be a Guid or a code: a string that parses as a non-empty Guid sets
            // only inputObjectId, while any other text, for example "ABC", leaves the Id empty and
            // is kept as inputObjectCode.
            if (!string.IsNullOrEmpty(objectCode))
            {
                Guid.TryParse(objectCode, out inputObjectId);
                if (inputObjectId == Guid.Empty)
                {
                    inputObjectCode = objectCode;
                }
            }
            if (calculateCounting != null)
            {
                calculate = calculateCounting;
            }
            this.calculate = new CalculateCountingObj(100);
        }

        /// <summary>
        /// ObdalinCustomJsonConverter execute overload constructor
        /// </summary>
        /// <param name="isShowId"></param>
        /// <param name="maxDept"></param>
        /// <param name="currentDept"></param>
        /// <param name="isInstallation"> In case we need to be serialized by using </param>
        /// <param name="indexProperty"></param>
        public ObdalinCustomJsonConverter(bool isShowId, int maxDept, int currentDept, bool isInstallation = false,
            string indexProperty = "")
        {
            this.IsShowId = isShowId;
            // The stored limit is one less than the argument unless that would reach 0 or below: 3
            // becomes 2, 1 stays 1, 0 stays 0. Nested converters are built through this
            // constructor with the already reduced value, so they reduce it again: a root given 3
            // stores 2, its child receives 2 and stores 1, and that child then writes its own
            // nested values with the final-layer converter.
            this.maxDept = (maxDept - 1 > 0) ? maxDept - 1 : maxDept;
            this.currentDept = currentDept;
            this.IsInstallation = isInstallation;
            this.IndexProperty = indexProperty;
        }

        /// <summary>
        /// ObdalinCustomJsonConverter execute overload constructor
        /// </summary>
        /// <param name="isShowId"></param>
        /// <param name="maxDept"></param>
        /// <param name="currentDept"></param>
        /// <param name="calculateCounting"></param>
        /// <param name="isInstallation"> In case we need to be serialized by using </param>
        /// <param name="indexProperty"></param>
        public ObdalinCustomJsonConverter(bool isShowId, int maxDept, int currentDept,
            ref CalculateCountingObj calculateCounting, bool isInstallation = false, string indexProperty = "")
        {
            this.IsShowId = isShowId;
            // Same reduction rule as the overload above.
            this.maxDept = (maxDept - 1 > 0) ? maxDept - 1 : maxDept;
            this.currentDept = currentDept;
            this.IsInstallation = isInstallation;
            this.IndexProperty = indexProperty;
            // A null counter keeps the fresh one from the field initializer; otherwise the
            // caller's object is kept, so counts and path progress made by this level are visible
            // to the parent.
            if (calculateCounting != null)
            {
                this.calculate = calculateCounting;
            }
        }

        #endregion Constructors

        /// <summary>
        /// Check if an Object can Convert which Mean if it is an OM Type
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public override bool CanConvert(Type objectType)
        {
            // Interfaces are looked up by their Name string, not by type identity; matching either
            // one is enough.
            if (objectType.GetInterface(typeof(IObdalinOM).Name) != null ||
                objectType.GetInterface(typeof(IHasId).Name) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Execute Override ReadJson method of interface JsonConverter
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="objectType"></param>
        /// <param name="existingValue"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            // All reading goes through ReadJson2, which can also be called directly.
            return ReadJson2(reader, objectType, existingValue, serializer);
        }

        /// <summary>
        /// Custom ReadJson() method
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="objectType"></param>
        /// <param name="existingValue"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public object ReadJson2(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loads the whole object first so fields can be probed by name in any order and
            // replayed through CreateReader for the delegate converters.
            var ObjectContent = JObject.Load(reader);
            var settings = ObdalinSerializeHelper.GetJsonSerializerSettings();
            // Plain property values are read with settings holding a fresh converter built from
            // IsShowId only, so entities reached through these settings start again at level 0
            // with maxDept 1.
            settings.Converters = new List<JsonConverter>() { new ObdalinCustomJsonConverter(IsShowId) };

            // This list is only used by the no-session branch; the session branch takes all
            // instance properties of objectType, public and non-public.
            IList<PropertyInfo> props = ObdalinSerializeHelper.GetPropertyInfos(objectType);

            // WriteJson2 always writes $type, so an object without $type and without TotalLevel is
            // handed to ObdalinCustomAbstractClassConverter, with Id and Code from the JSON taking
            // precedence over the constructor fallbacks.
            if (ObjectContent["$type"] == null && ObjectContent["TotalLevel"] == null)
            {
                // A present but malformed Id string makes the Guid constructor throw a
                // FormatException.
                Guid ID = ObjectContent["Id"] != null ? new Guid(ObjectContent["Id"].Value<string>()) : inputObjectId;
                string code = ObjectContent["Code"] != null ? ObjectContent["Code"].Value<string>() : inputObjectCode;
                return new ObdalinCustomAbstractClassConverter(ID, code).ReadJson(ObjectContent.CreateReader(),
                    objectType, existingValue, serializer);
            }

            // Only the root reads TotalLevel, which WriteJson2 wrote as maxDept + 1; subtracting
            // one restores the writer's limit, e.g. TotalLevel 3 gives maxDept 2, while 0 stays 0.
            if (ObjectContent["TotalLevel"] != null && currentDept == 0)
            {
                maxDept = ((int)ObjectContent["TotalLevel"] > 0) ? (int)ObjectContent["TotalLevel"] - 1 : (int)ObjectContent["TotalLevel"];
            }

            // Without a target supplied by Json.NET or a parent level, the helper builds one from
            // the type, the JSON and the fallback Id or Code.
            if (existingValue == null)
            {
                existingValue = ObdalinSerializeHelper.CreateInstance(objectType, ObjectContent, inputObjectId, inputObjectCode);
            }

            // At limit 0 the whole object, including nested values, is read by the final-layer
            // converter and no further recursion happens here.
            if (maxDept == 0)
            {
                return new ObdalinFinalLayerConverter(IsShowId, false).ReadJson(ObjectContent.CreateReader(), objectType,
                    existingValue, serializer);
            }
            else
            {
                // IsCleanUpdateData ends up true only when the target has no pending
                // UpdatedProperties and the JSON carries UpdatedValues or UpdatedProperties; only
                // then is the update tracking reset and rebuilt from the JSON further down.
                Boolean IsCleanUpdateData = true;
                // If the object was full updated, remove all the updated data to prevent mistake
                if ((existingValue as BaseOM) != null && (existingValue as BaseOM).UpdatedProperties != null &&
                    (existingValue as BaseOM).UpdatedProperties.Any())
                {
                    IsCleanUpdateData = false;
                }
                else if (ObjectContent["UpdatedValues"] == null && ObjectContent["UpdatedProperties"] == null)
                {
                    IsCleanUpdateData = false;
                }

                // Without a session, properties are filled onto the target cast as BaseOM; the
                // session branch below adds Code-to-Id lookups and custom display names to the
                // update replay.
                if (TSessionManager.Instance.GetCurrentSession() == null)
                {
                    BaseOM TempObject = existingValue as BaseOM;
                    foreach (PropertyInfo prp in props)
                    {
                        // Single nested entities are handled here; lists of entities fall through
                        // to the list branch further down.
                        if (prp.PropertyType.IsSubclassOf(typeof(BaseOM)) && !ObdalinSerializeHelper.IsGenericList(prp.PropertyType))
                            #region BaseOM

                        {
                            Type newObjectType = null;
                            if (prp.PropertyType.IsSubclassOf(typeof(BaseOM)) &&
                                ObjectContent[prp.Name] != null)
                            {
                                string jsonbaseom =
                                    ObjectContent[prp.Name].ToString(Formatting.None);
                                // For an abstract property type the concrete type comes from the
                                // nested object's $type; Type.GetType returns null when that name
                                // cannot be resolved.
                                if (prp.PropertyType.IsAbstract)
                                {
                                    JObject TempPropObj = JObject.Parse(jsonbaseom);
                                    if (TempPropObj["$type"] != null)
                                    {
                                        newObjectType =
                                            Type.GetType(TempPropObj["$type"].Value<string>());
                                    }
                                    else
                                    {
                                        newObjectType = prp.PropertyType;
                                    }
                                }
                                else
                                {
                                    newObjectType = prp.PropertyType;
                                }

                                // The current value is passed on so the nested level can update
                                // the existing object instead of creating a new one.
                                object propertyInfo = prp.GetValue(TempObject, null);

                                object obj = ObdalinSerializeHelper.DeserializeWBObj(newObjectType,
                                    JObject.Parse(jsonbaseom), propertyInfo, this.currentDept, this.maxDept,
                                    this.IsShowId);
                                // A null result leaves the property's previous value in place.
                                if (obj != null)
                                {
                                    prp.SetValue(TempObject, obj, null);
                                }
                            }
                        }
                        #endregion BaseOM
                        else if (prp.PropertyType == typeof(IDictionary<string, object>))
                        {
                            // A dictionary is only read when the companion "<Name>_ListValueTypes"
                            // array written by WriteJson2 is present; it holds each value's
                            // runtime type in entry order.
                            if (ObjectContent[prp.Name + "_ListValueTypes"] != null && ObjectContent[prp.Name] != null)
                            {
                                var jsonbtype = ObjectContent[prp.Name + "_ListValueTypes"].ToString(Formatting.None);
                                var listValType = ObdalinSerializeHelper.CheckValueTypes(JsonConvert.DeserializeObject<List<Type>>(jsonbtype));
                                if (jsonbtype != null)
                                {
                                    var contentDic = JsonConvert.DeserializeObject<IDictionary<string, object>>
                                    (ObjectContent[prp.Name].ToString(Formatting.None));

                                    IDictionary<string, object> resultDic = new Dictionary<string, object>();
                                    // Entries are matched to types by position, so the counts must
                                    // agree; with, say, three entries and two types nothing is
                                    // converted and the property is set to an empty dictionary.
                                    if (contentDic != null && contentDic.Any() && contentDic.Count == listValType.Count)
                                    {
                                        int i = 0;
                                        foreach (var kvp in contentDic)
                                        {
                                            if (kvp.Value != null)
                                            {
                                                // Each value is serialized back to JSON and re-read
                                                // as its recorded type, so a value recorded as Int32
                                                // comes back as int instead of Json.NET's default
                                                // long; bool text is lowercased before re-reading.
                                                string newValue =
                                                    JsonConvert.SerializeObject(kvp.Value); /*mantis#7239 fix Dictionnary<string, object> getting string instead of bool*/
                                                if (kvp.Value is bool)
                                                {
                                                    newValue = newValue.ToLower();
                                                }

                                                var newDicVal =
                                                    JsonConvert.DeserializeObject(newValue, listValType[i]);
                                                resultDic.Add(kvp.Key, newDicVal);
                                            }

                                            // The index advances for null values as well, keeping
                                            // it aligned with the type list, whose entries are
                                            // null for null values; null entries are left out of
                                            // the result.
                                            i++;
                                        }
                                    }

                                    prp.SetValue(TempObject, resultDic, null);
                                }
                            }
                        }
                        else if (prp.PropertyType == typeof(Guid) && prp.Name.EndsWith("Id"))
                            #region ID
                        {
                            // Only a value that parses to a non-empty Guid is applied; "Id" goes
                            // through SetIdWithoutSpecifiedId and other "...Id" properties are set
                            // directly.
                            Guid tmpId = new Guid();
                            if (ObjectContent[prp.Name] != null &&
                                Guid.TryParse(ObjectContent[prp.Name].ToString(), out tmpId) &&
                                tmpId != Guid.Empty)
                            {
                                if (prp.Name == "Id")
                                {
                                    ((BaseOM)existingValue).SetIdWithoutSpecifiedId(tmpId);
                                }
                                else
                                {
                                    prp.SetValue(existingValue, tmpId, null);
                                }
                            }
                        }
                        #endregion ID
                        else if (ObdalinSerializeHelper.IsGenericList(prp.PropertyType) && prp.PropertyType.GetGenericArguments().Any() && prp.PropertyType.GetGenericArguments()[0].IsSubclassOf(typeof(BaseOM)))
                            #region List
                        {
                            // An absent or empty array leaves the existing list untouched.
                            if (ObjectContent[prp.Name] != null)
                            {
                                JArray basomJarray = (JArray)JsonConvert.DeserializeObject(ObjectContent[prp.Name].ToString());

                                if (basomJarray != null && basomJarray.Any()) // mantis#7553 fixed Exception thrown when json array empty
                                {
                                    Type subobjtype = prp.PropertyType.GetGenericArguments()[0];
                                    Type typeList = typeof(List<>).MakeGenericType(subobjtype);
                                    object TempObjlist = prp.GetValue(existingValue, null);
                                    if (TempObjlist == null)
                                    {
                                        TempObjlist = Activator.CreateInstance(typeList);
                                    }

                                    // Each incoming item is compared only with the list's current
                                    // last element, by Id when the JSON has one or otherwise by
                                    // Code for IHasCode objects; a match is removed, updated and
                                    // appended again. For example, list [A, B] with JSON [B']
                                    // carrying B's Id ends as [A, B] with B updated, while
                                    // non-matching items are appended as new objects and existing
                                    // ones are kept.
                                    for (int i = 0; i < basomJarray.Count; i++)
                                    {
                                        object currentOM = null;
                                        IEnumerable<object> existingItems = (IEnumerable<object>)TempObjlist;
                                        if (existingItems.Any())
                                        {
                                            BaseOM lastOM = (BaseOM)existingItems.Last();
                                            JObject currentJObject = JObject.Parse(basomJarray[i].ToString(Formatting.None));
                                            if (currentJObject["Id"] != null && lastOM.Id == currentJObject["Id"].ToObject<Guid>() ||
                                                lastOM is IHasCode && ((IHasCode)lastOM).Code == currentJObject["Code"].Value<string>())
                                            {
                                                currentOM = lastOM;
                                                TempObjlist.GetType().GetMethod("Remove").Invoke(TempObjlist, new object[] { lastOM });
                                            }
                                        }

                                        currentOM = ObdalinSerializeHelper.DeserializeWBObj(subobjtype, JObject.Parse(basomJarray[i].ToString()), currentOM, this.currentDept, this.maxDept, IsShowId);

                                        TempObjlist.GetType().GetMethod("Add").Invoke(TempObjlist, new object[] { currentOM });
                                    }
                                    // The list is assigned back even when it is the instance that
                                    // was read from the property.
                                    prp.SetValue(existingValue, TempObjlist, null);
                                }
                            }
                        }
                        #endregion List
                        else if (ObjectContent[prp.Name] != null)
                            #region other
                        {
                            // Only Execute getter or normal  properties
                            if (prp.GetSetMethod() != null || prp.GetSetMethod(true) != null)
                            {
                                prp.SetValue(TempObject, JsonConvert.DeserializeObject(ObjectContent[prp.Name].ToString(Formatting.None),
                                    prp.PropertyType, settings), null);
                            } // END - Only Execute getter or normal  properties
                        }
                        #endregion other
                    }

                    // Only BaseOM subclasses with IsCleanUpdateData set have their tracking
                    // rebuilt; other targets are returned as filled.
                    if (objectType.IsSubclassOf(typeof(BaseOM)) & IsCleanUpdateData && TempObject != null)
                    {
                        // CleanUpdatedData runs before the replay so the tracking afterwards
                        // reflects the incoming arrays.
                        TempObject.CleanUpdatedData();
                        #region UpdateValue And Previous Value

                        JToken updateValuesArray = ObjectContent["UpdatedValues"];
                        JToken updatePropertiesArray = ObjectContent["UpdatedProperties"];

                        if (updateValuesArray != null && updatePropertiesArray != null)
                        {
                            // UpdatedProperties and UpdatedValues are parallel arrays matched by
                            // index, so the values array must be at least as long as the names
                            // array.
                            object[] updateValuesArr = updateValuesArray.ToObject<object[]>();
                            string[] ressultUpdateProperty = updatePropertiesArray.ToObject<string[]>();

                            if (updateValuesArr != null && ressultUpdateProperty != null)
                            {
                                for (int i = 0; i < ressultUpdateProperty.Length; i++)
                                {
                                    // Names containing "_Id" or equal to "Id" have their value
                                    // parsed as a Guid, e.g. "Owner_Id" with a Guid string is
                                    // recorded as AddUpdateProperty<Guid>.
                                    if (ressultUpdateProperty[i].Contains("_Id") || ressultUpdateProperty[i] == "Id")
                                    {
                                        Guid ValueId = new Guid(updateValuesArr[i].ToString());
                                        TempObject.AddUpdateProperty<Guid>(ressultUpdateProperty[i], ValueId);
                                    }
                                    else
                                    {
                                        TempObject.AddUpdateProperty<object>(ressultUpdateProperty[i], updateValuesArr[i]);
                                    }
                                }
                            }
                        }
                        #endregion UpdateValue And Previous Value

                        return TempObject;
                    }

                    return existingValue;
                }

                ObdalinSerializer.GetSubBaseOMInside(objectType);

                // NonPublic is included, so private and protected properties with a JSON value are
                // filled too.
                PropertyInfo[] PropertiesInfos = objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                foreach (var prp in PropertiesInfos)
                {
                    if (prp.PropertyType.IsSubclassOf(typeof(BaseOM)))
                        #region BaseOM
                    {
                        // For an entity missing from the JSON, the helper tries to produce a value
                        // from the property and the surrounding content; a null result leaves the
                        // property as it was.
                        if (ObjectContent[prp.Name] == null)
                        {
                            System.Object propertyInfo = ObdalinSerializeHelper.DeserializeObjOnlyWithCodeOrID(prp, ObjectContent);
                            if (propertyInfo != null)
                            {
                                prp.SetValue(existingValue, propertyInfo, null);
                            }
                        }
                        else
                        {
                            // The old value is kept as the update target while the property is
                            // cleared, and whatever the nested level returns, even null, becomes
                            // the new value.
                            object propertyInfo = prp.GetValue(existingValue, null);
                            prp.SetValue(existingValue, null, null);

                            var obj = ObdalinSerializeHelper.DeserializeWBObj(prp.PropertyType, JObject.Parse(ObjectContent[prp.Name].ToString(Formatting.None)),
                                propertyInfo, this.currentDept, this.maxDept, IsShowId);
                            prp.SetValue(existingValue, obj, null);
                        }
                    }
                    #endregion BaseOM
                    else if (prp.PropertyType == typeof(IDictionary<string, object>))
                    {
                        if (ObjectContent[prp.Name + "_ListValueTypes"] != null && ObjectContent[prp.Name] != null)
                        {
                            var jsonbtype = ObjectContent[prp.Name + "_ListValueTypes"].ToString(Formatting.None);
                            var listValType = ObdalinSerializeHelper.CheckValueTypes(JsonConvert.DeserializeObject<List<Type>>(jsonbtype));
                            if (jsonbtype != null)
                            {
                                var contentDic = JsonConvert.DeserializeObject<IDictionary<string, object>>
                                (ObjectContent[prp.Name].ToString(Formatting.None));

                                IDictionary<string, object> resultDic = new Dictionary<string, object>();
                                // Unlike the no-session branch there is no count check; values are
                                // still matched to types by position.
                                if (contentDic != null && contentDic.Any())
                                {
                                    int i = 0;
                                    foreach (var kvp in contentDic)
                                    {
                                        if (kvp.Value != null)
                                        {
                                            string newValue = JsonConvert.SerializeObject(kvp.Value); /*mantis#7239 fix Dictionnary<string, object> getting string instead of bool*/
                                            if (kvp.Value is bool)
                                            {
                                                newValue = newValue.ToLower();
                                            }

                                            var newDicVal = JsonConvert.DeserializeObject(newValue, listValType[i], settings);
                                            resultDic.Add(kvp.Key, newDicVal);
                                        }

                                        i++;
                                    }
                                }

                                prp.SetValue(existingValue, resultDic, null);
                            }
                        }
                    }
                    else if (ObdalinSerializeHelper.IsGenericList(prp.PropertyType) && prp.PropertyType.GetGenericArguments().Any() &&
                             prp.PropertyType.GetGenericArguments()[0].IsSubclassOf(typeof(BaseOM)))
                        #region List
                    {
                        if (ObjectContent[prp.Name] != null)
                        {
                            JArray basomJarray = (JArray)JsonConvert.DeserializeObject(ObjectContent[prp.Name].ToString());

                            if (basomJarray != null && basomJarray.Any())  // mantis#7553 fixed Exception thrown when json array empty
                            {
                                Type type = prp.PropertyType.GetGenericArguments()[0];
                                Type typeList = typeof(List<>).MakeGenericType(type);
                                // mantis#5973 - FW460 - EntryFrom - Add/Remove a line
                                // START
                                object TempObjlist = prp.GetValue(existingValue, null);
                                // An existing list instance is reused and modified; a new List of
                                // the element type is created only when the property is null.
                                System.Collections.IList ResultLst = (IList)Activator.CreateInstance(typeList);
                                if (TempObjlist != null)
                                    ResultLst = (IList)TempObjlist;

                                // Each incoming item is matched by Id against any element of the
                                // list; a match is removed and appended after updating, an
                                // unmatched item is first created from its JSON and then refined
                                // by DeserializeWBObj. For example, [A, B, C] with JSON [C', A']
                                // becomes [A, B, C] after the first item and [B, C, A] after the
                                // second.
                                for (int i = 0; i < basomJarray.Count; i++)
                                {
                                    BaseOM CurrentOM = null;
                                    if (basomJarray[i]["Id"] != null)
                                    {
                                        // The match compares text, so the JSON Id must equal the
                                        // Guid.ToString() form of the element's Id.
                                        string Id = basomJarray[i]["Id"].ToString();
                                        foreach (var temp in ResultLst)
                                        {
                                            if (temp is BaseOM && (temp as BaseOM).Id != Guid.Empty)
                                            {
                                                if ((temp as BaseOM).Id.ToString() == Id)
                                                {
                                                    CurrentOM = (BaseOM)temp;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // With no match, Remove(null) changes nothing unless the list
                                    // holds a null element.
                                    ResultLst.Remove(CurrentOM);
                                    if (CurrentOM == null)
                                    {
                                        CurrentOM = (BaseOM)JsonConvert.DeserializeObject(basomJarray[i].ToString(), type, settings);
                                    }

                                    var resultObj = ObdalinSerializeHelper.DeserializeWBObj(type, JObject.Parse(basomJarray[i].ToString(Formatting.None)), CurrentOM, this.currentDept, this.maxDept, IsShowId);

                                    ResultLst.GetType().GetMethod("Add").Invoke(ResultLst, new object[] { resultObj });
                                }
                                // END
                                prp.SetValue(existingValue, ResultLst, null);
                            }
                        }
                    }
                    #endregion List
                    else if (ObjectContent[prp.Name] != null)
                        #region other
                    {
                        // Only Execute getter or normal  properties
                        if (prp.GetSetMethod() != null || prp.GetSetMethod(true) != null)
                        {
                            object OM = JsonConvert.DeserializeObject(ObjectContent[prp.Name].ToString(Formatting.None),
                                    prp.PropertyType, settings);
                            prp.SetValue(existingValue, OM, null);
                        } // END - Only Execute getter or normal  properties
                    }
                    #endregion other

                }

                // With IsCleanUpdateData set, a BaseOM target gets its Id resolved from Code and
                // its tracking rebuilt; otherwise the target is returned as filled.
                if ((objectType.BaseType != null && objectType.IsSubclassOf(typeof(BaseOM))) & IsCleanUpdateData)
                {
                    BaseOM tempObject = existingValue as BaseOM;
                    if (tempObject != null)
                    {
                        // An object that has a Code but an empty Id is loaded through the DAO type
                        // mapped from objectType, and that stored Id is copied when it is
                        // non-empty and the type has an "Id" property; this is a data access call
                        // during deserialization.
                        if ((existingValue as IHasCode) != null && !string.IsNullOrEmpty((existingValue as IHasCode).Code) && (existingValue as IHasId).Id == Guid.Empty)
                        {
                            var tempOm = ObdalinSerializeHelper.InvokeLoadByCode(ObdalinSerializeHelper.GetDAOTypeFromOMType(objectType), (existingValue as IHasCode).Code);
                            PropertyInfo prp = PropertiesInfos.SingleOrDefault(pr => pr.Name == "Id");
                            if (tempOm != null && ((IHasId)tempOm).Id != Guid.Empty && prp != null)
                            {
                                prp.SetValue(tempObject, ((IHasId)tempOm).Id, null);
                            }
                        }

                        // Reset happens after the Id lookup and before the replay of the incoming
                        // arrays.
                        tempObject.CleanUpdatedData();

                        #region UpdateValue And Previous Value
                        JToken updateValuesArray = ObjectContent["UpdatedValues"];
                        JToken updatePropertiesArray = ObjectContent["UpdatedProperties"];
                        if (updateValuesArray != null && updatePropertiesArray != null)
                        {
                            object[] updateValuesArr = updateValuesArray.ToObject<object[]>();
                            string[] ressultUpdateProperty = updatePropertiesArray.ToObject<string[]>();

                            if (updateValuesArr != null && ressultUpdateProperty != null)
                            {
                                for (int i = 0; i < ressultUpdateProperty.Length; i++)
                                {
                                    // Names ending in "Code" or "_Id" take their values from the
                                    // object's own freshly filled properties where a matching
                                    // property exists, rather than from UpdatedValues.
                                    if (ressultUpdateProperty[i].EndsWith("Code") || ressultUpdateProperty[i].EndsWith("_Id"))
                                    {
                                        if (ressultUpdateProperty[i].EndsWith("Code"))
                                        {
                                            // The entity property is found by dropping "Code",
                                            // e.g. "CustomerCode" gives "Customer", while a
                                            // doubled suffix keeps one, e.g. "ProductCodeCode"
                                            // gives "ProductCode".
                                            String nameProp = ressultUpdateProperty[i].EndsWith("CodeCode") ? ressultUpdateProperty[i].Replace("CodeCode", "Code") : ressultUpdateProperty[i].Replace("Code", String.Empty);
                                            PropertyInfo pro = PropertiesInfos.FirstOrDefault(pr => pr.Name == nameProp);
                                            if (pro != null)
                                            {
                                                // This reverses the renaming done by WriteJson2:
                                                // with ObdaLinSerializeCustomDisplay the Guid of its
                                                // ReferenceField property is recorded under that
                                                // field name, otherwise "CustomerCode" maps to
                                                // "Customer_Id" and that property's current Guid is
                                                // recorded.
                                                var ObdalinCustomDisplayArray = pro.GetCustomAttributes(typeof(ObdaLinSerializeCustomDisplay), false).FirstOrDefault();
                                                if (ObdalinCustomDisplayArray != null)
                                                {
                                                    if (ObdalinCustomDisplayArray is ObdaLinSerializeCustomDisplay)
                                                    {
                                                        ObdaLinSerializeCustomDisplay testob = ObdalinCustomDisplayArray as ObdaLinSerializeCustomDisplay;
                                                        string columnName = testob.ReferenceField;
                                                        PropertyInfo prop = PropertiesInfos.FirstOrDefault(pr => pr.Name == columnName);
                                                        if (prop != null && prop.PropertyType == typeof(Guid))
                                                        {
                                                            Guid ValueId = (Guid)prop.GetValue(tempObject, null);
                                                            tempObject.AddUpdateProperty<Guid>(columnName, ValueId);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    PropertyInfo prop = PropertiesInfos.SingleOrDefault(pr => pr.Name == ressultUpdateProperty[i].Replace("Code", "_Id"));
                                                    if (prop != null)
                                                    {
                                                        object tempValue = prop.GetValue(tempObject, null);
                                                        if (tempValue != null)
                                                        {
                                                            Guid ValueId = (Guid)tempValue;
                                                            tempObject.AddUpdateProperty<Guid>(ressultUpdateProperty[i].Replace("Code", "_Id"), ValueId);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Without a matching property the name and its JSON
                                                // value are recorded as received.
                                                tempObject.AddUpdateProperty<object>(ressultUpdateProperty[i], updateValuesArr[i]);
                                            }
                                        }
                                        else
                                        {
                                            // "_Id" names record the property's current value; the
                                            // JSON value is used only when no such property
                                            // exists.
                                            PropertyInfo prop = PropertiesInfos.FirstOrDefault(pr => pr.Name == ressultUpdateProperty[i]);
                                            if (prop != null)
                                            {
                                                object valueObjectId = prop.GetValue(tempObject, null);
                                                tempObject.AddUpdateProperty<object>(ressultUpdateProperty[i], valueObjectId);
                                            }
                                            else
                                            {
                                                tempObject.AddUpdateProperty<object>(ressultUpdateProperty[i], updateValuesArr[i]);
                                            }
                                        }
                                    }
                                    else if (ObjectContent["Type_UpdatedValues"] != null)
                                    {
                                        // Type_UpdatedValues was written as a JSON string holding
                                        // a serialized type list, so its string content is parsed
                                        // again here, once per entry.
                                        List<Type> ListTypeValue =
                                            (List<Type>)JsonConvert.DeserializeObject
                                            (ObjectContent["Type_UpdatedValues"].ToString(), typeof(List<Type>));
                                        // Values with a null or string recorded type are kept as
                                        // raw, others are re-read as their recorded type, and a
                                        // SqlBinary written as an empty string becomes
                                        // SqlBinary.Null.
                                        if (ListTypeValue != null && ListTypeValue.Count > 0 && ListTypeValue[i] != null && ListTypeValue[i] != typeof(string))
                                        {
                                            if (ListTypeValue[i] == typeof(SqlBinary) && updateValuesArray[i].ToString() == string.Empty)
                                            {
                                                tempObject.AddUpdateProperty<SqlBinary>(ressultUpdateProperty[i], SqlBinary.Null);
                                            }
                                            else
                                            {
                                                tempObject.AddUpdateProperty<object>(ressultUpdateProperty[i], JsonConvert.DeserializeObject(updateValuesArray[i].ToString(Formatting.None), ListTypeValue[i], settings));
                                            }

                                        }
                                        else
                                        {
                                            tempObject.AddUpdateProperty<object>(ressultUpdateProperty[i], updateValuesArr[i]);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion UpdateValue And Previous Value

                        #region SpecifiedId
                        // IsSpecifiedId is copied onto the object only when the JSON carries it.
                        var SpecifiedID = ObjectContent["IsSpecifiedId"];
                        if (SpecifiedID != null)
                        {
                            tempObject.IsSpecifiedId = SpecifiedID.Value<bool>();
                        }
                        #endregion SpecifiedId

                        return tempObject;
                    }
                }

                return existingValue;
            }

        }

        /// <summary>
        /// Overrided method of JsonConverter interface to write an Json custom non blank string
        /// </summary>
        /// <param name="writer">Object JsonWriter(class from Newtonsoft.Json library) which carry all cutom Json</param>
        /// <param name="value">Value of a property attribute</param>
        /// <param name="serializer">JsonSerializer </param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The stack trace is logged and the same exception is rethrown with its stack
            // preserved.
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

        /// <summary>
        /// Custom WriteJson Method
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        /// <param name="serializer"></param>
        public void WriteJson2(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // These settings are applied to the writer passed in: ISO dates in UTC, no
            // indentation.
            writer.DateFormatHandling = DateFormatHandling.IsoDateFormat;
            writer.DateTimeZoneHandling = DateTimeZoneHandling.Utc; // mantis#6123
            writer.Formatting = Formatting.None;
            writer.WriteStartObject();
            writer.WritePropertyName("$type");
            // The type is serialized as a JSON string, shortened by the helper and written raw
            // because it is already JSON.
            writer.WriteRawValue(ObdalinSerializeHelper.GetShortAssemblyName(JsonConvert.SerializeObject(value.GetType(), Formatting.None)));
            writer.WritePropertyName("$isShowId");
            writer.WriteValue(IsShowId);
            // Only the root writes TotalLevel, as maxDept + 1 (maxDept 2 gives 3), which ReadJson2
            // reduces back.
            if (currentDept == 0)
            {
                writer.WritePropertyName("TotalLevel");
                writer.WriteValue(maxDept + 1);
            }
            Type valueType = value.GetType();
            //Here WE ARE In the model , we get All of Properties
            IList<PropertyInfo> omPropertiesInfo = ObdalinSerializeHelper.GetPropertyInfos(valueType);
            IDictionary<string, string> dicObdaLinSerializeCustomDisplayName =
                new Dictionary<string, string>();
            IDictionary<string, string> dicSubObjCodes;
            // Without a session no sub codes are gathered, which disables the trailing
            // "<Name>Code" fields and the "_Id" renaming of update entries below.
            if (TSessionManager.Instance.GetCurrentSession() == null)
            {
                dicSubObjCodes = null;
            }
            else
            {
                if (value is BaseOM)
                {
                    dicSubObjCodes = (value as BaseOM).GetSubCodes();
                }
                else
                {
                    dicSubObjCodes = new Dictionary<string, string>();
                }
            }

            // Stays false until one property passes the path filter, after which every later
            // property of this object is written without being filtered again.
            bool ContinuePath = false;
            // Id is written whenever Ids are shown or the object has no Code, so each written
            // object carries an Id, a Code, or both.
            if (this.IsShowId || !(value is IHasCode))
            {
                writer.WritePropertyName("Id");
                writer.WriteValue(((BaseOM)value).Id);
            }

            if (value is IHasCode)
            {
                writer.WritePropertyName("Code");
                writer.WriteValue(((IHasCode)value).Code);
            }

            if (omPropertiesInfo.Any())
            {
                //We will loop through All of these properties
                foreach (PropertyInfo prp in omPropertiesInfo)
                {
                    // Reaching the limit only stops the property loop; the object is still closed
                    // by WriteEndObject.
                    if (calculate.IsComeToLimited())
                        break;
                    if (!ContinuePath)
                    {
                        // The filter passes when no path is recorded, when this level's entry
                        // accepts the property through IsRightProperty, when this level's entry is
                        // already processed, or when every entry is processed; if the path has no
                        // entry for this level and is not finished, only the header fields of this
                        // object are written.
                        if (!calculate.DicInputPathParsed.Any() || (calculate.DicInputPathParsed.Any() &&
                                                                    calculate.DicInputPathParsed.ContainsKey(
                                                                        this.currentDept) &&
                                                                    calculate.IsRightProperty(this.currentDept, prp)) ||
                            (calculate.DicInputPathParsed.Any() &&
                             calculate.DicInputPathParsed.ContainsKey(this.currentDept) &&
                             calculate.DicInputPathParsed[this.currentDept].IsProcessed) ||
                            calculate.DicInputPathParsed.Any() &&
                            calculate.DicInputPathParsed.All(cal => cal.Value.IsProcessed))
                        {
                            ContinuePath = true;
                            if (calculate.DicInputPathParsed.Any() &&
                                calculate.DicInputPathParsed.ContainsKey(this.currentDept))
                            {
                                calculate.DicInputPathParsed[this.currentDept].IsProcessed = true;
                            }
                        }
                    }

                    if (ContinuePath)
                    {
                        // Ignored properties are not written, but a custom display attribute on
                        // them maps its ReferenceField to its Name for the update renaming below;
                        // Dictionary.Add throws if two properties register the same
                        // ReferenceField.
                        if (prp.GetCustomAttributes(typeof(ObdaLinSerializeIgnore), false).Any())
                        {
                            var ObdalinCustomDisplayArray =
                                prp.GetCustomAttributes(typeof(ObdaLinSerializeCustomDisplay), false).FirstOrDefault();
                            if (ObdalinCustomDisplayArray != null)
                            {
                                if (ObdalinCustomDisplayArray is ObdaLinSerializeCustomDisplay)
                                {
                                    ObdaLinSerializeCustomDisplay testob =
                                        ObdalinCustomDisplayArray as ObdaLinSerializeCustomDisplay;
                                    string showName = testob.Name;
                                    string columnName = testob.ReferenceField;
                                    dicObdaLinSerializeCustomDisplayName.Add(columnName, showName);
                                }
                            }
                        }
                        else if (ObdalinSerializeHelper.IsGenericList(prp.PropertyType))
                        {
                            if (prp.PropertyType.IsSubclassOf(typeof(BaseOM)) || prp.PropertyType.GetGenericArguments().Any() && prp.PropertyType.GetGenericArguments()[0].IsSubclassOf(typeof(BaseOM)))
                            {
                                #region BaseOM

                                List<Type> objectTypes = new List<Type>();
                                object listOboject = null;
                                var TempObject = value;
                                // Without a session an entity list is read only when its MetaInfo
                                // attribute names a ColumnId that exists as a property; with a
                                // session it is always read.
                                if (TSessionManager.Instance.GetCurrentSession() == null)
                                {
                                    object CurrentOm = value;
                                    MetaInfo MetaInfomation = prp.GetCustomAttributes(typeof(MetaInfo), true).FirstOrDefault() as MetaInfo;
                                    if (MetaInfomation != null)
                                    {
                                        string columnId = MetaInfomation.ColumnId;
                                        PropertyInfo propertyId = omPropertiesInfo.FirstOrDefault(pro => pro.Name == columnId);
                                        if (propertyId != null)
                                        {
                                            listOboject = prp.GetValue(CurrentOm, null);
                                        }
                                    }
                                }
                                else if (TempObject != null)
                                {
                                    listOboject = prp.GetValue(value, null);
                                }

                                if (listOboject != null)
                                {
                                    calculate.AddObject(prp, this.currentDept);

                                    if (listOboject is IList)
                                    {
                                        IList lstProOM = listOboject as IList;
                                        // A null or empty list writes nothing, not even the
                                        // property name.
                                        if (lstProOM != null && lstProOM.Count > 0)
                                        {
                                            writer.WritePropertyName(prp.Name);
                                            writer.WriteStartArray();
                                            int indexArray = 0;

                                            foreach (var objItem in lstProOM)
                                            {
                                                if (calculate.IsComeToLimited())
                                                    break;
                                                // Resuming: items of the path's property at this
                                                // level whose index is below CurrentArrayIndex are
                                                // skipped, e.g. CurrentArrayIndex 2 skips items 0
                                                // and 1.
                                                if (calculate.DicInputPathParsed.Any() &&
                                                    calculate.DicInputPathParsed.ContainsKey(this.currentDept) &&
                                                    calculate.DicInputPathParsed[this.currentDept].PropertyName ==
                                                    prp.Name &&
                                                    calculate.DicInputPathParsed[this.currentDept].CurrentArrayIndex >
                                                    indexArray)
                                                {
                                                    indexArray++;
                                                    continue;
                                                }

                                                else
                                                {
                                                    // Each written item is counted together with its
                                                    // index in the list.
                                                    calculate.AddObject(prp, this.currentDept, indexArray);
                                                    indexArray++;
                                                    objectTypes.Add(objItem.GetType());
                                                    // Items at the last level go to the final-layer
                                                    // converter; otherwise a deeper instance shares this
                                                    // counter, and the nested output is written raw.
                                                    if (maxDept == 1 || currentDept == maxDept - 1)
                                                    {
                                                        string valueResult = JsonConvert.SerializeObject
                                                            (objItem,
                                                                new ObdalinFinalLayerConverter(IsShowId, calculate));

                                                        writer.WriteRawValue(valueResult);
                                                    }
                                                    else
                                                    {
                                                        string valueResult = JsonConvert.SerializeObject
                                                            (objItem,
                                                                new ObdalinCustomJsonConverter(IsShowId, maxDept,
                                                                    currentDept + 1, ref calculate));
                                                        writer.WriteRawValue(valueResult);
                                                    }
                                                }
                                            }

                                            writer.WriteEndArray();
                                        }
                                    }
                                }

                                #endregion BaseOM
                            }
                            else if (!prp.PropertyType.IsSubclassOf(typeof(BaseOM)) && (prp.Name != "UpdatedValues" && prp.Name != "UpdatedProperties" || IsShowId))
                            {
                                #region NormalProperty

                                var prpOm = prp.GetValue(value, null);
                                if (prpOm != null)
                                {
                                    // Dictionaries get a companion "<Name>_ListValueTypes" array
                                    // of each value's runtime type (null for null values), which
                                    // ReadJson2 needs to restore the value types.
                                    if (prpOm is IDictionary<string, object>)
                                    {
                                        List<Type> lstType = new List<Type>();
                                        foreach (KeyValuePair<string, object> kvp in (IDictionary<string, object>)prpOm)
                                        {
                                            lstType.Add(kvp.Value == null ? null : kvp.Value.GetType());
                                        }

                                        if (lstType.Any())
                                        {
                                            writer.WritePropertyName(prp.Name + "_ListValueTypes");
                                            writer.WriteRawValue(JsonConvert.SerializeObject(lstType,
                                                new ListTypeConverter()));
                                        }
                                    }

                                    JsonConverter converterObj = null;
                                    // Below the last level a new instance is built at the same
                                    // level with its own counter, and its constructor lowers
                                    // maxDept once more.
                                    if (maxDept == 1 || currentDept == maxDept - 1)
                                    {
                                        converterObj = new ObdalinFinalLayerConverter(IsShowId, calculate);
                                    }
                                    else
                                    {
                                        converterObj = new ObdalinCustomJsonConverter(IsShowId, maxDept, currentDept, IsInstallation);
                                    }

                                    var valueResult = JsonConvert.SerializeObject(prpOm,
                                        new JsonSerializerSettings()
                                        {
                                            Formatting = Formatting.None,
                                            DateFormatHandling = DateFormatHandling.IsoDateFormat,
                                            Converters = new List<JsonConverter>() { converterObj }
                                        });

                                    // The property is counted after its value has been serialized.
                                    calculate.AddObject(prp, this.currentDept);
                                    writer.WritePropertyName(prp.Name);
                                    writer.WriteRawValue(valueResult);
                                }
                                #endregion NormalProperty
                            }
                        }
                        else if (prp.PropertyType.IsSubclassOf(typeof(BaseOM)))
                        {
                            // A custom display attribute on a written entity property is
                            // registered the same way as on ignored ones.
                            var ObdalinCustomDisplayArray =
                            prp.GetCustomAttributes(typeof(ObdaLinSerializeCustomDisplay), false).FirstOrDefault();
                            if (ObdalinCustomDisplayArray != null)
                            {
                                if (ObdalinCustomDisplayArray is ObdaLinSerializeCustomDisplay)
                                {
                                    ObdaLinSerializeCustomDisplay testob =
                                        ObdalinCustomDisplayArray as ObdaLinSerializeCustomDisplay;
                                    string showName = testob.Name;
                                    string columnName = testob.ReferenceField;
                                    dicObdaLinSerializeCustomDisplayName.Add(columnName, showName);
                                }
                            }
                            var prpOm = prp.GetValue(value, null);
                            if (prpOm != null)
                            {
                                calculate.AddObject(prp, this.currentDept);
                                string finalValue;
                                // At the last level the nested entity is written by the
                                // final-layer converter, otherwise by a deeper instance sharing
                                // this counter.
                                if (maxDept == 1 || currentDept == maxDept - 1)
                                {
                                    finalValue = JsonConvert.SerializeObject
                                        (prpOm, new ObdalinFinalLayerConverter(IsShowId, calculate));
                                }
                                else
                                {
                                    finalValue = JsonConvert.SerializeObject
                                        (prpOm, new ObdalinCustomJsonConverter(IsShowId, maxDept, currentDept + 1, ref calculate, IsInstallation));
                                }
                                writer.WritePropertyName(prp.Name);
                                writer.WriteRawValue(finalValue);
                            }
                        }
                        else if (!(prp.PropertyType.BaseType != null && prp.PropertyType.FullName.Contains("Obdalin.CYTELIO.OM") && !prp.PropertyType.IsEnum))
                        {
                            // With Ids hidden, Guid properties whose name contains "Id" are left
                            // out, for IHasCode objects any such name and for IHasId objects any
                            // except "Id" itself; e.g. a Guid "Owner_Id" is omitted while a string
                            // "Identifier" is still written.
                            if (!((value.GetType().GetInterface(typeof(IHasCode).Name) != null && (prp.Name == "Id" || prp.Name.Contains("Id")))
                                || (value.GetType().GetInterface(typeof(IHasId).Name) != null && prp.Name != "Id" && prp.Name.Contains("Id")))
                                || prp.PropertyType != typeof(Guid) || IsShowId)
                            {
                                var prpOm = prp.GetValue(value, null);
                                if (prpOm != null)
                                {
                                    // Null values and empty strings are not written at all.
                                    if (!(prpOm is String && (string)prpOm is "") /*mantis#7239 Serializer write empty string*/)
                                    {
                                        calculate.AddObject(prp, this.currentDept);

                                        writer.WritePropertyName(prp.Name);
                                        writer.WriteValue(prpOm);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // With a session, each non-null sub code is appended as "<Key>Code", e.g. key
            // "Customer" becomes "CustomerCode".
            if (valueType.IsSubclassOf(typeof(BaseOM)) && dicSubObjCodes != null)
            {
                foreach (KeyValuePair<string, string> kvp in dicSubObjCodes)
                {
                    if (kvp.Value != null)
                    {
                        writer.WritePropertyName(kvp.Key + "Code");
                        writer.WriteValue(kvp.Value);
                    }
                }
            }

            var property = omPropertiesInfo.FirstOrDefault(prop => prop.Name == "UpdatedValues");
            var propertyPro = omPropertiesInfo.FirstOrDefault(prop => prop.Name == "UpdatedProperties");
            if (property != null && propertyPro != null)
            {
                // The getters are expected to return object[] and string[]; a null array just
                // yields an empty type list.
                object[] updateValuesArray = (object[])property.GetValue(value, null);
                string[] updatePropertiesArray = (string[])propertyPro.GetValue(value, null);

                List<Type> lstTypeProp = new List<Type>();
                if (updateValuesArray != null && updateValuesArray.Any())
                    foreach (var obj in updateValuesArray)
                    {
                        if (obj == null)
                        {
                            lstTypeProp.Add(null);
                        }
                        else
                        {
                            lstTypeProp.Add(obj.GetType());
                        }
                    }

                // Type_UpdatedValues is written whenever both properties exist, as a JSON string
                // holding the serialized type list rather than a raw array.
                writer.WritePropertyName("Type_UpdatedValues");
                writer.WriteValue(JsonConvert.SerializeObject
                (lstTypeProp, new JsonSerializerSettings()
                {
                    Binder = new TypeAssemblyBinder(),
                    Converters = new List<JsonConverter>()
                    {
                        new ListTypeConverter(),
                    }
                }));
                // The arrays are written here only with Ids hidden and when both have the same
                // non-zero length.
                if (updatePropertiesArray != null && updateValuesArray != null && updatePropertiesArray.Any() && updateValuesArray.Count() == updatePropertiesArray.Count() && !this.IsShowId)
                {
                    // mantis#5631 : Check if SPROSE return from SU for php and wscf
                    // mantis#5881 : Check if SPROSE return from SU and WShttp for php, SOAP and WS PS
                    string resultUpdateValues;
                    string resultUpdateProperties;
                    if (TSessionManager.Instance.GetCurrentSession() != null)
                    {
                        // With a session each "_Id" entry is renamed to the Code form: "Owner_Id"
                        // becomes "OwnerCode" with the sub code for "Owner" as its value, or keeps
                        // its name when no such sub code exists; a registered ReferenceField
                        // becomes "<DisplayName>Code" instead. These changes are made in the
                        // arrays obtained from the getters.
                        for (int i = 0; i < updatePropertiesArray.Count(); i++)
                        {
                            if (updatePropertiesArray[i].Contains("_Id")) /* mantis #5614 SPROSE-call returns 'NULL' of PRC file */
                            {
                                if ((!dicObdaLinSerializeCustomDisplayName.Any()) || (!dicObdaLinSerializeCustomDisplayName.ContainsKey(updatePropertiesArray[i])))
                                {
                                    string originalProperty = updatePropertiesArray[i];
                                    updatePropertiesArray[i] = updatePropertiesArray[i].Replace("_Id", "Code");
                                    if (dicSubObjCodes != null && dicSubObjCodes.ContainsKey(originalProperty.Replace("_Id", String.Empty)))
                                    {
                                        updateValuesArray[i] = dicSubObjCodes[originalProperty.Replace("_Id", String.Empty)];
                                    }
                                    else updatePropertiesArray[i] = originalProperty;
                                }
                                else
                                {
                                    string displayName = dicObdaLinSerializeCustomDisplayName[updatePropertiesArray[i]];
                                    updatePropertiesArray[i] = displayName + "Code";
                                    if (dicSubObjCodes != null && dicSubObjCodes.ContainsKey(displayName))
                                        updateValuesArray[i] = dicSubObjCodes[displayName];
                                }
                            }
                        }
                    }

                    // Both arrays are serialized with default settings and written raw.
                    resultUpdateValues = JsonConvert.SerializeObject(updateValuesArray);
                    resultUpdateProperties = JsonConvert.SerializeObject(updatePropertiesArray);
                    writer.WritePropertyName("UpdatedProperties");
                    writer.WriteRawValue(resultUpdateProperties);
                        writer.WritePropertyName("UpdatedValues");
                        writer.WriteRawValue(resultUpdateValues);
                 }
            }

            // Only the root records how far the shared path has progressed, as
            // CheckingContinuePath.
            if (currentDept == 0)
            {
                writer.WritePropertyName("CheckingContinuePath");
                writer.WriteValue(calculate.CurrentPath);
            }
            writer.WriteEndObject();
        }
    }
}
