using System;
using System.Collections.Generic;
using System.Reflection;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Class utilies to use in generated OM classes
    /// </summary>
    public class DataProviderUtilities
    {
        internal static readonly String IdProperty = "Id"; //Id columns name do not need to be placed in a config

        /// <summary>
        /// This is created once, the first time the class is used. If the DAL type cannot be loaded
        /// it stays null for the life of the process, and every member below that reads
        /// DataProvider throws NullReferenceException. An exception inside the provider's
        /// constructor surfaces as TypeInitializationException.
        /// </summary>
        private static readonly IDataProvider _dataProvider = GetDataProviderInstance();

        /// <summary>
        /// Gets the book year id.
        /// </summary>
        /// <value>
        /// The book year id.
        /// </value>
        internal static Guid BookYear_Id
        {
            get
            {
                var session = GetCurrentSession();
                // Returns Guid.Empty when there is no session or the session has no book year.
                if (session == null || session.BookYear == null)
                    return Guid.Empty;
                return session.BookYear.Id;
            }
        }


        /// <summary>
        /// Gets the default language.
        /// </summary>
        /// <value>
        /// The default language.
        /// </value>
        internal static string DefaultLanguageCode
        {
            get
            {
                var session = GetCurrentSession();
                // Returns an empty string when there is no session or no default language.
                if (session == null || session.LanguageDefault == null)
                    return string.Empty;
                return session.LanguageDefault.Code;
            }
        }

        /// <summary>
        /// Indicate the data provider
        /// </summary>
        static internal IDataProvider DataProvider
        {
            get
            {
                return _dataProvider;
            }

        }
 

        /// <summary>
        /// Gets the data provider.
        /// </summary>
        /// <returns></returns>
        static internal Type GetDataProvider()
        {
            // This is an assembly-qualified name. Type.GetType returns null without throwing when
            // the assembly or type cannot be found.
            return Type.GetType(@"Obdalin.CYTELIO.DAL.DataProvider, Obdalin.CYTELIO.DAL");
        }

        /// <summary>
        /// Indicate the list M to N
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state">Bind data state</param>
        /// <param name="middleType">Middle table</param>
        /// <param name="linkColumn">Middle table link column name</param>
        /// <param name="mainColumn">Main column name</param>
        /// <param name="mainId">Main id value</param>
        /// <returns></returns>
        internal static IList<T> List<T>(ResultState state, Type middleType, string linkColumn, string mainColumn, Guid mainId)
        {
            var lstResult = DataProvider.List<T>(state, middleType, linkColumn, mainColumn, mainId);
            // A null result from the provider becomes an empty list, so callers can enumerate it
            // without a null check.
            return lstResult ?? (new List<T>());
        }

        /// <summary>
        /// Indicate the list M to N
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state">Bind data state</param>
        /// <param name="middleType">Middle table</param>
        /// <param name="linkColumn">Middle table link column name</param>
        /// <param name="mainColumn">Main column name</param>
        /// <param name="mainId">Main id value</param>
        /// <param name="orderBy">Order by expresstion</param>
        /// <param name="linkOrderBy">Link order expresstion</param>
        /// <returns>A list of entities</returns>
        internal static IList<T> List<T>(ResultState state, Type middleType, string linkColumn, string mainColumn, Guid mainId, string orderBy, string linkOrderBy = null)
        {
            var lstResult = DataProvider.List<T>(state, middleType, linkColumn, mainColumn, mainId, orderBy, linkOrderBy);
            return lstResult ?? (new List<T>());
        }



        /// <summary>
        /// Get the First or default value of.
        /// </summary>
        /// <typeparam name="T">Generic type</typeparam>
        /// <param name="state">The state.</param>
        /// <param name="id">The id.</param>
        /// <returns>
        /// The first or default entity value of
        /// </returns>
        internal static T Get<T>(ResultState state, Guid id)
        {
            // Looks up by the Id column, whose name is fixed in IdProperty.
            return Get<T>(state, IdProperty, id);
        }

        /// <summary>
        /// Generic method to return data provider instance
        /// </summary>
        /// <returns>IDataProvider</returns>
        internal static IDataProvider GetDataProviderInstance()
        {
            var provider = GetDataProvider();
            if (provider == null)
            {
                return null;
            }

            // The type needs a public parameterless constructor. The as cast yields null if the
            // loaded type does not implement IDataProvider.
            var obj = Activator.CreateInstance(provider);
            return obj as IDataProvider;
        }
        internal static T Get<T>(ResultState state, string propertyName, object propertyValue)
        {
            return DataProvider.Get<T>(state, propertyName, propertyValue);
        }
        internal static IList<T> List<T>(ResultState state, string filterProperty, object filterValue, string orderBy)
        {
            // This overload builds a fresh provider instance on each call instead of using the
            // shared one. It returns null, not an empty list, when the provider type cannot be
            // loaded.
            var provider = GetDataProviderInstance();

            if (provider == null)
                return null;

            var objListRes = provider.List<T>(state, filterProperty, filterValue, orderBy);
            return objListRes ?? new List<T>();
        }

        internal static IList<T> List<T>(ResultState state, string filterProperty, object filterValue, ConditionExpress filterExpress)
        {
            var lstResult = DataProvider.List<T>(state, filterProperty, filterValue, filterExpress);
            return lstResult ?? (new List<T>());
        }

        internal static IList<T> List<T>(ResultState state, string filterProperty, object filterValue, string orderBy, ConditionExpress filterExpress)
        {
            var lstResult = DataProvider.List<T>(state, filterProperty, filterValue, orderBy, filterExpress);
            return lstResult ?? (new List<T>());
        }

        internal static IDictionary<K, V> Dicionary<K, V>(ResultState state, string keyColumn, string filterColumn, Guid filterId)
        {
            // Same as Dictionary with no extra condition expression.
            return Dictionary<K, V>(state, keyColumn, filterColumn, filterId, null);
        }

        internal static IDictionary<K, V> Dictionary<K, V>(ResultState state, string keyColumn, string filterColumn, Guid filterId,
            ConditionExpress filterExpress)
        {
            return DataProvider.Dictionary<K, V>(state, keyColumn, filterColumn, filterId, filterExpress);
        }

        internal static IDictionary<K, V> Dictionary<K, V>(Type type, string keyColumn, string filterColumn, Guid filterId, string valueColumn)
        {
            return DataProvider.Dictionary<K, V>(type, keyColumn, filterColumn, filterId, valueColumn);
        }



        internal static void Save<T>(T savedObject)
        {
            DataProvider.Save(savedObject);
        }


        internal static void ActiveDefaultSession(bool active)
        {
            DataProvider.ActiveDefaultSession(active);
        }


        internal static IDictionary<string, string> GetSubCode<T>(Guid idGuid, List<SubPropertyInfo> lstSubPropertyInfos)
        {
            return DataProvider.GetSubsCode<T>(idGuid, lstSubPropertyInfos);
        }

        internal static IDictionary<string, object> GetCustomValues(Type entityType, Guid id, ref Guid customId)
        {
            return DataProvider.GetCustomValues(entityType, id, ref customId);
        }

        internal static string GetCurrentLanguage(System.Type languageInterface)
        {
            IContext session = GetCurrentSession();

            if (session == null)
                return string.Empty;

            // Only ILocThird and ILocReporting are recognised. Any other interface, or an unset
            // language on the session, gives an empty string with no fallback to the default
            // language.
            if (languageInterface == typeof(Obdalin.CYTELIO.OM.ILocThird) && session.LanguageThird != null)
                return session.LanguageThird.Code;

            if (languageInterface == typeof(Obdalin.CYTELIO.OM.ILocReporting) && session.LanguageReporting != null)
                return session.LanguageReporting.Code;

            return string.Empty;
        }

        /// <summary>
        /// Returns the local folder of the session
        /// </summary>
        /// <returns>Local folder</returns>
        public static Folder GetLocalFolder()
        {
            IContext session = GetCurrentSession();

            if (session == null)
                return null;

            return session.LocalFolder;
        }

        /// <summary>
        /// Returns the local folder when folderId is empty or is the local folder's Id, else null.
        /// </summary>
        internal static Folder GetLocalFolder(Guid folderId)
        {
            Folder local = GetLocalFolder();
            return local != null && (folderId == Guid.Empty || folderId == local.Id) ? local : null;
        }
        /// <summary>
        /// Gets the current session.
        /// </summary>
        /// <returns></returns>
        internal static IContext GetCurrentSession()
        {
            return DataProvider.GetCurrentSession();
        }

        /// <summary>
        /// Gets the default language.
        /// </summary>
        /// <returns></returns>
        internal static string GetDefaultLanguageCode()
        {
            var session = GetCurrentSession();
            if (session == null)
            {
                return string.Empty;
            }

            if (session.LanguageDefault == null)
            {
                return string.Empty;
            }

            return session.LanguageDefault.Code;
        }

        internal static void SetProperty(object target, string propertyName, object value)
        {
            // A missing property is skipped without error. A value of the wrong type makes
            // SetValue throw ArgumentException. A null target throws before the lookup.
            PropertyInfo pi = target.GetType().GetProperty(propertyName);
            if (pi != null)
            {
                pi.SetValue(target, value, null);
            }

        }
    }
}
