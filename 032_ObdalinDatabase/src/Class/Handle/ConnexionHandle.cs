/*
 * Wraps a SqlConnection under an integer handle tagged CONNECTION, keeping the connection typed in
 * value.
 */
using System.Data.SqlClient;

namespace Obdalin.Database.Class.Handle
{
    // Handle manipulant les Pool SQL
    public sealed class ConnexionHandle : Handle
    {
        public SqlConnection value { get; private set; }

        public ConnexionHandle(int handle, SqlConnection obj) : base(handle, HandleType.CONNECTION, obj)
        { value = obj; }
    }
}
