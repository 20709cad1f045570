using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Specifies the type of a collection.
    /// </summary>
    public enum CollectionType
    {
        /// <summary>
        /// There's no collection specified.
        /// </summary>
        None = 0,
        /// <summary>
        /// List
        /// </summary>
        List = 1,
        /// <summary>
        /// Dictionary
        /// </summary>
        Dictionary = 2
    }
}
