/*
 * Sends one HTTP request at a time through HttpWebRequest, in an open, set headers, send sequence.
 * Open creates or reuses the request and sets the method and a fixed timeout. SetRequestHeader
 * routes each header to a typed property or the header collection, and does nothing before Open.
 * Send writes the body, reads the response synchronously and stores status, headers and text in
 * fields that the getters return. The async flag is only stored and reported by RequestAsync.
 * Errors are logged rather than thrown, and Send also records them in StatusText.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace ObdaLin.Functions.ObdaLinXml
{
    public class ObdaLinXmlHttp : _ObdaLinXmlHttp
    {
        /// <summary>
        /// Current request; Open reuses or replaces it and Dispose drops it.
        /// </summary>
        protected HttpWebRequest _myWebRequest;
        protected bool _requestAsync;
        protected string _statusText;
        protected string _responseText;
        /// <summary>
        /// Set to 0 at the start of each Send and to 4 once a response has been read; no other
        /// values are assigned.
        /// </summary>
        protected int _readyState;
        protected System.Object _reponseStream;
        /// <summary>
        /// HTTP status code of the last response read; Open resets it to 0.
        /// </summary>
        protected int _status;
        /// <summary>
        /// Marks that Send ran on the current request object, so the next Open creates a fresh one.
        /// </summary>
        protected bool _requestSent;
        /// <summary>
        /// Headers of the last response; null until Send receives one, so the header getters return
        /// empty strings until then.
        /// </summary>
        private WebHeaderCollection _responseHeaders;

        public void Abort()
        {
            try
            {
                if (_myWebRequest != null)
                    _myWebRequest.Abort();
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, "");
            }
        }
        public bool RequestAsync
        {
            get
            {
                return _requestAsync;
            }
        }
        public string StatusText
        {
            get
            {
                return _statusText;
            }
        }
        public string ResponseText
        {
            get
            {
                return _responseText;
            }
        }
        public int ReadyState
        {
            get
            {
                return _readyState;
            }
        }

        public void Open(string method, string url, bool async)
        {
            try
            {
                // Reopening the same URL before Send keeps the existing request object and the headers
                // already set on it; a different URL or a request already sent creates a new one.
                if (_myWebRequest == null || _requestSent || _myWebRequest.RequestUri.OriginalString != url)
                {
                    _myWebRequest = WebRequest.CreateHttp(url);
                    _requestSent = false;
                }
                _myWebRequest.Method = method;
                _requestAsync = async;
                // Timeout is in milliseconds, so each request waits at most three seconds,
                // whatever the caller wanted.
                _myWebRequest.Timeout = 3000;
                _status = 0;
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, "", inputStrings: new[] { method, url, async.ToString() });
            }
        }
        public void SetRequestHeader(string name, string value)
        {
            if (_myWebRequest == null) return;
            try
            {
                // Header names match without regard to case. Host, Content-Type, Accept,
                // User-Agent and Referer go through the request's typed properties because
                // HttpWebRequest rejects them in its Headers collection.
                switch (name.ToLower())
                {
                    case "host":
                        System.Uri uri = new Uri(value);
                        _myWebRequest.Host = uri.Host;

                        break;
                    case "content-type":
                        _myWebRequest.ContentType = value;
                        break;
                    case "accept":
                        _myWebRequest.Accept = value;
                        break;
                    case "user-agent":
                        _myWebRequest.UserAgent = value;
                        break;
                    case "referer":
                        _myWebRequest.Referer = value;
                        break;
                    default:
                        // Any other name is added, so a second call with the same name adds
                        // another value rather than replacing it; restricted names not listed
                        // above throw and are logged.
                        _myWebRequest.Headers.Add(name, value);
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, "", name, value);
            }
        }

        public string GetAllResponseHeaders()
        {
            if (_myWebRequest == null || _responseHeaders == null) return "";
            try
            {
                return _responseHeaders.ToString();
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, ""); return "";
            }
        }
        public string GetResponseHeader(string strHeader)
        {
            if (_myWebRequest == null || _responseHeaders == null) return "";
            try
            {
                // A header missing from the response gives null here, not an empty string.
                return _responseHeaders[strHeader];
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, "", strHeader);
            }
            return "";
        }

        public void Send(string message = "")
        {
            // State is cleared before the attempt, so a failure leaves ReadyState 0 and no
            // headers, and the request counts as used even then.
            _readyState = 0;
            _requestSent = true;
            _responseHeaders = null;
            try
            {
                // A body is written only when the message has non-whitespace text; ASCII encoding
                // turns each non-ASCII character into a question mark.
                if (!string.IsNullOrWhiteSpace(message))
                {
                    StreamWriter writer = new StreamWriter(_myWebRequest.GetRequestStream(), Encoding.ASCII);
                    writer.Write(message);
                    writer.Close();
                }
                _responseText = "";
                // HttpWebRequest throws a WebException on timeouts and non-success status codes,
                // so those reach the catch block, where Status keeps its earlier value, 0 after
                // Open.
                HttpWebResponse response = (HttpWebResponse)_myWebRequest.GetResponse();
                _responseHeaders = response.Headers;
                // The stream is read to its end below and the response is then closed, so
                // ResponseStream hands out that consumed stream.
                _reponseStream = response.GetResponseStream();
                StreamReader reader = new StreamReader((Stream)_reponseStream, Encoding.ASCII);
                _responseText += reader.ReadToEnd();
                _statusText = response.StatusDescription;
                _readyState = 4;
                _status = (int)response.StatusCode;
                response.Close();
            }
            catch (System.Exception ex)
            {
                // The text is KO:, the exception's HResult, a dash and its message, with a
                // trailing space.
                _statusText = string.Format("KO: {0} - {1} ", ex.HResult, ex.Message);
                Logger.WriteException(ex, "", message);
            }
        }

        public string ResponseBody
        {
            get
            {
                return _responseText;
            }
        }
        public System.Object ResponseStream
        {
            get
            {
                if (_myWebRequest == null) return null;
                return _reponseStream;
            }
        }
        /// <summary>
        /// Returns the same raw text as ResponseText and ResponseBody; nothing is parsed.
        /// </summary>
        public System.Object ResponseXML
        {
            get
            {
                return _responseText;
            }
        }
        public int Status
        {
            get
            {
                return _status;
            }
        }

        /// <summary>
        /// Only drops the request reference and does not abort it; a later Open sees no request and
        /// creates one, so the object stays usable.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (!_disposed)
                {

                    _myWebRequest = null;
                    _disposed = true;
                }
                GC.SuppressFinalize(this);
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, "");
            }
        }

        private bool _disposed = false;
    }
}
