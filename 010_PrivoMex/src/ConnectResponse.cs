/*
 * Sends one HttpWebRequest, reads the response body, deserializes it with Json.NET into T, and
 * keeps either the response or the exception it caught. Each outcome is logged through the
 * PrivoMex instance's Globals.WriteLogTime under the calling method's name. The constructor calls
 * GetResponse at once unless autoGetResponse is false. In that case the caller must call
 * GetResponse before reading httpStatusCode, jsonObject or GetDefaultResult. GetDefaultResult then
 * turns the stored response, status and exception into a Result.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;

using Newtonsoft.Json;

namespace PrivoMex
{
    class ConnectResponse<T>
    {
        PrivoMex wbConnectInstance;

        public HttpStatusCode httpStatusCode
        {
            get {
                if (httpResponse == null)
                {
                    // With no stored response, the status comes from the response carried by a
                    // WebException, for example a 404 error. It is 0 when there is no response at
                    // all, such as after a connection failure, a non-web exception, or before
                    // GetResponse has run.
                    if (exception is WebException && ((WebException)exception).Response != null)
                        return ((HttpWebResponse)((WebException)exception).Response).StatusCode;
                    else
                        return 0;
                }
                else
                    return httpResponse.StatusCode;
            }
        }
        public HttpWebResponse httpResponse { get; private set; }
        public T jsonObject { get; private set; }
        public Exception exception { get; private set; }

        private HttpWebRequest request;
        private StringBuilder sbResponse;

        public ConnectResponse(PrivoMex wbConnectInstance, HttpWebRequest request, bool autoGetResponse = true)
        {
            this.wbConnectInstance = wbConnectInstance;
            this.request = request;
            if (autoGetResponse)
            {
                // Frame 1 is the method that called this constructor, so its name becomes the log
                // label.
                StackTrace stackTrace = new StackTrace(new StackFrame(1));
                GetResponse(stackTrace.GetFrame(0).GetMethod().Name);
            }
        }

        /// <summary>
        /// Create HttpWebResponse
        /// Fill jsonObject from HttpWebResponse
        /// </summary>
        public bool GetResponse(string methodName= null)
        {
            if (string.IsNullOrEmpty(methodName)) {
                // Frame 0 is GetResponse itself, so frame 2 is two calls above it, the caller of
                // whoever called GetResponse.
                StackTrace stackTrace = new StackTrace(new StackFrame(2));
                methodName = stackTrace.GetFrame(0).GetMethod().Name;
            }
            

            try
            {
                httpResponse = (HttpWebResponse)request.GetResponse();

                Stream dataStream = httpResponse.GetResponseStream();
                string sResponse = "";
                using (StreamReader reader = new StreamReader(dataStream))
                {
                    sbResponse = new StringBuilder();
                    while (!reader.EndOfStream)
                    {
                        // ReadLine strips line breaks, so the lines are joined with no separator.
                        // This joined text is also what GetDefaultResult returns as Id.
                        sbResponse.Append(reader.ReadLine());
                    }

                    sResponse = sbResponse.ToString();

                    JsonSerializer serializer = new JsonSerializer();
                    StringReader sr = new StringReader(sResponse);

                    // If deserialization throws, the general catch records it, but httpResponse is
                    // already set, so httpStatusCode still reports the real status alongside the
                    // exception.
                    jsonObject = (T)serializer.Deserialize(sr, typeof(T));

                }

                wbConnectInstance.Globals.WriteLogTime(methodName, LogTimeConst.ResponseTreated, sResponse);
                return exception == null;
            }
            catch (WebException exc)
            {
                exception = exc;
                if (exc.Response == null)
                    wbConnectInstance.Globals.WriteLogTime(methodName, LogTimeConst.WebException, exc.Message);
                else
                    wbConnectInstance.Globals.WriteLogTime(methodName, LogTimeConst.WebException, $"{exc.Message} - Status code : { ((HttpWebResponse)exc.Response).StatusCode}");
                return false;
            }
            catch (Exception ex)
            {
                exception = ex;
                wbConnectInstance.Globals.WriteLogTime(methodName, LogTimeConst.Exception, ex.Message);
                return false;
            }
            finally
            {
                // Runs on success and on failure, closing whichever response was obtained. For a
                // WebException, httpResponse stays null, so its own response is not closed here.
                if (httpResponse != null)
                {
                    httpResponse.Close();
                    wbConnectInstance.Globals.WriteLogTime(methodName, "Close response","");
                }
            }
        }

        /// <summary>
        /// Create basic result based on the http response status code and elements
        /// </summary>
        /// <returns></returns>
        public Result GetDefaultResult()
        {
            Result result = new Result();
            if (exception == null)
            {
                // Example: status 200 with no exception gives IsSuccess true and the raw body as
                // Id. Any other status with no exception, including 0 when GetResponse never ran,
                // gives a failure with that code and "Unknow error".
                if (httpStatusCode == HttpStatusCode.OK)
                {
                    result.IsSuccess = true;
                    if (httpResponse != null)
                        result.Id = sbResponse.ToString();
                }
                else
                {
                    result.IsSuccess = false;
                    result.ErrorCode = (int)httpStatusCode;
                    result.ErrorMessage = "Unknow error";
                }

            }
            else
            {
                result.IsSuccess = false;
                // ErrorCode here is 0 when the exception carried no HTTP response.
                result.ErrorCode = (int)httpStatusCode;
                result.ErrorMessage = exception.Message;
            }
            return result;
        }
    }
}
