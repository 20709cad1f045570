/*
 * A WinForms user control that edits a SQL Server connection (server, authentication mode, login,
 * password) and keeps a SharedProperties object's ConnectionString in step with it. On load it
 * fills the fields from the first source that yields data: sql.data beside the users file, then
 * the users file itself, then the first server listed in org.data. Leaving the server, user or
 * password box rebuilds the string from the controls through GetConnectionBuilder and writes it to
 * the shared properties. Any PropertyChanged they raise is passed on as UpdateDefaultData, and
 * Changed is raised after each edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Text;
using System.Resources;
using System.Windows.Forms;

using System.Data.SqlClient;

using Obdalin.Database.Class;
using Obdalin.Database.Migration.Classes;
using System.Drawing.Drawing2D;
using Obdalin.Database.Migration.Forms;

namespace Obdalin.Database.Migration.UserControls
{
    public partial class UC_SqlConnectionInfo : UserControl
    {
        #region constants declaration
        /// <summary>
        /// These are indexes into ComboBoxAuthType's items, so they must match the order
        /// UpdateLanguage adds them: Windows first, SQL second.
        /// </summary>
        public const int WIN_AUTH = 0;
        public const int SQL_AUTH = 1;
        #endregion

        #region used objects
        [Category("Custom)"), Description("The culture info to use for localization.")]
        public CultureInfo CultureInfo { get; set; } = CultureInfo.CurrentCulture;

        private ResourceManager rm = new ResourceManager("Obdalin.Database.Migration.Strings", typeof(UC_MigrationStart).Assembly);
        #endregion

        #region events 
        public event EventHandler TestConnection;
        /// <summary>
        /// Raised after every field leave, every auth-type selection change and every new server
        /// picked in the browse dialog.
        /// </summary>
        public event EventHandler Changed;
        /// <summary>
        /// Raised with the shared properties as sender each time they report a property change.
        /// </summary>
        public event EventHandler UpdateDefaultData;
        #endregion

        #region private members
        /// <summary>
        /// These hold the last committed values, so the Leave handlers clear credentials only on a
        /// real edit, not on every focus loss.
        /// </summary>
        private string saveServerName;
        private string saveUserName;
        private string savePassword;
        #endregion

        #region private variables
        /// <summary>
        /// One builder is reused. Keys the controls don't set, such as a database name, survive
        /// from the string given to SetConnectionString. GetConnectionBuilder returns this same
        /// instance to callers.
        /// </summary>
        private SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
        private SharedProperties usedProperties = new SharedProperties();

        private List<string> genericServer = new List<string>();
        #endregion

        #region constructor
        public UC_SqlConnectionInfo()
        {
            InitializeComponent();
            // Subscribing here lets SetPropertiesInfo unsubscribe symmetrically when it swaps in a
            // caller's properties object.
            usedProperties.PropertyChanged += UsedProperties_PropertyChanged;
            this.Load += GetSqlConnectionInfo_Load;
        }
        public UC_SqlConnectionInfo(SharedProperties properties) : this()
        {
            SetPropertiesInfo(properties);
            SetConnectionString(usedProperties.ConnectionString);
            // UpdateLanguage clears and refills the auth items, which leaves no selection. The
            // Load handler then selects WIN_AUTH again.
            UpdateLanguage();
        }

        private void GetSqlConnectionInfo_Load(object? sender, EventArgs e)
        {
            bool found = false;

            ComboBoxAuthType.SelectedIndex = WIN_AUTH;
            // The handler is called directly because SelectedIndexChanged does not fire when the
            // index was already 0. This way the boxes are always cleared and disabled and Changed
            // is raised.
            ComboBoxAuthType_SelectedIndexChanged(this, e);
            // Recherche dans users.data ou sql.data = Web Standard

            genericServer = LoadGenericServersFromOrgData();

            // sql.data is looked for in the folder of the users file, and it takes precedence over
            // the users file itself.
            if (File.Exists(Path.Combine(Path.GetDirectoryName(usedProperties.UsersFile), "sql.data")))
            {
                // le fichier sql.data est utilisé, mais par la version web standard
                // donc on charge les paramètres avec SqlXml au lieu de UsersXml.
                SqlXml sql = new SqlXml();
                if (sql.Load(Path.Combine(Path.GetDirectoryName(usedProperties.UsersFile), "sql.data")))
                {
                    List<string> servers = new List<string>();
                    servers = sql.GetFolderServers();
                    // Only the first server listed in sql.data is used.
                    if (servers.Count > 0)
                    {
                        usedProperties.FileFound = "sql.data";
                        InitScreenValue(sql.GetConnectionString(servers[0]));
                        found = true;
                    }
                }
            }

            // The extension test is an ordinal comparison, so a file ending in ".DATA" is skipped.
            if (found == false && File.Exists(usedProperties.UsersFile) && Path.GetExtension(usedProperties.UsersFile) == ".data")
            {
                UsersXml user = new UsersXml();
                if (user.Load(usedProperties.UsersFile))
                {
                    usedProperties.FileFound = "users.data";
                    InitScreenValue(user.GetConnectionString());
                    found = true;
                }
            }

            // Recherche dans org.data
            if (found == false && genericServer.Count > 0)
            {
                // InitScreenValue overwrites this with the parsed DataSource. If org.data fails to
                // load, the helper returns "", DataSource is empty and the box ends up blank.
                TextBoxServer.Text = genericServer[0];
                usedProperties.FileFound = "org.data";
                InitScreenValue(GetConnectionStringFormOrgData(genericServer[0]));
                found = true;
            }
        }

        /// <summary>
        /// The auth mode is chosen from IntegratedSecurity. Setting SelectedIndex runs the change
        /// handler, which clears the boxes, so the index is set before the texts are filled. An
        /// empty string parses with IntegratedSecurity false and gives SQL auth with an empty
        /// login.
        /// </summary>
        private void InitScreenValue(string connectionString)
        {
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(connectionString);
            TextBoxServer.Text = csb.DataSource;
            if (!csb.IntegratedSecurity)
            {
                ComboBoxAuthType.SelectedIndex = SQL_AUTH;
                TextBoxUser.Text = csb.UserID;
                TextBoxPassword.Text = csb.Password;
                // The change handler has just enabled both boxes for SQL auth; only the password
                // box is disabled again after it is filled.
                this.TextBoxPassword.Enabled = false;
            }
            else
            {
                ComboBoxAuthType.SelectedIndex = WIN_AUTH;
                TextBoxUser.Text = "";
                TextBoxPassword.Text = "";
            }
        }
        #endregion

        internal void UpdateLanguage()
        {
            switch (usedProperties.CultureName)
            {
                case "fr":
                    CultureInfo = new CultureInfo("fr");
                    break;
                case "nl":
                    CultureInfo = new CultureInfo("nl");
                    break;
                // Any culture name other than "fr" or "nl" falls back to English.
                default:
                    CultureInfo = new CultureInfo("en");
                    break;
            }

            LblInformation.Text = rm.GetString("lblInfoServer", CultureInfo);
            LabelServer.Text = rm.GetString("lblServer", CultureInfo);
            LabelUser.Text = rm.GetString("lblUser", CultureInfo);
            LabelPassword.Text = rm.GetString("lblPassword", CultureInfo);
            LabelAuthType.Text = rm.GetString("lblAuthType", CultureInfo);
            BtnTestSql.Text = rm.GetString("lblTestConnection", CultureInfo);

            // Clearing the items drops the current selection, and the items are re-added in
            // WIN_AUTH, SQL_AUTH order.
            ComboBoxAuthType.Items.Clear();
            ComboBoxAuthType.Items.Add(rm.GetString("lblWinAuth", CultureInfo));
            ComboBoxAuthType.Items.Add(rm.GetString("lblSQLAuth", CultureInfo));
        }

        // This event occurs when a property value is changed.
        private void UsedProperties_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            SetDefaultPropertiesInfo();
        }
        private void ComboBoxAuthType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both branches clear the boxes, so switching modes discards typed credentials. Index
            // -1 leaves them untouched but still raises Changed.
            switch (ComboBoxAuthType.SelectedIndex)
            {
                case WIN_AUTH:
                    TextBoxUser.Text = TextBoxPassword.Text = string.Empty;
                    TextBoxUser.Enabled = TextBoxPassword.Enabled = false;
                    break;
                case SQL_AUTH:
                    TextBoxUser.Text = TextBoxPassword.Text = string.Empty;
                    TextBoxUser.Enabled = TextBoxPassword.Enabled = true;
                    break;
                default:
                    break;
            }
            Changed?.Invoke(sender, e);
        }
        

        private void TextBoxServer_Leave(object sender, EventArgs e)
        {
            // On the first leave saveServerName is null, so even an empty box counts as a change
            // and clears the credentials.
            if (saveServerName != TextBoxServer.Text)
            {
                saveServerName = TextBoxServer.Text;
                TextBoxPassword.Text = "";
                TextBoxUser.Text = "";
                savePassword = "";
                saveUserName = "";
                TextBoxPassword.Enabled = (ComboBoxAuthType.SelectedIndex == SQL_AUTH);

                // The new string goes through the SharedProperties setter; any PropertyChanged it
                // raises comes back here as UpdateDefaultData.
                usedProperties.ConnectionString = GetConnectionString();
            }
            Changed?.Invoke(sender, e);
        }

        private void TextBoxUser_Leave(object sender, EventArgs e)
        {
            // A new login clears only the password and keeps the server.
            if (saveUserName != TextBoxUser.Text)
            {
                saveUserName = TextBoxUser.Text;
                TextBoxPassword.Text = "";
                savePassword = "";
                TextBoxPassword.Enabled = (ComboBoxAuthType.SelectedIndex == SQL_AUTH);

                usedProperties.ConnectionString = GetConnectionString();
            }

            Changed?.Invoke(sender, e);
        }
        private void TextBoxPassword_Leave(object sender, EventArgs e)
        {
            // The password is pushed on every leave, with no change check.
            usedProperties.ConnectionString = GetConnectionString();
            Changed?.Invoke(sender, e);
        }
        private void BtnTestSql_Click(object sender, EventArgs e)
        {
            Tools tools = new Tools();
            SqlConnectionStringBuilder builder = GetConnectionBuilder();
            // The cast is outside the try, so hosting the control in a form other than
            // MigrationForm throws here.
            MigrationForm parentForm = (MigrationForm)ParentForm;

            try
            {
                // An empty SQL login is rejected before any connection attempt. Both this and a
                // failed check end in the catch, which shows "connectionFailed" followed by the
                // message.
                if (ComboBoxAuthType.SelectedIndex == SQL_AUTH && string.IsNullOrWhiteSpace(builder.UserID)) throw new Exception("The login cannot be empty");
                // Only server, login and password reach the check. In Windows mode the login and
                // password keys were removed, so both are empty.
                if (!tools.checkConnection(builder.DataSource, builder.UserID, builder.Password)) throw new Exception(tools.LastErrorMessage);
                else
                {
                    parentForm.ShowCustomMessageBox(parentForm, parentForm.rm.GetString("connectionOK", parentForm.CultureInfo));
                }
            }
            catch (Exception ex)
            {
                parentForm.ShowCustomMessageBox(parentForm, parentForm.rm.GetString("connectionFailed", parentForm.CultureInfo) + " : " + ex.Message);
            }
        }
        private void ButtonSearchServer_Click(object sender, EventArgs e)
        {
            BrowseSQLServerForm dialog = new BrowseSQLServerForm();
            // The dialog opens at the screen position of the search button's top-left corner.
            Point newPosition = ButtonSearchServer.PointToScreen(Point.Empty);
            dialog.SetDesktopBounds(newPosition.X, newPosition.Y, dialog.Width, dialog.Height);

            dialog.ShowDialog();
            // Changed is raised only for a non-blank choice that differs from the current server.
            if (!string.IsNullOrWhiteSpace(dialog.selectedValue))
            {
                if (TextBoxServer.Text != dialog.selectedValue)
                {
                    TextBoxServer.Text = dialog.selectedValue;
                    Changed?.Invoke(sender, e);
                }
            }
        }
        #region utilities
        public void SetPropertiesInfo(SharedProperties properties)
        {
            // Detaching from the old object first stops it from still triggering UpdateDefaultData
            // after the swap.
            usedProperties.PropertyChanged -= UsedProperties_PropertyChanged;
            usedProperties = properties;
            usedProperties.PropertyChanged += UsedProperties_PropertyChanged;
        }

        public void SetDefaultPropertiesInfo()
        {
            UpdateDefaultData.Invoke(usedProperties, new EventArgs());
        }
        /// <summary>
        /// Unlike InitScreenValue, the mode is inferred from whether a login exists. For example,
        /// "Server=s;User ID=sa;Password=x" gives SQL auth with both boxes enabled. The texts are
        /// set after the index because the change handler clears them.
        /// </summary>
        public void SetConnectionString(string cs)
        {
            builder.ConnectionString = cs;
            TextBoxServer.Text = builder.DataSource;
            if (string.IsNullOrWhiteSpace(builder.UserID))
            {
                ComboBoxAuthType.SelectedIndex = WIN_AUTH;
                TextBoxUser.Text = TextBoxPassword.Text = string.Empty;
                TextBoxUser.Enabled = TextBoxPassword.Enabled = false;
            }
            else
            {
                ComboBoxAuthType.SelectedIndex = SQL_AUTH;
                TextBoxUser.Text = builder.UserID;
                TextBoxPassword.Text = builder.Password;
                TextBoxUser.Enabled = TextBoxPassword.Enabled = true;
            }
        }
        public string GetConnectionString() => GetConnectionBuilder().ConnectionString;

        public SqlConnectionStringBuilder GetConnectionBuilder()
        {
            builder.DataSource = TextBoxServer.Text;
            // TrustServerCertificate is forced on for every string this control produces.
            builder.TrustServerCertificate = true;

            switch (ComboBoxAuthType.SelectedIndex)
            {
                case WIN_AUTH:
                    // In Windows mode the login and password keys are removed, so stale
                    // credentials don't stay in the string. With no selection (-1) the keys are
                    // left as they were.
                    builder.IntegratedSecurity = true;
                    builder.Remove("User ID");
                    builder.Remove("Password");
                    break;
                case SQL_AUTH:
                    builder.IntegratedSecurity = false;
                    builder.UserID = TextBoxUser.Text;
                    builder.Password = TextBoxPassword.Text;
                    break;
                default:
                    break;
            }
            return builder;
        }
        /// <summary>
        /// Returns "" when org.data under OrgPath cannot be loaded.
        /// </summary>
        private string GetConnectionStringFormOrgData(string server)
        {
            OrgXml org = new OrgXml();
            if (org.Load(Path.Combine(usedProperties.OrgPath,"org.data")))
            {
                return org.GetConnectionString(server);
            }
            return "";
        }
        /// <summary>
        /// Returns an empty list when org.data is missing or fails to load, and the Load handler
        /// then skips the org.data fallback.
        /// </summary>
        private List<string> LoadGenericServersFromOrgData() 
        {
            List<string> result = new List<string>();
            if (File.Exists(Path.Combine(usedProperties.OrgPath, "org.data")))
            {
                OrgXml org = new OrgXml();
                if (org.Load(Path.Combine(usedProperties.OrgPath, "org.data")))
                {
                    foreach (string server in org.GetServers())
                    {
                        result.Add(server);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Compare the result with WIN_AUTH or SQL_AUTH; it is -1 when nothing is selected.
        /// </summary>
        public int GetAuthType() => ComboBoxAuthType.SelectedIndex;

        #endregion
    }
}
