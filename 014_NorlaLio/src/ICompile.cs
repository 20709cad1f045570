using System;
using System.Collections.Generic;
using System.Reflection;
using System.CodeDom.Compiler;
using System.Runtime.Versioning;
using System.IO;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using Microsoft.CSharp;
namespace NorlaLio
{
    /// <summary>
    /// Dual interface. Its DispIds are what late-bound COM clients call, so renumbering them breaks
    /// existing host code.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICompile
    {

        /// <summary>
        /// Compiler Initialization
        /// </summary>
        /// <param name="pCode">Code to Compile</param>
        /// <param name="pOutFile">File for Save the compiled Code</param>
        /// <param name="pFrameworkVersion">.NET FrameWork Version</param>
        /// <param name="pDebug">Debug Mode</param>
        [DispId(0)]
        void Init(string pCode, string pOutFile, string pFrameworkVersion, bool pDebug);

        /// <summary>
        /// Add Assembly to List
        /// </summary>
        /// <param name="pAssembly">Assembly to add</param>
        [DispId(1)]
        void AddAssembly(string pAssembly);

        /// <summary>
        /// Run the Code Compiler
        /// </summary>
        /// <returns>Compilation returns true</returns>
        [DispId(2)]
        bool Compile();

        /// <summary>
        /// Get Error Compiler information
        /// </summary>
        /// <returns>Compilation Error Information</returns>
        [DispId(3)]
        string GetError();
    }
}
