/*
 * Shared helpers for the Obdalin converters: type tests, serializer settings, assembly-name
 * trimming, entity loading, depth-bounded nested reads and property ordering. Entity loading
 * follows one path. CreateInstance picks a concrete type, and CheckingExistInDatabase derives the
 * matching DAO type from the entity's assembly-qualified name. InvokeLoadByCode or InvokeLoadById
 * then call that DAO's LoadByCode or Load by reflection, and a new empty instance is created when
 * nothing is found. Every database lookup returns null while TSessionManager has no current
 * session, so without one all reads produce fresh objects.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using WBAccount = Obdalin.CYTELIO.OM.Accounting;
using System.Collections;

namespace Obdalin.Serializer
{
    /// <summary>
    /// Serialize helpers. This class is internal
    /// </summary>
    internal static class ObdalinSerializeHelper
    {
        /// <summary>
        /// Determine whether specified type is generic list
        /// </summary>
        /// <param name="type">Type to check</param>
        /// <returns>True if generic list, else false</returns>
        public static bool IsGenericList(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Only the interfaces the type implements are checked, so any ICollection<T>
            // implementer counts, including arrays, List<T> and Dictionary<TKey, TValue>.
            foreach (var intType in type.GetInterfaces())
            {
                if (intType.IsGenericType && intType.GetGenericTypeDefinition()
                    == typeof(ICollection<>))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check the types that a message names for the values of a dictionary property: only the kinds this
        /// serializer writes there (simple values, entities and generic collections of them) are read
        /// </summary>
        /// <param name="types">Types read from the message, null for a null value</param>
        /// <returns>The same types</returns>
        public static List<Type> CheckValueTypes(List<Type> types)
        {
            // A null list passes through unchanged and null entries are skipped. The first entry
            // that fails IsValueTypeWritten aborts the read with a JsonSerializationException
            // naming that type.
            Type refused = types == null ? null : types.FirstOrDefault(type => type != null && !IsValueTypeWritten(type));
            if (refused != null)
            {
                throw new JsonSerializationException(String.Format("Type '{0}' is not read as a dictionary value.", refused));
            }

            return types;
        }

        /// <summary>
        /// This check is recursive. A generic type passes only when its namespace is
        /// System.Collections.Generic and each of its type arguments passes too. For example,
        /// List&lt;Guid&gt; and Dictionary&lt;string, List&lt;int&gt;&gt; pass, while
        /// List&lt;object&gt; fails because object is neither primitive nor a BaseOM subclass.
        /// </summary>
        private static bool IsValueTypeWritten(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) ||
                type == typeof(Guid) || type.IsSubclassOf(typeof(BaseOM)) ||
                type.IsGenericType && type.Namespace == typeof(List<>).Namespace && type.GetGenericArguments().All(IsValueTypeWritten);
        }

        /// <summary>
        /// Create JsonSerializerSettings instance
        /// </summary>
        /// <returns>JsonSerializerSettings instance</returns>
        public static JsonSerializerSettings GetJsonSerializerSettings()
        {
            // TypeNameHandling.Objects writes a $type entry for each object, and the binder is
            // consulted when those names are resolved. Dates are converted to UTC and written in
            // the \/Date(milliseconds)\/ form, with no indentation.
            return new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.MicrosoftDateFormat,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                Formatting = Formatting.None,
                Binder = new TypeAssemblyBinder(),
                TypeNameHandling = TypeNameHandling.Objects
            };
        }

        /// <summary>
        /// Get the short name of Assembly
        /// </summary>
        /// <param name="qualifiedAssemblyName">Assembly Qualified Name</param>
        /// <returns>Short name of Assembly</returns>
        public static string GetShortAssemblyName(string qualifiedAssemblyName)
        {
            // The name is split on every comma, so a fully qualified type name has five parts:
            // type name, assembly, Version, Culture and PublicKeyToken.
            var splitStr = qualifiedAssemblyName.Split(',').ToList();

            if (splitStr.Count == 5)
            {
                // The three trailing parts are dropped and a double quote is appended to the
                // assembly part. For example, 'Ns.Item, Asm, Version=..., Culture=...,
                // PublicKeyToken=...' becomes 'Ns.Item, Asm"', and the spaces after the commas are
                // kept.
                splitStr.RemoveAt(splitStr.Count - 1);
                splitStr.RemoveAt(splitStr.Count - 1);
                splitStr.RemoveAt(splitStr.Count - 1);
                splitStr[splitStr.Count - 1] += "\"";

                return string.Join(",", splitStr);
            }

            // Any other part count is returned unchanged, such as a bare type name or a generic
            // name whose type arguments add more commas.
            return qualifiedAssemblyName;
        }

        /// <summary>
        /// Get Json in stream format
        /// </summary>
        /// <param name="objectValue">Object</param>
        /// <param name="isShowId">Indicate whether need to display ID</param>
        /// <param name="pathToContinue">Indicate the path to continue</param>
        /// <param name="maxLevel">Indicate the max level that we want to get the data</param>
        /// <returns>Json array of bytes</returns>
        public static byte[] SerializeToStream(object objectValue, bool isShowId, ref string pathToContinue, int maxLevel, bool isInstallation)
        {
            // A null objectValue fails on GetType with a NullReferenceException before the BaseOM
            // check runs.
            if (objectValue.GetType().IsSubclassOf(typeof(BaseOM)))
            {
                // pathToContinue is passed by reference, so whatever value the converter assigns
                // is visible to this method's caller.
                string serializeValue = ObdalinConverter.FromObdalinObjectToJson((BaseOM)objectValue, isShowId, ref pathToContinue, maxLevel, isInstallation);

                // The JSON text is returned as UTF-8 bytes without a byte order mark.
                byte[] streamData = Encoding.UTF8.GetBytes(serializeValue);
                serializeValue = string.Empty;

                return streamData;
            }
            else
            {
                throw new Exception("Input object must be BaseOM");
            }
        }

        internal static object CheckingExistInDatabase(Type objectType, JObject jsonObject, Guid inputObjectId, string inputObjectCode)
        {
            // JSON values take precedence over the caller's arguments. Code is used whenever its
            // key exists, and Id only when it exists and is not null. A present Id must be a Guid
            // string, or the Guid constructor throws.
            string code = jsonObject["Code"] != null ? jsonObject["Code"].Value<string>() : inputObjectCode;

            Guid id = jsonObject["Id"] != null && jsonObject["Id"].Type != JTokenType.Null ? new Guid(jsonObject["Id"].Value<string>()) : inputObjectId;

            // loading DAO by Type
            Type typeDAO = Type.GetType(objectType.AssemblyQualifiedName.Replace(".CYTELIO.OM", ".CYTELIO.DAL").Replace(objectType.Name, objectType.Name + "DAO"));

            // The DAO type name is built by swapping .CYTELIO.OM for .CYTELIO.DAL in the
            // assembly-qualified name and appending DAO to the class name. For example,
            // Obdalin.CYTELIO.OM.Accounting.Vat in assembly Obdalin.CYTELIO.OM maps to
            // Obdalin.CYTELIO.DAL.Accounting.VatDAO in Obdalin.CYTELIO.DAL. If no such type loads,
            // the exception at the end is thrown.
            if (typeDAO != null)
            {
                // The DAO type must have a public parameterless constructor for
                // Activator.CreateInstance to succeed.
                object instanceDAO = Activator.CreateInstance(typeDAO);

                // checking type has Code property
                if (objectType.GetInterface(typeof(IHasCode).Name) != null && !string.IsNullOrEmpty(code))
                {
                    // Types that implement IHasCode, matched by the interface's simple name, are
                    // looked up by code first and by id only when that finds nothing. Other types,
                    // or an empty code, go straight to the id lookup.
                    object result = InvokeLoadByCode(typeDAO, instanceDAO, code);

                    if (result == null)
                    {
                        return InvokeLoadById(typeDAO, instanceDAO, id);
                    }

                    return result;
                }

                // A null result means no stored row, no current session or an empty id, and
                // callers then create a fresh instance.
                return InvokeLoadById(typeDAO, instanceDAO, id);
            }

            throw new Exception("Could not find DAO of this type : " + objectType.Name);
        }

        /// <summary>
        /// Create instance. If object exists in database => return it
        /// </summary>
        /// <param name="objectType">Type of object</param>
        /// <param name="jsonObj">Json object</param>
        /// <returns>OM instance</returns>
        internal static object CreateInstance(Type objectType, JObject jsonObj, Guid inputId, string inputCode)
        {
            // Abstract types cannot be instantiated, so a concrete type is chosen first: from
            // $type when possible, otherwise from a per-type discriminator field.
            if (objectType.IsAbstract)
            {
                // initialize from json
                if (jsonObj["$type"] != null)
                {
                    // $type is used only if it resolves to a loadable, concrete type assignable to
                    // objectType. Otherwise the fixed mappings below apply.
                    Type typeFromJson = Type.GetType(jsonObj["$type"].Value<string>());

                    if (typeFromJson != null && !typeFromJson.IsAbstract && objectType.IsAssignableFrom(typeFromJson))
                    {
                        return CheckingExistInDatabase(typeFromJson, jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeFromJson);
                    }                    
                }

                // For each known abstract base, the field named by its Names.IType is compared
                // with single-letter codes. For example, a Vat with "V" becomes VatAccount and one
                // with "G" becomes VatGroup. A missing field or an unknown letter throws.
                if (objectType == typeof(Vat))
                {
                    if (jsonObj[Vat.Names.IType] == null)
                    {
                        throw new Exception(string.Format("Vat abstract type requires {0} to define object", Vat.Names.IType));
                    }

                    string typeName = jsonObj[Vat.Names.IType].Value<string>();

                    if (typeName == "V")
                    {
                        return CheckingExistInDatabase(typeof(VatAccount), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(VatAccount));
                    }

                    if (typeName == "G")
                    {
                        return CheckingExistInDatabase(typeof(VatGroup), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(VatGroup));
                    }

                    throw new Exception("There's no type available for this Vat");
                }

                if (objectType == typeof(Period))
                {
                    if (jsonObj[Period.Names.IType] == null)
                    {
                        throw new Exception(string.Format("Period abstract type requires {0} to define object", Period.Names.IType));
                    }

                    string typeName = jsonObj[Period.Names.IType].Value<string>();

                    if (typeName == "Y")
                    {
                        return CheckingExistInDatabase(typeof(BookYear), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(BookYear));
                    }

                    if (typeName == "P")
                    {
                        return CheckingExistInDatabase(typeof(BookPeriod), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(BookPeriod));
                    }

                    throw new Exception("There's no type available for this Period");
                }

                // FolderCategory has seven subclasses, and each letter maps to exactly one of
                // them.
                if (objectType == typeof(FolderCategory))
                {
                    if (jsonObj[FolderCategory.Names.IType] == null)
                    {
                        throw new Exception(string.Format("FolderCategory abstract type requires {0} to define object", FolderCategory.Names.IType));
                    }

                    string typeName = jsonObj[FolderCategory.Names.IType].Value<string>();

                    if (typeName == "C")
                    {
                        return CheckingExistInDatabase(typeof(CustomerCategory), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(CustomerCategory));
                    }

                    if (typeName == "S")
                    {
                        return CheckingExistInDatabase(typeof(SupplierCategory), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(SupplierCategory));
                    }

                    if (typeName == "B")
                    {
                        return CheckingExistInDatabase(typeof(CustomerDiscountCategory), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(CustomerDiscountCategory));
                    }

                    if (typeName == "I")
                    {
                        return CheckingExistInDatabase(typeof(ItemDiscountCategory), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(ItemDiscountCategory));
                    }

                    if (typeName == "G")
                    {
                        return CheckingExistInDatabase(typeof(GLCategory), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(GLCategory));
                    }

                    if (typeName == "A")
                    {
                        return CheckingExistInDatabase(typeof(ALCategory), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(ALCategory));
                    }

                    if (typeName == "T")
                    {
                        return CheckingExistInDatabase(typeof(AssetCategory), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(AssetCategory));
                    }

                    throw new Exception("There's no type available for this Folder Category");
                }

                // Civility has no discriminator. The lookup derives its DAO from Civility itself,
                // while a fresh object is always a ThirdCivility.
                if (objectType == typeof(Civility))
                {
                    return CheckingExistInDatabase(typeof(Civility), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(ThirdCivility));
                }

                if (objectType == typeof(ContactElectronic))
                {
                    if (jsonObj[ContactElectronic.Names.IType] == null)
                    {
                        throw new Exception(string.Format("ContactElectronic abstract type requires {0} to define object", ContactElectronic.Names.IType));
                    }

                    string typeName = jsonObj[ContactElectronic.Names.IType].Value<string>();

                    if (typeName == "P")
                    {
                        return CheckingExistInDatabase(typeof(PhoneNumber), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(PhoneNumber));
                    }

                    if (typeName == "I")
                    {
                        return CheckingExistInDatabase(typeof(InternetAddress), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(InternetAddress));
                    }

                    if (typeName == "M")
                    {
                        return CheckingExistInDatabase(typeof(IMAddress), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(IMAddress));
                    }

                    if (typeName == "E")
                    {
                        return CheckingExistInDatabase(typeof(EmailAddress), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(EmailAddress));
                    }

                    throw new Exception("There's no type available for this ContactElectronic");
                }

                // A Template uses "A" for ALTemplate and "G" for GLTemplate.
                if (objectType == typeof(WBAccount.Template))
                {
                    if (jsonObj[WBAccount.Template.Names.IType] == null)
                    {
                        throw new Exception(string.Format("Template abstract type requires {0} to define object", WBAccount.Template.Names.IType));
                    }

                    string typeName = jsonObj[WBAccount.Template.Names.IType].Value<string>();

                    if (typeName == "A")
                    {
                        return CheckingExistInDatabase(typeof(ALTemplate), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(ALTemplate));
                    }

                    if (typeName == "G")
                    {
                        return CheckingExistInDatabase(typeof(GLTemplate), jsonObj, inputId, inputCode) ?? Activator.CreateInstance(typeof(GLTemplate));
                    }

                    throw new Exception("There's no type available for this Template");
                }

                // Reached for any other abstract type when $type was absent or unusable.
                throw new Exception("There's no type available for this abstract type : " + objectType.Name);
            }

            // A concrete type is loaded from the database when a matching row exists, otherwise
            // created empty. CheckingExistInDatabase throws if the type has no DAO.
            return CheckingExistInDatabase(objectType, jsonObj, inputId, inputCode) ?? Activator.CreateInstance(objectType);
        }

        internal static object InvokeLoadByCode(Type typeDAO, object instanceDAO, string code)
        {
           
            // Every failure is turned into a null result, including a DAO without
            // LoadByCode(string) and an exception thrown inside it. Callers then fall back to the
            // id lookup or a new instance.
            try
            {
                // No lookup is attempted without a code or without a current session.
                if (string.IsNullOrEmpty(code) || TSessionManager.Instance.GetCurrentSession() == null)
                {
                    return null;
                }

                // The DAO method is found by the exact name LoadByCode with a single string
                // parameter.
                object result = typeDAO.GetMethod("LoadByCode", new Type[] { typeof(string) }).Invoke(instanceDAO, new object[] { code });

                if (result != null)
                {
                    return result;
                }

                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A new DAO instance is created for every call.
        /// </summary>
        internal static object InvokeLoadByCode(Type typeDAO, string code)
        {
            object instanceDAO = Activator.CreateInstance(typeDAO);

            return InvokeLoadByCode(typeDAO, instanceDAO, code);
        }

        // id is needed to load the instance from database
        internal static object InvokeLoadById(Type typeDAO, object instanceDAO, Guid guidId)
        {
            // Guid.Empty means no id was supplied, so nothing is loaded. Unlike the code lookup,
            // exceptions from Load are not caught and reach the caller wrapped in a
            // TargetInvocationException.
            if (guidId == Guid.Empty || TSessionManager.Instance.GetCurrentSession() == null)
            {
                return null;
            }

            object result = typeDAO.GetMethod("Load", new Type[] { typeof(Guid) }).Invoke(instanceDAO, new object[] { guidId });

            if (result != null)
            {
                return result;
            }

            return null;
        }

        // overload method
        internal static object InvokeLoadById(object instanceDAO, Guid guidId)
        {
            // The DAO type is taken from the instance's runtime type.
            return InvokeLoadById(instanceDAO.GetType(), instanceDAO, guidId);
        }

        // overload method
        internal static object InvokeLoadById(Type daoType, Guid guidId)
        {
            object instanceDAO = Activator.CreateInstance(daoType);

            return InvokeLoadById(daoType, instanceDAO, guidId);
        }

        internal static Type GetDAOTypeFromOMType(Type OMType)
        {
            // This uses the same OM-to-DAL naming rule as CheckingExistInDatabase, but only for
            // BaseOM subclasses. Any other type throws instead of returning null.
            if (OMType.IsSubclassOf(typeof(BaseOM)))
            {
                return Type.GetType(OMType.AssemblyQualifiedName.Replace("Obdalin.CYTELIO.OM", "Obdalin.CYTELIO.DAL")
                    .Replace(OMType.Name, OMType.Name + "DAO"));
            }
            else
            {
                throw new Exception("Get type DAO is only available for Obdalin OM");
            }
        }

        // try to get objects only with code and Id from json
        internal static object DeserializeObjOnlyWithCodeOrID(PropertyInfo propertyInfo, JObject jsonObject)
        {
            // Type DAO
            Type typeDAO = GetDAOTypeFromOMType(propertyInfo.PropertyType);

            // GetDAOTypeFromOMType has already thrown if the property type is not a BaseOM
            // subclass. A MetaInfo attribute on the property, when present, names the JSON column
            // that holds the related id.
            object attrib = propertyInfo.GetCustomAttributes(typeof(MetaInfo), false).FirstOrDefault();
            string code = string.Empty;
            Guid id = Guid.Empty;

            // The code is read from '<property>Code', for example CustomerCode for a Customer
            // property.
            if (jsonObject[propertyInfo.Name + "Code"] != null)
            {
                code = jsonObject[propertyInfo.Name + "Code"].Value<string>();
            }

            if (attrib == null)
            {
                // try to get from inter relation
                if (jsonObject[propertyInfo.Name + "_Id"] != null)
                {
                    // Without MetaInfo the id comes from '<property>_Id', for example Customer_Id.
                    // A value that is not a Guid string makes the Guid constructor throw.
                    id = new Guid(jsonObject[propertyInfo.Name + "_Id"].Value<string>());
                }
            }
            else
            {
                string columnId = ((MetaInfo)attrib).ColumnId;

                // A MetaInfo with an empty ColumnId leaves the id empty, so only the code can
                // match.
                if (!string.IsNullOrEmpty(columnId))
                {
                    if (jsonObject[columnId] != null)
                    {
                        id = new Guid(jsonObject[columnId].Value<string>());
                    }
                }
            }
            
            // An id takes precedence over a code. With neither, null is returned and no DAO call
            // is made.
            if (id != Guid.Empty)
            {
                return InvokeLoadById(typeDAO, id);
            }

            if (!String.IsNullOrEmpty(code))
            {
                return InvokeLoadByCode(typeDAO, code);
            }

            return null;
        }

        /// <summary>
        /// Try to deserialize with Obdalin serializer
        /// </summary>
        /// <param name="propertyType">Object type</param>
        /// <param name="jObj">Json object</param>
        /// <param name="existingObj">Instance object in not null</param>
        /// <param name="currentDept">Current depth level</param>
        /// <param name="maxDept">Max depth level</param>
        /// <param name="isShowId">Indicate whether need to return ID of collection contain BaseOM items(database ID)</param>
        /// <returns>Deserialized object</returns>
        internal static object DeserializeWBObj(Type propertyType, JObject jObj, object existingObj, int currentDept, int maxDept, bool isShowId)
        {
            // The layer just before maxDept uses the final-layer converter, and earlier layers
            // recurse one level deeper. With maxDept 3, depths 0 and 1 hand off to
            // ObdalinCustomJsonConverter at depths 1 and 2, and depth 2 uses
            // ObdalinFinalLayerConverter. With maxDept 1, the read goes straight to the final
            // layer.
            if (maxDept == 1 || currentDept == (maxDept - 1))
            {
                // Each call builds a new converter and a default JsonSerializer and reads through
                // a fresh reader over jObj, so the caller's own reader is not advanced.
                return new ObdalinFinalLayerConverter(isShowId, false).ReadJson(jObj.CreateReader(), propertyType, existingObj, new JsonSerializer());
            }

            return new ObdalinCustomJsonConverter(isShowId, maxDept, (currentDept + 1), false, "").ReadJson(jObj.CreateReader(), propertyType, existingObj, new JsonSerializer());
        }

        /// <summary>
        /// Get list of property info but remove all OM type properties to put it to the end of columns
        /// </summary>
        /// <param name="objType">Object type</param>
        /// <returns>List of PropertyInfo</returns>
        internal static IList<PropertyInfo> GetPropertyInfos(Type objType)
        {
            // Both public and non-public instance properties are included.
            var propertyInfo = objType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).ToList();

            // Deferred properties are entity-typed properties, generic properties with any BaseOM
            // type argument (such as a list of entities), a property named Code, and a Guid
            // property named Id.
            var deferredProperties = propertyInfo.Where(prop => prop.PropertyType.IsSubclassOf(typeof(BaseOM))
                                                                || (prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericArguments().Any(subProp => subProp.IsSubclassOf(typeof(BaseOM))))
                                                                || prop.Name == "Code"
                                                                || (prop.Name == "Id" && prop.PropertyType == typeof(Guid))).ToList();

            // When nothing is deferred, the list keeps reflection order, with UpdatedTypes in
            // place.
            if (deferredProperties.Any())
            {
                // remove deferredProperties as need to put it at the end of list
                foreach (var deferredProp in deferredProperties)
                {
                    propertyInfo.Remove(deferredProp);
                }

                // remove Update property as it has no effect on serializing
                var upType = propertyInfo.FirstOrDefault(prop => prop.Name == "UpdatedTypes");

                // List.Remove(null) only returns false, so a type without UpdatedTypes removes
                // nothing here.
                propertyInfo.Remove(upType);

                // put removed item list back
                propertyInfo.AddRange(deferredProperties);

                // The final order is ordinary properties, then deferred ones in their original
                // relative order, then UpdatedTypes. For example, Name, Customer, Code, Amount,
                // UpdatedTypes (Customer being an entity) becomes Name, Amount, Customer, Code,
                // UpdatedTypes.
                if (upType != null)
                {
                    propertyInfo.Add(upType);
                }
            }

            return propertyInfo;
        }
    }
}
