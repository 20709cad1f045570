/*
 * Wraps the native IsNetworkAlive check from sensapi.dll behind a parameterless public method that
 * returns only its boolean result.
 */
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
namespace ObdaLin.VirtualInvoice.Core
{
  internal class FileSystem
  {

    [DllImport("sensapi.dll")]
    private extern static bool IsNetworkAlive(out int flags);///Network Status Checking Function 
    public static bool IsNetworkAlive()
    {
      int desc;
      // The out flags describing connection type are discarded, so callers cannot tell which kind
      // of network was found.
      return IsNetworkAlive(out desc);
    }
  }
}
