/*
 * A modal picker that fills a list with SQL Server instances found on the network when the form
 * loads and hands the chosen name back through selectedValue.
 */
using System.Data;
using System.Data.Sql;

namespace Obdalin.Database.Migration.Forms
{
    /// <summary>
    /// Lists the SQL Server instances the framework's enumerator finds on the network; OK (or a
    /// double click) puts the chosen one in selectedValue, Cancel leaves it empty.
    /// </summary>
    public class BrowseSQLServerForm : Form
    {
        /// <summary>
        /// Stays empty after Cancel, and also after OK with nothing selected, because the click
        /// handler falls back to an empty string.
        /// </summary>
        public string selectedValue = "";

        ListBox listServers;
        Button btnOK;
        Button btnCancel;

        public BrowseSQLServerForm()
        {
            InitializeComponent();
            // The listing runs on Load, not at construction, so it happens only once the form is
            // shown.
            this.Load += (sender, e) => LoadServers();
        }

        private void InitializeComponent()
        {
            listServers = new ListBox() { Location = new Point(8, 8), Size = new Size(264, 186) };
            listServers.DoubleClick += (sender, e) => { if (listServers.SelectedItem != null) btnOK.PerformClick(); };
            btnOK = new Button() { Text = "OK", Location = new Point(106, 202), Size = new Size(80, 26), DialogResult = DialogResult.OK };
            btnOK.Click += (sender, e) => { selectedValue = listServers.SelectedItem as string ?? ""; Close(); };
            btnCancel = new Button() { Text = "Cancel", Location = new Point(192, 202), Size = new Size(80, 26), DialogResult = DialogResult.Cancel };
            this.SuspendLayout();
            this.BackColor = Color.White;
            this.ClientSize = new Size(280, 236);
            this.Controls.Add(listServers);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnCancel);
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.Manual;
            this.Name = "BrowseSQLServerForm";
            this.Text = "SQL Server";
            this.ResumeLayout(false);
        }

        private void LoadServers()
        {
            // GetDataSources blocks while it searches the network, so the wait cursor covers that
            // pause.
            Cursor = Cursors.WaitCursor;
            try
            {
                // ServerName, or ServerName\InstanceName for a named instance.
                foreach (DataRow row in SqlDataSourceEnumerator.Instance.GetDataSources().Rows)
                {
                    // A default instance gives DBNull here, which the as cast turns into null, so
                    // only the server name is shown.
                    string instance = row["InstanceName"] as string;
                    listServers.Items.Add(string.IsNullOrEmpty(instance) ? row["ServerName"].ToString() : row["ServerName"] + "\\" + instance);
                }
            }
            catch (Exception)
            {
                // No enumeration on this platform (Mono): the list stays empty.
            }
            // Reached after both success and a caught failure, so the cursor is always reset.
            Cursor = Cursors.Default;
        }
    }
}
