/*
 * Lists every server folder once and builds the tree locally by matching parent ids, starting from
 * a root node that stands for id 0. OK stores the selected node's path and id in Selection and
 * closes the dialog with OK. Cancel leaves Selection null.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ObdaLin.Connect.SDK.Client.DAO;
using ObdaLin.Connect.SDK.Client.OM;
using Connection = ObdaLin.Tools.Connect.Uploader.Engine.OM.Connection;

namespace ObdaLin.Tools.Connect.Uploader.Forms
{
    /// <summary>
    /// The folder picked on the server: its path from the root "Documents" and its id (0 for the root).
    /// </summary>
    public class Selection
    {
        public String Path;
        public Int32 Id;
    }

    /// <summary>
    /// Shows the folders of the company as a tree under "Documents" and returns the one chosen.
    /// </summary>
    public class ExplorerForm : Form
    {
        protected Connection Connection;
        public Selection Selection { get; private set; }

        private TreeView tvwFolders;
        private Button btnOk;
        private Button btnCancel;

        public ExplorerForm(Connection connection)
        {
            InitializeComponent();
            Connection = connection;
            LoadFolders();
        }

        private void LoadFolders()
        {
            // Tag holds each node's folder id, with 0 for the root, and BtnOk reads it back as
            // Int32.
            TreeNode root = new TreeNode("Documents") { Tag = 0 };
            tvwFolders.Nodes.Add(root);
            FolderDAO folderDao = new FolderDAO(Connection);
            Array<Folder> folders = folderDao.List();
            // When the list fails, the error is shown and the tree keeps only the root, left
            // unselected.
            if (folders == null)
            {
                MessageBox.Show(this, folderDao.Error?.message, "Folders", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            AddChildren(root, folders, null);
            root.Expand();
            tvwFolders.SelectedNode = root;
        }

        private void AddChildren(TreeNode parent, Array<Folder> folders, Int32? parentId)
        {
            // A missing parent_id counts as 0, so the first call (parentId null) picks the
            // top-level folders. Siblings are sorted by position, then by name.
            foreach (Folder folder in folders.Where(x => (x.parent_id ?? 0) == (parentId ?? 0)).OrderBy(x => x.position).ThenBy(x => x.name))
            {
                TreeNode node = new TreeNode(folder.name) { Tag = folder.id.Value };
                parent.Nodes.Add(node);
                AddChildren(node, folders, folder.id);
            }
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            if (tvwFolders.SelectedNode == null)
                return;
            // FullPath joins node texts with the backslash set as PathSeparator, for example
            // "Documents\Invoices".
            Selection = new Selection { Path = tvwFolders.SelectedNode.FullPath, Id = (Int32)tvwFolders.SelectedNode.Tag };
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.tvwFolders = new TreeView();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.tvwFolders.Location = new System.Drawing.Point(12, 12);
            this.tvwFolders.Name = "tvwFolders";
            this.tvwFolders.PathSeparator = "\\";
            this.tvwFolders.HideSelection = false;
            this.tvwFolders.Size = new System.Drawing.Size(310, 300);
            this.tvwFolders.TabIndex = 0;
            this.btnOk.Location = new System.Drawing.Point(166, 320);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.BtnOk_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(247, 320);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 355);
            this.Controls.Add(this.tvwFolders);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExplorerForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select the destination folder";
            this.ResumeLayout(false);
        }
    }
}
