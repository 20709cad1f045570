/*
 * A COM-visible plain field holder with a fixed GUID. The validity stays as ddMMyyyy text until
 * the Accounting cast parses it.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [ComVisible(true)]
    [Guid("A5786760-18F1-48D3-A254-C5E8461CC4FE")]
    public class AccountingVM
    {
        public int folder_count;
        public string installation_code_temporary;
        public string installation_code_temporary_validity;
        public string admin_code;
    }
}
