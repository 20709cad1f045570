/*
 * Pairs a DBF table name with an SQL table name and keeps a parent DataRow.
 */
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
    internal class TablePair
    {
        public string DbfTableName { get; set; }
        public string SqlTableName { get; set; }
        public DataRow ParentRow { get; set; }
        /// <summary>
        /// Shows both names joined by a dash, for example "ITEMS - Item".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", DbfTableName, SqlTableName);
        }
    }
}
