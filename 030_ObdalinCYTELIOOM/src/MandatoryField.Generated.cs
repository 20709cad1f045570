using System;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// A required field, described by its property name, its CLR type and the related object it
    /// refers to; an empty string means no related object.
    /// </summary>
    public class MandatoryField
    {
        public string FieldName { get; set; }
        public Type FieldType { get; set; }

        public string InvolveObject { get; set; }


        /// <summary>
        /// relatedProperty names the navigation property behind the field; a plain field (no
        /// related object) leaves it empty.
        /// </summary>
        public MandatoryField(string fieldName, Type type, string relatedProperty = "")
        {
            FieldName = fieldName;
            FieldType = type;
            InvolveObject = relatedProperty;
        }
    }
}
