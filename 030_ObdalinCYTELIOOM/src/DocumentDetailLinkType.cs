/*
 * Link kind between document details: Previous is 0 and NextCumulative is 1.
 */
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    [EnumProperty(Name = "OM.Logistics.DocumentDetailLink.Type")]
    public enum DocumentDetailLinkType
    {
        Previous = 0,
        NextCumulative = 1
    }
}
