/*
 * Sets the CODE column of one FOLDER row with a parameterized UPDATE sent over its own
 * SqlConnection, not through the criteria-based DAO layer.
 */
using System;
using System.Data.SqlClient;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

using Condition = Obdalin.CYTELIO.DAL.Condition;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmFolder
    {
        internal static void UpdateFolderCodeByScript(Guid folderId, string folderCode, string connectionString)
        {
            // A null or empty connection string throws before any connection is opened.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new Exception("Connection string is empty");
            }
            var script = "UPDATE [FOLDER] SET CODE=@code WHERE ID=@id";

            using (var conn = new SqlConnection(connectionString))
            using (var cmd = new SqlCommand(script, conn))
            {
                conn.Open();
                cmd.CommandType = System.Data.CommandType.Text;
                // A null folder code is written as an empty string, not as NULL.
                cmd.Parameters.AddWithValue("@code", folderCode ?? string.Empty);
                // The id is bound as its string form rather than as a Guid parameter.
                cmd.Parameters.AddWithValue("@id", folderId.ToString());
                cmd.ExecuteNonQuery();
            }
        }
    }
}
