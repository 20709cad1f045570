/*
 * Plain settings holder exposed to COM under a fixed GUID. It holds int and byte fields plus three
 * byte arrays that MarshalAs sizes at 256 entries for interop. Each of the three getters reads one
 * array by index and returns 0 for an index below 0 or at or past the array length, instead of
 * throwing.
 */
using System.Linq;
using System.Runtime.InteropServices;
namespace Obdalin.Database
{
    [ComVisible(true), GuidAttribute("c056144c-5624-4af4-a198-80080b7c7a93")]
    public class PARAM_CONFIG
    {
        public int lNumConnections;
        public int lNumWorkAreas;
        public int lNumTables;
        public int lNumIndexes;
        public int lNumLocks;
        public int lUsersBufferSize;
        public int lStatDumpInterval;
        public int lErrorLogMax;
        public int lNumTPSHeaderElems;
        public int lNumTPSVisibilityElems;
        public int lNumTPSMemoTransElems;
        public int iNumReceiveECBs;
        public int iNumSendECBs;
        public int iNumBurstPackets;
        public int usNumWorkerThreads;
        public int usSortBuffSize;
        public byte ucReserved1;
        public byte ucReserved2;
        /// <summary>
        /// SizeConst fixes the marshalled length at 256 entries; the array itself is not created by
        /// this class.
        /// </summary>
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 256, ArraySubType = UnmanagedType.U8)]
        public byte[] aucErLog;
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 256, ArraySubType = UnmanagedType.U8)]
        public byte[] aucSempho;
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 256, ArraySubType = UnmanagedType.U8)]
        public byte[] aucTrans;
        public byte ucReserved3;
        public byte ucReserved4;
        public int usSendIPPort;
        public int usReceiveIPPort;
        public byte ucUseIPProtocol;
        public byte ucFlushEveryUpdate;
        public int ulGhostTimeout;
        public int ulFlushFrequency;
        public int ulKeepAliveTimeOut;
        public byte ucDisplayNWLoginNames;
        public byte ucUseSemaphoreFiles;
        public byte ucUseDynamicAOFs;
        public byte ucUseInternet;
        public int usInternetPort;
        public int usMaxConnFailures;
        public int ulInternetKeepAlive;

        /// <summary>
        /// Bounds come from the array's actual length, so ind 255 reads the last of 256 entries
        /// while ind 256 or -1 returns 0. The array must be assigned first, because Count() on a
        /// null array throws.
        /// </summary>
        public byte GetaucErLog(int ind)
        {
            if ((ind < 0) || (ind >= aucErLog.Count()))
            {
                return 0;
            }
            else
            {
                return aucErLog[ind];
            }
        }
        public byte GetaucSempho(int ind)
        {
            if ((ind < 0) || (ind >= aucSempho.Count()))
            {
                return 0;
            }
            else
            {
                return aucSempho[ind];
            }
        }

        public byte GetaucTrans(int ind)
        {
            if ((ind < 0) || (ind >= aucTrans.Count()))
            {
                return 0;
            }
            else
            {
                return aucTrans[ind];
            }
        }
    }
}
