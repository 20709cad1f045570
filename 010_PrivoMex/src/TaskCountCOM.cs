/*
 * A COM-visible holder for two task counters, overdue and uncompleted, with no constructor logic
 * or conversion.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using COMTask = ObdaLin.Connect.SDK.Client.OM.Task;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("37D9EFCF-0D84-46FC-8238-7285C2300091")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class TaskCountCOM
    {
        public int tasks_Overdue { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public int tasks_Uncompleted { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

    }
}
