using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObdaLin.Controls
{
    /// <summary>
    /// Registered by this Guid for COM callers; keep member order stable because the vtable layout
    /// follows declaration order.
    /// </summary>
    [ComVisible(true)]
    [Guid("E1D9D27B-A3F5-4E52-9BAD-08EB503037C4")]
    public interface IImageToolTipWrapper
    {

        /// <summary>
        /// Exposed explicitly because COM callers cannot use the .NET using pattern to release the
        /// tooltip window.
        /// </summary>
        void Dispose();


        /// <summary>
        /// Show the image using the ImageToolTip.
        /// </summary>
        /// <param name="strFileToOpen">Full path to the file. Supported file : All file supported by the WebBrowser Control.</param>
        /// <param name="dLeft">Left coordinate to display the image</param>
        /// <param name="dTop">Top coordinate to display the image</param>
        /// <param name="dWidth">Width of the tooltip</param>
        /// <param name="dHeight">Height of the tooltip</param>
        /// <param name="duration">Display duration: this duration is plus or minus 1 second.</param>
        /// <param name="dExcludeAreaLeft">Left position of the area to exclude for the tooltip postion automatic calculation</param>
        /// <param name="dExcludeAreaTop">Top position of the area to exclude for the tooltip postion automatic calculation</param>
        /// <param name="dExcludeAreaWidth">Width of the area to exclude for the tooltip postion automatic calculation</param>
        /// <param name="dExcludeAreaHeigth">Height of the area to exclude for the tooltip postion automatic calculation</param>
        /// <param name="dwPositionTransform">A flag containing information about what transform is needed for this image position in the target coordinate system: 
        ///     Bit 0 : Ignore the coordinate system transformation for x and y in the target coordinate system (if an input monitor contains the position of the toplevel item). 
        ///     Bit 1 : Flip (Use non inverted coordinate)
        ///     Bit 2 : Swap x and y locations
        ///     Bit 3 : Use Screen coordinate</param>
        /// <param name="hwnd">Handle of the parent window</param>
        void ShowToolTip(string strFileToOpen, double dLeft, double dTop, double dWidth, double dHeight, Int32 duration
                                    , double dExcludeAreaLeft, double dExcludeAreaTop, double dExcludeAreaWidth, double dExcludeAreaHeigth
                                    , UInt32 dwPositionTransform, Int64 hwnd /* Handle de la fenêtre parente */
                                    );
        /// <summary>
        /// Hide and IsVisible let the caller end the tooltip before its duration elapses and check
        /// its state without tracking the timer itself.
        /// </summary>
        void Hide();

        /// <summary>
        /// Lets the caller ask whether the tooltip is shown rather than infer it from its own
        /// timing.
        /// </summary>
        bool IsVisible();
    }
}
