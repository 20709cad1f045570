/*
 * Pairs the client identifier and secret of one application, stored by EmailPermission under the
 * application name; both values start as the empty string.
 */
namespace ObdaLin.Functions.Security;

using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.AutoDual)]
public class ID
{
    string clientID = "";
    string secretID = "";

    public string client_id
    {
        [PreserveSig]
        get { return clientID; }
        [PreserveSig]
        set { clientID = value; }
    }

    public string secret_id
    {
        [PreserveSig]
        get { return secretID; }
        [PreserveSig]
        set { secretID = value; }
    }
}
