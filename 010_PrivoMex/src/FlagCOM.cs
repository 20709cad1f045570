/*
 * COM-visible key/value pair built from an SDK Flag, whose fields Tools.CopyOmToCom copies in; the
 * parameterless constructor leaves both strings null so COM clients can create one.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;
using OMFlag = ObdaLin.Connect.SDK.Client.OM.Flag;

namespace PrivoMex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("EF4A3C47-5B06-4179-80EA-461F815F2088")]
    public class FlagCOM
    {
        public string key { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public string value { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

        public FlagCOM() { }

        internal FlagCOM(OMFlag flag)
        {
            Tools.CopyOmToCom(this, flag);
        }
    }
}
