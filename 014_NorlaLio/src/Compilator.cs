using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Microsoft.CSharp;
using System.CodeDom.Compiler;

namespace NorlaLio
{
    /// <summary>
    /// COM-visible compiler wrapper. Init must be called before Compile, since Compile uses the
    /// provider that Init creates.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(IClass))]
    [ComVisible(true)]
    [ProgId("NorlaLio.Compilator")]
    public class Compilator : ICompile
    {
        /// <summary>
        /// .NET Compiler
        /// </summary>
        private CSharpCodeProvider Csc;

        /// <summary>
        /// .NET FrameWork Version To Call
        /// </summary>
        private string FrameWorkVersion;

        /// <summary>
        /// Code to Compile
        /// </summary>
        private string Code;

        /// <summary>
        /// File for Save the compiled Code
        /// </summary>
        private string OutFile;

        /// <summary>
        /// Error Compiler Information
        /// </summary>
        private string ErrorInformation;

        /// <summary>
        /// Debug Mode
        /// </summary>
        private bool Debug;

        /// <summary>
        /// End List To Compile
        /// </summary>
        private List<string> AssemblyList;

        /// <summary>
        /// Compilator Constructor
        /// </summary>
        public Compilator()
        {
            // Referenced assemblies build up across AddAssembly calls and are never cleared, so a
            // second Init keeps the earlier references.
            AssemblyList = new List<string>();
        }

        /// <summary>
        /// Init Compilator parameters
        /// </summary>
        /// <param name="pCode">Code to Compile</param>
        /// <param name="pOutFile">File for Save the compiled Code</param>
        /// <param name="pFrameworkVersion">.NET FrameWork Version</param>
        /// <param name="pDebug">Debug Mode</param>
        public void Init(string pCode, string pOutFile, string pFrameworkVersion, bool pDebug)
        {
            FrameWorkVersion = pFrameworkVersion;
            Debug = pDebug;
            // The "CompilerVersion" option picks the compiler toolset, so the version string
            // passed to Init must name one that is installed.
            Csc = new Microsoft.CSharp.CSharpCodeProvider(new Dictionary<string, string>
            {
                {"CompilerVersion", pFrameworkVersion }
            });
            Code = pCode;
            OutFile = pOutFile;
        }

        /// <summary>
        /// Add Assembly to List
        /// </summary>
        /// <param name="pAssembly">Assembly to add</param>
        public void AddAssembly(string pAssembly)
        {
            AssemblyList.Add(pAssembly);
        }
        /// <summary>
        /// Run the Code Compiler
        /// </summary>
        /// <returns>Compilation returns true</returns>
        public bool Compile()
        {
            // The third constructor argument asks for debug information, which follows the Debug
            // flag set by Init.
            CompilerParameters parameters = new CompilerParameters(AssemblyList.ToArray(), OutFile, Debug);
            // Builds a library rather than an executable.
            parameters.GenerateExecutable = false;
            parameters.OutputAssembly = OutFile;
            CompilerResults results = Csc.CompileAssemblyFromSource(parameters, Code);


            // Warnings are also in Errors, so only actual errors make Compile return false.
            if (!results.Errors.HasErrors)
            {
                return true;
            }
            else
            {
                ErrorInformation = "";
                System.Text.StringBuilder strB = new System.Text.StringBuilder();
                foreach (CompilerError ce in results.Errors)
                {
                    // Each entry is formatted as "(line,column) text", for example "(3,14) ;
                    // expected".
                    strB.AppendLine("(" + ce.Line + "," + ce.Column + ") " + ce.ErrorText);
                }
                ErrorInformation = strB.ToString();
                return false;
            }
        }

        /// <summary>
        /// Get Error Compiler information
        /// </summary>
        /// <returns>Compilation Error Information</returns>
        public string GetError()
        {
            // Returns null until a compile has failed, and keeps the last failure's text after a
            // later successful compile.
            return ErrorInformation;
        }
    }
}
