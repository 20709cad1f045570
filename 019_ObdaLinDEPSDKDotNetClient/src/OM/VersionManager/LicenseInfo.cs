/*
 * Extra license classification: a non-profit flag, a category and an accounting type, both enums
 * numbered from zero, so a default instance reads as None and Enterprise.
 */
namespace ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager
{
    /// <summary>
    /// A license info model
    /// </summary>
    public class LicenseInfo
    {
        #region Enums
        public enum Category
        {
            None = 0,
            School = 1,
            Trainees = 2,
            Dealer = 3
        }

        public enum AccountingType
        {
            Enterprise = 0,
            Business = 1,
            Fiduciary = 2
        }
        #endregion

        public string id;
        public string license_id;
        public bool is_npo;
        public Category category;
        public AccountingType accounting_type;


        public LicenseInfo() : base()
        { }
    }
}
