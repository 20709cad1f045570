using System.Net;

namespace PrineRex.OM
{
    /// <summary>
    /// Error body of the service. status_code is copied from the HTTP response by Result.Error.
    /// </summary>
    public class Error
    {
        /// <summary>
        /// Non sérialisé, retranscrit à partir du header
        /// </summary>
        public HttpStatusCode status_code;

        /// <summary>
        /// Déprécié
        /// </summary>
        public int message_code;

        /// <summary>
        /// exemple: 4000001
        /// </summary>
        public int error_code;

        /// <summary>
        /// exemple: bad field
        /// </summary>
        public string error_message;

        /// <summary>
        /// Used by JSON deserialization.
        /// </summary>
        public Error()
        {

        }

        /// <summary>
        /// Builds a client-side error. status_code keeps its default value of 0 in this case.
        /// </summary>
        public Error(int code, string message)
        {
            this.error_code = code;
            this.error_message = message;
        }
    }
}
