namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Enumération des comportements à adopter en cas d'incompatibilité entre le document à importer et la base de destination
    /// </summary>
    [EnumProperty(Name = "DAL.BulkOperations.ImportBehavior")]
    public enum ImportBehavior
    {
        /// <summary>
        /// En cas d'incompatibilité (par exemple, en cas de document qui fait référence à un collaborateur qui n'existe pas dans la base de destination), l'enregistrement est simplement ignoré
        /// Ce comportement est donc à l'opposé de ResolveOrImport.
        /// </summary>
        Ignore = 0,
        /// <summary>
        /// En cas d'incompatibilité, le programme essaye au maximum de résoudre les problèmes sur base de critères relativement stricts. (par exemple, si le collaborateur fait référence à un numérous de matricule inexistant mais qui contient toutes les données comptables possibles, la données (le no matricule) sera simplement ignorée et le document importé. 
        /// Par contre si le numéro de matricule est valide mais que le collaborateur n'a aucune données comptables, on ne rattachera pas un collaborateur à un document).
        /// Ce comportement est plus strict que ResolveOrImport mais pas aussi strict que Ignore
        /// </summary>
        ResolveOrIgnore = 1,

        /// <summary>
        /// En cas d'incompatibilité, le programme tente de résoudre le plus possible les incompatibilités, avec des critères moins stricts que ResolveOrIgnore.
        /// </summary>
        ResolveOrImport = 2
    }
}
