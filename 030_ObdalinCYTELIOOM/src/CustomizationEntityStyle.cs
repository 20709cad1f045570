using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Type of attribute for support customization
    /// </summary>
    [EnumProperty(Name = "OM.ObdalinClassAttribute.CustomizationStyle")]
    public enum CustomizationEntityStyle : short
    {
        /// <summary>
        /// Not customizable. Default Value
        /// </summary>
        CsNone = 0,

        /// <summary>
        /// Indicates that this class supports map customisation.
        /// Mapping information for this class is stored into the database.
        /// </summary>
        CsMap = 1,

        /// <summary>
        /// Indicates that this class supports group extension customisation.
        /// A group is associated to this entity, the group is stored into database.
        /// </summary>
        CsGroupExtension = 2,

        /// <summary>
        /// Indicates that this class supports customisation by extension
        /// The database will stores a version. To add a new field the user need to add that new field to the ext hbm apps file.
        /// </summary>
        CsExtension = 5
    }
}
