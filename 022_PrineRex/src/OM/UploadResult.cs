using System.Collections.Generic;

namespace PrineRex.OM
{
    /// <summary>
    /// Upload response with one entry per posted file.
    /// </summary>
    public class UploadResult : List<UploadResult.FileResult>
    {
        public class FileResult
        {
            /// <summary>
            /// name of file depot from post
            /// </summary>
            public string name;
            /// <summary>
            /// date if error
            /// </summary>
            public string error_message;
            /// <summary>
            /// true depot checked and ready to process
            /// </summary>
            public int error;

            /// <summary>
            /// Stored file. It may be null when error is set.
            /// </summary>
            public File file;
        }
    }
}
