// Stand-in for ADODB.Stream (Microsoft ActiveX Data Objects), because that COM library can't be had here.
// Only what 024 LinkToCW calls on the stream CDO.Message.GetStream() returns: SaveToFile and Close.
using System;
using System.IO;
using System.Text;

namespace ADODB
{
    public enum SaveOptionsEnum
    {
        adSaveCreateNotExist = 1,
        adSaveCreateOverWrite = 2
    }

    public class Stream
    {
        private readonly StringBuilder _text = new StringBuilder();
        private bool _closed;

        internal void WriteText(string text)
        {
            _text.Append(text);
        }

        public void SaveToFile(string FileName, SaveOptionsEnum Options = SaveOptionsEnum.adSaveCreateNotExist)
        {
            if (_closed) throw new InvalidOperationException("Operation is not allowed when the object is closed.");
            if (Options != SaveOptionsEnum.adSaveCreateOverWrite && File.Exists(FileName))
                throw new IOException("Write to file failed: " + FileName + " exists.");
            File.WriteAllText(FileName, _text.ToString(), Encoding.ASCII);
        }

        public void Close()
        {
            _closed = true;
        }
    }
}
