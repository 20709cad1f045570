using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Versioning;
using System.IO;
using Microsoft.CSharp;


namespace NorlaLio
{
    /// <summary>
    /// COM entry point bound to one loaded assembly. Every member except NewListCom and
    /// GetDllVersion needs Init first, or Dll is null.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(ICom))]
    [ComVisible(true)]
    [ProgId("NorlaLio.ComLink")]
    public class ComLink : ICom
    {
        /// <summary>
        /// Dll to call 
        /// </summary>
        private Assembly Dll;

        /// <summary>
        /// Last exception caught
        /// </summary>
        private Exception LastException;

        /// <summary>
        /// Dll Call Initialization
        /// </summary>
        /// <param name="pDllFile">Dll Path to to call+</param>
        public void Init(string pDllFile)
        {
            if (!File.Exists(pDllFile))
            {
                throw new Exception("the DLL not found");
            }
            string DllDir = Path.GetDirectoryName(pDllFile);
            // When the host process is not vfp9.exe, the library's folder is added to the private
            // probing path so its dependencies can be resolved.
            if ((AppDomain.CurrentDomain.SetupInformation.ApplicationName != "vfp9.exe"))
            {
                // Contains is a substring test, so a folder whose path is part of an existing
                // entry is not appended.
                if (AppDomain.CurrentDomain.RelativeSearchPath == null || !AppDomain.CurrentDomain.RelativeSearchPath.Contains(DllDir))
                {
                    AppDomain.CurrentDomain.AppendPrivatePath(DllDir);
                }
            }
            // LoadFrom loads into the load-from context, so a later Init in the same domain only
            // replaces which assembly this object refers to.
            Dll = Assembly.LoadFrom(pDllFile);
        }

        /// <summary>
        /// Return the Class List from a Dll
        /// </summary>
        /// <returns>List of classes in a Dll </returns>
        public ListCOM GetClassList()
        {
            List<String> Ret = new List<string>();
            // GetTypes throws ReflectionTypeLoadException if any type's dependency cannot be
            // loaded.
            foreach (Type t in Dll.GetTypes())
            {
                Ret.Add(t.FullName);
            }

            return new ListCOM(Ret.ToArray());
        }

        /// <summary>
        /// Return class properties from a Class loaded in Dll
        /// </summary>
        /// <param name="pClass">Class to inspect Properties</param>
        /// <returns>List of Class Properties </returns>
        public ListCOM GetClassProperties(string pClass)
        {
            // An empty or unknown class name returns an empty list instead of throwing.
            Type Class = String.IsNullOrEmpty(pClass) ? null : Dll.GetType(pClass);
            if (Class == null)
            {
                return new ListCOM(new object[0]);
            }
            List<String> Ret = new List<string>();
            foreach (var prop in Class.GetProperties())
            {
                Ret.Add(prop.Attributes.ToString() + " " + prop.PropertyType + " " + prop.Name + " Can - Read :" + prop.CanRead.ToString() + " Write :" + prop.CanWrite.ToString());
            }

            return new ListCOM(Ret.ToArray());
        }

        /// <summary>
        /// Return Class Constructors list from a class
        /// </summary>
        /// <param name="pClass">Class Name</param>
        /// <returns>List of Contructors</returns>
        public ListCOM GetClassConstructors(string pClass)
        {
            Type Class = String.IsNullOrEmpty(pClass) ? null : Dll.GetType(pClass);
            if (Class == null)
            {
                return new ListCOM(new object[0]);
            }
            List<String> Ret = new List<string>();
            foreach (var Contruct in Class.GetConstructors())
            {
                string Pub = "";
                Pub += (Contruct.IsStatic) ? "static " : "";
                Pub += (Contruct.IsPublic) ? "public " : ((Contruct.IsPrivate) ? "private " : "");
                // ParmetersToString already adds its own parentheses, so entries look like
                // "Name((Int32 a))".
                Ret.Add(Contruct.Attributes.ToString() + " " + Contruct.Name + "(" + ParmetersToString(Contruct.GetParameters()) + ")");
            }


            return new ListCOM(Ret.ToArray());
        }

        /// <summary>
        /// Return class Methods list from a Class
        /// </summary>
        /// <param name="pClass">Class Name</param>
        /// <returns>List of Class Methods</returns>
        public ListCOM GetClassMethods(string pClass)
        {
            Type Class = String.IsNullOrEmpty(pClass) ? null : Dll.GetType(pClass);
            if (Class == null)
            {
                return new ListCOM(new object[0]);
            }
            List<String> Ret = new List<string>();
            foreach (var Met in Class.GetMethods())
            {
                string Pub = "";
                Pub += (Met.IsStatic) ? "static " : "";
                Pub += (Met.IsPublic) ? "public " : ((Met.IsPrivate) ? "private " : "");
                // Each entry includes the return type's full name.
                Ret.Add(Met.Attributes.ToString() + " " + Met.Name + "(" + ParmetersToString(Met.GetParameters()) + ") Return : " + Met.ReturnType.FullName);
            }


            return new ListCOM(Ret.ToArray());
        }

        /// <summary>
        /// Convert Methods Parameters to String
        /// </summary>
        /// <param name="pParams">Method Param</param>
        /// <returns>Method Parameters in form of String</returns>
        static private string ParmetersToString(ParameterInfo[] pParams)
        {
            string erg = "";
            foreach (var param in pParams)
            {
                // Parameters are joined by commas without spaces, using short type names.
                erg += (String.IsNullOrEmpty(erg) ? "" : ",") + param.ParameterType.Name + " " + param.Name;
            }
            return "(" + erg + ")";
        }

        /// <summary>
        /// Generate new COM List
        /// </summary>
        /// <returns>Empty New COM List(ListCOM)</returns>
        public ListCOM NewListCom()
        {
            return new ListCOM(new object[0]);
        }

        /// <summary>
        /// Get the Dll Version Information
        /// </summary>
        /// <returns>NorlaLio.Dll version Information</returns>
        public ClassCOM ComDllVersion()
        {
            string Loc = Assembly.GetExecutingAssembly().Location;
            return GetDllVersion(Loc);
        }

        /// <summary>
        /// Get the Called Dll Version Information
        /// </summary>
        /// <returns>Called Dll Version Information</returns>
        public ClassCOM CalledDllVersion()
        {
            return GetDllVersion(Dll.Location);
        }

        /// <summary>
        /// Get version information for an Assembly
        /// </summary>
        /// <param name="pDllLocation">file read</param>
        /// <returns>Dll Version</returns>
        public ClassCOM GetDllVersion(string pDllLocation)
        {
            return new ClassCOM(System.Diagnostics.FileVersionInfo.GetVersionInfo(pDllLocation));

        }

        /// <summary>
        /// Create New Class Instance
        /// </summary>
        /// <param name="pClassName">Name of new Class</param>
        /// <param name="pParam">Contructor Parameters</param>
        /// <returns>New Class</returns>
        public ClassCOM NewClass(string pClassName, ListCOM pParam)
        {
            // Failures are not recorded in LastException on this path.
            return ClassCOM.CallConstructor(Dll, pClassName, pParam);
        }


        /// <summary>
        /// Call static Methods
        /// </summary>
        /// <param name="pClassFullName">Class</param>
        /// <param name="pMethod">Methods</param>
        /// <param name="pParam">Param</param>
        /// <returns></returns>
        public object StaticCall(string pClassFullName, string pMethod, ref ListCOM pParam)
        {
            try
            {
                // An unknown class name passes a null Type to CallMethod.
                return ClassCOM.CallMethod(null, Dll.GetType(pClassFullName), pMethod, ref pParam);
            }
            catch (Exception ex)
            {
                LastException = ex;
                // The exception is stored before it is rethrown, so the host can read it through
                // GetLastException.
                throw ex;
            }
        }

        /// <summary>
        /// GetLast Exception
        /// </summary>
        /// <returns></returns>
        public ClassCOM GetLastException()
        {

            // Wraps null when nothing has failed or after ClearLastException.
            return new ClassCOM(LastException);
        }

        /// <summary>
        /// Clear Last Error
        /// </summary>
        public void ClearLastException()
        {
            LastException = null;
        }
    }
}
