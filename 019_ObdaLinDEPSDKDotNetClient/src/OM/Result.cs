/*
 * Raw HTTP reply: a status code plus body text, with helpers that deserialize the body as T, as
 * List<T> or as an Error. Error() picks ErrorRetry for status 429 so the retry delay is kept.
 */
using System.Net;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A response result model
    /// </summary>
    public class Result
    {
        public HttpStatusCode status;
        public string result;

        public Result() : base()
        { }

        public Result(HttpStatusCode status, string result) : base()
        {
            this.status = status;
            this.result = result;
        }

        public bool IsTooManyRequests()
        {
            return this.status == (HttpStatusCode)429;
        }

        public T Value<T>()
        {
            return JTools.Deserialize<T>(this.result);
        }

        /// <summary>
        /// The body must be a JSON array for this to yield a list.
        /// </summary>
        public System.Collections.Generic.List<T> List<T>()
        {
            return JTools.Deserialize<System.Collections.Generic.List<T>>(this.result);
        }

        public Error Error()
        {
            Error error = null;
            if (this.IsTooManyRequests() == true)
            {
                error = JTools.Deserialize<ErrorRetry>(this.result);
            }
            else
            {
                error = JTools.Deserialize<Error>(this.result);
            }

            // If deserialization yields null, a blank Error is created so the status is still
            // reported.
            if (error == null)
            {
                error = new Error();
            }
            // The HTTP status overrides any status_code present in the body.
            error.status_code = this.status;

            return error;
        }

    }
}
