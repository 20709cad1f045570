using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Versioning;
using System.IO;
using System.Security.Permissions;
using Microsoft.CSharp;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

namespace NorlaLio
{
    /// <summary>
    /// DispIds must match what existing hosts call. Add new members with new numbers rather than
    /// reordering.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICom
    {
        /// <summary>
        /// Dll Call Initialization
        /// </summary>
        /// <param name="pDllFile">Dll Path to to call+</param>
        [DispId(0)]
        void Init(string pDllFile);

        /// <summary>
        /// Return the Class List from a Dll
        /// </summary>
        /// <returns>List of classes in a Dll </returns>
        [DispId(1)]
        ListCOM GetClassList();

        /// <summary>
        /// Return class properties from a Class loaded in Dll
        /// </summary>
        /// <param name="pClass">Class to inspect Properties</param>
        /// <returns>List of Class Properties </returns>
        [DispId(2)]
        ListCOM GetClassProperties(string pClass);

        /// <summary>
        /// Return Class Constructors list from a class
        /// </summary>
        /// <param name="pClass">Class Name</param>
        /// <returns>List of Contructors</returns>
        [DispId(3)]
        ListCOM GetClassConstructors(string pClass);

        /// <summary>
        /// Return class Methods list from a Class
        /// </summary>
        /// <param name="pClass">Class Name</param>
        /// <returns>List of Class Methods</returns>
        [DispId(4)]
        ListCOM GetClassMethods(string pClass);

        /// <summary>
        /// Generate new COM List
        /// </summary>
        /// <returns></returns>
        [DispId(5)]
        ListCOM NewListCom();

        /// <summary>
        /// Get the Dll Version Information
        /// </summary>
        /// <returns>NorlaLio.Dll version Information</returns>
        [DispId(6)]
        ClassCOM ComDllVersion();

        /// <summary>
        /// Get the Called Dll Version Information
        /// </summary>
        /// <returns>Called Dll Version Information</returns>
        [DispId(7)]
        ClassCOM CalledDllVersion();

        /// <summary>
        /// Create New Class Instance
        /// </summary>
        /// <param name="pClassName">Name of new Class</param>
        /// <param name="pParam">Contructor Parameters</param>
        /// <returns>New Class</returns>
        [DispId(8)]
        ClassCOM NewClass(string pClassName, ListCOM pParam);

        /// <summary>
        /// Call static Methods
        /// </summary>
        /// <param name="pClassName">Class</param>
        /// <param name="pReq">Methods</param>
        /// <param name="pParam">Param</param>
        /// <returns></returns>
        [DispId(9)]
        object StaticCall(string pClassName, string pReq, ref ListCOM pParam);

        /// <summary>
        /// Get version information for an Assembly
        /// </summary>
        /// <param name="pClassName">file read</param>
        /// <returns>Dll Version</returns>
        [DispId(10)]
        ClassCOM GetDllVersion(string pClassName);

        /// <summary>
        /// GetLast Exception
        /// </summary>
        /// <returns></returns>
        [DispId(11)]
        ClassCOM GetLastException();

        /// <summary>
        /// Clear Last Error
        /// </summary>
        [DispId(12)]
        void ClearLastException();
    }
}
