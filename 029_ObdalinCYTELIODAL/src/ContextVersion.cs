/*
 * Internal holder of one integer per context area, such as licence, folders, user, book year and
 * languages, with no logic.
 */
namespace Obdalin.CYTELIO.DAL
{
    class ContextVersion
    {
        public int Licence { get; set; }
        public int GlobalFolder { get; set; }
        public int GlobalUser { get; set; }
        public int LocalFolder { get; set; }
        public int BookYear { get; set; }
        public int TotalReportingLanguage { get; set; }
        public int TotalThirdLanguage { get; set; }
    }
}
