/*
 * COM-visible copy of an SDK FileInfo record, filled by the internal constructor through
 * Tools.CopyOmToCom.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("3BB8116A-90F9-414B-A3D4-54F989A5B291")]
    public class FileInfoCOM
    {
        public string file_uuid { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public string hash { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        /// <summary>
        /// This is a nullable int, so a missing page count stays distinct from zero; COM callers
        /// get its text form from Pdf_page_countToString through Tools.NullableToString.
        /// </summary>
        public int? pdf_page_count { get; set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string Pdf_page_countToString() => Tools.NullableToString(pdf_page_count);
        public bool pdf_will_be_split { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

        public FileInfoCOM() { }

        internal FileInfoCOM(ObdaLin.Connect.SDK.Client.OM.FileInfo file)
        {
            Tools.CopyOmToCom(this, file);
        }
    }
}
