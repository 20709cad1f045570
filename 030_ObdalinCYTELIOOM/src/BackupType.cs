using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// The tyep of the root backup
    /// </summary>
    [EnumProperty(Name = "OM.Global.Backup.Type")]
    public enum BackupType
    {
        
        /// <summary>
        /// When the backup concern only a database
        /// </summary>
        Licence = 0,

        /// <summary>
        /// When the backup concern the whole folder
        /// </summary>
        Folder = 1
    }
}
