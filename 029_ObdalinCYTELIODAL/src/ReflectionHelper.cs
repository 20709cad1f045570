using log4net;
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Threading;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Helper for the use of Reflection to get advantage of runtime introspection for the object model
    /// </summary>
    public class ReflectionHelper
    {
        private static ILog log = LogManager.GetLogger(typeof(ReflectionHelper));

        internal static Assembly CurrentAssembly
        {
            get { return typeof(ReflectionHelper).Assembly; }
        }

        /// <summary>
        /// get the file version of the data access assembly
        /// </summary>
        /// <returns></returns>
        public static DALVersion GetDALRuntimeVersion()
        {
            // The DAL version is taken from the file version of the DALEngine assembly, so the
            // file's revision part becomes the fourth version part.
            var fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(DALEngine).Assembly.Location);
            return new DALVersion(fileVersion.FileMajorPart, fileVersion.FileMinorPart, fileVersion.FileBuildPart, fileVersion.FilePrivatePart);
        }

        /// <summary>
        /// get property info with propertyname and target object instance
        /// </summary>
        /// <param name="target">target object instance</param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static PropertyInfo GetPropertyInfo(object target, string propertyName)
        {
            if (target == null)
            {
                return null;
            }

            return GetPropertyInfo(target.GetType(), propertyName);
        }

        /// <summary>
        /// get property info with propertyname and target type
        /// </summary>
        /// <param name="type">target type</param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static PropertyInfo GetPropertyInfo(Type type, string propertyName)
        {
            if (type == null || string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            return type.GetProperty(propertyName);
        }

        /// <summary>
        /// get property info with propertyname, with flags and target type
        /// </summary>
        /// <param name="type">target type</param>
        /// <param name="propertyName"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        public static PropertyInfo GetPropertyInfo(Type type, string propertyName, BindingFlags flags)
        {
            if (type == null || string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            return type.GetProperty(propertyName, flags);
        }

        /// <summary>
        /// get a list propertyInfo to with given type type and flags
        /// </summary>
        /// <param name="type"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        public static PropertyInfo[] GetListPropertyInfo(Type type, BindingFlags flags)
        {
            if (type == null)
            {
                return null;
            }

            return type.GetProperties(flags);
        }

        /// <summary>
        /// search a property value in an object instance
        /// </summary>
        /// <param name="target"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static object GetPropertyValue(object target, string propertyName)
        {
            PropertyInfo propertyInfo = GetPropertyInfo(target, propertyName);

            if (propertyInfo == null)
            {
                return null;
            }

            return propertyInfo.GetValue(target, null);
        }

        /// <summary>
        /// get attribute value from object
        /// </summary>
        /// <typeparam name="T">attribute type</typeparam>
        /// <param name="value">object's type</param>
        /// <returns>attribute value</returns>
        public static T GetAttribute<T>(Enum value) where T : Attribute
        {
            // Throws when the enum value has no attribute of type T or is not a named member, for
            // example a combined flags value.
            return (T)value.GetType().GetMember(value.ToString())[0].GetCustomAttributes(typeof(T), false)[0];
        }

        /// <summary>
        /// get attribute value from the given propinfo's type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propertyInfo"></param>
        /// <returns></returns>
        public static T GetAttribute<T>(PropertyInfo propertyInfo)
        {
            object[] attributes = propertyInfo.GetCustomAttributes(typeof(T), true);
            if (attributes == null || attributes.Length == 0)
            {
                return default(T);
            }
            return (T)attributes[0];
        }

        /// <summary>
        /// Get a type of attribute from a enum field
        /// </summary>
        /// <typeparam name="T">Type of the Attribute to search</typeparam>
        /// <param name="v">Enum value to search in</param>
        /// <returns></returns>
        public static T GetCustomAttributeOfEnumValue<T>(Enum v)
        {
            // GetField returns null for values with no named member, so this throws there.
            var attributes = v.GetType().GetField(v.ToString()).GetCustomAttributes(typeof(T), false);
            if (attributes.Length == 0)
            {
                return default(T);
            }
            return (T)attributes[0];
        }

        /// <summary>
        /// set value for property with target object and propertyname
        /// </summary>
        /// <param name="target"></param>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        public static void SetProperty(object target, string propertyName, object value)
        {
            // target must not be null. An unknown property name is ignored.
            PropertyInfo pi = target.GetType().GetProperty(propertyName);
            if (pi != null)
            {
                pi.SetValue(target, value, null);
            }
        }

        /// <summary>
        /// create an instance with given type and initialize it.
        /// </summary>
        /// <param name="classType"></param>
        /// <param name="instanceParameters"></param>
        /// <returns></returns>
        public static object CreateInstance(Type classType, object[] instanceParameters)
        {
            // The constructor is chosen by the parameter array, and the type name is matched
            // ignoring case. A null array means the parameterless constructor.
            return Assembly.GetAssembly(classType).CreateInstance(classType.FullName, true, BindingFlags.Default, null, instanceParameters, Thread.CurrentThread.CurrentCulture, null);
        }

        /// <summary>
        /// create a new instance of the provided type, generic with the given generic args
        /// </summary>
        /// <param name="classType"></param>
        /// <param name="genericArguments"></param>
        /// <returns></returns>
        public static object CreateInstanceGenericType(Type classType, Type[] genericArguments)
        {
            return Activator.CreateInstance(classType.MakeGenericType(genericArguments));
        }

        /// <summary>
        /// call a method of provided object to get result
        /// </summary>
        /// <param name="target"></param>
        /// <param name="methodName"></param>
        /// <param name="methodParams"></param>
        /// <returns></returns>
        public static object InvokeMethod(object target, string methodName, object[] methodParams)
        {
            // BindingFlags.InvokeMethod with no Public or Instance flags relies on reflection
            // defaulting to public instance and static members.
            return target.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod, null, target, methodParams);
        }

        /// <summary>
        /// see if the given type or any of its base types implement the specified interface
        /// </summary>
        /// <param name="iFace"></param>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public static bool TypeImplementsInterfaceAnyLevel(Type iFace, Type targetType)
        {
            return iFace.IsAssignableFrom(targetType);
        }

        /// <summary>
        /// tells if the type given or any of its base types is derived from a generic base
        /// </summary>
        /// <param name="typeToCheck"></param>
        /// <param name="genericType"></param>
        /// <returns></returns>
        public static bool IsTypeDerivedFromGenericType(Type typeToCheck, Type genericType)
        {
            // Walks the base-type chain. Interfaces are never checked, and genericType must be an
            // open generic definition.
            if (typeToCheck == typeof(object))
            {
                return false;
            }
            if (typeToCheck == null)
            {
                return false;
            }
            if (typeToCheck.IsGenericType && typeToCheck.GetGenericTypeDefinition() == genericType)
            {
                return true;
            }
            return IsTypeDerivedFromGenericType(typeToCheck.BaseType, genericType);
        }

        /// <summary>
        /// check the object if has the provided property name
        /// </summary>
        /// <param name="target"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static bool HasProperty(object target, string propertyName)
        {
            return GetPropertyInfo(target, propertyName) != null;
        }

        /// <summary>
        /// Search loaded assemblies
        /// </summary>
        /// <param name="partialName">Name or part of name of the assembly to search</param>
        /// <returns>Assembly with given name, loaded from the application base directory if it is not loaded yet; null if not found</returns>
        public static Assembly FindLoadedAssemblyByPartialName(string partialName)
        {
            log.DebugFormat("Trying to find assembly {0} in set of loaded assemblies", partialName);

            Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            // The trailing comma makes "Foo" match only an assembly named exactly Foo, not FooBar.
            string assemblyLookupString = String.Format("{0},", partialName);

            foreach (Assembly loadedAssembly in loadedAssemblies)
            {
                if (loadedAssembly.FullName.StartsWith(assemblyLookupString))
                {
                    return loadedAssembly;
                }
            }
            var loadedAssemblyBuiltIn = FindLoadedAssemblyByPartialNameBuiltin(partialName);
            if (loadedAssemblyBuiltIn != null)
            {
                return loadedAssemblyBuiltIn;
            }

            return null;
        }

        /// <summary>
        /// Falls back to loading "&lt;partialName&gt;.dll" from the application base directory. The
        /// name comparison is case-sensitive, and the first file that matches is loaded.
        /// </summary>
        private static Assembly FindLoadedAssemblyByPartialNameBuiltin(string partialName)
        {
            Assembly tempAssembly = null;

            log.DebugFormat("Trying to find assembly {0} in set of loaded assemblies", partialName);

            if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory))
                return null;
            //Get the files of the application base directory
            DirectoryInfo info = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            if (info == null)
                return null;

            FileInfo[] Files = info.GetFiles();
            if (Files == null || Files.Length == 0)
                return null;
            string searchName = $"{partialName}.dll";
            foreach (FileInfo _fileInfo in Files)
            {
                if (Path.GetFileName(_fileInfo.FullName) == searchName)
                {
                    tempAssembly = Assembly.LoadFrom(_fileInfo.FullName);
                    break;
                }
            }
            return tempAssembly;
        }

        /// <summary>
        /// This is a shallow copy. Only writable properties of T that the flags select and that are
        /// not in excepts are copied. A property that obj lacks is set to null.
        /// </summary>
        public static T Clone<T>(object obj, BindingFlags flags, params string[] excepts) where T : BaseOM
        {
            if (obj == null) return null;

            T res = (T)ReflectionHelper.CreateInstance(typeof(T), null);
            var properties = ReflectionHelper.GetListPropertyInfo(typeof(T), flags);
            if (properties.IsNullOrEmpty()) return res;
            properties = properties.Where(r => r.CanWrite).ToArray();
            if (!excepts.IsNullOrEmpty())
            {
                properties = properties.Where(r => !excepts.Contains(r.Name)).ToArray();
            }
            foreach (var item in properties)
            {
                ReflectionHelper.SetProperty(res, item.Name, ReflectionHelper.GetPropertyValue(obj, item.Name));
            }

            return res;
        }
    }
}
