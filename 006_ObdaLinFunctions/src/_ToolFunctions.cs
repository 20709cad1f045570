/*
 * Declares the COM-visible _ToolFunctions interface, which exposes a single member,
 * ForceGarbageCollector, under a fixed Guid so that COM clients can request a garbage collection.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ObdaLin.Functions.Tools;
using ObdaLin.Controls;

namespace ObdaLin.Functions
{
    [ComVisible(true)]
    [Guid("006a153b-8246-4652-9087-8a771885e2b7")]
    public interface _ToolFunctions
    {

        #region Misc
        /// <summary>
        /// Force garbage collector
        /// </summary>
        void ForceGarbageCollector();
        #endregion Misc
    }
}
