// Stand-in for the DEP REST API (see Program.cs): its web socket, written over TCP because Mono's
// HttpListener does not accept web sockets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace DepServer
{
    /// <summary>
    /// A client must first send {"action":"socket.connection.rest","access_token":...}; a valid token
    /// gets "socket.connection.established" and from then on the actions pushed for its user.
    /// </summary>
    public class SocketServer
    {
        public class Client
        {
            public TcpClient Tcp;
            public Stream Stream;
            public Server.Session Session;
            public readonly object WriteLock = new object();
        }

        readonly Server server;
        TcpListener listener;
        readonly List<Client> clients = new List<Client>();
        public int Port;

        public SocketServer(Server server) { this.server = server; }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient tcp;
                    try { tcp = listener.AcceptTcpClient(); } catch { return; }
                    new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            try { listener.Stop(); } catch { }
            lock (clients) foreach (var c in clients) try { c.Tcp.Close(); } catch { }
        }

        /// <summary>Sends the action to every established client whose session passes the test.</summary>
        public int Push(JObject message, Func<Server.Session, bool> to)
        {
            List<Client> targets;
            lock (clients) targets = clients.Where(c => c.Session != null && to(c.Session)).ToList();
            foreach (var c in targets) Send(c, message.ToString(Newtonsoft.Json.Formatting.None));
            return targets.Count;
        }

        void Serve(TcpClient tcp)
        {
            var client = new Client { Tcp = tcp, Stream = tcp.GetStream() };
            try
            {
                if (!Handshake(client.Stream)) { tcp.Close(); return; }
                lock (clients) clients.Add(client);
                string text;
                while ((text = Read(client)) != null)
                {
                    JObject msg;
                    try { msg = JObject.Parse(text); } catch { continue; }
                    string action = (string)msg["action"];
                    if (action == "socket.connection.rest")
                    {
                        Server.Session session = server.Authenticate((string)msg["access_token"]);
                        if (session == null)
                        {
                            Send(client, new JObject { { "action", "socket.connection.refused" } }.ToString(Newtonsoft.Json.Formatting.None));
                            break;
                        }
                        client.Session = session;
                        Send(client, new JObject { { "action", "socket.connection.established" } }.ToString(Newtonsoft.Json.Formatting.None));
                    }
                    else if (client.Session != null && !string.IsNullOrEmpty(action))
                    {
                        // An action sent by a client goes to the other sockets of the same user.
                        Server.Session from = client.Session;
                        List<Client> targets;
                        lock (clients) targets = clients.Where(c => c != client && c.Session != null && c.Session.UserId == from.UserId).ToList();
                        foreach (var c in targets) Send(c, text);
                    }
                }
            }
            catch { }
            lock (clients) clients.Remove(client);
            try { tcp.Close(); } catch { }
        }

        /// <summary>
        /// The upgrade is accepted on the Sec-WebSocket-Key header alone, read byte by byte up to
        /// the blank line; RFC 6455 also has a server check the GET request line, the Upgrade and
        /// Connection headers and Sec-WebSocket-Version 13, which this stub does not.
        /// </summary>
        static bool Handshake(Stream stream)
        {
            var header = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != -1)
            {
                header.Append((char)b);
                if (header.Length > 4 && header.ToString().EndsWith("\r\n\r\n")) break;
            }
            string key = header.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None)
                .Where(l => l.StartsWith("Sec-WebSocket-Key:", StringComparison.OrdinalIgnoreCase))
                .Select(l => l.Substring(l.IndexOf(':') + 1).Trim()).FirstOrDefault();
            if (key == null) return false;
            string accept;
            using (var sha1 = SHA1.Create())
                accept = Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
            stream.Write(response, 0, response.Length);
            return true;
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        /// <summary>Reads one text message (joining continuation frames); null once the client closes.</summary>
        string Read(Client client)
        {
            var data = new MemoryStream();
            while (true)
            {
                byte[] head = ReadExactly(client.Stream, 2);
                bool fin = (head[0] & 0x80) != 0;
                int opcode = head[0] & 0x0F;
                // Unmasked client frames are accepted, and their payload is used as it is; RFC
                // 6455 has a server close the connection on any client frame without the mask bit.
                bool masked = (head[1] & 0x80) != 0;
                long length = head[1] & 0x7F;
                if (length == 126) { var l = ReadExactly(client.Stream, 2); length = (l[0] << 8) | l[1]; }
                else if (length == 127) { var l = ReadExactly(client.Stream, 8); length = 0; for (int i = 0; i < 8; i++) length = (length << 8) | l[i]; }
                byte[] mask = masked ? ReadExactly(client.Stream, 4) : null;
                byte[] payload = ReadExactly(client.Stream, (int)length);
                if (masked) for (int i = 0; i < payload.Length; i++) payload[i] ^= mask[i % 4];
                if (opcode == 8) { Frame(client, 8, payload); return null; }
                if (opcode == 9) { Frame(client, 10, payload); continue; }
                if (opcode == 10) continue;
                // Binary frames (opcode 2) are joined into the message and later decoded as UTF-8
                // like text frames, and the three reserved bits of the first byte are never
                // checked; RFC 6455 keeps binary messages apart from text and fails the connection
                // on reserved bits that no extension set.
                data.Write(payload, 0, payload.Length);
                if (fin) return Encoding.UTF8.GetString(data.ToArray());
            }
        }

        void Send(Client client, string text)
        {
            try { Frame(client, 1, Encoding.UTF8.GetBytes(text)); } catch { }
        }

        static void Frame(Client client, int opcode, byte[] payload)
        {
            var frame = new MemoryStream();
            frame.WriteByte((byte)(0x80 | opcode));
            if (payload.Length < 126) frame.WriteByte((byte)payload.Length);
            else if (payload.Length <= 0xFFFF) { frame.WriteByte(126); frame.WriteByte((byte)(payload.Length >> 8)); frame.WriteByte((byte)payload.Length); }
            else { frame.WriteByte(127); for (int i = 7; i >= 0; i--) frame.WriteByte((byte)((long)payload.Length >> (8 * i))); }
            frame.Write(payload, 0, payload.Length);
            byte[] bytes = frame.ToArray();
            lock (client.WriteLock) client.Stream.Write(bytes, 0, bytes.Length);
        }
    }
}
