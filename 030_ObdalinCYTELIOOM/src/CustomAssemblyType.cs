using Obdalin.CYTELIO.OM;
using System.ComponentModel;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Description des différents types de fichier supporté
    /// </summary>
    [EnumProperty(Name = "OM.CustomAssembly.IType")]
    [EnumProperty(Name = "OM.CustomAssembly.Type")]
    public enum CustomAssemblyType : short
    {
        /// <summary>
        /// Kind of custom assembly; Legislation is the only value and also the default.
        /// </summary>
        Legislation = 0,
    }
}
