/*
 * Plain data holder made of one int option followed by seven byte arrays. Their MarshalAs
 * attributes fix the lengths for interop: 36 for the owner field and 16 for each of the others.
 * The class does not allocate the arrays, so they stay null until assigned or filled by
 * marshalling, and it has no logic of its own.
 */
using System.Runtime.InteropServices;
namespace Obdalin.Database
{
    public class MGMT_INSTALL_INFO
    {
        public int ulUserOption;
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 36, ArraySubType = UnmanagedType.U8)]
        public byte[] aucRegisteredOwner;
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 16, ArraySubType = UnmanagedType.U8)]
        public byte[] aucVersionStr;
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 16, ArraySubType = UnmanagedType.U8)]
        public byte[] aucInstallDate;
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 16, ArraySubType = UnmanagedType.U8)]
        public byte[] aucOemCharName;
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 16, ArraySubType = UnmanagedType.U8)]
        public byte[] aucAnsiCharName;
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 16, ArraySubType = UnmanagedType.U8)]
        public byte[] aucEvalExpireDate;
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 16, ArraySubType = UnmanagedType.U8)]
        public byte[] aucSerialNumber;
    }
}
