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


        public MandatoryField(string fieldName, Type FieldType, string involveObject)
        {
            FieldName = fieldName;
            // The parameter shadows the property name, so this. is required here; without it the
            // parameter would be assigned to itself.
            this.FieldType = FieldType;
            InvolveObject = involveObject;
        }
    }
}
