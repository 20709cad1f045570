/*
 * Central log4net helpers: two named loggers, a dispatcher from the project's Level enum to the
 * matching ILog method, and builders that turn exceptions and session details into strings or
 * lists of labelled lines. The FormatLog overloads all end in the TSession version, which finds
 * the session through TSessionManager.Instance either by id or as the current session.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Text;

namespace Obdalin.CYTELIO.DAL
{
    public class LOG
    {
        public static ILog TraceLog
        {
            get
            {
                // Each access asks LogManager for the logger named TraceLog; log4net hands back
                // the same logger for the same name, so the configuration for that name controls
                // output.
                return LogManager.GetLogger("TraceLog");
            }
        }

        public static ILog SessionLog
        {
            get
            {
                return LogManager.GetLogger("SessionLog");
            }
        }

        #region Print Log

        public static void Print(object value, Level level, ILog log)
        {
            // A Level value without a case is ignored and nothing is logged.
            switch (level)
            {
                case Level.FATAL:
                    log.Fatal(value);
                    break;
                case Level.ERROR:
                    log.Error(value);
                    break;
                case Level.WARN:
                    log.Warn(value);
                    break;
                case Level.INFO:
                    log.Info(value);
                    break;
                case Level.DEBUG:
                    log.Debug(value);
                    break;
                default:
                    break;
            }
        }

        public static IList<string> FormatExceptionLog(Exception ex)
        {
            // Null input yields null, not an empty list.
            if (ex == null)
            {
                return null;
            }
            IList<string> result = new List<string>();
            result.Add("Message = " + ex.Message);
            result.Add("StackTrace = " + ex.StackTrace);
            // Two more entries are added only when there is an inner exception; GetBaseException
            // walks to the innermost one, so in a three-level chain both the middle message and
            // the deepest exception appear.
            if (ex.InnerException != null)
            {
                result.Add("InnerException.Message = " + ex.InnerException.Message);
                result.Add("nGetBaseException = " + ex.InnerException.GetBaseException());
            }
            return result;
        }

        public static string GenerateExceptionString(Exception ex)
        {
            if (ex == null)
            {
                return null;
            }
            StringBuilder sbRes = new StringBuilder();
            // Append adds no line break, so the StackTrace text starts on the same line as the
            // message.
            sbRes.Append("Message = " + ex.Message);
            sbRes.AppendLine("StackTrace = " + ex.StackTrace);
            if (ex.InnerException != null)
            {
                sbRes.AppendLine("InnerException.Message = " + ex.InnerException.Message);
                sbRes.AppendLine("nGetBaseException = " + ex.InnerException.GetBaseException());
            }
            return sbRes.ToString();
        }

        public static IList<string> FormatLog(string sessionId, string message, string className)
        {
            // If GetSession returns null, the session-less format with class name is used.
            return FormatLog(TSessionManager.Instance.GetSession(sessionId), message, className);
        }

        public static IList<string> FormatLog(string message, string className)
        {
            // Checked first so that GetCurrentSession is called only when a current session
            // exists; the cast on null selects the TSession overload over the string one.
            if (TSessionManager.Instance.CheckCurrentSessionExsited())
            {
                return FormatLog(TSessionManager.Instance.GetCurrentSession(), message, className);
            }
            return FormatLog((TSession)null, message, className);
        }

        public static IList<string> FormatLog(TSession session, string message, string className)
        {
            IList<string> res = new List<string>();
            // With a session, className is not used; without one, only the class and the message
            // are recorded.
            if (session != null)
            {
                res.Add("LicenceId='" + session.LicenceCode + "'");
                res.Add("FolderId='" + session.FolderCode + "'");
                res.Add("UserName='" + session.Username + "'");
                res.Add("SessionId='" + session.Id + "'");
                res.Add("Message='" + message + "'");
            }
            else
            {
                res.Add("Class='" + className + "'");
                res.Add("Message Info ='='" + message + "'");
            }

            return res;
        }

        public static IList<string> FormatSessionLog(TSession session, string message)
        {
            // Unlike FormatLog, this overload reads session members with no null check, so session
            // must be non-null.
            List<string> FormatLog = new List<string>();
            FormatLog.Add("LicenceId='" + session.LicenceCode + "'");
            FormatLog.Add("FolderId='" + session.FolderCode + "'");
            FormatLog.Add("UserName='" + session.Username + "'");
            FormatLog.Add("SessionId='" + session.Id + "'");
            FormatLog.Add("IsExpired='" + session.IsExpired + "'");
            FormatLog.Add("Message='" + message + "'");

            return FormatLog;
        }

        public static IList<string> FormatSessionLog(string session, string message)
        {
            // Takes only a session id string and records it together with the message.
            List<string> FormatLog = new List<string>();
            FormatLog.Add("SessionId='" + session + "'");
            FormatLog.Add("Message='" + message + "'");
            return FormatLog;
        }

        #endregion Print Log
    }
}
