/*
 * Converts the caller's position, size and excluded area through ToolFunctions.transformPoint and
 * shifts the window sideways when it would cover the excluded area. It then shows a thumbnail from
 * ToolImage in a borderless form. One form, picture box and timer are built on first use and
 * reused by later calls. A one-second timer counts m_remainingSeconds down and calls Hide at zero;
 * Hide keeps the form, while Dispose releases form, timer and ToolImage.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ObdaLin.Functions;
using ObdaLin.Images;

namespace ObdaLin.Controls
{
    /// <summary>
    /// Shows an image (or the first page of a PDF) in a borderless top-most window for a number of
    /// seconds, placed away from an area the caller wants to keep visible.
    /// </summary>
    [ComVisible(true), Guid("7c3a9e51-2b6d-4f08-a1c4-5d9e0b7f3a62")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ImageToolTipWrapper : IImageToolTipWrapper
    {
        /// <summary>
        /// Flags of ToolFunctions.transformPoint, in the order it applies them.
        /// </summary>
        [Flags]
        public enum PositionFunction
        {
            /// <summary>
            /// Bit values so flags can be combined; for example, 3 asks for the twips conversion
            /// and then ScreenToClient.
            /// </summary>
            None = 0,
            TwipsToPixel = 1,
            ScreenToClient = 2,
            ClientToScreen = 4
        }

        private Form m_toolTipForm;
        private PictureBox m_pictureBox;
        private Timer m_timer;
        private int m_remainingSeconds;
        private ToolImage m_toolImage = new ToolImage();

        public void Dispose()
        {
            Hide();
            if (m_timer != null)
            {
                m_timer.Dispose();
                m_timer = null;
            }
            if (m_toolTipForm != null)
            {
                m_toolTipForm.Dispose();
                m_toolTipForm = null;
            }
            m_toolImage.Dispose();
        }

        public void ShowToolTip(string strFileToOpen, double dLeft, double dTop, double dWidth, double dHeight, Int32 duration
                                    , double dExcludeAreaLeft, double dExcludeAreaTop, double dExcludeAreaWidth, double dExcludeAreaHeigth
                                    , UInt32 dwPositionTransform, Int64 hwnd)
        {
            try
            {
                // Point transforms get hwnd for the window conversions, while sizes go through
                // TransformSize.
                Point location = ToolFunctions.transformPoint(dLeft, dTop, dwPositionTransform, hwnd);
                Size size = TransformSize(dWidth, dHeight, dwPositionTransform);
                Point excludeLocation = ToolFunctions.transformPoint(dExcludeAreaLeft, dExcludeAreaTop, dwPositionTransform, hwnd);
                Rectangle excludeArea = new Rectangle(excludeLocation, TransformSize(dExcludeAreaWidth, dExcludeAreaHeigth, dwPositionTransform));

                Rectangle bounds = new Rectangle(location, size);
                // Only X is moved; Y stays where the caller asked.
                if (bounds.IntersectsWith(excludeArea))
                {
                    // Move beside the excluded area: right of it when it fits on the screen, else left of it.
                    Rectangle screen = Screen.FromPoint(location).WorkingArea;
                    // Example: working-area right 1920, excluded-area right 1500 and width 300
                    // give 1800 ≤ 1920, so X becomes 1500; width 500 gives 2000, so X becomes the
                    // larger of screen left and excluded left minus 500.
                    if (excludeArea.Right + size.Width <= screen.Right)
                        bounds.X = excludeArea.Right;
                    else
                        bounds.X = Math.Max(screen.Left, excludeArea.Left - size.Width);
                }

                // Built once; later calls reuse the same form and picture box and change only the
                // image and bounds.
                if (m_toolTipForm == null)
                {
                    m_toolTipForm = new Form();
                    m_toolTipForm.FormBorderStyle = FormBorderStyle.None;
                    m_toolTipForm.ShowInTaskbar = false;
                    m_toolTipForm.TopMost = true;
                    m_toolTipForm.StartPosition = FormStartPosition.Manual;
                    m_pictureBox = new PictureBox();
                    m_pictureBox.Dock = DockStyle.Fill;
                    m_pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                    m_toolTipForm.Controls.Add(m_pictureBox);
                }
                // The previous thumbnail is disposed only after the new one is assigned, so the
                // picture box never holds a disposed image.
                Image old = m_pictureBox.Image;
                m_pictureBox.Image = m_toolImage.GetThumbnail(strFileToOpen, size);
                if (old != null)
                    old.Dispose();
                m_toolTipForm.Bounds = bounds;
                m_toolTipForm.Show();

                // The timer ticks each second, so the display lasts duration seconds give or take one.
                if (m_timer == null)
                {
                    m_timer = new Timer();
                    m_timer.Interval = 1000;
                    // The handler is attached once, when the timer is created, so repeated calls
                    // do not stack handlers.
                    m_timer.Tick += (sender, e) =>
                    {
                        m_remainingSeconds--;
                        if (m_remainingSeconds <= 0)
                            Hide();
                    };
                }
                // Resetting the count restarts the countdown for a window already on screen; the
                // timer is only started for a positive duration.
                m_remainingSeconds = duration;
                if (duration > 0)
                    m_timer.Start();
            }
            catch (Exception ex)
            {
                // Errors are logged with the file name and not rethrown, so the COM caller gets no
                // failure signal.
                Logger.WriteException(ex, strFileToOpen);
            }
        }

        public void Hide()
        {
            if (m_timer != null)
                m_timer.Stop();
            if (m_toolTipForm != null)
                m_toolTipForm.Hide();
        }

        public bool IsVisible()
        {
            return m_toolTipForm != null && m_toolTipForm.Visible;
        }

        /// <summary>
        /// Masking with TwipsToPixel drops the window flags, and hwnd is 0 because no window is
        /// involved; with flags 7, only 1 is passed on.
        /// </summary>
        private static Size TransformSize(double dWidth, double dHeight, UInt32 dwPositionTransform)
        {
            // Only the twips conversion applies to a size; the window transforms move points.
            Point pt = ToolFunctions.transformPoint(dWidth, dHeight, dwPositionTransform & (UInt32)PositionFunction.TwipsToPixel, 0);
            return new Size(pt.X, pt.Y);
        }
    }
}
