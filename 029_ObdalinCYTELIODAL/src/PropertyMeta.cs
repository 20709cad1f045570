using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Information of customized property
    /// </summary>
    public class PropertyMeta
    {
        /// <summary>
        /// Database column name
        /// </summary>
        public string ColumnName { get; set; }
        /// <summary>
        /// Name of custom property base on class
        /// </summary>
        public string PropertyName { get; set; }
        /// <summary>
        /// Data type 
        /// </summary>
        public CustomPropertyType Type { get; set; }
        /// <summary>
        /// Referenced type of custom property
        /// </summary>
        public Type ReferenceType { get; set; }
    }
}
