using System;
using System.IO;

namespace WindowsFormsApplication1
{
  /// <summary>
  /// The export's timing log: one time-stamped line a call, in FAIA.log in the temp folder.
  /// CloseFile ends a run; the next LogTime opens the file again.
  /// </summary>
  internal static class Log
  {
    private static StreamWriter m_File;
    private static readonly object m_Lock = new object();

    public static void LogTime(string strMessage)
    {
      lock (m_Lock)
      {
        if (m_File == null)
          m_File = new StreamWriter(Path.Combine(Path.GetTempPath(), "FAIA.log"), true);
        m_File.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t" + strMessage);
      }
    }

    public static void CloseFile()
    {
      lock (m_Lock)
      {
        if (m_File != null)
          m_File.Close();
        m_File = null;
      }
    }
  }
}
