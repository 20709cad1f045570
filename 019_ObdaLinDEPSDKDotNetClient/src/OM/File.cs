/*
 * Record for one file within a batch: name, extension, a single checksum plus a string-keyed map
 * of checksums, a long length, a checked flag, thumbnail URI and free-form JSON metadata.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A file model
    /// </summary>
    public class File
    {
        #region Properties

        public string id;
        public string batch_id;
        public string name;
        public string extension;
        public string checksum;
        public Dictionary<string, string> checksums;
        public long length;
        public bool is_checked;
        public string thumbnail_uri;

        public JObject metadata;
        public DateTime creationtime;
        #endregion

        public File() : base()
        { }
    }
}
