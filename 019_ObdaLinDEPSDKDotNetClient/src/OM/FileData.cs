/*
 * In-memory file for transfer: a name, its bytes and optional headers. It can be built from a
 * ResultByte response, from a name and byte array, or by reading a path from disk.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A http file send by the client
    /// </summary>
    public class FileData
    {
        public string name;
        public byte[] data;

        public Dictionary<string, string> headers;

        public FileData() : base()
        { }

        public FileData(ResultByte result) : base()
        {
            // A null result leaves every field null instead of throwing.
            if (result == null) return;

            this.data = result.Value();
            this.name = result.filename;

            this.headers = new Dictionary<string, string>();
            // Only the content type becomes a header; the filename goes to name.
            this.headers.Add("Content-Type", result.content_type);
        }

        public FileData(string name, byte[] data) : base()
        {
            this.name = name;
            this.data = data;
        }

        public FileData(string path) : base()
        {
            // A missing path leaves data and name null rather than raising an error.
            if (System.IO.File.Exists(path) == false) return;

            this.data = System.IO.File.ReadAllBytes(path);
            this.name = new FileInfo(path).Name;
        }
    }
}
