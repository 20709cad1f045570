/*
 * Declares a public class with no members in this namespace.
 */
using Obdalin.CYTELIO.OM;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL
{
    #region CivilityGenericDAO

    public  class CivilityGenericDAO
    {
    }

    #endregion
}
