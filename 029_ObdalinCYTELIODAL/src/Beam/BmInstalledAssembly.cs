/*
 * Removes every installed-assembly record stored under a folder, together with the status and
 * licence records tied to each of those assemblies. The dependent rows are deleted first, one
 * assembly id at a time, and the assembly rows for the folder are deleted last. Each delete
 * follows the same pattern: build a DAO, set its criteria with a condition, then call Delete on
 * that same DAO.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalInstalledAssembly
    {
        #region Internals

        internal static void Delete(Guid folderId)
        {
            InstalledAssemblyDAO installedAssemblyDao = new InstalledAssemblyDAO();
            // The same folder condition is used later for the delete, so the rows looked up here
            // are the rows removed at the end.
            IList<OM.Global.InstalledAssembly> installedAssemblies = installedAssemblyDao.CreateCriteria().Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.InstalledAssembly.Names.Folder_Id, folderId)).List<OM.Global.InstalledAssembly>();
            // With no matching assemblies there is nothing to remove, so no status, licence or
            // assembly delete runs.
            if (installedAssemblies.IsNULLOrEmpty()) return;

            // Status and licence rows point at the assembly id, so they are removed before the
            // assembly rows they refer to.
            foreach (var item in installedAssemblies)
            {
                OM.BaseOM iam = item;
                BmGlobalInstalledAssemblyStatus.Delete(iam.Id);
                BmGlobalPluginLicence.Delete(iam.Id);
            }

            // The folder condition is set again on the DAO right before Delete, because that
            // Delete call acts on the criteria just set.
            installedAssemblyDao.CreateCriteria().Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.InstalledAssembly.Names.Folder_Id, folderId));
            installedAssemblyDao.Delete();
        }
        #endregion
    }

    internal class BmGlobalInstalledAssemblyStatus
    {
        #region Internals

        internal static void Delete(Guid installedAssemblyId)
        {
            InstalledAssemblyStatusDAO installedAssemblyStatusDao = new InstalledAssemblyStatusDAO();
            // Every status row whose InstalledAssembly_Id matches the given id is removed.
            installedAssemblyStatusDao.CreateCriteria().Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.InstalledAssemblyStatus.Names.InstalledAssembly_Id, installedAssemblyId));
            installedAssemblyStatusDao.Delete();
        }
        #endregion
    }

    internal class BmGlobalPluginLicence
    {
        #region Internals

        internal static void Delete(Guid installedAssemblyId)
        {
            PluginLicenceDAO pluginLicenceDao = new PluginLicenceDAO();
            // Every licence row whose InstalledAssembly_Id matches the given id is removed.
            pluginLicenceDao.CreateCriteria().Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.PluginLicence.Names.InstalledAssembly_Id, installedAssemblyId));
            pluginLicenceDao.Delete();
        }
        #endregion
    }

}
