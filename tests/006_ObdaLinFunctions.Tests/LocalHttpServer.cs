/*
 * Runs a one-handler HTTP server on a free loopback port. The constructor picks the port, starts
 * an HttpListener and launches a background thread. That thread serves one request at a time and
 * records its method and body before the handler writes the response.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ObdaLin.Functions.Tests
{
    /// <summary>A small HTTP server on 127.0.0.1 for the tests; the handler answers each request.</summary>
    sealed class LocalHttpServer : IDisposable
    {
        public delegate void Handler(HttpListenerRequest request, string body, HttpListenerResponse response);

        readonly HttpListener listener = new HttpListener();
        readonly Handler handler;
        public string Url { get; }
        public string LastBody { get; private set; }
        public string LastMethod { get; private set; }

        public LocalHttpServer(Handler handler)
        {
            this.handler = handler;
            // Binding to port 0 lets the system choose a free port, which is read and released so
            // the HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            // The thread is a background thread, so this loop does not keep the test process
            // alive.
            new Thread(Loop) { IsBackground = true }.Start();
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, and returning then ends the
                // loop.
                try { context = listener.GetContext(); }
                catch { return; }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                // These are set before the handler runs, so a test that reads them after its
                // request completes sees that request.
                LastMethod = context.Request.HttpMethod;
                LastBody = body;
                handler(context.Request, body, context.Response);
                // Closing sends the response; the handler only writes into it.
                context.Response.Close();
            }
        }

        public static void Write(HttpListenerResponse response, int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            // The length comes from the encoded bytes, not the character count, so non-ASCII text
            // is measured correctly.
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
