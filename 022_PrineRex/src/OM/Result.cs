/*
 * HTTP status plus raw response body. Value deserializes the body to T, and Error deserializes it
 * to an Error stamped with the status.
 */
using System.Net; 

namespace PrineRex.OM
{
    public class Result
    {
        public HttpStatusCode status;
        public string result;

        public Result()
        {

        }

        public Result(HttpStatusCode status, string result)
        {
            this.status = status;
            this.result = result;
        }

        public T Value<T>()
        {
            return Tools.JTools.Deserialize<T>(this.result);
        }

        public Error Error()
        {
            var error = Tools.JTools.Deserialize<Error>(this.result);
            // The error is null when the body is empty or not valid JSON, since JTools.Deserialize
            // swallows failures; no status is set then.
            if (error != null)
                error.status_code = this.status;
            return error;
        }
    }
}
