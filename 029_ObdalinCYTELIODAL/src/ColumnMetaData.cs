/*
 * Holds one column's schema description (name, SQL type name, nullability, length, precision,
 * scale, constraint and identity flag) as plain settable properties.
 */
namespace Obdalin.CYTELIO.DAL
{
    public class ColumnMetaData
    {
        public string ColumnName { get; set; }
        public string DataType { get; set; }
        public bool AllowNull { get; set; }
        public int MaxLength { get; set; }
        public int NumericPrecision { get; set; }
        public int NumericScale { get; set; }
        
        /// <summary>
        /// Returns true only for the listed SQL Server type names, the ones whose declaration
        /// carries a length, precision or fractional-second argument; the match is exact and
        /// case-sensitive, so "NVARCHAR" or a null DataType gives false.
        /// </summary>
        public bool IsResizableDataType()
        {
            switch (this.DataType)
            {
                case "char":
                case "nchar":
                case "varchar":
                case "nvarchar":
                case "time":
                case "datetime2":
                case "binary":
                case "varbinary":
                case "numeric":
                case "decimal":
                    return true;
                default:
                    return false;
            }
        }

        public string ConstraintName { get; set; }
        public ConstraintType ConstraintType { get; set; }

        /// <summary>
        /// Colonne identity
        /// </summary>
        public bool IsIdentity { get; set; }
    }
}
