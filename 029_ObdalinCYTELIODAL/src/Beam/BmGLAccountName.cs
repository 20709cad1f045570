/*
 * Reads localized GL account names for the latest book year, taken as the BookYear with the
 * highest Number through two nested subqueries that every query embeds. Names are kept for the
 * requested language or, when languageAlt is non-empty, for either language. The second overload
 * also limits results to given GL account Ids, sending them as one IN list when short and
 * otherwise in fixed-size batches whose results are concatenated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmGLAccountName
    {
        internal static IList<GLAccount_Name> GetGLLocalizedName(string language, string languageAlt)
        {
            // Inner subquery: the largest Number over all BookYear rows.
            var bookyearMax = DetachedCriteria.For<BookYear>("BY")
                .SetProjection(Projections.Max("BY." + Period.Names.Number));

            // Outer subquery: the Id of the BookYear whose Number equals that maximum, used below
            // to compare against each name's BookYear_Id.
            var bookyear = DetachedCriteria.For<BookYear>("BKY")
           .Add(Condition.Eq("BKY." + Period.Names.Number, Projections.SubQuery(bookyearMax)))
           .SetProjection(Projections.Property("BKY." + Period.Names.Id));

            // A null or empty languageAlt means a single-language filter; otherwise a GL account
            // can return one row per matching language.
            if (string.IsNullOrEmpty(languageAlt))
                return new GLAccount_NameDAO().CreateCriteria()
                    .Add(Condition.Eq(GLAccount_Name.Names.BookYear_Id, Projections.SubQuery(bookyear)))
                    .Add(Condition.Eq(GLAccount_Name.Names.Language_Code, language))
                    .List<GLAccount_Name>();
            else
                return new GLAccount_NameDAO().CreateCriteria()
                    .Add(Condition.Eq(GLAccount_Name.Names.BookYear_Id, Projections.SubQuery(bookyear)))
                    .Add(Condition.Or(Condition.Eq(GLAccount_Name.Names.Language_Code, language), Condition.Eq(GLAccount_Name.Names.Language_Code, languageAlt)))
                    .List<GLAccount_Name>();
        }

        /// <summary>
        /// lstId must not be null, since its Count is read before any query runs.
        /// </summary>
        internal static IList<GLAccount_Name> GetGLLocalizedName(string language, string languageAlt, List<Guid> lstId)
        {
            var bookyearMax = DetachedCriteria.For<BookYear>("BY")
              .SetProjection(Projections.Max("BY." + Period.Names.Number));

            var bookyear = DetachedCriteria.For<BookYear>("BKY")
           .Add(Condition.Eq("BKY." + Period.Names.Number, Projections.SubQuery(bookyearMax)))
           .SetProjection(Projections.Property("BKY." + Period.Names.Id));

            if (string.IsNullOrEmpty(languageAlt))
            {
                // Fewer than Constants.MAXIMUM_ENTITY_QUERY Ids go into one IN condition; a count
                // equal to the limit or larger takes the batched path.
                if (lstId.Count < Constants.MAXIMUM_ENTITY_QUERY)
                    return new GLAccount_NameDAO().CreateCriteria()
                    .Add(Condition.Eq(GLAccount_Name.Names.BookYear_Id, Projections.SubQuery(bookyear)))
                    .Add(Condition.Eq(GLAccount_Name.Names.Language_Code, language))
                    .Add(Condition.In(GLAccount_Name.Names.GLAccount_Id, lstId.ToArray()))
                    .List<GLAccount_Name>();
                else
                {
                    List<GLAccount_Name> lstRetVal = new List<GLAccount_Name>();
                    Guid[] sourceIds = lstId.ToArray();
                    int j = 0;
                    // The loop starts a batch at every multiple of the limit up to the array
                    // length; with a limit of 1000 and 2300 Ids, batches start at 0, 1000 and
                    // 2000.
                    for (int i = 0; i <= sourceIds.Length; i = i + Constants.MAXIMUM_ENTITY_QUERY)
                    {
                        // j is the batch size: a full limit while more than the limit remain,
                        // otherwise the remainder, so for 2300 Ids the last batch takes 300.
                        if ((sourceIds.Length - i) > Constants.MAXIMUM_ENTITY_QUERY)
                            j = Constants.MAXIMUM_ENTITY_QUERY;
                        else
                            j = sourceIds.Length - i;
                        // Each batch is sorted by Name on its own, so the combined list is ordered
                        // within each batch but not across batches, and unlike the single-query
                        // path.
                        lstRetVal.AddRange(new GLAccount_NameDAO().CreateCriteria()
                        .Add(Condition.Eq(GLAccount_Name.Names.BookYear_Id, Projections.SubQuery(bookyear)))
                        .Add(Condition.Eq(GLAccount_Name.Names.Language_Code, language))
                        .Add(Condition.In(GLAccount_Name.Names.GLAccount_Id, sourceIds.Skip(i).Take(j).ToArray()))
                        .Order(GLAccount_Name.Names.Name)
                        .List<GLAccount_Name>().ToList());

                    }
                    return lstRetVal;

                }
            }
            else
            {
                // Same size split as the single-language branch, with rows accepted in either
                // language.
                if (lstId.Count < Constants.MAXIMUM_ENTITY_QUERY)
                    return new GLAccount_NameDAO().CreateCriteria()
                    .Add(Condition.Eq(GLAccount_Name.Names.BookYear_Id, Projections.SubQuery(bookyear)))
                    .Add(Condition.Or(Condition.Eq(GLAccount_Name.Names.Language_Code, language), Condition.Eq(GLAccount_Name.Names.Language_Code, languageAlt)))
                    .Add(Condition.In(GLAccount_Name.Names.GLAccount_Id, lstId.ToArray()))
                    .List<GLAccount_Name>();
                else
                {
                    List<GLAccount_Name> lstRetVal = new List<GLAccount_Name>();
                    Guid[] sourceIds = lstId.ToArray();
                    int j = 0;
                    for (int i = 0; i <= sourceIds.Length; i = i + Constants.MAXIMUM_ENTITY_QUERY)
                    {
                        // The batch size is worked out exactly as in the single-language loop;
                        // only the language condition in the query differs.
                        if ((sourceIds.Length - i) > Constants.MAXIMUM_ENTITY_QUERY)
                            j = Constants.MAXIMUM_ENTITY_QUERY;
                        else
                            j = sourceIds.Length - i;
                        lstRetVal.AddRange(new GLAccount_NameDAO().CreateCriteria()
                        .Add(Condition.Eq(GLAccount_Name.Names.BookYear_Id, Projections.SubQuery(bookyear)))
                        .Add(Condition.Or(Condition.Eq(GLAccount_Name.Names.Language_Code, language), Condition.Eq(GLAccount_Name.Names.Language_Code, languageAlt)))
                        .Add(Condition.In(GLAccount_Name.Names.GLAccount_Id, sourceIds.Skip(i).Take(j).ToArray()))
                        .Order(GLAccount_Name.Names.Name)
                        .List<GLAccount_Name>().ToList());

                    }
                    return lstRetVal;

                }
            }
        }
    }
}
