// Example host of the DEP SDK: signs in, creates a folder and a batch, uploads a file and reads it back,
// then listens on the web socket for the batch becoming ready. Start the DEP stand-in first:
//   mono stubs/DepServer/bin/Debug/net48/DepServer.exe 5090 --user admin:secret --client example
// then: mono ObdaLin.DEP.SDK.DotNet.Client.Example.exe [host] [user] [password] [client_id]
using System;
using System.Text;
using System.Threading;
using ObdaLin.DEP.SDK.DotNet.Client;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.WebSocket;

namespace ObdaLin.DEP.SDK.DotNet.Client.Example
{
    /// <summary>
    /// Runs the DEP SDK end to end as a host would. It signs in through a Factory, then uses DAOs
    /// taken from that same factory to create a folder, add the signed-in user to it, create a
    /// batch, and upload a file that it downloads back. A Listener on the factory is started before
    /// the upload. When it sees the "batch.ready" action, which the batch should produce after
    /// SetReady, it sets a ManualResetEventSlim that Main waits on. Only a failed login returns 1.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Returns args[i] when it was given, else the default; with two arguments, Arg(args, 3,
        /// "example") yields "example".
        /// </summary>
        static string Arg(string[] args, int i, string value) { return args.Length > i ? args[i] : value; }

        static int Main(string[] args)
        {
            string host = Arg(args, 0, "http://127.0.0.1:5090/");
            // The client id is the fourth command-line argument but is passed second here, before
            // user and password.
            Factory factory = new Factory(new Authentication(host, Arg(args, 3, "example"), Arg(args, 1, "admin"), Arg(args, 2, "secret")));
            if (!factory.Refresh())
            {
                // Error can be null, so the message may print empty.
                Console.WriteLine("login failed at " + host + ": " + factory.Connection.Error?.error_message);
                return 1;
            }
            Profile profile = factory.Get<ProfileDAO>().Get();
            Console.WriteLine("signed in as " + profile.user.username + ", token expires " + factory.Connection.Auth.expiration);

            Folder folder = factory.Get<FolderDAO>().Create(new Folder(profile.user.license_id, "Example " + DateTime.Now.Ticks, "BE0123456789"));
            factory.Get<UserDAO>().Add(profile.user, folder);
            Batch batch = factory.Get<BatchDAO>().Create(new Batch(folder.id, "", "example batch", "scan", 0, ""));
            Console.WriteLine("folder " + folder.id + ", batch " + batch.id);

            var listener = new Listener(factory);
            var ready = new ManualResetEventSlim();
            // The handler is attached before Run, so actions arriving as soon as the socket opens
            // still reach it.
            listener.OnAction += (s, e) => { Console.WriteLine("socket action: " + e.action); if (e.action == "batch.ready") ready.Set(); };
            listener.Run();

            FileDAO files = factory.Get<FileDAO>();
            File file = files.Upload(batch.id, new FileData("note.txt", Encoding.UTF8.GetBytes("Example upload " + DateTime.Now))).file;
            Console.WriteLine("uploaded " + file.name + " (" + file.length + " bytes, md5 " + file.checksum + ")");
            ResultByte download = files.Download(file.id);
            Console.WriteLine("downloaded " + download.filename + ": " + Encoding.UTF8.GetString(download.Value()));

            Thread.Sleep(500);
            factory.Get<BatchDAO>().SetReady(batch.id);
            // Wait gives false after 5000 ms without "batch.ready"; the program still signs out
            // and returns 0.
            Console.WriteLine("batch ready pushed: " + ready.Wait(5000));
            listener.Close();
            Console.WriteLine("logout: " + factory.Close());
            return 0;
        }
    }
}
