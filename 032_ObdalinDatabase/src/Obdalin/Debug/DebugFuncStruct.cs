using System;
using System.Runtime.InteropServices;

namespace Obdalin.Debug
{
    /// <summary> 
    /// Defines a func
    /// </summary> 
    [ComVisible(false)]
    public struct DebugFuncStruct
    {
        /// <summary>
        /// Back-reference to the tools instance that produced this record.
        /// </summary>
        public DebugTools debugInstance;

        /// <summary> 
        /// Entry point to the method, this field is filled on the constructor
        /// </summary> 
        public DateTime CallTime;
        /// <summary> 
        /// Name of the method, this field is filled on the constructor
        /// </summary> 
        public string callName;
        /// <summary> 
        /// Names of the arguments in the method, this field is filled on the constructor
        /// </summary> 
        public string[] paramName;
        /// <summary> 
        /// Types of the arguments in the method, this field is filled on the constructor
        /// </summary> 
        public Type[] paramType;
        /// <summary> 
        /// Initial Value of the arguments in the method, this field is filled on the constructor
        /// </summary> 
        public object[] initialParams;
        /// <summary> 
        /// Output value of the arguments in the method, this field is filled on the constructor
        /// </summary> 
        public object[] returnedParams;
        /// <summary> 
        /// Result value of the function, result of the function like a bool, this field is filled on the constructor
        /// </summary> 
        public int returnValue;

        /// <summary>
        /// operation execution time 
        /// </summary>
        public TimeSpan ExecutingTime;

        /// <summary>
        /// The de argument constructor.
        /// </summary>
        /// <param name="debugInstance">debug tools instance</param>
        /// <param name="CallName">method name</param>
        /// <param name="paramName">name of the parameters</param>
        /// <param name="paramType">type of the parameters</param>
        /// <param name="initialParams">initial values of the parameters</param>
        /// <param name="returnedParams">returned values of parameters</param>
        /// <param name="returnValue">result of the methode</param>
        /// <param name="stopWatch">difference between entry and <see langword="return" /></param>
        public DebugFuncStruct(DebugTools debugInstance, String CallName, String[] paramName, Type[] paramType, Object[] initialParams, Object[] returnedParams, int returnValue, TimeSpan stopWatch)
        {
            this.debugInstance = debugInstance;
            // Taken when the record is built, which is after the traced call has returned, so this
            // marks the end of the call rather than its entry.
            this.CallTime = DateTime.Now;
            this.callName = CallName;
            this.paramName = paramName;
            this.paramType = paramType;
            // Values captured before the call. For ref or out arguments they can differ from
            // returnedParams, which holds the values after the call.
            this.initialParams = initialParams;
            this.returnedParams = returnedParams;
            // Holds the int returned by the invoked data-access method.
            this.returnValue = returnValue;
            // Stopwatch time around the reflected invoke only. Overload lookup and trace
            // bookkeeping are not included.
            this.ExecutingTime = stopWatch;
        }
    }
}
