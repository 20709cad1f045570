/*
 * Holds, for one named action, the server names it applies to and the URL permissions it grants,
 * and joins the permissions into one space-separated string through scope.
 */
namespace ObdaLin.Functions.Security;

using System.Collections.Generic;
using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.AutoDual)]
public class ActionPermission
{
    /// <summary>
    /// Both lists start null; EmailPermission creates them on first add or when reading XML, and
    /// scope requires ActionURLPermission to be set before it is read.
    /// </summary>
    List<string> serverURL = null;
    List<string> actionURLPermission = null;

    public List<string> ServerURL
    {
        get { return serverURL; }
        set { serverURL = value; }
    }
    public List<string> ActionURLPermission
    {
        get { return actionURLPermission; }
        set { actionURLPermission = value; }
    }
    /// <summary>
    /// Puts one space between entries and none at either end: ["read","send"] gives "read send",
    /// and an empty list gives "".
    /// </summary>
    public string scope
    {
        get 
        { 
            string returnValue = "";
        
            foreach(string url in ActionURLPermission)
            {
                if(returnValue != "")
                {
                    returnValue = returnValue + " ";
                }
                returnValue = returnValue + url;
            }
            return returnValue;
        }
    }
}
