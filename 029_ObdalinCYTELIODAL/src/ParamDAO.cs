/*
 * Reads parameter data in two ways. GetAllParams queries the param table directly through a given
 * connection string and returns trimmed BOOKYEAR entries as a key-value dictionary. GetObject maps
 * a DataRow to a Param for BaseDAO<Param>.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class ParamDAO : BaseDAO<Param>
    {
        /// <summary>
        /// Returns an empty dictionary when no row matches. Keys and values are trimmed on both
        /// sides in SQL, and rows come back ordered by key. When two ids trim to the same key, only
        /// the first row read is kept.
        /// </summary>
        public Dictionary<string, string> GetAllParams(string connectionstring)
        {
            var dico = new Dictionary<string, string>();
            String sSql = "SELECT ltrim(rtrim(id)) as [key], ltrim(rtrim(value)) as [value] FROM [dbo].[param] WHERE RTRIM([ID]) LIKE 'BOOKYEAR%' ORDER BY [key]";
            
            using (var command = new SqlCommand(sSql))
            {
                using (var dr = DatabaseUtility.ExecuteDataReader(connectionstring, command))
                {
                    if (dr.HasRows)
                    {
                        while (dr.Read())
                        {
                            // The as string casts turn a NULL column into a null string instead of
                            // throwing.
                            var key = dr["key"] as string;
                            var value = dr["value"] as string;

                            if (!dico.Keys.Contains(dr["key"]))
                                dico.Add(key, value);
                        }
                    }
                }
            }
            return dico;
        }
			

        /// <summary>
        /// Maps a row to a Param, and a null row goes to the base implementation. ValueDecimal,
        /// ValueInt64 and ValueDateTime use nullable conversions, so empty columns stay null. The
        /// string values go through DbConverter.ToString.
        /// </summary>
        protected override Param GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }

            Param result = new Param();
            result.BeginBinding(state);
            result.Id = row[Param.Names.Id].ToGuid();
            result.Version = row[Param.Names.Version].ToInt32();
            result.Modified = row[Param.Names.Modified].ToDateTimeNullable();
            result.ModifiedBy = row[Param.Names.ModifiedBy].ToGuid();
            result.Created = row[Param.Names.Created].ToDateTimeNullable();
            result.CreatedBy = row[Param.Names.CreatedBy].ToGuid();
            result.Folder_Id = row[Param.Names.Folder_Id].ToGuid();
            result.ParamGroup_Id = row[Param.Names.ParamGroup_Id].ToGuid();
            result.Key = DbConverter.ToString(row[Param.Names.Key]);
            result.Name = DbConverter.ToString(row[Param.Names.Name]);
            result.OrderNumber = row[Param.Names.OrderNumber].ToInt32();
            result.ValueString = DbConverter.ToString(row[Param.Names.ValueString]);
            result.ValueDecimal = row[Param.Names.ValueDecimal].ToDecimalNullable();
            result.ValueInt64 = row[Param.Names.ValueInt64].ToInt64Nullable();
            result.ValueDateTime = row[Param.Names.ValueDateTime].ToDateTimeNullable();
            result.ValueLongString = DbConverter.ToString(row[Param.Names.ValueLongString]);
            result.EndBinding();
            return result;
        }
    }
}
