using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CydaLin
{
    /// <summary>
    /// COM-exposed facade. The log file settings must be set before Initialize, because Initialize
    /// reads them only once.
    /// </summary>
    [ComVisible(true)]
    [Guid("AC725FE3-FB70-4ABD-A7D3-7E3C781D77C8")]
    public class CydaLin : ICydaLin
    {
        /// <summary>
        /// Not read by any method in this class.
        /// </summary>
        private Logger.Log _Log = new Logger.Log();

        #region Public Method
        /// <summary>
        /// Set LogFileName to log4net configuration 
        /// </summary>
        /// <param name="logFileName"></param>
        public void SetLogFileName(string logFileName)
        {
            // Has no effect until the next Initialize call. Settings are static, so they are
            // shared by every instance in the process.
            Logger.LogFileName = logFileName;
        }

        /// <summary>
        /// Set LogPattern to log4net configuration 
        /// </summary>
        /// <param name="logPattern"></param>
        public void SetLogPattern(string logPattern)
        {
            Logger.LogPattern = logPattern;
        }

        /// <summary>
        /// Initialize logger 
        /// </summary>
        /// <param name="logPath"></param>
        public void Initialize(string logPath)
        {
            // Resets and reconfigures log4net for the whole process, not only for this instance.
            Logger.Initialize(logPath);
        }

        /// <summary>
        /// Write log by types
        /// </summary>
        /// <param name="logMessage"></param>
        public void Write(TypeLog typeLog, string logMessage)
        {
            // Every level is logged under the CydaLin type. A TypeLog value not listed is dropped
            // without a message.
            switch (typeLog)
            {
                case TypeLog.Debug:
                    Logger.Debug<CydaLin>(logMessage);
                    break;
                case TypeLog.Info:
                    Logger.Info<CydaLin>(logMessage);
                    break;
                case TypeLog.Warning:
                    Logger.Warn<CydaLin>(logMessage);
                    break;
                case TypeLog.Error:
                    Logger.Error<CydaLin>(logMessage);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Write log by types
        /// </summary>
        /// <param name="_logObject"></param>
        public void WriteOcr(TypeLog typeLog, CydaLinOcr logOcr)
        {
            // Serializes the whole OCR object tree, including null fields, and writes it as one
            // line at the chosen level.
            string _json = Newtonsoft.Json.JsonConvert.SerializeObject(logOcr);
            Write(typeLog, _json);
        }

        /// <summary>
        /// Dispose log
        /// </summary>
        public void Dispose()
        {
            // Static shutdown: it stops logging for every instance. Initialize must run again
            // before further writes go to the file.
            Logger.Dispose();
        }

        #endregion Public Method
    }
}
