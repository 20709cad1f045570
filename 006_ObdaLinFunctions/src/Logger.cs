/*
 * Writes warnings and exceptions to the Windows event log named by _logName, through one shared
 * EventLog handle that is built lazily. Write and WriteException first check that the log exists,
 * then call createEventLog. That sets the handle's source from the executing assembly's file name
 * and leaves the assembly's directory in _DllPath for WriteException to print. Every message
 * passes through EnsureLogMessageLimit before it is written. Exceptions inside both public methods
 * are caught, so callers never see a logging failure.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ObdaLin.Functions
{
    class Logger
    {
        /// <summary>
        /// Null until createEventLog succeeds. WriteException sets it back to null after a failed
        /// write, so the next call builds a new handle.
        /// </summary>
        static EventLog obdalinEventLog = null;

        /// <summary>
        /// Holds the full assembly path only briefly. After createEventLog it holds the assembly's
        /// directory, or the fixed file name when the location is empty or has no directory.
        /// </summary>
        static string _DllPath = "";

        /// <summary>
        /// Character limit on one entry. EnsureLogMessageLimit cuts longer messages to exactly this
        /// length.
        /// </summary>
        const int MaxEventLogEntryLength = 30000;

        const string _logName = "Obdalin";

        /// <summary>
        /// Does nothing once a handle exists. Exceptions are swallowed, and one thrown after
        /// construction leaves the handle set.
        /// </summary>
        static void createEventLog()
        { 
            if (obdalinEventLog == null)
            {
                try
                {
                    obdalinEventLog = new EventLog(_logName);
                    if(obdalinEventLog != null)
						_DllPath = Assembly.GetExecutingAssembly().Location;

                    // Location can be empty, for example for an assembly loaded from a byte array.
                    // Then the fixed name serves as both the source and the path.
                    if (string.IsNullOrEmpty(_DllPath))
                    {
                        _DllPath = "Obdalin.Functions.dll";
                        obdalinEventLog.Source = _DllPath;
                    }
                    else
                    {
                        // Source = name of the dll
                        obdalinEventLog.Source = Path.GetFileNameWithoutExtension(_DllPath);
                        // The full path is replaced by its directory, which WriteException prints
                        // first.
                        _DllPath = Path.GetDirectoryName(_DllPath);
                    }

                    // GetDirectoryName returns null for a root path, so the fixed name is used
                    // instead.
                    if (_DllPath == null)
                        _DllPath = "Obdalin.Functions.dll";

                }
                catch (System.Exception)
                {   //? don't try to re-log.
                }
            }
        }
        /// <summary>
        /// Writes a warning with event id 1. Empty or null messages are ignored, and nothing is
        /// written unless the "Obdalin" log already exists on the machine.
        /// </summary>
        public static void Write(string message, [CallerFilePath] string fileSource = "", [CallerMemberName] string functionName = "",
                                [CallerLineNumber] long line = 0)
        {
            if (!string.IsNullOrEmpty(message))
            {
                // Exceptions from Exists, createEventLog or WriteEntry are all swallowed here.
                try
                {
                    // write only if the event log exists
                    if (EventLog.Exists(_logName))
                    {
                        createEventLog();
                        if(obdalinEventLog != null)
                            obdalinEventLog.WriteEntry(EnsureLogMessageLimit(
									string.Format("Exception in file {0}\r\nFunctionName {1}\r\nat line{2}\r\n{3}", 
									             fileSource, 
									             functionName, 
									             line,
									             message)),
                								EventLogEntryType.Warning, 
                								1);
                    }
                }
                catch { }
            }
        }
        
		/// <summary>
		/// Writes an exception to the event log
		/// </summary>
        public static void WriteException(System.Exception ex, string file = "", [CallerFilePath] string fileSource = "", [CallerMemberName] string functionName = "",
									[CallerLineNumber] long line = 0, params string[] inputStrings)
        {
            string inputStringsList = "";
            // A null exception writes nothing.
            if (ex != null)
            {
                try
                {
                    if (EventLog.Exists(_logName))
                    {
                        createEventLog();
                        if (obdalinEventLog != null)
                        {
                            // Only the file name of the caller's source path is kept.
                            if(!string.IsNullOrEmpty(fileSource))
                                fileSource = Path.GetFileName(fileSource);

                            // A null file argument prints as an empty line instead of failing the
                            // format.
                            if (file == null)
                                file = "";

                            try
                            {
                                // When no extra arguments are passed, params supplies an empty
                                // array. The header is then still written with no items under it,
                                // and null entries are skipped.
                                if (inputStrings != null)
                                {
                                    inputStringsList = "--Function parameters--\r\n";
                                    foreach (string inputString in inputStrings)
                                    {
                                        if (inputString != null)
                                            inputStringsList += inputString + "\r\n";
                                    }
                                }

                                // The values follow in this order: the assembly directory, the
                                // caller file name, the member name, the line, the file argument,
                                // the parameter list and ex.ToString(). The entry is written as an
                                // Error with id 100.
                                obdalinEventLog.WriteEntry(EnsureLogMessageLimit(
											string.Format("Exception in file {0}\r\nFunctionName {1}\r\nat line {2}\r\n{3}\r\n{4}\r\n{5}\r\n{6}",
											             _DllPath, 
											             fileSource, 
											             functionName,
											             line,
											             file, 
											             inputStringsList, 
											             ex.ToString())), 
										            EventLogEntryType.Error, 
										            100);
							}
                 			catch
                 			{
                     			// Dropping the handle makes the next call rebuild it through
                     			// createEventLog.
                     			obdalinEventLog = null;
                 			}
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private static string EnsureLogMessageLimit(string logMessage)
        {
            // With the limit of 30000 the warning text is 44 characters long. The first 29956
            // characters are kept, then the warning is appended, giving exactly 30000.
            if (logMessage.Length > MaxEventLogEntryLength)
            {
                string warningMessage = string.Format(CultureInfo.CurrentCulture, "... | Log Message Truncated [ Limit: {0} ]", MaxEventLogEntryLength);
                logMessage = logMessage.Substring(0, (MaxEventLogEntryLength - warningMessage.Length));
                logMessage = string.Format(CultureInfo.CurrentCulture, "{0}{1}", logMessage,warningMessage);  
            }
            return logMessage;
        }

     }
}
