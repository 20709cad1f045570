/*
 * Converts an AccountingVM filled in through COM into the SDK Accounting product. It copies the
 * count, the codes and admin_code, and turns the validity text into a nullable date.
 */
using Newtonsoft.Json;
using System;

namespace Obdalin.DataExchange
{
	public class Accounting : ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.Products.Accounting
	{
        public string admin_code;

        public static explicit operator Accounting(AccountingVM obj)
        {
			var format = "ddMMyyyy";
			// This is an exact ddMMyyyy match in invariant culture. Null, empty or malformed text
			// yields a null validity instead of an error.
			var success = DateTime.TryParseExact(obj.installation_code_temporary_validity, format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime temp1);
			DateTime? temp2 = success ? (DateTime?)temp1 : null;

			return new Accounting()
            {
				folder_count = obj.folder_count,
				installation_code_temporary = obj.installation_code_temporary,
				installation_code_temporary_validity = temp2,
				admin_code = obj.admin_code
            };
        }
    }
}
