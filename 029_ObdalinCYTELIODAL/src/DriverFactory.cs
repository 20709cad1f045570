/*
 * Supplies a new SqlDriver on every read of Instance.
 */
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL
{
    internal class DriverFactory
    {
        internal static IDriver Instance
        {
            get { return new SqlDriver(); }
        }
    }
}
