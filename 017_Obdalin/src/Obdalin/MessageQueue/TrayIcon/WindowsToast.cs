using System;
using System.Windows.Forms;
using System.Drawing;

namespace Obdalin.MessageQueue.TrayIcon
{
    internal enum HintPosition
    {
        AboveRight,
        AboveLeft,
        BelowRight,
        BelowLeft
    }


	internal enum NotifyIconIcons
    {
	    None,
		Info,
		Warning, 
		Error,
        User
    }

    internal enum NotifyIconParamMessages
    {
	    NIN_SELECT			    = (0x0400),
	    NIN_KEYSELECT		    = (0x0401),
	    NIN_BALLOONSHOW			= (0x0402),
	    NIN_BALLOONHIDE			= (0x0403),
	    NIN_BALLOONTIMEOUT      = (0x0404),
	    NIN_BALLOONUSERCLICK    = (0x0405),
        NIN_POPUPOPEN           = (0x0406),
        NIN_POPUPCLOSE          = (0x0407)
    }




	[Flags] public enum LayeredWindowCommands
	{
		LWA_COLORKEY = 0x01,
		LWA_ALPHA = 0x02
	}



    /// <summary>
    /// Event args for an event that allows interested parties to determine
    /// where a tooltip should be located on the screen. The recipient should
    /// 'fill in' the Position property.
    /// </summary>
    class TooltipShowArgs : EventArgs
    {

		Point position;
        /// <summary>
        /// Instantiates a new instance of the <see cref="TooltipShowArgs"/> class.
        /// </summary>
		public TooltipShowArgs(Point position)
		{
			this.position = position;
		}

        /// <summary>
        /// Proposed position of tooltip
        /// </summary>
		public Point Position
		{
			get { return this.position; }
		}
    }


    internal static class WindowsVersionDetector
    {
        public static bool RunningOnVista
        {
            get { return Environment.OSVersion.Version.Major >= 6; /* NT 6.0 */}
        }

        public static bool RunningOnWin7
        {
            get
            {
                return Environment.OSVersion.Platform == PlatformID.Win32NT
                    && Environment.OSVersion.Version.CompareTo(new Version(6, 1)) >= 0;
            }
        }
    }
}
