// Stand-in for the EU VIES REST service (GET .../ms/{countryCode}/vat/{number}), because the real
// service can't be reached here. It answers on 127.0.0.1 from the numbers it is given: a number on
// its valid list is VALID, any other INVALID; a number given a busy count is first answered
// MS_MAX_CONCURRENT_REQ that many times, as VIES does when a member state is overloaded.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ViesStandIn
{
    /// <summary>
    /// Plain HTTP/1.1 over a TcpListener: Mono's HttpListener stops answering once a code-page
    /// encoding provider is registered, which 018's table engine does.
    /// </summary>
    public class ViesServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly HashSet<string> valid = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> busy = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private Thread thread;

        /// <summary>Base URL to give the client, ending in "/ms/".</summary>
        public string BaseUrl { get; }

        /// <summary>Requests answered, busy answers included.</summary>
        public int Requests;

        /// <summary>Port 0 takes a free port.</summary>
        public ViesServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/taxation_customs/vies/rest-api/ms/";
        }

        /// <summary>A full number with its country prefix, e.g. BE0123456749.</summary>
        public void AddValid(string vat) { lock (valid) valid.Add(vat); }

        /// <summary>The next <paramref name="times"/> requests for this number get the busy answer.</summary>
        public void SetBusy(string vat, int times) { lock (valid) busy[vat] = times; }

        public void Start()
        {
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); } catch { return; }
                try
                {
                    using (client)
                    using (var stream = client.GetStream())
                        Answer(stream);
                }
                catch (Exception) { }
            }
        }

        private void Answer(NetworkStream stream)
        {
            // Request line and headers, up to the blank line; a GET has no body.
            var head = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                head.Append((char)b);
                if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n") break;
            }
            string[] requestLine = head.ToString().Split('\r')[0].Split(' ');
            Interlocked.Increment(ref Requests);
            string[] parts = requestLine.Length > 1 ? requestLine[1].Split('?')[0].Trim('/').Split('/') : new string[0];
            int ms = Array.LastIndexOf(parts, "ms");
            if (requestLine[0] != "GET" || ms < 0 || parts.Length != ms + 4 || parts[ms + 2] != "vat")
            {
                Send(stream, "404 Not Found", "");
                return;
            }
            string cc = parts[ms + 1].ToUpperInvariant(), number = Uri.UnescapeDataString(parts[ms + 3]);
            string userError;
            bool isValid = false;
            lock (valid)
            {
                if (busy.TryGetValue(cc + number, out int left) && left > 0)
                {
                    busy[cc + number] = left - 1;
                    userError = "MS_MAX_CONCURRENT_REQ";
                }
                else
                {
                    isValid = valid.Contains(cc + number);
                    userError = isValid ? "VALID" : "INVALID";
                }
            }
            string shown = number.Replace("\\", "").Replace("\"", "");
            Send(stream, "200 OK", "{\"isValid\":" + (isValid ? "true" : "false") +
                ",\"requestDate\":\"" + DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ") + "\"" +
                ",\"userError\":\"" + userError + "\"" +
                ",\"name\":\"---\",\"address\":\"---\",\"requestIdentifier\":\"\"" +
                ",\"originalVatNumber\":\"" + shown + "\",\"vatNumber\":\"" + shown + "\"}");
        }

        private static void Send(NetworkStream stream, string status, string json)
        {
            byte[] body = Encoding.UTF8.GetBytes(json);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }

        public void Dispose()
        {
            try { listener.Stop(); } catch { }
        }
    }
}
