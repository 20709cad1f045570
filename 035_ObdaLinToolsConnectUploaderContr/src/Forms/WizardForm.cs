/*
 * Hosts a fixed sequence of two pages in one panel and shares a single WizardData between them.
 * Each page is bound to the data when shown and must accept it before the next page appears. The
 * form is handed to the processing page as its progress listener; it ignores every event except
 * OnFinish, which reports the outcome and re-enables Close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Library.DP.UIHelper.Controls.Wizard;
using ObdaLin.Library.DP.UIHelper.Progress;
using ObdaLin.Tools.Connect.Uploader.Controls.Tabs;
using Connection = ObdaLin.Tools.Connect.Uploader.Engine.OM.Connection;

namespace ObdaLin.Tools.Connect.Uploader.Forms
{
    /// <summary>
    /// The uploader's window: shows the wizard pages one after the other (directory, then processing)
    /// with their title and description, and follows the upload to offer Close at its end.
    /// </summary>
    public class WizardForm : Form, IProgressListener
    {
        protected WizardData Data = new WizardData();
        protected List<IWizardPage<WizardData>> Pages;
        /// <summary>
        /// Stays -1 until the constructor shows page 0.
        /// </summary>
        protected Int32 current = -1;
        public Boolean Finished { get; private set; }

        private Label lblTitle;
        private Label lblDescription;
        private Panel pnlPage;
        private Button btnNext;
        private Button btnClose;

        public WizardForm(Connection connection, Company company)
        {
            InitializeComponent();
            Data.Company = company;
            Text = "ObdaLin Connect Uploader - " + company.name;
            Pages = new List<IWizardPage<WizardData>> { new TabDirectory(connection), new TabProcessing(connection, this) };
            ShowPage(0);
        }

        protected void ShowPage(Int32 index)
        {
            current = index;
            IWizardPage<WizardData> page = Pages[index];
            pnlPage.Controls.Clear();
            page.Dock = DockStyle.Fill;
            pnlPage.Controls.Add(page);
            lblTitle.Text = page.GetTitle();
            lblDescription.Text = page.GetDescription();
            // On the last page both Next and Close are disabled; Close comes back only through
            // OnFinish.
            btnNext.Enabled = index < Pages.Count - 1;
            btnClose.Enabled = index < Pages.Count - 1;
            page.SetSizePosition();
            page.Bind(Data);
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            // The current page decides whether to advance; a false return keeps it shown.
            if (Pages[current].Next(Data))
                ShowPage(current + 1);
        }

        /// <summary>
        /// Progress details are ignored here.
        /// </summary>
        public void OnMessage(String action, String message) { }
        public void OnReady(Int32 steps) { }
        public void OnUpdate() { }
        public void OnStep() { }

        public void OnFinish(Boolean result)
        {
            // BeginInvoke runs the update on the form's UI thread, so OnFinish may be called from
            // any thread.
            BeginInvoke((MethodInvoker)(() =>
            {
                lblDescription.Text = result ? "The directory has been uploaded." : "The upload ended with errors.";
                btnClose.Enabled = true;
                Finished = true;
            }));
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblDescription = new Label();
            this.pnlPage = new Panel();
            this.btnNext = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(12, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(12, 29);
            this.lblDescription.Name = "lblDescription";
            this.pnlPage.Location = new System.Drawing.Point(0, 50);
            this.pnlPage.Name = "pnlPage";
            this.pnlPage.Size = new System.Drawing.Size(400, 200);
            this.btnNext.Location = new System.Drawing.Point(232, 258);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 0;
            this.btnNext.Text = "Next >";
            this.btnNext.Click += new EventHandler(this.BtnNext_Click);
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(313, 258);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.Click += (s, e) => Close();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 290);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.pnlPage);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "WizardForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
