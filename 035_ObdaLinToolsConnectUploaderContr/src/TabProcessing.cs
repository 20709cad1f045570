/*
 * Runs a directory upload on a background thread and shows its progress on this wizard page. Bind
 * builds the uploader with this page as its listener, registers the parent listener too, and
 * starts the thread. The uploader's callbacks arrive on that thread, so each one hands its UI
 * change to RunOnUi. OnReady sets the bar's maximum, and OnStep then advances the bar once per
 * step.
 */
using System;
using ObdaLin.Tools.Connect.Uploader.Engine.OM;
using ObdaLin.Library.DP.UIHelper.Controls.Wizard;
using ObdaLin.Library.DP.UIHelper.Progress;
using ObdaLin.Tools.Connect.Uploader.Engine;
using System.Threading;
using System.Windows.Forms;

namespace ObdaLin.Tools.Connect.Uploader.Controls.Tabs
{
    public class TabProcessing : IWizardPage<WizardData>, IProgressListener
    {
        protected Connection Connection;
        protected Engine.Uploader uploader;
        protected Thread thread;
        protected IProgressListener parentListener;

        private System.ComponentModel.IContainer components = null;
        private ProgressBar progressBar;
        private Label lblProgress;
        private Label lblMessage;

        public TabProcessing(Connection connection, IProgressListener listener)
        {
            InitializeComponent();
            parentListener = listener;
            Connection = connection;
        }

        public override void SetSizePosition()
        {
            // The 20 covers the two 10-pixel gaps. With 13-pixel labels and a 23-pixel bar,
            // totalHeight is 69, so a 200-high page gives top = 100 - 34 = 66.
            Int32 totalHeight = lblMessage.Height + lblProgress.Height + progressBar.Height + 20;
            Int32 top = (this.Height / 2) - (totalHeight / 2);

            lblMessage.Left = 45;
            lblMessage.Top = top;

            // Leaves a 45-pixel margin on each side, so a 350-wide page gives a 260-wide bar.
            progressBar.SetBounds(45, lblMessage.Bottom + 10, this.Width - 90, progressBar.Height);

            lblProgress.Left = 45;
            lblProgress.Top = progressBar.Bottom + 10;
        }

        public override void Bind(WizardData data)
        {
            uploader = new Engine.Uploader(Connection, this, data.SourcePath, data.FolderId, true) { UploadSubDir = data.IncludeSubdir };
            uploader.ProgressProvider.Add(parentListener);
            // A background thread does not keep the process alive once the windows close. Each
            // Bind call starts another upload.
            thread = new Thread(uploader.Upload);
            thread.IsBackground = true;
            thread.Start();
        }

        public override String GetDescription()
        {
            return "Please wait while the directory is uploaded.";
        }

        public override String GetTitle()
        {
            return "Processing";
        }

        /// <summary>
        /// Allows leaving the page whether or not the upload has finished.
        /// </summary>
        public override Boolean Next(WizardData data)
        {
            return true;
        }

        public void OnMessage(String action, String message)
        {
            RunOnUi((MethodInvoker)(() =>
            {
                lblProgress.Text = message;
            }));
        }

        public void OnReady(Int32 steps)
        {
            RunOnUi((MethodInvoker)(() =>
            {
                progressBar.Maximum = steps;
                progressBar.Value = 0;
            }));
        }

        public void OnUpdate() { }

        public void OnStep()
        {
            RunOnUi((MethodInvoker)(() =>
            {
                // Value++ throws if the steps exceed the Maximum set by OnReady.
                progressBar.Value++;
                lblMessage.Text = "Please wait while the files are uploaded (" + progressBar.Value + "/" + progressBar.Maximum + ")";
            }));
        }

        public void OnFinish(Boolean result) { }

        private void RunOnUi(MethodInvoker action)
        {
            // Invoke blocks the upload thread until the UI thread runs the action. Updates that
            // arrive during or after disposal are dropped, including the races caught below.
            if (IsDisposed || Disposing)
                return;
            try
            {
                Invoke(action);
            }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) when (IsDisposed || !IsHandleCreated) { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.progressBar = new ProgressBar();
            this.lblProgress = new Label();
            this.lblMessage = new Label();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(41, 93);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(275, 23);
            this.progressBar.TabIndex = 0;
            // 
            // lblProgress
            // 
            this.lblProgress.Location = new System.Drawing.Point(41, 119);
            this.lblProgress.MaximumSize = new System.Drawing.Size(275, 13);
            this.lblProgress.MinimumSize = new System.Drawing.Size(275, 13);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(275, 13);
            this.lblProgress.TabIndex = 1;
            this.lblProgress.Text = "Calculation";
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(41, 77);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(192, 13);
            this.lblMessage.TabIndex = 2;
            this.lblMessage.Text = "Please wait while the files are uploaded";
            // 
            // TabProcessing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.progressBar);
            this.Name = "TabProcessing";
            this.Size = new System.Drawing.Size(350, 200);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
