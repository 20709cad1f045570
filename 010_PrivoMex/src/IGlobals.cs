/*
 * Lists the session settings visible to COM: base URL, log switch, timeout and timing log. Each is
 * read as a property and changed through its own Set method.
 */
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /* windows COM interface used for ComVisible interop */
    [ComVisible(true)]
    public interface IGlobals
    {
        string sBaseUrl { get; }
        void SetBaseUrl(string newBaseUrl);
        string GetBaseUrlForSDK();
        bool bWithLog { get; }
        void SetWithLog(bool withLog);
        int iTimeOut { get; }
        void SetTimeOut(int newTimeOut);
        bool bWithLogTime { get; }
        void SetWithLogTime(bool withLog);
        void CloseLogTime();
    }
}
