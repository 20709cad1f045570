/*
 * Shared helpers for the data layer. They cover constants for SQL aliases and entity property
 * names, writing literals or numbered @p parameters into SQL text and binding them to a
 * SqlCommand, reflection accessors, and cascade tests. DAO lookup maps an entity type to a DAO
 * type by name, turning every "OM" into "DAL" and appending "DAO". Custom entities instead take
 * their DAO type from DALEngine.CurrentContext.CustomEntityMetas. GetObject builds an entity from
 * a DataRow by invoking the DAO's public GetData method, taking the DAO and method from a DAOMeta
 * cache when one is given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Obdalin.CYTELIO.OM;
using System.Data.SqlClient;
using System.Reflection;

namespace Obdalin.CYTELIO.DAL
{
    public class CriteriaUtility
    {
        /// <summary>
        /// Prefix for generated column aliases; GetColumnAlias(3) gives "y_3".
        /// </summary>
        internal const string COLUMN_ALIAS_PREFIX = "y_";
        public const string DEFAULT_GLOBAL_ALIAS = "global_this";
        public const string DEFAULT_ALIAS = "this";
        internal const string DEFAULT_LOCALIZED_ALIAS = "_locData";
        internal const string DAL_SORT_ROW = "_dal_sort_row";
        internal const string DAL_UNION_QUERY = "_dal_union_query";
        internal const string DAL_QUERY = "_dal_query";
        //Id of root object
        public const string Id = "Id";
        public const string Folder_Id = "Folder_Id";
        public const string Version = "Version";
        public const string Modified = "Modified";
        public const string ModifiedBy = "ModifiedBy";
        public const string Created = "Created";
        public const string CreatedBy = "CreatedBy";
        public const string Parent_Id = "Parent_Id";
        public const string Custom = "Custom";
        public const string Localized = "Localized";
        /// <summary>
        /// Names of the properties that GetProperties and GetValues read by reflection from an
        /// entity.
        /// </summary>
        public const string UpdatedProperties = "UpdatedProperties";
        public const string UpdatedValues = "UpdatedValues";
        public const string MandatoryField = "MandatoryField";

        /// <summary>
        /// Check if the value has to be quoted
        /// </summary>
        public static bool HasQuote(object objValue)
        {
            if (objValue == null)
            {
                return false;
            }
            // Numbers are written bare and everything else is quoted. For example, 5 (Int32) and
            // 2.5m (Decimal) give false, while "abc", true, a DateTime and a Guid
            // (TypeCode.Object) give true. A generic type is reduced to its open definition, whose
            // TypeCode is Object, so it is quoted; a boxed nullable arrives as its underlying
            // type.
            Type objType = objValue.GetType();
            if (objType.IsGenericType)
                objType = objType.GetGenericTypeDefinition();
            var objectType = Type.GetTypeCode(objType);
            switch (objectType)
            {
                case TypeCode.Empty:
                case TypeCode.Object:
                case TypeCode.DBNull:
                case TypeCode.Boolean:
                case TypeCode.Char:
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.DateTime:
                case TypeCode.String:
                    return true;
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Add value to the builder string with quote
        /// </summary>
        /// <param name="str"></param>
        /// <param name="objValue"></param>
        public static void AddValue(StringBuilder str, object objValue)
        {
            // HasQuote chooses quoting from the value's runtime type.
            bool hasQuote = HasQuote(objValue);
            AddValue(str, hasQuote, objValue);
        }

        /// <summary>
        /// Add a value to the string builder
        /// </summary>
        /// <param name="str"></param>
        /// <param name="addQuote"></param>
        /// <param name="objValue"></param>
        public static void AddValue(StringBuilder str, bool addQuote, object objValue)
        {
            // Null and Guid.Empty are both written as an unquoted NULL, whatever addQuote says.
            if (objValue == null)
            {
                str.Append("NULL");
                return;
            }

            if (objValue is Guid && ((Guid)objValue) == Guid.Empty)
            {
                str.Append("NULL");
                return;
            }

            // Any other value is written as the text from DbConverter.ToString, wrapped in single
            // quotes only when addQuote is true.
            str.Append(addQuote ? "\'" : string.Empty);
            str.Append(DbConverter.ToString(objValue));
            str.Append(addQuote ? "\'" : string.Empty);
        }


        public static string GetParam(int paramIndex)
        {
            return string.Format("@p{0}", paramIndex);
        }

        /// <summary>
        /// Merge 2 arrays of string into 1 array
        /// </summary>
        ///
        public static string[] MergeStringArray(string[] a, string[] b)
        {
            // When one side is null, the other array itself is returned rather than a copy. Only
            // when both are present is a new array built, with a's items first: {"x"} and
            // {"y","z"} give {"x","y","z"}.
            if (a == null && b == null)
            {
                return null;
            }
            if (a != null && b == null)
            {
                return a;
            }
            if (a == null && b != null)
            {
                return b;
            }

            string[] c = new string[a.Length + b.Length];
            System.Array.Copy(a, 0, c, 0, a.Length);
            System.Array.Copy(b, 0, c, a.Length, b.Length);
            return c;
        }

        public static object[] MergeObjectArray(object[] a, object[] b)
        {
            // Same null rules and ordering as MergeStringArray.
            if (a == null && b == null)
            {
                return null;
            }
            if (a != null && b == null)
            {
                return a;
            }
            if (a == null && b != null)
            {
                return b;
            }

            object[] c = new object[a.Length + b.Length];
            System.Array.Copy(a, 0, c, 0, a.Length);
            System.Array.Copy(b, 0, c, a.Length, b.Length);
            return c;
        }

        /// <summary>
        /// Check if the type is implements from IObdalinOM
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        public static bool IsObdalinOM(Type entityType)
        {
            // The interface is matched by simple name only, so any implemented interface called
            // IObdalinOM counts, whatever its namespace.
            return entityType.GetInterface(typeof(IObdalinOM).Name) != null;
        }

        public static bool IsCustomField(Type type)
        {
            // True for the ICustomProperty interface type itself, or for any type implementing an
            // interface of that name.
            return type == typeof(ICustomProperty) || (type.GetInterface(typeof(ICustomProperty).Name) != null);
        }

        internal static System.Collections.Generic.IDictionary<string, object> GetCachedCollection(object objValue)
        {
            // These getters read a public property by name from the runtime type. A missing
            // property, or a value the as-cast rejects, yields null.
            var info = GetPropertyInfo(objValue, "CachedCollection");
            if (info != null)
            {
                return info.GetValue(objValue, null) as System.Collections.Generic.IDictionary<string, object>;
            }
            return null;
        }

        internal static bool IsSetIdByUser(object objValue)
        {
            // A missing property means false; otherwise the value goes through DbConverter.ToBool.
            var info = GetPropertyInfo(objValue, "IsSetIdByUser");
            if (info != null)
            {
                return DbConverter.ToBool(info.GetValue(objValue, null));
            }
            return false;
        }

        internal static string[] GetProperties<T>(T objValue)
        {
            var info = GetPropertyInfo(objValue, UpdatedProperties);
            if (info != null)
            {
                return info.GetValue(objValue, null) as string[];
            }
            return null;
        }

        internal static object[] GetValues<T>(T objValue)
        {
            var info = GetPropertyInfo(objValue, UpdatedValues);
            if (info != null)
            {
                return info.GetValue(objValue, null) as object[];
            }
            return null;
        }

        internal static Guid GetId(object objValue)
        {
            // Without an Id property the result is Guid.Empty.
            var info = GetPropertyInfo(objValue, Id);
            if (info != null)
            {
                return DbConverter.ToGuid(info.GetValue(objValue, null));
            }
            return Guid.Empty;
        }

        internal static void SetIdWithoutSpecifiedId(object objValue, Guid id)
        {
            // Nothing happens unless the object is both a BaseOM and an IHasId.
            if (objValue != null && objValue is BaseOM && objValue is IHasId)
            {
                (objValue as BaseOM).SetIdWithoutSpecifiedId(id);
            }
        }

        internal static PropertyInfo GetPropertyInfo(object objValue, string propertyName)
        {
            if (objValue == null)
            {
                return null;
            }
            Type type = objValue.GetType();
            return type.GetProperty(propertyName);
        }

        internal static MethodInfo GetMethodInfo(object objectValue, string methodName)
        {
            if (objectValue == null)
            {
                return null;
            }
            Type type = objectValue.GetType();
            return type.GetMethod(methodName);
        }

        internal static MethodInfo GetMethodInfo(object objectValue, string methodName, BindingFlags bindingFlags)
        {
            if (objectValue == null)
            {
                return null;
            }
            Type type = objectValue.GetType();
            return type.GetMethod(methodName, bindingFlags);
        }

        internal static void AddParam(StringBuilder str, IDictionary<string, object> paramList, object value)
        {
            // The name comes from the current count, so entries added only through this method are
            // numbered in order. With two entries present the next name is "@p2", which is stored
            // with its value and appended to the SQL text.
            string parameterName = GetParam(paramList.Count);
            paramList.Add(parameterName, value);
            str.Append(parameterName);
        }

        internal static void AddParams(SqlCommand sqlCommand, IDictionary<string, object> paramList, bool isQuery = false)
        {
            // A null or empty list returns before Clear, so parameters already on the command are
            // kept.
            if (paramList == null || paramList.Count == 0)
            {
                return;
            }
            // Otherwise existing parameters are dropped, so only this list is bound.
            sqlCommand.Parameters.Clear();
            foreach (var param in paramList)
            {
                if (isQuery) // during query we need to handle null values specifically
                {
                    object queryParamValue = GetQueryParamValue(param.Value);
                    sqlCommand.Parameters.AddWithValue(param.Key, queryParamValue);
                }
                else // no specifique handling for insert, delete or update statements
                    sqlCommand.Parameters.AddWithValue(param.Key, param.Value);
            }
        }

        internal static string GetColumnAlias(int columnIndex)
        {
            return string.Concat(COLUMN_ALIAS_PREFIX, columnIndex);
        }

        #region Reflection

        internal static T CreateInstance<T>()
        {
            // Both CreateInstance overloads need a public parameterless constructor.
            return Activator.CreateInstance<T>(); ;
        }

        internal static object CreateInstance(Type type)
        {
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// Get the property info of the specified type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        internal static PropertyInfo GetPropertyInfo(Type type, string propertyName)
        {
            // Only public instance properties are matched; static ones are not.
            return type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty);
        }

        /// <summary>
        /// Set the property value to the entity
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        internal static void SetPropertyValue(object entity, string propertyName, object propertyValue)
        {
            // A missing property is ignored silently. GetPropertyValue likewise returns null, so a
            // missing property and a null value look the same.
            var info = GetPropertyInfo(entity, propertyName);
            if (info != null)
            {
                info.SetValue(entity, propertyValue, null);
            }
        }

        /// <summary>
        /// Get the property value of the entity
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        internal static object GetPropertyValue(object entity, string propertyName)
        {
            var info = GetPropertyInfo(entity, propertyName);
            if (info != null)
            {
                return info.GetValue(entity, null);
            }
            return null;
        }

        internal static System.Collections.Generic.IList<MapItem> GetMappingItems(object entity)
        {
            // Looks for the non-public instance method named by GETMAPPINGS and calls it without
            // arguments. The result is null when the entity has no such method, and the return
            // must be an IList<MapItem> or the cast throws.
            System.Reflection.MethodInfo method = entity.GetType().GetMethod(GETMAPPINGS, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (method == null)
            {
                return null;
            }
            return (System.Collections.Generic.IList<MapItem>)method.Invoke(entity, null);
        }

        internal static bool IsUpdateCascade(short cascade)
        {
            // The short is turned into its decimal text and parsed. Enum.Parse accepts that even
            // for numbers with no named member, and such a value matches none of the listed
            // members. Update applies for AllEX, AllNV, AllNVOR and UpdateEX.
            Cascade cas = (Cascade)System.Enum.Parse(typeof(Cascade), cascade.ToString());
            return (cas == Cascade.AllEX || cas == Cascade.AllNV || cas == Cascade.AllNVOR || cas == Cascade.UpdateEX);
        }

        internal static bool IsSaveCascade(short cascade)
        {
            // Save applies for AllEX, AllNV, UpdateEX and CreateEX.
            Cascade cas = (Cascade)System.Enum.Parse(typeof(Cascade), cascade.ToString());
            return (cas == Cascade.AllEX || cas == Cascade.AllNV || cas == Cascade.UpdateEX || cas == Cascade.CreateEX);
        }

        internal static bool IsDeleteCascade(short cascade)
        {
            // Delete applies for AllEX or DeleteEX.
            Cascade cas = (Cascade)System.Enum.Parse(typeof(Cascade), cascade.ToString());
            return (cas == Cascade.AllEX || cas == Cascade.AllEX || cas == Cascade.DeleteEX);
        }

        internal static bool IsDeleteOrphan(short cascade)
        {
            // Orphans are deleted only for AllNV and UpdateNV.
            Cascade cas = (Cascade)System.Enum.Parse(typeof(Cascade), cascade.ToString());
            return (cas == Cascade.AllNV || cas == Cascade.UpdateNV);
        }

        internal const string GETMAPPINGS = "GetMappings";

        #endregion

        /// <summary>
        /// Get the DAO type
        /// </summary>
        /// <returns></returns>
        internal static Type GetDAOType<T>()
        {
            return GetDAOType(typeof(T));
        }

        /// <summary>
        /// Get the DAO type from the entity type
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        internal static Type GetDAOType(Type entityType)
        {
            //Using name to find type
            if (entityType == null)
            {
                return null;
            }
            // IsSubclassOf excludes the type itself, so BaseCustom and BaseResultsetItem as such
            // fall to the last branch. For custom types, a null meta table or a type missing from
            // it throws.
            if (entityType.IsSubclassOf(typeof(BaseCustom)))
            {
                //But with custom type, we can't do that
                //have to use DAOType property in each type meta
                var customTypeMetas = DALEngine.CurrentContext.CustomEntityMetas;
                if (customTypeMetas != null &&
                    customTypeMetas.ContainsKey(entityType))
                {
                    return customTypeMetas[entityType].DAOType;
                }
                throw new Exception(string.Format("Can't find the corresponding dao type with {0}", entityType.FullName));
            }
            if (entityType.IsSubclassOf(typeof(BaseResultsetItem)))
            {
                if (entityType.Assembly == null)
                {
                    return null;
                }
                // A result-set item's DAO is looked up in the entity's own assembly. Every "OM" in
                // the full name becomes "DAL" before "DAO" is appended, so
                // Obdalin.CYTELIO.OM.Person gives Obdalin.CYTELIO.DAL.PersonDAO. GetType returns
                // null when no such type exists.
                string daoTypeName = entityType.FullName.Replace("OM", "DAL");
                daoTypeName = string.Format("{0}DAO", daoTypeName);
                return entityType.Assembly.GetType(daoTypeName);
            }
            else
            {
                // Other entities use the same name rule against the assembly that defines
                // DataProvider.
                Assembly asm = Assembly.GetAssembly(typeof(DataProvider));
                if (asm == null)
                {
                    return null;
                }
                string daoTypeName = entityType.FullName.Replace("OM", "DAL");
                daoTypeName = string.Format("{0}DAO", daoTypeName);
                return asm.GetType(daoTypeName);
            }


        }

        /// <summary>
        /// Get the DAO type instance for the corresponding entity type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        internal static BaseDAO<T> GetDAOInstance<T>()
        {
            var daoType = GetDAOType<T>();
            if (daoType == null)
            {
                return null;
            }
            // The as-cast gives null when the DAO type does not derive from BaseDAO<T>.
            return Activator.CreateInstance(daoType) as BaseDAO<T>;
        }

        /// <summary>
        /// Get the DAO type instance for type of DAO
        /// </summary>
        /// <param name="daoType"></param>
        /// <returns></returns>
        internal static IObdalinDAO GetDAOInstance(Type daoType)
        {
            // Null when the created object does not implement IObdalinDAO.
            return Activator.CreateInstance(daoType) as IObdalinDAO;
        }

        /// <summary>
        /// Get the DAO type instance for the corresponding entity type
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        internal static IObdalinDAO GetDAOInstance(Type entityType, Type daoType)
        {
            // Only result-set items use the given daoType. For any other entity it is ignored, and
            // the DAO is found again from the entity type.
            if (entityType.IsSubclassOf((typeof(BaseResultsetItem))))
            {
                return System.Activator.CreateInstance(daoType) as IObdalinDAO;
            }

            return GetDAOInstanceByEntityType(entityType);
        }

        /// <summary>
        /// Get the DAO instance from the entity type
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        public static IObdalinDAO GetDAOInstanceByEntityType(Type entityType)
        {
            //get the corresponding DAO type
            Type daoType = GetDAOType(entityType);
            if (daoType == null)
            {
                return null;
            }
            //create new instance of DAO type
            return GetDAOInstance(daoType);
        }

        #region DAO related

        //optimized version
        internal static object GetObject(System.Collections.Generic.Dictionary<System.Type, DAOMeta> dicMeta, System.Type entityType, System.Data.DataRow row, ResultState state)
        {
            if (row == null)
            {
                return null;
            }

            System.Reflection.MethodInfo method = null;
            DAL.IObdalinDAO daoInstance = null;

            // With a DAOMeta cached for the entity type, its DAO instance and GetData method are
            // reused, skipping name lookup and reflection. The fallback path does not add to
            // dicMeta.
            if (dicMeta != null && dicMeta.ContainsKey(entityType))
            {
                DAL.DAOMeta meta = dicMeta[entityType];
                method = meta.GetObjectMethod;
                daoInstance = meta.DAOInstance;
            }
            else
            {
                // Each lookup step returns null instead of throwing when a DAO type, instance or
                // method is not found.
                Type daoType = GetDAOType(entityType);
                if (daoType == null)
                {
                    return null;
                }
                daoInstance = GetDAOInstanceByEntityType(entityType);
                if (daoInstance == null)
                {
                    return null;
                }

                method = GetMethodInstanceObject(daoInstance.GetType());
                if (method == null)
                {
                    return null;
                }
            }

            // GetData receives the row and the ResultState as its two arguments.
            return method.Invoke(daoInstance, new object[] { row, state });
        }

        //optimized version
        internal static T GetObject<T>(System.Data.DataRow row, ResultState state)
        {
            if (row == null)
            {
                return default(T);
            }
            // Unlike the cached overload, this creates a new DAO and looks up GetData on every
            // call, returning default(T) at the first missing step.
            BaseDAO<T> daoInstance = GetDAOInstance<T>();
            if (daoInstance == null)
            {
                return default(T);
            }
            System.Reflection.MethodInfo method = GetMethodInstanceObject(daoInstance.GetType());
            if (method == null)
            {
                return default(T);
            }
            return GetObject<T>(daoInstance, method, row, state);
        }

        internal static MethodInfo GetMethodInstanceObject(Type daoType)
        {
            // The DAO type must implement an interface named IObdalinDAO; GetData is then taken as
            // a public method by name.
            if (daoType.GetInterface(typeof(IObdalinDAO).Name) == null)
            {
                return null;
            }

            //method info
            return daoType.GetMethod("GetData");
        }

        internal static T GetObject<T>(IObdalinDAO daoInstance, MethodInfo methodGetData, DataRow row, ResultState state)
        {
            // The result is cast to T, which throws if GetData returns another type.
            return (T)methodGetData.Invoke(daoInstance, new object[] { row, state });
        }

        #endregion

        /// <summary>
        /// Get the system type from DataType
        /// </summary>
        /// <param name="propertyMeta"></param>
        /// <returns></returns>
        internal static Type GetSystemType(PropertyMeta propertyMeta)
        {
            // CustomPropertyType values not listed here leave the result null.
            Type type = null;
            switch (propertyMeta.Type)
            {
                case CustomPropertyType.Char:
                case CustomPropertyType.MemoChar:
                case CustomPropertyType.VarChar:
                    type = typeof(string);
                    break;
                case CustomPropertyType.Bool:
                    type = typeof(bool);
                    break;
                case CustomPropertyType.Integer:
                    type = typeof(int);
                    break;
                case CustomPropertyType.Monetary:
                    type = typeof(decimal);
                    break;
                case CustomPropertyType.Date:
                    type = typeof(DateTime);
                    break;
                case CustomPropertyType.Id:
                    type = typeof(Guid);
                    break;
            }
            return type;
        }

        internal static object GetExecuteParamValue(Type type, object value)
        {
            object paramValue = null;

            // The order of tests matters because null is handled before any cast. A null byte[]
            // becomes SqlBinary.Null rather than DBNull, so the parameter stays typed as binary;
            // other nulls become DBNull.
            if (value == null)
            {
               if (type == typeof(byte[]))
                    paramValue = System.Data.SqlTypes.SqlBinary.Null;
               else
                    paramValue = DBNull.Value;
            }
            else if (type == typeof(Guid) && ((Guid)value == Guid.Empty))
            {
                // When type is Guid the value must be a Guid or the unboxing throws. Guid.Empty is
                // stored as DBNull, as is DateTime.MinValue further down.
                paramValue = DBNull.Value;
            }
            else if (value is System.Enum)
            {
                // Enums are bound as their Int32 value.
                paramValue = System.Convert.ToInt32(value);
            }
            else if (value is string[]) // For the multivalue extended property
            {
                string[] values = value as string[];
                // A multi-value array is joined by DbConverter.ArrayStringToString, and an empty
                // array gives an empty string.
                paramValue = (values.Length > 0 ? DbConverter.ArrayStringToString(values) : string.Empty);
            }
            else if (type == typeof(System.Globalization.CultureInfo))
            {
                // A culture is stored by its name, such as "fr-FR".
                paramValue = (value as System.Globalization.CultureInfo).Name;
            }
            else if (type == typeof(System.DateTime) && ((System.DateTime)value == System.DateTime.MinValue))
            {
                paramValue = DBNull.Value;
            }
            else
            {
                paramValue = value;
            }

            return paramValue;
        }

        internal static object GetQueryParamValue(object value)
        {
            // Query parameters map null to DBNull.Value and keep every other value as it is.
            return value ?? DBNull.Value;
        }

        internal static string GenerateFormat(int totalParam, string separator)
        {
            // GenerateFormat(3, "AND") gives "{0} AND {1} AND {2}", a composite format with one
            // slot per item. Below 1 the result is empty.
            if (totalParam < 1)
            {
                return string.Empty;
            }
            string str = string.Empty;
            for (int i = 0; i < totalParam; i++)
            {
                if (i > 0)
                    str = str + " " + separator + " " + "{" + i + "}";
                else
                    str = "{" + i + "}";
            }
            return str;
        }

        internal static void RefreshEntityStatus(object value)
        {
            // Only BaseOM instances are refreshed; anything else is ignored.
            if (value == null || !(value is BaseOM))
            {
                return;
            }
            ((BaseOM)value).RefreshStatus();
        }

        /// <summary>
        /// Check if the transaction is global
        /// </summary>
        /// <param name="transactionType"></param>
        /// <returns></returns>
        internal static bool IsGlobalTransaction(Type transactionType)
        {
            // Exact type equality: true only when the given type is the IObdalinGlobal interface
            // itself, not a type implementing it.
            return transactionType == typeof(IObdalinGlobal);
        }
        
        /// <summary>
        /// Check if the entity is global
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        internal static bool IsGlobalEntity(object entity)
        {
            // Unlike IsGlobalTransaction, this tests the runtime object, so any implementer
            // counts.
            return (entity is IObdalinGlobal);
        }

        internal static bool IsSaveOrUpdateState(ActionState state)
        {
            // Every action state other than Delete counts as save or update.
            return state != ActionState.Delete; // 3
        }

        #region JOIN

        public static JoinAlias GetParentJoinAlias(ICriteria criteria, string ownerAlias)
        {
            // Searches the criteria's own Association first, then one level down in SubCriteria.
            // Deeper sub-criteria are not searched, and the root Association must not be null.
            if (criteria.Association.ContainsKey(ownerAlias))
            {
                return criteria.Association[ownerAlias];
            }
            if (criteria.SubCriteria != null 
                && criteria.SubCriteria.Association != null 
                && criteria.SubCriteria.Association.ContainsKey(ownerAlias))
            {
                return criteria.SubCriteria.Association[ownerAlias];
            }
            return  null;
        }
        #endregion


        #region INCREMENTED_NUMBER


        internal const string INCREMENTED_NUMBER = "@INCREMENTED_NUMBER";
        internal const string INCREMENT_SP = "NumberIncrement";
        internal const string INCREMENT_SUFFIX = "_INCREMENT_KEY";


        #endregion

        internal static string GetIncrementKey(Type entityType)
        {
            // For entity type Person this gives "PERSON_INCREMENT_KEY".
            return entityType.Name.ToUpper() + INCREMENT_SUFFIX;
        }
    }
}
