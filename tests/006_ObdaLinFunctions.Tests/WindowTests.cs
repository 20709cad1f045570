/*
 * Drives the window-making wrappers under a real display. It covers the twips conversion in
 * ToolFunctions.transformPoint and where ImageToolTipWrapper puts its window. It also hosts
 * WebbrowserWrapper as a child control of a Form, which reports navigation through native function
 * pointers made from delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ObdaLin.Controls;
using Xunit;

namespace ObdaLin.Functions.Tests
{
    // Needs a display (xvfb-run). Windows are made on one test thread at a time (OAuth opens one too).
    [Collection("provider file")]
    public class WindowTests
    {
        [Fact]
        public void TwipsToPixels()
        {
            float dpi;
            using (var bmp = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bmp))
                dpi = g.DpiX;
            // A twip is 1/1440 inch, so 1440 and 720 twips are one inch and half an inch: at 96
            // dpi, 96 and 48 pixels.
            Point pt = ToolFunctions.transformPoint(1440, 720, (uint)ImageToolTipWrapper.PositionFunction.TwipsToPixel, 0);
            Assert.Equal(new Point((int)dpi, (int)(dpi / 2)), pt);
            // Without a flag the values are only rounded, and negatives are clamped to zero.
            Assert.Equal(new Point(0, 12), ToolFunctions.transformPoint(-30, 12.4, 0, 0));
        }

        [Fact]
        public void ImageToolTipShowsAndHides()
        {
            string png = Path.Combine(TestFiles.NewDir(), "tip.png");
            using (var bmp = new Bitmap(300, 150))
                bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);

            var tip = new ImageToolTipWrapper();
            Assert.False(tip.IsVisible());
            tip.ShowToolTip(png, 10, 10, 200, 100, 5, 0, 0, 100, 100, 0, 0);
            Assert.True(tip.IsVisible());
            // The tooltip's window is taken as the newest open form.
            Form window = Application.OpenForms[Application.OpenForms.Count - 1];
            // The requested spot overlaps the excluded area, so the tooltip moves right of it.
            Assert.Equal(new Rectangle(100, 10, 200, 100), window.Bounds);
            tip.Hide();
            Assert.False(tip.IsVisible());
            tip.Dispose();
        }

        [Fact]
        public unsafe void WebBrowserShowsUrlInHostWindow()
        {
            using (var server = new LocalHttpServer((request, body, response) =>
            {
                if (request.Url.AbsolutePath == "/start")
                    response.Redirect("/page");
                else
                    LocalHttpServer.Write(response, 200, "text/html", "<html>hello</html>");
            }))
            using (var host = new Form())
            {
                var started = new List<string>();
                var completed = new List<string>();
                // The delegates are kept in locals and held alive to the end, so the function
                // pointers given to Initialize stay valid while the browser calls them.
                WebbrowserWrapper.ObdaLin_WebView2.ComputeCallback onComplete = url => completed.Add(url);
                WebbrowserWrapper.ObdaLin_WebView2.ComputeCallback onError = url => completed.Add("error " + url);
                WebbrowserWrapper.ObdaLin_WebView2.ComputeCallback onStart = url => started.Add(url);

                var browser = new WebbrowserWrapper();
                Assert.False(browser.ShowURL(server.Url));
                // Top comes before left: 5 and 10 give a child at x 10, y 5, sized 320 by 200, as
                // checked below.
                Assert.True(browser.Initialize(host.Handle.ToInt64(), 5, 10, 320, 200, 0, 0,
                    Marshal.GetFunctionPointerForDelegate(onComplete).ToPointer(),
                    Marshal.GetFunctionPointerForDelegate(onError).ToPointer(),
                    Marshal.GetFunctionPointerForDelegate(onStart).ToPointer()), browser.LastErrorMessage);
                Control child = Assert.Single(host.Controls.Cast<Control>());
                Assert.Equal(new Rectangle(10, 5, 320, 200), child.Bounds);

                Assert.True(browser.ShowURL(server.Url + "start"));
                // The start callback fires for the requested URL and again for the redirect
                // target, but completion fires only for the final page.
                Assert.Equal(new[] { server.Url + "start", server.Url + "page" }, started);
                Assert.Equal(new[] { server.Url + "page" }, completed);

                browser.Resize(100, 50);
                Assert.Equal(new Size(100, 50), child.Size);

                Assert.True(browser.ShowHtmlContent("<b>local</b>"));
                // Shown HTML content completes as about:blank, the second entry in completed.
                Assert.Equal("about:blank", completed[1]);
                browser.Dispose();
                // Dispose takes the browser control out of the host.
                Assert.Empty(host.Controls);
                GC.KeepAlive(onComplete);
                GC.KeepAlive(onError);
                GC.KeepAlive(onStart);
            }
        }
    }
}
