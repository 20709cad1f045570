using System;
using Xunit;

namespace Obdalin.MessageQueue.Tests
{
    /// <summary>The tray icon (on an X display: Xvfb is started when DISPLAY is unset) and Encrypt.</summary>
    [Collection("host")]
    public class TrayEncryptTests
    {
        const int WM_TRAYICON = 0x0600, WM_RBUTTONUP = 0x0205, WM_MOUSEMOVE = 0x0200;
        readonly HostFixture f;
        public TrayEncryptTests(HostFixture f) { this.f = f; }

        [Fact]
        public void TrayIcon_IsShownAndHandlesTheTrayMessagesTheHostForwards()
        {
            f.EnsureDisplay();
            var handler = f.Handler();
            Assert.False(handler.TrayIconProcessMessage(HostFixture.Hwnd, WM_TRAYICON, 0, WM_RBUTTONUP));
            Assert.True(handler.InitTrayToolTip("", "FR"), handler.LastErrorMessage);
            try
            {
                Assert.True(handler.TrayIconProcessMessage(HostFixture.Hwnd, WM_TRAYICON, 0, WM_RBUTTONUP));
                Assert.False(handler.TrayIconProcessMessage(HostFixture.Hwnd, WM_TRAYICON, 0, WM_MOUSEMOVE));
                Assert.False(handler.TrayIconProcessMessage(HostFixture.Hwnd, 0x0010, 0, 0));
            }
            finally { handler.Disconnect(); }
            Assert.False(handler.TrayIconProcessMessage(HostFixture.Hwnd, WM_TRAYICON, 0, WM_RBUTTONUP));
        }

        [Fact]
        public void Encrypt_GivesWhatTheSharedRijndaelDecrypts()
        {
            var handler = new MessageQueueHandler();
            string encrypted = handler.Encrypt("s3cret", "hash");
            Assert.Equal("s3cret", ZalreDor.Tools.CryptoTools.Rijndael.Decrypt(encrypted, "hash"));
            Assert.NotEqual(encrypted, handler.Encrypt("s3cret", "other"));
        }
    }
}
