using System;
using System.Runtime.InteropServices;

namespace ObdaLin.Controls
{
    /// <summary>
    /// The Guid is the COM interface identity that native callers bind to, so changing it or
    /// reordering members breaks already compiled clients.
    /// </summary>
    [ComVisible(true)]
    [Guid("dd6393a3-4649-4bd6-bf3e-e43e6415ca26")]
    public interface IWebbrowserWrapper
    {
        void Dispose();

        /// <summary>
        /// Open the url in the WebBrowserControl
        /// </summary>
        /// <param name="urlToOpen">URL to open</param>
        bool ShowURL(string urlToOpen);

        bool ShowHtmlContent(string htmlContent);
        /// <summary>
        /// Initialize returns false rather than throwing; callers read LastErrorMessage for the
        /// reason.
        /// </summary>
        bool Initialize(Int64 parentHnwd, double top, double left, double width, double height, UInt32 dwPositionTransform, int OverrideOnCloseJavascript);

        /// <summary>
        /// The pointer overload needs an unsafe context; both callbacks are raw function pointers
        /// passed straight from the native caller.
        /// </summary>
        unsafe bool Initialize(Int64 parentHnwd, double top, double left, double width, double height, UInt32 dwPositionTransform, int OverrideOnCloseJavascript, void* callbackFct, void* callbackErrorFct);

        /// <summary>
        /// Get the last error message.
        /// </summary>
        string LastErrorMessage { get; }


        /// <summary>
        /// Resize the browser.
        /// </summary>
        /// <param name="width">New width</param>
        /// <param name="height">New height</param>
        void Resize(double width, double height);
    }
}
