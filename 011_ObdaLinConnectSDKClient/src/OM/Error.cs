/*
 * Holds an API error's HTTP status, numeric code, message and retry delay, which Result.Error
 * fills in; IsTooManyRequests checks for the standard status 429.
 */
using System.Net;

namespace ObdaLin.Connect.SDK.Client.OM
{
    public class Error
    {
        public HttpStatusCode status_code;
        public int code;
        public string message;

        public int RetryTime = 0;

        public Error()
        {
        }

        public Error(int code, string message)
        {
            this.code = code;
            this.message = message;
        }

        public bool IsTooManyRequests()
        {
            return this.status_code == (HttpStatusCode)429;
        }
    }
}
