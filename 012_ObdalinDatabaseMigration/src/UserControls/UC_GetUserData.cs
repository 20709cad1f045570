/*
 * Shows the folders listed in a users table as a checkable grid, so the user can pick which
 * folders to migrate and whether to migrate the users table itself. LoadFile opens the table named
 * by the shared properties. A .dbf file is read through an ADS connection; any other extension is
 * read as an XML file whose connection string leads to a SQL table. It adds one pre-checked row
 * for each SYSTEM record whose path does not start with <sql>. The control holds one
 * SharedProperties instance and listens to its PropertyChanged: a UsersFile or Serial change
 * reloads the grid, a MigrateUsers change re-lays out the checkbox row, and every change raises
 * UpdateDefaultData. Clicks and select-all actions raise SelectedElements, and callers read the
 * choice back through GetElementsSelected or IsElementSelected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
using System.Reflection;
using System.IO;
using Obdalin.Database;
using Obdalin.Database.Migration.Classes;

namespace Obdalin.Database.Migration.UserControls
{
    /// <summary>
    /// User control to define the data to migrate from the users file.
    /// </summary>
    public class UC_GetUserData : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UC_GetUserData"/> class.
        /// </summary>
        public UC_GetUserData()
        {
            // InitializeComponent must run first, because the grid, checkbox and search box it
            // creates are used by every later step.
            InitializeComponent();

            dataGridView.RowHeadersVisible = false;

            // Columns are added in a fixed order that all other code relies on: index 0 is the
            // selection checkbox, 1 the folder code and 2 the path. Their names come from
            // resources through CultureInfo, which is still the current culture here because
            // UpdateLanguage has not yet run.
            var checkColumn = new DataGridViewCheckBoxColumn();
            checkColumn.Name = rm.GetString("headSelect", CultureInfo);
            checkColumn.Width = 100;
            checkColumn.HeaderCell.Style.BackColor = Color.Empty;
            dataGridView.Columns.Add(checkColumn);

            var nameColumn = new DataGridViewColumn(new DataGridViewTextBoxCell());
            nameColumn.Name = rm.GetString("headFolder", CultureInfo);
            nameColumn.Width = 150;
            // Programmatic sorting lets LoadFile call Sort on this column, while a header click
            // does not reorder the rows.
            nameColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
            nameColumn.HeaderCell.Style.BackColor = Color.Empty;
            dataGridView.Columns.Add(nameColumn);

            var pathColumn = new DataGridViewColumn(new DataGridViewTextBoxCell());
            pathColumn.Name = rm.GetString("headPath", CultureInfo);
            // The path column takes whatever width is left after the fixed 100 and 150 pixel
            // columns.
            pathColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            pathColumn.HeaderCell.Style.BackColor = Color.Empty;
            dataGridView.Columns.Add(pathColumn);
            // The grid edits only programmatically, so this handler is the only way a click
            // changes a check cell.
            dataGridView.CellClick += new DataGridViewCellEventHandler(dgvSelect_CellContentClick);
            // CultureName is set before the handler is attached, so this default raises no
            // UpdateDefaultData and triggers no reload.
            usedProperties.CultureName = "en";
            usedProperties.PropertyChanged += UsedProperties_PropertyChanged;
            txtSearch.TextChanged += TxtSearch_TextChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UC_GetUserData"/> class.
        /// </summary>
        /// <param name="properties">The properties to use during initialisation.</param>
        public UC_GetUserData(SharedProperties properties) : this()
        {
            // The parameterless constructor subscribed to its own default instance; the handler is
            // taken off it before the reference is replaced, so that instance no longer drives
            // this control.
            usedProperties.PropertyChanged -= UsedProperties_PropertyChanged;
            this.usedProperties = properties;

            // The language is set first so the information label shows the new file and serial;
            // then the grid is filled and the checkbox row is shown or hidden for the file type.
            UpdateLanguage();
            LoadFile(usedProperties);
            ViewSelectUser();
            // Subscribing only after these calls keeps property writes made during setup, such as
            // MigrateUsers set by the checkbox handler, from re-entering
            // UsedProperties_PropertyChanged.
            usedProperties.PropertyChanged += UsedProperties_PropertyChanged;
        }

        /// <summary>
        /// Views or sets the selection of the user.
        /// </summary>
        public void ViewSelectUser()
        {
            // Only .dbf files get the migrate-users checkbox; any other extension collapses its
            // row. UsersFile has to be non-null here, since the extension of null is null and has
            // no Equals to call.
            if (Path.GetExtension(usedProperties.UsersFile).Equals(".dbf", StringComparison.InvariantCultureIgnoreCase))
            {
                // Layout rows are 0 information label, 1 checkbox, 2 search and buttons, 3 grid.
                // Rows 0 and 1 always total 150 pixels, so hiding the checkbox gives its 35 to the
                // label row (115 + 35 = 150).
                this.tableLayoutPanel1.RowStyles[0].Height = 115.0F;
                this.tableLayoutPanel1.RowStyles[1].Height = 35F;
                // When the value differs, setting Checked raises chkUser_CheckedChanged, which
                // opens or closes the users table.
                chkUser.Checked = usedProperties.MigrateUsers;
                this.chkUser.Enabled = true;
                this.chkUser.Visible = true;
            }
            else
            {
                this.tableLayoutPanel1.RowStyles[0].Height = 150.0F;
                this.tableLayoutPanel1.RowStyles[1].Height = 0F;
                // Unchecking here closes the users table through that same handler if it was open.
                chkUser.Checked = false;
                this.chkUser.Enabled = false;
                this.chkUser.Visible = false;
            }

            // Refreshes the texts so the label shows the current UsersFile and Serial.
            UpdateLanguage();

        }

        /// <summary>
        /// Gets the count of selected folder to migrate.
        /// </summary>
        public int elementsSelectedCount
        {
            get
            {
                // Rows whose check cell was never set hold null and count as unchecked; rows added
                // by LoadFile start at true.
                int result = 0;

                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    if (row.Cells[0].Value != null && (bool)row.Cells[0].Value)
                        result++;
                }
                return result;
            }
        }

        /// <summary>
        /// Updates the language dependent strings.
        /// </summary>
        internal void UpdateLanguage()
        {
            // Only fr, nl and en are recognised; any other CultureName, null included, falls back
            // to English.
            switch (usedProperties.CultureName)
            {
                case "fr":
                    CultureInfo = new CultureInfo("fr");
                    break;
                case "nl":
                    CultureInfo = new CultureInfo("nl");
                    break;
                case "en":
                    CultureInfo = new CultureInfo("en");
                    break;
                default:
                    CultureInfo = new CultureInfo("en");
                    break;
            }
            chkUser.Text = rm.GetString("chkUser", CultureInfo);
            // The resource text carries <userfile> and <serial> placeholders; a null UsersFile or
            // Serial simply removes its placeholder, since String.Replace with a null new value
            // deletes the matches.
            lblInformation.Text = rm.GetString("lblSelectFolder", CultureInfo).Replace("<userfile>", usedProperties.UsersFile).Replace("<serial>", usedProperties.Serial);
            // Headers are set by index, matching the column order fixed in the constructor.
            dataGridView.Columns[1].HeaderText = rm.GetString("headFolder", CultureInfo);
            dataGridView.Columns[2].HeaderText = rm.GetString("headPath", CultureInfo);
            dataGridView.Columns[0].HeaderText = rm.GetString("headSelect", CultureInfo);
            btnselectall.Text = rm.GetString("lblSelectAll", CultureInfo);
            btndeselctall.Text = rm.GetString("lblDeselectAll", CultureInfo);
            SelectAllToolStripMenuItem.Text = rm.GetString("lblSelectAll", CultureInfo);
            DeselectAllToolStripMenuItem.Text = rm.GetString("lblDeselectAll", CultureInfo);
            lblSearch.Text = rm.GetString("lblSearch", CultureInfo);


        }

        /// <summary>
        /// Gets or sets the migration properties.
        /// </summary>
        public SharedProperties MyProperties { get => usedProperties; set => usedProperties = value; }

        /// <summary>
        /// Sets the preperties info.
        /// </summary>
        /// <param name="properties">The properties.</param>
        public void SetPropertiesInfo(SharedProperties properties)
        {
            // Values are copied onto the instance already held rather than replacing it, so the
            // PropertyChanged subscription stays in place. Any change event these writes raise for
            // UsersFile or Serial reloads the grid through UsedProperties_PropertyChanged.
            // MigrateUsers is not copied and keeps its value.
            usedProperties.CultureName = properties.CultureName;
            usedProperties.Serial = properties.Serial;
            usedProperties.UsersFile = properties.UsersFile;
            usedProperties.ConnectionString = properties.ConnectionString;
            usedProperties.OrgPath = properties.OrgPath;
            ViewSelectUser();
        }

        private void UsedProperties_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // UpdateDefaultData is raised for every property change before any reload, including
            // changes made by this control's own checkbox handler.
            SetDefaultPropertiesInfo();

            if (e.PropertyName == "UsersFile" || e.PropertyName == "Serial")
            {
                // The exclusive hold of the migrate-users box is released first, or the table
                // could not be read again.
                chkUser.Checked = false;
                // Reloading reads the table named by the new UsersFile, with the key derived from
                // the new Serial.
                LoadFile(usedProperties);
            }
            if (e.PropertyName == "MigrateUsers")
            {
                // Re-applies the checkbox state and layout; the checkbox follows MigrateUsers only
                // for .dbf files.
                ViewSelectUser();
            }
        }

        /// <summary>
        /// Sets the default preperties info.
        /// </summary>
        public void SetDefaultPropertiesInfo()
        {
            // The event is invoked directly with the shared properties as sender, so a handler
            // must be attached before any property changes, or this call throws.
            UpdateDefaultData(usedProperties, new EventArgs());
        }

        /// <summary>
        /// Handles the TextChanged event of the TxtSearch control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public void TxtSearch_TextChanged(object sender, EventArgs e)
        {
            // Appending an empty string turns a null Text into an empty one. An empty search
            // matches the first row, since every string starts with the empty string, and scrolls
            // back to the top.
            var strSeachValue = txtSearch.Text+"";
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Any exception, such as a row whose folder value is null, ends the search and leaves
            // the scroll position unchanged.
            try
            {
                // Rows are scanned in grid order, which LoadFile keeps ascending by folder code,
                // and the first case-insensitive prefix match is scrolled to the top; nothing is
                // filtered or selected. Example: typing "ab" with rows "AA", "AB1", "AB2" brings
                // "AB1" to the top.
                foreach (DataGridViewRow row in dataGridView.Rows)
                {

                    if (row.Cells[1].Value.ToString().ToLower().StartsWith(strSeachValue.ToLower()))
                    {
                        dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                        break;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Handles the CellClick event of the DataGridView.
        /// Toggles the selection of the clicked row.
        /// </summary>
        private void dgvSelect_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            // Commits any pending cell edit before the value is read and flipped.
            dgv.EndEdit();

            // Only clicks in the checkbox column on a data row toggle anything; a header click has
            // RowIndex -1 and is ignored.
            if ((dgv.Columns[e.ColumnIndex] as DataGridViewCheckBoxColumn != null) && e.RowIndex >= 0)
            {
                DataGridViewCheckBoxCell cbCell = (DataGridViewCheckBoxCell)dgv.Rows[e.RowIndex].Cells[0];

                // A null value counts as unchecked, so the first click on such a cell sets it to
                // true.
                if (cbCell.Value != null && ((bool)cbCell.Value))
                {
                    cbCell.Value = false;

                }
                else
                {
                    cbCell.Value = true;
                }
            }
            // SelectedElements is raised for every click, whether or not anything toggled, so it
            // needs a subscriber.
            SelectedElements(sender, e);
        }

        /// <summary>
        /// Select and deselect exist twice, as buttons and as grid context menu items, with the
        /// same effect; each raises SelectedElements once, after all rows are set.
        /// </summary>
        private void btnselectall_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                row.Cells[0].Value = true;
            }
            SelectedElements(sender, e);
        }

        private void btndeselctall_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                row.Cells[0].Value = false;
            }
            SelectedElements(sender, e);

        }

        private void SelectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                row.Cells[0].Value = true;
            }
            SelectedElements(sender, e);
        }

        private void DeselectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                row.Cells[0].Value = false;
            }
            SelectedElements(sender, e);
        }

        /// <summary>
        /// Handles the CheckedChanged event of the chkUser control.
        /// Opens the access to the users.dbf file for miggration
        /// </summary>
        private void chkUser_CheckedChanged(object sender, EventArgs e)
        {
            // The ADS object and its connection handle are created on the first change and kept in
            // fields, so later changes reuse them.
            if (adsUsers == null)
            {
                adsUsers = new BrideVio();
                hdlAdsUsersDB = Program.InitDB(ref adsUsers);
            }
            int iRet = 0;
            if (chkUser.Checked)
            {
                // The users file is opened into hdlUsersExclu, which stays open while the box is
                // checked and is closed when the box is unchecked.
                iRet = adsUsers.OpenTable(hdlAdsUsersDB, usedProperties.UsersFile, "users", 1, 1, 0, 2, 1, ref hdlUsersExclu);
                // Only a positive return counts as failure here, whereas LoadFile treats any
                // non-zero result as one. On failure the box is unchecked, which re-enters this
                // handler through its close branch before MigrateUsers is cleared.
                if (iRet > 0)
                {
                    MessageBox.Show(rm.GetString("UsersLocked", CultureInfo));
                    chkUser.Checked = false;
                    usedProperties.MigrateUsers = false;
                }
                else
                    usedProperties.MigrateUsers = true;

            }
            else
            {
                // A handle of zero or less means there is nothing to close.
                if (hdlUsersExclu > 0)
                    adsUsers.CloseTable(hdlUsersExclu);
                usedProperties.MigrateUsers = false;
            }


        }




        /// <summary>
        /// Determines whether an element is selected.
        /// </summary>
        /// <returns><c>true</c> if an element is selected; otherwise, <c>false</c></returns>
        public bool IsElementSelected()
        {
            // Returns at the first checked row, so it gives the same answer as
            // elementsSelectedCount > 0 without counting every row.
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (row.Cells[0].Value != null && (bool)row.Cells[0].Value)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the element selected.
        /// </summary>
        /// <returns>The FolderInformation with the selected elements</returns>
        internal List<FolderInformation> GetElementsSelected()
        {
            // Folders come back in grid order, which is ascending by folder code after LoadFile.
            var result = new List<FolderInformation>();

            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (row.Cells[0].Value != null && (bool)row.Cells[0].Value)
                {

                    // Folder code and path cells must be non-null; LoadFile always fills both with
                    // trimmed strings.
                    FolderInformation folder = new FolderInformation(row.Cells[1].Value.ToString(), row.Cells[2].Value.ToString());
                    result.Add(folder);
                }
            }
            return result;
        }
        /// <summary>
        /// Loads the file.
        /// Fills the DataGridView with the data from users
        /// </summary>
        /// <param name="properties">The properties.</param>
        public void LoadFile(SharedProperties properties)
        {
            // usedProperties takes the caller's instance before loading, so an early return keeps
            // all of its values.
            usedProperties = properties;
            // With no UsersFile the grid keeps whatever rows it already had.
            if (string.IsNullOrWhiteSpace(properties.UsersFile))
                return;

            // Each load uses its own BrideVio instance, separate from the one kept for the
            // migrate-users checkbox, and once connected it disconnects on every later return.
            var db = new BrideVio();
            Program.InitDB(ref db);

            int hdlConn = -1;
            int iRet = 0;
            string strFileName;

            // A .dbf file is read through an ADS connection to a drive root, with the full path as
            // the table name; anything else is treated as an XML file holding a SQL connection
            // string.
            if (Path.GetExtension(properties.UsersFile).Equals(".dbf", StringComparison.InvariantCultureIgnoreCase))
            {
                db.TypeOfConnection = "ADS";
                // The table is reached from the root of the Windows drive, so a windir of
                // C:\Windows gives "C:\"; with no machine-level windir (Mono), the program's own drive.
                string strdrv = new DirectoryInfo(Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine) ?? AppDomain.CurrentDomain.BaseDirectory).Root.Name;
                iRet = db.Connect26(strdrv, 1, ref hdlConn);
                strFileName = properties.UsersFile;


            }
            else
            {
                db.TypeOfConnection = "SQL";
                UsersXml XmlUserInfo = new UsersXml();
                XmlUserInfo.Load(properties.UsersFile);
                string con = "<SQL>" + XmlUserInfo.GetConnectionString() + "<DIR>" + Path.GetDirectoryName(properties.UsersFile);
                strFileName = "Users";
                iRet = db.Connect26(con, 0, ref hdlConn);

            }
            // A failed connection returns before the grid is cleared, so the previous rows stay
            // visible.
            if (iRet != 0)
            {
                return;
            }

            // From here on the grid is empty, so a failure to open the table leaves it blank.
            dataGridView.Rows.Clear();
            int hdlRecordset = -1;
            int isEOF = 0;

            iRet = db.OpenTable(hdlConn, strFileName, "users", 1, 1, 0, 2, 4, ref hdlRecordset);
            if (iRet != 0)
            {
                db.Disconnect(hdlConn);
                return;
            }
            // The decryption key is derived from Serial. The return values of this call and the
            // positioning calls are not checked, so the loop runs on whatever they report.
            iRet = db.EnableEncryption(hdlRecordset, Program.GetUsersEncryptCode(properties.Serial));
            iRet = db.GotoTop(hdlRecordset);
            iRet = db.AtEOF(hdlRecordset, ref isEOF);

            while (isEOF == 0)
            {
                // Each GetString receives a blank buffer of fixed width and its size as the
                // length; the length read back is used to cut the returned text before trimming.
                string userName = " ".PadRight(50);
                int userNameLen = userName.Length;
                db.GetString(hdlRecordset, "NAME", ref userName, ref userNameLen, 0);

                // Only records named SYSTEM, in any case, add a row; their CODESOC becomes the
                // folder code and PATH the path.
                if (userName.Substring(0, userNameLen).Trim().Equals("SYSTEM", StringComparison.InvariantCultureIgnoreCase))
                {
                    string userCode = " ".PadRight(300);
                    int userCodeLen = userCode.Length;

                    string userPath = " ".PadRight(300);
                    int userPathLen = userPath.Length;
                    // Every added row starts checked, so all listed folders are selected by
                    // default.
                    bool value =true;
                    db.GetString(hdlRecordset, "CODESOC", ref userCode, ref userCodeLen, 0);
                    db.GetString(hdlRecordset, "PATH", ref userPath, ref userPathLen, 0);

                    // Paths beginning with <sql>, in any case, are not listed.
                    if (!userPath.StartsWith("<sql>",StringComparison.InvariantCultureIgnoreCase))
                        dataGridView.Rows.Add(new object[] { value, userCode.Substring(0, userCodeLen).Trim(), userPath.Substring(0, userPathLen).Trim() });

                }

                // Sorting runs after every record, matched or not, keeping the rows ascending by
                // folder code.
                dataGridView.Sort(dataGridView.Columns[1], ListSortDirection.Ascending);
                db.Skip(hdlRecordset, 1);
                db.AtEOF(hdlRecordset, ref isEOF);
            }


            // All tables on this instance are closed before disconnecting.
            db.CloseAllTables();
            db.Disconnect(hdlConn);
            // usedProperties points at the caller's instance.
            usedProperties = properties;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds only the context menu, the one item created with the container;
            // base.Dispose releases the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            tableLayoutPanel1 = new TableLayoutPanel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            lblInformation = new Label();
            dataGridView = new DataGridView();
            contextMenuStrip1 = new ContextMenuStrip(components);
            SelectAllToolStripMenuItem = new ToolStripMenuItem();
            DeselectAllToolStripMenuItem = new ToolStripMenuItem();
            btnselectall = new Button();
            btndeselctall = new Button();
            lblSearch = new Label();
            txtSearch = new TextBox();
            chkUser = new CheckBox();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = Color.White;
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 0);
            tableLayoutPanel1.Controls.Add(dataGridView, 0, 3);
            tableLayoutPanel1.Controls.Add(btnselectall, 2, 2);
            tableLayoutPanel1.Controls.Add(btndeselctall, 3, 2);
            tableLayoutPanel1.Controls.Add(lblSearch, 0, 2);
            tableLayoutPanel1.Controls.Add(txtSearch, 1, 2);
            tableLayoutPanel1.Controls.Add(chkUser, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 115F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(700, 360);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.BackColor = Color.White;
            tableLayoutPanel1.SetColumnSpan(flowLayoutPanel1, 4);
            flowLayoutPanel1.Controls.Add(lblInformation);
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.Location = new Point(3, 1);
            flowLayoutPanel1.Margin = new Padding(3, 1, 3, 1);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(694, 113);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // lblInformation
            // 
            lblInformation.AutoSize = true;
            lblInformation.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblInformation.Location = new Point(10, 10);
            lblInformation.Margin = new Padding(10);
            lblInformation.Name = "lblInformation";
            lblInformation.Size = new Size(42, 17);
            lblInformation.TabIndex = 0;
            lblInformation.Text = "label1";
            // 
            // dataGridView
            // 
            dataGridView.AccessibleRole = AccessibleRole.Row;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeColumns = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = Color.White;
            dataGridViewCellStyle1.Font = new Font("Apax", 9.749998F, FontStyle.Bold, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = Color.White;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            tableLayoutPanel1.SetColumnSpan(dataGridView, 4);
            dataGridView.ContextMenuStrip = contextMenuStrip1;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = Color.White;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            dataGridView.EnableHeadersVisualStyles = false;
            dataGridView.GridColor = Color.White;
            dataGridView.Location = new Point(3, 188);
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersWidth = 51;
            dataGridViewCellStyle3.BackColor = Color.White;
            dataGridViewCellStyle3.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = Color.White;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.WindowText;
            dataGridView.RowsDefaultCellStyle = dataGridViewCellStyle3;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new Size(694, 169);
            dataGridView.TabIndex = 1;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { SelectAllToolStripMenuItem, DeselectAllToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(134, 48);
            // 
            // SelectAllToolStripMenuItem
            // 
            SelectAllToolStripMenuItem.Name = "SelectAllToolStripMenuItem";
            SelectAllToolStripMenuItem.Size = new Size(133, 22);
            SelectAllToolStripMenuItem.Text = "Select All";
            SelectAllToolStripMenuItem.Click += SelectAllToolStripMenuItem_Click;
            // 
            // DeselectAllToolStripMenuItem
            // 
            DeselectAllToolStripMenuItem.Name = "DeselectAllToolStripMenuItem";
            DeselectAllToolStripMenuItem.Size = new Size(133, 22);
            DeselectAllToolStripMenuItem.Text = "Deselect all";
            DeselectAllToolStripMenuItem.Click += DeselectAllToolStripMenuItem_Click;
            // 
            // btnselectall
            // 
            btnselectall.BackColor = Color.White;
            btnselectall.FlatAppearance.BorderColor = SystemColors.ActiveBorder;
            btnselectall.FlatStyle = FlatStyle.Flat;
            btnselectall.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnselectall.Location = new Point(404, 158);
            btnselectall.Margin = new Padding(2, 8, 0, 3);
            btnselectall.Name = "btnselectall";
            btnselectall.Size = new Size(145, 24);
            btnselectall.TabIndex = 2;
            btnselectall.Text = "button1";
            btnselectall.UseVisualStyleBackColor = false;
            btnselectall.Click += btnselectall_Click;
            // 
            // btndeselctall
            // 
            btndeselctall.BackColor = Color.White;
            btndeselctall.FlatAppearance.BorderColor = SystemColors.ActiveBorder;
            btndeselctall.FlatStyle = FlatStyle.Flat;
            btndeselctall.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btndeselctall.Location = new Point(552, 158);
            btndeselctall.Margin = new Padding(2, 8, 0, 3);
            btndeselctall.Name = "btndeselctall";
            btndeselctall.Size = new Size(145, 24);
            btndeselctall.TabIndex = 3;
            btndeselctall.Text = "button2";
            btndeselctall.UseVisualStyleBackColor = false;
            btndeselctall.Click += btndeselctall_Click;
            // 
            // lblSearch
            // 
            lblSearch.AutoSize = true;
            lblSearch.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblSearch.Location = new Point(10, 160);
            lblSearch.Margin = new Padding(10);
            lblSearch.Name = "lblSearch";
            lblSearch.Size = new Size(42, 15);
            lblSearch.TabIndex = 4;
            lblSearch.Text = "label1";
            // 
            // txtSearch
            // 
            txtSearch.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtSearch.Location = new Point(110, 158);
            txtSearch.Margin = new Padding(10, 8, 10, 3);
            txtSearch.Name = "txtSearch";
            txtSearch.Size = new Size(280, 25);
            txtSearch.TabIndex = 5;
            // 
            // chkUser
            // 
            chkUser.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(chkUser, 4);
            chkUser.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, 0);
            chkUser.Location = new Point(10, 121);
            chkUser.Margin = new Padding(10, 6, 3, 3);
            chkUser.Name = "chkUser";
            chkUser.Size = new Size(198, 21);
            chkUser.TabIndex = 6;
            chkUser.Text = "Migrer le fichiers utilisateurs";
            chkUser.UseVisualStyleBackColor = true;
            chkUser.CheckedChanged += chkUser_CheckedChanged;
            // 
            // UC_GetUserData
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "UC_GetUserData";
            Size = new Size(700, 360);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// The ADS object, its connection handle and the checkbox's table handle live in fields, so
        /// a table opened on check can be closed on a later uncheck.
        /// </summary>
        internal BrideVio adsUsers;
        internal int hdlAdsUsersDB;
        internal int hdlUsersExclu;

        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private DataGridView dataGridView;
        private Label lblInformation;
        private Button btnselectall;
        private Button btndeselctall;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem SelectAllToolStripMenuItem;
        private ToolStripMenuItem DeselectAllToolStripMenuItem;
        /// <summary>
        /// Starts as a private default instance. The second constructor, LoadFile and MyProperties
        /// replace it, and only the constructor moves the PropertyChanged subscription along with
        /// it.
        /// </summary>
        private SharedProperties usedProperties = new SharedProperties();
        private Label lblSearch;
        private TextBox txtSearch;
        private CheckBox chkUser;
        /// <summary>
        /// occurs when the selection of folder changes
        /// </summary>
        public event EventHandler SelectedElements;

        /// <summary>
        /// occurs when the user changes the users file or the location of the folders
        /// </summary>
        public event EventHandler UpdateDefaultData;

        /// <summary>
        /// Gets or sets the culture information.
        /// </summary>
        /// <value>
        /// The culture information.
        /// </value>
        [Category("Custom)")]
        [Description("The culture info to use for localization.")]
        public CultureInfo CultureInfo { get; set; } = CultureInfo.CurrentCulture;

        /// <summary>
        /// Strings are looked up with CultureInfo in the Strings resources of the assembly that
        /// holds UC_MigrationStart.
        /// </summary>
        private ResourceManager rm = new ResourceManager("Obdalin.Database.Migration.Strings", typeof(UC_MigrationStart).Assembly);

        private System.ComponentModel.IContainer components = null;
    }
}
