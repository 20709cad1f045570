using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Différents types de stockage pour les fichiers joints : sur le système de fichiers, dans une base de données ou dans Azure Blob
    /// </summary>
    [EnumProperty( Name = "OM.Global.FileEntry.Storage")]
    [EnumProperty(Name = "OM.BaseEntry.Storage")]
    [EnumProperty(Name = "OM.FileEntry.Storage")]
    public enum FileEntryStorage : short
    {
        /// <summary>
        /// Zero leaves the storage choice to the default.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Système de fichier
        /// </summary>
        LocalFS = 1,

        /// <summary>
        /// Base de donnée
        /// </summary>
        Database = 2,

        /// <summary>
        /// Stockage Azure Blob
        /// </summary>
        AzureBlob = 3
    }
}
