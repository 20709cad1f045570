/*
 * Reads folder data two ways: a criteria query counts non-deleted folders under one root, and raw
 * SQL returns signature values shared by more than one non-deleted type-0 folder within one
 * licence code, for the listed editions.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalFolder
    {
        internal static int CountFolderRefToRoot(System.Guid rootId)
        {
            return new FolderDAO().CreateCriteria()
                .Add(Condition.Eq(Folder.Names.Deleted, false))
                .Add(Condition.Eq(Folder.Names.Root_Id, rootId))
                .SetProjection(Projections.Count(Folder.Names.Id))
                .UniqueResult<int>();
        }

        internal static List<Guid> GetSignatureOriginalStd()
        {
            var sql = "SELECT [SignatureOriginal] FROM ";
            sql += "(SELECT L.[Code], F.[SignatureOriginal], COUNT(*) c FROM [Folder] F JOIN [Licence] L on L.[Id] = F.[Licence_Id] ";
            sql += "WHERE L.[Deleted] = 0 AND L.Edition IN(0,2,3,4) AND F.[Deleted] = 0 AND F.[Type] = 0 ";
            // Grouping by licence code and signature and keeping groups with c > 1 keeps only
            // repeats within one code, so a signature repeated under two codes is returned twice.
            sql += "GROUP BY L.[Code], F.[SignatureOriginal]) tmp WHERE tmp.c > 1";

            using (SqlDataReader dr = DatabaseUtility.ExecuteDataReader(DALEngine.Connection, new SqlCommand(sql)))
            {
                // A null reader gives null, not an empty list, so callers must handle both.
                if (dr == null)
                    return null;

                List<System.Guid> lstResults = new List<Guid>();

                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        lstResults.Add(dr.GetGuid(0));
                    }
                }

                return lstResults;
            }
        }
    }
}
