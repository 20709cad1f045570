using System;
using System.Data.SqlClient;
using log4net;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Brings a global or folder database up to the version of the running DAL: the embedded
    /// upgrade scripts newer than the stored DBCurrVersion run as one batch, then the stored
    /// version is moved to the running one. A locked database is left as it is.
    /// </summary>
    internal class UpgradeController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(UpgradeController));

        private readonly string _connection;

        internal UpgradeController(string connection)
        {
            _connection = connection;
        }

        internal void RunUpdateScript(UpgradeTarget target)
        {
            // The global database keeps its version in the Global table, a folder database in Root.
            string table = target == UpgradeTarget.Global ? "[dbo].[Global]" : "[dbo].[Root]";
            DALVersion runtimeVersion = ReflectionHelper.GetDALRuntimeVersion();

            object locked = DatabaseUtility.ExecuteScalar(_connection, string.Format("SELECT TOP 1 [IsUpgradeLocked] FROM {0}", table));
            if (DbConverter.ToBool(locked))
            {
                log.WarnFormat("{0} is locked for upgrade", table);
                return;
            }

            DALVersion currentVersion = DALVersion.Parse(DbConverter.ToString(
                DatabaseUtility.ExecuteScalar(_connection, string.Format("SELECT TOP 1 [DBCurrVersion] FROM {0}", table))));
            if ((object)currentVersion == null || !(currentVersion < runtimeVersion))
            {
                return;
            }

            log.InfoFormat("Upgrade {0} from {1} to {2}", table, currentVersion, runtimeVersion);
            string script = ResourceUtility.GetUpgradeResources(currentVersion, target);
            DatabaseUtility.ExecuteBatchQuery(_connection, script, true, string.Empty, string.Empty);

            DatabaseUtility.ExecuteScalar(_connection,
                string.Format("UPDATE {0} SET [DBOrigVersion] = [DBCurrVersion], [DBCurrVersion] = @version", table),
                new SqlParameter("@version", runtimeVersion.ToString()));
        }
    }
}
