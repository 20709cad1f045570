/*
 * Records one migration problem: message, severity level and exception, set once through the
 * primary constructor and read-only outside.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Migration;

[ComVisible(false)]
public struct ErrorMigration(string description, MigrationErrorLevel level, Exception ex)
{
    public string description {get;private set; } = description;
    public MigrationErrorLevel level { get; private set; } = level;


    public Exception exception { get; private set; } = ex;
}
