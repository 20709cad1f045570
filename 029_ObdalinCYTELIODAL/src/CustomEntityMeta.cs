using System;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Store the meta information about each custom entity
    /// </summary>
    public class CustomEntityMeta
    {
        /// <summary>
        /// The custom entity type this entry describes.
        /// </summary>
        public Type EntityType { get; set; }

        /// <summary>
        /// Data access type paired with EntityType.
        /// </summary>
        public Type DAOType { get; set; }

        public CustomEntityMeta()
        { }
    }
}
