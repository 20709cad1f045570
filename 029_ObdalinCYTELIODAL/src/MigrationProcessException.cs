/*
 * Exception for migration failures that prefixes the given message with fixed text.
 */
namespace Obdalin.CYTELIO.DAL
{
    public class MigrationProcessException : System.Exception
    {
        public MigrationProcessException(string msg)
            : base($"Migration process get error: {msg}")
        {
        }
    }
}
