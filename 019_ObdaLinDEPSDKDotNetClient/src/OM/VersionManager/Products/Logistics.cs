/*
 * Logistics product properties: everything from Accounting plus EDI, site and satellite details
 * and user counts.
 */
namespace ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.Products
{
    /// <summary>
    /// A Logistics model
    /// </summary>
    public class Logistics : Accounting
    {
        public string edi;
        public int roaming_user;
        public int satellite_sites_count;
        public int site_user;
        public string site_code;
        public string site_module;

        public Logistics()
        { }
    }
}
