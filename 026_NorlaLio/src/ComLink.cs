/*
 * Exposes reflection over a separately loaded assembly to COM callers. ComLink.Init loads the
 * assembly file into Dll, and the inspection, construction and call members read that field, so
 * Init must run first. The Get methods return descriptions of types, properties, constructors and
 * methods as ListCOM lists of strings. NewClass and StaticCall hand a ListCOM of arguments on to
 * ClassCOM to build objects or invoke static methods. ListCOM is a one-based list whose GetArray
 * and GetTypeArray unwrap ClassCOM items into the objects they hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
namespace NorlaLio
{
    /// <summary>
    /// COM-visible list whose Get and Set take one-based positions.
    /// </summary>
    [ProgId("NorlaLio.ComList")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(IList))]
    [ComVisible(true)]
    public class ListCOM : IList
    {
        /// <summary>
        /// Backing store; its indexes are zero-based, while Get and Set subtract one from the
        /// position they are given.
        /// </summary>
        internal List<Object> List = new List<Object>();

        public ListCOM()
        {
            
        }
        /// <summary>
        /// Copies the array's elements in order; a null array makes AddRange throw.
        /// </summary>
        public ListCOM(Object[] pArray)
        {
            List.AddRange(pArray);
        }
        public void Add(Object Element) {
            List.Add(Element);
        }
        /// <summary>
        /// One-based: Set(1, x) replaces the first element, and 0 or a position past Count throws.
        /// </summary>
        public void Set(int pIndex,Object pValue) {
            List[pIndex - 1] = pValue;

        }
        public int Count() {
            return List.Count();
        }
        /// <summary>
        /// Get(1) returns the first element, with the same range rule as Set.
        /// </summary>
        public Object Get(int pIndex) {
            return List[pIndex-1];
        }
        /// <summary>
        /// توفير صفيفة حسب نوع العناصر لإسنادها الى الدوال
        /// </summary>
        public Object[] GetArray()
        {

            // Builds an array of the same length in which each item whose type is exactly ClassCOM
            // is replaced by the object it wraps; every other item, including null, is copied as
            // it is.
            Object[] Array = new Object[List.Count];
            for (int k = 0; k < List.Count; k++)
            {
                if (List[k] != null && List[k].GetType().FullName == "NorlaLio.ClassCOM")
                {
                    ClassCOM lcClass = (ClassCOM)List[k];
                    Array[k] = lcClass.GetObj();

                }
                else
                    Array[k]= List[k];
            }

            return Array;
        }
        /// <summary>
        /// توفير صفيفة لنوع العناصر الموجودة بداخل القائمة
        /// </summary>
        public Type[] GetTypeArray()
        {

            // Yields one type per element at the same index as GetArray, so the two arrays line
            // up; a null item counts as object, and a ClassCOM item reports the type of the object
            // it wraps.
            List<Type> AList = new List<Type>();
            for (int k = 0; k < List.Count(); k++)
            {
                Type lcType = List[k] == null ? typeof(object) : List[k].GetType();


                if (lcType.FullName == "NorlaLio.ClassCOM")
                {
                    ClassCOM lcClass = (ClassCOM)List[k];
                    lcType = lcClass.GetObj().GetType();

                }
                AList.Add(lcType);
            }

            return AList.ToArray();
        }
    }
    [ProgId("NorlaLio.ComLink")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(ICom))]
    [ComVisible(true)]
    public class ComLink : ICom
    {

        /// <summary>
        /// Null until Init runs, so the reflection and call members throw NullReferenceException if
        /// they are called first.
        /// </summary>
        Assembly Dll;
        /// <summary>
        /// Set only by StaticCall in this class and read by GetLastException.
        /// </summary>
        Exception LastException;
        /// <summary>
        /// Rejects a missing file, then adds the file's folder to the domain's private search path
        /// unless the host application has the name tested below, and finally loads the assembly
        /// from its path. The Contains test is a substring check, so a folder already in the search
        /// path text is not appended again.
        /// </summary>
        public void Init(String pDllFile) {
            if (!File.Exists(pDllFile))
                throw new Exception("the DLL not found");
            String AssemblyPath=Path.GetDirectoryName(pDllFile);
            if (AppDomain.CurrentDomain.SetupInformation.ApplicationName != "vfp9.exe")
            {
                if (AppDomain.CurrentDomain.RelativeSearchPath==null || !AppDomain.CurrentDomain.RelativeSearchPath.Contains(AssemblyPath))
                    AppDomain.CurrentDomain.AppendPrivatePath(AssemblyPath);
            }
            Dll = Assembly.LoadFrom(pDllFile);
        }

        public ListCOM GetClassList()
        {
            List<String> lista=new List<String>();
            // GetTypes lists public and non-public types alike, so the result holds the full name
            // of every type in the assembly.
            foreach (Type lcType in Dll.GetTypes())
            {
                lista.Add(lcType.FullName);
            }

            return new ListCOM(lista.ToArray());

        }
        /// <summary>
        /// Returns null, not an empty list, when the name is not a type in the loaded assembly;
        /// each entry reads like "None System.String Name Can - Read :True Write :True".
        /// </summary>
        public ListCOM GetClassProperties(String pClass){
            Type lcType = Dll.GetType(pClass);
            List<String> Properties = new List<String>();
            if (lcType == null)
                return null;
            foreach (PropertyInfo pi in lcType.GetProperties())
            {
                Properties.Add(pi.Attributes + " " + pi.PropertyType + " " + pi.Name + " Can - Read :" + pi.CanRead + " Write :" + pi.CanWrite);
            }
            return new ListCOM(Properties.ToArray());

            
           
        }
        /// <summary>
        /// Lists the public constructors with their attribute flags and parameter text, and returns
        /// null for an unknown type.
        /// </summary>
        public ListCOM GetClassConstructors(String pClass)
        {
            Type lcType = Dll.GetType(pClass);
            List<String> Constructors = new List<String>();
            if (lcType == null)
                return null;

            foreach (ConstructorInfo ci in lcType.GetConstructors())
            {
                String lcStr = "";

                lcStr += ci.IsStatic ? "static " : "";
                lcStr += ci.IsPublic ? "public " : ci.IsPrivate ? "private " : "";

                Constructors.Add(ci.Attributes + " " + ci.Name + "(" + ParmetersToString(ci.GetParameters()) + ")");
            }



            return new ListCOM(Constructors.ToArray());
        }
        public ListCOM GetClassMethods(String pClass)
        {
            Type lcType = Dll.GetType(pClass);
            List<String> Methods = new List<String>();

            if (lcType == null)
                return null;

            // GetMethods returns public instance and static methods, including inherited ones such
            // as ToString; each entry ends with the full name of the return type.
            foreach (MethodInfo mi in lcType.GetMethods())
            {
                String lcStr = "";

                lcStr += mi.IsStatic ? "static " : "";
                lcStr += mi.IsPublic ? "public " : mi.IsPrivate ? "private " : "";

                Methods.Add(mi.Attributes + " " + mi.Name + "(" + ParmetersToString(mi.GetParameters()) + ") Return : " + mi.ReturnType.FullName);
            }



            return new ListCOM(Methods.ToArray());

        }                      
        /// <summary>
        /// Joins the parameters as "type name" with commas and wraps the result in parentheses; for
        /// example (int count, string text) gives "(Int32 count,String text)", and no parameters
        /// give "()".
        /// </summary>
        static String ParmetersToString(ParameterInfo[] pParams)
        {
            String lcStr = "";
            foreach (ParameterInfo pp in pParams)
            {
                lcStr = lcStr + (String.IsNullOrEmpty(lcStr) ? "" : ",") + pp.ParameterType.Name + " " + pp.Name;
            }
            return "(" + lcStr + ")";
        }
        /// <summary>
        /// Returns an empty list for callers to fill with Add before they pass it to NewClass or
        /// StaticCall.
        /// </summary>
        public ListCOM NewListCom() {
             return new ListCOM(new Object[0]);
        }
        /// <summary>
        /// Reads the file version of this library's own file; CalledDllVersion does the same for
        /// the assembly loaded by Init.
        /// </summary>
        public ClassCOM ComDllVersion(){

            return GetDllVersion(Assembly.GetExecutingAssembly().Location);
        }
        
        public ClassCOM CalledDllVersion() {
            return GetDllVersion(Dll.Location);
        }
        public ClassCOM GetDllVersion(String pDllLocation) {
            System.Diagnostics.FileVersionInfo v = System.Diagnostics.FileVersionInfo.GetVersionInfo(pDllLocation);

            return new ClassCOM(v);
        }
        public ClassCOM NewClass(String pClassName, ListCOM pParam)
        {

            // Creates an instance of the named type from the loaded assembly with the listed
            // arguments, returned wrapped in ClassCOM.
            return ClassCOM.CallConstructor(Dll, pClassName, pParam);
           
        }
        /// <summary>
        /// Invokes a static method by passing no instance, with the argument list handed on by
        /// reference; an unknown class name reaches CallMethod as a null type. Any failure is
        /// stored in LastException before it is rethrown.
        /// </summary>
        public Object StaticCall(String pClassFullName, string pMethod, ref ListCOM pParam)
        {
            try
            {
                return ClassCOM.CallMethod(null, Dll.GetType(pClassFullName), pMethod, ref pParam);
            }
            catch (Exception ex)
            {
                LastException = ex;
                throw ex;
            }
        }
      
        /// <summary>
        /// Returns null when nothing has failed since the last clear; otherwise the stored
        /// exception is returned wrapped in ClassCOM.
        /// </summary>
        public ClassCOM GetLastException()
        {
            return LastException == null ? null : new ClassCOM ( LastException);
        }
        public void ClearLastException()
        {
            LastException = null;
        }
    }
}
