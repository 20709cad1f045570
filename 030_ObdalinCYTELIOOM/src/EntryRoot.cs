using System.Xml.Serialization;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Type of root
    /// </summary>
    public enum EntryRoot
    {
        /// <summary>
        /// Default global
        /// </summary>
        Global = 0,
        /// <summary>
        /// Licence
        /// </summary>
        Licence = 1,

         /// <summary>
        /// Folder
        /// </summary>
        Folder = 2
    }
}
