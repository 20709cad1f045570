using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Obdalin.MessageQueue.TrayIcon
{
    /// <summary>
    /// Size of a hint, to be filled in by the TooltipMeasure handler
    /// </summary>
    public class HintMeasureEventArgs : EventArgs
    {
        public Size Size { get; set; }

        public HintMeasureEventArgs(Size size)
        {
            Size = size;
        }
    }

    /// <summary>
    /// Surface of a hint, for the TooltipPaint handler. Renderer is null where visual styles are off.
    /// </summary>
    public class HintPaintEventArgs : EventArgs
    {
        public Graphics Graphics { get; private set; }
        public Size Size { get; private set; }
        public VisualStyleRenderer Renderer { get; private set; }

        public HintPaintEventArgs(Graphics graphics, Size size, VisualStyleRenderer renderer)
        {
            Graphics = graphics;
            Size = size;
            Renderer = renderer;
        }
    }

    /// <summary>
    /// Styling of the custom hints (padding around the icon and the texts)
    /// </summary>
    public class CustomHint : System.ComponentModel.Component
    {
        private Padding m_innerPadding = new Padding(4);

        public Padding InnerPadding
        {
            get { return m_innerPadding; }
        }
    }

    /// <summary>
    /// Icon of the host application in the notification area, with its context menu, balloon
    /// tips and a custom drawn hint. The host forwards the tray messages it receives to WndProc.
    /// </summary>
    internal class TrayIcon
    {
        /// <summary>
        /// Message the notification area sends to the host window for this icon (lParam: the mouse
        /// or NIN_* notification)
        /// </summary>
        public const int WM_TRAYICON = 0x0400 + 0x200;

        private const int WM_CONTEXTMENU = 0x007B;
        private const int WM_RBUTTONUP = 0x0205;

        private NotifyIcon m_notifyIcon;
        private Form m_hintWindow;
        private string m_strHintText = "";
        private bool m_bEnabled;

        public event EventHandler<HintMeasureEventArgs> TooltipMeasure;
        public event EventHandler<HintPaintEventArgs> TooltipPaint;

        public Icon Icon { get; set; }

        /// <summary>
        /// The host window that receives the tray messages
        /// </summary>
        public IntPtr Handle { get; set; }

        public Guid Guid { get; set; }

        public string LongHintText { get; set; }

        public bool ShowDefaultTips { get; set; }

        public bool ShowOwnerUI { get; set; }

        public bool TrimLongText { get; set; }

        public ContextMenuStrip ContextMenu
        {
            get { return NotifyIcon.ContextMenuStrip; }
            set { NotifyIcon.ContextMenuStrip = value; }
        }

        public string HintText
        {
            get { return m_strHintText; }
            set
            {
                m_strHintText = value ?? "";
                // The notification area holds at most 63 characters
                NotifyIcon.Text = TrimLongText && m_strHintText.Length > 63 ? m_strHintText.Substring(0, 63) : m_strHintText;
            }
        }

        /// <summary>
        /// Shows (true) or removes (false) the icon
        /// </summary>
        public bool Enabled
        {
            get { return m_bEnabled; }
            set
            {
                m_bEnabled = value;
                if (value && Icon != null)
                {
                    NotifyIcon.Icon = Icon;
                }
                NotifyIcon.Visible = value && Icon != null;
            }
        }

        private NotifyIcon NotifyIcon
        {
            get
            {
                if (m_notifyIcon == null)
                {
                    m_notifyIcon = new NotifyIcon();
                }
                return m_notifyIcon;
            }
        }

        public void ShowBalloonTip(string title, string text, Icon icon, NotifyIconIcons iconType, bool noSound, bool realtime)
        {
            ToolTipIcon tipIcon = ToolTipIcon.None;
            switch (iconType)
            {
                case NotifyIconIcons.Info:
                    tipIcon = ToolTipIcon.Info;
                    break;
                case NotifyIconIcons.Warning:
                    tipIcon = ToolTipIcon.Warning;
                    break;
                case NotifyIconIcons.Error:
                    tipIcon = ToolTipIcon.Error;
                    break;
            }
            NotifyIcon.ShowBalloonTip(realtime ? 0 : 10000, title, text, tipIcon);
        }

        /// <summary>
        /// Handles a tray message the host received; false when it is not for the icon
        /// </summary>
        public bool WndProc(ref Message m)
        {
            if (m.Msg != WM_TRAYICON)
            {
                return false;
            }
            switch (m.LParam.ToInt32() & 0xFFFF)
            {
                case WM_RBUTTONUP:
                case WM_CONTEXTMENU:
                    if (ContextMenu != null)
                    {
                        ContextMenu.Show(Cursor.Position);
                    }
                    return true;
                case (int)NotifyIconParamMessages.NIN_POPUPOPEN:
                    ShowHint(Cursor.Position);
                    return true;
                case (int)NotifyIconParamMessages.NIN_POPUPCLOSE:
                    HideHint();
                    return true;
            }
            return false;
        }

        private void ShowHint(Point position)
        {
            HideHint();
            Size size = TextRenderer.MeasureText(String.IsNullOrEmpty(LongHintText) ? HintText : LongHintText, SystemFonts.DefaultFont);
            HintMeasureEventArgs measure = new HintMeasureEventArgs(size);
            if (TooltipMeasure != null)
            {
                TooltipMeasure(this, measure);
            }
            m_hintWindow = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                ShowInTaskbar = false,
                TopMost = true,
                StartPosition = FormStartPosition.Manual,
                Size = measure.Size,
                Location = new Point(position.X, position.Y - measure.Size.Height)
            };
            m_hintWindow.Paint += (sender, e) =>
            {
                VisualStyleRenderer renderer = null;
                if (VisualStyleRenderer.IsSupported && VisualStyleRenderer.IsElementDefined(VisualStyleElement.ToolTip.Standard.Normal))
                {
                    renderer = new VisualStyleRenderer(VisualStyleElement.ToolTip.Standard.Normal);
                }
                if (TooltipPaint != null)
                {
                    TooltipPaint(this, new HintPaintEventArgs(e.Graphics, m_hintWindow.ClientSize, renderer));
                }
            };
            m_hintWindow.Show();
        }

        private void HideHint()
        {
            if (m_hintWindow != null)
            {
                m_hintWindow.Dispose();
                m_hintWindow = null;
            }
        }

        /// <summary>
        /// Removes the icon; bDispose also frees it
        /// </summary>
        public void UnInitialize(bool bDispose)
        {
            HideHint();
            if (m_notifyIcon != null)
            {
                m_notifyIcon.Visible = false;
                if (bDispose)
                {
                    m_notifyIcon.Dispose();
                    m_notifyIcon = null;
                }
            }
        }
    }
}
