using System;
using System.Linq;
using ObdaLin.Controls;
using Microsoft.VisualBasic.Compatibility;
using Microsoft.VisualBasic.Compatibility.VB6;
using System.Runtime.InteropServices;
using System.Drawing;

namespace ObdaLin.Functions
{
    public class ToolFunctions:_ToolFunctions
    {
        #region Win32

        [DllImport("user32.dll")]
        static extern bool ClientToScreen(IntPtr hWnd, ref Point lpPoint);

        [DllImport("user32.dll")]
        static extern bool ScreenToClient(IntPtr hWnd, ref Point lpPoint);   

        #endregion

        #region Position Transfort
        /// <summary>
        /// Transforms dLeft and dTop coordinates to the point <see cref="Point"/> using up to 3 transforms.
        /// First dLeft and dTop are converted from Twips to Pixel, second the point is converted between client
        /// and screen coordinates, third between screen and client coordinates. Negative results are set to zero.
        /// </summary>
        /// <param name="dLeft">left coordinate to use in transformation</param>
        /// <param name="dTop">Top coordinate to use in transformation</param>
        /// <param name="dwPositionTransfort">Flags of the transformations to do, 0 if no transformation is done</param>
        /// <param name="hwnd">Pointer to window for client and screen coordinates transformation</param>
        public static Point transformPoint(double dLeft, double dTop, uint dwPositionTransfort, long hwnd)
        {
            // Both coordinates are rounded to whole pixels; when no flag is set, this is the
            // result apart from clamping negatives to zero.
            Point pt = new Point(Convert.ToInt32(dLeft), Convert.ToInt32(dTop));

            try
            {
                // Twips are converted before any window transform because the Win32 calls work in
                // pixels.
                if ((dwPositionTransfort & Convert.ToUInt32(ImageToolTipWrapper.PositionFunction.TwipsToPixel)) == Convert.ToUInt32(ImageToolTipWrapper.PositionFunction.TwipsToPixel))
                {
                    dLeft = Support.TwipsToPixelsX(dLeft);
                    dTop = Support.TwipsToPixelsY(dTop);
                }
                pt.X = Convert.ToInt32(dLeft);
                pt.Y = Convert.ToInt32(dTop);
                // The ScreenToClient flag calls ClientToScreen, and the ClientToScreen flag calls
                // ScreenToClient. When both are set, they run in that order.
                if ((dwPositionTransfort & Convert.ToUInt32(ImageToolTipWrapper.PositionFunction.ScreenToClient)) == Convert.ToUInt32(ImageToolTipWrapper.PositionFunction.ScreenToClient))
                    ClientToScreen((IntPtr)hwnd, ref pt);
                if ((dwPositionTransfort & Convert.ToUInt32(ImageToolTipWrapper.PositionFunction.ClientToScreen)) == Convert.ToUInt32(ImageToolTipWrapper.PositionFunction.ClientToScreen))
                    ScreenToClient((IntPtr)hwnd, ref pt);
                // Negative results are clamped to zero, so a point left of or above the origin
                // lands on the edge.
                if (pt.X < 0)
                    pt.X = 0;
                if (pt.Y < 0)
                    pt.Y = 0;
            }
            catch (System.Exception)
            {
            }
            return pt;
        } 
        #endregion

        /// <summary>
        /// Runs Garbage collector to free memory.
        /// </summary>
        public void ForceGarbageCollector()
        {
            // WaitForPendingFinalizers blocks the caller until every queued finalizer has run.
            try
            {
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch(System.Exception)
            {
            }
        }
    }
}
