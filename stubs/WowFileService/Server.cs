// Stand-in for the WoW file service (see Program.cs): TLS, HTTP/1.1, SOAP 1.1 envelopes and the six operations.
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

namespace WowFileService
{
    /// <summary>
    /// Start listens on the loopback and queues each accepted connection to the thread pool, where
    /// Serve completes a TLS 1.2 handshake with the certificate that openssl made in the
    /// constructor, then calls ServeOne until the client closes. ServeOne reads headers and a
    /// Content-Length body, answers Expect: 100-continue first, and requires the SOAPAction's last
    /// segment to name the Body's first element. A WowSession cookie selects a Session, and a
    /// missing or unknown one creates a new session sent back in Set-Cookie. Invoke runs under the
    /// single gate lock, so users, sessions and transfers change one request at a time, and its
    /// exceptions become a SOAP fault with status 500.
    /// </summary>
    public class Server
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Tempuri = "http://tempuri.org/";

        /// <summary>One cookie session: the logged-in login and the transfer in progress.</summary>
        class Session { public string Login; public int Size = -1; public MemoryStream Data; }

        readonly int port;
        readonly string storage;
        readonly object gate = new object();
        readonly Dictionary<string, string> users = new Dictionary<string, string>();
        readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        TcpListener listener;
        public readonly X509Certificate2 Certificate;

        public Server(int port, string storage)
        {
            this.port = port;
            this.storage = Path.GetFullPath(storage);
            Certificate = MakeCertificate();
        }

        public string Url { get { return "https://127.0.0.1:" + port + "/WowFileService.svc"; } }

        public void AddUser(string login, string password) { lock (gate) users[login] = password; }

        /// <summary>A self-signed certificate for 127.0.0.1, made by the openssl command (PKCS#12 Mono can read).</summary>
        static X509Certificate2 MakeCertificate()
        {
            string dir = Path.Combine(Path.GetTempPath(), "wowfile-" + Guid.NewGuid().ToString("N"));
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
            string id = cookie.Split(';').Select(c => c.Trim()).Where(c => c.StartsWith("WowSession=")).Select(c => c.Substring("WowSession=".Length)).FirstOrDefault();
            string action = headers.TryGetValue("soapaction", out value) ? value.Trim('"') : "";

            int status = 200;
            string setCookie = null;
            XElement reply;
            try
            {
                XElement request = XDocument.Load(new MemoryStream(body)).Root.Element(Soap + "Body").Elements().First();
                string operation = action.Substring(action.LastIndexOf('/') + 1);
                if (request.Name.LocalName != operation) throw new InvalidOperationException("Action and body element differ.");
                Session session;
                lock (gate)
                {
                    if (id == null || !sessions.TryGetValue(id, out session))
                    {
                        id = Guid.NewGuid().ToString("N");
                        sessions[id] = session = new Session();
                        setCookie = "WowSession=" + id + "; path=/";
                    }
                    bool result = Invoke(session, operation, request);
                    reply = new XElement(Tempuri + (operation + "Response"), new XElement(Tempuri + (operation + "Result"), result ? "true" : "false"));
                }
            }
            catch (Exception e)
            {
                status = 500;
                reply = new XElement(Soap + "Fault", new XElement("faultcode", "s:Client"), new XElement("faultstring", e.Message));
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

        /// <summary>The operations FileService calls; every refusal answers false, as a bool operation can.</summary>
        bool Invoke(Session s, string operation, XElement request)
        {
            Func<string, string> arg = name => (string)request.Element(Tempuri + name);
            switch (operation)
            {
                case "Login":
                    string password;
                    s.Login = users.TryGetValue(arg("login") ?? "", out password) && password == arg("password") ? arg("login") : null;
                    return s.Login != null;
                case "IsLoggedIn":
                    return s.Login != null;
                case "LogOff":
                    s.Login = null;
                    s.Size = -1;
                    s.Data = null;
                    return true;
                case "StartTransfert":
                    if (s.Login == null) return false;
                    s.Size = int.Parse(arg("size"));
                    s.Data = new MemoryStream();
                    return s.Size >= 0;
                case "SendData":
                    if (s.Login == null || s.Data == null) return false;
                    byte[] chunk = Convert.FromBase64String(arg("data") ?? "");
                    if (s.Data.Length + chunk.Length > s.Size) return false;
                    s.Data.Write(chunk, 0, chunk.Length);
                    return true;
                case "FinishTransfert":
                    if (s.Login == null || s.Data == null || s.Data.Length != s.Size) return false;
                    // The path is relative to the numbered root; a path leaving the root is refused.
                    string root = Path.Combine(storage, int.Parse(arg("root")).ToString());
                    string file = Path.GetFullPath(Path.Combine(root, (arg("path") ?? "").Replace('\\', '/').TrimStart('/')));
                    if (!file.StartsWith(root + Path.DirectorySeparatorChar)) return false;
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllBytes(file, s.Data.ToArray());
                    s.Size = -1;
                    s.Data = null;
                    return true;
                default:
                    throw new InvalidOperationException("Operation " + operation + " is not served by this stand-in.");
            }
        }
    }
}
