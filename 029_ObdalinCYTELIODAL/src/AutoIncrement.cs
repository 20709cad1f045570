using System;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Class to handle auto increment of a field for a particular <see cref="Type"/>
    /// </summary>
    public class AutoIncrement
    {
        internal Type Type { get; set; }
        internal string Field { get; set; }

        /// <summary>
        /// Constructor that specified type and column/field for this <see cref="Type"/>
        /// </summary>
        /// <param name="type">Type for which the field/column belongs</param>
        /// <param name="field">Column/Field of the column</param>
        internal AutoIncrement(Type type, string field)
        {
            // Pairs an entity type with the single field that is auto-incremented for it.
            Type = type;
            Field = field;
        }
    }
}
