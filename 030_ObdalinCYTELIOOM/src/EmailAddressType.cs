/*
 * Email address kind registered under two EnumProperty names; Other sits at 128, apart from the
 * values 0 to 2.
 */
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    [EnumProperty(Name = "OM.EmailAddress.Type")]
    [EnumProperty(Name = "OM.EmailAddress._type")]
    public enum EmailAddressType : short
    {
        NA = 0,
        Business = 1,
        Home = 2,
        Other = 128
    }
}
