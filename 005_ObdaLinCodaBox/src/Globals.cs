/*
 * Process-wide settings held as static properties that change only through the matching Set
 * methods; defaults come from the static constructor, which runs before first access, so a Set
 * call always wins over them.
 */
namespace ObdaLin.CodaBox
{
    static class Globals
    {
        public static string UrlCodaBox { get; private set; }
        public static void SetUrlCodaBox(string newUrl)
        {
            UrlCodaBox = newUrl;
        }

        public static string SoftwareCompanyCodaPlus { get; private set; }
        public static void SetSoftwareCompanyCodaPlus(string newSoftwareCompany)
        {
            SoftwareCompanyCodaPlus = newSoftwareCompany;
        }

        public static string SoftwareCompanyDocument { get; private set; }
        public static void SetSoftwareCompanyDocument(string newSoftwareCompany)
        {
            SoftwareCompanyDocument = newSoftwareCompany;
        }

        /// <summary>
        /// Runs once, before the first member access; the values stay shared by every caller until
        /// a Set call replaces them.
        /// </summary>
        static Globals()
        {
            SetUrlCodaBox("https://sandbox-api.codabox.com/v2");
            SetSoftwareCompanyCodaPlus("SOFTWARE_COMPANY_CODA_PLUS_ID");
            SetSoftwareCompanyDocument("SOFTWARE_COMPANY_DOCUMENT_ID");
        }
    }
}
