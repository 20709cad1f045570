// Small working replacement of the EU VIES service, because it cannot be reached here. On
// 127.0.0.1 it serves, under the paths of the real site, the checkVatService SOAP operation
// checkVat (/taxation_customs/vies/services/checkVatService) and the HTML query page
// (/taxation_customs/vies/viesquer.do?ms=&iso=&vat=). A number registered with AddCompany is
// valid (with its name and address), any other is not; a malformed request is a SOAP fault
// INVALID_INPUT, as VIES answers. Plain HTTP/1.1 over a TcpListener, one request a connection:
// the query page is POSTed with no body and no Content-Length, which HttpListener refuses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ViesSoapStandIn
{
    /// <summary>
    /// Start opens the listener, and its accept thread hands each connection to the thread pool;
    /// the constructor only builds the listener, so BaseUrl repeats the given port. Serve reads the
    /// request line and headers byte by byte, then exactly Content-Length body bytes (none when the
    /// header is absent), unescapes the query pairs, and picks CheckVat or Query by the path's
    /// ending, anything else getting 404. Both look companies up through Find by country code
    /// joined to number, case-insensitively and under the lock AddCompany takes, so companies may
    /// be added while serving. Reply writes one Connection: close response, and an exception while
    /// handling becomes a 500 carrying its message.
    /// </summary>
    public class ViesSoapServer
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Types = "urn:ec.europa.eu:taxud:vies:services:checkVat:types";
        readonly TcpListener listener;
        readonly Dictionary<string, string[]> companies = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        public readonly string BaseUrl;

        public ViesSoapServer(int port)
        {
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void AddCompany(string countryCode, string vatNumber, string name, string address)
        {
            lock (companies) companies[countryCode + vatNumber] = new[] { name, address };
        }

        public void Start()
        {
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
            listener.Stop();
        }

        string[] Find(string countryCode, string vatNumber)
        {
            string[] company;
            lock (companies) companies.TryGetValue(countryCode + vatNumber, out company);
            return company;
        }

        // One HTTP request: the path and query of its request line, and its body.
        class Request
        {
            public string Path;
            public Dictionary<string, string> Query = new Dictionary<string, string>();
            public byte[] Body;
            public Stream Stream;
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                Request ctx = new Request { Stream = client.GetStream() };
                try
                {
                    string[] requestLine = ReadLine(ctx.Stream).Split(' ');
                    int length = 0;
                    string header;
                    while ((header = ReadLine(ctx.Stream)) != "")
                        if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            length = int.Parse(header.Substring(15).Trim());
                    ctx.Body = new byte[length];
                    for (int read = 0; read < length;)
                        read += ctx.Stream.Read(ctx.Body, read, length - read);
                    string target = requestLine[1];
                    int q = target.IndexOf('?');
                    ctx.Path = q < 0 ? target : target.Substring(0, q);
                    if (q >= 0)
                        foreach (string pair in target.Substring(q + 1).Split('&'))
                        {
                            int eq = pair.IndexOf('=');
                            if (eq > 0)
                                ctx.Query[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
                        }
                    if (ctx.Path.EndsWith("/vies/services/checkVatService"))
                        CheckVat(ctx);
                    else if (ctx.Path.EndsWith("/vies/viesquer.do"))
                        Query(ctx);
                    else
                        Reply(ctx, 404, "text/plain", "not served by the stand-in");
                }
                catch (Exception ex)
                {
                    try { Reply(ctx, 500, "text/plain", ex.Message); } catch { }
                }
            }
        }

        static string ReadLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
                if (b != '\r')
                    sb.Append((char)b);
            return sb.ToString();
        }

        void CheckVat(Request ctx)
        {
            XDocument request = XDocument.Load(new MemoryStream(ctx.Body));
            XElement check = request.Descendants(Types + "checkVat").FirstOrDefault();
            string country = (string)check?.Element(Types + "countryCode") ?? "";
            string number = (string)check?.Element(Types + "vatNumber") ?? "";
            if (country.Length != 2 || number.Length == 0 || !number.All(char.IsLetterOrDigit))
            {
                XElement fault = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", "INVALID_INPUT"));
                Reply(ctx, 500, "text/xml; charset=utf-8", Envelope(fault));
                return;
            }
            string[] company = Find(country, number);
            XElement response = new XElement(Types + "checkVatResponse",
                new XElement(Types + "countryCode", country),
                new XElement(Types + "vatNumber", number),
                new XElement(Types + "requestDate", DateTime.Today.ToString("yyyy-MM-dd")),
                new XElement(Types + "valid", company != null ? "true" : "false"),
                new XElement(Types + "name", company != null ? company[0] : "---"),
                new XElement(Types + "address", company != null ? company[1] : "---"));
            Reply(ctx, 200, "text/xml; charset=utf-8", Envelope(response));
        }

        static string Envelope(XElement body)
        {
            return new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body))).ToString();
        }

        void Query(Request ctx)
        {
            string country, number;
            ctx.Query.TryGetValue("ms", out country);
            ctx.Query.TryGetValue("vat", out number);
            string[] company = Find(country, number);
            string html = "<html><body><table><tr><td class=\"labelStyle\">VAT Number</td><td>" + WebUtility.HtmlEncode(country + " " + number) + "</td></tr>"
                + (company != null
                    ? "<tr><td colspan=\"2\" class=\"validStyle\">Yes, valid VAT number</td></tr><tr><td>Name</td><td>" + WebUtility.HtmlEncode(company[0]) + "</td></tr><tr><td>Address</td><td>" + WebUtility.HtmlEncode(company[1]) + "</td></tr>"
                    : "<tr><td colspan=\"2\" class=\"invalidStyle\">No, invalid VAT number</td></tr>")
                + "</table></body></html>";
            Reply(ctx, 200, "text/html; charset=utf-8", html);
        }

        static void Reply(Request ctx, int status, string contentType, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Error") + "\r\nContent-Type: " + contentType + "\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n");
            ctx.Stream.Write(head, 0, head.Length);
            ctx.Stream.Write(data, 0, data.Length);
        }
    }

    internal static class Program
    {
        // ViesSoapStandIn.exe <port> [<country> <number> <name> <address>]...
        static void Main(string[] args)
        {
            ViesSoapServer server = new ViesSoapServer(int.Parse(args[0]));
            for (int i = 1; i + 3 < args.Length; i += 4)
                server.AddCompany(args[i], args[i + 1], args[i + 2], args[i + 3]);
            server.Start();
            Console.WriteLine("VIES stand-in on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
