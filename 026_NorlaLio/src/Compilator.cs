/*
 * Compiles C# source text into a DLL at run time for COM callers. Init stores the source, output
 * path, compiler version and debug flag, AddAssembly collects references, and Compile builds the
 * library and reports success. On failure the compiler messages are formatted into text that
 * GetError returns.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using Microsoft.CSharp;

namespace NorlaLio
{
    [ProgId("NorlaLio.Compilator")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(IClass))]
    [ComVisible(true)]
    public class Compilator : ICompile
    {
        CSharpCodeProvider Csc;
        String FrameWorkVersion;
        String Code;
        String OutFile;
        String ErrorInformation;
        bool Debug;
        List<String> AssemblyList;
         public Compilator()
        {
            AssemblyList = new List<string>();
        }
        public void Init(String pCode, String pOutFile, String pFrameworkVersion,bool pDebug)
        {
            Debug = pDebug;
            // The provider option selects the compiler version, given in a form such as "v4.0".
            Csc = new CSharpCodeProvider(new Dictionary<String, String>() { { "CompilerVersion", pFrameworkVersion } });
            Code = pCode;
            OutFile = pOutFile;

        }
        /// <summary>
        /// References accumulate across compiles, and nothing in this class removes them.
        /// </summary>
        public void AddAssembly(String pAssembly)
        {
            AssemblyList.Add(pAssembly);
            
            
        }
        public bool Compile()
        {
            // The third argument turns debug information on or off.
            CompilerParameters cp = new CompilerParameters(AssemblyList.ToArray(), OutFile, Debug);
            cp.GenerateExecutable = false;
            cp.OutputAssembly = OutFile;


            CompilerResults cr = Csc.CompileAssemblyFromSource(cp, Code);
            if (!cr.Errors.HasErrors)
            {

                return true;
            }
            else
            {
                
                ErrorInformation = "";
                StringBuilder lcStr = new StringBuilder();
                // Errors also holds warnings, so once any error occurs they are listed too; each
                // line reads like "(12,5) ; expected".
                foreach (CompilerError ce in cr.Errors)
                {
                    lcStr.AppendLine("(" + ce.Line + "," + ce.Column + ") " + ce.ErrorText);
                }

                ErrorInformation = lcStr.ToString();


            }
            return false;
           
            
        }
        /// <summary>
        /// Holds text only after a failed compile; a later successful compile leaves the earlier
        /// text in place.
        /// </summary>
        public String GetError()
        {
            return ErrorInformation;
        }
    }
}
