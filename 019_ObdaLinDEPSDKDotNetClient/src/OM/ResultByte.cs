using System.Net;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A response result model that can use a string and a byte array.
    /// </summary>
    public class ResultByte : Result
    {
        protected byte[] data;
        public string content_type;
        public string filename;
        public ResultByte() : base()
        { }
        public ResultByte(HttpStatusCode status, string result) : base(status, result)
        { }
        /// <summary>
        /// Byte responses leave result null, so Value&lt;T&gt; and Error have nothing to parse.
        /// </summary>
        public ResultByte(HttpStatusCode status, byte[] result) : base()
        {
            this.data = result;
            this.status = status;
        }


        /// <summary>
        /// Hides the generic Value&lt;T&gt;; it returns the raw bytes, which are null for a string
        /// response.
        /// </summary>
        public byte[] Value()
        {
            return data;
        }
    }
}
