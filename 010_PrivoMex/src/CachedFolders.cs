using System;
using System.Collections.Generic;
using System.Linq;
using ObdaLin.Connect.SDK.Client;
using ObdaLin.Connect.SDK.Client.DAO;
using ObdaLin.Connect.SDK.Client.OM;
using OMFolder = ObdaLin.Connect.SDK.Client.OM.Folder;

namespace PrivoMex
{
    /// <summary>
    /// Objet permettant de mettre en cache les dossiers
    /// </summary>
    internal partial class CachedFolders
    {
        /// <summary>
        /// Folders are keyed by folder ID and hold only the current company's folders.
        /// </summary>
        Dictionary<int, OMFolder> foldersDict = new Dictionary<int, OMFolder>();
        /// <summary>
        /// Null until the first SetCompagny, so the first call always clears and sets the company.
        /// </summary>
        int? compagnyID = null;
        Connection connectionConnect;
        /// <summary>
        /// Holds the error of the most recent DAO call; set back to null at the start of
        /// SetCompagny and of the name-based lookups.
        /// </summary>
        internal Error lastErrorDAO = null;

        internal CachedFolders(Connection connect)
        {
            connectionConnect = connect;
        }

        ~CachedFolders()
        {
            Clear();
        }

        /// <summary>
        /// Vide la mémoire
        /// </summary>
        public void Clear()
        {
            foldersDict.Clear();
        }

        /// <summary>
        /// Definit l'ID compagnie et charge ou non les dossiers correspondants
        /// </summary>
        /// <param name="compagnyID"></param>
        /// <param name="preCache"></param>
        public void SetCompagny(int compagnyID, bool preCache = false)
        {
            lastErrorDAO = null;
            // Setting the same company again keeps the cache and skips the pre-load, even when
            // preCache is true.
            if (this.compagnyID == compagnyID)
            {
                return;
            }
            this.compagnyID = compagnyID;
            // Cleared before loading so folders from the previous company never mix with the new
            // ones.
            Clear();
            if (preCache)
            {
                FolderDAO folderDao = new FolderDAO(connectionConnect);
                Array<OMFolder> listfolder = folderDao.List(0, null, null, null, null, null);
                // If listing fails, the cache stays empty but the new company ID is kept, so a
                // retry with the same ID returns early without loading.
                if (folderDao.Error != null)
                {
                    lastErrorDAO = folderDao.Error;
                    return;
                }
                foreach (OMFolder folder in listfolder)
                {
                    Add(folder);
                }
            }
        }

        /// <summary>
        /// Supprime un dossier de la mémoires
        /// </summary>
        /// <param name="id"></param>
        public bool Remove(int id)
        {
            return foldersDict.Remove(id);
        }

        /// <summary>
        /// Recupéré un dossier par son ID, s'il n'est pas en mémoire request la db distante via le DAO
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public OMFolder Get(int id)
        {
            // Get by ID does not reset lastErrorDAO, so an older error can remain after a cache
            // hit.
            if (foldersDict.ContainsKey(id))
            {
                return foldersDict[id];
            }
            FolderDAO folderDao = new FolderDAO(connectionConnect);
            OMFolder folder = folderDao.Get(id);
            if (folderDao.Error == null)
            {
                // The folder is returned only if Add accepts it; otherwise null is returned even
                // when the DAO call succeeded.
                if (Add(folder))
                {
                    return folder;
                }
            }
            else
            {
                lastErrorDAO = folderDao.Error;
            }
            return null;
        }

        /// <summary>
        /// Recupéré un dossier par son nom, type et parent, s'il n'est pas en mémoire request la db distante via le DAO
        /// </summary>
        /// <param name="name"></param>
        /// <param name="parent_id"></param>
        /// <param name="folderType"></param>
        /// <returns></returns>
        public OMFolder Get(string name, int parent_id, int folderType)
        {
            lastErrorDAO = null;
            // Matches the name case-insensitively after trimming, and a cached folder with a null
            // type never matches.
            OMFolder folder = foldersDict.Values.FirstOrDefault(x =>
            {
                if (x.name.Equals(name.Trim(), StringComparison.InvariantCultureIgnoreCase)
                 && x.parent_id == parent_id)
                {
                    if (x.type == null)
                        return false;
                    else
                        return x.type == folderType;
                }
                return false;
            });
            if (folder == null)
            {
                FolderDAO folderDao = new FolderDAO(connectionConnect);
                // A null folder with no error means the service has no match; nothing is cached in
                // that case.
                folder = folderDao.Get(name, folderType, null, parent_id);
                if (folderDao.Error != null)
                {
                    lastErrorDAO = folderDao.Error;
                }
                else if (folder != null)
                {
                    Add(folder);
                }
            }
            return folder;
        }

        /// <summary>
        /// Recupéré un dossier par son nom, type et group, s'il n'est pas en mémoire request la db distante via le DAO
        /// </summary>
        /// <param name="group"></param>
        /// <param name="name"></param>
        /// <param name="folderType"></param>
        /// <returns></returns>
        public OMFolder Get(string group, string name, int folderType)
        {
            lastErrorDAO = null;
            OMFolder folder = foldersDict.Values.FirstOrDefault(x =>
            {
                if (x.name.Equals(name.Trim(), StringComparison.InvariantCultureIgnoreCase)
                    && x.group.Equals(group.Trim(), StringComparison.InvariantCultureIgnoreCase))
                {
                    if (x.type == null)
                        return false;
                    else
                        return x.type == folderType;
                }
                return false;
            });
            if (folder == null)
            {
                FolderDAO folderDao = new FolderDAO(connectionConnect);
                // Parent 0 is passed here because this lookup goes by group instead of parent.
                folder = folderDao.Get(name, folderType, group, 0);
                if (folderDao.Error != null)
                {
                    lastErrorDAO = folderDao.Error;
                }
                else if (folder != null)
                {
                    Add(folder);
                }
            }
            return folder;
        }
    }
}
