using System;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Ce type d'énumération décrit les niveaux de mapping d'Hibernate.
    /// </summary>
    public enum HibernateMappingType : int
    {
        /// <summary>
        /// No hbm.xml mapping
        /// </summary>
        None = 0,

        /// <summary>
        /// Preoperty mapping
        /// </summary>
        Property = 1,
        /// <summary>
        /// Association mapping
        /// </summary>
        Association = 2,

        /// <summary>
        /// Collection mapping
        /// </summary>
        Collection = 3,
        /// <summary>
        /// key coolection. its a special type of collection mapping, used to filter the collection before fetching
        /// </summary>
        Key = 4,

        /// <summary>
        /// Mapping component
        /// </summary>
        Component = 5,

        /// <summary>
        /// mapping version
        /// </summary>
        Version = 6
    }

}
