/*
 * Turns an object-model instance into a flat JSON object through reflection. FromObjectToJson
 * reads the type's public instance properties and sorts each into one treatment. Properties whose
 * type implements IObdalinOM become a single "<Name>Code" entry. Guid properties whose name
 * contains "Id" are left out. Properties named like a BaseOM member are copied as raw values, and
 * the rest are written as text. The other static methods each filter a type's properties by
 * reflection, and the resulting dictionary is serialized with JavaScriptSerializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using Obdalin.CYTELIO.OM;

namespace Obdalin.Serializer
{
    public static class ObdalinSerializer
    {
        /// <summary>
        /// FromObjectToJson - serialize object to json string
        /// </summary>
        /// <param name="obj">obj to serialize</param>
        /// <param name="type">itstype</param>
        /// <returns>string</returns>

        public static string FromObjectToJson(object obj, Type type)
        {
            // Maps each JSON key to its value; keys are property names or "<Name>Code".
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            Dictionary<string, Type> propertyTypeDic = new Dictionary<string, Type>();
            Dictionary<string, PropertyInfo> propertyInfoDic = new Dictionary<string, PropertyInfo>();
            GetTypePropertyDic(type, ref propertyTypeDic, ref propertyInfoDic);
            // These properties get a Code entry in the second loop instead of their own value.
            List<PropertyInfo> listPropT = GetSubBaseOMInside(type);
            List<PropertyInfo> listPropertiesWawing = GetListPropertyNoneShow(type);
            // Matched by name only, so any property sharing a name with a BaseOM member takes the
            // raw-value branch.
            var listVarSpecialProperty = GetListBaseOMName();
            if (propertyInfoDic != null && propertyInfoDic.Count > 0)
            {
                foreach (var item in propertyInfoDic)
                {
                    // A property enters the text branch only if it is in none of the three lists.
                    if ((!listPropT.Contains(item.Value)) && (!listPropertiesWawing.Contains(item.Value)) && (!listVarSpecialProperty.Contains(item.Key)))
                    {
                        // Enums are written by their ToString name, and a value whose name is
                        // "Invalid" is omitted.
                        if (item.Value.PropertyType.BaseType == typeof(System.Enum))
                        {
                            var objTemp = item.Value.GetValue(obj, null) ?? "";
                            if (objTemp.ToString() != "Invalid")
                            {
                                dictionary.Add(item.Key, objTemp.ToString());
                            }
                        }
                        else if (item.Value.PropertyType.FullName.Contains(typeof(DateTime).Name))
                        {
                            // The type test matches any type whose full name contains "DateTime",
                            // nullable DateTime included; a null value gives an empty-string
                            // entry.
                            string timeString = (item.Value.GetValue(obj, null) ?? "").ToString();
                            // The value is round-tripped through its text form. If parsing fails,
                            // result stays DateTime.MinValue and is written as
                            // 0001-01-01T00:00:00Z.
                            DateTime.TryParse(timeString, out DateTime result);
                            // 'Z' is not a custom format specifier, so it is copied as literal
                            // text after the time.
                            var dateTimeResult = result.ToString("yyyy-MM-ddTHH:mm:ssZ");

                            if (string.IsNullOrEmpty(timeString))
                            {
                                dictionary.Add(item.Key, "");
                            }
                            else
                            {
                                dictionary.Add(item.Key, dateTimeResult);

                            }
                        }
                        else
                        {
                            // A null value becomes "", whose ToString is empty, so null properties
                            // add no key in this branch.
                            var temp = item.Value.GetValue(obj, null) ?? "";
                            // Looks up the parameterless ToString on the runtime type; object
                            // always supplies one, so First finds a match.
                            var methodInfo = temp.GetType().GetMethods()
                                .Where(m => m.Name == "ToString" && m.GetParameters().Count() == 0)
                                .First();
                            string result = "";
                            // UpdatedProperties is stored as its raw object rather than text. The
                            // later checks exclude this key, since Dictionary.Add would throw on a
                            // second add.
                            if (item.Key == "UpdatedProperties")
                            {
                                dictionary.Add(item.Key, temp);
                            }
                            if (methodInfo != null)
                            {
                                result = (string)methodInfo.Invoke(temp, null);
                            }
                            if (result != "" && item.Key != "UpdatedProperties")
                            {
                                dictionary.Add(item.Key, result);
                            }
                            else
                            {
                                // Reached when ToString gave "". The value is added only if
                                // Convert.ToString yields non-empty text, so empty strings produce
                                // no key.
                                if (!string.IsNullOrEmpty(Convert.ToString(temp)) && (item.Key != "UpdatedProperties"))
                                {
                                    dictionary.Add(item.Key, temp.ToString());
                                }
                            }
                        }

                    }
                    // MandatoryField is the class's declaration of its required fields (a System.Type each), not a value.
                    else if ((listVarSpecialProperty.Contains(item.Key)) && (!listPropertiesWawing.Contains(item.Value)) && item.Key != nameof(BaseOM.MandatoryField))
                    {
                        // Raw values go to JavaScriptSerializer unchanged, except that a null
                        // becomes "" rather than JSON null.
                        var tempObj = item.Value.GetValue(obj, null) ?? "";
                        dictionary.Add(item.Key, tempObj);
                    }
                                       
                }
                if ((listPropT != null) && (listPropT.Count > 0))
                {
                    foreach (var item in listPropT)
                    {
                        object objList = item.GetValue(obj, null);
                        // IHasCode values write their Code directly, and a null nested object adds
                        // nothing.
                        if (objList!=null && objList is IHasCode)
                        {
                            IHasCode objChild = (IHasCode)objList;
                            // The indexer replaces any earlier key of the same name, for example
                            // an ordinary CustomerCode property next to a Customer property.
                            dictionary[item.Name + "Code"] = objChild.Code;
                        }
                        else if (objList != null)
                        {
                            // Reads every public or non-public instance property whose name
                            // contains "Code".
                            var listPropertiesInfo = objList.GetType()
                                .GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                            foreach (var itemPropertiValues in listPropertiesInfo)
                            {
                                if (itemPropertiValues.Name.Contains("Code"))
                                {
                                    string objValues = Convert.ToString(itemPropertiValues.GetValue(objList, null));
                                    // When more than one such member exists the last one found is kept,
                                    // and a null value is written as an empty string.
                                    dictionary[item.Name + "Code"] = objValues;
                                }
                            }
                        }


                    }
                }

            }
            return new JavaScriptSerializer().Serialize(dictionary);
        }

        /// <summary>
        /// Both dictionaries are keyed by property name and filled from public instance properties.
        /// An existing key is overwritten rather than causing a throw.
        /// </summary>
        public static void GetTypePropertyDic(Type type, ref Dictionary<string, Type> propertyTypeDic, ref Dictionary<string, PropertyInfo> propertyInfoDic)
        {
            var propetrties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase | BindingFlags.SetProperty);
            if (propetrties != null)
            {
                foreach (var itemProperties in propetrties)
                {
                    propertyTypeDic[itemProperties.Name] = itemProperties.PropertyType;
                    propertyInfoDic[itemProperties.Name] = itemProperties;
                }
            }
        }
        /// <summary>
        /// Selects properties, public or not, whose declared type implements IObdalinOM.
        /// </summary>
        public static List<PropertyInfo> GetSubBaseOMInside(Type t)
        {
            var temp = t.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .Where(prop => prop.PropertyType.GetInterfaces().Contains(typeof(IObdalinOM))).ToList();
            return temp;
        }
        /// <summary>
        /// Selects a property named exactly Id, of any type, or a Guid property whose name contains
        /// "_Id".
        /// </summary>
        public static List<PropertyInfo> GetListId(Type t)
        {
            return t.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .Where(prop => prop.Name == "Id" || (prop.Name.Contains("_Id") && prop.PropertyType == typeof(Guid)))
                .ToList();
        }
        /// <summary>
        /// The type name must be exactly "Guid", so a nullable Guid, whose type name is Nullable`1,
        /// is not matched.
        /// </summary>
        public static List<PropertyInfo> GetListPropertyNoneShow(Type t)
        {
            return t.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .Where(prop => prop.PropertyType.Name == "Guid" && prop.Name.Contains("Id"))
                .ToList();
        }
        /// <summary>
        /// Selects generic-list properties whose first type argument derives from BaseOM; a list of
        /// BaseOM itself is excluded, because IsSubclassOf is false for the same type.
        /// </summary>
        public static List<PropertyInfo> GetListObdalinOMProperty(Type t)
        {
            return t.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .Where(prop => ObdalinSerializeHelper.IsGenericList(prop.PropertyType) && prop.PropertyType.GetGenericArguments().Any() && prop.PropertyType.GetGenericArguments()[0].IsSubclassOf(typeof(BaseOM))
                    )
                .ToList();
        }
        /// <summary>
        /// Returns only names, so callers match any type's properties against BaseOM by name rather
        /// than by PropertyInfo.
        /// </summary>
        public static List<string> GetListBaseOMName()
        {
            return typeof(BaseOM).GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
               .Select(prop => (prop.Name)).ToList();
        }
        /// <summary>
        /// Applies the same selection as GetListPropertyNoneShow.
        /// </summary>
        public static List<PropertyInfo> GetListIgnore(Type t)
        {
            return t.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .Where(prop => prop.PropertyType.Name == "Guid" && prop.Name.Contains("Id"))
                .ToList();
        }
    }
}
