using System;

namespace Obdalin.MessageQueue.Logging
{
    /// <summary>
    /// Writes an error to the log of the handler; the handler logs only when UseLogFile is set in
    /// the assembly's config
    /// </summary>
    internal static class Log
    {
        public static void Error(MessageQueueHandler handler, Exception ex)
        {
            if (handler != null)
            {
                handler.WriteErrorToLog(ex);
            }
        }
    }
}
