/*
 * Plain data holder with thirteen public int fields, each a memory figure, and no methods or
 * logic.
 */
namespace Obdalin.Database
{
    public class MGMT_CONFIG_MEMORY
    {
        public int ulTotalConfigMem;
        public int ulConnectionMem;
        public int ulWorkAreaMem;
        public int ulTableMem;
        public int ulIndexMem;
        public int ulLockMem;
        public int ulUserBufferMem;
        public int ulTPSHeaderElemMem;
        public int ulTPSVisibilityElemMem;
        public int ulTPSMemoTransElemMem;
        public int ulReceiveEcbMem;
        public int ulSendEcbMem;
        public int ulWorkerThreadMem;
    }
}
