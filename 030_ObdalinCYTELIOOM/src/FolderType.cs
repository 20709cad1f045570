using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Demo is 9, separate from the 0 to 4 range.
    /// </summary>
    [EnumProperty(Name = "OM.Global.Folder.Type")]
    public enum FolderType : short
    {
        /// <summary>
        /// Un fichier standard vide à partir du repertoire gabarit
        /// </summary>
        Standard = 0,
        /// <summary>
        /// Un fichier copié à partir d'un répérotire autre que le gabarit
        /// </summary>
        Clone = 1,
        /// <summary>
        /// Une migration zalrinex de dB 6
        /// </summary>
        ZALRINEXMigration = 2,
        /// <summary>
        /// Un fichier d'archive créé par ZALRINEX
        /// </summary>
        ZALRINEXArchive = 3,
        /// <summary>
        /// A folder which comes from a clone or a migration  
        /// </summary>
        Replace = 4,
        /// <summary>
        /// For demo folder
        /// </summary>
        Demo = 9,
        // the names the DAL (029) uses
        ECommerce = 5,
        Professional = 6,
        

    }
}
