/*
 * Static helpers that pass processes and files to a remote general service through proxies from
 * DALEngine.CreateGeneralServiceProxy. Each call opens its own proxy in a using block, and the
 * class holds no state apart from its logger. RunProcess routes a process in one of two ways.
 * Scheduled processes are stored with a ProcessSchedule and are not sent to the service here.
 * Other processes are marked active, saved with the endpoint the proxy resolved, and then posted
 * by Id. The file and cancel helpers are single service calls whose failures are rethrown,
 * wrapped, or turned into null or false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Transactions;

using log4net;

using Ionic.Zip;

using Obdalin.CYTELIO.DAL.Global;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.ObdalinGeneralService
{
    public class ProcessWorker
    {
        #region Fields

        private static readonly ILog log = LogManager.GetLogger(typeof(ProcessWorker));

        #endregion

        #region Methods

        /// <summary>
        /// Any exception, including one from building the proxy, is reported as not running, so
        /// false does not tell an unreachable service apart from one that answered no.
        /// </summary>
        public static bool IsRunning(string endpoint)
        {
            var isRunning = false;
            try
            {
                using (var client = DALEngine.CreateGeneralServiceProxy(endpoint))
                {
                    isRunning = client.IsRunning();
                }
            }
            catch
            {
                return false;
            }
            return isRunning;
        }

        /// <summary>
        /// Scheduled processes go to PostScheduledProcess whatever their Active flag. All other
        /// processes are posted immediately, and those paths refuse a process that is already
        /// active.
        /// </summary>
        public static void RunProcess(Process process, OM.ProcessScheduleType scheduleType = OM.ProcessScheduleType.Now)
        {
            try
            {
                if (process.Type == OM.ProcessType.Scheduled)
                {
                    PostScheduledProcess(process, scheduleType);
                }
                else
                {
                    // A process that already has an Id is posted with its Type left unchanged; one
                    // without an Id goes to PostExecuteNowProcess, which forces Type to
                    // ExecuteNow.
                    if (process.Id.IsSet())
                    {
                        if (process.Active)
                            throw new Exception("Process is already activated");

                        log.Info(String.Format("Activating process {0}", process.Name));
                        // Active is set before the proxy is created and the save happens, so if a
                        // later step throws, the in-memory object stays marked active.
                        process.Active = true;

                        using (GeneralServiceWSClient client = DALEngine.CreateGeneralServiceProxy(process.EndPoint))
                        {
                            // The saved endpoint is replaced by the proxy's resolved listen URI,
                            // which records the address actually used even if process.EndPoint was
                            // empty or partial.
                            process.EndPoint = client.Endpoint.ListenUri.AbsoluteUri;
                            // The save is committed before ExecuteProcess because the service call
                            // carries only the Id and assemblies path; the Active flag and
                            // endpoint reach storage only through this save.
                            new ProcessDAO().SaveOrUpdateCommit(process);

                            log.Info(String.Format("Posting process {0} to GS", process.Name));
                            client.ExecuteProcess(process.Id, process.AssembliesPath);
                            log.Info("Getting result from GS");
                        }
                    }
                    else
                    {
                        PostExecuteNowProcess(process);
                    }
                }
            }
            catch (Exception error)
            {
                // Only the message is logged, and the bare throw rethrows the original exception
                // with its stack trace.
                log.Error(error.Message);
                throw;
            }
        }

        /// <summary>
        /// Follows the same steps as the Id branch of RunProcess, but also sets Type to ExecuteNow
        /// before the save so the stored record reflects an immediate run.
        /// </summary>
        private static void PostExecuteNowProcess(Process process)
        {
            if (process.Active)
                throw new Exception("Process is already activated");
            log.Info(String.Format("Activating process {0}", process.Name));
            process.Type = OM.ProcessType.ExecuteNow;
            process.Active = true;

            using (GeneralServiceWSClient client = DALEngine.CreateGeneralServiceProxy(process.EndPoint))
            {
                process.EndPoint = client.Endpoint.ListenUri.AbsoluteUri;
                log.Info(String.Format("Saving process {0} to database", process.Name));
                new ProcessDAO().SaveOrUpdateCommit(process);

                log.Info(String.Format("Posting process {0} to GS", process.Name));
                client.ExecuteProcess(process.Id, process.AssembliesPath);
                log.Info("Getting result from GS");
            }
        }

        /// <summary>
        /// Unlike the immediate paths, this one has no Active check and makes no service call; it
        /// only stores the process and its schedule.
        /// </summary>
        private static void PostScheduledProcess(Process process, OM.ProcessScheduleType scheduleType)
        {
            log.Info(String.Format("Recognized process {0} is a self triggered process", process.Name));

            process.Type = OM.ProcessType.Scheduled;
            process.Active = true;

            log.Info(String.Format("Create a scheduled process {0}", process.Name));
            // ParamValues["ActiveDate"] fills both ActiveDate and SpecificTime. Each value goes
            // through Convert.ToDateTime, which turns a null into DateTime.MinValue and throws on
            // text that cannot be parsed.
            ProcessSchedule schedule = new ProcessSchedule
            {
                Folder = DALEngine.CurrentContext.GlobalFolder,
                Process = process,
                Type = scheduleType,
                Active = true,
                ActiveDate = Convert.ToDateTime(process.ParamValues["ActiveDate"]),
                SpecificTime = Convert.ToDateTime(process.ParamValues["ActiveDate"]),
                ValidFrom = Convert.ToDateTime(process.ParamValues["ValidFrom"]),
                ValidTo = Convert.ToDateTime(process.ParamValues["ValidTo"])
            };

            log.Info("Get GS endpoint from GlobalParam");
            // Candidate service URLs come from "GeneralServiceUrl" global params for the process's
            // WowVersion; with none found, the configured service URL is used instead.
            IList<GlobalParam> endPoints = new GlobalParamDAO().Get("GeneralServiceUrl", process.WowVersion);

            if (endPoints.IsNULLOrEmpty())
            {
                schedule.EndPoint = String.Format("{0}/{1}", DALEngine.Configuration.GeneralServiceConnection.URL.TrimEnd('/'),process.GSEndPointName);
            }
            else
            {
                IEnumerable<GlobalParam> gps = endPoints.Where(r => r.ValueLongString.Split('|')[5].Equals("Schedule"));
                // No match falls back to the configured URL. Single() on the matches throws if
                // more than one param is tagged "Schedule".
                if (gps == null || gps.Count() == 0)
                    schedule.EndPoint = String.Format("{0}/{1}", DALEngine.Configuration.GeneralServiceConnection.URL.TrimEnd('/'), process.GSEndPointName);

                else  schedule.EndPoint = String.Format("{0}/{1}", gps.Single().ValueLongString.Split('|')[1].TrimEnd('/'), process.GSEndPointName);
            }
                        
            log.Info(String.Format("Saving process {0} to database", process.Name));
            // The process and its schedule are saved inside one DALGlobalTransaction, and Commit
            // is called only after both saves return.
            using (DALGlobalTransaction trans = new DALGlobalTransaction())
            {
                new ProcessDAO().SaveOrUpdate(process);
                new ProcessScheduleDAO().SaveOrUpdate(schedule);
                trans.Commit();
            }
        }

        /// <summary>
        /// Returns the service's status for an active process and null for an inactive one. The
        /// local Active flag is not changed here in either case.
        /// </summary>
        public static DTOExecuteNowStatus CancelProcess(Process process)
        {
            DTOExecuteNowStatus status = null;
            try
            {
                if (!process.Active) return null;

                using (GeneralServiceWSClient client = DALEngine.CreateGeneralServiceProxy(process.EndPoint))
                {
                    log.Info(String.Format("Canceling process {0}", process.Name));
                    status = client.CancelProcess(process.Id);
                }
            }
            catch (Exception error)
            {
                log.Error(error.Message);
                throw;
            }
            return status;
        }

        /// <summary>
        /// Fetches a zipped file from the service and unpacks it under outputPath, then returns the
        /// bytes of the entry named like the last segment of path. For example, "x/y/report.pdf"
        /// returns outputPath/report.pdf.
        /// </summary>
        public static byte[] ReadFileFromGS(string path, string outputPath)
        {
            byte[] document = null;

            try
            {
                string filename = System.IO.Path.GetFileName(path);

                using (GeneralServiceWSClient client = DALEngine.CreateGeneralServiceProxy())
                {
                    byte[] fileContent = client.ReadFile(path);
                    string publicPath = outputPath;

                    if (!string.IsNullOrEmpty(publicPath))
                    {
                        // A fresh Guid without hyphens names the temporary zip, so concurrent
                        // calls writing to the same folder do not collide on it.
                        string docGuid = System.Guid.NewGuid().ToString().Replace("-", string.Empty);
                        string tempPath = Path.Combine(publicPath, string.Format("{0}.zip", docGuid));
                        File.WriteAllBytes(tempPath, fileContent);

                        using (ZipFile zip = ZipFile.Read(tempPath))
                        {
                            zip.ToList().ForEach(entry =>
                            {
                                // Directory parts are stripped from each entry name, so all
                                // entries land flat in outputPath. An entry extracted later
                                // overwrites an earlier one with the same name.
                                entry.FileName = Path.GetFileName(entry.FileName);
                                entry.Extract(publicPath, ExtractExistingFileAction.OverwriteSilently);
                            });
                        }

                        File.Delete(tempPath);
                        // An empty or null outputPath skips the unpacking and returns null,
                        // although the file has already been read from the service.
                        document = File.ReadAllBytes(System.IO.Path.Combine(publicPath, filename));
                    }
                }
            }
            catch
            {
                // Any failure, including the named file missing from the archive, returns null. If
                // extraction throws, the temporary zip is not deleted.
                return null;
            }
            return document;
        }

        /// <summary>
        /// Uploads through the default service proxy and returns the service's response text.
        /// </summary>
        public static string WriteFileToGS(Uri url, string path)
        {
            string response = string.Empty;

            try
            {
                using (GeneralServiceWSClient client = DALEngine.CreateGeneralServiceProxy())
                {
                    response = client.WriteLargeFile(url, path);
                }
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as GeneralServiceConnectionException carrying only the
                // original message.
                throw new GeneralServiceConnectionException(ex.Message);
            }
            return response;
        }

        /// <summary>
        /// Returns the service's answer, or false on any exception, so a refused removal and a
        /// failed call look the same to the caller.
        /// </summary>
        public static bool RemoveFile(string path)
        {
            try
            {
                using (GeneralServiceWSClient client = DALEngine.CreateGeneralServiceProxy())
                {
                    return client.RemoveFile(path);
                }
            }
            catch
            {
                return false;
            }
        }
      
        #endregion
    }
}
