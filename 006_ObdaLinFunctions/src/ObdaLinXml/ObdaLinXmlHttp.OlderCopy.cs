/*
 * Mimics an XMLHttpRequest-style object on top of HttpWebRequest. Open creates a request, or
 * reuses an unsent one for the same URL, and SetRequestHeader fills it in. Send writes an optional
 * body, waits for the response synchronously and stores its text, status, description and headers
 * in fields that the read-only properties and header getters return. Open must come before
 * SetRequestHeader and Send: without a request, headers are skipped and Send ends in its catch
 * block.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace ObdaLin.Functions.ObdaLinXml {
    public class ObdaLinXmlHttp : _ObdaLinXmlHttp {
        protected HttpWebRequest _myWebRequest;
        protected bool _requestAsync;
        protected string _statusText;
        protected string _responseText;
        /// <summary>
        /// Set to 0 at the start of Send and to 4 only after a response has been read in full; no
        /// other value is assigned.
        /// </summary>
        protected int _readyState;
        protected object _reponseStream;
        /// <summary>
        /// Stays 0 from Open until a response arrives, so a failed Send leaves it at 0.
        /// </summary>
        protected int _status;
        /// <summary>
        /// Set by Send so the next Open creates a new request, since a sent HttpWebRequest cannot
        /// be reused.
        /// </summary>
        protected bool _requestSent;
        private WebHeaderCollection _responseHeaders;

        private bool _disposed;

        public void Abort() {
            try {
                if(_myWebRequest != null) _myWebRequest.Abort();
            }
            catch(Exception ex) {
                Logger.WriteException(ex);
            }
        }

        public bool RequestAsync {
            get { return _requestAsync; }
        }

        public string StatusText {
            get { return _statusText; }
        }

        public string ResponseText {
            get { return _responseText; }
        }

        public int ReadyState {
            get { return _readyState; }
        }

        public void Open(string method, string url, bool async) {
            try {
                // The request object is reused when the URL is unchanged and it was not sent yet,
                // so its headers carry over to the next call.
                if(_myWebRequest == null || _requestSent || (_myWebRequest.RequestUri.OriginalString != url)) {
                    _myWebRequest = (HttpWebRequest)WebRequest.CreateHttp(url);
                    _requestSent = false;
                }
                _myWebRequest.Method = method;
                _requestAsync        = async;
                // Timeout is in milliseconds, so GetRequestStream and GetResponse give up after
                // three seconds.
                _myWebRequest.Timeout = 3000;
                _status = 0;
            }
            catch(Exception ex) {
                Logger.WriteException(ex, "", method, url, async.ToString());
            }
        }

        public void SetRequestHeader(string name, string value) {
            if(_myWebRequest == null) {
                return;
            }
            try {
                switch(name.ToLower()) {
                    // Only the host part of the value, parsed as an absolute URI, is used, so the
                    // value must carry a scheme; a bare host name fails to parse and the header is
                    // not set.
                    case "host":
                        var uri = new Uri(value);
                        _myWebRequest.Host = uri.Host;
                        break;       
                    // Content-Type, Accept, User-Agent and Referer are restricted headers that
                    // have to be set through their properties.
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
                        // Other restricted headers make Headers.Add throw. The error is logged
                        // and the header is skipped.
                        default:
                        _myWebRequest.Headers.Add(name, value);
                        break;
                }
            }
            catch(Exception ex) {
                Logger.WriteException(ex, "", name, value);
            }
        }

        public string GetAllResponseHeaders() {
            if(_myWebRequest == null || _responseHeaders == null) {
                return "";
            }
            try {
                // These are the headers of the last response. The same applies to
                // GetResponseHeader.
                return _responseHeaders.ToString();
            }
            catch(Exception ex) {
                Logger.WriteException(ex);
                return "";
            }
        }

        public string GetResponseHeader(string strHeader) {
            if(_myWebRequest == null || _responseHeaders == null) return "";
            try {
                return _responseHeaders[strHeader];
            }
            catch(Exception ex) {
                Logger.WriteException(ex, "", strHeader);
            }
            return "";
        }

        public void Send(string message = "") {
            _readyState = 0; 
            // Set before the try, so even a failed Send makes the next Open build a fresh request.
            _requestSent = true;
            _responseHeaders = null;
            try {
                // A body is written only when it has non-whitespace text; it is encoded as ASCII,
                // so characters outside that range go out as question marks.
                if(!String.IsNullOrWhiteSpace(message)) {
                    StreamWriter streamWriter = new StreamWriter(_myWebRequest.GetRequestStream(),
                        Encoding.ASCII);
                    streamWriter.Write(message);
                    streamWriter.Close();
                }

                _responseText = "";
                // GetResponse throws WebException for error status codes such as 404, so those end
                // in the catch block with _status and _readyState both left at 0.
                var webResponse = (HttpWebResponse)_myWebRequest.GetResponse();
                _responseHeaders = webResponse.Headers;
                // The stream is kept for ResponseStream but has already been read to the end
                // and closed below.
                _reponseStream = webResponse.GetResponseStream();
                // The body is decoded as ASCII whatever charset the response declares.
                var streamReader = new StreamReader((Stream)_reponseStream, Encoding.ASCII);
                _responseText += streamReader.ReadToEnd();
                _statusText = webResponse.StatusDescription;
                _readyState = 4; 
                _status = (int)webResponse.StatusCode;
                webResponse.Close();
            }
            catch(Exception ex) {
                
                // StatusText becomes KO followed by the exception's HResult and message, which
                // marks a failed Send apart from Status.
                _statusText = String.Format("KO: {0} - {1} ", ex.HResult, ex.Message );
                Logger.WriteException(ex, "", message);
            }
        }
        public string ResponseBody {
            get { return _responseText; }
        }

        public object ResponseStream {
            get {
                if(_myWebRequest == null) return null;
                return _reponseStream;
            }
        }

        /// <summary>
        /// Returns the response text as a string; no document is parsed.
        /// </summary>
        public object ResponseXML {
            get { return _responseText; }
        }

        public int Status {
            get { return _status; }
        }

        /// <summary>
        /// Only drops the request reference and sets the flag; a second call just repeats
        /// SuppressFinalize.
        /// </summary>
        public void Dispose() {
            try {
                if(!_disposed) {
                    _myWebRequest = null;
                    _disposed     = true;
                }
                GC.SuppressFinalize(this);
            }
            catch(Exception ex) {
                Logger.WriteException(ex);
            }
        }
    }
}
