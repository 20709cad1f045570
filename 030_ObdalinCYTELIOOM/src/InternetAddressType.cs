/*
 * Kind of internet address as a short: NA is 0, Http 1, Ftp 2 and Other 128.
 */
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    [EnumProperty(Name = "OM.InternetAddress.Type")]
    [EnumProperty(Name = "OM.InternetAddress._type")]
    public enum InternetAddressType : short
    {
        NA = 0,
        Http = 1,
        Ftp = 2,
        Other = 128
    }
}
