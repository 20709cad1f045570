/*
 * Turns an exception and its chain of inner exceptions into text, either returned as one string
 * holding each level's message and stack trace, or written to this class's log4net logger at Error
 * level.
 */
using log4net;
using System;
using System.Text;

namespace Obdalin.CYTELIO.DAL
{
    public class ExceptionUtility
    {
        private static ILog log = LogManager.GetLogger(typeof(ExceptionUtility));

        public static string GetExceptionStackTrace(Exception exception)
        {
            StringBuilder builder = new StringBuilder();
            while (exception != null)
            {
                builder.AppendLine(exception.Message);
                builder.AppendLine(exception.StackTrace);

                exception = exception.InnerException;
            }
            return builder.ToString();
        }

        public static void WriteFullMessage(Exception ex)
        {
            while (ex != null)
            {
                log.Error(ex.Message);
                ex = ex.InnerException;
            }
        }

        public static void WriteFullMessageStackTrace(Exception ex)
        {
            if (ex == null)
                return;
            // Only the outermost stack trace is logged, once, after every message in the
            // inner-exception chain.
            string stackTrace = ex.StackTrace;
            WriteFullMessage(ex);
            log.ErrorFormat("Stack trace\n{0}", stackTrace);
        }

    }
}
