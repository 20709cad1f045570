/*
 * Shared environment for the 017 test classes: one RabbitMQ connection factory with a declared
 * direct exchange, a DEP server seeded with a user, licence, folder and dashboard setting, and an
 * inbox file where host-window messages are written. The constructor sets OBDALIN_WIN32_MESSAGES
 * before any handler is made, so every handler's host messages go to the inbox. Tests call Queue
 * to get an emptied bound queue, Handler to get an initialized MessageQueueHandler, then Get or
 * GetText and WaitInbox to read what the handler produced. EnsureDisplay starts Xvfb on demand.
 * Dispose stops the DEP server, Xvfb and removes the inbox.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Obdalin.MessageQueue;
using RabbitMQ.Client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obdalin.MessageQueue.Tests
{
    /// <summary>
    /// The RabbitMQ broker on 127.0.0.1 (OBDALIN_RABBITMQ_PORT, guest/guest) with the exchange the
    /// offload service declares, the DEP stand-in (stubs/DepServer) started in-process, and the host
    /// window: the file where the Win32 stand-in writes the WM_COPYDATA messages.
    /// </summary>
    public class HostFixture : IDisposable
    {
        public const string Exchange = "obdalin.tests";
        /// <summary>
        /// In decimal these are 4097 and 32769, which is how they appear at the start of each inbox
        /// line.
        /// </summary>
        public const int Hwnd = 0x1001, MessageId = 0x8001;
        public const string ObdalinClientId = "51fe3a31-0446-4562-b4d0-5f271f2530f0";
        public const string DashBoardSetting = "98589d5d-b0bd-4053-925f-013f5b15b4c5";
        public readonly string BrokerHost = "127.0.0.1";
        /// <summary>
        /// OBDALIN_RABBITMQ_PORT selects the broker port; without it the AMQP default 5672 is used.
        /// </summary>
        public readonly int BrokerPort = int.Parse(Environment.GetEnvironmentVariable("OBDALIN_RABBITMQ_PORT") ?? "5672");
        public readonly ConnectionFactory Broker;
        public readonly DepServer.Server Dep;
        public readonly string DepUrl;
        public readonly string Inbox = Path.Combine(Path.GetTempPath(), "obdalin017_host_" + Guid.NewGuid().ToString("N") + ".txt");

        public HostFixture()
        {
            Environment.SetEnvironmentVariable("OBDALIN_WIN32_MESSAGES", Inbox);
            Broker = new ConnectionFactory { HostName = BrokerHost, Port = BrokerPort, UserName = "guest", Password = "guest" };
            using (var c = Broker.CreateConnection())
            using (var ch = c.CreateModel())
            {
                // A non-durable, non-auto-deleting direct exchange; messages reach a queue only
                // when the routing key equals the queue's binding key.
                ch.ExchangeDeclare(Exchange, "direct", false, false, null);
            }
            // Binding to port 0 lets the OS pick a free port; the listener is stopped so the DEP
            // server can bind that port itself.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Dep = new DepServer.Server(port);
            Dep.AddClient(ObdalinClientId);
            // The settings row's code is DashBoardSetting and its value is what
            // GetDashBoardForUser is expected to return for admin.
            Dep.Seed(new Newtonsoft.Json.Linq.JObject {
                { "users", Newtonsoft.Json.Linq.JArray.Parse("[{'id':'admin1','username':'admin','password':'secret','license_id':'lic1','is_enabled':true}]") },
                { "licenses", Newtonsoft.Json.Linq.JArray.Parse("[{'id':'lic1','serial':'SER-0001','name':'Main licence','is_enabled':true}]") },
                { "folders", Newtonsoft.Json.Linq.JArray.Parse("[{'id':'fold1','license_id':'lic1','code':'ACME','name':'ACME','vat_number':'BE0123456789'}]") },
                { "settings", new Newtonsoft.Json.Linq.JArray(new Newtonsoft.Json.Linq.JObject { { "id", "set1" }, { "user_id", "admin1" }, { "code", DashBoardSetting }, { "value", "{\"folders\":1}" } }) }
            }.ToString());
            // The DEP URL is only read after Start.
            Dep.Start();
            DepUrl = Dep.Url;
        }

        /// <summary>A fresh queue bound to the exchange under the routing key.</summary>
        public string Queue(string routingKey)
        {
            // The name is fixed per routing key, so the same queue is reused across tests and
            // runs.
            string name = "obdalin.tests." + routingKey;
            using (var c = Broker.CreateConnection())
            using (var ch = c.CreateModel())
            {
                // Durable, non-exclusive, not auto-deleted; purging right after declaring drops
                // anything left from an earlier test so reads see only new messages.
                ch.QueueDeclare(name, true, false, false, null);
                ch.QueuePurge(name);
                ch.QueueBind(name, Exchange, routingKey);
            }
            return name;
        }

        public BasicGetResult Get(string queue)
        {
            using (var c = Broker.CreateConnection())
            using (var ch = c.CreateModel())
            {
                // Auto-acknowledged single get on a fresh connection; it yields null when the
                // queue is empty.
                return ch.BasicGet(queue, true);
            }
        }

        public string GetText(string queue)
        {
            var r = Get(queue);
            // Null means the queue was empty; bodies are decoded as UTF-8.
            return r == null ? null : System.Text.Encoding.UTF8.GetString(r.Body);
        }

        public MessageQueueHandler Handler(string application = "OBDALIN")
        {
            var handler = new MessageQueueHandler();
            // Every handler gets the same exchange, Hwnd and MessageId, which is why inbox lines
            // start with "4097 32769".
            handler.Initialize(application, Exchange, Hwnd, MessageId);
            return handler;
        }

        public void ClearInbox()
        {
            // The file is emptied rather than deleted, so earlier lines cannot match later waits.
            File.WriteAllText(Inbox, "");
        }

        /// <summary>Waits for a line of the host window that contains the text.</summary>
        public string WaitInbox(string contains, int ms = 5000)
        {
            // Polls every 50 ms until the deadline; with the default 5000 ms that is about 100
            // reads.
            for (var until = DateTime.Now.AddMilliseconds(ms); DateTime.Now < until; Thread.Sleep(50))
            {
                // Returns the first matching line in the whole file, so callers clear the inbox
                // first when an older line could match.
                string line = File.Exists(Inbox) ? File.ReadAllLines(Inbox).FirstOrDefault(x => x.Contains(contains)) : null;
                if (line != null) return line;
            }
            return null;
        }

        Process xvfb;

        /// <summary>An X display for the tray icon: Xvfb on a free number when DISPLAY is unset.</summary>
        public void EnsureDisplay()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) return;
            // Searching starts at display 170 and skips any number whose X socket or lock file
            // already exists.
            int n = 170;
            while (File.Exists("/tmp/.X11-unix/X" + n) || File.Exists("/tmp/.X" + n + "-lock")) n++;
            xvfb = Process.Start(new ProcessStartInfo("Xvfb", ":" + n + " -screen 0 800x600x24") { UseShellExecute = false });
            // Waits up to 50 × 100 ms = 5 s for the socket; DISPLAY is set even if it never
            // appeared.
            for (int i = 0; i < 50 && !File.Exists("/tmp/.X11-unix/X" + n); i++) Thread.Sleep(100);
            Environment.SetEnvironmentVariable("DISPLAY", ":" + n);
        }

        public void Dispose()
        {
            // Xvfb only runs if EnsureDisplay started it; errors while killing it are ignored.
            if (xvfb != null) try { xvfb.Kill(); } catch { }
            Dep.Stop();
            try { File.Delete(Inbox); } catch { }
        }
    }

    /// <summary>
    /// Every class marked [Collection("host")] shares one HostFixture, created once and disposed
    /// after the last of them.
    /// </summary>
    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<HostFixture> { }
}
