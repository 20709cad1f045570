/*
 * A COM-visible copy of an SDK upload result: the file's identifier, its hash, the PDF page count
 * and a split flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using COMUploadResult= ObdaLin.Connect.SDK.Client.OM.UploadResult;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("6AB33235-B6DF-426E-90D3-7103848A807F")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class UploadResultCOM
    {
        public String file_uuid { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public String hash { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public Int32 pdf_page_count { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public Boolean pdf_will_be_split { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

        public UploadResultCOM() { }
        /// <summary>
        /// Fills all four fields from the SDK object through Tools.CopyOmToCom.
        /// </summary>
        internal UploadResultCOM(COMUploadResult uploadResult) {
            Tools.CopyOmToCom<UploadResultCOM>(this, uploadResult);
        }
    }
}
