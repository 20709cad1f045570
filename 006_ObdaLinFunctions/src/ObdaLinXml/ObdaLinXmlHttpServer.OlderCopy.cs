/*
 * Derives from ObdaLinXmlHttpRequest and adds a server-style interface whose SetTimeouts stores
 * resolve, connect, send and receive timeouts in private fields, in that argument order.
 */
using System.Net;

namespace ObdaLin.Functions.ObdaLinXml {
    public class ObdaLinXmlHttpServer : ObdaLinXmlHttpRequest, _ObdaLinXmlHttpServer {
        private WebResponse _myResponse;

        /// <summary>
        /// The four timeout fields are set only by SetTimeouts and stay zero until it is called.
        /// </summary>
        private int _resolveTimeout;
        private int _connectTimeout;
        private int _sendTimeout;
        private int _receiveTimeout;

        public ObdaLinXmlHttpServer() { }

        public void SetTimeouts(int resolveTimeout, int connectTimeout, int sendTimeout, int receiveTimeout) {
            _resolveTimeout = resolveTimeout;
            _connectTimeout = connectTimeout;
            _sendTimeout    = sendTimeout;
            _receiveTimeout = receiveTimeout;
        }

        public string GetOption(ObdaLinXmlHttpServerOption option) {
            return "";
        }

        public void SetOption(ObdaLinXmlHttpServerOption option, object value) {
        }

        public bool WaitForResponse(int timeout) {
            return true;
        }
    }
}
