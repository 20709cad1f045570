/*
 * Configures log4net and writes messages through loggers cached per type. Initialize builds a
 * rolling file appender from the static LogFileName and LogPattern, so these must be set before it
 * is called. If a write happens first, Get falls back to log4net's XML configuration instead. The
 * nested Log class collects key/value pairs and renders them as a JSON object for the Log
 * overloads of Info, Debug, Error and Warn. Dispose shuts down the repository behind each cached
 * logger to flush and close the file.
 */
namespace CydaLin
{
    using log4net;
    using log4net.Appender;
    using log4net.Core;
    using log4net.Layout;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Microsoft.Win32;
    using System.Diagnostics;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    public class Logger
    {
        /// <summary>
        /// Static and shared by every caller; LogFileName and LogPattern are read only by
        /// Initialize, which gives them defaults when blank.
        /// </summary>
        public static string LogPath = "";
        public static string LogFileName = "";
        public static string LogPattern = "";
        #region Logs
        /// <summary>
        /// One ILog per type passed to Get, filled on first use and never cleared.
        /// </summary>
        protected static Dictionary<Type, ILog> _logs = new Dictionary<Type, ILog>();
        /// <summary>
        /// Builds a structured message: keys and values are stored trimmed, and ToString writes the
        /// non-empty ones as a JSON object.
        /// </summary>
        public class Log
        {
            protected Dictionary<string, string> _values = new Dictionary<string, string>();

            public Log() { }

            /// <summary>
            /// Clears earlier values, then sets message, method_name and folder_code. Every
            /// argument must be non-null because each is trimmed. Returns this so calls can be
            /// chained.
            /// </summary>
            public Log InitLog(string message, string method, string folder = "")
            {
                _values.Clear();
                _values.Add("message", message.Trim());
                _values.Add("method_name", method.Trim());
                _values.Add("folder_code", folder.Trim());

                return this;
            }

            /// <summary>
            /// Starts with one pair; key and value must be non-null.
            /// </summary>
            public Log(string key, string value)
            {
                AddValue(key, value);
            }

            /// <summary>
            /// Adds or replaces the value for the trimmed key, so " a " and "a" are the same key.
            /// </summary>
            public Log AddValue(string key, string value)
            {
                if (_values.ContainsKey(key.Trim()))
                {
                    _values[key.Trim()] = value.Trim();
                }
                else
                {
                    _values.Add(key.Trim(), value.Trim());
                }

                return this;
            }

            /// <summary>
            /// Returns an empty string when the key is absent, so a missing key and an empty value
            /// look alike.
            /// </summary>
            public string GetValue(string key)
            {
                if (_values.ContainsKey(key.Trim()))
                {
                    return _values[key.Trim()];
                }

                return "";
            }

            /// <summary>
            /// Pairs with null or empty values are left out: after InitLog("saved", "Save") the
            /// output is {"message":"saved","method_name":"Save"}, with no folder_code.
            /// </summary>
            public override string ToString()
            {
                JObject jObject = new JObject();
                foreach (var keyvalue in _values)
                {
                    if (!string.IsNullOrEmpty(keyvalue.Value))
                        jObject.Add(keyvalue.Key, keyvalue.Value);
                }

                return JsonConvert.SerializeObject(jObject);
            }
        }
        #endregion
        #region Init
        /// <summary>
        /// Set by Initialize or by the first Get; it decides whether Get loads the XML
        /// configuration.
        /// </summary>
        protected static bool isInitialized = false;
        #endregion

        /// <summary>
        /// Exceptions from each shutdown are swallowed so one failure does not stop the rest; _logs
        /// and isInitialized keep their values.
        /// </summary>
        public static void Dispose()
        {
            foreach (var item in _logs)
            {
                try
                {
                    //flush log and release file handle
                    item.Value.Logger.Repository.Shutdown();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Initialize, and config logger
        /// </summary>
        /// <param name="logDirectory"></param>
        public static void Initialize(string logDirectory)
        {
            // Drops any earlier configuration so repeated calls do not stack appenders.
            log4net.LogManager.GetRepository().ResetConfiguration();

            //create app instance configuration, ignore log4net.config
            RollingFileAppender appender = new RollingFileAppender();
            // logDirectory is used as given; in the fixed-name branch it is joined to LogFileName
            // by plain concatenation, so it needs a trailing separator.
            LogPath = logDirectory;
            // Define a file appender
            appender.AppendToFile = true;
            //set logFileName
            if (string.IsNullOrWhiteSpace(LogFileName))
                LogFileName = "'wb-log_'yyyyMMdd'.log'";

            // Case-insensitive check for a date part. The default name contains yyyy, MM and dd,
            // so it rolls to one file per day named by that pattern. A fixed name such as
            // "address.log" also matches, because it contains DD.
            if (LogFileName.ToUpper().Contains("YY") ||
                LogFileName.ToUpper().Contains("MM") ||
                LogFileName.ToUpper().Contains("DD"))
            {
                // With date rolling, log4net uses File as the base path and appends DatePattern,
                // so the whole file name comes from LogFileName.
                appender.File = logDirectory;
                appender.StaticLogFileName = false;
                appender.RollingStyle = RollingFileAppender.RollingMode.Date;
                appender.DatePattern = LogFileName;
            }
            else
            { 
                // Fixed-name file; AppendToFile above keeps earlier content across runs.
                appender.StaticLogFileName = true;
                appender.File = logDirectory + LogFileName;
                appender.DatePattern = null;
            }

            // MinimalLock opens and closes the file for each write, so other processes can use it
            // between entries.
            appender.LockingModel = new FileAppender.MinimalLock();

            //set logpattern
            if (string.IsNullOrWhiteSpace(LogPattern))
                LogPattern = "%level %date{ISO8601} %logger [%thread] [%property{log4net:HostName}] %message%newline";

            // Create pattern layout
            var layout = new PatternLayout
            {
                ConversionPattern = LogPattern
            };
            appender.Layout = layout;
            // log4net applies the properties set above only when ActivateOptions runs, so these
            // calls come after all settings.
            layout.ActivateOptions();
            appender.ActivateOptions();
            // config logger
            log4net.Config.BasicConfigurator.Configure(appender);
            // Marks the logger as configured so Get does not load the XML configuration over this
            // appender.
            isInitialized = true;

        }
        /// <summary>
        /// return logger singleton
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected static ILog Get<T>()
        {
            // If no Initialize call came first, configuration is read from the application's XML
            // config instead.
            if (!isInitialized)
            {
                log4net.Config.XmlConfigurator.Configure();
                isInitialized = true;
            }
            // Creates and caches the logger for T on first use; later calls reuse it.
            if (!_logs.ContainsKey(typeof(T)))
            {
                ILog log = LogManager.GetLogger(typeof(T));
                _logs.Add(typeof(T), log);
            }

            return _logs[typeof(T)];
        }

        /// <summary>
        /// Write log Info level
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="log"></param>
        public static void Info<T>(string log)
        {
            Logger.Get<T>().Info(log);
        }       
        /// <summary>
        /// Write log Debug level
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="log"></param>
        public static void Debug<T>(string log)
        {
            Logger.Get<T>().Debug(log);
        }

        /// <summary>
        /// Write log Error level
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="log"></param>
        public static void Error<T>(string log)
        {
            Logger.Get<T>().Error(log);
        }

        /// <summary>
        /// Write log Warning level
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="log"></param>
        public static void Warn<T>(string log)
        {
            Logger.Get<T>().Warn(log);
        }
       
        /// <summary>
        /// Write log Info level
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="log"></param>
        public static void Info<T>(Log log)
        {
            // A null Log is skipped without writing anything; all four Log overloads do this.
            if (log != null)
            {
                Logger.Get<T>().Info(log.ToString());
            }
        }

        /// <summary>
        /// Write log Debug level
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="log"></param>
        public static void Debug<T>(Log log)
        {
            if (log != null)
            {
                Logger.Get<T>().Debug(log.ToString());
            }
        }

        /// <summary>
        /// Write log Error level
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="log"></param>
        public static void Error<T>(Log log)
        {
            if (log != null)
            {
                Logger.Get<T>().Error(log.ToString());
            }
        }

        /// <summary>
        /// Write log Warning level
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="log"></param>
        public static void Warn<T>(Log log)
        {
            if (log != null)
            {
                Logger.Get<T>().Warn(log.ToString());
            }
        }

    }
}
