/*
 * COM contract for logging: file name and pattern setters, Initialize with a path, and writes of
 * text or OCR records at a TypeLog level.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("43A8B813-4D2C-4C07-1981-045FF2ED8CE0")]
    public interface ICydaLin 
    {
        void SetLogFileName(string logFileName);
        void SetLogPattern(string logPattern);
        void Initialize(string logPath);
        void Write(TypeLog typeLog, string logMessage);
        void WriteOcr(TypeLog typeLog, CydaLinOcr logOcr);

        void Dispose();
    }
}
