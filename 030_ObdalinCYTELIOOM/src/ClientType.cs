/*
 * Kinds of client stored as a short, with distinct values from 0 to 7; None is 0 and WebServer is
 * the last.
 */
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    [EnumProperty(Name = "OM.Global.Client.ClientType")]
    public enum ClientType : short
    {
        None = 0,
        ObdalinOnWebUser = 1,
        ObdalinLocalInstallation = 2,
        ObdalinWebsite = 3,
        ObdalinApplication = 4,
        ExternalUser = 5,
        ExternalApplication = 6,
        // the names the DAL (029) uses
        WebServer = 7,
    }
}
