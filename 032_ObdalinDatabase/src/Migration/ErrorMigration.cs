/*
 * Holds one migration error: its text, severity level and the exception behind it. Properties are
 * set once through the constructor, and migration steps collect instances in lists.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Migration
{
    /// <summary>
    /// migration error information
    /// </summary>
    [ComVisible(false)]
    public struct ErrorMigration
    {
        public string description { get; private set; }
        public MigrationErrorLevel level { get; private set; }
        public Exception exception { get; private set; }

        public ErrorMigration(string description, MigrationErrorLevel level, Exception ex)
        {
            this.description = description;
            this.level = level;
            exception = ex;
        }
    }
}
