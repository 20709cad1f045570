/*
 * COM-visible data holder for a file record. The internal constructor fills it from an SDK File
 * object by handing the copy to Tools.CopyOmToCom, and COM clients then read it through the
 * generated dual interface. The ToString companions turn the numeric fields into strings with
 * Tools.NullableToString.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("E10D5CAE-9105-4D4F-A450-1B24EC23156E")]
    public class FileCOM
    {
        /// <summary>
        /// PreserveSig makes each exported accessor return its value directly instead of through an
        /// HRESULT and an out parameter.
        /// </summary>
        public int id { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string idToString() => Tools.NullableToString(id);
        public string uuid { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public string hash { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public string original_filename { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public int pdf_page_count { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string Pdf_page_countToString() => Tools.NullableToString(pdf_page_count);
        public bool pdf_will_be_split { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

        /// <summary>
        /// The public parameterless constructor lets COM clients create an empty instance.
        /// </summary>
        public FileCOM() { }

        internal FileCOM(ObdaLin.Connect.SDK.Client.OM.File file)
        {
            Tools.CopyOmToCom(this, file);
        }
    }
}
