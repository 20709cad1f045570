// Small working FTP server, because no FTP server is run for the tests: one user, one root
// directory on disk, on 127.0.0.1. It speaks what System.Net.FtpWebRequest sends: USER/PASS, PWD,
// CWD, TYPE, PASV and PORT data connections, STOR, RETR, NLST, LIST, DELE, MKD, RMD, RNFR/RNTO,
// SIZE, OPTS, SYST, NOOP, QUIT.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FtpStandIn
{
    /// <summary>
    /// Runs an FTP server on loopback. Start accepts control connections on a background thread and
    /// gives each one its own Session thread. A session reads CRLF command lines, answers with
    /// numeric replies and maps slash paths onto the root directory, with ".." never going above
    /// it. Each transfer opens one data connection from the most recent PASV or PORT. All sessions
    /// share the one root, user name and password given to the constructor.
    /// </summary>
    public class FtpServer
    {
        readonly TcpListener listener;
        readonly string root, user, password;

        public FtpServer(int port, string root, string user, string password)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.root = Path.GetFullPath(root);
            this.user = user;
            this.password = password;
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
                    new Thread(() => new Session(this, client).Run()) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        class Session
        {
            readonly FtpServer server;
            readonly TcpClient client;
            StreamWriter writer;
            string cwd = "/";
            string userName, renameFrom;
            bool loggedIn;
            TcpListener passive;
            IPEndPoint active;

            public Session(FtpServer server, TcpClient client)
            {
                this.server = server;
                this.client = client;
            }

            public void Run()
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                    writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                    Reply("220 FTP stand-in ready");
                    string line;
                    try
                    {
                        while ((line = reader.ReadLine()) != null)
                        {
                            int sp = line.IndexOf(' ');
                            string cmd = (sp < 0 ? line : line.Substring(0, sp)).ToUpperInvariant();
                            string arg = sp < 0 ? "" : line.Substring(sp + 1);
                            if (cmd == "QUIT") { Reply("221 Bye"); return; }
                            Handle(cmd, arg);
                        }
                    }
                    catch (IOException) { }
                }
            }

            void Reply(string text)
            {
                writer.WriteLine(text);
            }

            // Virtual path (absolute or relative to cwd) -> local path under root; null when outside.
            string Local(string path, out string virtualPath)
            {
                string v = path.StartsWith("/") ? path : (cwd.TrimEnd('/') + "/" + path);
                var parts = new System.Collections.Generic.List<string>();
                foreach (string p in v.Split('/'))
                {
                    if (p == "" || p == ".") continue;
                    if (p == "..") { if (parts.Count > 0) parts.RemoveAt(parts.Count - 1); continue; }
                    parts.Add(p);
                }
                virtualPath = "/" + string.Join("/", parts);
                return Path.Combine(new[] { server.root }.Concat(parts).ToArray());
            }

            string Local(string path)
            {
                string v;
                return Local(path, out v);
            }

            Stream OpenData()
            {
                TcpClient data;
                if (passive != null)
                {
                    data = passive.AcceptTcpClient();
                    passive.Stop();
                    passive = null;
                }
                else
                {
                    data = new TcpClient();
                    data.Connect(active);
                }
                return data.GetStream();
            }

            void Handle(string cmd, string arg)
            {
                if (!loggedIn && cmd != "USER" && cmd != "PASS" && cmd != "OPTS" && cmd != "FEAT" && cmd != "SYST")
                {
                    Reply("530 Not logged in");
                    return;
                }
                string local, v;
                switch (cmd)
                {
                    case "USER": userName = arg; Reply("331 Password required"); break;
                    case "PASS":
                        loggedIn = userName == server.user && arg == server.password;
                        Reply(loggedIn ? "230 Logged in" : "530 Login incorrect");
                        break;
                    case "OPTS": Reply("200 OK"); break;
                    case "FEAT": Reply("211 No features"); break;
                    case "SYST": Reply("215 UNIX Type: L8"); break;
                    case "NOOP": Reply("200 OK"); break;
                    // TYPE is accepted whatever its argument and changes nothing: STOR and RETR
                    // always copy bytes unchanged, whereas a real server converts line endings in
                    // ASCII type.
                    case "TYPE": Reply("200 Type set to " + arg); break;
                    case "PWD": Reply("257 \"" + cwd + "\" is the current directory"); break;
                    case "CWD":
                        local = Local(arg, out v);
                        if (Directory.Exists(local)) { cwd = v; Reply("250 Directory changed"); }
                        else Reply("550 No such directory");
                        break;
                    // CDUP here always returns to the root, unlike RFC 959 FTP, where it moves up
                    // one directory level only.
                    case "CDUP": cwd = "/"; Reply("250 OK"); break;
                    case "PASV":
                        passive = new TcpListener(IPAddress.Loopback, 0);
                        passive.Start();
                        int p = ((IPEndPoint)passive.LocalEndpoint).Port;
                        Reply("227 Entering Passive Mode (127,0,0,1," + (p / 256) + "," + (p % 256) + ")");
                        break;
                    case "PORT":
                        string[] n = arg.Split(',');
                        active = new IPEndPoint(IPAddress.Parse(string.Join(".", n.Take(4))), int.Parse(n[4]) * 256 + int.Parse(n[5]));
                        Reply("200 PORT command successful");
                        break;
                    case "STOR":
                        local = Local(arg);
                        if (!Directory.Exists(Path.GetDirectoryName(local))) { Reply("553 No such directory"); break; }
                        Reply("150 Opening data connection");
                        using (Stream data = OpenData())
                        using (FileStream file = File.Create(local))
                            data.CopyTo(file);
                        Reply("226 Transfer complete");
                        break;
                    case "RETR":
                        local = Local(arg);
                        if (!File.Exists(local)) { Reply("550 No such file"); break; }
                        Reply("150 Opening data connection");
                        using (Stream data = OpenData())
                        using (FileStream file = File.OpenRead(local))
                            file.CopyTo(data);
                        Reply("226 Transfer complete");
                        break;
                    case "NLST":
                    case "LIST":
                        local = Local(arg.StartsWith("-") ? "" : arg);
                        if (!Directory.Exists(local)) { Reply("550 No such directory"); break; }
                        Reply("150 Here comes the listing");
                        using (Stream data = OpenData())
                        {
                            StringBuilder sb = new StringBuilder();
                            // Listing lines carry a fixed date and owner rather than each entry's
                            // real modification time and owner, as a UNIX-style server would
                            // report them.
                            foreach (string e in Directory.GetFileSystemEntries(local).OrderBy(x => x, StringComparer.Ordinal))
                            {
                                string name = Path.GetFileName(e);
                                if (cmd == "NLST") sb.Append(name).Append("\r\n");
                                else if (Directory.Exists(e)) sb.Append("drwxr-xr-x 1 ftp ftp 0 Jan 01 00:00 ").Append(name).Append("\r\n");
                                else sb.Append("-rw-r--r-- 1 ftp ftp " + new FileInfo(e).Length + " Jan 01 00:00 ").Append(name).Append("\r\n");
                            }
                            byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
                            data.Write(bytes, 0, bytes.Length);
                        }
                        Reply("226 Transfer complete");
                        break;
                    case "SIZE":
                        local = Local(arg);
                        if (File.Exists(local)) Reply("213 " + new FileInfo(local).Length);
                        else Reply("550 No such file");
                        break;
                    case "DELE":
                        local = Local(arg);
                        if (File.Exists(local)) { File.Delete(local); Reply("250 Deleted"); }
                        else Reply("550 No such file");
                        break;
                    case "MKD":
                        local = Local(arg, out v);
                        if (Directory.Exists(local) || File.Exists(local)) { Reply("550 Already exists"); break; }
                        Directory.CreateDirectory(local);
                        Reply("257 \"" + v + "\" created");
                        break;
                    case "RMD":
                        local = Local(arg);
                        if (Directory.Exists(local)) { Directory.Delete(local); Reply("250 Removed"); }
                        else Reply("550 No such directory");
                        break;
                    case "RNFR":
                        local = Local(arg);
                        if (File.Exists(local) || Directory.Exists(local)) { renameFrom = local; Reply("350 Ready for RNTO"); }
                        else Reply("550 No such file");
                        break;
                    case "RNTO":
                        if (renameFrom == null) { Reply("503 RNFR first"); break; }
                        local = Local(arg);
                        if (Directory.Exists(renameFrom)) Directory.Move(renameFrom, local); else File.Move(renameFrom, local);
                        renameFrom = null;
                        Reply("250 Renamed");
                        break;
                    default:
                        Reply("502 Command not implemented");
                        break;
                }
            }
        }
    }

    internal static class Program
    {
        // FtpStandIn.exe <port> <root directory> <user> <password>
        static void Main(string[] args)
        {
            FtpServer server = new FtpServer(int.Parse(args[0]), args[1], args[2], args[3]);
            server.Start();
            Console.WriteLine("FTP stand-in on 127.0.0.1:" + server.Port + " serving " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
