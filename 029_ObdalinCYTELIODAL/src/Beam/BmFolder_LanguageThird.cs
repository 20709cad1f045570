/*
 * Lists the Language codes linked by Folder_LanguageThird rows, joining each row to its Language
 * through Language_Id.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
    using Language = Obdalin.CYTELIO.OM.Language;
    class BmFolder_LanguageThird
    {
        internal static IList<string> GetLanguageCodes()
        {
            // No Order is set, so the codes come back in database order, one per link row.
            return new Folder_LanguageThirdDAO().CreateCriteria()
                .CreateAlias("l", typeof(Language), Language.Names.Id, Folder_LanguageThird.Names.Language_Id)
                .SetProjection(Projections.Property("l." + Language.Names.Code))
                .List<string>();
        }
    }
}
