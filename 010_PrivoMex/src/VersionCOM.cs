/*
 * A COM-visible copy of the SDK Version object, exposing only its api string.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using COMVersion = ObdaLin.Connect.SDK.Client.OM.Version;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("E590D2B0-B742-419C-9B45-A80494E52F6C")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class VersionCOM
    {
        public String api { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

        public VersionCOM() { }
        /// <summary>
        /// Unlike the other wrappers, this constructor is public, so code outside the assembly can
        /// build one from an SDK Version.
        /// </summary>
        public VersionCOM(COMVersion version)
        {
            Tools.CopyOmToCom<VersionCOM>(this, version);
        }
    }
}
