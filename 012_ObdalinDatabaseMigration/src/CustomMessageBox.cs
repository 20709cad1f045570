/*
 * Shows a fixed-size dialog centred on its parent, with a centred text label and one Ok button
 * that closes it. The constructors set the message and the caption.
 */
using System.Windows.Forms;

namespace Obdalin.Database.Migration
{
    public class CustomMessageBox : Form
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        public CustomMessageBox()
        {
            InitializeComponent();
        }

        public CustomMessageBox(string message)
        {
            this.InitializeComponent();

            // messageLabel exists only after InitializeComponent has run, so its text must be set
            // after that call.
            messageLabel.Text = message;
        }

        public CustomMessageBox(string message, string title)
        {
            this.InitializeComponent();

            messageLabel.Text = message;
            this.Text = title;
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.StartPosition = FormStartPosition.CenterParent;

            messageLabel = new Label()
            {
                Text = "",
                Dock = DockStyle.Fill,
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                Font = new System.Drawing.Font("Apax", 9.749998f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))
            };
            btnOK = new Button()
            {
                 Text = "Ok",
                 Font = new System.Drawing.Font("Apax", 9.749998f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))),
                BackColor = System.Drawing.Color.FromArgb(6,80,208), ForeColor = System.Drawing.Color.White,
                Size = new System.Drawing.Size(85, 28)
            };
            btnOK.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnOK.Click += (sender, e) =>
            {
                this.Close();
            };
            this.SuspendLayout();

            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.ControlBox = false;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.messageLabel);
            this.Font = new System.Drawing.Font("Apax", 9.749998f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "CustomMessageBox";
            this.Text = "";

            btnOK.Location = new System.Drawing.Point(this.Width - btnOK.Width - 10, this.Height - btnOK.Height - 10);
            btnOK.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        System.ComponentModel.IContainer components = null;

        Label messageLabel;
        Button btnOK;
    }
}
