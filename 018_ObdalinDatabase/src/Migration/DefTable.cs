/*
 * Holds one source table's field and index definitions, row counters and a DataTable buffer used
 * during migration, and builds SQL text from them. GetCreateTableExpression drops and recreates
 * the table with a sequence and fixed bookkeeping columns, and GetCreateViewExpression builds a
 * schema-bound view over that table with one computed column per index.
 */
using System.Runtime.InteropServices;
using System.Text;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Migration;

[ComVisible(false)]
public class DefTable
{
    public DefDbfField[] fields;
    public DefDbfIndex[] indexes;
    public int adsHandle;
    public int actualRow;
    public int rowsMigrated;
    public int rowCount;
    public System.Data.DataTable dataTable;
    public decimal currentPercent;
    public bool eof;

    public string name => dataTable.TableName;
    public string sqlSchema => "dbo";

    public DefTable(System.Data.DataTable table, int adsHandle, int rowCount, DefDbfField[] fields,
        DefDbfIndex[] indexes)
    {
        dataTable = table;
        this.adsHandle = adsHandle;
        this.fields = fields;
        this.indexes = indexes;
        this.rowCount = rowCount;
        rowsMigrated = 0;
        actualRow = 1;
        currentPercent = 0;
    }

    /// <summary>
    /// Gets the create table expression.
    /// </summary>
    /// <returns>System.String.</returns>
    public string GetCreateTableExpression()
    {
        var sb = new StringBuilder();
        sb.Append("DROP TABLE IF EXISTS [" + name + "];");
        sb.Append(SQLTools.GetCreateSequenceSQLScript(name, true));
        sb.AppendLine("CREATE TABLE [" + name + "] ( ");
        // Counts the columns actually appended, so a comma goes only between columns; fields A,
        // WB_RECNO, B give "A,B".
        var written = 0;
        for (var inc = 0; inc < fields.Length; inc++)
        {
            // The source WB_RECNO and WB_DELETED columns are skipped because they are appended
            // below with fixed types.
            if (!fields[inc].fieldName.Equals("WB_RECNO", StringComparison.OrdinalIgnoreCase) &&
                !fields[inc].fieldName.Equals("WB_DELETED", StringComparison.OrdinalIgnoreCase))
            {
                var expr = fields[inc].GetSqlCreateFieldExpression();
                if (!string.IsNullOrEmpty(expr))
                    sb.Append((written++ == 0 ? "" : ",") + expr);
            }
        }

        // With no written column the leading comma is omitted, so the column list starts at
        // WB_HASH.
        sb.Append(
            (written == 0 ? "" : ",") + $" WB_HASH char(64), WB_DELETED BIT, WB_RECNO NUMERIC(8) {SQLTools.GetConstraintSequenceSQLScript(name)}, PRIMARY KEY(WB_RECNO)");
        sb.Append(");");
        return sb.ToString();
    }

    public string GetCreateViewExpression()
    {
        var sb = new StringBuilder();
        sb.Append($"CREATE VIEW {sqlSchema}.[{name}_VIEW] WITH SCHEMABINDING as SELECT ");
        // Applies the table's exclusions so the view selects only columns the table has.
        foreach (var fld in fields)
            if (!fld.fieldName.Equals("wb_recno", StringComparison.CurrentCultureIgnoreCase) &&
                !fld.fieldName.Equals("wb_deleted", StringComparison.CurrentCultureIgnoreCase) &&
                !string.IsNullOrEmpty(fld.GetSqlCreateFieldExpression()))
                sb.Append($"[{fld.fieldName}],");
        sb.Append("WB_RECNO, WB_DELETED");

        foreach (var idx in indexes)
        {
            // Each index becomes a computed column named with an IDX suffix, its expression
            // rewritten by SQLTools.ReplaceIndex against the fields.
            sb.Append($", ({SQLTools.ReplaceIndex(idx.expr, fields)}) as {idx.name}IDX");
        }

        sb.Append($" FROM {sqlSchema}.[{name}]");
        return sb.ToString();
    }

    public void ClearDataTableRows()
    {
        // Clone copies only the schema, and the old instance is replaced rather than emptied, so
        // other references to it keep their rows.
        dataTable = dataTable.Clone();
        dataTable.Rows.Clear();
    }
}
