// Small working SMTP server, because no mail server is run for the tests: it speaks the commands
// System.Net.Mail.SmtpClient sends (EHLO/HELO, MAIL, RCPT, DATA, RSET, NOOP, QUIT) on 127.0.0.1
// and keeps every message received (sender, recipients, raw data); with a directory given, each
// message is also written there as an .eml file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SmtpStandIn
{
    public class SmtpMessage
    {
        public string From;
        public List<string> To = new List<string>();
        public string Data;
    }

    public class SmtpServer
    {
        readonly TcpListener listener;
        readonly string directory;
        public readonly List<SmtpMessage> Messages = new List<SmtpMessage>();

        public SmtpServer(int port, string directory = null)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.directory = directory;
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); } catch { return; }
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                writer.WriteLine("220 127.0.0.1 SMTP stand-in ready");
                SmtpMessage message = new SmtpMessage();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    switch (verb)
                    {
                        case "EHLO":
                            writer.WriteLine("250-127.0.0.1");
                            writer.WriteLine("250 8BITMIME");
                            break;
                        case "HELO":
                            writer.WriteLine("250 127.0.0.1");
                            break;
                        case "MAIL":
                            message = new SmtpMessage { From = Address(line) };
                            writer.WriteLine("250 OK");
                            break;
                        // RCPT and DATA are taken in any order, even before MAIL, and go into the
                        // current message; an SMTP server answers a bad sequence of commands with
                        // 503.
                        case "RCPT":
                            message.To.Add(Address(line));
                            writer.WriteLine("250 OK");
                            break;
                        case "DATA":
                            writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            StringBuilder data = new StringBuilder();
                            // Only a line that starts with two dots loses its first dot, so a line
                            // such as ".x" keeps its dot; RFC 5321 removes the leading dot from
                            // every line that begins with one.
                            while ((line = reader.ReadLine()) != null && line != ".")
                                data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                            message.Data = data.ToString();
                            lock (Messages)
                            {
                                Messages.Add(message);
                                if (directory != null)
                                    File.WriteAllText(Path.Combine(directory, Messages.Count + ".eml"), message.Data);
                            }
                            writer.WriteLine("250 OK queued");
                            break;
                        case "RSET":
                            message = new SmtpMessage();
                            writer.WriteLine("250 OK");
                            break;
                        case "NOOP":
                            writer.WriteLine("250 OK");
                            break;
                        case "QUIT":
                            writer.WriteLine("221 Bye");
                            return;
                        default:
                            writer.WriteLine("502 Command not implemented");
                            break;
                    }
                }
            }
        }

        static string Address(string line)
        {
            int start = line.IndexOf('<'), end = line.IndexOf('>');
            return start >= 0 && end > start ? line.Substring(start + 1, end - start - 1) : line.Substring(line.IndexOf(':') + 1).Trim();
        }
    }

    internal static class Program
    {
        // SmtpStandIn.exe <port> [<directory for .eml files>]
        static void Main(string[] args)
        {
            SmtpServer server = new SmtpServer(int.Parse(args[0]), args.Length > 1 ? args[1] : null);
            server.Start();
            Console.WriteLine("SMTP stand-in on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
