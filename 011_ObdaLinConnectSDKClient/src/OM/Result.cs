/*
 * Wraps a raw HTTP response, with its status, body string and rate-limit info, and offers helpers
 * that deserialize the body through JTools into a value, an envelope's data, a paged array, its
 * first item or an Error.
 */
using System.Net;
using ObdaLin.Connect.SDK.Client.Tools;

namespace ObdaLin.Connect.SDK.Client.OM
{
    public class Result
    {
        public RateLimiting Limiting;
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
            return JTools.Deserialize<T>(this.result);
        }

        /// <summary>
        /// Unwraps the data member of a data/error envelope, giving default(T) when the body yields
        /// null.
        /// </summary>
        public T Data<T>()
        {
            IData<T> data = JTools.Deserialize<IData<T>>(this.result);
            return data != null ? data.data : default(T);
        }

        /// <summary>
        /// Attaches meta.cursor to the array so the cursor travels with the items; returns null
        /// when the body yields null.
        /// </summary>
        public Array<T> Array<T>()
        {
            IArray<T> result = JTools.Deserialize<IArray<T>>(this.result);
            if (result != null)
            {
                if (result.data != null && result.meta != null)
                {
                    result.data.Cursor = result.meta.cursor;
                }

                return result.data;
            }

            return null;
        }

        /// <summary>
        /// Gives default(T) when the body, its data array or its first element is missing.
        /// </summary>
        public T First<T>()
        {
            IArray<T> array = JTools.Deserialize<IArray<T>>(this.result);
            if (array != null && array.data != null && array.data.Count > 0)
            {
                return array.data[0];
            }

            return default(T);
        }

        /// <summary>
        /// Never returns null: a fresh Error is built when the body or its error member is absent,
        /// and status and RetryTime are always set, with RetryTime 0 when Limiting is null.
        /// </summary>
        public Error Error()
        {
            IData<Error> data = JTools.Deserialize<IData<Error>>(this.result);
            if (data != null)
            {
                if (data.error == null)
                {
                    data.error = new Error();
                }

                data.error.status_code = this.status;
                data.error.RetryTime = this.Limiting == null ? 0 : this.Limiting.RetryTime;
                return data.error;
            }

            return new Error()
            {
                status_code = this.status,
                RetryTime = this.Limiting == null ? 0 : this.Limiting.RetryTime
            };
        }
    }
}
