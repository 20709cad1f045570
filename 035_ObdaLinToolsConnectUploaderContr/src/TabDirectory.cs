/*
 * A wizard page where the user picks a local source directory, a remote destination folder and
 * whether to include subdirectories. Bind pre-fills the destination from earlier wizard data, or
 * shows "Documents" when there is none. The destination button opens an ExplorerForm over the
 * connection, which is the only way to change the destination path and its folder id. Next checks
 * the source directory and copies all four choices into the shared WizardData.
 */
using System;
using System.Windows.Forms;
using ObdaLin.Tools.Connect.Uploader.Engine.OM;
using ObdaLin.Library.DP.UIHelper.Controls.Wizard;
using ObdaLin.Library.DP.UIHelper.Tools;
using ObdaLin.Tools.Connect.Uploader.Forms;
using ObdaLin.Connect.SDK.Client.OM;

namespace ObdaLin.Tools.Connect.Uploader.Controls.Tabs
{
    public class TabDirectory : IWizardPage<WizardData>
    {
        /// <summary>
        /// Handed to ExplorerForm so the destination dialog can browse remote folders.
        /// </summary>
        protected Connection Connection;
        /// <summary>
        /// Id that goes with the destination text; set by Bind or the dialog. If neither sets it,
        /// it keeps its earlier value, which is zero on a new page.
        /// </summary>
        protected Int32 folderId;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox tbxSource;
        private Button btnSource;
        private Button btnDestination;
        private TextBox tbxDestination;
        private Label label2;
        private CheckBox ckbSubDir;

        public TabDirectory(Connection connection)
        {
            InitializeComponent();
            Connection = connection;

            // The box is read-only so its text and folderId change only as a pair; the white back
            // color keeps it from looking disabled.
            tbxDestination.ReadOnly = true;
            tbxDestination.BackColor = System.Drawing.Color.White;
        }

        public override void Bind(WizardData data)
        {
            if (!String.IsNullOrEmpty(data.FolderPath))
            {
                tbxDestination.Text = data.FolderPath;
                folderId = data.FolderId;
            }
            else
            {
                tbxDestination.Text = "Documents";
            }
        }

        public override String GetDescription()
        {
            return "Please select the directory you want to upload.";
        }

        public override String GetTitle()
        {
            return "Select a Directory";
        }

        public override Boolean Next(WizardData data)
        {
            // Returning false before any assignment leaves data untouched and keeps the user on
            // this page, for example when the typed source folder does not exist.
            if (String.IsNullOrEmpty(tbxSource.Text))
                return false;
            if (!System.IO.Directory.Exists(tbxSource.Text))
                return false;

            data.FolderId = folderId;
            data.FolderPath = tbxDestination.Text;
            data.SourcePath = tbxSource.Text;
            data.IncludeSubdir = ckbSubDir.Checked;

            return true;
        }

        private void BtnSource_Click(object sender, EventArgs e)
        {
            // The selector's result overwrites the source box directly; Next validates it later.
            String path = FSSelector.GetFolder(this, "", "Select the source directory");
            tbxSource.Text = path;
        }

        private void BtnDestination_Click(object sender, EventArgs e)
        {
            ExplorerForm form = new ExplorerForm(Connection);
            if (form.ShowDialog() == DialogResult.OK)
            {
                tbxDestination.Text = form.Selection.Path;
                folderId = form.Selection.Id;
            }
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
            this.label1 = new Label();
            this.tbxSource = new TextBox();
            this.btnSource = new Button();
            this.btnDestination = new Button();
            this.tbxDestination = new TextBox();
            this.label2 = new Label();
            this.ckbSubDir = new CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(45, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Source Directory";
            // 
            // tbxSource
            // 
            this.tbxSource.Location = new System.Drawing.Point(45, 36);
            this.tbxSource.Name = "tbxSource";
            this.tbxSource.Size = new System.Drawing.Size(270, 20);
            this.tbxSource.TabIndex = 0;
            // 
            // btnSource
            // 
            this.btnSource.Location = new System.Drawing.Point(321, 34);
            this.btnSource.Name = "btnSource";
            this.btnSource.Size = new System.Drawing.Size(25, 23);
            this.btnSource.TabIndex = 1;
            this.btnSource.Text = "...";
            this.btnSource.UseVisualStyleBackColor = true;
            this.btnSource.Click += new EventHandler(this.BtnSource_Click);
            // 
            // btnDestination
            // 
            this.btnDestination.Location = new System.Drawing.Point(321, 113);
            this.btnDestination.Name = "btnDestination";
            this.btnDestination.Size = new System.Drawing.Size(25, 23);
            this.btnDestination.TabIndex = 4;
            this.btnDestination.Text = "...";
            this.btnDestination.UseVisualStyleBackColor = true;
            this.btnDestination.Click += new EventHandler(this.BtnDestination_Click);
            // 
            // tbxDestination
            // 
            this.tbxDestination.Location = new System.Drawing.Point(45, 115);
            this.tbxDestination.Name = "tbxDestination";
            this.tbxDestination.Size = new System.Drawing.Size(270, 20);
            this.tbxDestination.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(45, 99);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(105, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Destination Directory";
            // 
            // ckbSubDir
            // 
            this.ckbSubDir.AutoSize = true;
            this.ckbSubDir.Location = new System.Drawing.Point(45, 62);
            this.ckbSubDir.Name = "ckbSubDir";
            this.ckbSubDir.Size = new System.Drawing.Size(129, 17);
            this.ckbSubDir.TabIndex = 2;
            this.ckbSubDir.Text = "Include subdirectories";
            this.ckbSubDir.UseVisualStyleBackColor = true;
            // 
            // TabDirectory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ckbSubDir);
            this.Controls.Add(this.btnDestination);
            this.Controls.Add(this.tbxDestination);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnSource);
            this.Controls.Add(this.tbxSource);
            this.Controls.Add(this.label1);
            this.Name = "TabDirectory";
            this.Size = new System.Drawing.Size(400, 200);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
