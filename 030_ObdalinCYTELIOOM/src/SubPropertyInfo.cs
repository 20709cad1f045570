/*
 * A plain holder naming a related object's type, the columns that link to it and the field to
 * read.
 */
using System;

namespace Obdalin.CYTELIO.OM
{
    public class SubPropertyInfo
    {
        public string PropertyName { get; set; }
        public Type ObjectPropertyType { get; set; }
        public string PropertyReferenceFrom { get; set; }
        public string PropertyReferenceTo { get; set; }
        public string FieldReturn { get; set; }
    }
}
