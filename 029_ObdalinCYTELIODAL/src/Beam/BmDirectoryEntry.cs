/*
 * Returns the stored Size of the top-level, non-deleted directory entry named "VI" in the database
 * of the folder's root, switching the shared connection to that database for the query.
 */
using System.Linq.Expressions;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL.Global;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL.Beam
{
    using BaseEntry = Obdalin.CYTELIO.OM.BaseEntry;
    public class BmDirectoryEntry
    {
        public static long GetVISize(Obdalin.CYTELIO.OM.Global.Folder folder)
        {
            try
            {
                string dbName = folder.Root.DBName;
                DALEngine.ConnectionOM.Clone().DatabaseName = dbName;
                DALEngine.CurrentContext.SetSharedConnection(dbName);
                DALEngine.CurrentContext.ActiveSharedConnection(true);

                // Requiring a null Parent_Id limits the match to the top level; UniqueResult
                // expects a single such entry.
                return new DirectoryEntryDAO().CreateCriteria()
                   .Add(Condition.Eq(BaseEntry.Names.Name, "VI"))
                   .Add(Condition.IsNull(BaseEntry.Names.Parent_Id))
                   .Add(Condition.Eq(BaseEntry.Names.Deleted, false))
                   .SetProjection(Projections.Property(BaseEntry.Names.Size))
                   .UniqueResult<long>();
            }
            finally
            {
                // Runs even when the query throws, so the shared connection is switched off again.
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }
    }
}
