/*
 * Reply to a registration or install-code request: an integer status, a message and a code.
 */
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [Guid("C2203240-A6CE-4E42-B453-77503A3E5223")]
    [ComVisible(true)]
    public interface IRegistrationRequestResult
    {
        int status { get; set; }
        string message { get; set; }
        string code { get; set; }
    }
}
