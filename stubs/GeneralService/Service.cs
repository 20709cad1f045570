// Stand-in for the Obdalin General Service (see Program.cs): the operations of 029's contract IGeneralServiceWS.
// Files and assemblies live in the directory the service is started with. A process is the Process row the DAL wrote
// in the global database: the service queues it (a ProcessQueue row), works through it in ten steps, writing
// Status and PercentageDone to the row, until it is finished or canceled. No module code runs (no module assembly is
// in the repository): the assemblies a process names must be files in the service's directory.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using Obdalin.CYTELIO.DAL.ObdalinGeneralService;

namespace GeneralService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public sealed class Service : IGeneralServiceWS, IDisposable
    {
        const int Steps = 10;

        /// <summary>A process being worked through.</summary>
        sealed class Run
        {
            public Guid ProcessId, QueueId;
            public readonly ManualResetEvent Cancel = new ManualResetEvent(false);
            public Thread Worker;
        }

        readonly string root;
        readonly string globalConnection;
        readonly int stepMilliseconds;
        readonly Dictionary<Guid, Run> runs = new Dictionary<Guid, Run>();

        public Service(string storage, string globalConnection, int stepMilliseconds)
        {
            root = Path.GetFullPath(storage).TrimEnd(Path.DirectorySeparatorChar);
            Directory.CreateDirectory(root);
            this.globalConnection = globalConnection;
            this.stepMilliseconds = stepMilliseconds;
        }

        public bool IsRunning() => true;

        public bool IsProcessing()
        {
            lock (runs) return runs.Count > 0;
        }

        public DTOExecuteNowStatus ExecuteProcess(Guid ProcessId, string[] AssembliesPath)
        {
            if (globalConnection == null) return Failed("The service has no global database");
            object active = Scalar("SELECT COALESCE([Active], 0) FROM [dbo].[Process] WHERE [Id] = @id AND ([Deleted] IS NULL OR [Deleted] = 0)", ("@id", ProcessId));
            if (active == null) return Failed("Process " + ProcessId + " not found");
            if (!Convert.ToBoolean(active)) return Failed("Process " + ProcessId + " is not active");
            string missing = (AssembliesPath ?? new string[0]).FirstOrDefault(p => !File.Exists(Resolve(p)));
            if (missing != null) return Failed("Assembly not found: " + missing);

            var run = new Run { ProcessId = ProcessId, QueueId = Guid.NewGuid() };
            lock (runs)
            {
                if (runs.ContainsKey(ProcessId)) return Failed("Process " + ProcessId + " is already processing");
                runs.Add(ProcessId, run);
            }
            DateTime now = DateTime.Now;
            Execute("INSERT INTO [dbo].[ProcessQueue] ([Id], [Process_Id], [Active], [Created], [Start], [Started], [Status], [Version]) VALUES (@q, @id, 1, @now, @now, @now, @s, 1)",
                ("@q", run.QueueId), ("@id", ProcessId), ("@now", now), ("@s", (int)ProcessQueueStatus.Processing));
            Execute("UPDATE [dbo].[Process] SET [Status] = @s, [PercentageDone] = 0, [Modified] = @now WHERE [Id] = @id",
                ("@s", (int)ProcessQueueStatus.Processing), ("@now", now), ("@id", ProcessId));
            run.Worker = new Thread(() => Work(run)) { IsBackground = true };
            run.Worker.Start();
            return new DTOExecuteNowStatus { Status = ProcessQueueStatus.Processing, Message = "Processing" };
        }

        /// <summary>Ten steps, each one written to the Process row; the last state also ends the queue row.</summary>
        void Work(Run run)
        {
            var status = ProcessQueueStatus.Finished;
            string error = null;
            try
            {
                for (int step = 1; step <= Steps; step++)
                {
                    if (run.Cancel.WaitOne(stepMilliseconds)) { status = ProcessQueueStatus.Canceled; break; }
                    Execute("UPDATE [dbo].[Process] SET [PercentageDone] = @p, [Modified] = @now WHERE [Id] = @id",
                        ("@p", step * 100 / Steps), ("@now", DateTime.Now), ("@id", run.ProcessId));
                }
            }
            catch (Exception ex) { status = ProcessQueueStatus.Error; error = ex.Message; }
            try
            {
                DateTime now = DateTime.Now;
                Execute("UPDATE [dbo].[Process] SET [Status] = @s, [Active] = 0, [Modified] = @now WHERE [Id] = @id",
                    ("@s", (int)status), ("@now", now), ("@id", run.ProcessId));
                Execute("UPDATE [dbo].[ProcessQueue] SET [Status] = @s, [StatusError] = @e, [Active] = 0, [Ended] = @now WHERE [Id] = @q",
                    ("@s", (int)status), ("@e", (object)error ?? DBNull.Value), ("@now", now), ("@q", run.QueueId));
            }
            catch (Exception ex) { Console.Error.WriteLine("GeneralService: process " + run.ProcessId + ": " + ex.Message); }
            finally { lock (runs) runs.Remove(run.ProcessId); }
        }

        public DTOModuleParamsStatus GetProcessParams(Guid ModuleId, string path)
        {
            if (globalConnection == null) return new DTOModuleParamsStatus { Errork__BackingField = 1, Messagek__BackingField = "The service has no global database", ProcessParams = new DTOProcessParamValue[0] };
            var values = new List<DTOProcessParamValue>();
            using (var c = Open())
            {
                var cmd = new SqlCommand("SELECT v.[Id], v.[Key], v.[Value] FROM [dbo].[ProcessParamValue] v INNER JOIN [dbo].[Process] p ON p.[Id] = v.[Process_Id] WHERE p.[Module_Id] = @m ORDER BY v.[Key]", c);
                cmd.Parameters.AddWithValue("@m", ModuleId);
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                        values.Add(new DTOProcessParamValue { Id = r.GetGuid(0), Key = r.IsDBNull(1) ? null : r.GetString(1), Value = r.IsDBNull(2) ? null : r.GetString(2) });
            }
            return new DTOModuleParamsStatus { ProcessParams = values.ToArray(), Messagek__BackingField = "" };
        }

        public DTOExecuteNowStatus CancelProcess(Guid processId)
        {
            Run run;
            lock (runs) runs.TryGetValue(processId, out run);
            if (run == null) return Failed("Process " + processId + " is not processing");
            run.Cancel.Set();
            run.Worker.Join();
            return new DTOExecuteNowStatus { Status = ProcessQueueStatus.Canceled, Message = "Canceled" };
        }

        public string GetGSDirectory() => root;

        /// <summary>Fetches the file at the url (file: or http:) and stores it at path; answers the stored path.</summary>
        public string WriteLargeFile(Uri urlFilePath, string path)
        {
            string target = Resolve(path);
            if (path.EndsWith("/") || path.EndsWith("\\") || Directory.Exists(target))
                target = Path.Combine(target, Path.GetFileName(urlFilePath.LocalPath));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            using (var web = new WebClient())
                File.WriteAllBytes(target, web.DownloadData(urlFilePath));
            return target;
        }

        /// <summary>The file, zipped (the DAL unzips the answer).</summary>
        public byte[] ReadFile(string path)
        {
            string file = Resolve(path);
            if (!File.Exists(file)) throw new FaultException("File not found: " + path);
            using (var buffer = new MemoryStream())
            {
                using (var zip = new ZipArchive(buffer, ZipArchiveMode.Create, true))
                using (var entry = zip.CreateEntry(Path.GetFileName(file)).Open())
                using (var source = File.OpenRead(file))
                    source.CopyTo(entry);
                return buffer.ToArray();
            }
        }

        public bool RemoveFile(string path)
        {
            string file = Resolve(path);
            if (!File.Exists(file)) return false;
            File.Delete(file);
            return true;
        }

        public string WriteAssembly(Uri url, string path) => WriteLargeFile(url, path);

        public string[] WriteAssemblies(Dictionary<Uri, string> urls) => urls.Select(u => WriteAssembly(u.Key, u.Value)).ToArray();

        /// <summary>A module is an assembly in the service's directory; installing it lists it in modules.txt.</summary>
        public bool InstallModule(string path)
        {
            string file = Resolve(path);
            AssemblyName name;
            try { name = AssemblyName.GetAssemblyName(file); }
            catch (Exception) { return false; }
            string list = Path.Combine(root, "modules.txt");
            string line = name.FullName + "|" + file;
            lock (runs)
                if (!File.Exists(list) || !File.ReadAllLines(list).Contains(line))
                    File.AppendAllLines(list, new[] { line });
            return true;
        }

        public bool InstallModules(string[] paths) => paths.Select(InstallModule).ToList().All(ok => ok);

        public void Dispose()
        {
            Run[] left;
            lock (runs) left = runs.Values.ToArray();
            foreach (var run in left) { run.Cancel.Set(); run.Worker.Join(); }
        }

        static DTOExecuteNowStatus Failed(string message) => new DTOExecuteNowStatus { Error = 1, Status = ProcessQueueStatus.Error, Message = message };

        /// <summary>A path in the service's directory (relative to it, or absolute inside it).</summary>
        string Resolve(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new FaultException("No path given");
            path = path.Replace('\\', '/');
            string full = Path.GetFullPath(Path.IsPathRooted(path) ? path : Path.Combine(root, path));
            if (!full.StartsWith(root + Path.DirectorySeparatorChar)) throw new FaultException("Path outside the service directory: " + path);
            return full;
        }

        SqlConnection Open()
        {
            var c = new SqlConnection(globalConnection);
            c.Open();
            return c;
        }

        object Scalar(string sql, params (string, object)[] args)
        {
            using (var c = Open())
            {
                var cmd = new SqlCommand(sql, c);
                foreach (var (name, value) in args) cmd.Parameters.AddWithValue(name, value);
                object v = cmd.ExecuteScalar();
                return v == DBNull.Value ? null : v;
            }
        }

        void Execute(string sql, params (string, object)[] args)
        {
            using (var c = Open())
            {
                var cmd = new SqlCommand(sql, c);
                foreach (var (name, value) in args) cmd.Parameters.AddWithValue(name, value);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
