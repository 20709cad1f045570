/*
 * Kind of an IMAddress, as a short. Each service has its own single-bit value from 1 to 32, and
 * Other is 128.
 */
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    [EnumProperty(Name = "OM.IMAddress.Type")]
    [EnumProperty(Name = "OM.IMAddress._type")]
    public enum IMAddressType : short
    {
        NA = 0,
        Icq = 1,
        Msn = 2,
        Yahoo = 4,
        Skype = 8,
        GTalk = 16,
        Jabber = 32,
        Other = 128
    }
}
