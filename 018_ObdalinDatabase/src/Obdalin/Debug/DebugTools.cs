/*
 * Calls methods of a SqlDatabase's sqlClass by name through reflection, optionally recording each
 * call for tracing. Invoke derives runtime types from its arguments, GetMethod picks the first
 * public overload whose parameter types match through isInheritedType, and the call is timed with
 * a Stopwatch. When log is set, a DebugFuncStruct holding names, types, arguments before and after
 * the call, return value and elapsed time is queued on SqlDatabase.traceCallQueue. The constructor
 * casts the database to SqlDatabase, so any other IDatabase implementation throws
 * InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Obdalin.Database.Class.Handle;
using Obdalin.Database.Sql;

namespace Obdalin.Debug
{
    /// <summary>
    /// One traced call; CallTime is taken when the record is built, which Invoke does after the
    /// call has finished, so it marks the end of the call rather than its start.
    /// </summary>
    [ComVisible(false)]
    public struct DebugFuncStruct
    {
        public DebugTools debugInstance;
        public DateTime CallTime;
        public string callName;
        public string[] paramName;
        public Type[] paramType;
        public object[] initialParams;
        /// <summary>
        /// Holds the argument array after the call; reflection writes ref and out results back into
        /// it, so these can differ from initialParams.
        /// </summary>
        public object[] returnedParams;

        public int returnValue;
        public TimeSpan ExecutingTime;
        public DebugFuncStruct(DebugTools debugInstance, string CallName, string[] paramName, Type[] paramType, object[] initialParams, object[] returnedParams, int returnValue, TimeSpan stopWatch)
        {
            this.debugInstance = debugInstance;
            this.CallTime = DateTime.Now;
            this.callName = CallName;
            this.paramName = paramName;
            this.paramType = paramType;
            this.initialParams = initialParams;
            this.returnedParams = returnedParams;
            this.returnValue = returnValue;
            this.ExecutingTime = stopWatch;
        }
    }

    [ComVisible(false)]
    public class DebugTools
    {
        /// <summary>
        /// Invoke queues a trace record only when log is true.
        /// </summary>
        public bool log = false, saveFile = false;
        public int indexTab = -1;
        Type dbType;
        public Obdalin.Database.Interfaces.IDatabase dbInstance { get; private set; }
        public int pid
        {
            get
            {
                // Queries the current process on every access rather than caching the id.
                return Process.GetCurrentProcess().Id;
            }
        }

        public DebugTools(Obdalin.Database.Interfaces.IDatabase dbInstance)
        {
            this.dbInstance = dbInstance;
            dbType = ((SqlDatabase)dbInstance).sqlClass.GetType();

            // Each constructed instance adds its own handler, so with several instances an
            // unhandled exception is printed once per instance.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Console.WriteLine(e.ExceptionObject.ToString());
        }

        /// <summary>
        /// The method is resolved from the runtime types of the arguments, and a null argument is
        /// typed as string, so it can only match a string or object parameter. The target must
        /// return int, or the cast throws InvalidCastException, and exceptions thrown by the target
        /// arrive wrapped in TargetInvocationException. The caller name recorded in the trace comes
        /// from the stack frame above Invoke.
        /// </summary>
        public int Invoke(string methodName, object[] parameters)
        {
            
            int returnValue = 99;
            var callMethod = new System.Diagnostics.StackFrame(1).GetMethod();
            string[] paramName = new string[parameters.Length];
            object[] initialParams = new object[parameters.Length];
            object[] returnedParams = new object[parameters.Length];
            Type[] paramType = new Type[parameters.Length];
            for (int p = 0; p < parameters.Length; p++)
            {
                // Copies each argument reference before the call, so values later replaced through
                // ref parameters keep their original form in initialParams.
                initialParams[p] = parameters[p];
                if (parameters[p] == null)
                {
                    paramType[p] = typeof(string);
                }
                else
                {
                    paramType[p] = parameters[p].GetType();
                }
            }

            var method = GetMethod(dbType, methodName, paramType);
            var mparams = method.GetParameters();

            Stopwatch sw = Stopwatch.StartNew();
            returnValue = (int)method.Invoke(((SqlDatabase)dbInstance).sqlClass, parameters);
            sw.Stop();

            if (log)
            {
                // mparams has the same length as parameters because GetMethod only accepts
                // overloads with that parameter count.
                for (int i = 0; i < mparams.Length; i++)
                {
                    paramName[i] = mparams[i].Name;
                    returnedParams[i] = parameters[i];
                }
                SqlDatabase.traceCallQueue.Enqueue(new DebugFuncStruct(this, callMethod.Name, paramName, paramType, initialParams, returnedParams, returnValue, sw.Elapsed));
            }
            return returnValue;
        }
        internal Handle[] GetHandlesArray()
        {
            return ((SqlDatabase)dbInstance).sqlClass.GetHandlesArray();
        }
        /// <summary>
        /// Returns null when the handle is unknown to sqlClass, otherwise the value the handle
        /// holds.
        /// </summary>
        internal object GetHandleValue(int hdl)
        {
            Handle h = ((SqlDatabase)dbInstance).sqlClass.GetHandle(hdl);
            
            if(h == null)
            {
                return null;
            }

            return h.GetValue<object>();
        }
        /// <summary>
        /// Looks through every public overload named pReq, ignoring case, and reports the type of
        /// the first one whose parameter at idxParam is an enum; the order GetMethods returns is
        /// not defined, so overloads that disagree make the result depend on it.
        /// </summary>
        public static bool IsEnumParam(Type pType, string pReq, int idxParam, ref Type myEnum)
        {
            List<MethodInfo> methods = pType.GetMethods().ToList().FindAll(x => x.Name.Equals(pReq, StringComparison.InvariantCultureIgnoreCase));
            foreach (MethodInfo method in methods)
            {
                ParameterInfo[] methodParamInfos = method.GetParameters();
                if (idxParam < methodParamInfos.Length && methodParamInfos[idxParam].ParameterType.IsEnum)
                {
                    myEnum = methodParamInfos[idxParam].ParameterType;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The name match is case-sensitive and the parameter counts must be equal; each declared
        /// parameter type must equal the argument type or one of its base classes. Interfaces are
        /// not followed, so a parameter typed as an interface never matches. With no match it
        /// throws, listing the argument type names.
        /// </summary>
        public static MethodInfo GetMethod(Type pType, string pReq, Type[] pParamType)
        {
            List<MethodInfo> methods = pType.GetMethods().ToList().FindAll(x => x.GetParameters().Length == pParamType.Length && x.Name.Equals(pReq));

            foreach (MethodInfo method in methods)
            {
                bool matchParam = true;
                ParameterInfo[] methodParamInfos = method.GetParameters();
                for(int i = 0; matchParam && i < pParamType.Length; i++)
                {
                    matchParam = isInheritedType(methodParamInfos[i].ParameterType, pParamType[i]);
                }
                if (matchParam)
                {
                    return method;
                }
            }
            string arguments = "";
            foreach (Type t in pParamType)
            {
                arguments += (string.IsNullOrEmpty(arguments) ? "" : ",") + t.Name;
            }
            if(string.IsNullOrEmpty(arguments))
            {
                arguments = "no parameter ";
            } else
            {
                arguments = "parameter(s) " + arguments;
            }
            
            throw new Exception("Unknow or not public method " + pReq + " with " + arguments + " in class " + pType.Name);
        }
        /// <summary>
        /// Array-ness must agree unless the parameter is by-ref; both names lose their trailing
        /// ampersand, then the argument type's base chain is walked. For example, a parameter
        /// System.Int32&amp; matches an Int32 argument directly, and an object parameter matches it
        /// through ValueType and Object.
        /// </summary>
        public static bool isInheritedType(Type pType, Type pTypeCompare)
        {
            if(!pType.FullName.Contains("&") && pType.IsArray != pTypeCompare.IsArray)
            {
                return false;
            }
            
            // A ref parameter type is compared without its "&".
            string typeCompare = pType.FullName[pType.FullName.Length - 1] == '&' ? pType.FullName.Replace("&", "") : pType.FullName;
            Type tCheck = pTypeCompare;
            do {
                string typeFullName = tCheck.FullName[tCheck.FullName.Length - 1] == '&' ? tCheck.FullName.Replace("&", "") : tCheck.FullName;
                if(typeFullName == typeCompare)
                {
                    return true;
                }
                tCheck = tCheck.BaseType;
            } while (tCheck != null);
            return false;
        }
    }
}
