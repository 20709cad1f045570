/*
 * A COM-visible holder with its own GUID. It extends AccountingVM, so it also carries
 * folder_count, the temporary code, its ddMMyyyy validity and admin_code.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [ComVisible(true)]
    [Guid("E0A30109-0097-43CD-9FBF-889C3D995B47")]
    public class LogisticsVM: AccountingVM
    {
        public int roaming_user;
        public int satellite_sites_count;
        public int site_user;
        public string edi;
        public string site_code;
        public string site_module;
    }
}
