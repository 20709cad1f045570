using System.Linq;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmLanguage
    {
        /// <summary>
        /// The language with the lowest reporting order, or null when none is configured.
        /// </summary>
        internal static  Language GetPrimaryLanguage()
        {
            Language language = (new LanguageDAO()).CreateCriteria()
             .CreateAlias("RPLanguage", typeof(Folder_LanguageReporting), Folder_LanguageReporting.Names.Language_Id, Language.Names.Id)
             .Order("RPLanguage." + Folder_LanguageReporting.Names.Order)
             .SetFirstResult(0)
             .SetMaxResults(1)
             .UniqueResult<Language>();

            return language;
        }

        /// <summary>
        /// Skips the first row to get the second language in reporting order; max results of one
        /// allows a single row, so a third configured language does not reach UniqueResult.
        /// </summary>
        internal static Language GetAlternativeLanguage()
        {
            Language language = (new LanguageDAO()).CreateCriteria()
             .CreateAlias("RPLanguage", typeof(Folder_LanguageReporting), Folder_LanguageReporting.Names.Language_Id, Language.Names.Id)
             .Order("RPLanguage." + Folder_LanguageReporting.Names.Order)
             .SetFirstResult(1)
             .SetMaxResults(1)
             .UniqueResult<Language>();

            return language;
        }

        /// <summary>
        /// Language referenced by a folder; UniqueResult expects only one such folder language.
        /// </summary>
        internal static Language GetDefaultLanguage()
        {
            Language language = (new LanguageDAO()).CreateCriteria()
               .CreateAlias("F", typeof(Folder), Folder.Names.Language_Id, Language.Names.Id)
               .UniqueResult<Language>();

            return language;
        }
    }
}
