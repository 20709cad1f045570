// Stand-in for the Outlook interop assembly, because Office and its interop assemblies cannot be
// had here. Only the type 026's OutlookMarshal names: the running Outlook it attaches to is a COM
// object, and there is no COM (and no Outlook) on this machine.
namespace Microsoft.Office.Interop.Outlook
{
    public interface Application
    {
    }
}
