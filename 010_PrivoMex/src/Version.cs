/*
 * Holds the timing log used around SDK calls and a reflection helper for field access. LogFile
 * decides at construction, from the executable's appSettings, whether to log and where. Each call
 * site then brackets its work with FunctionStartLogTime and FunctionEndLogTime, which take the
 * caller's method name from the stack and hand off to WriteLogTime. WriteLogTime keeps
 * per-function start and previous timestamps in two dictionaries, appends semicolon-separated rows
 * to a CSV and closes the writer on every End row. LogTimeConst supplies the step labels, and
 * OMContainer reads and writes public fields of a wrapped object by name.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace PrivoMex
{
    public class Version
    {
        public string api { get; set; }
    }

    /// <summary>
    /// Labels for the Call column. WriteLogTime treats a label equal to Start, in any case, as
    /// resetting a function's timers. Any label beginning with End, End with error included, closes
    /// that function's timing and the writer; the others are intermediate steps.
    /// </summary>
    internal static class LogTimeConst
    {
        internal static string Start = "Start";
        internal static string CreateRequest = "Create request";
        internal static string ObjSerialized = "Object serialized";
        internal static string SendRequest = "Send Request";        
        internal static string ResponseReceive = "Response Received";
        internal static string ResponseRead = "Response read";
        internal static string ResponseSerialized = "Response serialized";
        internal static string ResponseTreated = "Response treated";
        internal static string WebException = "WebException received";
        internal static string Exception = "Exception received";        
        internal static string End = "End";
        internal static string EndError = "End with error";
        internal static string CallMultiPartFormDataPost = "Call FormUpload.MultipartFormDataPost";
        internal static string AfterMultiPartFormDataPost = "FormUpload.MultipartFormDataPost done";
        internal static string CallPostFile = "Call PostFiles";
        internal static string AfterPostFile = "PostFiles done";
        internal static string CallFileParameter = "Call FormUpload.FileParameter";
        internal static string AfterFileParameter = "FormUpload.FileParameter done";
    }

    internal class LogFile
    {
        /// <summary>
        /// Per function name, the time of its latest Start row; Total elapsed time is measured from
        /// it, and a key's position here sets the dot indentation of the Function column.
        /// </summary>
        private Dictionary<string, DateTime> dicoStartTime = new Dictionary<string, DateTime>();
        /// <summary>
        /// Per function name, the time of its latest row, from which the step interval is measured.
        /// </summary>
        private Dictionary<string, DateTime> dicoPreviousTime = new Dictionary<string, DateTime>();
        public bool useLog;        
        public string logPath;
        public string logFile;
        private StreamWriter writerLogTime = null;
        DateTime startTime;
        DateTime previousTime;
        /// <summary>
        /// Pass phrase handed to StringCipher.Encrypt for the Data column; null until the first
        /// write, then kept until a login Start row replaces it.
        /// </summary>
        string passPhrase = null;
        /// <summary>
        /// Set by SetLogTimePwd; when non-empty it is used as the pass phrase instead of the
        /// timestamp-based one.
        /// </summary>
        string pwdToUse = null;


        internal LogFile()
        {
            bool logActivity = WithLog();
            // useLog is set before the file name is resolved, because GetLogTimeFileName returns
            // an empty name while useLog is false.
            SetUseLog(logActivity);
        }

        internal void SetLogTimePwd(string value)
        {
            pwdToUse = value;
        }

        ~LogFile()
        {
        }

        /// <summary>
        /// If resolution fails, GetLogTimeFileName switches useLog back off, and logPath and
        /// logFile keep their previous values, which may still be null.
        /// </summary>
        public void SetUseLog(bool logActivity)
        {
            useLog = logActivity;
            if (useLog)
            {
                string logFileName = GetLogTimeFileName();
                if (!string.IsNullOrEmpty(logFileName))
                {
                    logPath = Path.GetDirectoryName(logFileName);
                    logFile = Path.GetFileName(logFileName);
                }
            }
        }

        /// <summary>
        /// Read from the configuration whether the log file is used
        /// </summary>
        /// <returns>If the log file is used</returns>
        private bool WithLog()
        {
            // The result is true only when the config file exists and WithLog is YES or TRUE in
            // any letter case; a missing file, a missing key or any other value gives false.
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(GetType().Assembly.Location);
            if (File.Exists(config.FilePath))
            {                
                AppSettingsSection appSettings = (AppSettingsSection)config.GetSection("appSettings");
                if (appSettings.Settings["WithLog"] != null)
                {
                    if (appSettings.Settings["WithLog"].Value.ToUpper() == "YES" || appSettings.Settings["WithLog"].Value.ToUpper() == "TRUE")
                    {
                        return true;
                    };
                }
            }
            return false;
        }

        /// <summary>
        /// Get the directory where to record the log
        /// </summary>
        /// <returns>The directory where to record the log</returns>
        private string GetLogTimeDirectory()
        {
            // An explicit logPath, set by SetLogTimeDirectory or by an earlier resolution, takes
            // precedence over the LogTimeFolder setting.
            if (!string.IsNullOrEmpty(this.logPath))
            {
                return this.logPath;
            }
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(GetType().Assembly.Location);
            if (File.Exists(config.FilePath))
            {
                AppSettingsSection appSettings = (AppSettingsSection)config.GetSection("appSettings");
                if (appSettings.Settings["LogTimeFolder"] != null)
                {
                    return appSettings.Settings["LogTimeFolder"].Value;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Get the log file name (in its directory)
        /// </summary>
        /// <returns>The log file name in its directory</returns>
        private string GetLogTimeFileName()
        {
            // Every failure path below also clears useLog, so a failed resolution turns logging
            // off instead of leaving it half configured.
            if (!useLog) return "";
            string logDirectory = GetLogTimeDirectory();
            if (string.IsNullOrEmpty(logDirectory) || !Directory.Exists(logDirectory))
            {
                useLog = false;
                return "";
            }
            // The LogConnect subfolder is added only when the directory came from configuration;
            // after the first resolution logPath already points inside it, so the subfolder is not
            // appended twice.
            if (string.IsNullOrWhiteSpace(this.logPath))
            {
                logDirectory = Path.Combine(logDirectory, "LogConnect");
            }
            if (!Directory.Exists(logDirectory))
            {
                try
                {
                    Directory.CreateDirectory(logDirectory);
                    if (!Directory.Exists(logDirectory))
                    {
                        useLog = false;
                        return "";
                    }
                }
                catch (Exception ex)
                {
                    useLog = false;
                    return "";
                };
            }
            try
            {
                // Checks write access by creating testright.txt; an exception or a missing file
                // turns logging off. The test file is closed but left in place.
                FileStream test = File.Create(logDirectory + @"\testright.txt");
                if (test == null || !File.Exists(logDirectory + @"\testright.txt"))
                {
                    useLog = false;
                    return "";
                }
                test.Close();
                test = null;
            }
            catch (Exception ex)
            {
                useLog = false;
                return "";
            }
            // Gives one file per user, process and day, as
            // LogConnectTime_<user>_<process>_<yyyyMMdd>.csv. The date is fixed when the name is
            // resolved, not on each write.
            return logDirectory + string.Format(@"\LogConnectTime_{0}_{1}_{2}.csv", Environment.UserName, System.Diagnostics.Process.GetCurrentProcess().ProcessName,
                DateTime.Now.ToString("yyyyMMdd"));
        }

        /// <summary>
        /// An explicit folder is used as given, without the LogConnect subfolder, and a missing or
        /// unwritable folder sets useLog to false. An empty value falls back to the configured
        /// folder. While logging is off nothing is resolved and logFile stays unchanged.
        /// </summary>
        public void SetLogTimeDirectory(string value)
        {
            logPath = value;
            string logFileName = GetLogTimeFileName();
            if (!string.IsNullOrEmpty(logFileName))
            {
                try
                {
                    logPath = Path.GetDirectoryName(logFileName);
                    logFile = Path.GetFileName(logFileName);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Writes one line per parameter: strings, ints, longs and bools as name : value, null as
        /// name : null, and anything else through Debug.TraceObj.
        /// </summary>
        internal void FunctionStartLogTime((string, object)[] parameters)
        {
            if (!this.useLog) return;
            StringBuilder comment = new StringBuilder();
            foreach ((string, object) parameter in parameters)
            {
                switch (parameter.Item2)
                {
                    case string _:
                    case int _:
                    case long _:
                    case bool _:
                        comment.AppendLine(parameter.Item1 + " : " + parameter.Item2.ToString());
                        continue;
                    default:
                        if (parameter.Item2 == null)
                        {
                            comment.AppendLine(parameter.Item1 + " : null");
                        }
                        else
                        {
                            comment.AppendLine(Debug.TraceObj(parameter.Item2, parameter.Item1));
                        }
                        break;
                }
            }
            // Frame 1 is the method that called this overload. Its name is passed on explicitly
            // because the other overload's own stack lookup would find this method instead.
            StackTrace traceLog = new StackTrace(new StackFrame(1));
            StackFrame frameLog = traceLog.GetFrame(0);
            var methodLog = frameLog.GetMethod();
            string functionName = methodLog.Name;
            
            this.FunctionStartLogTime(comment.ToString(), functionName);
        }

        /// <summary>
        /// Without a name, the caller is taken from the stack, so this overload must be called
        /// directly from the method being timed.
        /// </summary>
        internal void FunctionStartLogTime(string comment = "", string functionName = null)
        {
            if (!this.useLog) return;
            if (string.IsNullOrEmpty(functionName))
            {
                StackTrace traceLog = new StackTrace(new StackFrame(1));
                StackFrame frameLog = traceLog.GetFrame(0);
                var methodLog = frameLog.GetMethod();
                functionName = methodLog.Name;
            }
            WriteLogTime(functionName, LogTimeConst.Start, comment);
        }

        /// <summary>
        /// Returns response unchanged so a method can log and return in one statement.
        /// ConnectResponseCOM and Result choose End or End with error from IsSuccess; any other
        /// type is logged as End.
        /// </summary>
        internal T FunctionEndLogTime<T>(T response, string comment = "")
        {
            if (!useLog) return response;
            StackTrace traceLog = new StackTrace(new StackFrame(1));
            StackFrame frameLog = traceLog.GetFrame(0);
            var methodLog = frameLog.GetMethod();
            string functionName = methodLog.Name;
            string logLabel;
            switch (response)
            {
                case ConnectResponseCOM responseCOM:
                    logLabel = responseCOM.IsSuccess? LogTimeConst.End : LogTimeConst.EndError;
                    break;
                case Result result:
                    logLabel = result.IsSuccess ? LogTimeConst.End : LogTimeConst.EndError;
                    break;
                default:
                    logLabel = LogTimeConst.End;
                    break;
            }
            WriteLogTime(functionName, logLabel, response, comment);
            return response;
        }

        /// <summary>
        /// Turns obj into text with Debug.TraceObj, labelled by comment, and logs that text in the
        /// Data column.
        /// </summary>
        internal void WriteLogTime(string function, string call, object obj, string comment = "")
        {
            if (!this.useLog) return;
            WriteLogTime(function, call, Debug.TraceObj(obj, comment));
        }
        /// <summary>
        /// Write a time log to record the elapsed time between two steps
        /// </summary>
        /// <param name="call">The call role in the process</param>
        /// <param name="comment">A comment to add</param>
        internal void WriteLogTime(string function, string call, string comment)
        {
            if (!useLog) return;
            string logFileName = Path.Combine(logPath, logFile);
            // A new file gets the header row, and a leftover .tmp side file is deleted because
            // there is no earlier content to merge it into.
            if (!File.Exists(logFileName))
            {
                writerLogTime = File.AppendText(logFileName);
                writerLogTime.WriteLine("Time; Function; Call; Data; Elapsed time between step (ms); Total elapsed time (ms) ");
                if (File.Exists(logFileName + ".tmp"))
                {
                    File.Delete(logFileName + ".tmp");
                }
            }

            // Reopens the writer after an End row closed it. If the main file cannot be opened,
            // rows go to a .tmp side file; once the main file opens again, the side file's text is
            // copied into it and the side file is deleted.
            if (writerLogTime == null)
            {
                try
                {
                    writerLogTime = File.AppendText(logFileName);
                }
                catch
                {
                    logFileName += ".tmp";
                    writerLogTime = File.AppendText(logFileName);
                }
                if (!logFileName.EndsWith(".tmp") && File.Exists(logFileName+".tmp"))
                {
                    writerLogTime.Write(File.ReadAllText(logFileName + ".tmp"));
                    File.Delete(logFileName + ".tmp");
                }
            }

            TimeSpan totalElapsed = new TimeSpan();
            TimeSpan interval = new TimeSpan();
            DateTime now = DateTime.Now;
            string currentTime = now.ToString("yyyy/MM/dd HH:mm:ss.fffffff");
            // Because && binds tighter than ||, the pass phrase is renewed on a Start row of login
            // or loginsdk, or when none exists yet. It is pwdToUse if set, otherwise text built
            // from the current timestamp, and later rows keep it.
            if (call.ToLower().StartsWith("start") && (function.ToLower().Equals("login") || function.ToLower().Equals("loginsdk")) ||
            string.IsNullOrEmpty(passPhrase))
            {
                if (string.IsNullOrEmpty(pwdToUse))
                {
                    passPhrase = String.Format("Slow issue the {0} @Connect", currentTime);
                }
                else
                {
                    passPhrase = pwdToUse;
                }
            }
            // Step and End rows measure both intervals from the function's stored times; a
            // function with no earlier Start is registered now, so its first row shows 0 and 0.
            if (call.ToLower() != "start")
            {
                // Find the last Start for this function
                if (dicoStartTime.ContainsKey(function))
                {
                    startTime = dicoStartTime[function];
                }
                else
                {
                    dicoStartTime.Add(function, now);
                    startTime = now;
                }
                // Find the last action for this function
                if (dicoPreviousTime.ContainsKey(function))
                {
                    previousTime = dicoPreviousTime[function];
                }
                else
                {
                    dicoPreviousTime.Add(function, now);
                    previousTime = now;
                }
                totalElapsed = now.Subtract(startTime);
                interval = now.Subtract(previousTime);
                previousTime = now;
                dicoPreviousTime[function] = now;
            }
            else
            {
                // A Start row resets both stored times, so its own row always shows 0 ms in both
                // columns.
                if (!dicoStartTime.ContainsKey(function))
                {
                    dicoStartTime.Add(function, now);
                }
                else
                {
                    dicoStartTime[function] = now;
                }
                if (!dicoPreviousTime.ContainsKey(function))
                {
                    dicoPreviousTime.Add(function, now);
                }
                else
                {
                    dicoPreviousTime[function] = now;
                }
            }
            // The function's position among the keys of dicoStartTime sets how many dots go before
            // its name. For example, Login at position 0 stays Login, and GetPage started while
            // Login is open, at position 1, becomes .GetPage.
            int indexFunction = dicoStartTime.Keys.ToList().IndexOf(function);
            string functionToRecord = (indexFunction > 0) ? function.PadLeft(function.Length + indexFunction, '.') : function;
            // An empty comment stays empty; otherwise the Data column holds what
            // StringCipher.Encrypt returns for the comment and pass phrase.
            string commentEncrypted = string.IsNullOrEmpty(comment) ? "" : StringCipher.Encrypt(comment, passPhrase);
            writerLogTime.WriteLine(string.Format("{0}; {1}; {2}; {3}; {4}; {5}", currentTime, functionToRecord,
                                             call, commentEncrypted, interval.TotalMilliseconds, totalElapsed.TotalMilliseconds));
            // A label starting with end clears the function's timings, so its next Start begins
            // fresh. It also closes the writer, releasing the file between calls; the next row
            // reopens it.
            if (call.ToLower().StartsWith("end"))
            {
                if (dicoPreviousTime.ContainsKey(function))
                {
                    dicoPreviousTime.Remove(function);
                }
                if (dicoStartTime.ContainsKey(function))
                {
                    dicoStartTime.Remove(function);
                }
                writerLogTime.Close();
                writerLogTime = null;
            }
        }
        
        /// <summary>
        /// Releases the writer if a timed function never wrote its End row.
        /// </summary>
        public void CloseLogTime()
        {
            if (writerLogTime != null)
            {
                writerLogTime.Close();
                writerLogTime = null;
            }
        }
    }

    /// <summary>
    /// Wraps an object and reads or writes its public fields by name through reflection. The field
    /// list is taken once, from the runtime type, at construction.
    /// </summary>
    public abstract class OMContainer<T> where T : class
    {
        protected T omObject;
        protected FieldInfo[] fieldsInfo;

        protected OMContainer(T omObject)
        {
            this.omObject = omObject;
            fieldsInfo = omObject.GetType().GetFields();
        }

        ~OMContainer()
        {
            this.omObject = null;
            this.fieldsInfo= null;
        }

        protected V GetValue<V>(string fieldName)
        {
            // Lookup is by exact, case-sensitive name. A value is returned only when it is
            // non-null and the field's type, with Nullable unwrapped, is exactly V. For example,
            // an int? field holding 5 read as int gives 5, but read as long gives 0. Unknown
            // names, nulls and mismatched types all give default(V).
            FieldInfo fieldInfo = this.fieldsInfo.FirstOrDefault(x => x.Name.Equals(fieldName));
            if (fieldInfo != null)
            {
                object fieldValue = fieldInfo.GetValue(omObject);
                if (fieldValue is { } && (fieldInfo.FieldType.Name.StartsWith("Nullable") ? fieldInfo.FieldType.GenericTypeArguments[0] : fieldInfo.FieldType) == typeof(V))
                {
                    return (V)fieldValue;
                }
            }
            return default(V);
        }

        protected void SetValue<V>(string fieldName, V value)
        {
            FieldInfo fieldInfo = this.fieldsInfo.FirstOrDefault(x => x.Name.Equals(fieldName));
            if (fieldInfo != null)
            {
                // The same exact type match applies here. An unknown name is ignored without a
                // trace, while a known field of another type is left unchanged and only a trace
                // line is written.
                if ((fieldInfo.FieldType.Name.StartsWith("Nullable") ? fieldInfo.FieldType.GenericTypeArguments[0] : fieldInfo.FieldType) == typeof(V))
                {
                    fieldInfo.SetValue(omObject, value);
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(this.GetType().Name + "." + fieldName + " not found");
                };
            }
        }
    }
}
