/*
 * Wraps an IDatabase that must be a SqlDatabase and calls methods on its sqlClass by name through
 * reflection. Invoke infers argument types from the passed values, resolves a public method with
 * GetMethod and isInheritedType, runs and times it, and when log is true queues a trace record on
 * the shared SqlDatabase.traceCallQueue. The handle helpers read from the same sqlClass.
 * Construction also subscribes a console writer to unhandled exceptions for the whole AppDomain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obdalin.Database.Class.Handle;
using Obdalin.Database.Sql;

namespace Obdalin.Debug
{
    public class DebugTools
    {
        /// <summary>
        /// PID of the application
        /// </summary>
        public int pid { get { return System.Diagnostics.Process.GetCurrentProcess().Id; } }

        /// <summary>
        /// action index, the database needs to consume
        /// </summary>
        public int indexTab = -1;
        /// <summary>
        /// activityn for each execution
        /// </summary>
        public bool log = true;

        /// <summary>
        /// Class Database Instance
        /// </summary>
        public Database.Interfaces.IDatabase dbInstance { get; private set; }

        /// <summary>
        /// Type Database Instance
        /// </summary>
        private Type dbType;

        public bool saveFile;
        public DebugTools(Database.Interfaces.IDatabase dbInstance)
        {
            this.dbInstance = dbInstance;
            // The cast throws if dbInstance is not a SqlDatabase; dbType is captured once, so
            // later lookups use the class sqlClass had at construction.
            dbType = ((SqlDatabase)dbInstance).sqlClass.GetType();
            // Each new instance adds another handler and none is removed, so an exception is
            // printed once per instance created.
            AppDomain.CurrentDomain.UnhandledException += new System.UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Console.WriteLine(e.ExceptionObject.ToString());
        }

        public int Invoke(String methodName, object[] parameters)
        {
            var result = 99;
            // Frame 1 is whoever called Invoke; that caller's name is what gets logged, not
            // methodName.
            var meth = new System.Diagnostics.StackFrame(1).GetMethod(); //Get the calling method
            String[] pName = new String[parameters.Length];
            object[] pValue0, pValue1;
            pValue0 = new object[parameters.Length];
            pValue1 = new object[parameters.Length];
            Type[] pType = new Type[parameters.Length];
            System.Reflection.ParameterInfo[] tmpParamInfo;

            for (int i = 0; i < parameters.Length; i++)
            {
                pValue0[i] = parameters[i];
                // A null argument is matched as string, so it can only bind to a parameter typed
                // string or object.
                if (parameters[i] == null) pType[i] = typeof(string);
                else pType[i] = parameters[i].GetType();
            }

            MethodInfo methodInfo = GetMethod(dbType, methodName, pType);

            tmpParamInfo = methodInfo.GetParameters();

            System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();
            // The array itself is passed, so ref or out results written by the target land in
            // parameters; pValue0 keeps the values from before the call and pValue1 those after.
            // The target must return int or the cast fails.
            result = (int)methodInfo.Invoke(((SqlDatabase)dbInstance).sqlClass, parameters);
            stopWatch.Stop();
            if (log)
            {
                for (int i = 0; i < tmpParamInfo.Length; i++)
                {
                    pName[i] = tmpParamInfo[i].Name;
                    pValue1[i] = parameters[i];
                } //End For param
                SqlDatabase.traceCallQueue.Enqueue(new DebugFuncStruct(this, meth.Name, pName, pType, pValue0, pValue1, result, stopWatch.Elapsed));
            }
            return result;
        }

        internal Handle[] GetHandlesArray()
        {
            return ((SqlDatabase)dbInstance).sqlClass.GetHandlesArray();
        }

        internal object GetHandleValue(int hdl)
        {
            // An unknown handle number yields null instead of an exception.
            var handle = ((SqlDatabase)dbInstance).sqlClass.GetHandle(hdl);
            if (handle == null) return null;

            return handle.GetValue<Object>();
        }

        /// <summary>
        /// Name matching ignores case here, unlike GetMethod; the first overload whose parameter at
        /// idxParam is an enum sets myEnum and returns true, otherwise myEnum is left untouched.
        /// </summary>
        public static bool IsEnumParam(Type pType, String pReq, int idxParam, ref Type myEnum)
        {
            foreach (var klass in pType.GetMethods().ToList().FindAll(x => x.Name.Equals(pReq, StringComparison.InvariantCultureIgnoreCase)))
            {
                ParameterInfo[] myParam = klass.GetParameters();
                if (idxParam < myParam.Length && myParam[idxParam].ParameterType.IsEnum)
                {
                    myEnum = myParam[idxParam].ParameterType;
                    return true;
                }
            } //End For method
            return false;
        }

        /// <summary>
        /// Name case must match exactly and the parameter count must equal pParamType.Length; the
        /// first compatible method in GetMethods order wins, with no best-overload ranking.
        /// </summary>
        public static MethodInfo GetMethod(Type pType, String pReq, Type[] pParamType)
        {
            var methodsLsPotential = pType
                                     .GetMethods()
                                     .ToList()
                                     .FindAll(x => (x.GetParameters().Length == pParamType.Length) && x.Name.Equals(pReq));

            Type[] pParamTypeImpl = new Type[pParamType.Length];
            pParamType.CopyTo(pParamTypeImpl, 0);

            foreach (var item in methodsLsPotential)
            {
                bool mustUs = true;
                var myPara = item.GetParameters();
                for (int cpt = 0; mustUs && (cpt < pParamType.Length); cpt++)
                {
                    mustUs = isInheritedType(myPara[cpt].ParameterType, pParamType[cpt]);
                }// End For param 
                if (mustUs) return item;
            } //End For method
            var tmpStr = "";
            foreach (var pType1 in pParamType)
            {
                tmpStr += (string.IsNullOrEmpty(tmpStr) ? "" : ",") + pType1.Name;
            }
            if (string.IsNullOrEmpty(tmpStr)) tmpStr = "no parameter ";
            else tmpStr = "parameter(s) " + tmpStr;

            // For example, a failed lookup of "Open" with Int32 and String arguments reports
            // "parameter(s) Int32,String".
            throw new Exception("Unknow or not public method " + pReq + " with " + tmpStr + " in class " + pType.Name);
        }

        /// <summary>
        /// True when pTypeCompare or one of its base classes has pType's full name, ignoring a
        /// trailing &amp; by-ref marker. String against Object fails on String itself, then matches
        /// at its base Object; Int32 against Int32&amp; matches once &amp; is stripped. Interfaces
        /// are never walked.
        /// </summary>
        public static Boolean isInheritedType(Type pType, Type pTypeCompare)
        {
            // by-ref types skip the array check
            if (!pType.FullName.Contains("&") && pType.IsArray != pTypeCompare.IsArray) return false;

            var true_type = pType;
            var true_type_compare = pType.FullName[pType.FullName.Length - 1] == '&' ?
                                    pType.FullName.Replace("&", "") : pType.FullName;

            true_type = pTypeCompare;
            do
            {
                if (true_type.FullName[true_type.FullName.Length - 1] == '&' ?
                    true_type.FullName.Replace("&", "") == true_type_compare :
                    true_type.FullName == true_type_compare) return true;

                true_type = true_type.BaseType;
            } while (true_type != null);

            return false;
        }
    }
}
