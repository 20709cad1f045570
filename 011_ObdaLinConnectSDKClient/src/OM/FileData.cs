/*
 * Bundles a file's name, bytes and optional headers. The ResultByte constructor copies bytes and
 * filename from a binary response and adds a Content-Type header taken from it.
 */
using System.Collections.Generic;

namespace ObdaLin.Connect.SDK.Client.OM
{
    public class FileData
    {
        public string name;
        public byte[] data;
        public Dictionary<string, string> headers;

        public FileData()
        {
        }

        public FileData(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        public FileData(ResultByte result)
        {
            // A null result leaves every field null, headers included.
            if (result == null)
            {
                return;
            }

            this.data = result.Value();
            this.name = result.filename;

            this.headers = new Dictionary<string, string>();
            this.headers.Add("Content-Type", result.content_type);
        }
    }
}
