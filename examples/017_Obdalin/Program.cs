// Plays the host application of Obdalin.MessageQueue: creates the handler as the host does, runs
// its jobs against the RabbitMQ broker and the DEP stand-in, and reads the messages handed to its
// "window" from the file named by OBDALIN_WIN32_MESSAGES (the Win32 stand-in writes them there).
// Usage: 017_Obdalin.Example.exe <DEP url> [dep user] [dep password] [broker host] [broker port] [broker user] [broker password]
using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using Obdalin.MessageQueue;
using RabbitMQ.Client;

public static class Program
{
    const int Hwnd = 0x1001, MessageId = 0x8001;

    public static int Main(string[] args)
    {
        string dep = args.Length > 0 ? args[0] : "";
        string depUser = args.Length > 1 ? args[1] : "admin", depPwd = args.Length > 2 ? args[2] : "secret";
        string host = args.Length > 3 ? args[3] : "127.0.0.1", user = args.Length > 5 ? args[5] : "guest", pwd = args.Length > 6 ? args[6] : "guest";
        int port = args.Length > 4 ? int.Parse(args[4]) : 5672;
        string inbox = Environment.GetEnvironmentVariable("OBDALIN_WIN32_MESSAGES");
        if (string.IsNullOrEmpty(inbox))
        {
            inbox = Path.Combine(Path.GetTempPath(), "obdalin_host_window.txt");
            Environment.SetEnvironmentVariable("OBDALIN_WIN32_MESSAGES", inbox);
        }
        File.WriteAllText(inbox, "");

        // The broker side (the offload service declares these): an exchange, the host's queue and
        // the queue of the upload plugin.
        const string exchange = "obdalin.example", hostQueue = "obdalin.example.host", pluginQueue = "obdalin.example.upload", dashQueue = "obdalin.example.dashboard";
        var factory = new ConnectionFactory { HostName = host, Port = port, UserName = user, Password = pwd };
        using (var admin = factory.CreateConnection())
        using (var channel = admin.CreateModel())
        {
            channel.ExchangeDeclare(exchange, "direct", false, false, null);
            foreach (var q in new[] { hostQueue, pluginQueue, dashQueue }) { channel.QueueDeclare(q, true, false, false, null); channel.QueuePurge(q); }
            channel.QueueBind(hostQueue, exchange, "host");
            channel.QueueBind(pluginQueue, exchange, "ab6b2d45-6993-4d21-8717-f8b7d7d4d626");
            channel.QueueBind(dashQueue, exchange, "bdc253c5-1561-4a4f-b8af-e473acbffdd2");
        }

        var handler = new MessageQueueHandler();
        handler.Initialize("OBDALIN", exchange, Hwnd, MessageId);

        // The tray icon (needs an X display)
        if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            Console.WriteLine("InitTrayToolTip: " + handler.InitTrayToolTip("", "EN") + " " + handler.LastErrorMessage);

        // Connect, send, receive, subscribe
        Console.WriteLine("Connect: " + handler.Connect(host, port, user, pwd) + " " + handler.LastErrorMessage);
        Console.WriteLine("SendMessage: " + handler.SendMessage("{\"action\":\"hello\",\"n\":1}", "host", 0));
        Console.WriteLine("ReceiveMessage: " + handler.ReceiveMessage(hostQueue, true));
        handler.SubscribeToMessage(hostQueue, true);
        handler.SendMessage("{\"action\":\"hello\",\"n\":2}", "host", 0);

        // A batch of two documents for the upload plugin
        handler.SendDocumentToDEP(@"C:\scan", dep, depUser, handler.Encrypt(depPwd, "hash"), "folder1", "jnl1", "Purchases", "", "invoice", @"C:\scan\a.pdf", null, null, "socket1");
        handler.SendDocumentToDEP(@"C:\scan", dep, depUser, handler.Encrypt(depPwd, "hash"), "folder1", "jnl1", "Purchases", "", "invoice", @"C:\scan\b.pdf", null, null, "socket1");
        Console.WriteLine("SendLastBatchToDEP: " + handler.SendLastBatchToDEP());
        Console.WriteLine("Plugin queue on the broker: " + Get(factory, pluginQueue));

        if (!string.IsNullOrEmpty(dep))
        {
            // The DEP web socket; then the DEP pushes a dashboard action to the user
            Console.WriteLine("InitializeDEPSocket: " + handler.InitializeDEPSocket(dep, depUser, depPwd, Hwnd, MessageId) + " " + handler.LastErrorMessage);
            Thread.Sleep(1500);
            var dep019 = new ObdaLin.DEP.SDK.DotNet.Client.Factory(new ObdaLin.DEP.SDK.DotNet.Client.Authentication(dep, "51fe3a31-0446-4562-b4d0-5f271f2530f0", depUser, depPwd));
            dep019.Refresh();
            var me = dep019.Get<ObdaLin.DEP.SDK.DotNet.Client.DAO.ProfileDAO>().Get()?.user;
            if (me != null)
                Console.WriteLine("DEP pushes: " + dep019.Get<ObdaLin.DEP.SDK.DotNet.Client.DAO.Communication.MessageDAO>().Send(me, new JObject { { "action", "multiservice.dashboard.computed" }, { "user_id", me.id } }));
            // Dashboard refresh through the DEP web service (003)
            Console.WriteLine("DashboardRefreshForUser: " + handler.DashboardRefreshForUser(depUser, depPwd, @"C:\dashboard", dep, "hash") + " " + handler.LastErrorMessage);
            Console.WriteLine("Dashboard queue on the broker: " + Get(factory, dashQueue));
            Console.WriteLine("GetDashBoardForUser: " + handler.GetDashBoardForUser(depUser) + " " + handler.LastErrorMessage);
        }

        // Encrypt
        Console.WriteLine("Encrypt: " + handler.Encrypt("secret", "hash"));
        handler.TestSendinMessageToApplication("hello host");
        // The host's message loop (on an X display): the tray icon and its balloon are drawn while it runs
        bool display = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"));
        var until = DateTime.Now.AddMilliseconds(int.Parse(Environment.GetEnvironmentVariable("EXAMPLE_WAIT") ?? "1500"));
        while (DateTime.Now < until) { if (display) System.Windows.Forms.Application.DoEvents(); Thread.Sleep(20); }

        Console.WriteLine("Host window received:");
        foreach (var line in File.ReadAllLines(inbox)) Console.WriteLine("  " + line);
        handler.Disconnect();
        return 0;
    }

    static string Get(ConnectionFactory factory, string queue)
    {
        using (var c = factory.CreateConnection())
        using (var ch = c.CreateModel())
        {
            var r = ch.BasicGet(queue, true);
            return r == null ? "(none)" : System.Text.Encoding.UTF8.GetString(r.Body);
        }
    }
}
