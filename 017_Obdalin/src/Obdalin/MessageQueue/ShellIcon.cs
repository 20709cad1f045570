/*
 * Asks the shell for a file's icon at small or large size and returns a managed copy. It returns
 * null when the shell gives no icon handle. The SHFILEINFO layout it fills is the one declared in
 * MessageQueueHandler.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Obdalin.MessageQueue
{
    /// <summary>
    /// Icon of a file as the shell shows it (shell32 SHGetFileInfo)
    /// </summary>
    public static class ShellIcon
    {
        private const uint SHGFI_ICON = 0x100;
        /// <summary>
        /// Large has flag value 0, so SHGFI_ICON alone already asks for the large icon;
        /// SHGFI_SMALLICON switches the size.
        /// </summary>
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref MessageQueueHandler.SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        public static Icon GetSmallIcon(string fileName)
        {
            return GetIcon(fileName, SHGFI_ICON | SHGFI_SMALLICON);
        }

        public static Icon GetLargeIcon(string fileName)
        {
            return GetIcon(fileName, SHGFI_ICON | SHGFI_LARGEICON);
        }

        private static Icon GetIcon(string fileName, uint flags)
        {
            MessageQueueHandler.SHFILEINFO shinfo = new MessageQueueHandler.SHFILEINFO();
            // The return value is ignored, and success is judged only by whether hIcon was filled.
            SHGetFileInfo(fileName, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), flags);
            if (shinfo.hIcon == IntPtr.Zero)
            {
                return null;
            }
            // The shell's handle is freed: the caller gets its own copy
            Icon icon = (Icon)Icon.FromHandle(shinfo.hIcon).Clone();
            // Destroying the handle after the clone means the returned Icon no longer depends on
            // the shell's handle.
            DestroyIcon(shinfo.hIcon);
            return icon;
        }
    }
}
