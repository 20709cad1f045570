/*
 * Adds a server-style surface on top of ObdaLinXmlHttpRequest and keeps four timeouts, one each
 * for name resolution, connecting, sending and receiving, in private fields.
 */
using System;
using System.Net;

namespace ObdaLin.Functions.ObdaLinXml
{
    public class ObdaLinXmlHttpServer : ObdaLinXmlHttpRequest, _ObdaLinXmlHttpServer
    {
        private WebResponse _myResponse;


        // std timeouts
        int _resolveTimeout;
        int _connectTimeout;
        int _sendTimeout;
        int _receiveTimeout;

        public ObdaLinXmlHttpServer()
        {
        }

        /// <summary>
        /// Stores the four values exactly as passed, with no range check; each call overwrites all
        /// four.
        /// </summary>
        public void SetTimeouts(int resolveTimeout, int connectTimeout, int sendTimeout, int receiveTimeout)
        {

            _resolveTimeout = resolveTimeout;
            _connectTimeout = connectTimeout;
            _sendTimeout = sendTimeout;
            _receiveTimeout = receiveTimeout;
        }

        public string GetOption(ObdaLinXmlHttpServerOption option)
        {
            return "";
        }
        public void SetOption(ObdaLinXmlHttpServerOption option, Object value)
        {
        }

        public bool WaitForResponse(int timeout)
        {
            return true;
        }


    }
}
