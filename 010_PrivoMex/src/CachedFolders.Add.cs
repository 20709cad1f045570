using OMFolder = ObdaLin.Connect.SDK.Client.OM.Folder;

namespace PrivoMex
{
    internal partial class CachedFolders
    {
        /// <summary>
        /// Keeps a folder of the current company under its id; a folder without id is refused.
        /// </summary>
        public bool Add(OMFolder folder)
        {
            if (folder == null || !folder.id.HasValue) return false;
            foldersDict[folder.id.Value] = folder;
            return true;
        }
    }
}
