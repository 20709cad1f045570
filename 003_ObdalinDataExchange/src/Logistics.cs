/*
 * Casts a LogisticsVM into the SDK Logistics product. It copies the site and user counts, the
 * codes and folder_count, and parses the validity text as Accounting does; the inherited
 * admin_code is not copied.
 */
using Newtonsoft.Json;
using System;
using ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.Products;

namespace Obdalin.DataExchange
{
    public class Logistics : ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.Products.Logistics
	{
        public static explicit operator Logistics(LogisticsVM obj)
        {
			var format = "ddMMyyyy";
			// Null, empty or non-ddMMyyyy text leaves the validity null.
			var success = DateTime.TryParseExact(obj.installation_code_temporary_validity, format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime temp1);
			DateTime? temp2 = success ? (DateTime?)temp1 : null;

			return new Logistics()
            {
				roaming_user = obj.roaming_user,
				satellite_sites_count = obj.satellite_sites_count,
				site_user = obj.site_user,
				edi = obj.edi,
				site_code = obj.site_code,
				site_module = obj.site_module,
				installation_code_temporary = obj.installation_code_temporary,
				installation_code_temporary_validity = temp2,
				folder_count = obj.folder_count
			};
        }
    }
}
