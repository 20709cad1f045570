// Stand-in for the DEP SOAP service of 2013 (see Program.cs): TLS, HTTP/1.1 and SOAP 1.1 envelopes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace DepSoap2013
{
    public class Server
    {
        public static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        public static readonly XNamespace Tempuri = "http://tempuri.org/";

        readonly int port;
        TcpListener listener;
        public readonly Service Service = new Service();
        public readonly X509Certificate2 Certificate;

        public Server(int port)
        {
            this.port = port;
            Certificate = MakeCertificate();
        }

        public string Url { get { return "https://127.0.0.1:" + port + "/DepService.svc"; } }

        /// <summary>A self-signed certificate for 127.0.0.1, made by the openssl command (PKCS#12 Mono can read).</summary>
        static X509Certificate2 MakeCertificate()
        {
            string dir = Path.Combine(Path.GetTempPath(), "depsoap2013-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                Run(dir, "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 30 -subj /CN=127.0.0.1");
                Run(dir, "pkcs12 -export -out cert.pfx -inkey key.pem -in cert.pem -passout pass:stand-in -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
                return new X509Certificate2(File.ReadAllBytes(Path.Combine(dir, "cert.pfx")), "stand-in");
            }
            finally { try { Directory.Delete(dir, true); } catch { } }
        }

        static void Run(string dir, string arguments)
        {
            var p = Process.Start(new ProcessStartInfo("openssl", arguments) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0) throw new InvalidOperationException("openssl " + arguments.Split(' ')[0] + " failed");
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); } catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(client));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            try { listener.Stop(); } catch { }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (var tls = new SslStream(client.GetStream()))
            {
                try
                {
                    tls.AuthenticateAsServer(Certificate, false, SslProtocols.Tls12, false);
                    while (ServeOne(tls)) { }
                }
                catch (IOException) { }
                catch (AuthenticationException) { }
            }
        }

        /// <summary>One request on a kept-alive connection; false when the client closed it.</summary>
        bool ServeOne(Stream stream)
        {
            var head = new List<byte>();
            // The head is read byte by byte up to the first blank line, and only Content-Length
            // sizes the body; a body sent with chunked Transfer-Encoding, which HTTP/1.1 allows,
            // is not decoded in this stub, so such a request is read as having an empty body.
            while (head.Count < 4 || !(head[head.Count - 4] == '\r' && head[head.Count - 3] == '\n' && head[head.Count - 2] == '\r' && head[head.Count - 1] == '\n'))
            {
                int b = stream.ReadByte();
                if (b < 0) return false;
                head.Add((byte)b);
            }
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            var headers = lines.Skip(1).Where(l => l.Contains(':')).ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim().ToLowerInvariant(), l => l.Substring(l.IndexOf(':') + 1).Trim());
            string value;
            int length = headers.TryGetValue("content-length", out value) ? int.Parse(value) : 0;
            if (headers.TryGetValue("expect", out value) && value.ToLowerInvariant() == "100-continue")
            {
                byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                stream.Write(cont, 0, cont.Length);
            }
            byte[] body = new byte[length];
            for (int read = 0; read < length;)
            {
                int n = stream.Read(body, read, length - read);
                if (n <= 0) return false;
                read += n;
            }
            string cookie = headers.TryGetValue("cookie", out value) ? value : "";
            string session = cookie.Split(';').Select(c => c.Trim()).Where(c => c.StartsWith("DepSession=")).Select(c => c.Substring("DepSession=".Length)).FirstOrDefault();
            string action = headers.TryGetValue("soapaction", out value) ? value.Trim('"') : "";

            int status = 200;
            string setCookie = null;
            XElement reply;
            try
            {
                // The request line's method and path are never looked at, so any path on this port
                // reaches the same operations in this stub, unlike an endpoint that serves only
                // the path in Url.
                XElement request = XDocument.Load(new MemoryStream(body)).Root.Element(Soap + "Body").Elements().First();
                string operation = action.Substring(action.LastIndexOf('/') + 1);
                if (request.Name.LocalName != operation) throw new InvalidOperationException("Action and body element differ.");
                if (session == null || !Service.HasSession(session))
                {
                    session = Service.NewSession();
                    setCookie = "DepSession=" + session + "; path=/";
                }
                object result = Service.Invoke(session, operation, request);
                reply = new XElement(Tempuri + (operation + "Response"), Service.Write(Tempuri + (operation + "Result"), result));
            }
            catch (Exception e)
            {
                status = 500;
                var fault = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
                reply = new XElement(Soap + "Fault", new XElement("faultcode", "s:Client"), new XElement("faultstring", fault.Message));
            }
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap.NamespaceName), new XElement(Soap + "Body", reply));
            byte[] data = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            string response = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Internal Server Error") + "\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: " + data.Length + "\r\n" +
                (setCookie != null ? "Set-Cookie: " + setCookie + "\r\n" : "") + "\r\n";
            byte[] h = Encoding.ASCII.GetBytes(response);
            stream.Write(h, 0, h.Length);
            stream.Write(data, 0, data.Length);
            stream.Flush();
            return true;
        }
    }
}
