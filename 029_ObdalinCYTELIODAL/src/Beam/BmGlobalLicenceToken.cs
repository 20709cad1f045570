/*
 * Returns the one licence token whose User_Id matches the given user.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System;

namespace Obdalin.CYTELIO.DAL.Beam
{
    public class BmGlobalLicenceToken
    {
        public static LicenceToken GetTokenByUser(System.Guid userId)
        {
            return new LicenceTokenDAO().CreateCriteria()
               .Add(Condition.Eq(LicenceToken.Names.User_Id, userId))
               .UniqueResult<LicenceToken>();
        }      
    }
}
