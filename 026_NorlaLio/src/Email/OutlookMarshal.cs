/*
 * Attaches to an already running Outlook instance through the COM running object table and returns
 * its Application.
 */
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace NorlaLio.Email
{
    public class OutlookMarshal
    {
        public Application GetApplication()
        {
            return (Microsoft.Office.Interop.Outlook.Application)Marshal.GetActiveObject("Outlook.Application");
        }
    }
}
