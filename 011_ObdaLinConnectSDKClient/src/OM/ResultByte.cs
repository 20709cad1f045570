/*
 * Holds a binary response body with its content type and file name, read back through Value(). The
 * byte[] constructor sets only data and status, leaving the inherited result string null.
 */
using System.Net;

namespace ObdaLin.Connect.SDK.Client.OM
{
    /// <summary>
    /// Byte format result
    /// </summary>
    public class ResultByte : Result
    {
        protected byte[] data;
        public string content_type;
        public string filename;

        public ResultByte()
        {
        }

        public ResultByte(HttpStatusCode status, string result) : base(status, result)
        {
        }

        public ResultByte(HttpStatusCode status, byte[] result)
        {
            this.data = result;
            this.status = status;
        }

        public byte[] Value()
        {
            return this.data;
        }
    }
}
