/*
 * Journal extended with one GL code string and no added behaviour.
 */
namespace Obdalin.CYTELIO.DAL
{
    using Obdalin.CYTELIO.OM.Accounting;

    public class CopyJournal : Journal
    {
        public string GLCode { get; set; }
    }
}
