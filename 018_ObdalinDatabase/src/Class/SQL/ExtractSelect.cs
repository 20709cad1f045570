/*
 * Holds one parsed item of a SELECT list: the raw expression, whether it is a function call, its
 * column alias, the owning table's alias and a cleaned form of the expression.
 */
using System.Data.SqlClient;


namespace Obdalin.Database.Class.SQL
{
    public class ExtractSelect
    {
        public string expr { get; set; }
        public bool isFunction { get; set; }
        public string alias { get; set; }
        public string tableAlias { get; set; }
        public string cleanedExpr { get; set; }

        /// <summary>
        /// Starts every text property as an empty string rather than null, so callers can test or
        /// join the values without null checks.
        /// </summary>
        public ExtractSelect()
        {
            expr = string.Empty;
            isFunction = false;
            alias = string.Empty;
            tableAlias = string.Empty;
            cleanedExpr = string.Empty;
        }

        public ExtractSelect(string expr, bool isFunction, string alias, string tableAlias, string cleanedExpr)
        {
            this.expr = expr;
            this.isFunction = isFunction;
            this.alias = alias;
            this.tableAlias = tableAlias;
            this.cleanedExpr = cleanedExpr;
        }
    }
}
