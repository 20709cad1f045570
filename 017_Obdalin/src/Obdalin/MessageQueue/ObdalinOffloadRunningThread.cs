using System;

namespace Obdalin.MessageQueue
{
    /// <summary>
    /// State of the offload status check (ObdalinOffloadStatusStart/Stop are empty: nothing starts it)
    /// </summary>
    public class ObdalinOffloadRunningThread
    {
        private bool m_bStop;

        public void Stop()
        {
            m_bStop = true;
        }
    }
}
