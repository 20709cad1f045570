/*
 * Fetches the zip rows of the country coded "vn" through a Country join alias and keeps those
 * whose Code has fewer than six characters; it returns null if that country has no zips at all.
 */
using System.Collections.Generic;
using System.Linq;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
    using ZipDAO = Obdalin.CYTELIO.DAL.Global.ZipDAO;
	internal class BmGlobalZip
    {
        #region Internals

        internal static IList<OM.Global.Zip> GetObsoleteZipVietnam()
        {
            ZipDAO zipDao = new DAL.Global.ZipDAO();
            IList<OM.Global.Zip> zips;

            zips = zipDao.CreateCriteria().CreateAlias("Country", typeof(Obdalin.CYTELIO.OM.Global.Country), Obdalin.CYTELIO.OM.Global.Country.Names.Id, Obdalin.CYTELIO.OM.Global.Zip.Names.Country_Id).
                Add(Condition.Eq("Country." + Obdalin.CYTELIO.OM.Global.Country.Names.Code, "vn")).
                List<Obdalin.CYTELIO.OM.Global.Zip>();

            if(zips.IsNULLOrEmpty()) return null;

            // The filter runs in memory after the query: "70000" stays, "700000" is dropped.
            zips = zips.Where(r => r.Code.Length < 6).ToList();

            return zips;
        }

        #endregion
    }
}
