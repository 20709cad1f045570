using System.Net;

namespace PrineRex.OM
{
    /// <summary>
    /// Response whose body may be binary. Value() returns the bytes, and Result.result holds text
    /// bodies.
    /// </summary>
    public class ResultByte : Result
    {
        protected byte[] data;
        
        /// <summary>
        /// Content type du fichier si result est de type octet
        /// </summary>
		public string content_type;
        
        /// <summary>
        /// Nom du fichier si result est de type octet
        /// </summary>
		public string filename;

        public ResultByte()
        {

        }

        public ResultByte(HttpStatusCode status, string result) : base(status, result)
        {
        }

        /// <summary>
        /// The text body stays null, so Error() returns null for byte responses.
        /// </summary>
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
