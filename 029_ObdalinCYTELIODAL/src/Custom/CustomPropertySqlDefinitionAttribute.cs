/*
 * Attribute placed on fields that carries an SQL type name and a numeric type id, both set by the
 * constructor and writable afterwards.
 */
using System;

namespace Obdalin.CYTELIO.DAL.Custom
{

    [AttributeUsage(AttributeTargets.Field)]
    public class CustomPropertySqlDefinitionAttribute : Attribute
    {
        public string SqlTypeName { get; set; }

        public int SqlTypeId { get; set; }

        public CustomPropertySqlDefinitionAttribute(string sqlTypeName, int sqlTypeId)
        {
            SqlTypeName = sqlTypeName;
            SqlTypeId = sqlTypeId;
        }
    }

}
