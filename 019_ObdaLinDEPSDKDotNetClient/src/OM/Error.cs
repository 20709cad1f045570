/*
 * Server error payloads: Error holds the HTTP status, numeric codes and a message, and ErrorRetry
 * adds a retry delay used for status 429 replies built by Result.Error.
 */
using System.Net;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A Server response Error model
    /// </summary>
    public class ErrorRetry : Error
    {
        public int retry_time;
        public int RetryTime()
        {
            // Zero, also the value when the field was never set, falls back to 60; any other
            // value, e.g. 15, is returned unchanged.
            if (this.retry_time == 0) return 60;
            return this.retry_time;
        }
    }

    /// <summary>
    /// A Server response Error model
    /// </summary>
    public class Error
    {
        public HttpStatusCode status_code;
        public int message_code;
        public int error_code;
        public string error_message;

        public Error() : base()
        { }

        public Error(int code, string message) : base()
        {
            this.error_code = code;
            this.error_message = message;
        }
    }
}
