/*
 * Internal pairing of a commodity code with its integer begin year.
 */
namespace Obdalin.CYTELIO.DAL
{
    internal class IntrastatZALRINEXCommodity
    {
        internal string Code { get; set; }

        internal int BeginYear { get; set; }
    }
}
