/*
 * Converts domain objects that derive from BaseOM to JSON text or UTF-8 bytes and back again, with
 * Json.NET underneath. Writing picks one of two converters by maxLevel: the final-layer converter
 * for level 1, and otherwise the custom converter that shares a CalculateCountingObj counter,
 * built with 100, by ref. When that counter reports its limit, the partial JSON is returned
 * together with a resume path, which the caller passes back on the next call to get the following
 * chunk. Reading parses with JObject or JArray and calls the custom converter's ReadJson directly,
 * optionally into an existing object or list, so several JSON fragments can be merged into one
 * result. The invoice and customer helpers build view models from rows of positional values, where
 * each row is an IList read by fixed column index.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.IO;
using Obdalin.CYTELIO.OM;
using System.Collections;
using Obdalin.Serializer.ObdalinLight;

namespace Obdalin.Serializer
{
    /// <summary>
    /// To convert from obdalin object to json object and otherwise
    /// </summary>
    public static class ObdalinConverter
    {
        /// <summary>
        /// This method is used to serialize a single or collection of object to Json Format. Only entitle ( Not OrderBy, skip or Top)
        /// </summary>
        /// <param name="obdalinObject"></param>
        /// <param name="isShowId"></param>
        /// <param name="maxLevel"></param>
        /// <param name="isInstallation"> Only set to true in installation process to keep referenceFile intact</param>
        /// <returns></returns>
        public static string FromObdalinObjectToJson(BaseOM obdalinObject, bool isShowId, int maxLevel = 1, bool isInstallation = false)
        {
            // Starts from an empty path, so counting begins fresh; the resume path written back by
            // the ref overload is dropped, and a cut-off result cannot be continued through this
            // overload.
            string pathToContinue = "";
            return FromObdalinObjectToJson(obdalinObject, isShowId, ref pathToContinue, maxLevel, isInstallation);
        }
        
        /// <summary>
        /// This method is used to serialize a single or collection of object to Json Format. Only entitle ( Not OrderBy, skip or Top)
        /// </summary>
        /// <param name="obdalinObject"></param>
        /// <param name="isShowId"></param>
        /// <param name="maxLevel"></param>
        /// <param name="isInstallation"> Only set to true in installation process to keep referenceFile intact</param>
        /// <returns></returns>
        public static string FromObdalinObjectToJson(BaseOM obdalinObject, bool isShowId, ref string pathToContinue, int maxLevel = 1, bool isInstallation = false)
        {
            // The counter is passed by ref into the converter chain, so the counts and path it
            // gathers while serializing can be read here once SerializeObject returns.
            CalculateCountingObj calculate = new CalculateCountingObj(100, pathToContinue);
            string result = FromObdalinObjectToJson(obdalinObject,
                                isShowId,
                                ref calculate,
                                maxLevel,
                                isInstallation);
            // On reaching the limit the partial JSON is still returned, and the counter's stopping
            // path goes back to the caller, who calls again with it to get the rest.
            if (calculate.IsComeToLimited())
            {
                // At path continue, the first value is the counting position of the list, the remaining is the path to continue counting
                pathToContinue = calculate.CurrentPath;
                return result;
            }

            // A complete result clears the path, so an empty pathToContinue tells the caller there
            // is nothing left to fetch.
            pathToContinue = string.Empty;
            return result; 
        }

        /// <summary>
        /// Used this method when you serialize a list and pass the billingObjectList remaining when you serialize each obdalinObject
        /// </summary>
        /// <param name="obdalinObject"></param>
        /// <param name="isShowId"></param>
        /// <param name="maxLevel"></param>
        /// <param name="isInstallation"></param>
        /// <returns></returns>
        public static string FromObdalinObjectToJson(BaseOM obdalinObject, bool isShowId, ref string pathToContinue, int countingObj, int maxLevel = 1, bool isInstallation = false)
        {

            // Seeds the counter with countingObj as its starting count alongside the path. Unlike
            // the previous overload, the counter's path is not copied back into pathToContinue
            // afterwards.
            CalculateCountingObj calculate = new CalculateCountingObj(100, countingObj, pathToContinue);

            return FromObdalinObjectToJson(obdalinObject,
                                isShowId,
                                ref calculate,
                                maxLevel,
                                isInstallation);
        }

        /// <summary>
        /// Shared core of the overloads above. It chooses among plain Json.NET, the final-layer
        /// converter and the counting custom converter, and it mutates the caller's counter through
        /// the ref parameter.
        /// </summary>
        public static string FromObdalinObjectToJson(BaseOM obdalinObject, bool isShowId, ref CalculateCountingObj calculate, int maxLevel = 1, bool isInstallation = false)
        {
            // Null gives an empty string rather than "null". A type that does not implement
            // IObdalinOM falls back to plain Json.NET, with loops ignored and $id metadata added,
            // and without touching the counter. The one exception is a generic type whose first
            // type argument implements IObdalinOM, such as a list of domain objects.
            if (obdalinObject == null)
                return string.Empty;

            // Used to handle the object that inherits the BaseOM class
            if (obdalinObject.GetType().GetInterface(typeof(IObdalinOM).Name) == null)
            {
                // Check whether that object is IList with genericType is not IObdalinOM Interface or not
                if (!obdalinObject.GetType().GetGenericArguments().Any() ||
                    typeof(IObdalinOM) != obdalinObject.GetType().GetGenericArguments().First().GetInterfaces().FirstOrDefault(x => x == typeof(IObdalinOM)))
                    return JsonConvert.SerializeObject(obdalinObject,
                                                new JsonSerializerSettings()
                                                {
                                                    ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore,
                                                    PreserveReferencesHandling = PreserveReferencesHandling.Objects
                                                }
                                                );
            }

            // At level 1 the object is recorded once in the counter and then written whole by the
            // final-layer converter. The counter is not handed to that converter, and no
            // reference-loop handling is set on this path.
            if (maxLevel == 1)
            {
                calculate.AddObject(obdalinObject, 0);
                return JsonConvert.SerializeObject(obdalinObject,
                                            new JsonSerializerSettings()
                                            {
                                                Converters = new List<Newtonsoft.Json.JsonConverter>() { new ObdalinFinalLayerConverter(isShowId, false) },
                                                Binder = new TypeAssemblyBinder()                                                
                                            }
                                            );
            }

            // Deeper levels hand the counter by ref to the custom converter together with maxLevel
            // and 0. Loop handling is set to Ignore so that cycles Json.NET detects are skipped
            // instead of throwing.
            return JsonConvert.SerializeObject(obdalinObject,
                                        new JsonSerializerSettings()
                                        {
                                            ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore,
                                            Converters = new List<Newtonsoft.Json.JsonConverter>() { new ObdalinCustomJsonConverter(isShowId, maxLevel, 0, ref calculate, isInstallation) },
                                            Binder = new TypeAssemblyBinder()
                                        }
                                        );
        }


        /// <summary>
        /// This function is used to convert a list of ObdalinOM to Json format
        /// </summary>
        /// <param name="lstObdalinObject"></param>
        /// <param name="isShowId"></param>
        /// <param name="pathToContinue"></param>
        /// <param name="maxLevel"></param>
        /// <param name="isInstallation"> Only set to true in installation process to keep referenceFile intact</param>
        /// <returns></returns>
        public static string FromListObdalinOBjectToJson(IEnumerable<BaseOM> lstObdalinObject, bool isShowId, ref string pathToContinue, ref int indexContinue, int maxLevel = 1, bool isInstallation = false)
        {
            // Holds one JSON text per element; they are joined into an array string at the end
            // instead of being serialized as a single collection.
            List<string> jsonResult = new List<string>();

            // Reuses the input when it already is an IList, and otherwise materializes it once so
            // that the loop can index into it.
            IList<BaseOM> lstBaseOM = lstObdalinObject as IList<BaseOM> ?? lstObdalinObject.ToList();
            if (lstObdalinObject != null && lstBaseOM.Any())
            {
                for (int index = 0; index < lstBaseOM.Count; index++)
                {
                    // Elements before indexContinue are skipped. When an element reaches the limit,
                    // indexContinue is set to that element so the next call resumes from it.
                    if (index >= indexContinue)
                    {
                        var obdalinObj = lstBaseOM[index];

                        // If max Level is 1, Don't Check for anything just serialize as usual
                        if (maxLevel == 1)
                        {
                            // At level 1 elements are written without a counter, so this branch
                            // never stops early and leaves pathToContinue and indexContinue as
                            // they were.
                            jsonResult.Add(JsonConvert.SerializeObject(obdalinObj,
                                                                            new ObdalinFinalLayerConverter(isShowId, false)));
                        }
                        else
                        {    
                            // Each element gets a fresh counter built from the current path. The
                            // limit therefore applies per element, not across the whole list.
                            CalculateCountingObj calculateObj = new CalculateCountingObj(100, pathToContinue);
                            // The element's JSON is added even when the counter stops partway
                            // through it, so the returned array ends with that partial element.
                            jsonResult.Add(JsonConvert.SerializeObject(obdalinObj,
                                                                            new ObdalinCustomJsonConverter(isShowId,
                                                                                                            maxLevel,
                                                                                                            0, 
                                                                                                            ref calculateObj, 
                                                                                                            isInstallation)));
                            // On reaching the limit, the path and this element's index are written
                            // back and the loop stops. A later call with these values skips
                            // elements 0 to index-1 and resumes inside this same element.
                            if (calculateObj.IsComeToLimited())
                            {
                                pathToContinue = calculateObj.CurrentPath;
                                indexContinue = index;
                                break;
                            }
                            // A completed element clears the path, so the next element starts from
                            // the beginning. Example: resuming with indexContinue 3 and a path,
                            // element 3 uses that path; if it completes, element 4 gets an empty
                            // path.
                            pathToContinue = string.Empty;
                        }
                    }
                   
                }
            }

            // An empty input list yields "[]".
            return "[" + string.Join(",", jsonResult.ToArray()) + "]";
        }

        /// <summary>
        /// This function is use to convert a list of ObdalinOM to Json format
        /// </summary>
        /// <param name="lstObdalinObject"></param>
        /// <param name="isShowId"></param>
        /// <param name="maxLevel"></param>
        /// <param name="isInstallation"></param>
        /// <returns></returns>
        public static string FromListObdalinOBjectToJson(IEnumerable<BaseOM> lstObdalinObject, bool isShowId, int maxLevel = 1, bool isInstallation = false)
        {
            // Overload with no chunking: the custom converter is built without a counter, so the
            // whole list is written in one call and nothing comes back to resume from.
            List<string> jsonResult = new List<string>();

            IList<BaseOM> lstBaseOM = lstObdalinObject as IList<BaseOM> ?? lstObdalinObject.ToList();
            if (lstObdalinObject != null && lstBaseOM.Any())
            {
                foreach (var item in lstBaseOM)
                {
                    // If max Level is 1, Don't Check for anything just serialize as usual
                    if (maxLevel == 1)
                    {
                        jsonResult.Add(JsonConvert.SerializeObject(item,
                                                                        new ObdalinFinalLayerConverter(isShowId, false)));
                    }
                    else
                    {
                        jsonResult.Add(JsonConvert.SerializeObject(item,
                                                                        new ObdalinCustomJsonConverter(isShowId, maxLevel, 0, isInstallation)));
                    }
                }
            }

            return "[" + string.Join(",", jsonResult.ToArray()) + "]";
        }

        /// <summary>
        /// This function is to convert a jsonString into a Obdalin Type object
        /// </summary>
        /// <param name="jsonString"></param>
        /// <param name="obdalinType"></param>
        /// <param name="objectCode"></param>
        /// <returns></returns>
        public static object FromJsonToObdalinObject(string jsonString, Type obdalinType = null, string objectCode = "")
        {
            // Null or empty text gives null.
            if (string.IsNullOrEmpty(jsonString))
                return null;

            // Write default code if type is null
            if (obdalinType == null)
            {
                // Without a target type, Json.NET's untyped deserialization is used, which yields
                // JObject, JArray or primitive values instead of domain types.
                return JsonConvert.DeserializeObject(jsonString);
            }

            // Set up serialize setting to use when serialize
            ObdalinSerializeHelper.GetJsonSerializerSettings();
            // Calls ReadJson directly instead of going through JsonConvert. Because the text is
            // parsed as a JObject, the root must be a JSON object and not an array. objectCode
            // goes to the converter's constructor, and no existing value is passed, with a new
            // default JsonSerializer.
            return new ObdalinCustomJsonConverter(objectCode).ReadJson(JObject.Parse(jsonString).CreateReader(), obdalinType, null, new JsonSerializer());

        }

        /// <summary>
        /// This function is to convert a jsonString into a Obdalin Type object in the existing object
        /// </summary>
        /// <param name="jsonString"></param>
        /// <param name="existingValue"></param>
        /// <returns></returns>
        public static object FromJsonToObdalinObject(string jsonString, object existingValue)
        {
            if (string.IsNullOrEmpty(jsonString))
                return null;

            // existingValue must not be null; its runtime type becomes the target type.
            // IsSubclassOf rejects BaseOM itself as well as unrelated types.
            Type obdalinType = existingValue.GetType();

            // This function cannot be called if serialize object is not inherited from BaseOM.
            if (!obdalinType.IsSubclassOf(typeof(BaseOM)))
            {
                throw new Exception("This function is only available for Obdalin object");
            }

            // Set up serialize setting to use when serialize
            ObdalinSerializeHelper.GetJsonSerializerSettings();
            // Hands existingValue to ReadJson as the object to read into, using the converter's
            // parameterless constructor; the root must again be a JSON object.
            return new ObdalinCustomJsonConverter().ReadJson(JObject.Parse(jsonString).CreateReader(), obdalinType, existingValue, new JsonSerializer());
        }

        /// <summary>
        /// This function is to convert jsonString into a list of Obdalin Type object
        /// </summary>
        /// <param name="jsonString"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object FromJsonStringToListObject(string jsonString, Type type = null)
        {
            if (string.IsNullOrEmpty(jsonString))
                return null;

            // Normally used for not-strong type, not to determine what to convert to.
            if (type == null)
            {
                return JsonConvert.DeserializeObject(jsonString);
            }

            // Builds List<type> at runtime, so the returned list is typed by the argument. Each
            // array element is re-serialized to compact text and read on its own through the typed
            // single-object overload, so every element must be a JSON object.
            Type listGenericOM = typeof(List<>).MakeGenericType(type);

            JArray jsonQuery = JArray.Parse(jsonString);

            IList result = (IList)Activator.CreateInstance(listGenericOM);

            foreach (var json in jsonQuery)
            {
                var resultObj = FromJsonToObdalinObject(json.ToString(Formatting.None), type);
                result.Add(resultObj);
            }

            return result;
        }

        /// <summary>
        /// Merging variant: array elements can update the last item already in the list instead of
        /// always being appended. The type is tested before the empty-text check here, which is the
        /// reverse order of the non-generic overload.
        /// </summary>
        public static object FromJsonStringToListObject<T>(string jsonString, Type type = null, IList<T> existingList = null)
        {
            if (type == null)
            {
                return JsonConvert.DeserializeObject(jsonString);
            }

            if (string.IsNullOrEmpty(jsonString))
                return null;

            Type listGenericOM = typeof(List<>).MakeGenericType(type);

            JArray jsonQuery = JArray.Parse(jsonString);

            IList<T> result = null;

            // If no existing List, create new one
            if (existingList == null)
            {
                // A new List<type> is cast to IList<T>, so type must match T or the cast throws.
                result = (IList<T>)Activator.CreateInstance(listGenericOM);
            }
            else
            {
                // A supplied list is modified in place and is also the list returned.
                result = existingList;
            }

            for (int index = 0; index < jsonQuery.Count; index++)
            {
                JToken json = jsonQuery[index];
                T existingValue = default(T);
                bool isExistingInList = false;

                // Each JSON element is compared only with the current last item. It matches when
                // its "Id" equals that item's Id (the item is cast to IHasId), or, when "Id" is
                // absent, when its "Code" equals the item's Code. Example: the list ends with Id
                // A; {Id:A} updates that item, while {Id:B} appends a new one.
                if (result.Any())
                {                    
                    T lastInResult = result.Last();
                    
                    var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(json.ToString(Formatting.None));

                    if ((jsonObj["Id"] != null
                        && jsonObj["Id"].ToObject<Guid>() == ((IHasId)lastInResult).Id)
                        || (jsonObj["Id"] == null
                        && lastInResult is IHasCode
                        && jsonObj["Code"] != null
                        && jsonObj["Code"].Value<string>() == ((IHasCode)lastInResult).Code))
                    {
                        existingValue = lastInResult;
                        isExistingInList = true;
                    }
                    
                }
                
                // With no match a fresh T is built with its parameterless constructor. The
                // single-object overload then requires T to derive from BaseOM, or it throws.
                if (existingValue == null)
                {
                    existingValue = Activator.CreateInstance<T>();
                }

                
                T resultObj = (T)FromJsonToObdalinObject(json.ToString(Formatting.None), existingValue);

                // The matched last item is removed and the returned object is added back, so it
                // keeps the final position and the list length does not change.
                if (isExistingInList)
                    result.RemoveAt(result.Count - 1);

                result.Add(resultObj);
            }

            return result;            
        }

        /// <summary>
        /// Synchronous method to convert serialize object to json and then convert to Byte Array
        /// Suitable for Http request 
        /// </summary>
        /// <param name="objectValue"></param>
        /// <param name="isShowId"></param>
        /// <param name="pathToContinue"></param>
        /// <param name="maxLevel"></param>
        /// <param name="isInstallation">Only set to true in installation process to keep referenceFile intact</param>
        /// <returns></returns>
        public static byte[] SerializeToStream(object objectValue, bool isShowId, ref string pathToContinue, int maxLevel, bool isInstallation)
        {
            string contentType;
            // Objects derived from BaseOM go through the counting overload, which updates
            // pathToContinue. Anything else uses plain Json.NET with Microsoft-style dates
            // ("\/Date(ticks)\/"), and the path is left untouched.
            if (objectValue.GetType().IsSubclassOf(typeof(BaseOM)))
            {
                contentType = ObdalinConverter.FromObdalinObjectToJson((BaseOM)objectValue, isShowId, ref pathToContinue, maxLevel, isInstallation);

                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(contentType);
                contentType = string.Empty;
                return bytes;
            }
            else
            {
                JsonSerializerSettings jSetting = new JsonSerializerSettings() { DateFormatHandling = DateFormatHandling.MicrosoftDateFormat };
                var result = JsonConvert.SerializeObject(objectValue, jSetting);
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(result);
                result = string.Empty;

                return bytes;
            }
        }

        /// <summary>
        /// WillConvert from CollectionValue of list object. Convert to invoice argumentsObj
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="listValue"></param>
        /// <param name="isShowId"></param>
        /// <param name="pathToContinue"></param>
        /// <param name="maxLevel"></param>
        /// <param name="isInstallation"></param>
        /// <returns></returns>
        public static byte[] SerializeToInvoiceArgumentsStream<T>(IList listValue, bool isShowId, ref string pathToContinue, int maxLevel, bool isInstallation)
        {
            // A null resultType selects the default layouts: the basic invoice list for
            // DocumentHeader and the basic customer list for Customer.
            return SerializeToInvoiceArgumentsStream<T>(null, listValue, isShowId, ref pathToContinue, maxLevel, isInstallation);
        }


        /// <summary>
        /// Will convert from colelctionValue of list object and convert to invoice arguments object or other according to result type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="resultType"></param>
        /// <param name="listValue"></param>
        /// <param name="isShowId"></param>
        /// <param name="pathToContinue"></param>
        /// <param name="maxLevel"></param>
        /// <param name="isInstallation"></param>
        /// <returns></returns>
        public static byte[] SerializeToInvoiceArgumentsStream<T>(string resultType, IList listValue, bool isShowId, ref string pathToContinue, int maxLevel, bool isInstallation)
        {
            string contentType;
            // The BaseOM branch applies only when the list object itself derives from BaseOM.
            // Otherwise listValue is read as rows, each row being an IList of column values.
            if (listValue.GetType().IsSubclassOf(typeof(BaseOM)))
            {
                contentType = ObdalinConverter.FromObdalinObjectToJson((BaseOM)listValue, isShowId, ref pathToContinue, maxLevel, isInstallation);

                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(contentType);
                contentType = string.Empty;
                return bytes;
            }
            else
            {
                string result = string.Empty;
                JsonSerializerSettings jSetting = new JsonSerializerSettings() { DateFormatHandling = DateFormatHandling.MicrosoftDateFormat };
                
                // T only picks which builder runs. For any other T, result stays empty and an
                // empty byte array is returned.
                if (typeof(T) == typeof(Obdalin.CYTELIO.OM.Logistics.DocumentHeader))
                {
                    result = JsonConvert.SerializeObject(CreateInvoiceViewModelList(resultType, listValue), jSetting);
                }
                else if (typeof(T) == typeof(Obdalin.CYTELIO.OM.Customer))
                {
                    // resultType is matched by substring: "customerContactInfo" is tested first,
                    // then "customerAddressInfo". Any other value goes to
                    // CreateCustomerViewModelList, which picks its own layout.
                    if (resultType.IsNullOrEmpty() == false && resultType.Contains("customerContactInfo"))
                    {
                        result = JsonConvert.SerializeObject(CreateCustometContactList(listValue), jSetting);
                    }
                    else if (resultType.IsNullOrEmpty() == false && resultType.Contains("customerAddressInfo"))
                    {
                        result = JsonConvert.SerializeObject(CreateCustometAddressInfoList(listValue), jSetting);
                    }
                    else
                    {
                        result = JsonConvert.SerializeObject(CreateCustomerViewModelList(resultType, listValue), jSetting);
                    }
                }
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(result);
                result = string.Empty;

                return bytes;
            }
        }

        /// <summary>
        /// Chunked list writing that carries both the list position and the inner path in a single
        /// string of the form "position|innerPath".
        /// </summary>
        public static byte[] SerializeToStream<T>(IList<T> lstObjValue, bool isShowId, ref string pathToContinue, int maxLevel, bool isInstallation) where T : BaseOM
        {
            // Exactly two parts mean a resume. An empty path falls to the fresh-start branch, and
            // any other shape returns null.
            string[] krdPathToContinueArray = pathToContinue.Split('|');
            if (krdPathToContinueArray.Length == 2)
            {
                // Convert.ToInt16 limits the stored position to the Int16 range.
                int listCountingPosition = System.Convert.ToInt16(krdPathToContinueArray[0]);                
                string remainingPath = krdPathToContinueArray[1];
                List<string> lstContentResult = new List<string>();
                int initialCounting = 0;

                // One counter, starting at count 0 with the inner path, is shared by every element
                // of this chunk. The limit therefore spans the whole chunk, unlike
                // FromListObdalinOBjectToJson, which gives each element a new counter.
                CalculateCountingObj calculObj = new CalculateCountingObj(100, initialCounting, remainingPath);
                // At level 1 an element is written whole before the limit is checked, so the
                // element at the stored position is already complete and writing resumes at the
                // next one.
                if (maxLevel == 1) 
                { 
                    listCountingPosition++; 
                }
                
                // Cleared in advance so that a pass which reaches the end of the list returns an
                // empty path.
                pathToContinue = string.Empty;

                for (int i = listCountingPosition; i < lstObjValue.Count; i++)
                {

                    lstContentResult.Add(FromObdalinObjectToJson(lstObjValue[i], isShowId, ref calculObj, maxLevel, isInstallation));
                    calculObj.DicInputPathParsed.Clear(); // Clear Path Parsed for each object in list
                    if (calculObj.IsComeToLimited())
                    {
                        // Records the element index together with the counter's path. Example:
                        // stopping inside element 7 stores "7|" followed by the path, and the next
                        // call restarts at 7, or at 8 at level 1.
                        pathToContinue = $"{i}|{calculObj.CurrentPath}";
                        break;
                    }
                    else
                    {
                        pathToContinue = string.Empty;
                    }

                }

                var contentType = "[" + string.Join(",", lstContentResult.ToArray()) + "]";

                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(contentType);
                contentType = string.Empty;
                return bytes;
            }
            else
            {
                // This might occur when Individual contents were over limited sizes
                if (string.IsNullOrEmpty(pathToContinue))
                {
                    // A fresh start begins at element 0 with a new counter. Unlike the resume
                    // branch, the parsed path is not cleared between elements, and pathToContinue
                    // stays empty when the list completes.
                    int startPosition = 0;

                    List<string> lstContentResult = new List<string>();
                    int initialCounting = 0;

                    CalculateCountingObj calculObj = new CalculateCountingObj(100, initialCounting, pathToContinue);

                    for (int i = startPosition; i < lstObjValue.Count; i++)
                    {
                        lstContentResult.Add(FromObdalinObjectToJson(lstObjValue[i], isShowId, ref calculObj, maxLevel, isInstallation));
                        if (calculObj.IsComeToLimited())
                        {
                            pathToContinue = $"{i}|{calculObj.CurrentPath}";
                            break;
                        }
                    }

                    var contentType = "[" + string.Join(",", lstContentResult.ToArray()) + "]";

                    // A non-empty path without exactly one '|' skips both branches and reaches the
                    // null return below.
                    return System.Text.Encoding.UTF8.GetBytes(contentType);
                }
            }

            // If exist some message to continue counting from stream, return null. Ex: pathToContinueCounting is 0|0|332|2|03, return null
            return null;
        }

        /// <summary>
        /// Ignores ReadJson's return value and returns the same instance, so the merge depends on
        /// the converter changing existingObject itself.
        /// </summary>
        private static BaseOM PopulateJsonToExistingObject(BaseOM existingObject, string jsonString)
        {
            FromJsonToObdalinObject(jsonString, existingObject);
            return existingObject;
        }

        /// <summary>
        /// The first value creates an object of objType, and each later value is applied onto that
        /// object in the dictionary's key enumeration order. An empty dictionary gives null, and
        /// all values must be JSON objects.
        /// </summary>
        public static BaseOM FromJsonToObdalinObject(IDictionary<string, string> inputJson, Type objType)
        {
            if (inputJson.Any())
            {
                BaseOM resultObj = (BaseOM)FromJsonToObdalinObject(inputJson[inputJson.Keys.ElementAt(0)], objType, "");
                for (int index = 1; index < inputJson.Count; index++)
                {
                    resultObj = PopulateJsonToExistingObject(resultObj, inputJson[inputJson.Keys.ElementAt(index)]);
                }
                return resultObj;
            }
            return null;
        }

        /// <summary>
        /// The first value builds the list, and each later fragment is merged through the last-item
        /// Id or Code rule. Example: "[{Id:A}]" followed by "[{Id:A},{Id:B}]" updates A, then
        /// appends B, ending with two items. An empty dictionary gives null.
        /// </summary>
        public static IList<T> FromJsonStringToListObject<T>(IDictionary<string, string> inputJson)
        {
            if (inputJson.Any())
            {
                IList<T> result = (IList<T>)FromJsonStringToListObject<T>(inputJson[inputJson.Keys.ElementAt(0)], typeof(T), null);
                for (int index = 1; index < inputJson.Count; index++)
                {
                    result = (IList<T>)FromJsonStringToListObject(inputJson[inputJson.Keys.ElementAt(index)], typeof(T), result);
                }
                return result;
            }
            return null;
        }

        private static IList<InvoiceViewModel> CreateInvoiceViewModelList(string resultType, IList listValue)
        {
            // The detail list and the running totals below are declared outside the loop. In the
            // by-id layouts every invoice shares the same detail list, and its totals include all
            // earlier rows. The summary layout gives each invoice its own detail list.
            IList<InvoiceViewModel> invoiceList = new List<InvoiceViewModel>();

            //details
            IList<InvoiceDetailViewModel> listDetailsDto = new List<InvoiceDetailViewModel>();
            //end details

            //total infor
            decimal sumAmountWithDiscount = 0;
            // Every running total starts at zero once per call and is never reset between rows.
            decimal sumOriginalAmount = 0;
            int totalQuantity = 0;
            decimal sumVatAmount = 0;
            //end

            foreach (IList item in listValue)
            {
                // Default layout columns: 0 number, 1 days overdue, 2 amount, 3 date, 4 id, 7
                // paid, and 8 to 10 customer code, name and id; columns 5 and 6 are not read. Each
                // row becomes its own invoice.
                if (resultType.IsNullOrEmpty())
                {
                    listDetailsDto = new List<InvoiceDetailViewModel>();

                    // Null cells become "", 0, false or DateTime.MinValue through Convert, and
                    // null Guid cells become Guid.Empty. A non-null Guid cell must parse, or
                    // Guid.Parse throws.
                    var cusDto = new CustomerViewModel() { Code = Convert.ToString(item[8]), Name = Convert.ToString(item[9]), Id = item[10] != null ? System.Guid.Parse(item[10].ToString()) : Guid.Empty };

                    // The check is Count > 11, but columns up to 16 are read, so a row that
                    // carries a detail needs at least 17 values.
                    if (item.Count > 11)
                    {
                        var itemDto = new ItemViewModel()
                        {
                            Name = Convert.ToString(item[11]),
                            Code = Convert.ToString(item[12]),
                            Id = item[13] != null ? System.Guid.Parse(item[13].ToString()) : Guid.Empty
                        };

                        InvoiceDetailViewModel detailDto = new InvoiceDetailViewModel()
                        {
                            Item = itemDto,
                            WbId = item[14] != null ? System.Guid.Parse(item[14].ToString()) : Guid.Empty,
                            DetailNumber = Convert.ToString(item[15]),
                            WbDocumentRowId = item[16] != null ? System.Guid.Parse(item[16].ToString()) : Guid.Empty
                        };

                        listDetailsDto.Add(detailDto);
                    }

                    //end details

                    var itemViewModel = new InvoiceViewModel()
                    {
                        InvoiceNumber = Convert.ToString(item[0]),
                        DayOverdue = Convert.ToInt32(item[1]),
                        Amount = Convert.ToDecimal(item[2]),
                        DateCreated = Convert.ToDateTime(item[3]),
                        IsPaid = Convert.ToBoolean(item[7]),
                        Customer = cusDto,
                        ListDetails = listDetailsDto,
                        Id = item[4] != null ? System.Guid.Parse(item[4].ToString()) : Guid.Empty,
                    };

                    invoiceList.Add(itemViewModel);

                }
                else
                {
                    // Both layout tests are substring checks. "invoiceDetailById" does not contain
                    // "invoiceById", so their order does not matter, and a resultType matching
                    // neither adds nothing for any row.
                    if(resultType.Contains("invoiceById"))
                    {
                        var cusDto = new CustomerViewModel() { 
                            Code = Convert.ToString(item[0]), 
                            Name = Convert.ToString(item[1]), 
                            DaysOverDue = Convert.ToInt32(item[4]) 
                        };

                        //detail infor
                        var itemQuantity = Convert.ToInt32(item[7]);
                        //discountRate
                        decimal resultDiscountRate = Convert.ToDecimal(item[13]);

                        //sprice
                        decimal resultSprice = Convert.ToDecimal(item[14]);
                        //vatRate
                        decimal resultVatRate = Convert.ToDecimal(item[16]);

                        // Example: price 50, discount 10, quantity 3 and VAT 21 give a unit price
                        // of 50*90/100 = 45, an original amount of 150, 135 after discount and VAT
                        // of 135*21/100 = 28.35. A discount of zero or below keeps the price.
                        decimal resultUnitPriceAfterDiscount = resultDiscountRate > 0 ? (resultSprice * (100 - resultDiscountRate) / 100) : resultSprice;
                        decimal resultOriginalAmount = resultSprice * itemQuantity;
                        decimal resultAmountAfterDiscount = resultUnitPriceAfterDiscount * itemQuantity;
                        decimal resultVatAmount = (resultAmountAfterDiscount * resultVatRate) / 100;

                        //sum infor
                        sumAmountWithDiscount = sumAmountWithDiscount + resultAmountAfterDiscount;
                        // Example: detail rows at 135 and then 40 after discount give the second
                        // invoice a SumAmountWithDiscount of 175.
                        sumOriginalAmount = sumOriginalAmount + resultOriginalAmount;
                        totalQuantity = totalQuantity + itemQuantity;
                        sumVatAmount = sumVatAmount + resultVatAmount;
                        //end

                        InvoiceDetailViewModel detailDto = new InvoiceDetailViewModel()
                        {                            
                            Amount = Convert.ToDecimal(item[6]),
                            Quantity = itemQuantity,
                            ItemName = Convert.ToString(item[9]),
                            ItemCode = Convert.ToString(item[10]),
                            TaxRate = Convert.ToDecimal(item[12]),
                            DiscountRate = resultDiscountRate,
                            UnitPrice = resultSprice,
                            VatCode = Convert.ToString(item[15]),
                            VatRate = resultVatRate,
                            WbId = item[18] != null ? System.Guid.Parse(item[18].ToString()) : Guid.Empty,
                            DetailNumber = Convert.ToString(item[19]),
                            WbDocumentRowId = item[20] != null ? System.Guid.Parse(item[20].ToString()) : Guid.Empty,

                            UnitPriceAfterDiscount = resultUnitPriceAfterDiscount,
                            OriginalAmount = resultOriginalAmount,
                            AmountAfterDiscount = resultAmountAfterDiscount,
                            VatAmount = resultVatAmount
                        };

                        // DiscountValue is the running original total minus the running discounted
                        // total, so 150 - 135 = 15 for the example row. In this layout IsPaid
                        // comes from column 23 and Id from column 17.
                        listDetailsDto.Add(detailDto);
                        //end detail

                        var itemViewModel = new InvoiceViewModel()
                        {
                            Customer = cusDto,
                            InvoiceNumber = Convert.ToString(item[2]),
                            DateOverdue = Convert.ToDateTime(item[3]),
                            DateCreated = Convert.ToDateTime(item[11]),
                            DayOverdue = Convert.ToInt32(item[4]),
                            Amount = Convert.ToDecimal(item[5]),
                            Id = item[17] != null ? System.Guid.Parse(item[17].ToString()) : Guid.Empty,

                            SumAmountWithDiscount = sumAmountWithDiscount,
                            SumOriginalAmount = sumOriginalAmount,

                            DiscountValue = sumOriginalAmount - sumAmountWithDiscount,
                            TotalQuantity = totalQuantity,
                            IsPaid = Convert.ToBoolean(item[23]),                            
                            VatAmount = sumVatAmount,
                            ListDetails = listDetailsDto
                           
                        };

                        invoiceList.Add(itemViewModel);
                    }
                    else if (resultType.Contains("invoiceDetailById"))
                    {
                        // Uses the same customer and pricing columns as invoiceById, and also
                        // reads the item id (28), journal log (21-23), description (24), payment
                        // setting (25-27) and paid flag (31), so rows need at least 32 values.
                        var cusDto = new CustomerViewModel()
                        {
                            Code = Convert.ToString(item[0]),
                            Name = Convert.ToString(item[1]),
                            DaysOverDue = Convert.ToInt32(item[4])
                        };

                        //detail infor
                        var itemQuantity = Convert.ToInt32(item[7]);
                        //discountRate
                        decimal resultDiscountRate = Convert.ToDecimal(item[13]);

                        //sprice
                        decimal resultSprice = Convert.ToDecimal(item[14]);
                        //vatRate
                        decimal resultVatRate = Convert.ToDecimal(item[16]);

                        // Same formulas as the invoiceById branch; the results feed both the
                        // detail and the shared running totals.
                        decimal resultUnitPriceAfterDiscount = resultDiscountRate > 0 ? (resultSprice * (100 - resultDiscountRate) / 100) : resultSprice;
                        decimal resultOriginalAmount = resultSprice * itemQuantity;
                        decimal resultAmountAfterDiscount = resultUnitPriceAfterDiscount * itemQuantity;
                        decimal resultVatAmount = (resultAmountAfterDiscount * resultVatRate) / 100;

                        //sum infor
                        sumAmountWithDiscount = sumAmountWithDiscount + resultAmountAfterDiscount;
                        sumOriginalAmount = sumOriginalAmount + resultOriginalAmount;
                        totalQuantity = totalQuantity + itemQuantity;
                        sumVatAmount = sumVatAmount + resultVatAmount;
                        //end

                        var itemDto = new ItemViewModel()
                        {
                            Name = Convert.ToString(item[9]),
                            Code = Convert.ToString(item[10]),
                            Id = item[28] != null ? System.Guid.Parse(item[28].ToString()) : Guid.Empty
                        };

                        InvoiceDetailViewModel detailDto = new InvoiceDetailViewModel()
                        {
                            Amount = Convert.ToDecimal(item[6]),
                            Quantity = itemQuantity,
                            Item = itemDto,
                            TaxRate = Convert.ToDecimal(item[12]),
                            DiscountRate = resultDiscountRate,
                            UnitPrice = resultSprice,
                            VatCode = Convert.ToString(item[15]),
                            VatRate = resultVatRate,
                            WbId = item[18] != null ? System.Guid.Parse(item[18].ToString()) : Guid.Empty,
                            DetailNumber = Convert.ToString(item[19]),
                            WbDocumentRowId = item[20] != null ? System.Guid.Parse(item[20].ToString()) : Guid.Empty,

                            UnitPriceAfterDiscount = resultUnitPriceAfterDiscount,
                            OriginalAmount = resultOriginalAmount,
                            AmountAfterDiscount = resultAmountAfterDiscount,
                            VatAmount = resultVatAmount
                        };

                        listDetailsDto.Add(detailDto);
                        //end detail

                        var journalLog = new JournalLogViewModel() { 
                            Id = item[21] != null ? System.Guid.Parse(item[21].ToString()) : Guid.Empty,
                            Code = Convert.ToString(item[22]),
                            Name = Convert.ToString(item[23]),
                        };

                        // Columns 25 to 27 fill the payment setting, with a null id giving
                        // Guid.Empty.
                        var paymentCode = new PaymentSettingViewModel()
                        {
                            Id = item[25] != null ? System.Guid.Parse(item[25].ToString()) : Guid.Empty,
                            Code = Convert.ToString(item[26]),
                            Name = Convert.ToString(item[27]),
                        };

                        var itemViewModel = new InvoiceViewModel()
                        {
                            Customer = cusDto,
                            InvoiceNumber = Convert.ToString(item[2]),
                            DateOverdue = Convert.ToDateTime(item[3]),
                            DateCreated = Convert.ToDateTime(item[11]),
                            DayOverdue = Convert.ToInt32(item[4]),
                            Amount = Convert.ToDecimal(item[5]),
                            Id = item[17] != null ? System.Guid.Parse(item[17].ToString()) : Guid.Empty,

                            JournalLog = journalLog,
                            Description = Convert.ToString(item[24]),
                            PaymentCode = paymentCode,

                            SumAmountWithDiscount = sumAmountWithDiscount,
                            SumOriginalAmount = sumOriginalAmount,

                            DiscountValue = sumOriginalAmount - sumAmountWithDiscount,
                            TotalQuantity = totalQuantity,
                            IsPaid = Convert.ToBoolean(item[31]),
                            VatAmount = sumVatAmount,
                            
                            ListDetails = listDetailsDto
                        };

                        invoiceList.Add(itemViewModel);
                    }
                }
            }

            // Returns one entry per row that matched a layout, in row order.
            return invoiceList;
        }

        /// <summary>
        /// Rows are positional. The default layout reads 5 columns, "customerByCode" reads 20, and
        /// any other non-empty resultType yields an empty list.
        /// </summary>
        private static IList<CustomerViewModel> CreateCustomerViewModelList(string resultType, IList listValue)
        {
            IList<CustomerViewModel> customerList = new List<CustomerViewModel>();

            foreach (IList item in listValue)
            {
                if (resultType.IsNullOrEmpty())
                {
                    // Column 1 fills both Name and CompanyName.
                    var itemViewModel = new CustomerViewModel()
                    {
                        Code = Convert.ToString(item[0]),
                        Name = Convert.ToString(item[1]),
                        CompanyName = Convert.ToString(item[1]),
                        DaysOverDue = Convert.ToInt32(item[2]),
                        Amount = Convert.ToDecimal(item[3]),
                        Id = item[4] != null ? System.Guid.Parse(item[4].ToString()) : Guid.Empty
                    };

                    customerList.Add(itemViewModel);
                }
                else
                {
                    if (resultType.Contains("customerByCode"))
                    {
                        // Column 7 fills both Amount and TotalToPay, and columns 13 to 15 and 18
                        // are Guid cells that must parse when non-null.
                        var itemViewModel = new CustomerViewModel()
                        {
                            Code = Convert.ToString(item[0]),
                            Name = Convert.ToString(item[1]),
                            CivilityName = Convert.ToString(item[2]),
                            CustomerCategoryName = Convert.ToString(item[3]),
                            LanguageName = Convert.ToString(item[4]),
                            VatNumber = Convert.ToString(item[5]),
                            DaysOverDue = Convert.ToInt32(item[6]),
                            Amount = Convert.ToDecimal(item[7]),
                            TotalToPay = Convert.ToDecimal(item[7]),
                            IBAN = Convert.ToString(item[8]),
                            FirstName = Convert.ToString(item[9]),
                            LastName = Convert.ToString(item[10]),
                            Title = Convert.ToString(item[11]),
                            Salutation = Convert.ToString(item[12]),
                            ContactId = item[13] != null ? System.Guid.Parse(item[13].ToString()) : Guid.Empty,
                            Id = item[14] != null ? System.Guid.Parse(item[14].ToString()) : Guid.Empty,
                            ThirdId = item[15] != null ? System.Guid.Parse(item[15].ToString()) : Guid.Empty,
                            CivilityCode = Convert.ToString(item[16]),
                            LanguageCode = Convert.ToString(item[17]),
                            Third_Contact_Id = item[18] != null ? System.Guid.Parse(item[18].ToString()) : Guid.Empty,
                            CategoryCode = Convert.ToString(item[19])
                        };


                        customerList.Add(itemViewModel);
                    }
                }
            }

            return customerList;
        }

        private static IList<CustomerContactInfo> CreateCustometContactList(IList listValue)
        {
            IList<CustomerContactInfo> customerList = new List<CustomerContactInfo>();

            foreach (IList item in listValue)
            {
                // The text columns 0 to 5 pair with the id columns 6 to 10 in the same order, and
                // Website has no id column, so rows need at least 11 values.
                var itemViewModel = new CustomerContactInfo()
                {
                    PhoneNumberMobile = Convert.ToString(item[0]), 
                    PhoneNumberBussiness = Convert.ToString(item[1]),
                    PhoneNumberFax = Convert.ToString(item[2]),
                    EmailAddress = Convert.ToString(item[3]),
                    Skype = Convert.ToString(item[4]), 
                    Website = Convert.ToString(item[5]),
                    PhoneNumberMobile_Id = item[6] != null ? System.Guid.Parse(item[6].ToString()) : Guid.Empty,
                    PhoneNumberBussiness_Id = item[7] != null ? System.Guid.Parse(item[7].ToString()) : Guid.Empty,
                    PhoneNumberFax_Id = item[8] != null ? System.Guid.Parse(item[8].ToString()) : Guid.Empty,
                    EmailAddress_Id = item[9] != null ? System.Guid.Parse(item[9].ToString()) : Guid.Empty,
                    Skype_Id = item[10] != null ? System.Guid.Parse(item[10].ToString()) : Guid.Empty
                };

                customerList.Add(itemViewModel);
            }

            return customerList;
        }

        private static IList<CustomerAddressInfo> CreateCustometAddressInfoList(IList listValue)
        {
            IList<CustomerAddressInfo> customerList = new List<CustomerAddressInfo>();

            foreach (IList item in listValue)
            {
                // Two address pairs: text in columns 0 to 3 and the matching ids in columns 4 and
                // 5, so each row needs at least 6 values.
                var itemViewModel = new CustomerAddressInfo()
                {
                    AddressDefault = Convert.ToString(item[0]),
                    AddressDefaultTown = Convert.ToString(item[1]),
                    ShippingAddress = Convert.ToString(item[2]),
                    ShippingAddressTown = Convert.ToString(item[3]),
                    AddressDefault_Id = item[4] != null ? System.Guid.Parse(item[4].ToString()) : Guid.Empty,
                    ShippingAddress_Id = item[5] != null ? System.Guid.Parse(item[5].ToString()) : Guid.Empty
                };

                customerList.Add(itemViewModel);
            }

            return customerList;
        }
    }
}
