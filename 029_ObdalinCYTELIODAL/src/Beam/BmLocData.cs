/*
 * Fetches localized text rows (LocData) for general-ledger accounts by joining each row's
 * Parent_Guid to the account Id and filtering on one language code, or on either of two codes when
 * an alternative is given. The second overload also restricts rows to a list of account Ids. When
 * that list reaches Constants.MAXIMUM_ENTITY_QUERY, it splits the Ids into chunks, runs one query
 * per chunk and concatenates the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmLocData
    {
        /// <summary>
        /// With no Id filter, this returns localized rows for every GL account in the requested
        /// language or languages.
        /// </summary>
        internal static IList<LocData> GetGLLocalizedLocData(string language, string languageAlt )
        {
            // A null or empty alternative code matches only the primary language; otherwise an OR
            // of both codes is applied.
            if (string.IsNullOrEmpty(languageAlt))
            {
                return (new LocDataDAO()).CreateCriteria()
                    .CreateAlias("GLAccount", typeof(GLAccount), OM.Accounting.BaseGLAccount.Names.Id, LocData.Names.Parent_Guid)
                    .Add(Condition.Eq(LocData.Names.Language_Code, language)).List<LocData>();
            }
            else
            {
                return (new LocDataDAO()).CreateCriteria()
                       .CreateAlias("GLAccount", typeof(GLAccount), OM.Accounting.BaseGLAccount.Names.Id, LocData.Names.Parent_Guid)
                       .Add(Condition.Or(
                            Condition.Eq(LocData.Names.Language_Code, language),
                            Condition.Eq(LocData.Names.Language_Code, languageAlt))).List<LocData>();
            }  
        }
        /// <summary>
        /// lstId must not be null because its Count is read first; only rows of accounts whose Id
        /// is in the list come back.
        /// </summary>
        internal static IList<LocData> GetGLLocalizedLocData(string language, string languageAlt, List<Guid> lstId)
        {
            if (string.IsNullOrEmpty(languageAlt))
            {
                // A list shorter than the limit goes into a single IN clause; a list of exactly
                // the limit or more takes the chunked path.
                if (lstId.Count < Constants.MAXIMUM_ENTITY_QUERY)
                {
                return (new LocDataDAO()).CreateCriteria()
                    .CreateAlias("GLAccount", typeof(GLAccount), OM.Accounting.BaseGLAccount.Names.Id, LocData.Names.Parent_Guid)
                    .Add(Condition.Eq(LocData.Names.Language_Code, language)).Add(Condition.In("GLAccount." + OM.Accounting.BaseGLAccount.Names.Id, lstId.ToArray())).List<LocData>();
                }
                else
                {
                    List<LocData> lstLocData = new List<LocData>();
                    var t = lstId.ToArray();
                    // Steps through the array by the limit, taking c Ids from offset i; for
                    // example, with 250 Ids and a limit of 100, the chunks start at 0, 100 and 200
                    // with c = 100, 100 and 50.
                    for (int i = 0, c = 0; i <= t.Length; i += Constants.MAXIMUM_ENTITY_QUERY)
                    {
                        if (t.Length - i > Constants.MAXIMUM_ENTITY_QUERY)
                        {
                            c = Constants.MAXIMUM_ENTITY_QUERY;
                        }
                        else
                        {
                            c = t.Length - i;
                        }
                        // Each chunk's rows are ordered by account code, so the combined list is
                        // sorted within each chunk but not across chunks.
                        lstLocData.AddRange((new LocDataDAO()).CreateCriteria()
                        .CreateAlias("GLAccount", typeof(GLAccount), OM.Accounting.BaseGLAccount.Names.Id, LocData.Names.Parent_Guid)
                        .Add(Condition.Eq(LocData.Names.Language_Code, language)).Add(Condition.In("GLAccount." + OM.Accounting.BaseGLAccount.Names.Id, t.Skip(i).Take(c).ToArray())).Order("GLAccount." + OM.Accounting.BaseGLAccount.Names.Code).List<LocData>().ToList());
                    }
                    return lstLocData;
                } 
            }
            else
            {
                // Same size split as the single-language branch, with the language condition
                // replaced by an OR of both codes.
                if (lstId.Count < Constants.MAXIMUM_ENTITY_QUERY)
                {
                    return (new LocDataDAO()).CreateCriteria()
                    .CreateAlias("GLAccount", typeof(GLAccount), OM.Accounting.BaseGLAccount.Names.Id, LocData.Names.Parent_Guid)
                    .Add(Condition.Or(
                            Condition.Eq(LocData.Names.Language_Code, language),
                            Condition.Eq(LocData.Names.Language_Code, languageAlt))).Add(Condition.In("GLAccount." + OM.Accounting.BaseGLAccount.Names.Id, lstId.ToArray())).List<LocData>();
                }
                else
                {
                    List<LocData> lstLocData = new List<LocData>();
                    var t = lstId.ToArray();
                    for (int i = 0, c = 0; i <= t.Length; i += Constants.MAXIMUM_ENTITY_QUERY)
                    {
                        if (t.Length - i > Constants.MAXIMUM_ENTITY_QUERY)
                        {
                            c = Constants.MAXIMUM_ENTITY_QUERY;
                        }
                        else
                        {
                            c = t.Length - i;
                        }
                        // This chunk query matches the one in the single-language branch apart
                        // from the two-code OR filter, and is likewise ordered by account code
                        // within the chunk.
                        lstLocData.AddRange((new LocDataDAO()).CreateCriteria()
                        .CreateAlias("GLAccount", typeof(GLAccount), OM.Accounting.BaseGLAccount.Names.Id, LocData.Names.Parent_Guid)
                            .Add(Condition.Or(
                            Condition.Eq(LocData.Names.Language_Code, language),
                            Condition.Eq(LocData.Names.Language_Code, languageAlt))).Add(Condition.In("GLAccount." + OM.Accounting.BaseGLAccount.Names.Id, t.Skip(i).Take(c).ToArray())).Order("GLAccount." + OM.Accounting.BaseGLAccount.Names.Code).List<LocData>().ToList());
                    }
                    return lstLocData;
                }
                
            }
        }
    }
}
