#pragma warning disable 1591

namespace Obdalin.MessageQueue.TrayIcon
{
    using System;

    [Flags()]
    public enum WindowStyles : uint
    {
        WS_BORDER = 8388608,
        /// <summary>
        /// Composite of WS_BORDER and WS_DLGFRAME: 8388608 + 4194304 = 12582912.
        /// </summary>
        WS_CAPTION = 12582912,
        WS_CHILD = 1073741824,
        WS_CHILDWINDOW = 1073741824,
        WS_CLIPCHILDREN = 33554432,
        WS_CLIPSIBLINGS = 67108864,
        WS_DISABLED = 134217728,
        WS_DLGFRAME = 4194304,
        /// <summary>
        /// WS_GROUP shares bit 131072 with WS_MINIMIZEBOX, as WS_TABSTOP shares 65536 with
        /// WS_MAXIMIZEBOX, so a combined value cannot tell these names apart.
        /// </summary>
        WS_GROUP = 131072,
        WS_HSCROLL = 1048576,
        WS_ICONIC = 536870912,
        WS_MAXIMIZE = 16777216,
        WS_MAXIMIZEBOX = 65536,
        WS_MINIMIZE = 536870912,
        WS_MINIMIZEBOX = 131072,
        WS_OVERLAPPED = 0,
        /// <summary>
        /// Sum of caption 12582912, sysmenu 524288, thickframe 262144, minimizebox 131072 and
        /// maximizebox 65536, giving 13565952.
        /// </summary>
        WS_OVERLAPPEDWINDOW = 13565952,
        /// <summary>
        /// Bit 31 is above int's range, which is why the enum's underlying type is uint.
        /// </summary>
        WS_POPUP = 2147483648,
        /// <summary>
        /// WS_POPUP plus WS_BORDER plus WS_SYSMENU: 2147483648 + 8388608 + 524288.
        /// </summary>
        WS_POPUPWINDOW = 2156396544,
        WS_SIZEBOX = 262144,
        WS_SYSMENU = 524288,
        WS_TABSTOP = 65536,
        WS_THICKFRAME = 262144,
        WS_TILED = 0,
        WS_TILEDWINDOW = 13565952,
        WS_VISIBLE = 268435456,
        WS_VSCROLL = 2097152
    }
}
