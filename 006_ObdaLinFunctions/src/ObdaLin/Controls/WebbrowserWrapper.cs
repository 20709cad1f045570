/*
 * Builds an ObdaLin_WebView2 user control around a WebView2 and places it in the host window. The
 * host's native function pointers become delegates that the control calls from its navigation
 * events. Initialize must run before ShowURL, ShowHtmlContent or Resize; it disposes any earlier
 * browser, so a second call replaces the first. The public methods report failure by returning
 * false and leaving the reason in LastErrorMessage, which each call clears first.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using ObdaLin.Functions;

namespace ObdaLin.Controls
{
    /// <summary>
    /// Shows a URL or HTML in a WebView2 browser placed as a child of the host's window, and reports
    /// the browser's navigations to the host through function pointers.
    /// </summary>
    [ComVisible(true), Guid("2e8f4a17-9c3b-4d6a-b0e2-7f1d5c9a3b48")]
    [ClassInterface(ClassInterfaceType.None)]
    public class WebbrowserWrapper : IWebbrowserWrapper
    {
        /// <summary>
        /// Used only when the parent handle is not a Windows Forms control of this process, to make
        /// the browser a child of a native window.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// The browser control placed in the host window. Each callback receives the URL concerned:
        /// compute when a navigation completes, error when it fails, navigation starting before each
        /// navigation (redirects included).
        /// </summary>
        public class ObdaLin_WebView2 : UserControl
        {
            /// <summary>
            /// The delegate type each native callback pointer is converted to; the native function
            /// must take one string argument.
            /// </summary>
            public delegate void ComputeCallback(string value);

            internal readonly WebView2 webView = new WebView2();
            internal ComputeCallback computeCallback;
            internal ComputeCallback errorCallback;
            internal ComputeCallback navigationStartingCallback;

            public ObdaLin_WebView2()
            {
                webView.Dock = DockStyle.Fill;
                Controls.Add(webView);
                // Reports the requested URI before the navigation, not the current Source.
                webView.NavigationStarting += (sender, e) =>
                {
                    if (navigationStartingCallback != null)
                        navigationStartingCallback(e.Uri);
                };
                webView.NavigationCompleted += (sender, e) =>
                {
                    // The URL comes from Source after the navigation, or an empty string when
                    // Source is null, and goes to the success or the error callback according to
                    // e.IsSuccess.
                    string url = webView.Source == null ? "" : webView.Source.AbsoluteUri;
                    if (e.IsSuccess)
                    {
                        if (computeCallback != null)
                            computeCallback(url);
                    }
                    else if (errorCallback != null)
                        errorCallback(url);
                };
            }
        }

        private ObdaLin_WebView2 m_browser;
        private string m_lastErrorMessage = "";
        private UInt32 m_dwPositionTransform;
        private int m_overrideOnCloseJavascript;

        public string LastErrorMessage
        {
            get { return m_lastErrorMessage; }
        }

        /// <summary>
        /// Removes the control from its Windows Forms parent before disposing it and clears
        /// m_browser, so later calls see an uninitialized browser; calling it twice does nothing
        /// more.
        /// </summary>
        public void Dispose()
        {
            if (m_browser != null)
            {
                if (m_browser.Parent != null)
                    m_browser.Parent.Controls.Remove(m_browser);
                m_browser.Dispose();
                m_browser = null;
            }
        }

        /// <summary>
        /// Overloads without callback pointers pass null, which ToCallback turns into null
        /// delegates, so those events are not forwarded.
        /// </summary>
        public unsafe bool Initialize(Int64 parentHnwd, double top, double left, double width, double height, UInt32 dwPositionTransform, int OverrideOnCloseJavascript)
        {
            return Initialize(parentHnwd, top, left, width, height, dwPositionTransform, OverrideOnCloseJavascript, null, null, null);
        }

        public unsafe bool Initialize(Int64 parentHnwd, double top, double left, double width, double height, UInt32 dwPositionTransform, int OverrideOnCloseJavascript, void* callbackFct, void* callbackErrorFct)
        {
            return Initialize(parentHnwd, top, left, width, height, dwPositionTransform, OverrideOnCloseJavascript, callbackFct, callbackErrorFct, null);
        }

        public unsafe bool Initialize(Int64 parentHnwd, double top, double left, double width, double height, UInt32 dwPositionTransform, int OverrideOnCloseJavascript, void* callbackFct, void* callbackErrorFct, void* callbackNavigationStarting)
        {
            m_lastErrorMessage = "";
            try
            {
                // Releases any earlier browser before building a new one, so repeated Initialize
                // calls never leave two browsers in the parent.
                Dispose();
                // m_dwPositionTransform must be stored before Resize below, which reads it rather
                // than taking the flags as an argument.
                m_dwPositionTransform = dwPositionTransform;
                m_overrideOnCloseJavascript = OverrideOnCloseJavascript;
                m_browser = new ObdaLin_WebView2();
                m_browser.computeCallback = ToCallback(callbackFct);
                m_browser.errorCallback = ToCallback(callbackErrorFct);
                m_browser.navigationStartingCallback = ToCallback(callbackNavigationStarting);

                // Parameters arrive as top then left; transformPoint takes left then top, hence
                // the swap.
                m_browser.Location = ToolFunctions.transformPoint(left, top, dwPositionTransform, parentHnwd);
                Resize(width, height);

                // A parent that is a Windows Forms control of this process takes the browser as a child
                // control; a native host window gets it through SetParent.
                Control parent = Control.FromHandle(new IntPtr(parentHnwd));
                // With parentHnwd 0 and no matching control, the browser is shown without a
                // parent.
                if (parent != null)
                    parent.Controls.Add(m_browser);
                else if (parentHnwd != 0)
                    SetParent(m_browser.Handle, new IntPtr(parentHnwd));
                m_browser.Show();
                return true;
            }
            catch (Exception ex)
            {
                m_lastErrorMessage = ex.Message;
                Logger.WriteException(ex);
                return false;
            }
        }

        public bool ShowURL(string urlToOpen)
        {
            m_lastErrorMessage = "";
            // Without Initialize there is no control to navigate, so the call fails with a fixed
            // message instead of throwing.
            if (m_browser == null)
            {
                m_lastErrorMessage = "The web browser is not initialized";
                return false;
            }
            try
            {
                // A relative or malformed URL throws in the Uri constructor and ends as false; a
                // valid one only starts the navigation, whose outcome arrives through the
                // callbacks.
                m_browser.webView.Source = new Uri(urlToOpen);
                return true;
            }
            catch (Exception ex)
            {
                m_lastErrorMessage = ex.Message;
                Logger.WriteException(ex, urlToOpen);
                return false;
            }
        }

        public bool ShowHtmlContent(string htmlContent)
        {
            m_lastErrorMessage = "";
            if (m_browser == null)
            {
                m_lastErrorMessage = "The web browser is not initialized";
                return false;
            }
            try
            {
                // Success here means the HTML was handed to the browser, not that it rendered;
                // completion again goes through the callbacks.
                m_browser.webView.NavigateToString(htmlContent);
                return true;
            }
            catch (Exception ex)
            {
                m_lastErrorMessage = ex.Message;
                Logger.WriteException(ex);
                return false;
            }
        }

        /// <summary>
        /// Does nothing before Initialize; the flags come from the last Initialize, and hwnd 0 is
        /// passed because no window conversion applies.
        /// </summary>
        public void Resize(double width, double height)
        {
            if (m_browser == null)
                return;
            // Only the twips conversion applies to a size.
            Point size = ToolFunctions.transformPoint(width, height, m_dwPositionTransform & (UInt32)ImageToolTipWrapper.PositionFunction.TwipsToPixel, 0);
            m_browser.Size = new Size(size.X, size.Y);
        }

        /// <summary>
        /// A null pointer gives a null delegate, which the event handlers skip; a non-null one must
        /// stay callable for as long as the browser can raise events.
        /// </summary>
        private static unsafe ObdaLin_WebView2.ComputeCallback ToCallback(void* fct)
        {
            if (fct == null)
                return null;
            return (ObdaLin_WebView2.ComputeCallback)Marshal.GetDelegateForFunctionPointer(new IntPtr(fct), typeof(ObdaLin_WebView2.ComputeCallback));
        }
    }
}
