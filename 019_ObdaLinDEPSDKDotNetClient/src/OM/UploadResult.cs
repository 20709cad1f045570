using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// An upload result model used when created a batch and uploading files.
    /// </summary>
    public class UploadResult : List<UploadResult.FileResult>
    {
        public UploadResult() : base()
        { }

        public class FileResult
        {
            public string name;
            public string error_message;
            /// <summary>
            /// Code of the per-file failure; file stays unset when the upload failed.
            /// </summary>
            public int error;
            public File file;

            public FileResult() : base()
            { }
        }
    }
}
